/*
 * Represents a two-ended association in the model. It registers itself with its model's
 * association list when constructed, holds its two role ends, and can be bound to a link class
 * that points back to it. Roles go into two-element arrays through SetRole, SetRoleSlot and
 * SetIndexedRole. Each of these marks the role as owned by this association and throws if that
 * slot is already filled. Persistence and derivation come from tagged values, and
 * EffectivePersistent combines them with both end classes and the link class.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using Elrevia.Delphi;
using Elrevia.Eco.Internal.Units;

namespace Elrevia.Eco.Internal
{
    [TUnitName("Elrevia.Eco.Internal.BoldMeta")]
    public class TMoldAssociation : TMoldElement
    {
        private TMoldModel model;
        /// <summary>
        /// The two role ends, each set once through SetRole; index 0 is filled before index 1 by
        /// SetFirstFreeRole.
        /// </summary>
        private TMoldRole[] roles;
        private TMoldClass linkClass;
        internal TMoldRole[] roleSlots;
        internal TMoldRole[] indexedRoles;

        /// <summary>
        /// Detaches the current link class first, then binds the new one in both directions. A
        /// class already linked to another association is rejected, and by then the old link class
        /// has already been detached. Passing null only detaches.
        /// </summary>
        private void SetLinkClass(TMoldClass moldClass)
        {
            if (LinkClass != null)
            {
                LinkClass.Association = null;
                linkClass = null;
            }
            if (moldClass != null)
            {
                if ((moldClass.Association != null) && !object.Equals(moldClass.Association, this))
                {
                    throw new EcoException(BoldMoldConsts.sClassIsRelation, new object[] { moldClass.Name }, default(ExceptionOptions));
                }
                linkClass = moldClass;
                LinkClass.Association = this;
            }
        }

        private bool IsPersistentTagged()
        {
            // A missing persistence tag counts as persistent, because the persistent value is
            // passed as the default.
            return BoldUtils.AnsiSameText(
                GetStdTVByName(BoldUMLTaggedValues.TAG_PERSISTENCE, BoldUMLTaggedValues.TV_PERSISTENCE_PERSISTENT),
                BoldUMLTaggedValues.TV_PERSISTENCE_PERSISTENT);
        }

        private bool IsDerivedTagged()
        {
            // Derived only when the tag is present and reads as true; the default is False.
            return BoldDefaultTaggedValues.TVIsTrue(GetStdTVByName(BoldUMLTaggedValues.TAG_DERIVED, "False"));
        }

        internal void SetIndexedRole(int index, TMoldRole role)
        {
            if (indexedRoles[index] != null)
            {
                throw new EcoException(BoldMoldConsts.sDuplicateIndexCollision,
                    new object[] { Name, role.Name, indexedRoles[index].Name, index }, default(ExceptionOptions));
            }
            role.owningAssociation = this;
            indexedRoles[index] = role;
        }

        internal void SetRoleSlot(int index, TMoldRole role)
        {
            if (roleSlots[index] != null)
            {
                throw new EcoException(BoldMoldConsts.sDuplicateIndexCollision,
                    new object[] { Name, role.Name, roleSlots[index].Name, index }, default(ExceptionOptions));
            }
            role.owningAssociation = this;
            roleSlots[index] = role;
        }

        protected override TMoldModel GetModel()
        {
            return model;
        }

        /// <summary>
        /// Requires both end classes, and a link class, if any, that descends from neither. Only
        /// then do the persistent tag, the derived tag and both end classes' effective persistence
        /// decide the result.
        /// </summary>
        protected bool GetEffectivePersistent()
        {
            bool result;
            result = (Roles[0].MoldClass != null) && (Roles[1].MoldClass != null);
            if (LinkClass != null)
            {
                result = result && !LinkClass.ChildTo(Roles[0].MoldClass) && !LinkClass.ChildTo(Roles[1].MoldClass);
            }
            if (result)
            {
                result = Persistent && !Derived && Roles[0].MoldClass.EffectivePersistent &&
                    Roles[1].MoldClass.EffectivePersistent;
            }
            return result;
        }

        protected override string GetUMLClassName()
        {
            return "Association";
        }

        /// <summary>
        /// The model is stored before Add because Model reads it. Add throws if the model already
        /// has an association with this name.
        /// </summary>
        public TMoldAssociation(TMoldModel Parent, [In] string Name) : base(Name)
        {
            roles = new TMoldRole[2];
            roleSlots = new TMoldRole[2];
            indexedRoles = new TMoldRole[2];
            model = Parent;
            Model.Associations.Add(this);
        }

        /// <summary>
        /// Each end can be set once; a second SetRole on the same index throws with
        /// sDuplicateIndexCollision.
        /// </summary>
        public void SetRole(int index, TMoldRole value)
        {
            if (roles[index] != null)
            {
                throw new EcoException(BoldMoldConsts.sDuplicateIndexCollision,
                    new object[] { Name, value.Name, Roles[index].Name, index }, default(ExceptionOptions));
            }
            value.owningAssociation = this;
            roles[index] = value;
        }

        /// <summary>
        /// Fills end 0 if it is empty, otherwise end 1; when both are taken, SetRole throws.
        /// </summary>
        public void SetFirstFreeRole(TMoldRole value)
        {
            if (Roles[0] == null)
            {
                SetRole(0, value);
            }
            else
            {
                SetRole(1, value);
            }
        }

        [Browsable(false)]
        public TMoldClass LinkClass
        {
            get
            {
                return linkClass;
            }

            set
            {
                SetLinkClass(value);
            }
        }

        /// <summary>
        /// Returns a new two-element copy on each call, so writing into the result leaves the
        /// association unchanged; ends are set through SetRole.
        /// </summary>
        [Browsable(false)]
        public TMoldRole[] Roles
        {
            get
            {
                TMoldRole[] result = new TMoldRole[2];
                Array.Copy(roles, result, 2);
                return result;
            }
        }

        [Browsable(false)]
        public bool Derived
        {
            get
            {
                return IsDerivedTagged();
            }
        }

        [Browsable(false)]
        public bool Persistent
        {
            get
            {
                return IsPersistentTagged();
            }
        }

        [Browsable(false)]
        public bool EffectivePersistent
        {
            get
            {
                return GetEffectivePersistent();
            }
        }

        [Browsable(false)]
        public string FormerNames
        {
            get
            {
                return GetFormerNames();
            }
        }
    }
}
