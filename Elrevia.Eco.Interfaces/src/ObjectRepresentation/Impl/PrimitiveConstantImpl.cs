/*
 * Primitive whose ReadOnly is true, so the AsObject setter and Assign throw. Its value comes only
 * from the constructor, which sets it without that check.
 */
using Elrevia.Eco.UmlRt;

namespace Elrevia.Eco.ObjectRepresentation.Impl
{
  /// <summary>
  /// Non-modifiable IPrimitive
  /// </summary>
  /// 
  public sealed class PrimitiveConstantImpl : PrimitiveImpl
  {
    public PrimitiveConstantImpl(IDataType umlType, object initialValue)
      : base(umlType, initialValue)
    {

    }

    public override bool ReadOnly
    {
      get { return true; }
    }

  }

}
