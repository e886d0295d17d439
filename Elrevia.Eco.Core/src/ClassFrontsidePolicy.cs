/*
 * Builds, for one model class, a table of per-member frontside policies and a map from loopback
 * index to member index, both indexed by position in the class's AllStructuralFeatures list. The
 * constructor picks each member's policy class from the feature kind and the association end's
 * properties, and passes itself so member policies can reach the shared cache through Owner.
 * GetMemberPolicy and GetMemberIndexByLoopbackIndex are plain array lookups into these tables.
 * CreateNewLinkObject uses the two ends' member policies to guard the writes that fill a freshly
 * created link object.
 */
using System;
using Elrevia.Delphi;
using Elrevia.Eco;
using Elrevia.Eco.Cache;
using Elrevia.Eco.Framework;
using Elrevia.Eco.Internal.Units;
using Elrevia.Eco.UmlRt;
namespace Elrevia.Eco.Internal
{
    [TUnitName("Elrevia.Eco.Internal.FrontsidePolicy")]
    public class ClassFrontsidePolicy
    {
        /// <summary>
        /// Throws an InvalidOperationException whose message is built from the class failure
        /// format, with the calling method's name and this class's name; used when a member policy
        /// refuses a modification.
        /// </summary>
        protected void ThrowException(string method)
        {
            throw new System.InvalidOperationException(BoldUtils.Format(FrontsidePolicy.sClassFailureMessage, new object[] {method, ecoClass.Name}));
        }

        /// <summary>
        /// Throws when two features claim the same loopback index. A feature that is neither an
        /// association end nor an attribute gets no policy, and its slot stays null.
        /// </summary>
        public ClassFrontsidePolicy(IClass class_, DefaultFrontsidePolicy owner) : base()
        {
            ownerPolicy = owner;
            ecoClass = class_;
            // Every slot starts at -1, so a slot still at -1 means no feature uses that loopback
            // index, and a second claim on the same index can be detected below.
            loopbackToMemberIndex = new int[class_.EcoClass.AllStructuralFeatures.Count];
            for (int i = 0; i <= ((loopbackToMemberIndex != null) ? loopbackToMemberIndex.Length : 0) - 1; i++)
            {
                loopbackToMemberIndex[i] = -1;
            }
            for (int i = 0; i <= class_.EcoClass.AllStructuralFeatures.Count - 1; i++)
            {
                var sf = class_.EcoClass.AllStructuralFeatures[i];
                // Features with a negative LoopbackIndex are not mapped. Example: features a, b, c
                // with loopback indexes 1, none and 0 give the map [2, 0, -1].
                if (sf.EcoStructuralFeature.LoopbackIndex >= 0)
                {
                    // A second feature claiming an already mapped index is rejected; the message
                    // names both features, the class and the index.
                    if (loopbackToMemberIndex[sf.EcoStructuralFeature.LoopbackIndex] != -1)
                    {
                        throw new System.Exception(BoldUtils.Format(RTModelConst.sConflictingLoopBackIndexes, new object[] {
                                                                                                                             sf.Name,
                                                                                                                             class_.EcoClass.AllStructuralFeatures[loopbackToMemberIndex[sf.EcoStructuralFeature.LoopbackIndex]].Name,
                                                                                                                             class_.Name,
                                                                                                                             sf.EcoStructuralFeature.LoopbackIndex
                                                                                                                         }));
                    }
                    loopbackToMemberIndex[sf.EcoStructuralFeature.LoopbackIndex] = i;
                }
            }
            memberPolicies = new MemberFrontsidePolicy[class_.EcoClass.AllStructuralFeatures.Count];
            for (int i = 0; i <= class_.EcoClass.AllStructuralFeatures.Count - 1; i++)
            {
                var sf = class_.EcoClass.AllStructuralFeatures[i];
                if (sf.FeatureType == FeatureType.AssociationEnd)
                {
                    var ae = (IAssociationEnd)sf;
                    // An end counts as multi when its upper bound is above one, and a missing
                    // opposite end counts as single. isLinkClass holds when an association class
                    // end points here, and embedded holds when the link is stored in the object
                    // itself.
                    bool isMulti = ae.Multiplicity.Upper > 1;
                    bool otherIsMulti = (ae.OppositeEnd != null) && (ae.OppositeEnd.Multiplicity.Upper > 1);
                    bool isLinkClass = ae.EcoAssociationEnd.AssociationClassEndPointingHere != null;
                    bool embedded = ae.EcoAssociationEnd.IsStoredInObject;
                    // The checks run in a fixed order: derived ends first, then ends to a link
                    // object, then inner links, and only then the multiplicity cases. A derived or
                    // link-object end therefore never gets a direct or indirect policy.
                    if (ae.EcoStructuralFeature.IsDerived)
                    {
                        if (isMulti)
                        {
                            memberPolicies[i] = new DerivedMultilinkFrontsidePolicy(ae, this);
                        }
                        else
                        {
                            memberPolicies[i] = new DerivedMemberFrontsidePolicy(ae, this);
                        }
                    }
                    else if (ae.AssociationEndKind == AssociationEndKind.ToLinkObject)
                    {
                        if (isMulti)
                        {
                            memberPolicies[i] = new ToInnerMultiFrontsidePolicy(ae, this);
                        }
                        else
                        {
                            memberPolicies[i] = new ToInnerSingleFrontsidePolicy(ae, this);
                        }
                    }
                    else if (ae.AssociationEndKind == AssociationEndKind.InnerLink)
                    {
                        memberPolicies[i] = new InnerLinkFrontsidePolicy(ae, this);
                    }
                    else if (isMulti)
                    {
                        // Example: an end with upper bound 5 whose opposite has upper bound 1 and
                        // no association class gets DirectMultiFrontsidePolicy. If the opposite's
                        // upper bound were also above one, it would get MultiMultiFrontsidePolicy
                        // even with an association class.
                        if (otherIsMulti)
                        {
                            memberPolicies[i] = new MultiMultiFrontsidePolicy(ae, this);
                        }
                        else if (isLinkClass)
                        {
                            memberPolicies[i] = new IndirectMultiSingleFrontsidePolicy(ae, this);
                        }
                        else
                        {
                            memberPolicies[i] = new DirectMultiFrontsidePolicy(ae, this);
                        }
                    }
                    else
                    {
                        // For a single end, the association class test comes before the opposite's
                        // multiplicity. The embedded flag only matters for one-to-one ends without
                        // an association class.
                        if (isLinkClass)
                        {
                            memberPolicies[i] = new IndirectSingleFrontsidePolicy(ae, this);
                        }
                        else if (otherIsMulti)
                        {
                            memberPolicies[i] = new DirectSingleMultiFrontsidePolicy(ae, this);
                        }
                        else
                        {
                            if (embedded)
                            {
                                memberPolicies[i] = new DirectSingleSingleEmbeddedFrontsidePolicy(ae, this);
                            }
                            else
                            {
                                memberPolicies[i] = new DirectSingleSingleNonembeddedFrontsidePolicy(ae, this);
                            }
                        }
                    }
                }
                else if (sf.FeatureType == FeatureType.Attribute)
                {
                    // Derived attributes use the same policy class as single derived association
                    // ends.
                    if (sf.EcoStructuralFeature.IsDerived)
                    {
                        memberPolicies[i] = new DerivedMemberFrontsidePolicy(sf, this);
                    }
                    else
                    {
                        memberPolicies[i] = new AttributeFrontsidePolicy(sf, this);
                    }
                }
            }
        }

        /// <summary>
        /// member is the feature's position in AllStructuralFeatures; the result is null for
        /// features that got no policy.
        /// </summary>
        public MemberFrontsidePolicy GetMemberPolicy(int member)
        {
            return memberPolicies[member];
        }

        public ICache GetCache()
        {
            return Owner.Cache;
        }

        /// <summary>
        /// Returns -1 when no feature of this class uses the given loopback index.
        /// </summary>
        public int GetMemberIndexByLoopbackIndex(int loopbackIndex)
        {
            int result;
            result = loopbackToMemberIndex[loopbackIndex];
            return result;
        }

        /// <summary>
        /// Creates an object of end1's owning class and marks it existing and modified. Both end
        /// indexes are resolved against this class policy's tables and are used as member indexes
        /// on the new object.
        /// </summary>
        public Locator CreateNewLinkObject(Locator locator1, IAssociationEnd end1, Locator locator2, IAssociationEnd end2)
        {
            Locator result;
            int end1Index = ((IEcoStructuralFeature)end1.EcoAssociationEnd).IndexInAllStructuralFeatures;
            int end2Index = ((IEcoStructuralFeature)end2.EcoAssociationEnd).IndexInAllStructuralFeatures;
            MemberFrontsidePolicy policy1 = GetMemberPolicy(end1Index);
            MemberFrontsidePolicy policy2 = GetMemberPolicy(end2Index);
            ICache cache = GetCache();
            result = cache.CreateNewObject((IClass)end1.Owner);
            cache.SetExistenceState(result, ExistenceState.Existing);
            cache.SetPersistenceState(result, PersistenceState.Modified);
            // Both member policies must accept the modification before either value is written,
            // and a refusal throws through ThrowException. EndModify runs only after both locators
            // are set.
            if (!policy1.StartModify(result))
            {
                ThrowException("CreateNewLinkObject");
            }
            if (!policy2.StartModify(result))
            {
                ThrowException("CreateNewLinkObject");
            }
            cache.SetCurrentValue(result, end1Index, locator1);
            cache.SetCurrentValue(result, end2Index, locator2);
            policy1.EndModify(result);
            policy2.EndModify(result);
            return result;
        }

        [System.ComponentModel.Browsable(false)]
        public DefaultFrontsidePolicy Owner
        {
            get
            {
                return ownerPolicy;
            }
        }

        private MemberFrontsidePolicy[] memberPolicies;
        private DefaultFrontsidePolicy ownerPolicy;
        private Elrevia.Eco.UmlRt.IClass ecoClass;
        private int[] loopbackToMemberIndex;
    }
}
