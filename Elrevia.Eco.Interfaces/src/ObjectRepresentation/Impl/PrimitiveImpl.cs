/*
 * Shared base for values of one primitive data type. The stored value starts as a private sentinel
 * meaning never set, so reading AsObject before any assignment throws, while null stays a valid
 * value. The constructor, the AsObject setter and Assign all end in SetValue. SetValue
 * type-checks, leaves an equal value untouched and calls ValueChanged only when the stored
 * reference changes. Subclasses decide ReadOnly and may supply notification.
 */
using Elrevia.Eco.Subscription;
using System;
using Elrevia.Eco.UmlRt;
using Elrevia.Eco.Globalization;

namespace Elrevia.Eco.ObjectRepresentation.Impl
{
  /// <summary>
  /// Common support for implementation of IPrimitive.
  /// </summary>
  public abstract class PrimitiveImpl : IPrimitive
  {
    /// <summary>
    /// A private object compared by reference, so no ordinary value, null included, can be mistaken
    /// for it.
    /// </summary>
    private static readonly object m_UnAssigned = new object();
    protected static object UnAssigned
    {
      get { return m_UnAssigned; }
    }

    private object m_AsObject = m_UnAssigned;
    private IDataType m_UmlDataType;


    protected PrimitiveImpl(IDataType umlDataType, object value)
    {
      if (umlDataType == null)
      {
        throw new ArgumentNullException("umlDataType");
      }
      m_UmlDataType = umlDataType;

      // Passing UnAssigned leaves the value unset. The constructor calls SetValue directly, so
      // read-only subclasses still receive their initial value.
      if (value != UnAssigned)
      {
        SetValue(value);
      }
    }

    #region IElement Members

    public ContentType ContentType
    {
      get { return ContentType.Primitive; }

    }

    public IElementCollection GetAsCollection()
    {
      return new ElementCollectionConstantImpl(this.UmlType.CollectionType, new object[]{this.AsObject});
    }

    int IElement.GetIsEqualHashCode()
    {
      // Null hashes to 0 and other values use their own hash, consistent with IsEqual's use of
      // Equals.
      if (m_AsObject == null)
      {
          return 0;
      }
      return m_AsObject.GetHashCode();
    }

    private void SetValue(object value)
    {
      object oldValue = m_AsObject;
      if (value == null)
      {
        m_AsObject = null;
      }
      else
      {
        // The value must be an instance of the data type's CLR type, otherwise
        // ArgumentTypeException is thrown.
        if (!(m_UmlDataType.ObjectType.IsInstanceOfType(value)) && !value.Equals(null))
        {
          throw new ArgumentTypeException(value.GetType(), UmlDataType.ObjectType);
        }
        else
        {
          // Example: setting boxed 5 while holding boxed 5 keeps the old box, so the reference
          // check below sees no change and sends no notification.
          if (!value.Equals(m_AsObject))
          {
            m_AsObject = value;
          }
        }
      }
      // Moving from the unset sentinel to null counts as a change.
      if (m_AsObject != oldValue)
      {
        ValueChanged();
      }
    }

    public bool Mutable
    {
      get { return (!ReadOnly); }
    }

    public abstract bool ReadOnly
    {
      get;
    }

    public bool IsProperty
    {
      get { return false; }
    }

    public IElement CloneValue(bool readOnly)
    {
      // A read-only copy of a read-only primitive is this instance. Otherwise the result is a new
      // constant or variable holding the current value. Both paths read AsObject, so they throw if
      // the value was never set.
      if (readOnly)
      {
          if (ReadOnly)
          {
              return this;
          }
          else
          {
              return new PrimitiveConstantImpl(UmlDataType, this.AsObject);
          }
      }
      else
      {
          return new PrimitiveVariableImpl(UmlDataType, this.AsObject);
      }
    }

    public IClassifier UmlType
    {
      get { return UmlDataType; }
    }

    public bool IsEqual(IElement element)
    {
      if (element == null)
      {
          return false;
      }
      // Two nulls are equal; otherwise Equals on this value decides.
      if (AsObject == null)
      {
          return element.AsObject == null;
      }
      return AsObject.Equals(element.AsObject);
    }

    public object AsObject
    {
      get
      {
        if (m_AsObject == m_UnAssigned)
        {
            throw new System.InvalidOperationException(ResManager.GetString(this, "sReadBeforeSet"));
        }
        return m_AsObject;
      }
      set
      {
        if (ReadOnly)
        {
            throw new System.NotSupportedException(ResManager.GetString(this, "sElementIsReadOnly"));
        }
        SetValue(value);
      }
    }

    public void Assign(IElement element)
    {
      if (element == null)
      {
          throw new System.ArgumentNullException();
      }

      // The source's classifier converts its value to this data type before the normal setter
      // runs, so read-only targets still throw.
      AsObject = element.UmlType.EcoClassifier.ConvertAsObject(element.AsObject, UmlType);
    }

    /// <summary>
    /// No-op here. PrimitiveVariableImpl overrides this and ValueChanged to publish changes.
    /// </summary>
    public virtual void SubscribeToValue(ISubscriber subscriber)
    {

    }

    protected virtual void ValueChanged()
    {

    }
    #endregion
    #region IPrimitive Members

    public IDataType UmlDataType
    {
      get { return this.m_UmlDataType; }
    }
    #endregion

  }
}
