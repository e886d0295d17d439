/*
 * Translates a type-checked OCL node tree into a tree of lightweight OLW nodes by visiting it.
 * Each Visit method sets currentNode, exposed as RootNode, to the OLW node it built, and a parent
 * visits each child and reads RootNode right afterwards to collect it. Variable bindings are
 * recorded in two parallel lists, so a reference can find the OLW binding made for an OCL binding;
 * bindings defined outside the expression are also gathered in ExternalVarBindings. Unsupported
 * constructs call SetFailure, and the outcome is read afterwards through Failed, FailureReason and
 * FailurePosition. The expression's result must be an object list.
 */
using System;
using System.Collections;
using System.Runtime.InteropServices;
using Elrevia.Delphi;
using Elrevia.Eco.Cache;
using Elrevia.Eco.Framework;
using Elrevia.Eco.ObjectRepresentation;
using Elrevia.Eco.UmlRt;
using Elrevia.Eco.DataRepresentation;

namespace Elrevia.Eco.Internal {
[TUnitName("Elrevia.Eco.Internal.BoldOclLightWeightNodeMaker")]
public class TBoldOLWNodeMaker : TBoldOclVisitor
{
    /// <summary>
    /// Once set it stays true, while failureOffset and failureMessage hold only the latest failure
    /// because each SetFailure overwrites them.
    /// </summary>
    internal bool hasFailed;
        internal int failureOffset;
        internal string failureMessage;
        /// <summary>
        /// The OLW node built by the most recent Visit call; every child visit overwrites it, so a
        /// parent must read it before visiting the next child.
        /// </summary>
        internal TBoldOLWNode currentNode;
        /// <summary>
        /// Parallel to variableBindings: the OLW binding at index i was built for the OCL binding
        /// at index i, which OLWBindingForVarBinding relies on.
        /// </summary>
        internal ArrayList olwBindings;
        internal ArrayList variableBindings;
        /// <summary>
        /// Bindings referenced in the expression but not bound inside it, collected by
        /// VisitTBoldOclVariableReference.
        /// </summary>
        internal ArrayList externalBindings;
        internal TBoldOclNode oclRootNode;
        internal TBoldOclEnvironment environment;
        internal TBoldOclSymbolHelp symbolHelp;
        internal ICache cache;
        internal IObjectRepresentationProvider objRepProvider;
	protected internal ArrayList OLWVarBindings { get { return olwBindings; } }
        
        protected internal ArrayList VarBindings { get { return variableBindings; } }

        /// <summary>
        /// Does not stop the walk, since the visiting code carries on after it; currentNode is left
        /// as it was.
        /// </summary>
        protected internal void SetFailure(int Position, [In] string Message)
        {
            hasFailed = true;
            failureMessage = Message;
            failureOffset = Position;
            oclRootNode = null;
        }

        public TBoldOLWNodeMaker(TBoldOclNode OclRootNode, TBoldOclEnvironment Env, TBoldOclSymbolHelp Help, ICache cache, IObjectRepresentationProvider objRepProv)
            : base()
        {
            olwBindings = new ArrayList();
            variableBindings = new ArrayList();
            oclRootNode = OclRootNode;
            externalBindings = new ArrayList();
            environment = Env;
            symbolHelp = Help;
            this.cache = cache;
            objRepProvider = objRepProv;
            // The whole expression must yield an object list; otherwise a failure is recorded at
            // position 0 before any node is visited.
            if (!OclRootNode.OclType.IsObjectListType()) SetFailure(0, Units.BoldUtils.Format(Elrevia.Delphi.Units.System.__n1ed976cf218efd4876055e6d(typeof(Elrevia.Eco.Internal.Units.BoldOclConst), "Elrevia.Eco.Internal.BoldOclConst:sResultMustBeObjectList"), new object[] { OclRootNode.OclType.Name() }));
        }

        public override void VisitTBoldOclNode(TBoldOclNode N)
        {
        }

        public override void VisitTBoldOclListCoercion(TBoldOclLIstCoercion N)
        {
            N.Child.AcceptVisitor(this);
            // The child is visited first so that RootNode holds its OLW node, which the coercion
            // then wraps.
            currentNode = new TBoldOLWListCoercion(N.Position, RootNode);
        }

        public override void VisitTBoldOclCollectionLiteral(TBoldOClCollectionLiteral N)
        {
            SetFailure(N.Position, Elrevia.Delphi.Units.System.__n1ed976cf218efd4876055e6d(typeof(Elrevia.Eco.Internal.Units.BoldOclConst), "Elrevia.Eco.Internal.BoldOclConst:sCollectionLiteralsNotSupported"));
        }

        public override void VisitTBoldOclOperation(TBoldOclOperation N)
        {
            // Only the exact TBoldOclOperation type is translated here; for subclasses this
            // override builds nothing and leaves currentNode unchanged.
            if (N.GetType().Equals(typeof(TBoldOclOperation)))
            {
                int i;
                int lastArg;
                TBoldOLWOperation Op;
                Op = new TBoldOLWOperation(N.Position, N.OperationName);
                lastArg = N.Args.Count() - 1;
                // Each argument is visited in order and its OLW node appended right away, before
                // the next argument overwrites RootNode.
                for (i = 0; i <= lastArg; i++)
                {
                    N.Args[i].AcceptVisitor(this);
                    Op.Args.Add(RootNode);
                }
                currentNode = Op;
                // For = and <>, a named enum literal on one side gets its integer value from the
                // enumeration type of the other side. Example: in x = #high, where x's enumeration
                // has a literal High with integer value 1, the literal's Intvalue becomes 1,
                // because the name match ignores case.
                if ((Elrevia.Delphi.Units.System.CompareStrings(N.OperationName, "=") == 0) || (Elrevia.Delphi.Units.System.CompareStrings(N.OperationName, "<>") == 0))
                {
                    int j;
                    string EnumName;
                    TBoldOLWEnumLiteral EnumLit;
                    Elrevia.Eco.Ocl.Support.IOclType Typ;
                    EnumName = "";
                    EnumLit = null;
                    Typ = null;
                    // When both sides are named literals neither branch applies, EnumLit stays
                    // null and no value is resolved; the cast is valid because
                    // VisitTBoldOclNamedEnumLiteral builds a TBoldOLWEnumLiteral.
                    if ((N.Args[0] is TBoldOclNamedEnumLiteral) && !(N.Args[1] is TBoldOclNamedEnumLiteral))
                    {
                        EnumName = ((TBoldOclNamedEnumLiteral)(N.Args[0])).Name;
                        Typ = N.Args[1].OclType;
                        EnumLit = ((TBoldOLWEnumLiteral)(Op.Args[0]));
                    }
                    if ((N.Args[1] is TBoldOclNamedEnumLiteral) && !(N.Args[0] is TBoldOclNamedEnumLiteral))
                    {
                        EnumName = ((TBoldOclNamedEnumLiteral)(N.Args[1])).Name;
                        Typ = N.Args[0].OclType;
                        EnumLit = ((TBoldOLWEnumLiteral)(Op.Args[1]));
                    }
                    // Comparing two Boolean operands with = or <> is recorded as a failure, and
                    // the translation continues.
                    if (N.Args[0].OclType.ConformsTo(symbolHelp.BooleanType) && N.Args[1].OclType.ConformsTo(symbolHelp.BooleanType)) SetFailure(N.Position, Elrevia.Delphi.Units.System.__n1ed976cf218efd4876055e6d(typeof(Elrevia.Eco.Internal.Units.BoldOclConst), "Elrevia.Eco.Internal.BoldOclConst:sBooleanOperatorRequired"));
                    if (EnumLit != null)
                    {
                        bool Found;
                        // The failure is recorded and the lookup is skipped; the cast below
                        // expects an enumeration type.
                        if (Typ.ConformsTo(symbolHelp.BooleanType)) { SetFailure(N.Position, Elrevia.Delphi.Units.System.__n1ed976cf218efd4876055e6d(typeof(Elrevia.Eco.Internal.Units.BoldOclConst), "Elrevia.Eco.Internal.BoldOclConst:sCannotCompareBooleanToLiteral")); return; }
                        IEnumerationLiteralCollection Literals;
                        // Typ is the other operand's type, and its UML type is read as an
                        // enumeration to list the literals.
                        Literals = ((IEnumerationType)(Typ.UMLType)).Literals;
                        Found = false;
                        int lastLiteral;
                        lastLiteral = Literals.Count - 1;
                        // A linear scan stops at the first literal whose name matches
                        // case-insensitively; when none matches, a failure naming the literal and
                        // the type is recorded.
                        for (j = 0; j <= lastLiteral; j++)
                        {
                            if (Units.BoldUtils.AnsiSameText(((IModelElement)Literals[j]).Name, EnumName))
                            {
                                EnumLit.Intvalue = Literals[j].EcoEnumerationLiteral.IntegerValue;
                                Found = true;
                                break;
                            }
                        }
                        if (!Found) SetFailure(N.Position, Units.BoldUtils.Format(Elrevia.Delphi.Units.System.__n1ed976cf218efd4876055e6d(typeof(Elrevia.Eco.Internal.Units.BoldOclConst), "Elrevia.Eco.Internal.BoldOclConst:sEnumNameNotValid"), new object[] { EnumName, Typ.Name() }));
                    }
                }
            }
        }

        public override void VisitTBoldOclIteration(TBoldOclIteration N)
        {
            int i;
            int lastArg;
            TBoldOLWIteration Op;
            // The loop variable is visited first so its binding is registered before the body,
            // whose references then resolve through OLWBindingForVarBinding rather than becoming
            // external. The cast holds because VisitTBoldOclVariableBinding sets a
            // TBoldOLWVariableBinding on both its paths.
            N.LoopVar.AcceptVisitor(this);
            Op = new TBoldOLWIteration(N.Position, N.OperationName, (TBoldOLWVariableBinding)RootNode);
            lastArg = N.Args.Count() - 1;
            for (i = 0; i <= lastArg; i++)
            {
                N.Args[i].AcceptVisitor(this);
                Op.Args.Add(RootNode);
            }
            currentNode = Op;
        }

        public override void VisitTBoldOclMember(TBoldOclMember N)
        {
            base.VisitTBoldOclMember(N);
            // The owning expression is visited first so that RootNode is the source node handed to
            // the member.
            N.MemberOf.AcceptVisitor(this);
            bool IsBool;
            TBoldOLWMember Member;
            IsBool = N.OclType.ConformsTo(symbolHelp.BooleanType);
            Member = new TBoldOLWMember(N.Position, N.MemberName, N.MemberMeta, RootNode, IsBool);
            // Only persistent attributes or persistent association ends are accepted; for other
            // members a failure is recorded but the member node is still built.
            if (!N.MemberMeta.EcoStructuralFeature.Persistent && !Units.BoldOclLightWeightNodeMaker.IsPersistentAssociationEnd(N.MemberMeta)) SetFailure(N.Position, Units.BoldUtils.Format(Elrevia.Delphi.Units.System.__n1ed976cf218efd4876055e6d(typeof(Elrevia.Eco.Internal.Units.BoldOclConst), "Elrevia.Eco.Internal.BoldOclConst:sPersistentMembersRequired"), new object[] { ((IModelElement)N.MemberMeta).Name }));
            // Qualifier expressions are visited after the member's source, and each is collected
            // right after its visit.
            if (N.Qualifier != null)
            {
                int i;
                int lastQualifier;
                lastQualifier = N.Qualifier.Count() - 1;
                for (i = 0; i <= lastQualifier; i++)
                {
                    N.Qualifier[i].AcceptVisitor(this);
                    Member.Qualifier.Add(RootNode);
                }
            }
            currentNode = Member;
        }

        public override void VisitTBoldOclLiteral(TBoldOclLiteral N)
        {
        }

        public override void VisitTBoldOclStrLiteral(TBoldOclStrLiteral N)
        {
            base.VisitTBoldOclStrLiteral(N);
            currentNode = new TBoldOLWStrLiteral(N.Position, N.StrValue);
        }

        public override void VisitTBoldOclNumericLiteral(TBoldOclNumericLiteral N)
        {
            // As with operations, only the exact numeric literal type builds a float node;
            // subclasses build nothing in this override.
            if (N.GetType().Equals(typeof(TBoldOclNumericLiteral)))
            {
                currentNode = new TBoldOLWFloatLiteral(N.Position, N.FloatValue);
            }
        }

        public override void VisitTBoldOclNamedEnumLiteral(TBoldOclNamedEnumLiteral N)
        {
            // The integer value is left unset here, because VisitTBoldOclOperation fills it from
            // the compared operand's enumeration.
            currentNode = new TBoldOLWEnumLiteral(N.Position);
        }

        public override void VisitTBoldOclTypedEnumLiteral(TBoldOclTypedEnumLiteral N)
        {
            // A typed literal already carries its enumeration literal, so its integer value is
            // copied directly.
            currentNode = new TBoldOLWEnumLiteral(N.Position);
            ((TBoldOLWEnumLiteral)(currentNode)).Intvalue = N.EnumValue.EcoEnumerationLiteral.IntegerValue;
        }

        public override void VisitTBoldOclDateLiteral(TBoldOclDateLiteral N)
        {
            currentNode = new TBoldOLWDateLiteral(N.Position, N.DateValue);
        }

        public override void VisitTBoldOclTimeLiteral(TBoldOclTimeLiteral N)
        {
            currentNode = new TBoldOLWTimeLiteral(N.Position, N.TimeValue);
        }

        public override void VisitTBoldOclIntLiteral(TBoldOclIntLiteral N)
        {
            currentNode = new TBoldOLWIntLiteral(N.Position, N.IntValue);
        }

        public override void VisitTBoldOclVariableBinding(TBoldOclVariableBinding N)
        {
            // Accepted when the variable has an element value or is object-typed. Otherwise a
            // binding with index -1 is still set as currentNode, so callers that cast RootNode
            // keep working, and a failure is recorded.
            if ((N.Element != null) || N.OclType.IsObjectType())
            {
                int Index;
                TBoldOLWVariableBinding O;
                Index = -1;
                // Index is the internal class index of the object type, or of the element type for
                // an object list, and it stays -1 for other types.
                if (N.OclType.IsObjectType())
                {
                    Index = ((IClass)(N.OclType.UMLType)).EcoClass.InternalIndex;
                }
                else if (N.OclType.IsObjectListType())
                {
                    Index = ((IClass)(N.OclType.ElementType.UMLType)).EcoClass.InternalIndex;
                }
                O = new TBoldOLWVariableBinding(N.Position, N.VariableName, Index);
                if (N.OclType.IsObjectType())
                {
                    ObjectId objId;
                    Elrevia.Eco.Cache.Locator loc;
                    // An object variable's external value is the string form of its storable id
                    // key; an element that is not an object, has no locator, or has a non-storable
                    // id gives "-1".
                    if ((N.Element != null) && N.Element.ContentType == ContentType.Object)
                    {
                        loc = objRepProvider.LocatorForIObject((IObject)N.Element);
                        if (loc != null)
                        {
                            objId = cache.GetIdByLocator(loc);
                        }
                        else
                        {
                            objId = null;
                        }
                    }
                    else
                    {
                        objId = null;
                    }
                    if (objId != null && objId.IsStorable)
                    {
                        O.ExternalVarvalue = TBoxedString.Box(((object)objId.Key).ToString());
                    }
                    else
                    {
                        O.ExternalVarvalue = TBoxedString.Box("-1");
                    }
                }
                else if (N.Element.ContentType == ContentType.Primitive)
                {
                    O.ExternalVarvalue = N.Element.AsObject;
                }
                // Both lists get exactly one entry here, keeping their indices aligned.
                VarBindings.Add(N);
                OLWVarBindings.Add(O);
                currentNode = O;
            }
            else
            {
                currentNode = new TBoldOLWVariableBinding(N.Position, N.VariableName, -1);
                SetFailure(N.Position, Units.BoldUtils.Format(Elrevia.Delphi.Units.System.__n1ed976cf218efd4876055e6d(typeof(Elrevia.Eco.Internal.Units.BoldOclConst), "Elrevia.Eco.Internal.BoldOclConst:sIllegalTypeForLoopVar"), new object[] { N.OclType.Name() }));
            }
        }

        public override void VisitTBoldOclVariableReference(TBoldOclVariableReference N)
        {
            TBoldOLWVariableBinding OLWBinding;
            // A binding visited earlier in this walk, such as an iteration's loop variable, is
            // reused. Otherwise it is visited now, which registers it in both binding lists so
            // that later references reuse it, and it is added once to ExternalVarBindings.
            OLWBinding = OLWBindingForVarBinding(N.VariableBinding);
            if (OLWBinding == null)
            {
                N.VariableBinding.AcceptVisitor(this);
                OLWBinding = (TBoldOLWVariableBinding)RootNode;
                ExternalVarBindings.Add(OLWBinding);
            }
            currentNode = new TBoldOLWVariableReference(N.Position, OLWBinding);
        }

        public override void VisitTBoldOclTypeNode(TBoldOclTypeNode N)
        {
            // Only class types are translated, identified by the class's internal index; other
            // classifiers record a failure and leave currentNode unchanged.
            if (N.ClassifierValue.ClassifierType == ClassifierType.Class)
            {
                currentNode = new TBoldOLWTypeNode(N.Position, N.typeName, ((IClass)(N.ClassifierValue)).EcoClass.InternalIndex);
            }
            else
            {
                SetFailure(N.Position, Units.BoldUtils.Format(Elrevia.Delphi.Units.System.__n1ed976cf218efd4876055e6d(typeof(Elrevia.Eco.Internal.Units.BoldOclConst), "Elrevia.Eco.Internal.BoldOclConst:sTypeNotSupportedOnOLW"), new object[] { N.typeName }));
            }
        }

        public TBoldOLWVariableBinding OLWBindingForVarBinding(TBoldOclVariableBinding VarBinding)
        {
            TBoldOLWVariableBinding result;
            int Index;
            // ArrayList.IndexOf compares the OCL bindings with Equals; -1 means no such binding
            // has been visited yet.
            Index = VarBindings.IndexOf(VarBinding);
            if (Index != -1)
            {
                result = OLWVarBindings[Index] as TBoldOLWVariableBinding;
            }
            else
            {
                result = null;
            }
            return result;
        }

        [System.ComponentModel.Browsable(false)]
        public TBoldOLWNode RootNode { get { return currentNode; } }
        
        [System.ComponentModel.Browsable(false)]
        public bool Failed { get { return hasFailed; } }

        [System.ComponentModel.Browsable(false)]
        public string FailureReason { get { return failureMessage; } }

        [System.ComponentModel.Browsable(false)]
        public int FailurePosition { get { return failureOffset; } }
        
        [System.ComponentModel.Browsable(false)]
        public ArrayList ExternalVarBindings { get { return externalBindings; } }
}
}
