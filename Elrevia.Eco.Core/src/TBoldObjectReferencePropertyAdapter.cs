/*
 * Exposes a single-valued association end of a cached object as an object element, so the end can
 * be used much like the referenced object. Reads and most writes use the shared member logic.
 * GetLocator maps the stored frontend object to its locator through the owning object's policy.
 * Most object-level members act on that locator, or fall back to an empty result when it is null.
 * An end whose kind is ToLinkObject is always written through the member policy. CloneValue wraps
 * the referenced object, or a null object reference when nothing is referenced, in a constant or
 * variable element. The nested metaclass creates instances of this adapter.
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
    [Elrevia.Delphi.TUnitNameAttribute("Elrevia.Eco.Internal.ObjectReferencePropertyAdapter")]
    public partial class TBoldObjectReferencePropertyAdapter : TBoldMemberPropertyAdapter, Elrevia.Eco.ObjectRepresentation.IObject, Elrevia.Eco.ObjectRepresentation.IFeatured, Elrevia.Eco.ObjectRepresentation.IElement, Elrevia.Eco.ObjectRepresentation.IObjectContainer
    {
        // Interface members over the get_/set_ methods of this class.
        object Elrevia.Eco.ObjectRepresentation.IElement.AsObject { get => get_AsObject(); set => set_AsObject(value); }
        Elrevia.Eco.ObjectRepresentation.IPropertyCollection Elrevia.Eco.ObjectRepresentation.IFeatured.Properties { get => get_Properties(); }
        int Elrevia.Eco.ObjectRepresentation.IObjectContainer.Count { get => get_Count(); }
        Elrevia.Eco.ObjectRepresentation.IEcoServiceProvider Elrevia.Eco.ObjectRepresentation.IObject.ServiceProvider { get => get_ServiceProvider(); }
        bool Elrevia.Eco.ObjectRepresentation.IObject.Deleted { get => get_Deleted(); }
        bool Elrevia.Eco.ObjectRepresentation.IObject.IsDeletable { get => get_IsDeletable(); }
        Elrevia.Eco.ObjectRepresentation.ContentType Elrevia.Eco.ObjectRepresentation.IElement.ContentType { get => get_ContentType(); }
        bool Elrevia.Eco.ObjectRepresentation.IElement.Mutable { get => get_Mutable(); }
        bool Elrevia.Eco.ObjectRepresentation.IElement.ReadOnly { get => get_ReadOnly(); }
        bool Elrevia.Eco.ObjectRepresentation.IElement.IsProperty { get => get_IsProperty(); }

        public override void set_AsObject(object Value)
        {
            // The cast throws InvalidCastException if the feature is not an association end.
            // Link-object ends skip the loopback branch of the base setter and always go to the
            // member policy.
            if (((Elrevia.Eco.UmlRt.IAssociationEnd)this.fRtInfo).AssociationEndKind == Elrevia.Eco.UmlRt.AssociationEndKind.ToLinkObject)
            {
                this.fBoldObjectLocator.GetClassFrontsidePolicy().GetMemberPolicy(this.fRtInfo.EcoStructuralFeature.IndexInAllStructuralFeatures).ApplyMemberValue(this.fBoldObjectLocator, Value);
            }
            else
            {
                // Other ends follow the base setter's LoopbackIndex split.
                base.set_AsObject(Value);
            }
        }

        public override Elrevia.Eco.ObjectRepresentation.ContentType get_ContentType()
        {
            Elrevia.Eco.ObjectRepresentation.ContentType Result = default(Elrevia.Eco.ObjectRepresentation.ContentType);
            Result = Elrevia.Eco.ObjectRepresentation.ContentType.Object;
            return Result;
        }

        public override Elrevia.Eco.UmlRt.IClassifier get_UMLType()
        {
            Elrevia.Eco.UmlRt.IClassifier Result = default(Elrevia.Eco.UmlRt.IClassifier);
            // This is the declared class of the end, and it stays the same whether or not an
            // object is referenced, unlike IObjectContainer.UmlClass below.
            Result = this.get_UMLClass();
            return Result;
        }

        public override Elrevia.Eco.ObjectRepresentation.IElementCollection GetAsCollection()
        {
            Elrevia.Eco.ObjectRepresentation.IElementCollection Result = default(Elrevia.Eco.ObjectRepresentation.IElementCollection);
            Elrevia.Eco.ObjectRepresentation.IObject Tmp = default(Elrevia.Eco.ObjectRepresentation.IObject);

            // The array's single slot is left unset, and the array is used only when no object is
            // referenced.
            object[] tempArray = new object[1];
            Tmp = this.GetLocator();
            // A referenced object supplies its own collection view.
            if (Tmp != null)
            {
                Result = Tmp.GetAsCollection();
            }
            else
            {
                // With no object, a constant ordered set is built from the collection kinds of the
                // end's type and the one-slot array.
                Result = new Elrevia.Eco.ObjectRepresentation.Impl.ObjectCollectionConstantImpl(this.fRtInfo.Type_.CollectionType.CollectionKinds.OrderedSetType, tempArray);
            }
            return Result;
        }

        public override bool IsEqual(Elrevia.Eco.ObjectRepresentation.IElement Element)
        {
            bool Result = default(bool);
            DefaultFrontsideLocator TmpObject = default(DefaultFrontsideLocator);
            TmpObject = this.GetLocator();
            // When an object is referenced, equality is that object's own equality with Element.
            if (TmpObject != null)
            {
                Result = TmpObject.IsEqual(Element);
            }
            else
            {
                if (Element is Elrevia.Eco.ObjectRepresentation.IObject)
                {
                    // An empty reference equals only an object element that holds nothing, such as
                    // another empty reference adapter whose Count is 0; any other element,
                    // including null, gives false.
                    Result = ((Elrevia.Eco.ObjectRepresentation.IObject)Element).Count == 0;
                }
                else
                {
                    Result = false;
                }
            }
            return Result;
        }

        public override int GetIsEqualHashCode()
        {
            int Result = default(int);
            DefaultFrontsideLocator TmpObject = default(DefaultFrontsideLocator);
            TmpObject = this.GetLocator();
            if (TmpObject != null)
            {
                // Hashes by the referenced locator, and empty references hash to 0, which keeps
                // two empty references, equal under IsEqual, hashing alike.
                Result = TmpObject.GetHashCode();
            }
            else
            {
                Result = 0;
            }
            return Result;
        }

        public override void Assign(Elrevia.Eco.ObjectRepresentation.IElement Element)
        {
            // Copies the other element's value through set_AsObject, so link-object ends still go
            // to the member policy.
            this.set_AsObject(Element.AsObject);
        }

        public override Elrevia.Eco.ObjectRepresentation.IElement CloneValue(bool ReadOnly)
        {
            Elrevia.Eco.ObjectRepresentation.IElement Result = default(Elrevia.Eco.ObjectRepresentation.IElement);
            Elrevia.Eco.ObjectRepresentation.IObject Tmp = default(Elrevia.Eco.ObjectRepresentation.IObject);
            Elrevia.Eco.ObjectRepresentation.IObject ResTmp = default(Elrevia.Eco.ObjectRepresentation.IObject);
            Tmp = this.GetLocator();
            if (Tmp == null)
            {
                {
                    // With nothing referenced, a null object reference from the end class's type
                    // system is used, so the result is never null.
                    Tmp = new Elrevia.Eco.ObjectRepresentation.Impl.ObjectRefNullImpl(this.get_UMLClass().EcoClassifier.TypeSystem);
                }
            }
            if (ReadOnly)
            {
                // A read-only clone is the referenced object or the null reference itself, with no
                // wrapper.
                Result = Tmp;
            }
            else
            {
                {
                    // A writable clone wraps it in a variable element typed by the end's class.
                    ResTmp = new Elrevia.Eco.ObjectRepresentation.Impl.ObjectRefVariableImpl(this.get_UMLClass(), Tmp);
                    Result = ResTmp;
                }
            }
            return Result;
        }

        public Elrevia.Eco.ObjectRepresentation.IPropertyCollection get_Properties()
        {
            Elrevia.Eco.ObjectRepresentation.IPropertyCollection Result = default(Elrevia.Eco.ObjectRepresentation.IPropertyCollection);
            // Returns the properties of the referenced object, not those of the owner.
            Result = this.GetLocator();
            if (Result == null)
            {
                // With nothing referenced there are no properties to return, so the EcoException
                // names this adapter's type.
                throw new EcoException(Elrevia.Delphi.Units.System.LoadResString(typeof(Elrevia.Eco.Internal.Units.BORepresentationConst), "Elrevia.Eco.Internal.BORepresentationConst:sObjectNotAssigned"), new object[] { this.GetType().Name }, ExceptionOptions.Default);
            }
            return Result;
        }

        public int get_Count()
        {
            int Result = default(int);
            DefaultFrontsideLocator TmpObject = default(DefaultFrontsideLocator);
            TmpObject = this.GetLocator();
            // A single-valued end holds one object or none, so Count is 1 or 0.
            if (TmpObject != null)
            {
                Result = 1;
            }
            else
            {
                Result = 0;
            }
            return Result;
        }

        public void Clear()
        {
            // Clearing writes null through set_AsObject, so the ToLinkObject rule applies here
            // too.
            this.set_AsObject(null);
        }

        Elrevia.Eco.UmlRt.IClass Elrevia.Eco.ObjectRepresentation.IObjectContainer.UmlClass
        {
            get
            {
                DefaultFrontsideLocator Tmp = default(DefaultFrontsideLocator);
                Elrevia.Eco.UmlRt.IClass Result = default(Elrevia.Eco.UmlRt.IClass);
                Tmp = this.GetLocator();
                // Reports the class of the referenced object as held by its locator, which can be
                // a subclass of the declared end class.
                if (Tmp != null)
                {
                    Result = Tmp.UMLClass;
                }
                else
                {
                    // An empty reference reports the type system's predefined null type.
                    Result = this.fBoldObjectLocator.Policy.TypeSystem.PredefinedTypes.NullType;
                }
                return Result;
            }
        }

        public Elrevia.Eco.ObjectRepresentation.IEcoServiceProvider get_ServiceProvider()
        {
            Elrevia.Eco.ObjectRepresentation.IEcoServiceProvider Result = default(Elrevia.Eco.ObjectRepresentation.IEcoServiceProvider);
            // Comes from the owning object's policy, so it is available even when nothing is
            // referenced.
            Result = this.fBoldObjectLocator.Policy.ServiceProvider;
            return Result;
        }

        public bool get_Deleted()
        {
            bool Result = default(bool);
            DefaultFrontsideLocator TmpObject = default(DefaultFrontsideLocator);
            TmpObject = this.GetLocator();
            // An empty reference reports not deleted here and not deletable below.
            if (TmpObject != null)
            {
                Result = TmpObject.Deleted;
            }
            else
            {
                Result = false;
            }
            return Result;
        }

        public bool get_IsDeletable()
        {
            bool Result = default(bool);
            DefaultFrontsideLocator TmpObject = default(DefaultFrontsideLocator);
            TmpObject = this.GetLocator();
            if (TmpObject != null)
            {
                Result = TmpObject.IsDeletable;
            }
            else
            {
                Result = false;
            }
            return Result;
        }

        /// <summary>
        /// Deletes the referenced object through its locator; with nothing referenced the call does
        /// nothing.
        /// </summary>
        public void Delete()
        {
            DefaultFrontsideLocator TmpObject = default(DefaultFrontsideLocator);
            TmpObject = this.GetLocator();
            if (TmpObject != null)
            {
                TmpObject.Delete();
            }
        }

        /// <summary>
        /// Central lookup for the members above: the current value is read through get_AsObject and
        /// mapped to its locator by the owning object's policy, and a null result means the
        /// reference is empty. Every call reads the member again.
        /// </summary>
        internal DefaultFrontsideLocator GetLocator()
        {
            DefaultFrontsideLocator Result = default(DefaultFrontsideLocator);
            Result = this.fBoldObjectLocator.Policy.GetLocatorFromFrontendObject(this.get_AsObject());
            return Result;
        }

        /// <summary>
        /// Runs the ObjectReferencePropertyAdapter unit type's static initializer before this class
        /// is used.
        /// </summary>
        static TBoldObjectReferencePropertyAdapter()
        {
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Elrevia.Eco.Internal.Units.ObjectReferencePropertyAdapter).TypeHandle);
        }

        public TBoldObjectReferencePropertyAdapter(Elrevia.Eco.Cache.Locator Locator, Elrevia.Eco.UmlRt.IStructuralFeature RtInfo)
            : 
            base(Locator, RtInfo)
        {
        }

        /// <summary>
        /// This method and the getters below hide the base members of the same name and forward to
        /// them, so this class's explicit interface members bind to them.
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
        /// Forwards to the base getter unchanged, keeping its LoopbackIndex split.
        /// </summary>
        public override object get_AsObject()
        {
            object Result = default(object);
            Result = base.get_AsObject();
            return Result;
        }

        [System.CLSCompliantAttribute(false)]
        [System.Runtime.InteropServices.ComVisibleAttribute(false)]
        public partial class ObjectReferencePropertyAdapterClass : TBoldMemberPropertyAdapter.MemberPropertyAdapterClass
        {
            /// <summary>
            /// Hides the inherited Instance with the singleton of this metaclass.
            /// </summary>
            public static new ObjectReferencePropertyAdapterClass Instance;

            public override object CreateInstance(Elrevia.Eco.Cache.Locator Locator, Elrevia.Eco.UmlRt.IStructuralFeature RtInfo)
            {
                // Metaclass factory: returns a new object-reference adapter for the given locator
                // and end.
                return new TBoldObjectReferencePropertyAdapter(Locator, RtInfo);
            }

            static ObjectReferencePropertyAdapterClass()
            {
                // The singleton is set before the adapter class's static constructor runs.
                TBoldObjectReferencePropertyAdapter.ObjectReferencePropertyAdapterClass.Instance = new TBoldObjectReferencePropertyAdapter.ObjectReferencePropertyAdapterClass();
                System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TBoldObjectReferencePropertyAdapter).TypeHandle);
            }


            public ObjectReferencePropertyAdapterClass()
                : base()
            {
                // Records the adapter type this metaclass produces and sets the member adapter
                // metaclass as its parent, whose static constructor has already set Instance.
                this.FInstanceTypeHandle = typeof(TBoldObjectReferencePropertyAdapter).TypeHandle;
                this.FClassParent = TBoldMemberPropertyAdapter.MemberPropertyAdapterClass.Instance;
            }

        }

    }
}
