/*
 * Holds the state and logic shared by adapters that present one structural feature of a cached
 * object as an element: the object's DefaultFrontsideLocator and the feature's runtime info. Value
 * reads and writes take one of two paths, chosen by the feature's LoopbackIndex. At -1 they go to
 * the frontside member policy selected by IndexInAllStructuralFeatures; any other value sends them
 * to that slot of the locator's LoopBack. Read-only state, subscriptions and the owner also come
 * from the locator and its policy. Content type, cloning, equality and collection views are left
 * abstract for subclasses. Class-level helpers and a nested metaclass forward to TObjectHelper and
 * create concrete adapters through an overridable CreateInstance.
 */
namespace Elrevia.Eco.Internal
{
    using System;
    using System.Reflection;
    using System.Runtime.InteropServices;
    using System.Runtime.CompilerServices;
    using Elrevia.Delphi;
    using Elrevia.Delphi.System;
    using Elrevia.Eco.Cache;
    using Elrevia.Eco.Internal;
    using Elrevia.Eco.ObjectRepresentation;
    using Elrevia.Eco.ObjectRepresentation.Impl;
    using Elrevia.Eco.Subscription;
    using Elrevia.Eco.UmlRt;
    [Elrevia.Delphi.TUnitNameAttribute("Elrevia.Eco.Internal.MemberPropertyAdapter")]
    public abstract partial class TBoldMemberPropertyAdapter : Elrevia.Eco.ObjectRepresentation.IProperty, Elrevia.Eco.ObjectRepresentation.IElement
    {
        // Interface members over the get_/set_ methods of this class.
        bool IElement.Mutable { get => get_Mutable(); }
        Elrevia.Eco.ObjectRepresentation.IFeatured IProperty.Owner { get => get_Owner(); }
        Elrevia.Eco.UmlRt.IStructuralFeature IProperty.StructuralFeature { get => get_StructuralFeature(); }
        bool IElement.IsProperty { get => get_IsProperty(); }
        object IElement.AsObject { get => get_AsObject(); set => set_AsObject(value); }
        bool IElement.ReadOnly { get => get_ReadOnly(); }
        Elrevia.Eco.ObjectRepresentation.ContentType IElement.ContentType { get => get_ContentType(); }
        /// <summary>
        /// The object whose member is adapted; it is also returned as Owner and used for
        /// subscriptions.
        /// </summary>
        protected DefaultFrontsideLocator fBoldObjectLocator;
        /// <summary>
        /// Runtime description of the member: its EcoStructuralFeature supplies the policy index
        /// and LoopbackIndex, and Type_ supplies the declared type.
        /// </summary>
        protected Elrevia.Eco.UmlRt.IStructuralFeature fRtInfo;

        /// <summary>
        /// Subclasses define the content-specific behaviour; IsEqual and GetIsEqualHashCode must
        /// agree so that equal elements hash alike.
        /// </summary>
        public abstract Elrevia.Eco.ObjectRepresentation.IElement CloneValue(bool ReadOnly);
        public abstract Elrevia.Eco.ObjectRepresentation.IElementCollection GetAsCollection();
        public abstract bool IsEqual(Elrevia.Eco.ObjectRepresentation.IElement Element);
        public abstract int GetIsEqualHashCode();
        public abstract void Assign(Elrevia.Eco.ObjectRepresentation.IElement Element);
        public abstract Elrevia.Eco.ObjectRepresentation.ContentType get_ContentType();

        /// <summary>
        /// Runs the MemberPropertyAdapter unit type's static initializer before this class is used.
        /// </summary>
        static TBoldMemberPropertyAdapter()
        {
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Elrevia.Eco.Internal.Units.MemberPropertyAdapter).TypeHandle);
        }

        /// <summary>
        /// This and the instance and class helpers below forward to TObjectHelper, passing this
        /// object or the metaclass given as Self.
        /// </summary>
        [return: Elrevia.Delphi.TAliasTypeAttribute(typeof(Elrevia.Delphi.ClassReference))]
        public Elrevia.Delphi.ClassReference ClassType()
        {
            return Elrevia.Delphi.TObjectHelper.ClassType(this);
        }

        public object FieldAddress([System.Runtime.InteropServices.InAttribute()] string AName)
        {
            return Elrevia.Delphi.TObjectHelper.FieldAddress(this, AName);
        }

        public void Dispatch(ref object Message)
        {
            Elrevia.Delphi.TObjectHelper.Dispatch(this, ref Message);
        }

        /// <summary>
        /// Every member adapter reports itself as a property, so this is constant true.
        /// </summary>
        public bool get_IsProperty()
        {
            bool Result = default(bool);
            Result = true;
            return Result;
        }

        public virtual object get_AsObject()
        {
            object Result = default(object);
            // -1 marks a feature without a loopback slot; its value comes from the member policy
            // at the feature's index among all structural features.
            if (this.fRtInfo.EcoStructuralFeature.LoopbackIndex == -1)
            {
                Result = this.fBoldObjectLocator.GetClassFrontsidePolicy().GetMemberPolicy(this.fRtInfo.EcoStructuralFeature.IndexInAllStructuralFeatures).RetrieveMemberValue(this.fBoldObjectLocator);
            }
            else
            {
                // Any other index reads the locator's loopback member directly, with no policy
                // call.
                Result = this.fBoldObjectLocator.LoopBack.get_MemberByIndex(this.fRtInfo.EcoStructuralFeature.LoopbackIndex);
            }
            return Result;
        }

        public bool get_ReadOnly()
        {
            bool Result = default(bool);
            // Read-only state is asked of the member policy with this locator on every call, so it
            // can differ per object.
            Result = this.fBoldObjectLocator.GetClassFrontsidePolicy().GetMemberPolicy(this.fRtInfo.EcoStructuralFeature.IndexInAllStructuralFeatures).GetIsReadOnly(this.fBoldObjectLocator);
            return Result;
        }

        public virtual void set_AsObject(object Value)
        {
            // Uses the same split as the getter, so a value written through one path is read back
            // through the same path.
            if (this.fRtInfo.EcoStructuralFeature.LoopbackIndex == -1)
            {
                // Use the ApplyMemberValue method to set the value
                this.fBoldObjectLocator.GetClassFrontsidePolicy().GetMemberPolicy(this.fRtInfo.EcoStructuralFeature.IndexInAllStructuralFeatures).ApplyMemberValue(this.fBoldObjectLocator, Value);
            }
            else
            {
                // The loopback slot is written directly, without going through the member policy.
                this.fBoldObjectLocator.LoopBack.set_MemberByIndex(this.fRtInfo.EcoStructuralFeature.LoopbackIndex, Value);
            }
        }

        /// <summary>
        /// Constant true whatever the member's read-only state, which get_ReadOnly reports
        /// separately.
        /// </summary>
        public bool get_Mutable()
        {
            bool Result = default(bool);
            Result = true;
            return Result;
        }

        public virtual Elrevia.Eco.UmlRt.IClassifier get_UMLType()
        {
            Elrevia.Eco.UmlRt.IClassifier Result = default(Elrevia.Eco.UmlRt.IClassifier);
            // Virtual so subclasses can narrow it; the cast throws InvalidCastException if Type_
            // is not an IClassifier.
            Result = (Elrevia.Eco.UmlRt.IClassifier)this.fRtInfo.Type_;
            return Result;
        }

        Elrevia.Eco.UmlRt.IClassifier Elrevia.Eco.ObjectRepresentation.IElement.UmlType
        {
            get
            {
                return get_UMLType();
            }
        }

        /// <summary>
        /// The feature type seen as a data type (attributes), as a class (association ends, whose
        /// type is the class at the other end), or as that class's collection type (multi ends).
        /// </summary>
        public Elrevia.Eco.UmlRt.IDataType get_UMLDataType()
        {
            return (Elrevia.Eco.UmlRt.IDataType)this.fRtInfo.Type_;
        }

        /// <summary>
        /// This cast and the one above throw InvalidCastException when Type_ is not of the
        /// requested kind; get_UMLCollectionType does no cast and returns the type's collection
        /// type.
        /// </summary>
        public Elrevia.Eco.UmlRt.IClass get_UMLClass()
        {
            return (Elrevia.Eco.UmlRt.IClass)this.fRtInfo.Type_;
        }

        public Elrevia.Eco.UmlRt.ICollectionType get_UMLCollectionType()
        {
            return this.fRtInfo.Type_.CollectionType;
        }

        public void SubscribeToValue(Elrevia.Eco.Subscription.ISubscriber Subscriber)
        {
            // Subscribes to changes of this member on the owning object, keyed by the feature
            // info, rather than to the adapter object.
            this.fBoldObjectLocator.SubscribeToMember(this.fRtInfo, Subscriber);
        }

        public Elrevia.Eco.ObjectRepresentation.IFeatured get_Owner()
        {
            Elrevia.Eco.ObjectRepresentation.IFeatured Result = default(Elrevia.Eco.ObjectRepresentation.IFeatured);
            // The owning locator serves as the IFeatured owner.
            Result = this.fBoldObjectLocator;
            return Result;
        }

        public Elrevia.Eco.UmlRt.IStructuralFeature get_StructuralFeature()
        {
            Elrevia.Eco.UmlRt.IStructuralFeature Result = default(Elrevia.Eco.UmlRt.IStructuralFeature);
            Result = this.fRtInfo;
            return Result;
        }

        public TBoldMemberPropertyAdapter(Elrevia.Eco.Cache.Locator Locator, Elrevia.Eco.UmlRt.IStructuralFeature RtInfo)
        {
            // The cast through object compiles for any Locator; a locator that is not a
            // DefaultFrontsideLocator throws InvalidCastException at construction.
            this.fBoldObjectLocator = (DefaultFrontsideLocator)(object)Locator;
            this.fRtInfo = RtInfo;
        }

        /// <summary>
        /// Class methods take the metaclass as Self in place of a static type.
        /// </summary>
        [Elrevia.Delphi.TMethodAttribute(4 /*xmfClass*/)]
        [return: Elrevia.Delphi.TAliasTypeAttribute(typeof(Elrevia.Delphi.ClassReference))]
        public static Elrevia.Delphi.ClassReference ClassParent(MemberPropertyAdapterClass Self)
        {
            return Elrevia.Delphi.TObjectHelper.ClassParent(Self);
        }

        [Elrevia.Delphi.TMethodAttribute(4 /*xmfClass*/)]
        public static string ClassName(MemberPropertyAdapterClass Self)
        {
            return Elrevia.Delphi.TObjectHelper.ClassName(Self);
        }

        [Elrevia.Delphi.TMethodAttribute(4 /*xmfClass*/)]
        public static bool ClassNameIs(MemberPropertyAdapterClass Self, [System.Runtime.InteropServices.InAttribute()] string Name)
        {
            return Elrevia.Delphi.TObjectHelper.ClassNameIs(Self, Name);
        }

        [Elrevia.Delphi.TMethodAttribute(4 /*xmfClass*/)]
        public static System.Type ClassInfo(MemberPropertyAdapterClass Self)
        {
            return Elrevia.Delphi.TObjectHelper.ClassInfo(Self);
        }

        [Elrevia.Delphi.TMethodAttribute(4 /*xmfClass*/)]
        public static bool InheritsFrom(MemberPropertyAdapterClass Self, Elrevia.Delphi.ClassReference AClass)
        {
            return Elrevia.Delphi.TObjectHelper.InheritsFrom(Self, AClass);
        }

        [Elrevia.Delphi.TMethodAttribute(4 /*xmfClass*/)]
        public static System.Reflection.MemberInfo MethodAddress(MemberPropertyAdapterClass Self, [System.Runtime.InteropServices.InAttribute()] string AName)
        {
            return Elrevia.Delphi.TObjectHelper.MethodAddress(Self, AName);
        }

        [Elrevia.Delphi.TMethodAttribute(4 /*xmfClass*/)]
        public static string MethodName(MemberPropertyAdapterClass Self, System.Reflection.MemberInfo ACode)
        {
            return Elrevia.Delphi.TObjectHelper.MethodName(Self, ACode);
        }

        /// <summary>
        /// Release goes through TObjectHelper.Free with this instance.
        /// </summary>
        public void Free()
        {
            Elrevia.Delphi.TObjectHelper.Free(this);
        }

        [System.Runtime.InteropServices.ComVisibleAttribute(false)]
        [System.CLSCompliantAttribute(false)]
        public partial class MemberPropertyAdapterClass : Elrevia.Delphi.ClassReference
        {
            /// <summary>
            /// Hides the inherited Instance with the singleton metaclass of this adapter family;
            /// subclass metaclasses use it as their parent.
            /// </summary>
            public static new MemberPropertyAdapterClass Instance;

            /// <summary>
            /// Subclass metaclasses override this to construct their own adapter directly; this
            /// version creates through Activator using the base adapter type.
            /// </summary>
            public virtual object CreateInstance(Elrevia.Eco.Cache.Locator Locator, Elrevia.Eco.UmlRt.IStructuralFeature RtInfo)
            {
                return System.Activator.CreateInstance(typeof(TBoldMemberPropertyAdapter), new object[] { Locator, RtInfo });
            }

            static MemberPropertyAdapterClass()
            {
                // The singleton is created first and the adapter class's static constructor runs
                // afterwards, so Instance is set before the unit initializes.
                TBoldMemberPropertyAdapter.MemberPropertyAdapterClass.Instance = new TBoldMemberPropertyAdapter.MemberPropertyAdapterClass();
                System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TBoldMemberPropertyAdapter).TypeHandle);
            }


            public MemberPropertyAdapterClass()
                : base()
            {
                // Records the adapter type this metaclass stands for; unlike the subclass
                // metaclasses, it sets no parent.
                this.FInstanceTypeHandle = typeof(TBoldMemberPropertyAdapter).TypeHandle;
            }

        }

    }
}
