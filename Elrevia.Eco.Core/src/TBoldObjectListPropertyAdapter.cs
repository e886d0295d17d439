/*
 * Adapts a domain object's object-list member to the IObjectList and IElementCollection
 * interfaces. Nearly every operation goes through GetObjectList, which casts the member value from
 * get_AsObject to IList and acts on that list directly. The list holds frontend objects: writes
 * store IObject.AsObject, and reads turn entries back into IObject through the locator's policy.
 * IElementCollection members check the element's content type and then delegate to the IObject
 * overloads. EnsureRange and EnsureRelatedObjects build a locator array with GetLocators and pass
 * it to the persistence handler to fetch data in bulk.
 */
using System;
using System.Collections;
using Elrevia.Eco.Cache;
using Elrevia.Eco.ObjectRepresentation;
using Elrevia.Eco.Subscription;
using Elrevia.Eco.UmlRt;
using Elrevia.Eco.ObjectRepresentation.Impl;
using Elrevia.Eco.Internal.Units;

namespace Elrevia.Eco.Internal
{
    public class TBoldObjectListPropertyAdapter : TBoldMemberPropertyAdapter, IObjectList, IElementCollection
    {
        // Interface members over the get_/set_ methods of this class.
        bool IElementCollection.SupportsAddNew { get => get_SupportsAddNew(); }
        bool IElementCollection.SupportsRemoveAt { get => get_SupportsRemoveAt(); }
        int ICollection.Count { get => get_Count(); }
        bool ICollection.IsSynchronized { get => get_IsSynchronized(); }
        object ICollection.SyncRoot { get => get_SyncRoot(); }
        object Elrevia.Eco.ObjectRepresentation.IElement.AsObject { get => get_AsObject(); set => set_AsObject(value); }
        ContentType IElement.ContentType { get => get_ContentType(); }
        /// <summary>
        /// The indexer goes through get_Item and set_Item, so reads return IObject wrappers while
        /// writes store the frontend object.
        /// </summary>
        IObject IObjectList.this[int index] { get => get_Item(index); set => set_Item(index, value); }
        /// <summary>
        /// The getter always reports true, and the setter accepts only true.
        /// </summary>
        bool IObjectList.RemoveDeletedObjects { get => get_RemoveDeletedObjects(); set => set_RemoveDeletedObjects(value); }
        bool IObjectList.SupportsAddNew { get => get_SupportsAddNew(); }
        bool IObjectList.SupportsRemoveAt { get => get_SupportsRemoveAt(); }
        int IObjectContainer.Count { get => get_Count(); }
        bool IElement.Mutable { get => get_Mutable(); }
        bool IElement.ReadOnly { get => get_ReadOnly(); }
        bool IElement.IsProperty { get => get_IsProperty(); }
        /// <summary>
        /// Passes the locator and runtime member info to the base adapter, which supplies the
        /// member value and the fields used here.
        /// </summary>
        public TBoldObjectListPropertyAdapter(Locator Locator, IStructuralFeature RtInfo)
            : base(Locator, RtInfo)
        {
        }

        /// <summary>
        /// Hides the base member with new but only forwards to it, so subscriptions work as in the
        /// base adapter.
        /// </summary>
        public new void SubscribeToValue(ISubscriber Subscriber)
        {
            base.SubscribeToValue(Subscriber);
        }

        public IEnumerator GetEnumerator()
        {
            return new ElementCollectionEnumerator(this);
        }

        public int get_Count()
        {
            // The count is read from the live list on each call, so it reflects adds and removes
            // made by any path.
            return GetObjectList().Count;
        }

        public bool get_IsSynchronized()
        {
            return false;
        }

        public object get_SyncRoot()
        {
            // The underlying list itself serves as the sync root, so locking it locks the member
            // value.
            return GetObjectList();
        }

        /// <summary>
        /// Copies each item, converted to IObject by get_Item, into array_ so that item i lands at
        /// index + i. With three items and index 5, slots 5, 6 and 7 are filled. With an empty list
        /// ToIndex is -1, the guard fails and nothing is written.
        /// </summary>
        public void CopyTo(Array array_, int index)
        {
            int IndexTo = 0;
            int FromIndex;
            int ToIndex = get_Count() - 1;
            FromIndex = IndexTo;
            if (ToIndex >= FromIndex)
            {
                // Raising ToIndex turns it into an exclusive bound for the do-while loop.
                ToIndex++;
                do
                {
                    array_.SetValue(get_Item(FromIndex), index + FromIndex);
                    FromIndex++;
                } while (FromIndex != ToIndex);
            }
        }

        public new bool get_Mutable()
        {
            return base.get_Mutable();
        }

        public new bool get_ReadOnly()
        {
            return base.get_ReadOnly();
        }

        public new bool get_IsProperty()
        {
            return base.get_IsProperty();
        }

        public override object get_AsObject()
        {
            return base.get_AsObject();
        }

        public override void set_AsObject(object Value)
        {
            base.set_AsObject(Value);
        }

        /// <summary>
        /// Builds a new collection element of the same UML collection type from the current list
        /// value. Passing true yields the constant implementation and false yields the variable
        /// one.
        /// </summary>
        public override IElement CloneValue(bool ReadOnly)
        {
            IElement Result;
            if (ReadOnly)
            {
                Result = new ObjectCollectionConstantImpl(get_UMLCollectionType(), get_AsObject());
            }
            else
            {
                Result = new ObjectCollectionVariableImpl(get_UMLCollectionType(), get_AsObject());
            }
            return Result;
        }

        public override ContentType get_ContentType()
        {
            return ContentType.ObjectList;
        }

        public override IElementCollection GetAsCollection()
        {
            return this;
        }

        public override bool IsEqual(IElement Element)
        {
            throw new NotImplementedException(Elrevia.Delphi.Units.System.__n1ed976cf218efd4876055e6d(typeof(BORepresentationConst), "Elrevia.Eco.Internal.BORepresentationConst:sNotImplementedYet"));
        }

        /// <summary>
        /// When elements in a collection are not permitted to be null (and they aren't), BOCL, when
        /// EcoVariable is called requires the hashcode to reflect the encorporate elements
        /// </summary>
        public override int GetIsEqualHashCode()
        {
            int IndexTo,
                IndexFrom;

            // Combines the element hashes with XOR, so the result does not depend on item order
            // and an empty list gives 0. Hashes 6 and 3 combine to 5 in either order.
            int Result = 0;
            IndexFrom = 0;
            IndexTo = get_Count() - 1;
            if (IndexTo >= IndexFrom)
            {
                IndexTo++;
                do
                {
                    // Each item is an IObject that is cast to IElement so that its own equality
                    // hash is used.
                    Result ^= ((IElement)get_Item(IndexFrom)).GetIsEqualHashCode();
                    IndexFrom++;
                } while (IndexFrom != IndexTo);
            }
            return Result;
        }

        public override void Assign(IElement Element)
        {
        }

        /// <summary>
        /// Reports the collection type as the member's UML type, not the element class.
        /// </summary>
        public override IClassifier get_UMLType()
        {
            return get_UMLCollectionType();
        }

        IClass IObjectContainer.UmlClass
        {
            get
            {
                // The element type is cast to IClass, which throws InvalidCastException if the
                // element type is not a class.
                return (IClass)get_UMLCollectionType().ElementType;
            }
        }

        public void Clear()
        {
            GetObjectList().Clear();
        }

        void IElementCollection.Clear()
        {
            Clear();
        }

        void IObjectContainer.Clear()
        {
            Clear();
        }

        public IObject get_Item(int index)
        {
            // Entries are frontend objects, so the policy maps each one back to its IObject
            // locator before it is returned.
            return fBoldObjectLocator.Policy.GetLocatorFromFrontendObject(GetObjectList()[index]);
        }

        public void set_Item(int index, IObject Value)
        {
            // Stores the frontend object rather than the IObject, which keeps every list entry the
            // same kind as the entries that Add writes.
            GetObjectList()[index] = Value.AsObject;
        }

        public bool get_RemoveDeletedObjects()
        {
            return true;
        }

        public void set_RemoveDeletedObjects(bool value)
        {
            // Turning this option off is refused with InvalidOperationException, and true is
            // accepted as a no-op.
            if (!value)
            {
                throw new InvalidOperationException();
            }
        }

        public void Add(IObject value)
        {
            // Add, Contains, IndexOf, Insert and Remove all pass value.AsObject, so the list
            // compares frontend objects and not wrappers.
            GetObjectList().Add(value.AsObject);
        }

        public bool Contains(IObject value)
        {
            return GetObjectList().Contains(value.AsObject);
        }

        public int IndexOf(IObject value)
        {
            return GetObjectList().IndexOf(value.AsObject);
        }

        public void Insert(int index, IObject value)
        {
            GetObjectList().Insert(index, value.AsObject);
        }

        public void Remove(IObject value)
        {
            GetObjectList().Remove(value.AsObject);
        }

        public void RemoveAt(int index)
        {
            GetObjectList().RemoveAt(index);
        }

        void IObjectList.RemoveAt(int index)
        {
            RemoveAt(index);
        }

        void IElementCollection.RemoveAt(int index)
        {
            RemoveAt(index);
        }

        public void EnsureRelatedObjects(string MemberName)
        {
            // An empty list fetches nothing. Otherwise the locators for indexes 0 to Max - 1 are
            // sent to FetchLinksWithObjects for the named member.
            int Max = get_Count();
            if (Max > 0)
            {
                Locator[] locators = GetLocators(0, Max - 1);
                fBoldObjectLocator.Policy.PersistenceHandler.FetchLinksWithObjects(locators, MemberName);
            }
        }

        public bool get_SupportsAddNew()
        {
            int Result;
            // New items cannot be created when the member is read-only or when its element class
            // is abstract.
            if (get_ReadOnly() || get_UMLCollectionType().ElementType.EcoClassifier.IsAbstract)
            {
                Result = 0;
            }
            else
            {
                Result = 1;
            }
            return  Result != 0;
        }

        public bool get_SupportsRemoveAt()
        {
            // Removal is allowed whenever the member is not read-only. The element class is not
            // considered here.
            return !get_ReadOnly();
        }

        public IElement AddNew()
        {
            IElement Result;
            // Creates a new object of the member's UML class through the policy, appends it to the
            // end of the list and returns it.
            IObject BoldObject = fBoldObjectLocator.Policy.CreateNewObject(get_UMLClass());
            Add(BoldObject);
            Result = BoldObject;
            return Result;
        }

        IElement IObjectList.AddNew()
        {
            return AddNew();
        }

        IElement IElementCollection.AddNew()
        {
            return AddNew();
        }

        IElement IElementCollection.this[int index]
        {
            get
            {
                IElement Result;
                IObject BoldObject = get_Item(index);
                Result = BoldObject;
                return Result;
            }
            set
            {
                // CheckObjectElement throws before the cast if the element is not an object, so a
                // non-object value never reaches set_Item.
                CheckObjectElement(value);
                set_Item(index, (IObject)value);
            }
        }

        public void IElementCollection_Add(IElement value)
        {
            CheckObjectElement(value);
            Add((IObject)value);
        }

        void IElementCollection.Add(IElement value)
        {
            IElementCollection_Add(value);
        }

        public bool IElementCollection_Contains(IElement value)
        {
            int Result;
            // A non-object element gives false without being cast, so Contains never throws on
            // content type.
            if ((value.ContentType != ContentType.Object) || !Contains((IObject)value))
            {
                Result = 0;
            }
            else
            {
                Result = 1;
            }
            return Result != 0;
        }

        bool IElementCollection.Contains(IElement value)
        {
            return IElementCollection_Contains(value);
        }

        public int IElementCollection_IndexOf(IElement value)
        {
            int Result;
            // A null or non-object element gives -1 instead of an exception.
            if ((value != null) && (value.ContentType == ContentType.Object))
            {
                Result = IndexOf((IObject)value);
            }
            else
            {
                Result = -1;
            }
            return Result;
        }

        int IElementCollection.IndexOf(IElement value)
        {
            return IElementCollection_IndexOf(value);
        }

        public void IElementCollection_Insert(int index, IElement value)
        {
            CheckObjectElement(value);
            Insert(index, (IObject)value);
        }

        void IElementCollection.Insert(int index, IElement value)
        {
            IElementCollection_Insert(index, value);
        }

        public void IElementCollection_Remove(IElement value)
        {
            // Non-object elements are ignored, so removing one has no effect.
            if (value.ContentType == ContentType.Object)
            {
                Remove((IObject)value);
            }
        }

        void IElementCollection.Remove(IElement value)
        {
            IElementCollection_Remove(value);
        }

        ICollectionType IElementCollection.UmlCollectionType
        {
            get
            {
                // Read from the runtime member info's type, not through get_UMLCollectionType.
                return fRtInfo.Type_.CollectionType;
            }
        }

        /// <summary>
        /// Fetches the objects at the inclusive range FromIndex to ToIndex in a single persistence
        /// call.
        /// </summary>
        public void EnsureRange(int FromIndex, int ToIndex)
        {
            Locator[] locators = GetLocators(FromIndex, ToIndex);
            fBoldObjectLocator.Policy.PersistenceHandler.Fetch(locators);
        }

        internal IList GetObjectList()
        {
            // Every list operation depends on the member value being an IList; any other value
            // throws InvalidCastException here.
            return (IList)get_AsObject();
        }

        internal void CheckObjectElement(IElement b)
        {
            if (b.ContentType != ContentType.Object)
            {
                throw new Exception(Elrevia.Delphi.Units.System.__n1ed976cf218efd4876055e6d(typeof(BORepresentationConst), "Elrevia.Eco.Internal.BORepresentationConst:sElementNotObject"));
            }
        }

        internal Locator[] GetLocators(int FromIndex, int ToIndex)
        {
            // The range is inclusive, so indexes 2 to 4 give 3 entries. An inverted range such as
            // 0 to -1 is clamped to 0, which yields an empty array and the loop below does not
            // run.
            int Num = ToIndex - FromIndex + 1;
            if (Num < 0)
            {
                Num = 0;
            }
            Locator[] Result = new Locator[Num];
            // Reads the list through the class frontside member policy, selected by the feature's
            // index, rather than through GetObjectList.
            MemberFrontsidePolicy MemberPolicy = fBoldObjectLocator.GetClassFrontsidePolicy().GetMemberPolicy(fRtInfo.EcoStructuralFeature.IndexInAllStructuralFeatures);
            IList Arr = (IList)MemberPolicy.RetrieveMemberValue(fBoldObjectLocator);
            for (int i = FromIndex; i <= ToIndex; i++)
            {
                // Slots are offset by FromIndex, so with FromIndex 2 the item at index 2 fills
                // slot 0.
                Result[i - FromIndex] = fBoldObjectLocator.Policy.GetLocatorFromFrontendObject(Arr[i]);
            }
            return Result;
        }
    }
}
