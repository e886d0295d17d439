/*
 * Writable primitive that sends subscribers an ElementChangedEventArgs for itself after each
 * change SetValue detects. Its StaticUmlType is the same data type as UmlType.
 */
using Elrevia.Eco.ObjectRepresentation;
using Elrevia.Eco.Subscription;
using Elrevia.Eco.UmlRt;

namespace Elrevia.Eco.ObjectRepresentation.Impl
{
  /// <summary>
  /// Modifiable IPrimitive
  /// </summary>
  /// 
  public sealed class PrimitiveVariableImpl : PrimitiveImpl, IVariable
  {
    public PrimitiveVariableImpl(IDataType umlType, object initialValue) 
      : base(umlType, initialValue)
    {

    }

    /// <summary>
    /// Starts unset, so AsObject throws until a value is assigned.
    /// </summary>
    public PrimitiveVariableImpl(IDataType umlType) 
      : base(umlType, UnAssigned)
    { 
      
    }


    IClassifier IVariable.StaticUmlType
    {
      get { return this.UmlType; }
    }

    public override bool ReadOnly
    {
      get { return false; }
    }

    public override void SubscribeToValue(ISubscriber subscriber)
    {
      if (m_Publisher == null)
      {
        m_Publisher = new Publisher();
      }
      m_Publisher.AddSubscription(subscriber);
    }

    protected override void ValueChanged()
    {
      // The guard matters because the base constructor can call ValueChanged before any
      // subscription exists.
      if (m_Publisher != null)
      {
        m_Publisher.Send(this, new ElementChangedEventArgs(this));
      }
    }

    private Publisher m_Publisher;
  }

}
