/*
 * Represents a node of an OCL expression tree that holds either an element value or, as a type
 * node, a classifier, along with a static OCL type and a set of boolean flags. The Set methods
 * choose which kind of value the node holds and whether the node owns it. GetResult, TransferValue
 * and ClearReferencedValues then act on that ownership. TBoldOclVariableBinding is a node that
 * adds a variable name and passes itself to its own visitor method.
 */
namespace Elrevia.Eco.Internal
{
  using System.ComponentModel;
  using System.Diagnostics.CodeAnalysis;
  using Elrevia.Delphi;
  using Elrevia.Delphi.Units;
  using Elrevia.Eco;
  using Elrevia.Eco.Collections;
  using Elrevia.Eco.DataRepresentation;
  using Elrevia.Eco.ObjectRepresentation;
  using Elrevia.Eco.UmlRt;
  using Elrevia.Eco.Ocl.Support;

  public class TBoldOclVariableBinding : TBoldOclNode
  {
    public string VariableName;

    public TBoldOclVariableBinding()
    {
    }

    public override void AcceptVisitor(TBoldOclVisitor V)
    {
      // Double dispatch: the visitor receives the node as its concrete type rather than as the
      // base node.
      V.VisitTBoldOclVariableBinding(this);
    }
  }

  public class TBoldOclNode : TBoldFlaggedObject, IOclValue
  {
    private IElement element;
    private IClassifier classifierValue;
    private bool isTypeNode;
    protected IOclType fOclType;
    public int Position;

    public TBoldOclNode()
    {
      // New nodes start typed as Any and not constant.
      fOclType = TOclType.AnyType();
      IsConstant = false;
    }

    public virtual void AcceptVisitor(TBoldOclVisitor V)
    {
    }

    public IElement Element
    {
      get
      {
        if (isTypeNode)
          throw new EBoldInternal("TBoldOclNode.get_Element, node is type");
        return element;
      }
    }

    public IOclType OclType
    {
      get { return fOclType; }
      set { fOclType = value; }
    }

    [Browsable(false)]
    public bool NeedsListCoercion
    {
      // Each flag property maps to its own bit in the inherited flag storage, so setting one flag
      // leaves the others intact.
      get { return GetElementFlag(2); }
      set { SetElementFlag(2, value); }
    }

    [Browsable(false)]
    public bool IsConstant
    {
      get { return GetElementFlag(4); }
      set { SetElementFlag(4, value); }
    }

    [Browsable(false)]
    public bool Resubscribe
    {
      get { return GetElementFlag(8); }
      set { SetElementFlag(8, value); }
    }

    [Browsable(false)]
    public bool HastemporaryDummyValue
    {
      get { return GetElementFlag(16); }
      set { SetElementFlag(16, value); }
    }

    public bool OwnsValue
    {
      get { return GetElementFlag(32); }
      set { SetElementFlag(32, value); }
    }

    /// <summary>
    /// Owned values are cloned before being handed out, so the caller never shares the node's copy,
    /// and a cloned object list is also set to drop deleted objects. Referenced values are returned
    /// as they are.
    /// </summary>
    public IElement GetResult()
    {
      if (IsTypeNode)
        throw new EBoldInternal("Evaluator should never return a type");
      IElement result = Element;
      if (result != null && OwnsValue)
      {
        result = result.CloneValue(true);
        IObjectList objectList = result as IObjectList;
        if (objectList != null)
          objectList.RemoveDeletedObjects = true;
      }
      return result;
    }

    public void SetOwnedElement(IElement NewValue)
    {
      isTypeNode = false;
      OwnsValue = true;
      element = NewValue;
    }

    public void SetReferenceElement(IElement NewValue)
    {
      isTypeNode = false;
      OwnsValue = false;
      element = NewValue;
    }

    public void SetReferenceClassifier(IClassifier NewValue)
    {
      // Element is left as it was, but the Element getter refuses to return it while the node is a
      // type node.
      isTypeNode = true;
      OwnsValue = false;
      classifierValue = NewValue;
    }

    /// <summary>
    /// Moves the value and its ownership to Target, which must be a TBoldOclNode, and empties this
    /// node so that only one node owns the value.
    /// </summary>
    public void TransferValue(IOclValue Target)
    {
      TBoldOclNode targetNode = Target as TBoldOclNode;
      targetNode.isTypeNode = isTypeNode;
      targetNode.element = element;
      targetNode.classifierValue = classifierValue;
      targetNode.OwnsValue = OwnsValue;
      OwnsValue = false;
      element = null;
      classifierValue = null;
    }

    /// <summary>
    /// Drops only referenced values; an owned value stays.
    /// </summary>
    public virtual void ClearReferencedValues()
    {
      if (!OwnsValue)
        element = null;
    }

    public bool IsTypeNode
    {
      get { return isTypeNode; }
    }

    public IClassifier ClassifierValue
    {
      get
      {
        if (!isTypeNode)
          throw new EBoldInternal("Node is not type node");
        return classifierValue;
      }
    }

    [Browsable(false)]
    public virtual bool IsReadOnly
    {
      get { return IsConstant; }
    }
  }
}
