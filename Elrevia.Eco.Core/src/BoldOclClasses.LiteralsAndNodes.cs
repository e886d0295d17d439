/*
 * Defines OCL expression-tree nodes for literals (named and typed enumeration literals, integers,
 * dates, times), variable references and type nodes. Every class here overrides AcceptVisitor to
 * call the TBoldOclVisitor method matching its own concrete type, so a visitor walking the tree
 * gets double dispatch without type tests. The named enumeration literal also exposes IOclValue by
 * forwarding each member to the TBoldOclLiteral base. Variable references extend value clearing to
 * their binding.
 */
namespace Elrevia.Eco.Internal
{
  using System;
  using System.ComponentModel;
  using System.Runtime.InteropServices;
  using Elrevia.Eco.ObjectRepresentation;
  using Elrevia.Eco.UmlRt;
  using Elrevia.Eco.Ocl.Support;
  using Elrevia.Delphi;

  [TUnitName("Elrevia.Eco.Internal.BoldOclClasses")]
  public class TBoldOclNamedEnumLiteral : TBoldOclLiteral, IOclNamedEnumLiteral, IOclValue
  {
    /// <summary>
    /// Holds the literal's name exactly as assigned; the setter does no validation or trimming.
    /// </summary>
    internal string name;

    public string Name
    {
      get
      {
        return name;
      }
      set
      {
        name = value;
      }
    }

    public override void AcceptVisitor(TBoldOclVisitor V)
    {
      {
        // Dispatches to the visitor overload for this exact class; a subclass must override again
        // or it will be visited as this type.
        V.VisitTBoldOclNamedEnumLiteral(this);
      }
    }

    /// <summary>
    /// The explicit IOclValue members below only read the base-class values, so a caller holding
    /// the IOclValue interface sees the same state as one holding the node.
    /// </summary>
    IElement IOclValue.Element
    {
      get
      {
        return base.Element;
      }
    }

    IOclType IOclValue.OclType
    {
      get
      {
        return base.OclType;
      }
    }

    /// <summary>
    /// Hides the base method with a public wrapper that only delegates, so calls through either
    /// reference type behave the same.
    /// </summary>
    public new void SetOwnedElement(IElement NewValue)
    {
      base.SetOwnedElement(NewValue);
    }

    public new void SetReferenceElement(IElement NewValue)
    {
      base.SetReferenceElement(NewValue);
    }

    public new void SetReferenceClassifier(IClassifier NewValue)
    {
      base.SetReferenceClassifier(NewValue);
    }

    bool IOclValue.IsTypeNode
    {
      get
      {
        return base.IsTypeNode;
      }
    }

    bool IOclValue.OwnsValue
    {
      get
      {
        return base.OwnsValue;
      }
    }

    IClassifier IOclValue.ClassifierValue
    {
      get
      {
        return base.ClassifierValue;
      }
    }

    /// <summary>
    /// Delegates to the base implementation.
    /// </summary>
    public new void TransferValue(IOclValue Target)
    {
      base.TransferValue(Target);
    }
  }

  [TUnitName("Elrevia.Eco.Internal.BoldOclClasses")]
  public class TBoldOclTypedEnumLiteral : TBoldOclLiteral
  {
    /// <summary>
    /// The type and its literal are set independently; nothing here checks that enumValue belongs
    /// to enumType.
    /// </summary>
    internal IEnumerationType enumType;
    internal IEnumerationLiteral enumValue;

    [Browsable(false)]
    public IEnumerationType EnumType
    {
      get
      {
        return enumType;
      }
      set
      {
        enumType = value;
      }
    }

    [Browsable(false)]
    public IEnumerationLiteral EnumValue
    {
      get
      {
        return enumValue;
      }
      set
      {
        enumValue = value;
      }
    }

    public override void AcceptVisitor(TBoldOclVisitor V)
    {
      {
        V.VisitTBoldOclTypedEnumLiteral(this);
      }
    }
  }

  [TUnitName("Elrevia.Eco.Internal.BoldOclClasses")]
  public class TBoldOclIntLiteral : TBoldOclNumericLiteral
  {
    /// <summary>
    /// Public field that stays 0 until a caller assigns it.
    /// </summary>
    public int IntValue;

    public override void AcceptVisitor(TBoldOclVisitor V)
    {
      {
        V.VisitTBoldOclIntLiteral(this);
      }
    }
  }

  [TUnitName("Elrevia.Eco.Internal.BoldOclClasses")]
  public class TBoldOclMomentLiteral : TBoldOclLiteral
  {
    /// <summary>
    /// Date and time subclasses both override this, so only a plain moment literal reaches
    /// VisitTBoldOclMomentLiteral.
    /// </summary>
    public override void AcceptVisitor(TBoldOclVisitor V)
    {
      {
        V.VisitTBoldOclMomentLiteral(this);
      }
    }
  }

  [TUnitName("Elrevia.Eco.Internal.BoldOclClasses")]
  public class TBoldOclDateLiteral : TBoldOclMomentLiteral
  {
    /// <summary>
    /// Defaults to DateTime.MinValue until DateValue is set.
    /// </summary>
    private DateTime dateValue;

    private DateTime ReadDateValue()
    {
      return dateValue;
    }

    private void WriteDateValue([In] DateTime value)
    {
      dateValue = value;
    }

    public override void AcceptVisitor(TBoldOclVisitor V)
    {
      {
        V.VisitTBoldOclDateLiteral(this);
      }
    }

    [Browsable(false)]
    public DateTime DateValue
    {
      get
      {
        return ReadDateValue();
      }
      set
      {
        WriteDateValue(value);
      }
    }
  }

  [TUnitName("Elrevia.Eco.Internal.BoldOclClasses")]
  public class TBoldOclTimeLiteral : TBoldOclMomentLiteral
  {
    /// <summary>
    /// Defaults to TimeSpan.Zero until TimeValue is set.
    /// </summary>
    private TimeSpan timeValue;

    private TimeSpan ReadTimeValue()
    {
      return timeValue;
    }

    private void WriteTimeValue([In] TimeSpan value)
    {
      timeValue = value;
    }

    public override void AcceptVisitor(TBoldOclVisitor V)
    {
      {
        V.VisitTBoldOclTimeLiteral(this);
      }
    }

    [Browsable(false)]
    public TimeSpan TimeValue
    {
      get
      {
        return ReadTimeValue();
      }
      set
      {
        WriteTimeValue(value);
      }
    }
  }

  [TUnitName("Elrevia.Eco.Internal.BoldOclClasses")]
  public class TBoldOclVariableReference : TBoldOclNode
  {
    public string VariableName;
    /// <summary>
    /// May be null when no binding has been attached, which ClearReferencedValues guards against.
    /// </summary>
    public TBoldOclVariableBinding VariableBinding;

    public override void AcceptVisitor(TBoldOclVisitor V)
    {
      {
        V.VisitTBoldOclVariableReference(this);
      }
    }

    public override void ClearReferencedValues()
    {
      // Clears this node's own values first, then those held by the binding, if there is one.
      base.ClearReferencedValues();
      if (VariableBinding != null)
        VariableBinding.ClearReferencedValues();
    }
  }

  [TUnitName("Elrevia.Eco.Internal.BoldOclClasses")]
  public class TBoldOclTypeNode : TBoldOclNode
  {
    /// <summary>
    /// Holds the type name as a raw string.
    /// </summary>
    public string typeName;

    public override void AcceptVisitor(TBoldOclVisitor V)
    {
      {
        V.VisitTBoldOclTypeNode(this);
      }
    }
  }
}
