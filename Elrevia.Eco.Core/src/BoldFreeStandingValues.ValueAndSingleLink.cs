/*
 * Holds one member value captured from the cache, together with that member's persistence state.
 * TBoldFreeStandingValue boxes either an attribute's current value or, for an association end
 * stored in the object, a DirectSingleLink that pairs the target locator with an order number. One
 * AssignContent overload looks up the member's structural feature through the cache to choose
 * between these forms, and the other copies from another value. A shared nil instance carries a
 * link with no target and order -1. Both types run the BoldFreeStandingValues type initializer
 * from their static constructors.
 */
namespace Elrevia.Eco.Internal
{
    using System;
    using System.ComponentModel;
    using System.Reflection;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    using Elrevia.Delphi;
    using Elrevia.Eco.Cache;
    using Elrevia.Eco.Internal.Units;
    using Elrevia.Eco.UmlRt;

    [TUnitName("Elrevia.Eco.Internal.BoldFreeStandingValues")]
    public partial class TBoldFreeStandingValue
    {
        /// <summary>
        /// Shared instance returned by NilIdValue; it is built once in the static constructor and
        /// never reassigned in this code.
        /// </summary>
        private static TBoldFreeStandingValue nilValue;
        private PersistenceState persistenceState;
        /// <summary>
        /// Holds either a raw attribute value or a DirectSingleLink, depending on how AssignContent
        /// filled it; it stays null until something is assigned.
        /// </summary>
        private object boxedValue;

        public object get_BoxedContent()
        {
            return this.boxedValue;
        }

        public void set_BoxedContent(object Value)
        {
            this.boxedValue = Value;
            return;
        }

        [Browsable(false)]
        public PersistenceState BoldPersistenceState { get { return this.persistenceState; } set { this.persistenceState = value; } }

        /// <summary>
        /// Runs the BoldFreeStandingValues type initializer first, then builds the shared nil value
        /// in state Modified with a link that has no target and order -1.
        /// </summary>
        static TBoldFreeStandingValue()
        {
            RuntimeHelpers.RunClassConstructor(typeof(BoldFreeStandingValues).TypeHandle);
            nilValue = TBoldFreeStandingValue.CreateFSObjectId();
            nilValue.BoldPersistenceState = PersistenceState.Modified;
            nilValue.set_BoxedContent(new DirectSingleLink(null, -1));
            return;
        }

        /// <summary>
        /// Every new value starts as Modified with no boxed content.
        /// </summary>
        public TBoldFreeStandingValue()
        {
            this.BoldPersistenceState = PersistenceState.Modified;
            return;
        }

        public static TBoldFreeStandingValue CreateFSObjectId()
        {
            return new TBoldFreeStandingValue();
        }

        /// <summary>
        /// Each call returns the same shared instance, so a change made to it through one caller is
        /// seen by all others.
        /// </summary>
        public static TBoldFreeStandingValue NilIdValue()
        {
            return TBoldFreeStandingValue.nilValue;
        }

        /// <summary>
        /// Copies the reference to the source's boxed content, not the content itself, so both
        /// values then share one DirectSingleLink or boxed object.
        /// </summary>
        public void AssignContent(TBoldFreeStandingValue Source)
        {
            this.set_BoxedContent(Source.get_BoxedContent());
            this.BoldPersistenceState = Source.BoldPersistenceState;
            return;
        }

        /// <summary>
        /// Captures the current state of one member of the object at Loc, where MemberIndex indexes
        /// the class's AllStructuralFeatures list.
        /// </summary>
        public void AssignContent(ICache Cache, Locator Loc, int MemberIndex)
        {
            int MemberOrderNo = 0;
            DirectSingleLink Target = null;
            Locator TargetLoc = null;
            IClass umlClass = Cache.GetUmlClass(Loc);
            IStructuralFeature feature = umlClass.EcoClass.AllStructuralFeatures[MemberIndex];
            // Attributes are stored as the raw current value taken from the cache.
            if (feature.FeatureType == FeatureType.Attribute)
            {
                this.set_BoxedContent(Cache.GetCurrentValue(Loc, MemberIndex));
            }
            else
            {
                // Only association ends stored in the object are captured here; for other ends the
                // boxed content keeps whatever it held before, while the persistence state below
                // is still copied.
                if (feature.EcoStructuralFeature.IsStoredInObject)
                {
                    TargetLoc = (Locator)Cache.GetCurrentValue(Loc, MemberIndex);
                    MemberOrderNo = -1;
                    // The order number is read only when the opposite end's Ordering is 0; in
                    // every other case it stays -1.
                    if (((IAssociationEnd)feature).OppositeEnd.Ordering == 0)
                    {
                        MemberOrderNo = Cache.GetCurrentOrderNo(Loc, MemberIndex);
                    }

                    Target = new DirectSingleLink(TargetLoc, MemberOrderNo);
                    this.set_BoxedContent(Target);
                }
            }

            // Runs for every feature kind, so the state always mirrors the cache member even when
            // no content was captured.
            this.BoldPersistenceState = Cache.GetMemberPersistenceState(Loc, MemberIndex);
            return;
        }

        public void Free()
        {
            TObjectHelper.Free(this);
        }

        /// <summary>
        /// Class-reference type used as Self by the static helpers below, each of which forwards to
        /// TObjectHelper.
        /// </summary>
        public class TBoldFreeStandingValueMeta : ClassReference {}

        [return: TAliasType(typeof(ClassReference))]
        public ClassReference ClassType()
        {
            return TObjectHelper.ClassType(this);
        }

        [TMethod(4u)]
        public static string ClassName(TBoldFreeStandingValueMeta Self)
        {
            return TObjectHelper.ClassName((ClassReference)Self);
        }

        [TMethod(4u)]
        public static bool ClassNameIs(TBoldFreeStandingValueMeta Self, [In] string Name)
        {
            return TObjectHelper.ClassNameIs((ClassReference)Self, Name);
        }

        [TMethod(4u)]
        [return: TAliasType(typeof(ClassReference))]
        public static ClassReference ClassParent(TBoldFreeStandingValueMeta Self)
        {
            return TObjectHelper.ClassParent((ClassReference)Self);
        }

        [TMethod(4u)]
        public static Type ClassInfo(TBoldFreeStandingValueMeta Self)
        {
            return TObjectHelper.ClassInfo((ClassReference)Self);
        }

        [TMethod(4u)]
        public static bool InheritsFrom(TBoldFreeStandingValueMeta Self, ClassReference AClass)
        {
            return TObjectHelper.InheritsFrom((ClassReference)Self, AClass);
        }

        [TMethod(4u)]
        public static MemberInfo MethodAddress(TBoldFreeStandingValueMeta Self, [In] string AName)
        {
            return TObjectHelper.MethodAddress((ClassReference)Self, AName);
        }

        [TMethod(4u)]
        public static string MethodName(TBoldFreeStandingValueMeta Self, MemberInfo ACode)
        {
            return TObjectHelper.MethodName((ClassReference)Self, ACode);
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

    /// <summary>
    /// Used if you want to save somewhat more object extensions than an objectID
    /// </summary>
    [TUnitName("Elrevia.Eco.Internal.BoldFreeStandingValues")]
    public partial class DirectSingleLink
    {
        /// <summary>
        /// Order number of the link; this code uses -1 when no order number was taken.
        /// </summary>
        internal int orderIndex;
        internal Locator locatorTarget;

        public DirectSingleLink(Locator target, int orderno)
        {
            this.locatorTarget = target;
            this.orderIndex = orderno;
            return;
        }

        /// <summary>
        /// Read-only after construction, unlike OrderNo.
        /// </summary>
        [Browsable(false)]
        public Locator Target { get { return this.locatorTarget; } }

        [Browsable(false)]
        public int OrderNo { get { return this.orderIndex; } [param: In] set { this.orderIndex = value; } }

        public void Free()
        {
            TObjectHelper.Free(this);
        }

        public class DirectSingleLinkFactory : ClassReference {}

        [return: TAliasType(typeof(ClassReference))]
        public ClassReference ClassType()
        {
            return TObjectHelper.ClassType(this);
        }

        [TMethod(4u)]
        public static string ClassName(DirectSingleLinkFactory Self)
        {
            return TObjectHelper.ClassName((ClassReference)Self);
        }

        [TMethod(4u)]
        public static bool ClassNameIs(DirectSingleLinkFactory Self, [In] string Name)
        {
            return TObjectHelper.ClassNameIs((ClassReference)Self, Name);
        }

        [TMethod(4u)]
        [return: TAliasType(typeof(ClassReference))]
        public static ClassReference ClassParent(DirectSingleLinkFactory Self)
        {
            return TObjectHelper.ClassParent((ClassReference)Self);
        }

        [TMethod(4u)]
        public static Type ClassInfo(DirectSingleLinkFactory Self)
        {
            return TObjectHelper.ClassInfo((ClassReference)Self);
        }

        [TMethod(4u)]
        public static bool InheritsFrom(DirectSingleLinkFactory Self, ClassReference AClass)
        {
            return TObjectHelper.InheritsFrom((ClassReference)Self, AClass);
        }

        [TMethod(4u)]
        public static MemberInfo MethodAddress(DirectSingleLinkFactory Self, [In] string AName)
        {
            return TObjectHelper.MethodAddress((ClassReference)Self, AName);
        }

        [TMethod(4u)]
        public static string MethodName(DirectSingleLinkFactory Self, MemberInfo ACode)
        {
            return TObjectHelper.MethodName((ClassReference)Self, ACode);
        }

        public object FieldAddress([In] string AName)
        {
            return TObjectHelper.FieldAddress(this, AName);
        }

        public void Dispatch(ref object Message)
        {
            TObjectHelper.Dispatch(this, ref Message);
        }

        /// <summary>
        /// Forces the BoldFreeStandingValues type initializer to run before this type is used.
        /// </summary>
        static DirectSingleLink()
        {
            RuntimeHelpers.RunClassConstructor(typeof(BoldFreeStandingValues).TypeHandle);
            return;
        }

    }
}
