/*
 * Holds a changeable reference to one object and notifies subscribers when it changes. After
 * construction m_Object is never a null reference: absence is an ObjectRefNullImpl, so Count,
 * UmlClass, equality and the object members all delegate to m_Object. The constructors, Assign and
 * AsObject go through SetObject, which enforces the declared class, stores a read-only clone and
 * publishes only when the stored reference changes. UmlClass reports the held object's class,
 * while IVariable.StaticUmlType reports the declared one.
 */
using System;
using Elrevia.Eco.UmlRt;
using Elrevia.Eco.Subscription;
using Elrevia.Eco.Globalization;

namespace Elrevia.Eco.ObjectRepresentation.Impl
{
  /// <summary>
  /// IObject implementation representing a variable containing a reference to an Object.
  /// </summary>
  public sealed class ObjectRefVariableImpl : IObject, IVariable
  {
    /// <summary>
    /// Created on the first subscription, so a variable nobody watches sends nothing.
    /// </summary>
    private Publisher m_Publisher;
    /// <summary>
    /// Declared class. SetObject rejects values whose class is not IsA this class.
    /// </summary>
    private IClass m_StaticUmlClass;
    private IObject m_Object;


    int IElement.GetIsEqualHashCode()
    {
      return m_Object.GetIsEqualHashCode();
    }

    bool IElement.IsEqual(IElement element)
    {
      IObject asIObject = (element as IObject);
      if (asIObject == null)
      {
          return false;
      }
      return m_Object.IsEqual(asIObject);
    }

    ContentType IElement.ContentType
    {
      get
      {
        return ContentType.Object;
      }
    }


    bool IElement.Mutable
    {
      get
      {
        return true;
      }
    }

    bool IElement.ReadOnly
    {
      get
      {
        return false;
      }
    }

    bool IElement.IsProperty
    {
      get
      {
        return false;
      }
    }

    IClassifier IElement.UmlType
    {
      get
      {
        return this.UmlClass;
      }
    }

    private IClass StaticUmlClass
    {
      get { return this.m_StaticUmlClass; }
    }


    public ObjectRefVariableImpl(IClass umlClass, IObject initialValue)
    {
      m_StaticUmlClass = umlClass;
      // A null initialValue makes SetObject throw ArgumentNullException. For an empty variable,
      // pass a null-object or use the one-argument constructor.
      SetObject(initialValue);
    }

    public ObjectRefVariableImpl(IClass umlClass)
    {
      m_StaticUmlClass = umlClass;
      SetToNull();
    }

    #region IObject Members

    private void SetToNull()
    {
      // m_Object is null only during construction. Otherwise a real object is replaced, and an
      // already empty variable is left alone, so it sends no notification.
      if (m_Object == null || Count != 0)
      {
        SetObject(new ObjectRefNullImpl(StaticUmlClass.EcoClassifier.TypeSystem));
      }
    }

    private void SetObject(IObject o)
    {
      IObject old = m_Object;
      if (o == null)
      {
        throw new System.ArgumentNullException();
      }
      // Only check conformance if StaticUmlClass is specified
      if (StaticUmlClass != null && !(o.UmlType.EcoClassifier.IsA(StaticUmlClass)))
      {
        throw new ArgumentTypeException(o.UmlType.ObjectType, StaticUmlClass.ObjectType);
      }
      // Example: assigning a null-object while already holding one finds them equal (both Count
      // 0), so m_Object is kept and nothing is sent. The read-only clone of another
      // ObjectRefVariableImpl is its current object, so a snapshot is stored rather than a link to
      // that variable.
      if (old == null || !o.IsEqual(old))
      {
        // Update if not equal to current
        m_Object = o.CloneValue(true) as IObject;
      }
      // A reference comparison, true for the first value and for any stored replacement.
      if ((old != m_Object))
      {
        // Send notification to subscribers
        ValueChanged();
      }
    }

    public IClass UmlClass
    {
      // The class of the held object: possibly a subclass of the declared class, or NullType when
      // empty.
      get { return m_Object.UmlClass; }
    }

    public void Assign(IElement element)
    {
      if (element == null)
      {
        throw new System.ArgumentNullException();
      }
      // Only Object content is accepted, and such an element is then cast to IObject.
      if (element.ContentType != ContentType.Object)
      {
        throw new ArgumentTypeException(typeof(IObject));
      }
      SetObject((IObject)element);
    }

    public object AsObject
    {
      get
      {
        return m_Object.AsObject;
      }
      set
      {
        // Null empties the variable. Any other value must supply its IObject through
        // IObjectProvider.
        if (value == null)
        {
          SetToNull();
        }
        else
        {
          IObjectProvider provider = value as IObjectProvider;
          if (provider == null)
          {
            throw new ArgumentTypeException(typeof(IObjectProvider));
          }
          SetObject(provider.AsIObject());
        }
      }
    }

    public IElementCollection GetAsCollection()
    {
      return m_Object.GetAsCollection();
    }

    public int Count
    {
      get { return m_Object.Count; }
    }

    public void Clear()
    {
      // Installs the null-object directly and notifies; an already empty variable is left
      // unchanged.
      if (Count != 0)
      {
        m_Object = new ObjectRefNullImpl(this.StaticUmlClass.EcoClassifier.TypeSystem);
        ValueChanged();
      }
    }

    public IPropertyCollection Properties
    {
      get { return m_Object.Properties; }
    }

    public IEcoServiceProvider ServiceProvider
    {
      get { return m_Object.ServiceProvider; }
    }

    public bool Deleted
    {
      get { return m_Object.Deleted; }
    }

    public bool IsDeletable
    {
      get { return m_Object.IsDeletable; }
    }

    public void Delete()
    {
      // On an empty variable this throws InvalidOperationException, because the null-object
      // refuses deletion.
      m_Object.Delete();
    }

    #endregion

    #region IElement Members

    public IElement CloneValue(bool readOnly)
    {
      if (readOnly)
      {
        // Returns the held object itself, which later assignments to this variable do not affect.
        return m_Object;
      }
      else
      {
        // The copy is typed with the declared class, so it accepts the same values as this variable.
        return new ObjectRefVariableImpl(StaticUmlClass, m_Object);
      }
    }

    public void SubscribeToValue(ISubscriber subscriber)
    {
      if (m_Publisher == null)
      {
        m_Publisher = new Publisher();
      }
      m_Publisher.AddSubscription(subscriber);
    }

    private void ValueChanged()
    {
      if (m_Publisher != null)
      {
        // The event names this variable as the changed element, not the held object.
        m_Publisher.Send(this, new ElementChangedEventArgs(this));
      }
    }

    #endregion

    #region IVariable Members


    IClassifier IVariable.StaticUmlType
    {
      get { return this.StaticUmlClass; }
    }

    #endregion
  }
}
