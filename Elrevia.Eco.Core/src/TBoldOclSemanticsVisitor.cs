/*
 * Resolves the meaning of a parsed OCL expression tree. It gives each node an OclType and an
 * IsConstant flag, picks the operation symbol (choosing among overloads), and rewrites nodes where
 * the surface syntax hides structure: bare names become variable references or members of the
 * implicit variable, dot-notation names become operations, list sources become explicit Collect
 * iterations, and single values passed to list parameters get list coercions. Traverse and
 * TraverseList drive the walk: each child is visited first, and then its parent checks argument
 * types and deduces its own type. A visit may set PendingNode to a replacement node; the traversal
 * swaps that node in and frees the original. The Resubscribe flag is copied onto every node before
 * it is visited and restored afterwards. Loop variables are pushed onto the Environment binding
 * stack while an iteration body is visited.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using Elrevia.Eco.Ocl.Support;
using Elrevia.Eco.UmlRt;
using Elrevia.Eco.Internal.Units;

namespace Elrevia.Eco.Internal
{
  /// <summary>
  /// Semantic pass over the OCL tree, run as a visitor. Callers should enter through Traverse or
  /// TraverseList rather than calling AcceptVisitor directly, because only those methods apply a
  /// PendingNode replacement.
  /// </summary>
  public class TBoldOclSemanticsVisitor : TBoldOclVisitor
  {
    /// <summary>
    /// Replacement for the node currently being visited. It is set by a Visit method, read and
    /// cleared by Traverse or TraverseList, and must be null again before the next sibling is
    /// visited.
    /// </summary>
    internal TBoldOclNode PendingNode;
    /// <summary>
    /// Value copied onto each node as it is visited. Members, the source of an iteration, and the
    /// first argument of if/or/and are visited with it set to true.
    /// </summary>
    internal bool Resubscribe;
    /// <summary>
    /// Looked up by operation name through FindSymbol. One name may map to several overloads.
    /// </summary>
    internal TBoldSymbolDictionary SymbolTable;
    /// <summary>
    /// Variable scope. It supplies the implicit variable, named bindings, the loop-variable binding
    /// stack and generated variable names.
    /// </summary>
    internal TBoldOclEnvironment Environment;
    /// <summary>
    /// Supplies the model and the built-in types (Integer, Int64, Real, String, Boolean and others)
    /// that literals and numeric promotion resolve to.
    /// </summary>
    internal TBoldOclSymbolHelp SymbolHelp;

    public TBoldOclSemanticsVisitor(TBoldOclSymbolHelp Help, TBoldSymbolDictionary SymTab, TBoldOclEnvironment Env)
    {
      SymbolHelp = Help;
      Environment = Env;
      SymbolTable = SymTab;
    }

    /// <summary>
    /// Loads a message format from resources under the error class's qualified name. The exceptions
    /// receive this format together with their argument arrays.
    /// </summary>
    private static string ErrorText(string name)
    {
      return Elrevia.Delphi.Units.System.LoadResString(typeof(BoldOclError), "Elrevia.Eco.Internal.BoldOclError:" + name);
    }

    /// <summary>
    /// Same as ErrorText, but loads from the constant-string resources.
    /// </summary>
    private static string ConstText(string name)
    {
      return Elrevia.Delphi.Units.System.LoadResString(typeof(BoldOclConst), "Elrevia.Eco.Internal.BoldOclConst:" + name);
    }

    /// <summary>
    /// Wraps every argument flagged NeedsListCoercion in a list coercion node typed as the
    /// collection of that argument's type, and replaces the argument with the wrapper. Traverse and
    /// TraverseList unwrap these wrappers before visiting again, so a repeated pass does not nest
    /// them.
    /// </summary>
    public void AddListCoercionOnArgs(TBoldOclOperation N)
    {
      for (int i = 0; i <= N.Args.Count() - 1; i++)
      {
        if (N.Args[i].NeedsListCoercion)
        {
          TBoldOclLIstCoercion Coercion = new TBoldOclLIstCoercion();
          Coercion.Child = N.Args[i];
          Coercion.OclType = N.Args[i].OclType.CollectionType;
          N.Args[i] = Coercion;
        }
      }
    }

    /// <summary>
    /// Tests an actual argument against a formal type. An AnyType formal accepts everything, a
    /// TypeType formal accepts type nodes, and otherwise the argument must conform. With
    /// AllowImplicitCollect, a list whose element type conforms is also accepted; for example, a
    /// collection of Person against a Person formal returns Conforms.
    /// </summary>
    public ArgumentConformanceStatus CheckArgumentType(TBoldOclNode actArg, IOclType FormArg, bool Force, bool AllowImplicitCollect = false)
    {
      ArgumentConformanceStatus Result;
      if (!FormArg.IsSameType(TOclType.AnyType())
        && !(FormArg.IsSameType(TOclType.TypeType()) && actArg.IsTypeNode)
        && !actArg.OclType.ConformsTo(FormArg)
        && !(AllowImplicitCollect && actArg.OclType.IsListType() && actArg.OclType.ElementType.ConformsTo(FormArg)))
      {
        // With Force set, a mismatch raises an error that carries the argument's position, instead
        // of returning DoesntConform.
        if (Force)
          throw new EBoldOCLAbort(ErrorText("boeNoConform"), new object[] { actArg.Position, actArg.OclType.Name(), FormArg.Name() }, default(BoldOclExceptionKind));
        return ArgumentConformanceStatus.DoesntConform;
      }
      // PerfectMatch requires identical types. Conformance through a supertype, AnyType or
      // implicit collect gives only Conforms.
      if (FormArg.IsSameType(actArg.OclType))
        Result = ArgumentConformanceStatus.PerfectMatch;
      else
        Result = ArgumentConformanceStatus.Conforms;
      // This is a side effect: a single value accepted by a list formal is flagged here, and the
      // flag is acted on later by AddListCoercionOnArgs.
      if (!actArg.OclType.IsListType() && FormArg.IsListType())
        actArg.NeedsListCoercion = true;
      return Result;
    }

    /// <summary>
    /// Sets the operation's result type from the symbol's DeduceMethod. Args[0] is the source,
    /// Args[1] the first parameter and Args[2] the second. If the result ends up null or AnyType,
    /// an error lists every argument type.
    /// </summary>
    public void DeduceBoldType(TBoldOclOperation N)
    {
      int First, Second;
      bool MadeList;
      IOclType Type1, Type2;
      switch (N.Symbol.DeduceMethod)
      {
        case OclResultTypeDeduceMethod.ExplicitType:
          N.OclType = N.Symbol.ResultType;
          break;
        case OclResultTypeDeduceMethod.TypeOfSource:
          N.OclType = N.Args[0].OclType;
          break;
        case OclResultTypeDeduceMethod.TypeOfFirstParam:
          N.OclType = N.Args[1].OclType;
          break;
        case OclResultTypeDeduceMethod.TypeOfSecondParam:
          N.OclType = N.Args[2].OclType;
          break;
        // The four SourceAs cases convert a list source to the requested collection kind. A single
        // value is first lifted to its collection type, then converted.
        case OclResultTypeDeduceMethod.SourceAsBag:
          if (N.Args[0].OclType.IsListType())
            N.OclType = N.Args[0].OclType.BagType();
          else
            N.OclType = N.Args[0].OclType.CollectionType.BagType();
          break;
        case OclResultTypeDeduceMethod.SourceAsSet:
          if (N.Args[0].OclType.IsListType())
            N.OclType = N.Args[0].OclType.SetType();
          else
            N.OclType = N.Args[0].OclType.CollectionType.SetType();
          break;
        case OclResultTypeDeduceMethod.SourceAsSequence:
          if (N.Args[0].OclType.IsListType())
            N.OclType = N.Args[0].OclType.SequenceType();
          else
            N.OclType = N.Args[0].OclType.CollectionType.SequenceType();
          break;
        case OclResultTypeDeduceMethod.SourceAsOrderedSet:
          if (N.Args[0].OclType.IsListType())
            N.OclType = N.Args[0].OclType.OrderedSetType();
          else
            N.OclType = N.Args[0].OclType.CollectionType.OrderedSetType();
          break;
        case OclResultTypeDeduceMethod.FirstParamAsSequence:
          if (N.Args[1].OclType.IsListType())
            N.OclType = N.Args[1].OclType.SequenceType();
          else
            N.OclType = N.Args[1].OclType.CollectionType.SequenceType();
          break;
        // Returns the element type of a list source. A non-list source is rejected here.
        case OclResultTypeDeduceMethod.ListElementTypeOfSource:
          if (!N.Args[0].OclType.IsListType())
            throw new EBoldOCLAbort(ErrorText("boeNonListArgumentToCopyArg1Elem"), new object[] { N.Position }, default(BoldOclExceptionKind));
          N.OclType = N.Args[0].OclType.ElementType;
          break;
        // Only iterations have a loop variable, so for any other operation node this deduce method
        // is an internal error.
        case OclResultTypeDeduceMethod.LoopVariableType:
          if (!(N is TBoldOclIteration))
            throw new EBoldOCLInternalError(ErrorText("boeOperationWithLoopvar"), new object[] { N.Position, N.Symbol.Name }, default(BoldOclExceptionKind));
          N.OclType = ((TBoldOclIteration)N).LoopVar.OclType;
          break;
        // Compares the source with the first parameter, or the first parameter with the second. If
        // either side is a list, element types are compared, the non-list side is flagged for
        // coercion, and the result is made a collection. For example, a collection of Integer and
        // an Integer gives Integer, the second argument is flagged, and the result is a collection
        // of Integer.
        case OclResultTypeDeduceMethod.LeastCommonType_SourceAndFirstParam:
        case OclResultTypeDeduceMethod.LeastCommonType_FirstAndSecondParam:
          if (N.Symbol.DeduceMethod == OclResultTypeDeduceMethod.LeastCommonType_SourceAndFirstParam)
            First = 0;
          else
            First = 1;
          Second = First + 1;
          Type1 = N.Args[First].OclType;
          Type2 = N.Args[Second].OclType;
          MadeList = false;
          if (Type1.IsListType())
          {
            Type1 = Type1.ElementType;
            if (Type2.IsListType())
              Type2 = Type2.ElementType;
            else
              N.Args[Second].NeedsListCoercion = true;
            MadeList = true;
          }
          else if (Type2.IsListType())
          {
            N.Args[First].NeedsListCoercion = true;
            Type2 = Type2.ElementType;
            MadeList = true;
          }
          // Numeric types are tried narrowest first: Integer, then Int64, then Real. Any other
          // pair falls back to LeastCommonType.
          if (Type1.ConformsTo(SymbolHelp.IntegerType) && Type2.ConformsTo(SymbolHelp.IntegerType))
            N.OclType = SymbolHelp.IntegerType;
          else if (Type1.ConformsTo(SymbolHelp.Int64Type) && Type2.ConformsTo(SymbolHelp.Int64Type))
            N.OclType = SymbolHelp.Int64Type;
          else if (Type1.ConformsTo(SymbolHelp.RealType) && Type2.ConformsTo(SymbolHelp.RealType))
            N.OclType = SymbolHelp.RealType;
          else
            N.OclType = Type1.LeastCommonType(Type2);
          // A result without a UML type means the two types share no common supertype.
          if (!N.OclType.HasUmlType())
            throw new EBoldOCLAbort(ErrorText("boeNoCommonSuperClass"), new object[] { N.Position, Type1.Name(), Type2.Name() }, default(BoldOclExceptionKind));
          if (MadeList)
            N.OclType = N.OclType.CollectionType;
          break;
        case OclResultTypeDeduceMethod.MetaType:
          N.OclType = N.Args[0].OclType;
          break;
        // The target type comes from the classifier held by the second argument, which is normally
        // a type node.
        case OclResultTypeDeduceMethod.TypeCast:
          N.OclType = new TOclType(N.Args[1].ClassifierValue);
          break;
        case OclResultTypeDeduceMethod.ObjectListFromSourceType:
          // When the source carries no classifier, OclType is not assigned here, and the check
          // after the switch then fails.
          if (N.Args[0].ClassifierValue != null)
            N.OclType = new TOclType((IClassifier)N.Args[0].ClassifierValue.CollectionType);
          break;
        case OclResultTypeDeduceMethod.ObjectListFromFirstParamType:
          N.OclType = new TOclType((IClassifier)N.Args[1].ClassifierValue.CollectionType);
          break;
        // The result is Boolean only when both sides are type values, both are objects, or both
        // are simple types. Any other mix leaves OclType unassigned here, so the final check
        // raises.
        case OclResultTypeDeduceMethod.Boolean_TypesMustShareDomain:
          Type1 = N.Args[0].OclType;
          Type2 = N.Args[1].OclType;
          if (Type1.IsSameType(TOclType.TypeType()) && Type2.IsSameType(TOclType.TypeType()))
            N.OclType = SymbolHelp.BooleanType;
          else if (Type1.IsObjectType() && Type2.IsObjectType())
            N.OclType = SymbolHelp.BooleanType;
          else if (Type1.IsSimpleType() && Type2.IsSimpleType())
            N.OclType = SymbolHelp.BooleanType;
          break;
      }
      if (N.OclType == null || N.OclType.IsSameType(TOclType.AnyType()))
      {
        // Builds text such as "Arg 1: Integer, Arg 2: String" for the error message. The deduce
        // method also selects a message key.
        StringCollection ArgTypes = new StringCollection();
        for (int i = 0; i <= N.Args.Count() - 1; i++)
          ArgTypes.Add(BoldUtils.Format("Arg %s: %s", new object[] { (i + 1).ToString(), N.Args[i].OclType.Name() }));
        string ArgList = BoldUtils.BoldSeparateStringCollection(ArgTypes, ", ", "", "");
        Elrevia.Delphi.TObjectHelper.Free(ArgTypes);
        throw new EBoldOCLError(ErrorText("boeunknownExprtypeinDeduce"), new object[] { N.Position, N.OperationName, ArgList, BoldOclSemantics.ConstraintMessageKeys[(int)N.Symbol.DeduceMethod] }, default(BoldOclExceptionKind));
      }
    }

    // TBoldOclCollectionLiteral

    public override void VisitTBoldOclCollectionLiteral(TBoldOClCollectionLiteral N)
    {
      IOclType IntType, ElementType;
      // Both ends are traversed and replaced before their types are checked. The range becomes a
      // collection of Integer, which is constant only if both ends are constant.
      if (N.IsRange)
      {
        N.RangeStart = Traverse(N.RangeStart);
        N.RangeStop = Traverse(N.RangeStop);
        IntType = SymbolHelp.IntegerType;
        if (!N.RangeStart.OclType.ConformsTo(IntType))
          throw new EBoldOCLAbort(ErrorText("boeRangeMustBeInt"), new object[] { N.RangeStart.Position }, default(BoldOclExceptionKind));
        if (!N.RangeStop.OclType.ConformsTo(IntType))
          throw new EBoldOCLAbort(ErrorText("boeRangeMustBeInt"), new object[] { N.RangeStop.Position }, default(BoldOclExceptionKind));
        N.OclType = IntType.CollectionType;
        N.IsConstant = N.RangeStop.IsConstant && N.RangeStart.IsConstant;
      }
      else if (N.Elements.Count() == 0)
        N.OclType = TOclType.AnyType();
      else
      {
        // The element type is folded left to right with LeastCommonType. The first element that
        // shares no common type with the fold so far is reported.
        TraverseList(N.Elements, 0, N.Elements.Count() - 1);
        N.IsConstant = N.Elements[0].IsConstant;
        ElementType = N.Elements[0].OclType;
        for (int i = 1; i <= N.Elements.Count() - 1; i++)
        {
          N.IsConstant = N.IsConstant && N.Elements[i].IsConstant;
          ElementType = ElementType.LeastCommonType(N.Elements[i].OclType);
          if (!ElementType.HasUmlType())
            throw new EBoldOCLAbort(ErrorText("boeElementnotConformToCollection"), new object[] { N.Elements[i].Position }, default(BoldOclExceptionKind));
        }
        N.OclType = ElementType.CollectionType;
      }
    }

    // TBoldOclNamedEnumLiteral

    public override void VisitTBoldOclNamedEnumLiteral(TBoldOclNamedEnumLiteral N)
    {
      N.OclType = SymbolHelp.EnumLiteralType;
      N.IsConstant = true;
    }

    // TBoldOclTypedEnumLiteral

    public override void VisitTBoldOclTypedEnumLiteral(TBoldOclTypedEnumLiteral N)
    {
      // The type is looked up from the literal's own enum type, unlike named enum literals, which
      // all share EnumLiteralType.
      N.OclType = SymbolHelp.GetOclTypeFor(N.EnumType);
      N.IsConstant = true;
    }

    // TBoldOclIntLiteral

    public override void VisitTBoldOclIntLiteral(TBoldOclIntLiteral N)
    {
      N.OclType = SymbolHelp.IntegerType;
      N.IsConstant = true;
    }

    // TBoldOclDateLiteral

    public override void VisitTBoldOclDateLiteral(TBoldOclDateLiteral N)
    {
      N.OclType = SymbolHelp.DateTimeType;
      N.IsConstant = true;
    }

    // TBoldOclTimeLiteral

    public override void VisitTBoldOclTimeLiteral(TBoldOclTimeLiteral N)
    {
      N.OclType = SymbolHelp.TimeSpanType;
      N.IsConstant = true;
    }

    // TBoldOclIteration

    public override void VisitTBoldOclIteration(TBoldOclIteration N)
    {
      // Iterations cannot be overloaded: exactly one symbol must exist, and its formal count must
      // equal the argument count. The source is visited first with Resubscribe forced to true. The
      // loop variable is then typed and bound while the body arguments are visited.
      bool SaveResubscribe = false;
      IOclOperation[] IOclOperations = FindSymbol(N.OperationName);
      int OperationCount = IOclOperations != null ? IOclOperations.Length : 0;
      if (OperationCount == 0)
        throw new EBoldOCLAbort(ErrorText("boeUndefinedOperation"), new object[] { N.Position, N.OperationName }, default(BoldOclExceptionKind));
      if (OperationCount > 1)
        throw new EBoldOCLAbort(ErrorText("boeOverloadNotSupportedForIterators"), new object[] { N.Position, N.OperationName }, default(BoldOclExceptionKind));
      N.Symbol = IOclOperations[0];
      IOclType[] FormalParameters = N.Symbol.FormalParameters;
      int FormalCount = FormalParameters != null ? FormalParameters.Length : 0;
      if (N.Args.Count() != FormalCount)
        throw new EBoldOCLAbort(ErrorText("boeWrongNumberOfArgs"), new object[] { N.Position, FormalCount, N.Args.Count() }, default(BoldOclExceptionKind));

      // Saves the caller's Resubscribe value and sets the field to true, so that the source
      // traversal below runs with it on.
      PushResubscribe(ref Resubscribe, ref SaveResubscribe);

      // Only the source, Args[0], is visited now. The body must wait until the loop variable has a
      // type.
      TraverseList(N.Args, 0, 0);

      CheckArgumentType(N.Args[0], N.Symbol.FormalParameters[0], true, false);

      N.IsConstant = N.Args[0].IsConstant;
      try
      {
        // The body arguments are visited with the caller's original Resubscribe value.
        Resubscribe = SaveResubscribe;
        if (N.LoopVar == null)
          N.LoopVar = new TBoldOclVariableBinding();
        // An unnamed loop variable gets a generated name so that it can be bound in the
        // Environment.
        if (string.IsNullOrEmpty(N.LoopVar.VariableName))
          N.LoopVar.VariableName = Environment.MakeGenSymName();
        // If the implicit collect syntax is used, the expression in the
        // collect is evaluated for the items of the list (because collect works
        // that way. However, the formal parameters of the collect-iterator
        // expect the type of the list itself.
        // Therefore the args must get coercions added here.
        AddListCoercionOnArgs(N);
        N.LoopVar.SetReferenceElement(null);

        // An untyped loop variable takes the element type of the list source. A non-list source
        // leaves no type to infer.
        if (N.LoopVar.OclType.IsSameType(TOclType.AnyType()))
        {
          if (N.Args[0].OclType.IsListType())
            N.LoopVar.OclType = N.Args[0].OclType.ElementType;
          else
            throw new EBoldOCLInternalError(ErrorText("boeUnKnownTypeOfLoopVar"), new object[] { N.Position, N.Args[0].OclType.Name() }, default(BoldOclExceptionKind));
        }
        Environment.pushBinding(N.LoopVar);
        try
        {
          // A range from 1 to Count-1 visits nothing when the iteration has only a source.
          TraverseList(N.Args, 1, N.Args.Count() - 1);
          // The loop var is on the top everything else in the stack
          for (int i = 1; i <= N.Args.Count() - 1; i++)
          {
            N.IsConstant = N.IsConstant && N.Args[i].IsConstant;
            CheckArgumentType(N.Args[i], N.Symbol.FormalParameters[i], true, false);
          }
        }
        finally
        {
          Environment.popBinding();
        }
        // Applies coercions flagged on the body arguments during the checks above, before the
        // result type is deduced.
        AddListCoercionOnArgs(N);
        DeduceBoldType(N);
      }
      catch (Exception)
      {
        // Any failure leaves the node marked non-constant before the exception propagates.
        N.IsConstant = false;
        throw;
      }
    }

    /// <summary>
    /// Copies the current value into OldReSubscribe and then sets the passed variable to true.
    /// Callers pass the Resubscribe field itself.
    /// </summary>
    public void PushResubscribe(ref bool ReSubscribe, ref bool OldReSubscribe)
    {
      OldReSubscribe = ReSubscribe;
      ReSubscribe = true;
    }

    // TBoldOclMember

    public override void VisitTBoldOclMember(TBoldOclMember N)
    {
      TBoldOclVariableReference VarRef;
      IClass Cls = null;
      IClassifier classifierType;
      IAssociationEnd Role;
      IFeature Feature;
      IOclType OclType;
      IOclType MemOclT;
      TBoldOclVariableBinding Band;

      // Member access is always visited with Resubscribe on. Traverse restores the caller's value
      // after a successful visit.
      Resubscribe = true;
      if (SymbolHelp.Model == null)
        throw new EBoldOCLAbort(ErrorText("boeExpressionNeedsContext"), new object[] { N.Position }, default(BoldOclExceptionKind));
      // A bare name with no source: if a variable with that name is bound, this node is replaced
      // by a reference to it. Otherwise the name is treated as a member of the implicit variable.
      if (N.MemberOf == null)
      {
        Band = Environment.Lookup(N.MemberName);
        if (Band == null)
        {
          VarRef = new TBoldOclVariableReference();
          VarRef.VariableBinding = Environment.CurrentImplicitVariable();
          VarRef.VariableName = VarRef.VariableBinding.VariableName;
          VarRef.OclType = VarRef.VariableBinding.OclType;
          VarRef.Position = N.Position;
          N.MemberOf = VarRef;
        }
        else
        {
          VarRef = new TBoldOclVariableReference();
          VarRef.VariableBinding = Band;
          VarRef.VariableName = N.MemberName;
          VarRef.Position = N.Position;
          VarRef.OclType = Band.OclType;
          if (VarRef.OclType.IsSameType(TOclType.AnyType()))
            throw new EBoldOCLInternalError(ErrorText("boeVariableNotAssigned"), new object[] { N.Position, VarRef.VariableName }, default(BoldOclExceptionKind));
          // The replacement is returned through PendingNode, and Traverse frees this member node.
          PendingNode = VarRef;
          return;
        }
      }
      else
        N.MemberOf = Traverse(N.MemberOf);
      OclType = N.MemberOf.OclType;
      // When the source is untyped, the name is first tried as an operation. Failing that, it must
      // name a class in the model, and the result is a collection of that class.
      if (OclType.IsSameType(TOclType.AnyType()))
      {
        // type resultion uses the meta model
        // explicit coercion is therefore needed
        if (!TestForOperation(N))
        {
          Cls = (IClass)SymbolHelp.Model.GetClassifierByName(N.MemberName);
          if (Cls == null)
            throw new EBoldOCLAbort(ErrorText("boeUnknownClass"), new object[] { N.Position, N.MemberName }, default(BoldOclExceptionKind));
          N.OclType = new TOclType((IClassifier)Cls.CollectionType);
          N.MemberType = null;
        }
      }
      else
      {
        // Members of a list source are looked up on the element type.
        if (OclType.IsListType())
          MemOclT = OclType.ElementType;
        else
          MemOclT = OclType;
        if (MemOclT.IsObjectType())
        {
          Cls = (IClass)MemOclT.UMLType;
          N.MemberMeta = Cls.EcoClass.AllStructuralFeatures.GetItemByName(N.MemberName);
          if (N.MemberMeta != null)
          {
            // An attribute or role with unbounded multiplicity, or an upper bound above 1, yields
            // a collection. An upper bound of 1 yields the plain type.
            if (N.MemberMeta.Multiplicity.IsUnbounded || N.MemberMeta.Multiplicity.Upper > 1)
              classifierType = N.MemberMeta.Type_.CollectionType;
            else
              classifierType = N.MemberMeta.Type_;
            N.MemberType = new TOclType(classifierType);
          }
          else
          {
            // Not a structural feature, so the name is tried as a dot-notation operation. If that
            // succeeds, TestForOperation has already queued the replacement node.
            N.MemberType = TOclType.AnyType();
            if (!TestForOperation(N))
              throw new EBoldOCLAbort(ErrorText("boeUnknownMember"), new object[] { N.Position, N.MemberName, MemOclT.Name() }, default(BoldOclExceptionKind));
          }
          // Only association ends can be qualified. The number of qualifier expressions must equal
          // the number of qualifiers on the role.
          if (N.Qualifier != null)
          {
            Feature = Cls.EcoClass.AllStructuralFeatures.GetItemByName(N.MemberName);
            if (Feature.FeatureType == FeatureType.AssociationEnd)
              Role = (IAssociationEnd)Feature;
            else
              throw new EBoldOCLAbort(ConstText("sOnlyRolesMayBeQualified"), new object[] { N.Position }, default(BoldOclExceptionKind));
            if (Role.Qualifiers.Count <= 0)
              throw new EBoldOCLAbort(ConstText("sRoleNotQualified"), new object[] { N.Position, Cls.Name, Role.Name }, default(BoldOclExceptionKind));
            if (N.Qualifier.Count() != Role.Qualifiers.Count)
              throw new EBoldOCLAbort(ErrorText("boeWrongNumberOfArgs"), new object[] { N.Position, Role.Qualifiers.Count, N.Qualifier.Count() }, default(BoldOclExceptionKind));

            // MemberType will be a list type always - so
            // we can use it when the multiplicity is many
            if (Role.Multiplicity.IsUnbounded || Role.Multiplicity.Upper > 0
              || (N.MemberOf != null && N.MemberOf.OclType.IsListType()))
              N.OclType = N.MemberType;
            else
              N.OclType = new TOclType(Role.OppositeEnd.Type_);
            // Qualifier expressions are visited only after the result type is set. Each one must
            // conform to its qualifier's declared type, and a mismatch raises.
            TraverseList(N.Qualifier, 0, N.Qualifier.Count() - 1);
            for (int i = 0; i <= Role.Qualifiers.Count - 1; i++)
            {
              CheckArgumentType(N.Qualifier[i], new TOclType(Role.Qualifiers[i].Type_), true, false);
            }
          }
          else if (!N.MemberType.IsListType() && OclType.IsListType())
            N.OclType = N.MemberType.CollectionType;
          else
            N.OclType = N.MemberType;
        }
        else if (MemOclT.IsPrimitiveType() || MemOclT.IsEnumType())
        {
          if (!TestForOperation(N))
            throw new EBoldOCLAbort(ErrorText("boeMemberofAttr"), new object[] { N.Position, MemOclT.Name(), N.MemberName }, default(BoldOclExceptionKind));
        }
        else if (MemOclT.IsSameType(TOclType.TypeType()) && !TestForOperation(N))
          throw new EBoldOCLAbort(ErrorText("boeMemberofType"), new object[] { N.Position, MemOclT.Name(), N.MemberName }, default(BoldOclExceptionKind));
      }
      // Member values come from object state, so member nodes are never constant.
      N.IsConstant = false;
    }

    // TBoldOclNumericLiteral

    public override void VisitTBoldOclNumericLiteral(TBoldOclNumericLiteral N)
    {
      N.OclType = SymbolHelp.RealType;
      N.IsConstant = true;
    }

    // TBoldOclOperation

    public override void VisitTBoldOclOperation(TBoldOclOperation N)
    {
      ArgumentConformanceStatus ArgOk;
      bool Relaxed, Exact, AllConform;
      bool ResubStatus;
      IOclType ArgsType1, ArgsType2;
      ArrayList Symbols;
      IOclOperation[] IOclOperations;
      IOclOperation BestChoice;
      TBoldOclVariableReference VarRef;

      // An operation without an explicit source takes the implicit variable as its first argument.
      if (N.Args.Count() > 0 && N.Args[0] == null)
      {
        VarRef = new TBoldOclVariableReference();
        VarRef.VariableBinding = Environment.CurrentImplicitVariable();
        VarRef.VariableName = VarRef.VariableBinding.VariableName;
        VarRef.OclType = VarRef.VariableBinding.OclType;
        VarRef.Position = N.Position;
        N.Args[0] = VarRef;
      }

      IOclOperations = FindSymbol(N.OperationName);
      if ((IOclOperations != null ? IOclOperations.Length : 0) == 0)
        throw new EBoldOCLAbort(ErrorText("boeUndefinedOperation"), new object[] { N.Position, N.OperationName }, default(BoldOclExceptionKind));

      // Keeps only the overloads whose parameter count equals the argument count.
      Symbols = new ArrayList();
      for (int i = 0; i <= IOclOperations.Length - 1; i++)
      {
        IOclType[] FormalParameters = IOclOperations[i].FormalParameters;
        if ((FormalParameters != null ? FormalParameters.Length : 0) == N.Args.Count())
          Symbols.Add(IOclOperations[i]);
      }
      if (Symbols.Count == 0)
        throw new EBoldOCLAbort(ErrorText("boeNoOverloadWithParameterCount"), new object[] { N.Position, N.OperationName, N.Args.Count() }, default(BoldOclExceptionKind));
      IOclOperations = new IOclOperation[Symbols.Count];
      Symbols.CopyTo(IOclOperations);
      N.IsConstant = true;
      try
      {
        // For if, or and and, only the first argument is visited with Resubscribe forced on. The
        // remaining arguments use the caller's value.
        if (BoldUtils.AnsiSameText(N.OperationName, "if") || BoldUtils.AnsiSameText(N.OperationName, "or") || BoldUtils.AnsiSameText(N.OperationName, "and"))
        {
          ResubStatus = Resubscribe;
          Resubscribe = true;
          TraverseList(N.Args, 0, 0);
          Resubscribe = ResubStatus;
          TraverseList(N.Args, 1, N.Args.Count() - 1);
        }
        else
          TraverseList(N.Args, 0, N.Args.Count() - 1);
        // With a single candidate, the checks below are forced, so a mismatch names the offending
        // argument instead of raising the general overload error.
        Relaxed = Symbols.Count == 1;

        // We use array for better performance (CheckArgumentType is a hot spot)
        IOclOperations = new IOclOperation[Symbols.Count];
        Symbols.CopyTo(IOclOperations);

        // Search for exact or CheckArgumentType conforming operations and store in Symbols
        Symbols = new ArrayList();
        BestChoice = null;
        for (int i = 0; i <= IOclOperations.Length - 1; i++)
        {
          AllConform = true;
          Exact = true;
          for (int a = 0; a <= N.Args.Count() - 1; a++)
          {
            // Only the first argument may match through implicit collect. Note that probing
            // candidates can set NeedsListCoercion on the arguments.
            ArgOk = CheckArgumentType(N.Args[a], IOclOperations[i].FormalParameters[a], Relaxed, a == 0);
            // Statuses that order below DoesntConform count as conforming.
            AllConform = AllConform && ArgOk < ArgumentConformanceStatus.DoesntConform;
            Exact = Exact && ArgOk == ArgumentConformanceStatus.PerfectMatch;
          }
          if (AllConform)
            Symbols.Add(IOclOperations[i]);
          // If several overloads match exactly, the last one found wins. Without an exact match,
          // the first conforming overload in symbol-table order is used.
          if (Exact)
            BestChoice = IOclOperations[i];
        }

        if (Symbols.Count == 0)
          throw new EBoldOCLAbort(ErrorText("boeNoOverloadWithTheseParameterTypes"), new object[] { N.Position, N.OperationName }, default(BoldOclExceptionKind));

        if (BestChoice != null)
          N.Symbol = BestChoice;
        else
          N.Symbol = (IOclOperation)Symbols[0];

        // A list source passed to an operation expecting a single value is rewritten as an
        // explicit Collect. The Collect replaces this node through PendingNode, so type deduction
        // here is skipped.
        if (N.Args[0].OclType.IsListType() && !N.Symbol.FormalParameters[0].IsListType())
        {
          // collect
          // first transform the syntax tree to not use collect-semantics
          // that implicitly add collect for all iterated expressions, but
          // present the semantics explicitly.
          WrapFirstArgInCollect(N);
          return;
        }

        // The operation is constant only if every argument is constant.
        for (int a = 0; a <= N.Args.Count() - 1; a++)
          N.IsConstant = N.IsConstant && N.Args[a].IsConstant;
        AddListCoercionOnArgs(N);
        DeduceBoldType(N);
        // arguments must have a common type
        if (N.Symbol.ArgsNeedCommonType)
        {
          ArgsType1 = N.Args[0].OclType;
          if (ArgsType1.IsListType())
            ArgsType1 = ArgsType1.ElementType;
          ArgsType2 = N.Args[1].OclType;
          if (ArgsType2.IsListType())
            ArgsType2 = ArgsType2.ElementType;
          if (!ArgsType2.ConformsTo(ArgsType1) && !ArgsType1.ConformsTo(ArgsType2))
            throw new EBoldOCLAbort(ConstText("sArgumentsDoNotConform"), new object[] { N.Position, N.Symbol.Name, ArgsType1.Name(), ArgsType2.Name() }, default(BoldOclExceptionKind));
        }
      }
      catch (Exception)
      {
        N.IsConstant = false;
        throw;
      }
    }

    // TBoldOclStrLiteral

    public override void VisitTBoldOclStrLiteral(TBoldOclStrLiteral N)
    {
      N.OclType = SymbolHelp.StringType;
      N.IsConstant = true;
    }

    /// <summary>
    /// May return null or an empty array for an unknown name. Callers treat both as zero symbols.
    /// </summary>
    public IOclOperation[] FindSymbol(string name)
    {
      return SymbolTable.GetSymbols(name);
    }

    // TBoldOclTypeNode

    public override void VisitTBoldOclTypeNode(TBoldOclTypeNode N)
    {
      TBoldOclVariableReference VarRef;
      TBoldOclNode MemberNode;
      TBoldOclVariableBinding VarBinding;
      IClassifier c = SymbolHelp.Model.GetClassifierByName(N.typeName);
      IOclType Ocl;
      // Read before the name is resolved, so an implicit variable must exist in the Environment.
      IOclType CurrentArg = Environment.CurrentImplicitVariable().OclType;
      // A name that is not a classifier is tried next as a bound variable, then as a structural
      // feature of the implicit variable's class (or its element class, for a list). Only if both
      // fail is it an unknown type.
      if (c == null)
      {
        VarBinding = Environment.Lookup(N.typeName);
        if (VarBinding != null)
        {
          VarRef = new TBoldOclVariableReference();
          VarRef.VariableBinding = VarBinding;
          VarRef.VariableName = N.typeName;
          VarRef.Position = N.Position;
          VarRef.OclType = VarBinding.OclType;
          if (VarRef.OclType.IsSameType(TOclType.AnyType()))
            throw new EBoldOCLInternalError(ErrorText("boeVariableNotAssigned"), new object[] { N.Position, VarRef.VariableName }, default(BoldOclExceptionKind));
          PendingNode = VarRef;
          return;
        }
        Ocl = null;
        if (CurrentArg.IsObjectType())
          Ocl = CurrentArg;
        if (CurrentArg.IsListType() && CurrentArg.ElementType.IsObjectType())
          Ocl = CurrentArg.ElementType;
        if (Ocl != null && ((IClass)Ocl.UMLType).EcoClass.AllStructuralFeatures.GetItemByName(N.typeName) != null)
        {
          MemberNode = new TBoldOclMember();
          (MemberNode as TBoldOclMember).MemberName = N.typeName;
          (MemberNode as TBoldOclMember).Position = N.Position;
          // The new member is resolved through Traverse, and the result becomes this node's
          // replacement.
          MemberNode = Traverse(MemberNode);
          PendingNode = MemberNode;
          return;
        }
        if (c == null)
          throw new EBoldOCLAbort(ErrorText("boeunknownType"), new object[] { N.Position, N.typeName }, default(BoldOclExceptionKind));
      }
      // A classifier name evaluates to a type value, which refers to that classifier.
      N.OclType = TOclType.TypeType();
      N.SetReferenceClassifier(c);
    }

    // TBoldOclVariableReference

    public override void VisitTBoldOclVariableReference(TBoldOclVariableReference N)
    {
      // References must resolve to a binding that already has a type. Generated loop variables are
      // bound during the iteration's body visit.
      N.VariableBinding = Environment.Lookup(N.VariableName);
      if (N.VariableBinding == null)
        throw new EBoldOCLInternalError(ErrorText("boeUnknownVariable"), new object[] { N.Position, N.VariableName }, default(BoldOclExceptionKind));
      N.OclType = N.VariableBinding.OclType;
      if (N.OclType.IsSameType(TOclType.AnyType()))
        throw new EBoldOCLAbort(ErrorText("boeVariableNotAssigned"), new object[] { N.Position, N.VariableName }, default(BoldOclExceptionKind));
    }

    // non-node actions

    public bool TestForOperation(TBoldOclMember N)
    {
      // Looks for a one-parameter operation that accepts MemberOf, allowing implicit collect but
      // not forcing. Among several, a candidate replaces the current best when its formal conforms
      // to the best's formal but not the reverse, so the most specific formal wins. Only
      // dot-notation operations are turned into an operation node.
      bool Result = false;
      TBoldOclOperation OpNode;
      // Check whether we have an operation that
      // will match this '.' notation
      IOclOperation[] Ops = FindSymbol(N.MemberName);

      IOclOperation BestOp = null;
      int OpCount = Ops != null ? Ops.Length : 0;
      for (int i = 0; i <= OpCount - 1; i++)
      {
        IOclType[] FormalParameters = Ops[i].FormalParameters;
        if ((FormalParameters != null ? FormalParameters.Length : 0) == 1 && CheckArgumentType(N.MemberOf, Ops[i].FormalParameters[0], false, true) != ArgumentConformanceStatus.DoesntConform)
        {
          if (BestOp == null)
            BestOp = Ops[i];
          else if (Ops[i].FormalParameters[0].ConformsTo(BestOp.FormalParameters[0])
            && !BestOp.FormalParameters[0].ConformsTo(Ops[i].FormalParameters[0]))
            BestOp = Ops[i];
        }
      }
      if (BestOp != null && BestOp.IsDotNotation)
      {
        if (N.Qualifier != null && N.Qualifier.Count() > 0)
          throw new EBoldOCLAbort(ConstText("sOperationsCannotHaveQualifiers"), new object[] { N.Position, N.MemberName }, default(BoldOclExceptionKind));

        OpNode = new TBoldOclOperation();
        OpNode.Symbol = BestOp;
        // The operation node inherits the current Resubscribe value, as Traverse would have given
        // it.
        OpNode.Resubscribe = Resubscribe;
        OpNode.OperationName = N.MemberName;
        OpNode.Args = new TBoldOclNodeList();
        // The source moves into the operation's arguments, and clearing MemberOf leaves the member
        // node no longer referencing it.
        OpNode.Args.Add(N.MemberOf);
        N.MemberOf = null;
        OpNode.Position = N.Position;
        try
        {
          // Visiting the operation may itself queue a replacement, for example an implicit
          // Collect.
          OpNode.AcceptVisitor(this);
        }
        finally
        {
          // This is to make sure that the parent is the same as the one passed in as
          // a parameter - parent retains ownership of the original node, so no need to
          // free it here.
          if (PendingNode == null)
            PendingNode = OpNode;
          else
            OpNode.Free();
        }
        // Returning true tells the caller that PendingNode now holds this member's replacement.
        Result = true;
      }
      return Result;
    }

    /// <summary>
    /// Visits one node and returns the node that should take its place. Callers must store the
    /// returned node, because the node passed in may have been freed.
    /// </summary>
    public TBoldOclNode Traverse(TBoldOclNode InNode)
    {
      TBoldOclNode N = InNode;
      TBoldOclLIstCoercion Coercion;
      // An existing list coercion is unwrapped so that the child is revisited and its coercion
      // need is decided again.
      if (N is TBoldOclLIstCoercion)
      {
        Coercion = N as TBoldOclLIstCoercion;
        N = Coercion.Child;
        N.NeedsListCoercion = false;
        Coercion.Child = null;
        Coercion.Free();
      }

      N.Resubscribe = Resubscribe;
      N.SetReferenceElement(null);
      bool SaveResubscribe = Resubscribe;
      try
      {
        N.AcceptVisitor(this);
        // Restored only after a normal return from the visit.
        Resubscribe = SaveResubscribe;
      }
      finally
      {
        if (PendingNode != null)
        {
          // PendingNode is a replacement for the node being traversed. In this case,
          // we free the original node, and return the new node.
          N.Free();
          N = PendingNode;
          PendingNode = null;
        }
      }
      return N;
    }

    /// <summary>
    /// Same as Traverse, but works on the inclusive range Start..Stop and replaces the list entries
    /// in place. When Stop is below Start, nothing is visited.
    /// </summary>
    public void TraverseList(TBoldOclNodeList List, int Start, int Stop)
    {
      TBoldOclLIstCoercion Coercion;
      bool SaveResubscribe;
      for (int i = Start; i <= Stop; i++)
      {
        if (List[i] is TBoldOclLIstCoercion)
        {
          Coercion = List[i] as TBoldOclLIstCoercion;
          List[i] = Coercion.Child;
          List[i].NeedsListCoercion = false;
          Coercion.Child = null;
          Coercion.Free();
        }
        List[i].Resubscribe = Resubscribe;
        List[i].SetReferenceElement(null);
        SaveResubscribe = Resubscribe;
        try
        {
          List[i].AcceptVisitor(this);
          Resubscribe = SaveResubscribe;
        }
        finally
        {
          if (PendingNode != null)
          {
            // PendingNode is a replacement for the node being traversed. In this case,
            // we free the original node, and store the new node.
            List[i].Free();
            List[i] = PendingNode;
            PendingNode = null;
          }
        }
      }
    }

    // Switches to an explicit collect by transforming the syntax tree.
    private void WrapFirstArgInCollect(TBoldOclOperation cOp)
    {
      TBoldOclOperation lambda = new TBoldOclOperation();
      TBoldOclIteration collect;
      TBoldOclNodeList nodeList;
      TBoldOclNode originalSource = cOp.Args[0];
      // Deleting index 0 repeatedly moves the remaining arguments into the lambda in their
      // original order, which leaves cOp without arguments.
      cOp.Args.Delete(0);
      string implicitCollectArgName = Environment.MakeGenSymName();

      // build the lambda-expression
      TBoldOclVariableReference argRef = new TBoldOclVariableReference();
      argRef.VariableName = implicitCollectArgName;
      argRef.Position = cOp.Position;
      lambda.OperationName = cOp.OperationName;
      lambda.Position = cOp.Position;
      lambda.Args = new TBoldOclNodeList();
      lambda.Args.Add(argRef);
      int remaining = cOp.Args.Count();
      for (int i = 0; i < remaining; i++)
      {
        lambda.Args.Add(cOp.Args[0]);
        cOp.Args.Delete(0);
      }

      // build the collect-expression
      collect = new TBoldOclIteration();
      collect.IteratorSpecifier = TBoldOCLIteratorSpecifier.OclCollect;
      collect.OperationName = "Collect";
      collect.Position = cOp.Position;
      collect.Args = new TBoldOclNodeList();
      collect.Args.Add(originalSource);
      collect.Args.Add(lambda);
      TBoldOclVariableBinding loopVar = new TBoldOclVariableBinding();
      loopVar.VariableName = implicitCollectArgName;
      collect.LoopVar = loopVar;

      // Resolve semantics of the introduced members/operation. This call will
      // set the PendingNode
      nodeList = new TBoldOclNodeList();
      nodeList.Add(collect);
      try
      {
        // Visiting the Collect types its source and loop variable before the lambda is resolved
        // with that variable bound.
        TraverseList(nodeList, 0, 0);
      }
      finally
      {
        // The visited Collect, or its own replacement, is detached from the temporary list before
        // the list is freed, so it survives as the pending replacement.
        PendingNode = nodeList[0];
        nodeList[0] = null;
        nodeList.Free();
      }
    }
  }
}
