/*
 * Evaluates a parsed OCL expression tree by visiting its nodes depth first, so that each node ends
 * up holding its value in Element, either owned (created through SymbolHelp) or referenced (an
 * existing model element). Operations and iterations evaluate their argument nodes first and then
 * pass them to the node's Symbol through a TBoldOclSymbolParameters record, which also carries the
 * current SubscriberBlock. As values are read, elements are subscribed to one of the two
 * subscribers in SubscriberBlock, chosen by each node's Resubscribe flag. SubscriberBlock is the
 * visitor's mutable shared state and is swapped while the conditions of if, and, or are evaluated.
 */
using Elrevia.Delphi;
using Elrevia.Eco.Internal.Units;
using Elrevia.Eco.Ocl.Support;
using Elrevia.Eco.Subscription;
using System;
using Elrevia.Eco.ObjectRepresentation;
using Elrevia.Eco.UmlRt;

namespace Elrevia.Eco.Internal
{
    /// <summary>
    /// Visitor whose Visit methods fill in node values and place subscriptions. Any Visit call may
    /// replace SubscriberBlock, so one instance is meant to walk one tree with one subscriber
    /// context.
    /// </summary>
    [TUnitName("Elrevia.Eco.Internal.BoldOclEvaluator")]
    public class TBoldOclEvaluatorVisitor : TBoldOclVisitor
    {
        /// <summary>
        /// The pair of subscribers attached to elements read during evaluation. Either slot may be
        /// null, and then no subscription of that kind is placed. Operations pass it on to symbols,
        /// and qualified lookups pass it on to GetByQualifierAndSubscribe.
        /// </summary>
        internal SubscriberPair SubscriberBlock;

        /// <summary>
        /// Factory for constants and variables (including temporary dummy values) and lookup of the
        /// built-in OCL types used for literals.
        /// </summary>
        internal TBoldOclSymbolHelp SymbolHelp;

        /// <summary>
        /// Stores the subscriber pair and the symbol helper; no node is visited until AcceptVisitor
        /// is called on a tree with this instance.
        /// </summary>
        public TBoldOclEvaluatorVisitor(SubscriberPair SubscriberBlock, TBoldOclSymbolHelp Help)
        {
            this.SubscriberBlock = SubscriberBlock;
            SymbolHelp = Help;
        }


        public override void VisitTBoldOclListCoercion(TBoldOclLIstCoercion N)
        {
            // The child must be evaluated first because its Element is what gets coerced; a null
            // child value gives a null result instead of a failed GetAsCollection call.
            N.Child.AcceptVisitor(this);
            if (N.Child.Element != null)
                N.SetReferenceElement((IElement)N.Child.Element.GetAsCollection());
            else
                N.SetReferenceElement(null);
        }

        // *****************************************
        // ************* TBoldOclOperation *********
        // *****************************************


        public override void VisitTBoldOclOperation(TBoldOclOperation N)
        {
            {
                // Holds the caller's subscriber block while an if condition is evaluated, so that
                // the branches run with the original block.
                SubscriberPair SavedSubscriberBlock;
                if (BoldUtils.AnsiSameText(N.OperationName, "if"))
                {
                    // For if, the condition is subscribed with the resubscribe subscriber in both
                    // slots, so that any change to it goes to ResubscribeSubscriber whatever the
                    // condition nodes' Resubscribe flags say. After that, only one branch is
                    // evaluated: a null condition counts as false and selects the else branch in
                    // Args[2].
                    SavedSubscriberBlock = SubscriberBlock;
                    SubscriberBlock = new SubscriberPair(
                        SubscriberBlock.ResubscribeSubscriber,
                        SubscriberBlock.ResubscribeSubscriber);
                    N.Args[0].AcceptVisitor(this);
                    // The block is restored before a branch is visited, so that the chosen branch
                    // subscribes with the caller's original pair.
                    SubscriberBlock = SavedSubscriberBlock;
                    if ((N.Args[0].Element != null) && TBoxedBoolean.UnBox(N.Args[0].Element.AsObject))
                        N.Args[1].AcceptVisitor(this);
                    else
                        N.Args[2].AcceptVisitor(this);

                }
                else if (BoldUtils.AnsiSameText(N.OperationName, "or"))
                {
                    // Short-circuit or: the right operand is visited only when the left one is
                    // null or false, so for true or X the subexpression X is not evaluated and
                    // gains no subscriptions.
                    SubscriberBlock = new SubscriberPair(SubscriberBlock.ResubscribeSubscriber, SubscriberBlock.ResubscribeSubscriber);
                    N.Args[0].AcceptVisitor(this);
                    if ((N.Args[0].Element == null) || (!TBoxedBoolean.UnBox(N.Args[0].Element.AsObject)))
                        N.Args[1].AcceptVisitor(this);

                }
                else if (BoldUtils.AnsiSameText(N.OperationName, "and"))
                {
                    // Short-circuit and: the right operand is visited only when the left one is
                    // non-null and true. A null left operand behaves like false here.
                    SubscriberBlock = new SubscriberPair(SubscriberBlock.ResubscribeSubscriber, SubscriberBlock.ResubscribeSubscriber);
                    N.Args[0].AcceptVisitor(this);
                    if ((N.Args[0].Element != null) && (TBoxedBoolean.UnBox(N.Args[0].Element.AsObject)))
                        N.Args[1].AcceptVisitor(this);

                }
                else
                {
                    // Any other operation evaluates all of its arguments in order, left to right,
                    // before the symbol runs.
                    for (int TempIdx = 0, TempCount = N.Args.Count() - 1; TempIdx <= TempCount; TempIdx++)
                        N.Args[TempIdx].AcceptVisitor(this);
                }
                // Runtime errors raised while a symbol is evaluated are tagged with this node's
                // position and then rethrown unchanged.
                try
                {
                    TBoldOclSymbolParameters SymbolParameters;
                    SymbolParameters = new TBoldOclSymbolParameters();
                    // Starts from a cleared parameter record, so no values are carried over from
                    // an earlier operation.
                    BoldOclClasses.BoldClearOclSymbolParameters(ref SymbolParameters);
                    try
                    {
                        // Iterates over the symbol's formal parameters, not over N.Args. A symbol
                        // with no FormalParameters array gives a count of 0 and the loop is
                        // skipped, though Evaluate is still called.
                        for (int TempIdx = 0, TempCount = (N.Symbol.FormalParameters != null ? N.Symbol.FormalParameters.Length : 0) - 1; TempIdx <= TempCount; TempIdx++)
                        {
                            TBoldOclNode Node = N.Args[TempIdx];
                            if (Node.OclType.IsSimpleType() && (Node.Element == null) && Node.OclType.HasUmlType() && !Node.OclType.UMLType.EcoClassifier.IsAbstract)
                            {
                                Node.SetOwnedElement(SymbolHelp.CreateNewSimpleVariable((ISimpleType)Node.OclType.UMLType));
                                Node.HastemporaryDummyValue = true;
                            }
                            SymbolParameters.Values[TempIdx] = N.Args[TempIdx];
                        }
                        // The operation node itself receives the result: the symbol writes into N,
                        // and the current subscriber block is passed on for any subscriptions the
                        // symbol places.
                        SymbolParameters.Result = N;
                        SymbolParameters.SubscriberBlock = SubscriberBlock;
                        N.Symbol.Evaluate(SymbolParameters);
                    }
                    finally
                    {
                        // Runs even when Evaluate throws. Every dummy value created above is
                        // detached again, and the flag is reset, so the next evaluation of the
                        // tree sees the real null argument.
                        for (int TempIdx = 0, TempCount = (N.Symbol.FormalParameters != null ? N.Symbol.FormalParameters.Length : 0) - 1; TempIdx <= TempCount; TempIdx++)
                        {
                            if (N.Args[TempIdx].HastemporaryDummyValue)
                            {
                                N.Args[TempIdx].SetReferenceElement(null);
                                N.Args[TempIdx].HastemporaryDummyValue = false;
                            }
                        }
                    }

                }
                catch (EBoldOclRunTimeError E)
                {
                    EBoldOclRunTimeError RunTimeError;
                    RunTimeError = E;
                    // fPosition is overwritten with this operation's position and ErrorFixed is
                    // set before the same exception object is rethrown with throw, which keeps its
                    // stack trace.
                    RunTimeError.fPosition = N.Position;
                    RunTimeError.ErrorFixed = true;
                    throw;
                }

                // The result is subscribed only if it is a referenced element, since
                // SubScribeToElem skips owned values.
                SubScribeToElem(N);
            }
        }

        // *****************************************
        // ************* TBoldOclIteration *********
        // *****************************************

        public override void VisitTBoldOclIteration(TBoldOclIteration N)
        {
            // One parameter record is reused for every loop pass; the two Values slots are
            // refilled before each Evaluate call.
            TBoldOclSymbolParameters SymbolParameters;
            SymbolParameters = new TBoldOclSymbolParameters();
            SymbolParameters.SubscriberBlock = SubscriberBlock;
            N.Args[0].AcceptVisitor(this);
            // Creates an empty variable. This is used to indicate that there has
            // been an assignment, even if no assignment occurs (due to the collection being empty)
            N.SetOwnedElement(SymbolHelp.CreateNewVariable(N.OclType));
            // Initial result per iterator. exists starts false and forAll starts true, so on an
            // empty source exists gives false and forAll gives true. isUnique starts true. The
            // collection-producing iterators keep deleted objects in their result list instead of
            // removing them.
            switch (N.IteratorSpecifier)
            {
                case TBoldOCLIteratorSpecifier.OclAny:
                case TBoldOCLIteratorSpecifier.OclCollect:
                case TBoldOCLIteratorSpecifier.OclOne:
                case TBoldOCLIteratorSpecifier.OclOrderDescending:
                case TBoldOCLIteratorSpecifier.OclOrderBy:
                    if (N.Element is IObjectList)
                    {
                        IObjectList ResultList;
                        ResultList = (IObjectList)N.Element;
                        ResultList.RemoveDeletedObjects = false;
                    }
                    break;
                case TBoldOCLIteratorSpecifier.OclExists:
                case TBoldOCLIteratorSpecifier.OclForAll:
                    N.Element.AsObject = N.IteratorSpecifier == TBoldOCLIteratorSpecifier.OclForAll;
                    break;
                case TBoldOCLIteratorSpecifier.OclUnique:
                    N.Element.AsObject = true;
                    break;
                default:
                    // An iterator kind not handled above aborts evaluation, with the node's
                    // position as the message argument.
                    throw new EBoldOCLAbort(Elrevia.Delphi.Units.System.__n1ed976cf218efd4876055e6d(typeof(BoldOclError), "Elrevia.Eco.Internal.BoldOclError:boeUnKnownIterator"), new object[] { N.Position }, default(BoldOclExceptionKind));

            }
            // A null source leaves the initial result from above as the value of the iteration.
            if (N.Args[0].Element == null)
                return;
            SymbolParameters.Values[0] = N.Args[1];
            SymbolParameters.Values[1] = N.LoopVar;
            // orderBy and orderDescending evaluate the body once per element into a temporary
            // collection, and then sort using both the source elements and the collected values.
            if (N.IteratorSpecifier == TBoldOCLIteratorSpecifier.OclOrderDescending || N.IteratorSpecifier == TBoldOCLIteratorSpecifier.OclOrderBy)
            {
                TBoldOclNode returnNode;
                returnNode = new TBoldOclNode();
                IElementCollection ReturnCollection;
                // orderdescending and orderby gather each pass into a separate untyped collection.
                // This temporary node is handed to BoldOclEvaluator.SortIteration together with the source
                // elements, and it is freed after the call.
                ReturnCollection = SymbolHelp.VariableFactory.CreateUntypedElementCollection(true);
                returnNode.SetOwnedElement(ReturnCollection);
                SymbolParameters.Result = returnNode;
                IElementCollection elements;
                elements = (IElementCollection)N.Args[0].Element;
                // The full index range 0..Count-1 is requested before the elements are read by
                // index. For an empty source this is EnsureRange(0, -1), and the loop does not
                // run.
                elements.EnsureRange(0, elements.Count - 1);
                for (int i = 0, TempCount1 = elements.Count - 1; i <= TempCount1; i++)
                {
                    // Each pass binds the loop variable to one source element, re-evaluates the
                    // body Args[1] under that binding, and lets the symbol append the body value
                    // to ReturnCollection.
                    N.LoopVar.SetReferenceElement(elements[i]);
                    N.Args[1].AcceptVisitor(this);
                    SymbolParameters.Values[0] = N.Args[1];
                    SymbolParameters.Values[1] = N.LoopVar;
                    N.Symbol.Evaluate(SymbolParameters);
                }
                BoldOclEvaluator.SortIteration(N, elements, returnNode, N.IteratorSpecifier);
                // The temporary node is freed once sorting has produced N's result.
                returnNode.Free();
            }
            else
            {
                // Other iterators have the symbol fold each pass straight into N's owned result,
                // such as setting the boolean or adding to the list.
                SymbolParameters.Result = N;
                IElementCollection elements;
                elements = (IElementCollection)N.Args[0].Element;
                elements.EnsureRange(0, elements.Count - 1);
                for (int i = 0, TempCount1 = elements.Count - 1; i <= TempCount1; i++)
                {
                    // The loop variable's type is reset to AnyType on every pass, and its
                    // reference is cleared after the pass. After the loop it is therefore left
                    // unbound.
                    N.LoopVar.OclType = TOclType.AnyType();
                    N.LoopVar.SetReferenceElement(elements[i]);
                    N.Args[1].AcceptVisitor(this);
                    SymbolParameters.Values[0] = N.Args[1];
                    SymbolParameters.Values[1] = N.LoopVar;
                    N.Symbol.Evaluate(SymbolParameters);
                    N.LoopVar.SetReferenceElement(null);
                }
            }
        }

        // ***************************************
        // ************* TBoldOclMember *********
        // ***************************************

        public override void VisitTBoldOclMember(TBoldOclMember N)
        {
            // State carries the member node, the source list and the current loop object into the
            // static Collect helpers by ref.
            MemberEvaluationState State = default;

            State.OclMember = N;
            // The source expression is evaluated first; a null source makes the member access
            // itself null without an error.
            State.OclMember.MemberOf.AcceptVisitor(this);
            if (State.OclMember.MemberOf.Element == null)
            {
                State.OclMember.SetReferenceElement(null);
            }
            else
            {
                switch (State.OclMember.MemberOf.Element.UmlType.ClassifierType)
                {
                    case ClassifierType.Class:
                        {
                            IObject SourceObject;
                            SourceObject = null;
                            // For a class-typed source, only an object element is accepted; any
                            // other content type throws with the type name.
                            if (State.OclMember.MemberOf.Element.ContentType == ContentType.Object)
                                SourceObject = ((IObject)State.OclMember.MemberOf.Element);
                            else if (State.OclMember.MemberOf.Element != null)
                                throw new EcoException(Elrevia.Delphi.Units.System.__n1ed976cf218efd4876055e6d(typeof(BoldOclConst), "Elrevia.Eco.Internal.BoldOclConst:sUnknownTypeOfMemberOf"), new object[] { State.OclMember.MemberOf.Element.UmlType.Name }, default(ExceptionOptions));
                            // The member is read only from a non-null object with a positive
                            // Count. Otherwise the result falls to the checks below and ends up
                            // null.
                            if (SourceObject != null && ((SourceObject.Count > 0)))
                            {
                                if (State.OclMember.Qualifier != null)
                                {
                                    // Qualifier expressions are evaluated before the lookup,
                                    // because GetQualifiedObject reads their Element values.
                                    for (int TempIdx = 0, TempCount = State.OclMember.Qualifier.Count() - 1; TempIdx <= TempCount; TempIdx++)
                                        State.OclMember.Qualifier[TempIdx].AcceptVisitor(this);
                                    State.OclMember.SetReferenceElement(GetQualifiedObject(this, ref State, SourceObject));
                                }
                                else
                                    State.OclMember.SetReferenceElement(SourceObject.Properties[State.OclMember.MemberMeta]);
                            }
                            else if (State.OclMember.MemberOf.Element.UmlType.ClassifierType == ClassifierType.Tuple)
                                State.OclMember.SetOwnedElement(SymbolHelp.CreateNewVariable(State.OclMember.OclType));
                            else
                                State.OclMember.SetReferenceElement(null);
                            break;
                        }
                    default:
                        {
                            // Any non-class source has to be a list. The member is then gathered
                            // from every object in the list into one owned collection, and the
                            // kind of member chooses the helper.
                            if (State.OclMember.MemberOf.OclType.IsListType())
                            {
                                State.OldObjectList = (IObjectList)State.OclMember.MemberOf.Element;
                                State.OldObjectList.EnsureRange(0, State.OldObjectList.Count - 1);
                                if (State.OclMember.MemberType.IsPrimitiveType())
                                    State.OclMember.SetOwnedElement(CollectPrimitiveValues(ref State, this));
                                else if (State.OclMember.MemberType.IsObjectType())
                                    State.OclMember.SetOwnedElement(CollectObjectValues(this, ref State));
                                else if (State.OclMember.MemberType.IsListType())
                                    State.OclMember.SetOwnedElement(CollectListValues(this, ref State));
                                else
                                    throw new EcoException(Elrevia.Delphi.Units.System.__n1ed976cf218efd4876055e6d(typeof(BoldOclConst), "Elrevia.Eco.Internal.BoldOclConst:sUnknownTypeOfMember"), new object[] { State.OclMember.MemberType.GetType().Name }, default(ExceptionOptions));

                            }
                            else
                                throw new EcoException(Elrevia.Delphi.Units.System.__n1ed976cf218efd4876055e6d(typeof(BoldOclConst), "Elrevia.Eco.Internal.BoldOclConst:sUnknownTypeOfMember"), new object[] { State.OclMember.MemberOf.Element.UmlType.Name }, default(ExceptionOptions));
                            break;
                        }
                }

                // Subscribes the member's value when it is a referenced property. Owned collected
                // results are skipped here, because the Collect helpers have already subscribed to
                // each property they read.
                SubScribeToElem(State.OclMember);
            }
        }

        // *************************************
        // ************* LEAFS *****************
        // *************************************


        public override void VisitTBoldOclVariableReference(TBoldOclVariableReference N)
        {
            {
                IElement Element;
                // A variable reference shares its binding's element instead of copying it, and
                // subscribes to it with the node's own Resubscribe flag.
                Element = N.VariableBinding.Element;
                N.SetReferenceElement(Element);
                if (Element != null)
                    SubscribeToIElement(Element, N.Resubscribe);
            }
        }

        /// <summary>
        /// Named enum literals are left unchanged; this visitor assigns no element to them.
        /// </summary>
        public override void VisitTBoldOclNamedEnumLiteral(TBoldOclNamedEnumLiteral N)
        {
        }

        public override void VisitTBoldOclTypedEnumLiteral(TBoldOclTypedEnumLiteral N)
        {
            // A new constant holding the model enumeration value is created on every visit and is
            // attached by reference, not owned.
            N.SetReferenceElement(SymbolHelp.CreateNewConstant(SymbolHelp.GetOclTypeFor(N.EnumType), N.EnumValue.EcoEnumerationLiteral.EnumValue));
        }


        public override void VisitTBoldOclStrLiteral(TBoldOclStrLiteral N)
        {
            {
                // Literal constants are created once, on the first visit, and are owned by the
                // node; later evaluations of the same tree reuse them.
                if (N.Element == null)
                    N.SetOwnedElement(SymbolHelp.CreateNewConstant(SymbolHelp.StringType, TBoxedString.Box(N.StrValue)));

            }
        }

        public override void VisitTBoldOclNumericLiteral(TBoldOclNumericLiteral N)
        {
            {
                // Numeric literals are typed as Real and built from FloatValue.
                if (N.Element == null)
                    N.SetOwnedElement(SymbolHelp.CreateNewConstant(SymbolHelp.RealType, N.FloatValue));

            }
        }

        public override void VisitTBoldOclDateLiteral(TBoldOclDateLiteral N)
        {
            {
                if (N.Element == null)
                    N.SetOwnedElement(SymbolHelp.CreateNewConstant(SymbolHelp.DateTimeType, N.DateValue));

            }
        }

        public override void VisitTBoldOclTimeLiteral(TBoldOclTimeLiteral N)
        {
            {
                if (N.Element == null)
                    N.SetOwnedElement(SymbolHelp.CreateNewConstant(SymbolHelp.TimeSpanType, N.TimeValue));

            }
        }

        public override void VisitTBoldOclIntLiteral(TBoldOclIntLiteral N)
        {
            {
                if (N.Element == null)
                    N.SetOwnedElement(SymbolHelp.CreateNewConstant(SymbolHelp.IntegerType, N.IntValue));

            }
        }


        public override void VisitTBoldOclCollectionLiteral(TBoldOClCollectionLiteral N)
        {
            int i;
            IElementCollection Elements;
            // The result collection is created once and owned by the node, then emptied on every
            // visit so that values from an earlier evaluation are not kept.
            if (!N.OwnsValue)
                N.SetOwnedElement(SymbolHelp.CreateNewVariable(N.OclType));
            Elements = (IElementCollection)N.Element;
            Elements.Clear();
            if (N.IsRange)
            {
                N.RangeStart.AcceptVisitor(this);
                N.RangeStop.AcceptVisitor(this);
                // Both range bounds must evaluate to values; a null bound raises a runtime error
                // at that bound's own position.
                if(N.RangeStart.Element == null)
                    throw new EBoldOclRunTimeError(Elrevia.Delphi.Units.System.__n1ed976cf218efd4876055e6d(typeof(BoldOclError), "Elrevia.Eco.Internal.BoldOclError:boertRangeNotAssigned"), new object[] { N.RangeStart.Position }, default(BoldOclExceptionKind));
                if(N.RangeStop.Element == null)
                    throw new EBoldOclRunTimeError(Elrevia.Delphi.Units.System.__n1ed976cf218efd4876055e6d(typeof(BoldOclError), "Elrevia.Eco.Internal.BoldOclError:boertRangeNotAssigned"), new object[] { N.RangeStop.Position }, default(BoldOclExceptionKind));
                int rangeStart;
                rangeStart = TBoxedInteger.UnBox(N.RangeStart.Element.AsObject);
                int rangeStop;
                rangeStop = TBoxedInteger.UnBox(N.RangeStop.Element.AsObject);
                // The range is inclusive. For example, 1..3 adds constants 1, 2, 3, and a start
                // greater than the stop, as in 5..2, leaves the collection empty.
                for (i = rangeStart; i <= rangeStop; i++)
                    Elements.Add(SymbolHelp.CreateNewConstant(SymbolHelp.IntegerType, i));
            }
            else
            {
                // Each listed element is evaluated in order and its element is added as it stands,
                // which may be null.
                for (int TempIdx = 0, TempCount = N.Elements.Count() - 1; TempIdx <= TempCount; TempIdx++)
                {
                    N.Elements[TempIdx].AcceptVisitor(this);
                    Elements.Add(N.Elements[TempIdx].Element);
                }
            }
        }

        /// <summary>
        /// Subscribes to a node's value only if it is a real value element: type nodes, null values
        /// and values the node owns are skipped.
        /// </summary>
        public void SubScribeToElem(TBoldOclNode N)
        {
            if ((!N.IsTypeNode) &&
                (N.Element != null) &&
                (!N.OwnsValue))
            {
                SubscribeToIElement(N.Element, N.Resubscribe);
            }
        }

        /// <summary>
        /// Resubscribe true uses ResubscribeSubscriber and false uses ValueChangeSubscriber. A null
        /// element or a null subscriber in the chosen slot means nothing is subscribed.
        /// </summary>
        public void SubscribeToIElement(IElement Element, bool Resubscribe)
        {
            if (Element != null)
            {
                if (Resubscribe)
                {
                    if (SubscriberBlock.ResubscribeSubscriber != null)
                        Element.SubscribeToValue(SubscriberBlock.ResubscribeSubscriber);
                }
                else if (SubscriberBlock.ValueChangeSubscriber != null)
                    Element.SubscribeToValue(SubscriberBlock.ValueChangeSubscriber);
            }
        }

        /// <summary>
        /// Expects the qualifier nodes to have been visited already. Their elements are taken in
        /// order as the key, the property itself is always subscribed for resubscription, and the
        /// property, cast to IQualifiedAccess, returns the matching object while subscribing
        /// through the whole block.
        /// </summary>
        private static IObject GetQualifiedObject(TBoldOclEvaluatorVisitor Visitor, ref MemberEvaluationState State, IObject SourceObject)
        {
            IElement[] QualifierValues;
            IElement Property;
            QualifierValues = new IElement[State.OclMember.Qualifier.Count()];
            for (int i = 0, TempCount = State.OclMember.Qualifier.Count() - 1; i <= TempCount; i++)
                QualifierValues[i] = State.OclMember.Qualifier[i].Element;
            Property = SourceObject.Properties[State.OclMember.MemberMeta];
            Visitor.SubscribeToIElement(Property, true);
            return ((IQualifiedAccess)Property).GetByQualifierAndSubscribe(QualifierValues, Visitor.SubscriberBlock);
        }

        private static IElementCollection CollectPrimitiveValues(ref MemberEvaluationState State, TBoldOclEvaluatorVisitor Visitor)
        {
            IElementCollection Result;
            IProperty Property;
            // Builds a collection of the member's type holding each source object's property
            // element, in list order, one entry per object. Each added property is subscribed
            // using the member node's Resubscribe flag.
            Result = (IElementCollection)Visitor.SymbolHelp.CreateNewVariable(State.OclMember.OclType);
            for (int i = 0, TempCount = State.OldObjectList.Count - 1; i <= TempCount; i++)
            {
                State.LoopObject = State.OldObjectList[i];
                Property = State.LoopObject.Properties[State.OclMember.MemberMeta];
                Result.Add(Property);
                Visitor.SubscribeToIElement(Property, State.OclMember.Resubscribe);
            }
            return Result;
        }

        private static IElementCollection CollectListValues(TBoldOclEvaluatorVisitor Visitor, ref MemberEvaluationState State)
        {
            IElementCollection Result;
            // Related objects are fetched for the whole list at once, and only when the list is
            // non-empty.
            if (State.OldObjectList.Count > 0)
                State.OldObjectList.EnsureRelatedObjects(State.OclMember.MemberName);
            // We have to do this check because of the sometimes strange behaviour of
            // EnsureRelated... (see EnsureRelated.. for more info)
            Result = (IElementCollection)Visitor.SymbolHelp.CreateNewVariable(State.OclMember.OclType);
            IElementCollection ResultObjectList;
            // Qualifiers are evaluated once before the loop, so every object in the list is looked
            // up with the same key.
            if (State.OclMember.Qualifier != null)
            {
                for (int TempIdx = 0, TempCount = State.OclMember.Qualifier.Count() - 1; TempIdx <= TempCount; TempIdx++)
                    State.OclMember.Qualifier[TempIdx].AcceptVisitor(Visitor);
            }
            for (int TempIdx = 0, TempCount = State.OldObjectList.Count - 1; TempIdx <= TempCount; TempIdx++)
            {
                State.LoopObject = State.OldObjectList[TempIdx];
                // With a qualifier, each source object adds the single object found by that key.
                // Without one, each object's related list is subscribed and flattened into the
                // result, so 2 objects with 3 related objects each give 6 elements.
                if (State.OclMember.Qualifier != null)
                    Result.Add(GetQualifiedObject(Visitor, ref State, State.LoopObject));
                else
                {
                    ResultObjectList = (IElementCollection)State.LoopObject.Properties[State.OclMember.MemberMeta];
                    Visitor.SubscribeToIElement(ResultObjectList, State.OclMember.Resubscribe);
                    for (int j = 0, TempCount1 = ResultObjectList.Count - 1; j <= TempCount1; j++)
                        Result.Add(ResultObjectList[j]);
                }
            }
            return Result;
        }

        private static IElementCollection CollectObjectValues(TBoldOclEvaluatorVisitor Visitor, ref MemberEvaluationState State)
        {
            IElementCollection Result;
            IObject RelatedObject;
            // Related objects are fetched for the whole list at once, and only when the list is
            // non-empty.
            if (State.OldObjectList.Count > 0)
                State.OldObjectList.EnsureRelatedObjects(State.OclMember.MemberName);
            // We have to do this check because of the sometimes strange behaviour of
            // EnsureRelated... (see EnsureRelated.. for more info)
            Result = (IElementCollection)Visitor.SymbolHelp.CreateNewVariable(State.OclMember.OclType);
            // Every single link is subscribed, but only links with a positive Count are added. For
            // 3 source objects with one unset link, the result therefore holds 2 objects.
            for (int i = 0, TempCount = State.OldObjectList.Count - 1; i <= TempCount; i++)
            {
                State.LoopObject = State.OldObjectList[i];
                RelatedObject = (IObject)State.LoopObject.Properties[State.OclMember.MemberMeta];
                Visitor.SubscribeToIElement(RelatedObject, State.OclMember.Resubscribe);
                if ((RelatedObject.Count > 0))
                    Result.Add(RelatedObject);
            }
            return Result;
        }
    }
}
