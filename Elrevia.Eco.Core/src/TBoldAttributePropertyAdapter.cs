/*
 * Exposes one attribute of a cached object as an element whose content is Primitive. Reads and
 * writes go through the owning object's frontside member policy, which is chosen by the feature's
 * index among all structural features. A loopback member slot takes part for features whose
 * LoopbackIndex is not -1. Writes are checked against the feature's exact runtime type before they
 * reach the shared base logic. Equality, hashing, cloning and the collection view are all built
 * from the value that get_AsObject returns at call time. The nested metaclass creates instances of
 * this adapter and names the member adapter metaclass as its parent.
 */
namespace Elrevia.Eco.Internal
{
    using System;
    using System.Runtime.InteropServices;
    using System.Runtime.CompilerServices;
    using Elrevia.Delphi;
    using Elrevia.Delphi.System;
    using Elrevia.Eco.Internal.Units;
    using Elrevia.Eco.Subscription;
    using Elrevia.Eco.UmlRt;
    [Elrevia.Delphi.TUnitNameAttribute("Elrevia.Eco.Internal.AttributePropertyAdapter")]
    public partial class TBoldAttributePropertyAdapter : TBoldMemberPropertyAdapter, Elrevia.Eco.ObjectRepresentation.IPrimitive, Elrevia.Eco.ObjectRepresentation.IElement
    {
        // Interface members over the get_/set_ methods of this class.
        object Elrevia.Eco.ObjectRepresentation.IElement.AsObject { get => get_AsObject(); set => set_AsObject(value); }
        Elrevia.Eco.ObjectRepresentation.ContentType Elrevia.Eco.ObjectRepresentation.IElement.ContentType { get => get_ContentType(); }
        bool Elrevia.Eco.ObjectRepresentation.IElement.Mutable { get => get_Mutable(); }
        bool Elrevia.Eco.ObjectRepresentation.IElement.ReadOnly { get => get_ReadOnly(); }
        bool Elrevia.Eco.ObjectRepresentation.IElement.IsProperty { get => get_IsProperty(); }

        /// <summary>
        /// Forces the static initializer of the AttributePropertyAdapter unit type to run before
        /// this class is used, so whatever that unit sets up already exists.
        /// </summary>
        static TBoldAttributePropertyAdapter()
        {
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Elrevia.Eco.Internal.Units.AttributePropertyAdapter).TypeHandle);
        }

        /// <summary>
        /// The base constructor stores Locator and RtInfo; Locator must be a
        /// DefaultFrontsideLocator or the cast there throws.
        /// </summary>
        public TBoldAttributePropertyAdapter(Elrevia.Eco.Cache.Locator Locator, Elrevia.Eco.UmlRt.IStructuralFeature RtInfo)
            : 
            base(Locator, RtInfo)
        {
        }

        /// <summary>
        /// Both branches wrap the attribute's data type and the value read at call time: ReadOnly
        /// true gives a constant element, false a variable element that starts with that value.
        /// get_UMLDataType casts the feature type, so a feature whose type is not a data type
        /// throws InvalidCastException here.
        /// </summary>
        public override Elrevia.Eco.ObjectRepresentation.IElement CloneValue(bool ReadOnly)
        {
            Elrevia.Eco.ObjectRepresentation.IElement Result = default(Elrevia.Eco.ObjectRepresentation.IElement);
            if (ReadOnly)
            {
                {
                    Result = new Elrevia.Eco.ObjectRepresentation.Impl.PrimitiveConstantImpl(this.get_UMLDataType(), this.get_AsObject());
                }
            }
            else
            {
                {
                    Result = new Elrevia.Eco.ObjectRepresentation.Impl.PrimitiveVariableImpl(this.get_UMLDataType(), this.get_AsObject());
                }
            }
            return Result;
        }

        public override Elrevia.Eco.ObjectRepresentation.ContentType get_ContentType()
        {
            Elrevia.Eco.ObjectRepresentation.ContentType Result = default(Elrevia.Eco.ObjectRepresentation.ContentType);
            Result = Elrevia.Eco.ObjectRepresentation.ContentType.Primitive;
            return Result;
        }

        public override object get_AsObject()
        {
            object Result = default(object);
            // Unlike the base getter, this always asks the member policy first, even for loopback
            // features.
            Result = this.fBoldObjectLocator.GetClassFrontsidePolicy().GetMemberPolicy(this.fRtInfo.EcoStructuralFeature.IndexInAllStructuralFeatures).RetrieveMemberValue(this.fBoldObjectLocator);
            // The loopback slot replaces the result only when the policy returned a non-null
            // value; for example, with LoopbackIndex 3 and a null policy value, null is returned
            // and the loopback is never read.
            if (this.fRtInfo.EcoStructuralFeature.LoopbackIndex != -1 && Result != null)
            {
                Result = this.fBoldObjectLocator.LoopBack.get_MemberByIndex(this.fRtInfo.EcoStructuralFeature.LoopbackIndex);
            }
            return Result;
        }

        public override void set_AsObject(object Value)
        {
            // Types must match exactly, not by assignability: for an attribute whose ObjectType is
            // Int64, a boxed Int32 of 5 fails here even though it would widen. Null skips the
            // check.
            if (Value != null && !System.Object.Equals(Value.GetType(), this.fRtInfo.Type_.ObjectType))
            {
                {
                    // The message arguments are, in order: the owning class name, the feature
                    // name, the value's type, the value's text and the expected type.
                    throw new System.InvalidOperationException(System.String.Format(Elrevia.Delphi.Units.System.LoadResString(typeof(Elrevia.Eco.Internal.Units.BORepresentationConst), "Elrevia.Eco.Internal.BORepresentationConst:sIncompatibleTypesInSetAsObject"), new object[] { ((Elrevia.Eco.UmlRt.IModelElement)((Elrevia.Eco.UmlRt.IFeature)(this.fRtInfo)).Owner).Name, ((Elrevia.Eco.UmlRt.IModelElement)this.fRtInfo).Name, Value.GetType().ToString(), Value.ToString(), this.fRtInfo.Type_.ObjectType.ToString() }));
                }
            }
            // A null value goes straight to the member policy even for loopback features, where
            // the base setter would have written the loopback slot instead.
            if (Value == null)
            {
                // Use the ApplyMemberValue method to set the value
                this.fBoldObjectLocator.GetClassFrontsidePolicy().GetMemberPolicy(this.fRtInfo.EcoStructuralFeature.IndexInAllStructuralFeatures).ApplyMemberValue(this.fBoldObjectLocator, Value);
            }
            else
            {
                // Non-null values follow the base setter, which chooses between the policy and the
                // loopback slot by LoopbackIndex.
                base.set_AsObject(Value);
            }
        }

        public override Elrevia.Eco.ObjectRepresentation.IElementCollection GetAsCollection()
        {
            Elrevia.Eco.ObjectRepresentation.IElementCollection Result = default(Elrevia.Eco.ObjectRepresentation.IElementCollection);

            // A one-slot array holds the current value even when that value is null, so the
            // ordered set always has exactly one entry.
            object[] tempArray = new object[1];
            tempArray[0] = this.get_AsObject();
            // The collection kind comes from the collection type of the attribute's own type,
            // taking its ordered-set variant.
            Result = new Elrevia.Eco.ObjectRepresentation.Impl.ElementCollectionConstantImpl(this.get_UMLType().CollectionType.CollectionKinds.OrderedSetType, tempArray);

            return Result;
        }

        public override bool IsEqual(Elrevia.Eco.ObjectRepresentation.IElement Element)
        {
            bool Result = default(bool);
            object Value = this.get_AsObject();
            object ElementValue = Element != null ? Element.AsObject : null;
            // Two nulls count as equal; otherwise the stored value's Equals decides, and a null
            // Element behaves like a null value. A stored 7 against an element holding 7 gives
            // true; a stored null against an element holding 7 gives false.
            Result = (Value != null && Value.Equals(ElementValue)) || (Value == null && ElementValue == null);
            return Result;
        }

        public override int GetIsEqualHashCode()
        {
            int Result = default(int);
            // Returning 0 for null agrees with IsEqual treating two nulls as equal; non-null
            // values hash by their own GetHashCode. The value is read twice, and each read goes
            // through the member policy.
            Result = this.get_AsObject() != null ? this.get_AsObject().GetHashCode() : 0;
            return Result;
        }

        public override void Assign(Elrevia.Eco.ObjectRepresentation.IElement Element)
        {
            if (Element != null)
            {
                // Routing through set_AsObject means the exact-type check also applies to assigned
                // values.
                this.set_AsObject(Element.AsObject);
            }
            else
            {
                throw new System.ArgumentNullException();
            }
        }

        //
        // IPrimitive implementation (required for primitive properties)
        //
        
        Elrevia.Eco.UmlRt.IDataType Elrevia.Eco.ObjectRepresentation.IPrimitive.UmlDataType
        {
            get
            {
                Elrevia.Eco.UmlRt.IDataType Result = default(Elrevia.Eco.UmlRt.IDataType);
                // The cast throws InvalidCastException if the feature type is not an IDataType.
                Result = (Elrevia.Eco.UmlRt.IDataType)this.fRtInfo.Type_;
                return Result;
            }
        }

        /// <summary>
        /// This method and the three getters below hide the base members of the same name and
        /// forward to them, so the explicit interface members at the top of this class bind to
        /// them.
        /// </summary>
        public void SubscribeToValue(Elrevia.Eco.Subscription.ISubscriber Subscriber)
        {
            base.SubscribeToValue(Subscriber);
        }

        public bool get_Mutable()
        {
            bool Result = default(bool);
            Result = base.get_Mutable();
            return Result;
        }

        public bool get_ReadOnly()
        {
            bool Result = default(bool);
            Result = base.get_ReadOnly();
            return Result;
        }

        public bool get_IsProperty()
        {
            bool Result = default(bool);
            Result = base.get_IsProperty();
            return Result;
        }

        /// <summary>
        /// Returns the base result unchanged: the feature type cast to IClassifier.
        /// </summary>
        public override Elrevia.Eco.UmlRt.IClassifier get_UMLType()
        {
            Elrevia.Eco.UmlRt.IClassifier Result = default(Elrevia.Eco.UmlRt.IClassifier);
            Result = base.get_UMLType();
            return Result;
        }

        [System.Runtime.InteropServices.ComVisibleAttribute(false)]
        [System.CLSCompliantAttribute(false)]
        public partial class AttributePropertyAdapterClass : TBoldMemberPropertyAdapter.MemberPropertyAdapterClass
        {
            /// <summary>
            /// Hides the inherited Instance with the singleton of this metaclass, which the static
            /// constructor sets.
            /// </summary>
            public static new AttributePropertyAdapterClass Instance;

            /// <summary>
            /// Metaclass factory: returns a new attribute adapter for the given object locator and
            /// feature.
            /// </summary>
            public override object CreateInstance(Elrevia.Eco.Cache.Locator Locator, Elrevia.Eco.UmlRt.IStructuralFeature RtInfo)
            {
                return new TBoldAttributePropertyAdapter(Locator, RtInfo);
            }

            static AttributePropertyAdapterClass()
            {
                // The singleton is created before the adapter class's static constructor is run,
                // so Instance is already set when the adapter initializes its unit.
                TBoldAttributePropertyAdapter.AttributePropertyAdapterClass.Instance = new TBoldAttributePropertyAdapter.AttributePropertyAdapterClass();
                System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TBoldAttributePropertyAdapter).TypeHandle);
            }


            public AttributePropertyAdapterClass()
                : base()
            {
                // Records the adapter type this metaclass produces and links to the member adapter
                // metaclass as its parent; reading that parent's Instance first runs its static
                // constructor, so the value is already set.
                this.FInstanceTypeHandle = typeof(TBoldAttributePropertyAdapter).TypeHandle;
                this.FClassParent = TBoldMemberPropertyAdapter.MemberPropertyAdapterClass.Instance;
            }

        }

    }
}
