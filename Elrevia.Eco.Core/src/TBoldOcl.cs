/*
 * Parses, type-checks and evaluates OCL expression strings against model elements, and turns
 * expressions into retrieve conditions. Each public analysis or evaluation call creates a child of
 * the shared global environment, pushes any external variables into it, and calls AnalyzeEntry.
 * AnalyzeEntry parses the text into an entry and runs a semantic visitor with a "self" binding
 * typed by the context. InternalEvaluate then runs an evaluator visitor over the analyzed tree,
 * while CreateRetrieveCondition passes it to BuildCondition instead. After each call, an entry
 * owned by the dictionary is released for reuse and any other entry is freed; the evaluatorReady
 * flag blocks evaluation when it is false.
 */
using Elrevia.Delphi;
using Elrevia.Eco.Cache;
using Elrevia.Eco.Framework;
using Elrevia.Eco.Internal.CoreGate;
using Elrevia.Eco.Internal.Units;
using Elrevia.Eco.ObjectRepresentation;
using Elrevia.Eco.ObjectRepresentation.Impl;
using Elrevia.Eco.Ocl.Support;
using Elrevia.Eco.Persistence;
using Elrevia.Eco.Services;
using Elrevia.Eco.Subscription;
using Elrevia.Eco.UmlRt;
using System;
using System.Collections;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Elrevia.Eco.Internal
{
	public partial class TBoldOcl : IOclService, IOclTypeFactory, IDefaultOclService, IOclTypeService
	{
		internal Hashtable entryTable;
		/// <summary>
		/// Holds the installed operations, and its Help object backs the service properties and is
		/// handed to every visitor.
		/// </summary>
		internal TBoldSymbolDictionary symbolDictionary;
		internal IEcoTypeSystem typeSystem;
		/// <summary>
		/// Created lazily by DefineVariable and used as the parent of every per-call environment,
		/// so global variables such as true, false and nil are visible to each expression.
		/// </summary>
		internal TBoldOclEnvironment globalEnvironment;
		/// <summary>
		/// Set to true before the symbol dictionary is built, then passed to it by reference so it
		/// can change the flag; InternalEvaluate and CreateRetrieveCondition throw while it is
		/// false.
		/// </summary>
		internal bool evaluatorReady;
		internal ICache cache;
		internal IObjectRepresentationProvider objectProvider;
		/// <summary>
		/// ThreadStatic fields start as null on every thread, so GetLexTable and GetYaccTable
		/// create one table per thread on first use.
		/// </summary>
		[ThreadStatic]
		internal static SSLexTable lexTable;
		[ThreadStatic]
		internal static SSYaccTable yaccTable;
		/// <summary>
		/// The Evaluate overloads pass null subscribers, so evaluating through them never registers
		/// any subscription.
		/// </summary>
		public IElement Evaluate(string expression)
		{
			return EvaluateAndSubscribe((IElement) null, expression, (ISubscriber) null, (ISubscriber) null);
		}
		public IElement Evaluate(string expression, IExternalVariableList vars)
		{
			return EvaluateAndSubscribe((IElement) null, vars, expression, (ISubscriber) null, (ISubscriber) null);
		}
		public IElement Evaluate(IElement root, string expression)
		{
			return EvaluateAndSubscribe(root, expression, (ISubscriber) null, (ISubscriber) null);
		}
		public IElement Evaluate(IElement root, string expression, IExternalVariableList vars)
		{
			return EvaluateAndSubscribe(root, vars, expression, (ISubscriber) null, (ISubscriber) null);
		}
		/// <summary>
		/// Every other EvaluateAndSubscribe overload ends here, filling the missing context or
		/// variable list with null.
		/// </summary>
		public IElement EvaluateAndSubscribe(IElement root, IClassifier Context, IExternalVariableList vars, string expression, ISubscriber reevaluateSubscriber, ISubscriber resubscribeSubscriber)
		{
			IElement result;
			// The text is compared as given and not trimmed, so "" takes this shortcut while " "
			// still goes to InternalEvaluate.
			if (Elrevia.Delphi.Units.System.CompareStrings(expression, "") == 0)
			{
				// For an empty expression the root itself is the result; with a non-null root,
				// only the reevaluate subscriber is attached to the root's value.
				if ((reevaluateSubscriber != null) && (root != null))
				{
					root.SubscribeToValue(reevaluateSubscriber);
				}
				result = root;
			}
			else
			{
				// Both subscribers travel together in a SubscriberPair to the evaluator visitor.
				result = InternalEvaluate(expression, root, Context, new SubscriberPair(reevaluateSubscriber, resubscribeSubscriber), vars);
			}
			return result;
		}
		public IElement EvaluateAndSubscribe(IElement root, string expression, ISubscriber reevaluateSubscriber, ISubscriber resubscribeSubscriber)
		{
			return EvaluateAndSubscribe(root, (IClassifier) null, (IExternalVariableList) null, expression, reevaluateSubscriber, resubscribeSubscriber);
		}
		public IElement EvaluateAndSubscribe(IElement root, IExternalVariableList vars, string expression, ISubscriber reevaluateSubscriber, ISubscriber resubscribeSubscriber)
		{
			return EvaluateAndSubscribe(root, (IClassifier) null, vars, expression, reevaluateSubscriber, resubscribeSubscriber);
		}
		public IElement EvaluateAndSubscribe(IElement root, IClassifier Context, string expression, ISubscriber reevaluateSubscriber, ISubscriber resubscribeSubscriber)
		{
			return EvaluateAndSubscribe(root, Context, (IExternalVariableList) null, expression, reevaluateSubscriber, resubscribeSubscriber);
		}
		/// <summary>
		/// Type-checks without evaluating: variables are pushed with ValueNeeded false, so only
		/// their names and types are bound. Blank or whitespace text returns Context unchanged. OCL
		/// errors give null unless ReRaise is true.
		/// </summary>
		public IClassifier ExpressionType([In] string Expression, IClassifier Context, bool ReRaise, [In] IExternalVariableList VariableList)
		{
			IClassifier result = null;
			TBoldOclEntry entry = null;
			if (Elrevia.Delphi.Units.System.CompareStrings(Expression.Trim(), "") == 0)
			{
				result = Context;
				return result;
			}
			TBoldOclEnvironment environment = new TBoldOclEnvironment(globalEnvironment);
			PushVariables(environment, VariableList, false);
			try
			{
				try
				{
					AnalyzeEntry(Expression, Context, false, ref entry, environment);
					// An analyzed expression whose OCL type has no UML type also yields null.
					if ((entry != null) && entry.Ocl.OclType.HasUmlType())
					{
						result = entry.Ocl.OclType.UMLType;
					}
				}
				catch (EBoldOCLAbort)
				{
					result = null;
					if (ReRaise)
					{
						throw;
					}
				}
				catch (EBoldOCLError)
				{
					result = null;
					if (ReRaise)
					{
						throw;
					}
				}
			}
			finally
			{
				// A dictionary-owned entry is only marked as free for another evaluation; an entry
				// that is not owned belongs to this call and is freed.
				if (entry != null)
				{
					if (entry.OwnedByDictionary)
					{
						entry.UsedByOtherEvaluation = false;
					}
					else
					{
						entry.Free();
						entry = null;
					}
				}
				environment.Free();
			}
			return result;
		}
		public IClassifier ExpressionType([In] string Expression, IClassifier Context, bool ReRaise)
		{
			return ExpressionType(Expression, Context, ReRaise, (IExternalVariableList) null);
		}
		public IStructuralFeature ExpressionModelInfo([In] string Expression, IClassifier Context, bool ReRaise)
		{
			return ExpressionModelInfo(Expression, Context, ReRaise, (IExternalVariableList) null);
		}
		/// <summary>
		/// Returns the structural feature only when the analyzed root node is a member access; any
		/// other expression, including blank text, gives null.
		/// </summary>
		public IStructuralFeature ExpressionModelInfo([In] string Expression, IClassifier Context, bool ReRaise, [In] IExternalVariableList VariableList)
		{
			IStructuralFeature result = null;
			TBoldOclEntry entry = null;
			if (Elrevia.Delphi.Units.System.CompareStrings(Expression.Trim(), "") == 0)
			{
				result = null;
				return result;
			}
			TBoldOclEnvironment environment = new TBoldOclEnvironment(globalEnvironment);
			PushVariables(environment, VariableList, false);
			try
			{
				try
				{
					AnalyzeEntry(Expression, Context, false, ref entry, environment);
					if ((entry != null) && (entry.Ocl is TBoldOclMember))
					{
						result = ((TBoldOclMember) entry.Ocl).MemberMeta;
					}
				}
				catch (EBoldOCLAbort)
				{
					result = null;
					if (ReRaise)
					{
						throw;
					}
				}
				catch (EBoldOCLError)
				{
					result = null;
					if (ReRaise)
					{
						throw;
					}
				}
			}
			finally
			{
				if (entry != null)
				{
					if (entry.OwnedByDictionary)
					{
						entry.UsedByOtherEvaluation = false;
					}
					else
					{
						entry.Free();
						entry = null;
					}
				}
				environment.Free();
			}
			return result;
		}
		public bool ExpressionIsReadOnly([In] string Expression, IClassifier Context, bool ReRaise)
		{
			return ExpressionIsReadOnly(Expression, Context, ReRaise, (IExternalVariableList) null);
		}
		/// <summary>
		/// Blank text is reported as writable (false), while an expression that fails analysis is
		/// reported as read-only (true) unless ReRaise rethrows the error.
		/// </summary>
		public bool ExpressionIsReadOnly([In] string Expression, IClassifier Context, bool ReRaise, [In] IExternalVariableList VariableList)
		{
			bool result = false;
			TBoldOclEnvironment environment;
			TBoldOclEntry entry = null;
			if (Elrevia.Delphi.Units.System.CompareStrings(Expression.Trim(), "") == 0)
			{
				result = false;
				return result;
			}
			environment = new TBoldOclEnvironment(globalEnvironment);
			PushVariables(environment, VariableList, false);
			try
			{
				try
				{
					AnalyzeEntry(Expression, Context, false, ref entry, environment);
					if (entry != null)
					{
						result = entry.Ocl.IsReadOnly;
					}
				}
				catch (EBoldOCLAbort)
				{
					result = true;
					if (ReRaise)
					{
						throw;
					}
				}
				catch (EBoldOCLError)
				{
					result = true;
					if (ReRaise)
					{
						throw;
					}
				}
			}
			finally
			{
				if (entry != null)
				{
					if (entry.OwnedByDictionary)
					{
						entry.UsedByOtherEvaluation = false;
					}
					else
					{
						entry.Free();
						entry = null;
					}
				}
				environment.Free();
			}
			return result;
		}
		/// <summary>
		/// Only wraps the root, this service and the text; this method does not evaluate anything.
		/// </summary>
		public IElement GetDerivedElement(IElement root, string expression)
		{
			return new DerivedElement(root, this, expression);
		}
		public IOclOperation[] InstalledOclOperations
		{
			get
			{
				return SymbolTable.GetOperations();
			}
		}
		/// <summary>
		/// Follows the same steps as InternalEvaluate, but the analyzed tree is turned into a
		/// condition instead of being evaluated. The context here comes only from root.UmlType.
		/// </summary>
		public AbstractCondition CreateRetrieveCondition(IElement root, IExternalVariableList vars, string expression)
		{
			if (!evaluatorReady)
			{
				throw new EBoldOclRunTimeError(Elrevia.Delphi.Units.System.LoadResourceString(typeof(BoldOclConst), "Elrevia.Eco.Internal.BoldOclConst:sEvaluatorUnfitForEvaluation"));
			}
			AbstractCondition result = null;
			TBoldOclEnvironment environment = null;
			TBoldOclEntry entry = null;
			IClassifier context;
			BoldOcl.BoldOclLog(expression);
			try
			{
				BoldOcl.LogCounter++;
				if (root != null)
				{
					context = root.UmlType;
				}
				else
				{
					context = null;
				}
				try
				{
					environment = new TBoldOclEnvironment(globalEnvironment);
					PushVariables(environment, vars, true);
					// The ExternalVariableSemanticsOnly flag is true exactly when no variable list
					// is given.
					AnalyzeEntry(expression, context, !(vars != null), ref entry, environment);
					// For a constant expression that has already been evaluated once, no condition
					// is built and null is returned.
					if (!((entry.Ocl.IsConstant && entry.EvaluatedOnce)))
					{
						entry.SelfVar.SetReferenceElement(root);
						result = BuildCondition(expression, root, entry, environment);
					}
				}
				catch (EBoldOCLAbort exception)
				{
					exception.OCL = expression;
					exception.FixError();
					throw;
				}
				catch (EBoldOCLError exception1)
				{
					exception1.OCL = expression;
					exception1.FixError();
					throw;
				}
				catch (Exception)
				{
					throw;
				}
			}
			finally
			{
				environment.Free();
				environment = null;
				if (entry != null)
				{
					if (entry.OwnedByDictionary)
					{
						// Drops the root and variable values bound during this call, so the shared
						// entry does not keep them after it is released.
						entry.ClearReferencedValues();
						entry.UsedByOtherEvaluation = false;
					}
					else
					{
						entry.Free();
						entry = null;
					}
				}
			}
			return result;
		}
		public IOclType TypeForClassifier(IClassifier classifier)
		{
			return new TOclType(classifier);
		}
		public IOclType TypeType
		{
			get
			{
				return TOclType.TypeType();
			}
		}
		public void InstallOperation(IOclOperation operation)
		{
			SymbolTable.Add(operation);
		}
		/// <summary>
		/// Parses the text and then runs the semantic pass. The pass is skipped when the entry was
		/// already analyzed and the new context conforms to the recorded one, or when the node is
		/// constant. For example, a tree analyzed for Person is reused for a subclass Employee, but
		/// a later null context triggers a new pass.
		/// </summary>
		internal TBoldOclNode AnalyzeEntry(string Expression, IClassifier Context, bool ExternalVariableSemanticsOnly, ref TBoldOclEntry Entry, TBoldOclEnvironment env)
		{
			try
			{
				ParseEntry(Expression, ExternalVariableSemanticsOnly, ref Entry, Context);
				if (Entry == null)
				{
					return null;
				}
				if ((!Entry.firstSemanticPass && (Context != null) && Context.EcoClassifier.ConformsTo(Entry.Context)) || ((Entry.Ocl != null) && Entry.Ocl.IsConstant))
				{
					return Entry.Ocl;
				}
				Entry.Context = Context;
				Entry.Model = typeSystem;
				// Records the environment size so that the self push and pop can be checked for
				// balance.
				int oldLength = env.Count;
				// The previous self binding is replaced by a fresh one typed by the current
				// context, or by the Any type when there is no context.
				Entry.SelfVar.Free();
				Entry.SelfVar = new TBoldOclVariableBinding();
				Entry.SelfVar.VariableName = "self";
				if (Entry.Context != null)
				{
					Entry.SelfVar.OclType = new TOclType(Entry.Context);
				}
				else
				{
					Entry.SelfVar.OclType = TOclType.AnyType();
				}
				env.pushBinding(Entry.SelfVar);
				TBoldOclSemanticsVisitor visitor = new TBoldOclSemanticsVisitor(SymbolTable.Help, SymbolTable, env);
				try
				{
					try
					{
						// Traverse returns the node to keep, which may differ from the node passed
						// in, so the entry stores the returned node.
						Entry.Ocl = visitor.Traverse(Entry.Ocl);
					}
					catch (EBoldOCLAbort exception)
					{
						exception.OCL = Entry.OclString;
						// Every failure path clears the recorded context before rethrowing.
						Entry.Context = null;
						throw;
					}
					catch (EBoldOCLError exception1)
					{
						exception1.OCL = Entry.OclString;
						Entry.Context = null;
						throw;
					}
					catch (Exception exception2)
					{
						Entry.Context = null;
						// Any non-OCL exception is wrapped as an EBoldOCLAbort with position -1
						// and the original message.
						throw new EBoldOCLAbort("%d: %s", new object[2]{(sbyte) -1, exception2.Message}, BoldOclExceptionKind.Default);
					}
				}
				finally
				{
					visitor.Free();
					visitor = null;
					env.popBinding();
					// After self is popped, the environment must be back at its starting size; any
					// difference raises an internal error with both counts.
					if (oldLength != env.Count)
					{
						throw new EBoldOCLInternalError(Elrevia.Delphi.Units.System.LoadResourceString(typeof(BoldOclError), "Elrevia.Eco.Internal.BoldOclError:boeEnvSizeError"), new object[3]{(byte) 0, oldLength, env.Count}, BoldOclExceptionKind.Default);
					}
				}
				// Clearing firstSemanticPass allows the reuse check above on later calls with a
				// conforming context.
				Entry.firstSemanticPass = false;
				return Entry.Ocl;
			}
			catch (EBoldOCLAbort exception)
			{
				// Errors, including those from parsing, are tagged with the full expression text
				// and passed through FixError before they are rethrown.
				exception.OCL = Expression;
				exception.FixError();
				throw;
			}
			catch (EBoldOCLError exception1)
			{
				exception1.OCL = Expression;
				exception1.FixError();
				throw;
			}
		}
		/// <summary>
		/// A node-maker visitor translates the analyzed tree into condition nodes, using the cache
		/// and the object provider. Translation failures surface as a runtime error carrying the
		/// failure position and reason.
		/// </summary>
		internal AbstractCondition BuildCondition([In] string Expression, IElement RootElement, TBoldOclEntry Entry, TBoldOclEnvironment env)
		{
			TBoldOLWNodeMaker nodeMaker = new TBoldOLWNodeMaker(Entry.Ocl, env, symbolDictionary.Help, cache, objectProvider);
			Entry.Ocl.AcceptVisitor(nodeMaker);
			if (nodeMaker.Failed)
			{
				throw new EBoldOclRunTimeError("%d:%s", new object[2]{nodeMaker.FailurePosition, nodeMaker.FailureReason}, BoldOclExceptionKind.Default);
			}
			// The condition is keyed by the class index of the result's element type; the cast to
			// IClass throws if that element type is not a class.
			TBoldOclCondition res = new TBoldOclCondition(((IClass) Entry.Ocl.OclType.ElementType.UMLType).EcoClass.InternalIndex);
			// External variable bindings collected by the node maker move into the condition's
			// environment, and the node maker's list is then cleared.
			for (int i = 0; i < nodeMaker.ExternalVarBindings.Count; i++)
			{
				res.Env.Add(nodeMaker.ExternalVarBindings[i] as TBoldOLWVariableBinding);
			}
			nodeMaker.ExternalVarBindings.Clear();
			res.OclExpr = Expression;
			res.RootNode = nodeMaker.RootNode;
			// Attaches the root element to the condition through the same cache and object
			// provider that the node maker used.
			res.AddToContext(RootElement, cache, objectProvider);
			return res;
		}
		/// <summary>
		/// Pushes one binding per external variable, in list order. Values are attached only when
		/// ValueNeeded is true. A variable without a static type stops the push with an
		/// EBoldOCLError that names the variable.
		/// </summary>
		internal void PushVariables(TBoldOclEnvironment boe, [In] IExternalVariableList VariableList, bool ValueNeeded)
		{
			if (VariableList != null)
			{
				for (int i = 0; i < VariableList.Count; i++)
				{
					TBoldOclVariableBinding binding = new TBoldOclVariableBinding();
					IExternalVariable extVariable = VariableList[i];
					binding.VariableName = extVariable.Name;
					if (ValueNeeded)
					{
						binding.SetReferenceElement(extVariable.Element);
					}
					IClassifier extVarType = extVariable.StaticUmlType;
					if (extVarType == null)
					{
						throw new EBoldOCLError(Elrevia.Delphi.Units.System.LoadResourceString(typeof(BoldOclConst), "Elrevia.Eco.Internal.BoldOclConst:sVariablelacksType"), new object[1]{extVariable.Name}, BoldOclExceptionKind.Default);
					}
					binding.OclType = new TOclType(extVarType);
					boe.pushBinding(binding);
				}
			}
		}
		/// <summary>
		/// These service properties read and write the symbol dictionary's Help object, so a change
		/// is seen by every visitor created afterwards.
		/// </summary>
		public IVariableFactoryService VariableFactory
		{
			get
			{
				return symbolDictionary.Help.VariableFactory;
			}
			set
			{
				symbolDictionary.Help.VariableFactory = value;
			}
		}
		public IExternalIdService ExternalIdService
		{
			get
			{
				return symbolDictionary.Help.ExternalIdService;
			}
			set
			{
				symbolDictionary.Help.ExternalIdService = value;
			}
		}
		public IExtentService ExtentService
		{
			get
			{
				return symbolDictionary.Help.ExtentService;
			}
			set
			{
				symbolDictionary.Help.ExtentService = value;
			}
		}
		public IVersionService VersionService
		{
			get
			{
				return symbolDictionary.Help.VersionService;
			}
			set
			{
				symbolDictionary.Help.VersionService = value;
			}
		}
		/// <summary>
		/// Cache and ObjectRepresentationProvider are read by BuildCondition when it creates node
		/// makers and attaches conditions.
		/// </summary>
		public ICache Cache
		{
			get
			{
				return cache;
			}
			set
			{
				cache = value;
			}
		}
		public IObjectRepresentationProvider ObjectRepresentationProvider
		{
			get
			{
				return objectProvider;
			}
			set
			{
				objectProvider = value;
			}
		}
		public IOclService OclService
		{
			get
			{
				return this;
			}
		}
		/// <summary>
		/// Lazy per-thread creation, because a ThreadStatic field initializer would run on only one
		/// thread.
		/// </summary>
		internal static SSLexTable GetLexTable()
		{
			if (lexTable == null)
			{
				lexTable = new BoldOclLexTable();
			}
			return lexTable;
		}
		internal static SSYaccTable GetYaccTable()
		{
			if (yaccTable == null)
			{
				yaccTable = new BoldOclYaccTable();
			}
			return yaccTable;
		}
		/// <summary>
		/// Order matters here. The ready flag is set before the symbol dictionary may clear it,
		/// symbols are installed before the Boolean and Integer types are read from Help, and the
		/// global variables are defined before the wrapped methods are installed.
		/// </summary>
		public TBoldOcl(IEcoTypeSystem Model)
		{
			typeSystem = Model;
			entryTable = new Hashtable();
			evaluatorReady = true;
			symbolDictionary = new TBoldSymbolDictionary(Model, this, ref evaluatorReady);
			TBoldDefaultOclSymbolFactory.InstallSymbols(this);
			IElement value = new PrimitiveConstantImpl((IDataType) symbolDictionary.Help.BooleanType.UMLType, TBoxedBoolean.Box(true));
			// OwnValue is true for the true, false and timeStampNow constants, so each binding
			// owns the value it holds.
			DefineVariable("true", value, symbolDictionary.Help.BooleanType.UMLType, true);
			IElement value1 = new PrimitiveConstantImpl((IDataType) symbolDictionary.Help.BooleanType.UMLType, TBoxedBoolean.Box(false));
			DefineVariable("false", value1, symbolDictionary.Help.BooleanType.UMLType, true);
			IElement value2 = new PrimitiveConstantImpl((IDataType) symbolDictionary.Help.IntegerType.UMLType, TBoxedInteger.Box(int.MaxValue));
			// timeStampNow is bound to the Integer constant int.MaxValue.
			DefineVariable("timeStampNow", value2, symbolDictionary.Help.IntegerType.UMLType, true);
			// nil has no value; its type comes from NullType, and it is bound as a reference.
			DefineVariable("nil", null, Model.PredefinedTypes.NullType, false);
			OclMethodWrapper.InstallMethods((IOclService) this, Model);
		}
		[Browsable(false)]
		public TBoldSymbolDictionary SymbolTable
		{
			get
			{
				return symbolDictionary;
			}
		}
		/// <summary>
		/// Redefining an existing name updates the binding in place instead of pushing a duplicate.
		/// The type is taken from VariableType if given, otherwise from the value's UmlType; when
		/// both are null, the earlier type stays.
		/// </summary>
		public void DefineVariable([In] string VariableName, IElement VarValue, IClassifier VariableType, bool OwnValue)
		{
			if (globalEnvironment == null)
			{
				globalEnvironment = new TBoldOclEnvironment(null);
			}
			TBoldOclVariableBinding binding = globalEnvironment.Lookup(VariableName);
			if (binding == null)
			{
				binding = new TBoldOclVariableBinding();
				binding.VariableName = VariableName;
				globalEnvironment.pushBinding(binding);
			}
			if (VariableType != null)
			{
				binding.OclType = new TOclType(VariableType);
			}
			else if (VarValue != null)
			{
				binding.OclType = new TOclType(VarValue.UmlType);
			}
			if (VarValue == null)
			{
				binding.SetReferenceElement(null);
			}
			else
			{
				if (OwnValue)
				{
					binding.SetOwnedElement(VarValue);
				}
				else
				{
					binding.SetReferenceElement(VarValue);
				}
			}
		}
		/// <summary>
		/// Evaluates the text against RootElement. The context is the explicit Context if given,
		/// otherwise it is derived from the root.
		/// </summary>
		public IElement InternalEvaluate(string Ocl, IElement RootElement, IClassifier Context, SubscriberPair SubscriberBlock, [In] IExternalVariableList VariableList)
		{
			if (!evaluatorReady)
			{
				throw new EBoldOclRunTimeError(Elrevia.Delphi.Units.System.LoadResourceString(typeof(BoldOclConst), "Elrevia.Eco.Internal.BoldOclConst:sEvaluatorUnfitForEvaluation"));
			}
			IElement result = null;
			TBoldOclEnvironment environment = null;
			TBoldOclEntry entry = null;
			IClassifier context;
			BoldOcl.BoldOclLog(Ocl);
			try
			{
				BoldOcl.LogCounter++;
				if (Context != null)
				{
					context = Context;
				}
				else if (RootElement != null)
				{
					// An empty object-list property takes its context from the declared type of
					// its structural feature rather than from the element's UmlType.
					if ((RootElement is IProperty) && (RootElement.ContentType == ContentType.ObjectList) && (((IObjectList) RootElement).Count == 0))
					{
						context = ((IProperty) RootElement).StructuralFeature.Type_;
					}
					else
					{
						context = RootElement.UmlType;
					}
				}
				else
				{
					context = null;
				}
				try
				{
					environment = new TBoldOclEnvironment(globalEnvironment);
					PushVariables(environment, VariableList, true);
					AnalyzeEntry(Ocl, context, !(VariableList != null), ref entry, environment);
					// A constant expression is evaluated only once; later calls skip the visitor
					// and read the stored result through GetResult.
					if (!((entry.Ocl.IsConstant && entry.EvaluatedOnce)))
					{
						// self is bound to the root only for this evaluation; the finally block
						// clears the values of shared entries afterwards.
						entry.SelfVar.SetReferenceElement(RootElement);
						TBoldOclEvaluatorVisitor evalVisitor = new TBoldOclEvaluatorVisitor(SubscriberBlock, SymbolTable.Help);
						try
						{
							entry.Ocl.AcceptVisitor(evalVisitor);
						}
						finally
						{
							evalVisitor.Free();
							evalVisitor = null;
						}
						entry.EvaluatedOnce = true;
					}
					result = entry.Ocl.GetResult();
				}
				catch (EBoldOCLAbort exception)
				{
					exception.OCL = Ocl;
					exception.FixError();
					throw;
				}
				catch (EBoldOCLError exception1)
				{
					exception1.OCL = Ocl;
					exception1.FixError();
					throw;
				}
				catch (Exception)
				{
					throw;
				}
			}
			finally
			{
				environment.Free();
				environment = null;
				if (entry != null)
				{
					if (entry.OwnedByDictionary)
					{
						entry.ClearReferencedValues();
						entry.UsedByOtherEvaluation = false;
					}
					else
					{
						entry.Free();
						entry = null;
					}
				}
			}
			return result;
		}
		/// <summary>
		/// Free and the class-reference helpers below all delegate to TObjectHelper, using this
		/// instance or the given handle.
		/// </summary>
		public void Free()
		{
			TObjectHelper.Free((object) this);
		}
		public class OclClassHandle : ClassReference {}
		[return: TAliasType(typeof(ClassReference))]
		public ClassReference ClassType()
		{
			return TObjectHelper.ClassType((object) this);
		}
		[TMethodAttribute(4u)]
		public static string ClassName(OclClassHandle Self)
		{
			return TObjectHelper.ClassName((ClassReference) Self);
		}
		[TMethodAttribute(4u)]
		public static bool ClassNameIs(OclClassHandle Self, [In] string Name)
		{
			return TObjectHelper.ClassNameIs((ClassReference) Self, Name);
		}
		[TMethodAttribute(4u)]
		[return: TAliasType(typeof(ClassReference))]
		public static ClassReference ClassParent(OclClassHandle Self)
		{
			return TObjectHelper.ClassParent((ClassReference) Self);
		}
		[TMethodAttribute(4u)]
		public static System.Type ClassInfo(OclClassHandle Self)
		{
			return TObjectHelper.ClassInfo((ClassReference) Self);
		}
		[TMethodAttribute(4u)]
		public static bool InheritsFrom(OclClassHandle Self, ClassReference AClass)
		{
			return TObjectHelper.InheritsFrom((ClassReference) Self, AClass);
		}
		[TMethodAttribute(4u)]
		public static System.Reflection.MemberInfo MethodAddress(OclClassHandle Self, [In] string AName)
		{
			return TObjectHelper.MethodAddress((ClassReference) Self, AName);
		}
		[TMethodAttribute(4u)]
		public static string MethodName(OclClassHandle Self, System.Reflection.MemberInfo ACode)
		{
			return TObjectHelper.MethodName((ClassReference) Self, ACode);
		}
		public object FieldAddress([In] string AName)
		{
			return TObjectHelper.FieldAddress((object) this, AName);
		}
		public void Dispatch(ref object Message)
		{
			TObjectHelper.Dispatch((object) this, ref Message);
		}
		/// <summary>
		/// Runs the BoldOcl class constructor before TBoldOcl is first used, so its static members
		/// such as the logging counter are set up by then.
		/// </summary>
		static TBoldOcl()
		{
			RuntimeHelpers.RunClassConstructor(typeof(BoldOcl).TypeHandle);
		}
	}
}
