/*
 * Declares the element model through which objects, values and collections are exposed. IElement
 * is the common base; ContentType says which kind of element it is, and specialised interfaces
 * cover objects, object lists, tuples, primitives, properties, variables and constraint checks.
 * Objects and tuples are featured, exposing properties by index, structural feature or name, and
 * each property points back to its owner and feature. Elements can be cloned, compared, assigned,
 * and subscribed to for change notification.
 */
using System;
using System.Data;
using System.Collections;
using Elrevia.Eco.Cache;
using Elrevia.Eco.DataRepresentation;
using Elrevia.Eco.UmlRt;
using Elrevia.Eco.Logging;
using Elrevia.Eco.Ocl;
using Elrevia.Eco.Ocl.Support;
using Elrevia.Eco.Subscription;

namespace Elrevia.Eco.ObjectRepresentation
{
	#region IConstraintCheck

	public interface IConstraintCheck : IElement
	{
		IConstraint Constraint{get;}
		IObject Subject{get;}
	}
	#endregion
	
	#region IEcoServiceProvider

	public interface IEcoServiceProvider
	{
		object GetEcoService( Type serviceType );
	}
	
	#endregion
	
	#region ContentType

	/// <summary>
	/// One value for each kind of element, reported through IElement.ContentType.
	/// </summary>
	public enum ContentType
	{
		Primitive,
		Collection,
		Tuple,
		Object,
		ObjectList,
		ConstraintCheck,
	}

	#endregion
	
	#region IElement

	public interface IElement
	{
		/// <summary>
		/// The readOnly flag sets the ReadOnly state of the returned copy.
		/// </summary>
		IElement CloneValue(bool readOnly);
		bool IsEqual(IElement element);
		/// <summary>
		/// A hash code that goes with IsEqual, separate from object.GetHashCode.
		/// </summary>
		int GetIsEqualHashCode();
		void Assign(IElement element);
		void SubscribeToValue(ISubscriber subscriber);
		ContentType ContentType {get;}
		IElementCollection GetAsCollection();
		bool Mutable {get;}
		bool ReadOnly {get;}
		bool IsProperty {get;}
		IClassifier UmlType {get;}
        /// <summary>
        /// Gives the element's value as a plain object, readable and writable.
        /// </summary>
        object AsObject
		{
			get;
			set;
		}
    }

	#endregion
	
	#region IElementCollection

	public interface IElementCollection: IElement, ICollection
	{
		void Add(IElement value);
		void Clear();
		bool Contains(IElement value);
		bool SupportsAddNew { get; }
		bool SupportsRemoveAt { get; }
		IElement AddNew();
		int IndexOf(IElement value);
		void Insert(int index, IElement value);
		void Remove(IElement value);
		void RemoveAt(int index);
		/// <summary>
		/// Takes a range of positions given as a start and an end index.
		/// </summary>
		void EnsureRange(int fromIndex, int toIndex);
		IElement this[int index] { get; set; }
		ICollectionType UmlCollectionType { get; }
	}

	#endregion
	
	#region IElementProvider

	/// <summary>
	/// An object that can provide an element for external clients.
	/// </summary>
	public interface IElementProvider
	{
		IElement Element { get; }
	}

	#endregion
	
	#region IFeatured

	public interface IFeatured: IElement
	{
		IPropertyCollection Properties{get;}
	}

	#endregion
	
	#region IObject
	
	/// <summary>
	/// Combines object-container and featured behaviour with deletion and access to the object's
	/// service provider.
	/// </summary>
	public interface IObject: IObjectContainer, IFeatured, IElement
	{
		IEcoServiceProvider ServiceProvider { get; }
		bool Deleted { get; }
		bool IsDeletable { get; }
		void Delete();
	}

	#endregion
	
	#region IObjectContainer

	public interface IObjectContainer: IElement
	{
		void Clear();
		int Count { get; }
		IClass UmlClass { get; }
	}

	#endregion
	
	#region IObjectList

	/// <summary>
	/// Holds IObjects in indexed order and can also be enumerated.
	/// </summary>
	public interface IObjectList: IObjectContainer, IElement, IEnumerable
	{
		void Add(IObject value);
		bool Contains(IObject value);
		bool SupportsAddNew { get; }
		bool SupportsRemoveAt { get; }
		IElement AddNew();
		int IndexOf(IObject value);
		void Insert(int index, IObject value);
		void Remove(IObject value);
		void RemoveAt(int index);
		/// <summary>
		/// Takes the related member by its name, as a string.
		/// </summary>
		void EnsureRelatedObjects(string memberName);
		void EnsureRange(int fromIndex, int toIndex);
		IObject this[int index] { get; set; }
		/// <summary>
		/// Settable, so callers choose whether deleted objects are removed from the list.
		/// </summary>
		bool RemoveDeletedObjects {get; set;}
	}

	#endregion
	
	#region IObjectProvider

	public interface IObjectProvider
	{
		IObject AsIObject();
	}

	#endregion
	
	#region IPrimitive

	public interface IPrimitive: IElement
	{
		IDataType UmlDataType {get;}
	}

	#endregion
	
	#region IProperty

	public interface IProperty: IElement
	{
		IStructuralFeature StructuralFeature{get;}
		IFeatured Owner{get;}
	}

	#endregion
	
	#region IPropertyCollection
	
	public interface IPropertyCollection
	{
		int Count{get;}
		IProperty this [Int32 index]{get;}
		/// <summary>
		/// A property can be looked up by position, by its structural feature or by name.
		/// </summary>
		IProperty this [IStructuralFeature feature]{get;}
		IProperty this [String name]{get;}
		void SubscribeToPropertyChanged(ISubscriber subscriber);
	}
	
	#endregion
	
	#region IQualifiedAccess
	public interface IQualifiedAccess
	{
		/// <summary>
		/// Looks up an object by an array of qualifier elements and subscribes the given subscriber
		/// pair in the same call.
		/// </summary>
		IObject GetByQualifierAndSubscribe(IElement[] Qualifiers, SubscriberPair Subscribers);
	}
	
	#endregion
	
	#region ISubscribableElementProvider
	
	public interface ISubscribableElementProvider: IElementProvider
	{
		void SubscribeToElement(ISubscriber subscriber);
	}
	
	#endregion
	
	#region ITuple

	public interface ITuple: IFeatured,IElement
	{
		ITupleType UmlTupleType {get;}
	}

	#endregion
	
	#region IVariable

	public interface IVariable: IElement
	{
		IClassifier StaticUmlType {get;}
	}

	#endregion

}
