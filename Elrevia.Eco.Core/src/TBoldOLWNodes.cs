/*
 * Defines the node types of a light-weight OCL tree and the list that holds child nodes. Every
 * node passes its Position to the base node. Each concrete node's AcceptVisitor calls the one
 * TBoldOLWNodeVisitor method named after its own type, so a visitor walks the tree by double
 * dispatch with no type tests. Operations and members keep their child nodes in TBoldOLWNodeList,
 * and a variable reference points at the very binding instance its variable was declared with. All
 * types are marked Serializable; MemberMeta is excluded from serialization.
 */
namespace Elrevia.Eco.Internal
{
  using System;
  using System.Collections;
  using Elrevia.Delphi;
  using Elrevia.Eco.UmlRt;

  // The light-weight form of an analysed OCL tree that a TBoldOclCondition carries to the
  // persistence layer: names, class indexes and literal values only, so it can travel with the
  // condition. TBoldOLWNodeMaker builds it.

  [Serializable]
  [TUnitName("Elrevia.Eco.Internal.BoldOclLightWeightNodes")]
  public class TBoldOLWNodeList
  {
    /// <summary>
    /// Untyped storage. Add and the indexer setter accept only TBoldOLWNode, so the cast in the
    /// getter cannot meet a foreign type; a null entry reads back as null.
    /// </summary>
    private readonly ArrayList nodes = new ArrayList();

    public int Count
    {
      get { return nodes.Count; }
    }

    public TBoldOLWNode this[int index]
    {
      get { return (TBoldOLWNode)nodes[index]; }
      // Replaces a node in place. As with ArrayList, an index outside 0 to Count-1 throws
      // ArgumentOutOfRangeException.
      set { nodes[index] = value; }
    }

    public void Add(TBoldOLWNode Node)
    {
      nodes.Add(Node);
    }
  }

  [Serializable]
  [TUnitName("Elrevia.Eco.Internal.BoldOclLightWeightNodes")]
  public class TBoldOLWListCoercion : TBoldOLWNode
  {
    public readonly TBoldOLWNode Child;

    public TBoldOLWListCoercion(int Position, TBoldOLWNode Child)
      : base(Position)
    {
      this.Child = Child;
    }

    public override void AcceptVisitor(TBoldOLWNodeVisitor V)
    {
      V.VisitTBoldOLWListCoercion(this);
    }
  }

  /// <summary>An operation by name with its arguments, the receiver first.</summary>
  [Serializable]
  [TUnitName("Elrevia.Eco.Internal.BoldOclLightWeightNodes")]
  public class TBoldOLWOperation : TBoldOLWNode
  {
    public readonly string OperationName;
    /// <summary>
    /// Starts empty and is filled through Add after construction; readonly fixes the list instance,
    /// not its contents.
    /// </summary>
    public readonly TBoldOLWNodeList Args = new TBoldOLWNodeList();

    public TBoldOLWOperation(int Position, string OperationName)
      : base(Position)
    {
      this.OperationName = OperationName;
    }

    public override void AcceptVisitor(TBoldOLWNodeVisitor V)
    {
      V.VisitTBoldOLWOperation(this);
    }
  }

  /// <summary>An iterator: Args[0] the source, Args[1] the body over LoopVar.</summary>
  [Serializable]
  [TUnitName("Elrevia.Eco.Internal.BoldOclLightWeightNodes")]
  public class TBoldOLWIteration : TBoldOLWOperation
  {
    public readonly TBoldOLWVariableBinding LoopVar;

    /// <summary>
    /// The loop variable is fixed at construction, while the source and body go into the inherited
    /// Args afterwards.
    /// </summary>
    public TBoldOLWIteration(int Position, string OperationName, TBoldOLWVariableBinding LoopVar)
      : base(Position, OperationName)
    {
      this.LoopVar = LoopVar;
    }

    public override void AcceptVisitor(TBoldOLWNodeVisitor V)
    {
      // Overrides the inherited operation dispatch, so a visitor receives iterations through
      // VisitTBoldOLWIteration, never through VisitTBoldOLWOperation.
      V.VisitTBoldOLWIteration(this);
    }
  }

  /// <summary>A member (attribute or association end) of MemberOf.</summary>
  [Serializable]
  [TUnitName("Elrevia.Eco.Internal.BoldOclLightWeightNodes")]
  public class TBoldOLWMember : TBoldOLWNode
  {
    public readonly string MemberName;
    /// <summary>
    /// Not serialized, so after a serialization round trip this is null and only MemberName still
    /// identifies the member.
    /// </summary>
    [NonSerialized]
    public readonly IStructuralFeature MemberMeta;
    public readonly TBoldOLWNode MemberOf;
    public readonly bool IsBoolean;
    /// <summary>
    /// Starts empty; it stays empty unless qualifier nodes are added after construction.
    /// </summary>
    public readonly TBoldOLWNodeList Qualifier = new TBoldOLWNodeList();

    public TBoldOLWMember(int Position, string MemberName, IStructuralFeature MemberMeta, TBoldOLWNode MemberOf, bool IsBoolean)
      : base(Position)
    {
      this.MemberName = MemberName;
      this.MemberMeta = MemberMeta;
      this.MemberOf = MemberOf;
      this.IsBoolean = IsBoolean;
    }

    public override void AcceptVisitor(TBoldOLWNodeVisitor V)
    {
      V.VisitTBoldOLWMember(this);
    }
  }

  [Serializable]
  [TUnitName("Elrevia.Eco.Internal.BoldOclLightWeightNodes")]
  public abstract class TBoldOLWLiteral : TBoldOLWNode
  {
    protected TBoldOLWLiteral(int Position)
      : base(Position)
    {
    }

    public override void AcceptVisitor(TBoldOLWNodeVisitor V)
    {
      // Fallback dispatch for a literal subclass without its own override; every concrete literal
      // in this file overrides it.
      V.VisitTBoldOLWLiteral(this);
    }
  }

  [Serializable]
  [TUnitName("Elrevia.Eco.Internal.BoldOclLightWeightNodes")]
  public class TBoldOLWStrLiteral : TBoldOLWLiteral
  {
    public readonly string StrValue;

    public TBoldOLWStrLiteral(int Position, string StrValue)
      : base(Position)
    {
      this.StrValue = StrValue;
    }

    public override void AcceptVisitor(TBoldOLWNodeVisitor V)
    {
      V.VisitTBoldOLWStrLiteral(this);
    }
  }

  [Serializable]
  [TUnitName("Elrevia.Eco.Internal.BoldOclLightWeightNodes")]
  public abstract class TBoldOLWMomentLiteral : TBoldOLWLiteral
  {
    /// <summary>
    /// Adds no dispatch of its own; the date and time literals each override AcceptVisitor.
    /// </summary>
    protected TBoldOLWMomentLiteral(int Position)
      : base(Position)
    {
    }
  }

  [Serializable]
  [TUnitName("Elrevia.Eco.Internal.BoldOclLightWeightNodes")]
  public class TBoldOLWDateLiteral : TBoldOLWMomentLiteral
  {
    public readonly DateTime DateValue;

    public TBoldOLWDateLiteral(int Position, DateTime DateValue)
      : base(Position)
    {
      this.DateValue = DateValue;
    }

    public override void AcceptVisitor(TBoldOLWNodeVisitor V)
    {
      V.VisitTBoldOLWDateLiteral(this);
    }
  }

  [Serializable]
  [TUnitName("Elrevia.Eco.Internal.BoldOclLightWeightNodes")]
  public class TBoldOLWTimeLiteral : TBoldOLWMomentLiteral
  {
    public readonly TimeSpan TimeValue;

    public TBoldOLWTimeLiteral(int Position, TimeSpan TimeValue)
      : base(Position)
    {
      this.TimeValue = TimeValue;
    }

    public override void AcceptVisitor(TBoldOLWNodeVisitor V)
    {
      V.VisitTBoldOLWTimeLiteral(this);
    }
  }

  [Serializable]
  [TUnitName("Elrevia.Eco.Internal.BoldOclLightWeightNodes")]
  public class TBoldOLWFloatLiteral : TBoldOLWLiteral
  {
    public readonly double FloatValue;

    public TBoldOLWFloatLiteral(int Position, double FloatValue)
      : base(Position)
    {
      this.FloatValue = FloatValue;
    }

    public override void AcceptVisitor(TBoldOLWNodeVisitor V)
    {
      V.VisitTBoldOLWFloatLiteral(this);
    }
  }

  [Serializable]
  [TUnitName("Elrevia.Eco.Internal.BoldOclLightWeightNodes")]
  public class TBoldOLWIntLiteral : TBoldOLWLiteral
  {
    public readonly int IntValue;

    public TBoldOLWIntLiteral(int Position, int IntValue)
      : base(Position)
    {
      this.IntValue = IntValue;
    }

    public override void AcceptVisitor(TBoldOLWNodeVisitor V)
    {
      V.VisitTBoldOLWIntLiteral(this);
    }
  }

  /// <summary>An enumeration literal as its integer value, which the node maker fills in.</summary>
  [Serializable]
  [TUnitName("Elrevia.Eco.Internal.BoldOclLightWeightNodes")]
  public class TBoldOLWEnumLiteral : TBoldOLWLiteral
  {
    /// <summary>
    /// Mutable and 0 from construction until assigned, so a visitor that runs before the node maker
    /// fills it sees 0.
    /// </summary>
    public int Intvalue;

    public TBoldOLWEnumLiteral(int Position)
      : base(Position)
    {
    }

    public override void AcceptVisitor(TBoldOLWNodeVisitor V)
    {
      V.VisitTBoldOLWEnumLiteral(this);
    }
  }

  /// <summary>
  /// A variable with the index of the class it ranges over (-1 when not an object type); an
  /// external variable carries its value (an object's key as a string) in ExternalVarvalue.
  /// </summary>
  [Serializable]
  [TUnitName("Elrevia.Eco.Internal.BoldOclLightWeightNodes")]
  public class TBoldOLWVariableBinding : TBoldOLWNode
  {
    public readonly string VariableName;
    public readonly int ClassIndex;
    /// <summary>
    /// Mutable so it can be set after the tree is built; it stays null until something assigns it.
    /// </summary>
    public object ExternalVarvalue;

    public TBoldOLWVariableBinding(int Position, string VariableName, int ClassIndex)
      : base(Position)
    {
      this.VariableName = VariableName;
      this.ClassIndex = ClassIndex;
    }

    public override void AcceptVisitor(TBoldOLWNodeVisitor V)
    {
      V.VisitTBoldOLWVariableBinding(this);
    }
  }

  [Serializable]
  [TUnitName("Elrevia.Eco.Internal.BoldOclLightWeightNodes")]
  public class TBoldOLWVariableReference : TBoldOLWNode
  {
    /// <summary>
    /// Holds the binding instance itself, so a value later stored in that binding's
    /// ExternalVarvalue is seen through every reference to it.
    /// </summary>
    public readonly TBoldOLWVariableBinding VariableBinding;

    public TBoldOLWVariableReference(int Position, TBoldOLWVariableBinding VariableBinding)
      : base(Position)
    {
      this.VariableBinding = VariableBinding;
    }

    public override void AcceptVisitor(TBoldOLWNodeVisitor V)
    {
      V.VisitTBoldOLWVariableReference(this);
    }
  }

  [Serializable]
  [TUnitName("Elrevia.Eco.Internal.BoldOclLightWeightNodes")]
  public class TBoldOLWTypeNode : TBoldOLWNode
  {
    public readonly string TypeName;
    public readonly int ClassIndex;

    public TBoldOLWTypeNode(int Position, string TypeName, int ClassIndex)
      : base(Position)
    {
      this.TypeName = TypeName;
      this.ClassIndex = ClassIndex;
    }

    public override void AcceptVisitor(TBoldOLWNodeVisitor V)
    {
      V.VisitTBoldOLWTypeNode(this);
    }
  }
}
