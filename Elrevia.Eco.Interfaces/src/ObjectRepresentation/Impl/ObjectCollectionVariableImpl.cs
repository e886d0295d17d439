/*
 * Modifiable object collection built on the autoremove base. It reports ReadOnly false and Mutable
 * true, but still does not support add-new, and deleted objects are removed while
 * RemoveDeletedObjects is on.
 */
using Elrevia.Eco.Services;
using Elrevia.Eco.Subscription;
using Elrevia.Eco.UmlRt;
using Elrevia.Eco.Globalization;

namespace Elrevia.Eco.ObjectRepresentation.Impl
{
  /// <summary>
  /// An IObjectCollection which is modifiable.
  /// </summary>
  public sealed class ObjectCollectionVariableImpl : ObjectCollectionAutoremoveImpl
  {
    public ObjectCollectionVariableImpl(ICollectionType umlCollectionType, object initialValue)
      : base(umlCollectionType, initialValue)
    { 
    }

    /// <summary>
    /// Passes null as the initial value, the form the factory uses for new empty lists and
    /// variables.
    /// </summary>
    public ObjectCollectionVariableImpl(ICollectionType umlCollectionType)
      : base(umlCollectionType, null)
    {
    }

    public ObjectCollectionVariableImpl(ObjectCollectionImpl value)
      : base(value)
    {
    }


    public override bool ReadOnly
    {
      get { return false; }
    }

    public override bool SupportsAddNew
    {
      get { return false; }
    }

    public override bool Mutable
    {
      get { return true; }
    }
  }
}
