/*
 * Read-only object collection. ReadOnly is true and add-new is unsupported. Mutable follows
 * RemoveDeletedObjects, because the inherited autoremove can still take deleted objects out.
 */
using Elrevia.Eco.UmlRt;

namespace Elrevia.Eco.ObjectRepresentation.Impl
{
  /// <summary>
  /// An IObjectCollection which is not modifiable.
  /// </summary>
  public sealed class ObjectCollectionConstantImpl : ObjectCollectionAutoremoveImpl
  {
    public ObjectCollectionConstantImpl(ICollectionType umlCollectionType, object initialValue)
      : base(umlCollectionType, initialValue)
    {
    }

    public ObjectCollectionConstantImpl(ObjectCollectionImpl value)
      : base(value)
    {
    }

    public override bool ReadOnly
    {
      get { return true; }
    }

    public override bool SupportsAddNew
    {
      get { return false; }
    }

    public override bool Mutable
    {
      get { return RemoveDeletedObjects; }
    }
  }
}
