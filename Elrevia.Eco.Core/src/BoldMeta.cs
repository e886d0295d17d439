/*
 * Holds an in-memory model of classes and associations, and Boldify turns it into a complete form.
 * Boldify binds role ends to associations and creates missing ends and implicit link classes. It
 * then ensures a single root class and re-sorts the classes so each superclass comes before its
 * subclasses. After that it fills member lists and loopback indexes and validates the result.
 * TMoldModel owns one TMoldClassList and one TMoldAssociationList, both built on
 * TMoldNamedElementList, which keeps elements in order and rejects duplicate names ignoring case.
 * ValidateModel, the last step of Boldify, fills Errors and IsSane only on its first call, so
 * later calls leave them unchanged.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Elrevia.Delphi;
using Elrevia.Eco.Internal.Units;
using Elrevia.Eco.UmlRt;

namespace Elrevia.Eco.Internal
{
    [TUnitName("Elrevia.Eco.Internal.BoldMeta")]
    public class TMoldModel : TMoldElement
    {
        /// <summary>
        /// The class list in insertion order until Boldify, after which SortClassHierarchy replaces
        /// it with a list ordered from RootClass downward.
        /// </summary>
        private TMoldClassList classes;
        private TMoldAssociationList associations;
        /// <summary>
        /// Null until Boldify keeps the single top-level class or creates an implicit root.
        /// </summary>
        private TMoldClass rootClass;
        /// <summary>
        /// Stored for callers through LoopBackIndexesValid.
        /// </summary>
        private bool loopBackIndexesValid;
        /// <summary>
        /// Set true by Boldify just before member lists are filled, so that step and everything
        /// after it run with IsBoldified already true.
        /// </summary>
        private bool isBoldified;
        /// <summary>
        /// True only once ValidateModel has run and found no errors.
        /// </summary>
        private bool isSane;
        /// <summary>
        /// Null until ValidateModel first runs; once it is non-null, ValidateModel does nothing on
        /// later calls.
        /// </summary>
        private StringCollection errors;

        /// <summary>
        /// Maps an aggregation kind to the default delete action: a composite end cascades, an
        /// aggregate end prohibits deletion, and None allows it.
        /// </summary>
        private TDeleteAction DeleteActionFor([In] AggregationKind aggregationKind)
        {
            TDeleteAction deleteAction;
            if (aggregationKind == AggregationKind.None)
            {
                deleteAction = TDeleteAction.daAllow;
            }
            else if (aggregationKind == AggregationKind.Aggregate)
            {
                deleteAction = TDeleteAction.daProhibit;
            }
            else if (aggregationKind == AggregationKind.Composite)
            {
                deleteAction = TDeleteAction.daCascade;
            }
            else
            {
                // Values outside the three known kinds fall back to allowing deletion, the same as
                // None.
                deleteAction = TDeleteAction.daAllow;
            }
            return deleteAction;
        }

        private string GetRegionDefinitions()
        {
            // Read from the model's tagged values on every call; nothing is cached.
            return this["RegionDefinitions"];
        }

        private bool ReadGenerateDefaultRegions()
        {
            // The tag value is interpreted by TVIsTrue, so any string it doesn't treat as true
            // gives false.
            return BoldDefaultTaggedValues.TVIsTrue(this["GenerateDefaultRegions"]);
        }

        /// <summary>
        /// Linear scan that stops at the first versioned class; an empty model gives false.
        /// </summary>
        private bool ComputeHasVersionedClass()
        {
            int classIndex;
            int lastClass;
            bool result;
            result = false;
            for (classIndex = 0, lastClass = Classes.Count - 1; classIndex <= lastClass; classIndex++)
            {
                if (Classes[classIndex].Versioned)
                {
                    result = true;
                    break;
                }
            }
            return result;
        }

        /// <summary>
        /// Rebuilds Classes breadth-first from RootClass: the root goes first, then each class's
        /// subclasses, sorted by name, are appended in turn. Because the loop bound re-reads Count
        /// as the list grows, appended classes are visited too, so a superclass always precedes its
        /// subclasses. A class not reachable from RootClass through SubClasses is left out of the
        /// new list.
        /// </summary>
        private void SortClassHierarchy()
        {
            int classIndex;
            int lastSubClass;
            int subClassIndex;
            IComparer comparer = new MoldClassNameComparer();

            // Replacing the list, instead of clearing it, also starts with no name table.
            classes = new TMoldClassList();
            AddClass(this, RootClass);
            for (classIndex = 0; classIndex < Classes.Count; classIndex++)
            {
                // Sorting before appending puts siblings in name order; e.g. a root with
                // subclasses Order and Customer gives Root, Customer, Order.
                Classes[classIndex].SubClasses.Sort(comparer);
                for (subClassIndex = 0, lastSubClass = Classes[classIndex].SubClasses.Count - 1; subClassIndex <= lastSubClass; subClassIndex++)
                {
                    AddClass(this, Classes[classIndex].SubClasses[subClassIndex]);
                }
            }
        }

        /// <summary>
        /// Checks the boldified model once. The first call creates errors and fills it; later calls
        /// change nothing because errors is no longer null. Role ends without an association are
        /// checked first. The loopback, two-end and link-inheritance checks run only when that
        /// first check found nothing. The member name collision check runs in every case.
        /// </summary>
        private void ValidateModel()
        {
            TMoldClass moldClass;
            TMoldAssociation association;
            int loopbackIndex;
            int memberCount;
            int classIndex;
            int lastClass;
            int memberIndex;
            int lastMember;
            int associationIndex;
            int lastAssociation;
            int[] memberByLoopbackIndex;
            // Per-class map from loopback index to member position, reallocated for each class at
            // that class's member count.
            memberByLoopbackIndex = null;
            if (errors == null)
            {
                errors = new StringCollection();
                for (classIndex = 0, lastClass = Classes.Count - 1; classIndex <= lastClass; classIndex++)
                {
                    moldClass = Classes[classIndex];
                    for (memberIndex = 0, lastMember = moldClass.Roles.Count - 1; memberIndex <= lastMember; memberIndex++)
                    {
                        if (moldClass.Roles[memberIndex].Association == null)
                        {
                            errors.Add(BoldUtils.Format(BoldMoldConsts.sAssociationEndNotAssociation,
                                new object[] { moldClass.Name, moldClass.Roles[memberIndex].Name }));
                        }
                    }
                }
                if (errors.Count == 0)
                {
                    for (classIndex = 0, lastClass = Classes.Count - 1; classIndex <= lastClass; classIndex++)
                    {
                        moldClass = Classes[classIndex];
                        memberCount = moldClass.AllBoldMembers.Count;
                        // The new array starts with a copy of the previous class's entries, but
                        // the loop below sets every entry to -1, so each class is checked against
                        // an empty map.
                        int[] oldIndexes = memberByLoopbackIndex;
                        int[] newIndexes = new int[(memberCount >= 0) ? memberCount : 0];
                        if (memberCount > 0 && oldIndexes != null)
                        {
                            int copyCount = oldIndexes.Length;
                            if (copyCount > memberCount)
                            {
                                copyCount = memberCount;
                            }
                            if (copyCount > 0)
                            {
                                Array.Copy(oldIndexes, newIndexes, copyCount);
                            }
                        }
                        memberByLoopbackIndex = newIndexes;
                        // -1 marks a loopback slot that no member has claimed yet.
                        for (memberIndex = 0, lastMember = memberCount - 1; memberIndex <= lastMember; memberIndex++)
                        {
                            memberByLoopbackIndex[memberIndex] = -1;
                        }
                        for (memberIndex = 0, lastMember = memberCount - 1; memberIndex <= lastMember; memberIndex++)
                        {
                            loopbackIndex = moldClass.AllBoldMembers[memberIndex].LoopbackIndex;
                            // Members with loopback index -1 claim no slot and are not checked.
                            if (loopbackIndex != -1)
                            {
                                // A loopback index must be below the class's member count; e.g. a
                                // class with 3 members accepts indexes 0 to 2, so index 3 is
                                // reported as invalid.
                                if (loopbackIndex >= (memberByLoopbackIndex != null ? memberByLoopbackIndex.Length : 0))
                                {
                                    errors.Add(BoldUtils.Format(BoldMoldConsts.sInvalidLoopbackIndex,
                                        new object[] { moldClass.Name, moldClass.AllBoldMembers[memberIndex].Name, loopbackIndex, moldClass.Name,
                                            (memberByLoopbackIndex != null ? memberByLoopbackIndex.Length : 0) }));
                                }
                                else if (memberByLoopbackIndex[loopbackIndex] == -1)
                                {
                                    // The first claim of a slot records the member position, so a
                                    // later member with the same index is reported against that
                                    // member by name.
                                    memberByLoopbackIndex[loopbackIndex] = memberIndex;
                                }
                                else
                                {
                                    errors.Add(BoldUtils.Format(BoldMoldConsts.sSameIndex,
                                        new object[] { moldClass.Name, moldClass.AllBoldMembers[memberByLoopbackIndex[loopbackIndex]].Name,
                                            moldClass.Name, moldClass.AllBoldMembers[memberIndex].Name, loopbackIndex }));
                                }
                            }
                        }
                    }
                    for (associationIndex = 0, lastAssociation = Associations.Count - 1; associationIndex <= lastAssociation; associationIndex++)
                    {
                        association = Model.Associations[associationIndex];
                        // Each association needs both role ends present and each end attached to a
                        // class.
                        if (association.Roles[0] == null || association.Roles[1] == null ||
                            association.Roles[0].MoldClass == null || association.Roles[1].MoldClass == null)
                        {
                            errors.Add(BoldUtils.Format(BoldMoldConsts.sNot2Ends, new object[] { association.Name }));
                        }
                        else if (association.LinkClass != null)
                        {
                            // A link class may not descend from either end class of its own
                            // association.
                            if (association.LinkClass.ChildTo(association.Roles[0].MoldClass) || association.LinkClass.ChildTo(association.Roles[1].MoldClass))
                            {
                                errors.Add(BoldUtils.Format(BoldMoldConsts.sLinkInherits, new object[] { association.LinkClass.Name }));
                            }
                        }
                    }
                }
                for (classIndex = 0, lastClass = Classes.Count - 1; classIndex <= lastClass; classIndex++)
                {
                    moldClass = Classes[classIndex];
                    // Only attributes and roles declared on the class itself are compared with the
                    // superclass's full member list, so a class without a superclass is skipped.
                    if (moldClass.SuperClass != null)
                    {
                        for (memberIndex = 0, lastMember = moldClass.Attributes.Count - 1; memberIndex <= lastMember; memberIndex++)
                        {
                            // A declared attribute whose name is already found among the
                            // superclass's members is reported as a collision.
                            if (moldClass.SuperClass.AllBoldMembers.get_ItemsByName(moldClass.Attributes[memberIndex].Name) != null)
                            {
                                errors.Add(BoldUtils.Format(BoldMoldConsts.sMemberNameCollision,
                                    new object[] { moldClass.Name, moldClass.Attributes[memberIndex].Name }));
                            }
                        }
                        for (memberIndex = 0, lastMember = moldClass.Roles.Count - 1; memberIndex <= lastMember; memberIndex++)
                        {
                            if (moldClass.SuperClass.AllBoldMembers.get_ItemsByName(moldClass.Roles[memberIndex].Name) != null)
                            {
                                errors.Add(BoldUtils.Format(BoldMoldConsts.sMemberNameCollision,
                                    new object[] { moldClass.Name, moldClass.Roles[memberIndex].Name }));
                            }
                        }
                    }
                }
                // The model is sane exactly when no check added an error.
                isSane = errors.Count == 0;
            }
        }

        /// <summary>
        /// The model is its own model, so Model on a TMoldModel refers to the object itself.
        /// </summary>
        protected override TMoldModel GetModel()
        {
            return this;
        }

        protected override string GetUMLClassName()
        {
            return "Model";
        }

        /// <summary>
        /// Starts unboldified with empty lists; RootClass stays null and Errors unset until Boldify
        /// runs.
        /// </summary>
        public TMoldModel([In] string Name) : base(Name)
        {
            isBoldified = false;
            classes = new TMoldClassList();
            associations = new TMoldAssociationList();
        }

        /// <summary>
        /// Completes the model in a fixed order where each step relies on the earlier ones. Roles
        /// are bound to associations, then missing ends and link classes are created and a root
        /// class is chosen. Classes are then sorted and link roles created. Finally member lists
        /// and loopback indexes are filled, classes are shrunk and the model is validated.
        /// </summary>
        public void Boldify()
        {
            int classIndex;
            int lastClass;
            int roleIndex;
            int lastRole;
            int associationIndex;
            int lastAssociation;
            int memberIndex;
            int lastMember;
            TMoldRole role;
            TMoldRole otherRole;
            int rootCount;
            TMoldClass firstRoot;
            TMoldClass linkClass;
            int maxLoopbackIndex;
            for (classIndex = 0, lastClass = Classes.Count - 1; classIndex <= lastClass; classIndex++)
            {
                for (roleIndex = 0, lastRole = Classes[classIndex].Roles.Count - 1; roleIndex <= lastRole; roleIndex++)
                {
                    role = Classes[classIndex].Roles[roleIndex];
                    // A role that has an association name but no association is put into the first
                    // empty end of the association with that name.
                    if ((role.Association == null) && (BoldUtils.AnsiCompareText(role.AssocName, "") != 0))
                    {
                        Associations.get_ItemsByName(role.AssocName).SetFirstFreeRole(role);
                    }
                }
            }
            for (associationIndex = 0, lastAssociation = Associations.Count - 1; associationIndex <= lastAssociation; associationIndex++)
            {
                for (roleIndex = 0; roleIndex < 2; roleIndex++)
                {
                    role = Associations[associationIndex].Roles[roleIndex];
                    otherRole = Associations[associationIndex].Roles[1 - roleIndex];
                    // A missing end is created as a non-navigable many-end named after the
                    // opposite class and role; e.g. opposite class Order with role items gives
                    // Order__items.
                    if (role == null)
                    {
                        role = new TMoldRole(otherRole.MoldClass.Name + "__" + otherRole.Name);
                        Associations[associationIndex].SetRole(roleIndex, role);
                        role.Navigable = false;
                        role.Multiplicity = "*";
                        role.LoopbackIndex = -1;
                    }
                    // An end without a class takes the class that the opposite end refers to.
                    if ((role.MoldClass == null) && (otherRole != null))
                    {
                        role.SetMoldClass(otherRole.ReferredClass);
                    }
                }
            }
            for (associationIndex = 0, lastAssociation = Associations.Count - 1; associationIndex <= lastAssociation; associationIndex++)
            {
                // A non-derived association with neither end embedded and no link class gets an
                // implicit link class named after the association, carrying over its FormerNames
                // tag.
                if ((!Associations[associationIndex].Derived && !Associations[associationIndex].Roles[0].EffectiveEmbedded &&
                    !Associations[associationIndex].Roles[1].EffectiveEmbedded) && (Associations[associationIndex].LinkClass == null))
                {
                    Associations[associationIndex].LinkClass = new TMoldClass(this, Associations[associationIndex].Name, null);
                    Associations[associationIndex].LinkClass["FormerNames"] = Associations[associationIndex]["FormerNames"];
                    Associations[associationIndex].LinkClass.IsImplicit = true;
                    // The implicit link class is versioned only when both end classes are
                    // versioned.
                    if (Associations[associationIndex].Roles[0].MoldClass.Versioned &&
                         Associations[associationIndex].Roles[1].MoldClass.Versioned)
                    {
                        Associations[associationIndex].LinkClass["Versioned"] = "True";
                    }
                }
                for (roleIndex = 0; roleIndex < 2; roleIndex++)
                {
                    // Multi ends, and every end of an association that has a link class, are
                    // forced to Embed False.
                    if (Associations[associationIndex].Roles[roleIndex].Multi)
                    {
                        Associations[associationIndex].Roles[roleIndex].SetBoldTVByName("Embed", "False");
                    }
                    if (Associations[associationIndex].LinkClass != null)
                    {
                        Associations[associationIndex].Roles[roleIndex].SetBoldTVByName("Embed", "False");
                    }
                }
            }
            // The root is chosen afresh each time Boldify runs.
            rootClass = null;

            firstRoot = null;
            rootCount = 0;
            for (classIndex = 0, lastClass = Classes.Count - 1; classIndex <= lastClass; classIndex++)
            {
                if (Classes[classIndex].SuperClass == null)
                {
                    rootCount++;
                    if (firstRoot == null)
                    {
                        firstRoot = Classes[classIndex];
                    }
                }
            }
            // With exactly one class lacking a superclass, that class becomes the root. With none
            // or several, an implicit abstract root is created, named after the model with Root
            // appended; e.g. model Shop gives ShopRoot.
            if (rootCount == 1)
            {
                rootClass = firstRoot;
            }
            else
            {
                rootClass = new TMoldClass(this, BoldUtils.Format("%sRoot", new object[] { Name }), null);
                rootClass.IsImplicit = true;
                rootClass.IsAbstract = true;
            }
            // Every other class without a superclass is put under the root, so the hierarchy has a
            // single top.
            for (classIndex = 0, lastClass = Classes.Count - 1; classIndex <= lastClass; classIndex++)
            {
                if (Classes[classIndex].SuperClass == null && !object.Equals(Classes[classIndex], rootClass))
                {
                    Classes[classIndex].SuperClass = rootClass;
                }
            }
            // An implicit root becomes versioned if any direct subclass is versioned; a root taken
            // from the model keeps its own setting.
            if (rootClass.IsImplicit)
            {
                for (classIndex = 0, lastClass = rootClass.SubClasses.Count - 1; classIndex <= lastClass; classIndex++)
                {
                    if (rootClass.SubClasses[classIndex].Versioned)
                    {
                        rootClass.Versioned = true;
                    }
                }
            }

            // Sorting comes after root assignment so that the root-first order can reach every
            // class.
            SortClassHierarchy();
            for (associationIndex = 0, lastAssociation = Associations.Count - 1; associationIndex <= lastAssociation; associationIndex++)
            {
                // Link roles for both ends are created after sorting and before member lists are
                // filled.
                Associations[associationIndex].Roles[0].CreateLinkRole(0);
                Associations[associationIndex].Roles[1].CreateLinkRole(1);
            }
            isBoldified = true;
            for (classIndex = 0, lastClass = Classes.Count - 1; classIndex <= lastClass; classIndex++)
            {
                // Member lists and derivation expressions are filled class by class in sorted
                // order, so each superclass is handled before its subclasses.
                Classes[classIndex].FillAllBoldMembers();
                Classes[classIndex].ReadDerivationExpressions();
            }
            // For each link class, the last two entries of AllBoldMembers get the loopback indexes
            // just after the highest index among the other members. For example, if the others
            // reach 4, the last two get 5 and 6; if all the others are -1, they get 0 and 1.
            for (classIndex = 0, lastClass = Classes.Count - 1; classIndex <= lastClass; classIndex++)
            {
                if (Classes[classIndex].Association != null)
                {
                    linkClass = Classes[classIndex];
                    maxLoopbackIndex = -1;
                    // The bound Count - 3 stops before the last two members, whose indexes are
                    // being assigned here.
                    for (memberIndex = 0, lastMember = linkClass.AllBoldMembers.Count - 3; memberIndex <= lastMember; memberIndex++)
                    {
                        if (linkClass.AllBoldMembers[memberIndex].LoopbackIndex > maxLoopbackIndex)
                        {
                            maxLoopbackIndex = linkClass.AllBoldMembers[memberIndex].LoopbackIndex;
                        }
                    }
                    linkClass.AllBoldMembers[linkClass.AllBoldMembers.Count - 2].LoopbackIndex = maxLoopbackIndex + 1;
                    linkClass.AllBoldMembers[linkClass.AllBoldMembers.Count - 1].LoopbackIndex = maxLoopbackIndex + 2;
                }
            }
            for (classIndex = 0, lastClass = Classes.Count - 1; classIndex <= lastClass; classIndex++)
            {
                Classes[classIndex].Shrink();
            }
            // Validation runs last, on the finished model.
            ValidateModel();
        }

        [Browsable(false)]
        public TMoldClassList Classes
        {
            get
            {
                return classes;
            }
        }

        [Browsable(false)]
        public TMoldAssociationList Associations
        {
            get
            {
                return associations;
            }
        }

        [Browsable(false)]
        public TMoldClass RootClass
        {
            get
            {
                return rootClass;
            }
        }

        [Browsable(false)]
        public bool IsSane
        {
            get
            {
                return isSane;
            }
        }

        [Browsable(false)]
        public bool IsBoldified
        {
            get
            {
                return isBoldified;
            }
        }

        [IndexerName("DefaultDeleteAction")]
        [Browsable(false)]
        public TDeleteAction this[[In] AggregationKind AggregationKind]
        {
            get
            {
                return DeleteActionFor(AggregationKind);
            }
        }

        [Browsable(false)]
        public string RegionDefinitions
        {
            get
            {
                return GetRegionDefinitions();
            }
        }

        [Browsable(false)]
        public bool GenerateDefaultRegions
        {
            get
            {
                return ReadGenerateDefaultRegions();
            }
        }

        [Browsable(false)]
        public bool LoopBackIndexesValid
        {
            get
            {
                return loopBackIndexesValid;
            }

            set
            {
                loopBackIndexesValid = value;
            }
        }

        [Browsable(false)]
        public bool HasVersionedClass
        {
            get
            {
                return ComputeHasVersionedClass();
            }
        }

        [Browsable(false)]
        public StringCollection Errors
        {
            get
            {
                // The list returned after EnsureBoldified is null if ValidateModel has not run.
                EnsureBoldified();
                return errors;
            }
        }

        /// <summary>
        /// The index is taken before the add, so topSortedIndex equals the class's position in the
        /// new list: 0 for the root, 1 for the next class, and so on.
        /// </summary>
        private static void AddClass([In] TMoldModel model, TMoldClass moldClass)
        {
            moldClass.topSortedIndex = model.Classes.Count;
            model.Classes.Add(moldClass);
        }
    }

    [TUnitName("Elrevia.Eco.Internal.BoldMeta")]
    public class TMoldClassList : TMoldNamedElementList
    {
        private TMoldClass GetClassByIndex(int index)
        {
            // The as cast yields null for an element that isn't a TMoldClass.
            return this.BaseGetItem(index) as TMoldClass;
        }

        private TMoldClass GetClassByName([In] string name)
        {
            return this.BaseGetItemByName(name) as TMoldClass;
        }

        [IndexerName("Items")]
        [Browsable(false)]
        public TMoldClass this[int index]
        {
            get
            {
                return GetClassByIndex(index);
            }
        }

        [SpecialName]
        public TMoldClass get_ItemsByName([In] string name)
        {
            return GetClassByName(name);
        }
    }

    [TUnitName("Elrevia.Eco.Internal.BoldMeta")]
    public class TMoldNamedElementList
    {
        /// <summary>
        /// Holds elements in insertion order, or in the order left by Sort.
        /// </summary>
        private ArrayList items;
        /// <summary>
        /// Case-insensitive index by name, built lazily in BaseGetItemByName and then kept in step
        /// by Add.
        /// </summary>
        private Hashtable nameTable;

        protected TMoldElement BaseGetItem(int index)
        {
            return items[index] as TMoldElement;
        }

        /// <summary>
        /// Finds an element by name ignoring case and returns null when none matches. At a lookup
        /// where the list has more than 5 items, a hashtable of all names is built and kept;
        /// smaller lists are scanned in order.
        /// </summary>
        protected TMoldElement BaseGetItemByName([In] string name)
        {
            TMoldElement element;
            TMoldElement result;
            // Small lists are searched in order with case-insensitive compare, and the hashtable
            // lookup also ignores case, so both give the same result.
            if (nameTable == null && items.Count > 5)
            {
                nameTable = new Hashtable(StringComparer.CurrentCultureIgnoreCase);
                foreach (object item in items)
                {
                    element = item as TMoldElement;
                    nameTable[element.Name] = element;
                }
            }
            if (nameTable != null)
            {
                result = nameTable[name] as TMoldElement;
            }
            else
            {
                result = null;
                foreach (object item in items)
                {
                    element = item as TMoldElement;
                    if (BoldUtils.AnsiCompareText(element.Name, name) == 0)
                    {
                        result = element;
                        break;
                    }
                }
            }
            return result;
        }

        public TMoldNamedElementList()
        {
            items = new ArrayList();
        }

        /// <summary>
        /// Reorders items only; the name table is keyed by name and needs no change.
        /// </summary>
        public void Sort(IComparer Comparer)
        {
            items.Sort(Comparer);
        }

        [Browsable(false)]
        public int Count
        {
            get
            {
                return items.Count;
            }
        }

        /// <summary>
        /// Rejects a name already present, ignoring case, with ArgumentException; e.g. adding
        /// "order" after "Order" throws. Once the name table exists, it is updated together with
        /// the list.
        /// </summary>
        public void Add(TMoldElement MoldElement)
        {
            if (BaseGetItemByName(MoldElement.Name) != null)
            {
                throw new ArgumentException("Duplicate name " + MoldElement.Name);
            }
            items.Add(MoldElement);
            if (nameTable != null)
            {
                nameTable[MoldElement.Name] = MoldElement;
            }
        }

        public int IndexOf(TMoldElement MoldElement)
        {
            // Position by reference in the current order; -1 when the element is not in the list.
            return items.IndexOf(MoldElement);
        }

        public void Free()
        {
            // This and the members below forward to TObjectHelper, passing the list or a class
            // reference as Self.
            TObjectHelper.Free(this);
        }

        /// <summary>
        /// Class-reference type used as the Self argument of the static forwarding methods below.
        /// </summary>
        public class NamedElementListHandle : ClassReference {}

        [return: TAliasType(typeof(ClassReference))]
        public ClassReference ClassType()
        {
            return TObjectHelper.ClassType(this);
        }

        public static string ClassName(NamedElementListHandle Self)
        {
            return TObjectHelper.ClassName(Self);
        }

        public static bool ClassNameIs(NamedElementListHandle Self, [In] string Name)
        {
            return TObjectHelper.ClassNameIs(Self, Name);
        }

        [return: TAliasType(typeof(ClassReference))]
        public static ClassReference ClassParent(NamedElementListHandle Self)
        {
            return TObjectHelper.ClassParent(Self);
        }

        public static Type ClassInfo(NamedElementListHandle Self)
        {
            return TObjectHelper.ClassInfo(Self);
        }

        public static bool InheritsFrom(NamedElementListHandle Self, ClassReference AClass)
        {
            return TObjectHelper.InheritsFrom(Self, AClass);
        }

        public static System.Reflection.MemberInfo MethodAddress(NamedElementListHandle Self, [In] string AName)
        {
            return TObjectHelper.MethodAddress(Self, AName);
        }

        public static string MethodName(NamedElementListHandle Self, System.Reflection.MemberInfo ACode)
        {
            return TObjectHelper.MethodName(Self, ACode);
        }

        public object FieldAddress([In] string AName)
        {
            return TObjectHelper.FieldAddress(this, AName);
        }

        public void Dispatch(ref object Message)
        {
            TObjectHelper.Dispatch(this, ref Message);
        }
    }

    [TUnitName("Elrevia.Eco.Internal.BoldMeta")]
    public class TMoldAssociationList : TMoldNamedElementList
    {
        private TMoldAssociation GetAssociationByIndex(int index)
        {
            // The as cast yields null for an element that isn't a TMoldAssociation.
            return this.BaseGetItem(index) as TMoldAssociation;
        }

        private TMoldAssociation GetAssociationByName([In] string name)
        {
            return this.BaseGetItemByName(name) as TMoldAssociation;
        }

        [IndexerName("Items")]
        [Browsable(false)]
        public TMoldAssociation this[int index]
        {
            get
            {
                return GetAssociationByIndex(index);
            }
        }

        [SpecialName]
        public TMoldAssociation get_ItemsByName([In] string name)
        {
            return GetAssociationByName(name);
        }
    }
}
