/*
 * Stands in for an absent object reference. It counts as an IObject holding zero objects, equals
 * any IObject whose Count is 0, and uses the type system's NullType as its class. Every attempt to
 * change it throws NotSupportedException. Members that need a real object throw
 * InvalidOperationException, so callers test Count before reaching Properties, ServiceProvider,
 * Deleted or Delete.
 */
using System;
using Elrevia.Eco.UmlRt;
using Elrevia.Eco.Subscription;
using Elrevia.Eco.Globalization;

namespace Elrevia.Eco.ObjectRepresentation.Impl
{
  /// <summary>
  /// IObject implementation representing a null-object, i.e. the fact that an object of some specific type is not referenced.
  /// </summary>
  public sealed class ObjectRefNullImpl : IObject
  {
    /// <summary>
    /// Used only to reach predefined types: NullType, plus the root class for clones and for the
    /// empty collection.
    /// </summary>
    private IEcoTypeSystem m_typeSystem;

    public ObjectRefNullImpl(IEcoTypeSystem typeSystem)
    {
      m_typeSystem = typeSystem;
    }

    int IElement.GetIsEqualHashCode()
    {
      // Zero for every instance, matching IsEqual, which treats all empty IObjects as equal.
      return 0;
    }

    IElement IElement.CloneValue(bool readOnly)
    {
      // The value never changes, so the read-only clone can be this instance. A writable clone is
      // a variable typed with the root class, so it can later accept any object.
      if (readOnly)
      {
        return this;
      }
      return new ObjectRefVariableImpl(m_typeSystem.PredefinedTypes.RootClassType, this);
    }

    bool IElement.IsEqual(IElement element)
    {
      IObject eco = (element as IObject);
      if (eco == null) 
      {
          return false;
      }
      // Any IObject with Count 0 compares equal, such as another null-object or an
      // ObjectRefVariableImpl holding one.
      return eco.Count == 0;
    }

    void IElement.Assign(IElement element)
    {
      throw new NotSupportedException(ResManager.GetString(this, "sElementIsReadOnly"));
    }

    /// <summary>
    /// Nothing to subscribe to, because the value can never change.
    /// </summary>
    void IElement.SubscribeToValue(ISubscriber subscriber)
    { 
    }

    ContentType IElement.ContentType
    {
      get
      {
        return ContentType.Object;
      }
    }

    IElementCollection IElement.GetAsCollection()
    {
      // An empty constant collection of the root class's collection type.
      return new ObjectCollectionConstantImpl(m_typeSystem.PredefinedTypes.RootClassType.CollectionType, new IObject[0]);
    }

    bool IElement.Mutable
    {
      get
      {
        return false;
      }
    }

    bool IElement.ReadOnly
    {
      get
      {
        return true;
      }
    }

    bool IElement.IsProperty
    {
      get
      {
        return false;
      }
    }

    public IClass UmlClass
    {
      get
      {
        return m_typeSystem.PredefinedTypes.NullType;
      }
    }

    public IClassifier UmlType
    {
      get { return UmlClass; }
    }

    object IElement.AsObject 
    {
      get
      {
        return null;
      }
      set
      {
        throw new NotSupportedException(ResManager.GetString(this, "sElementIsReadOnly")); 
      }
    }

    int IObjectContainer.Count
    {
      get
      {
        return 0;
      }
    }

    void IObjectContainer.Clear()
    {
      throw new NotSupportedException(ResManager.GetString(this, "sElementIsReadOnly"));
    }

    IPropertyCollection IFeatured.Properties
    {
      get
      {
        throw new InvalidOperationException(ResManager.GetString(this, "sObjectRefIsNull"));
      }
    }

    IEcoServiceProvider IObject.ServiceProvider
    {
      get
      {
        throw new InvalidOperationException(ResManager.GetString(this, "sObjectRefIsNull"));
      }
    }

    bool IObject.Deleted
    {
      get
      {
        throw new InvalidOperationException(ResManager.GetString(this, "sObjectRefIsNull"));
      }
    }

    bool IObject.IsDeletable
    {
      get
      {
        throw new InvalidOperationException(ResManager.GetString(this, "sObjectRefIsNull"));
      }
    }

    void IObject.Delete()
    {
      throw new InvalidOperationException(ResManager.GetString(this, "sObjectRefIsNull"));
    }
  }
}
