/*
 * Implements OCL operations for instance lists, type tests and casts, object constraints and
 * number and date formatting, each as an OclOperationBase subclass. Each class's Init registers
 * one operation name with its argument types and either a fixed result type or a result-type
 * deduction method. Evaluate reads the arguments from Params.Values and writes the answer into
 * Params.Result, either as a reference to an existing element or as a newly owned one. The
 * constraints operation walks an object's class and supertypes, wraps each constraint in a
 * ConstraintCheckElement, and returns them in ElementCollectionConst, a read-only collection fixed
 * at construction. Every static constructor first forces the class constructor of
 * BoldOclSymbolImplementations or BoldOclConstraintOperations to run.
 */
using System;
using System.Collections;
using System.Runtime.CompilerServices;
using System.ComponentModel;
using Elrevia.Delphi;
using Elrevia.Eco.Ocl.Support;
using Elrevia.Eco.UmlRt;
using Elrevia.Eco;
using Elrevia.Eco.ObjectRepresentation;
using Elrevia.Eco.Services;
using Elrevia.Eco.Subscription;
using Elrevia.Eco.Ocl;
using Elrevia.Eco.Internal.Units;
namespace Elrevia.Eco.Internal
{ 
  /// <summary>
  /// allInstances on a type argument: classes get every instance from the extent service, and
  /// enumerations get a constant list of their literal values.
  /// </summary>
  internal class AllInstancesOperation : OclOperationBase
  {
    protected override void Init()
    {
      this.InternalInit("allInstances", (new IOclType[]{Support.TypeType}), Elrevia.Eco.Ocl.Support.OclResultTypeDeduceMethod.ObjectListFromSourceType);
    }
    /// <summary>
    /// Reports the result as writable for every argument combination, even though the class branch
    /// hands back the extent service's own list by reference.
    /// </summary>
    public override bool ResultIsReadOnly(bool[] Args)
    {
      return false;
    }
    public override void Evaluate(IOclOperationParameters Params)
    {
      int i;
      Elrevia.Eco.UmlRt.IClass iClass;
      IClassifier iClassifier;
      IEnumerationLiteralCollection iEnumerationLiteralCollection;
      object[] values = new object[]{};
      // The branch depends on the classifier kind; for a kind that is neither Class nor
      // Enumeration, neither branch runs and Params.Result is left untouched.
      if (Params.Values[0].ClassifierValue.ClassifierType == ClassifierType.Class)
      {
        iClass = (Elrevia.Eco.UmlRt.IClass)Params.Values[0].ClassifierValue;
        // Without a registered extent service there is no source for instances, so evaluation
        // stops with the boertCantGetAllInstances runtime error.
        if (Support.ExtentService != null)
          Params.Result.SetReferenceElement((IElement)Support.ExtentService.AllInstances(iClass));
        else
          throw new EBoldOclRunTimeError(Elrevia.Delphi.Units.System.__n1ed976cf218efd4876055e6d(typeof(Elrevia.Eco.Internal.Units.BoldOclError), "Elrevia.Eco.Internal.BoldOclError:boertCantGetAllInstances"));
      }
      else
        if (Params.Values[0].ClassifierValue.ClassifierType == ClassifierType.Enumeration)
        {
          iClassifier = Params.Values[0].ClassifierValue;
          // The enumeration's OCL type supplies the collection type that the constant list is
          // built with.
          IOclType iOclType = Support.GetOclTypeFor(iClassifier);
          iEnumerationLiteralCollection = ((IEnumerationType)iClassifier).Literals;
          // The array is sized to the literal count and filled in literal order; an enumeration
          // with 3 literals gives a 3-element array holding each literal's EnumValue.
          values = new object[iEnumerationLiteralCollection.Count];
          i = 0;
          for (int last = iEnumerationLiteralCollection.Count - 1; i <= last; i++)
            values[i] = (iEnumerationLiteralCollection[i].EcoEnumerationLiteral.EnumValue);
          // The values are wrapped as a new constant of the enumeration's collection type, and the
          // result owns it, unlike the class branch, which only references the extent list.
          IElementCollection iElementCollection = (IElementCollection)Support.CreateNewConstant(iOclType.CollectionType, values);
          Params.Result.SetOwnedElement((IElement)iElementCollection);
        }
    }
	
	/// <summary>
	/// RunClassConstructor makes the BoldOclSymbolImplementations static constructor run before any
	/// member of this class is used; the other operation classes here do the same.
	/// </summary>
	static AllInstancesOperation()
  {
    RuntimeHelpers.RunClassConstructor(typeof(BoldOclSymbolImplementations).TypeHandle);
  }
}
  /// <summary>
  /// allLoadedObjects: like allInstances for classes, but asks the extent service only for
  /// instances already loaded.
  /// </summary>
  internal class AllLoadedObjectsOperation : OclOperationBase
  {
    protected override void Init()
    {
      this.InternalInit("allLoadedObjects", (new IOclType[]{Support.TypeType}), Elrevia.Eco.Ocl.Support.OclResultTypeDeduceMethod.ObjectListFromSourceType);
    }
    public override void Evaluate(IOclOperationParameters Params)
    {
      // The argument must be a class; any other classifier makes this cast throw
      // InvalidCastException, since no enumeration branch exists here.
      Elrevia.Eco.UmlRt.IClass iClass = (Elrevia.Eco.UmlRt.IClass)Params.Values[0].ClassifierValue;
      if (Support.ExtentService != null)
      {
        IObjectList iObjectList = Support.ExtentService.AllLoadedInstances(iClass);
        // The loaded-instance list is referenced, not owned, by the result.
        Params.Result.SetReferenceElement((IElement)iObjectList);
      }
      else
        throw new EBoldOclRunTimeError(Elrevia.Delphi.Units.System.__n1ed976cf218efd4876055e6d(typeof(Elrevia.Eco.Internal.Units.BoldOclError), "Elrevia.Eco.Internal.BoldOclError:boertCantGetAllLoadedObjects"));
    }
	
	static AllLoadedObjectsOperation()
  {
    RuntimeHelpers.RunClassConstructor(typeof(BoldOclSymbolImplementations).TypeHandle);
  }
}
  internal class EmptyListOperation : OclOperationBase
  {
    protected override void Init()
    {
      this.InternalInit("emptyList", (new IOclType[]{Support.TypeType}), Elrevia.Eco.Ocl.Support.OclResultTypeDeduceMethod.ObjectListFromSourceType);
    }
    public override void Evaluate(IOclOperationParameters Params)
    {
      // The result owns a fresh variable built from the result's own OCL type, so each evaluation
      // yields a separate new element.
      Params.Result.SetOwnedElement(Support.CreateNewVariable(Params.Result.OclType));
    }
	
	static EmptyListOperation()
  {
    RuntimeHelpers.RunClassConstructor(typeof(BoldOclSymbolImplementations).TypeHandle);
  }
}
  internal class OclOperation47 : OclOperationBase
  {
    protected override void Init()
    {
      // oclType: the first argument slot is null rather than Support.TypeType, and the result is
      // the type type.
      this.@InternalInit("oclType", (new IOclType[]{null}), @Support.TypeType);
    }
    public override void Evaluate(IOclOperationParameters Params)
    {
      // A null source yields a null element reference instead of a type; otherwise the result
      // references the element's UML classifier.
      if (Params.Values[0].Element != null)
        Params.Result.SetReferenceClassifier(Params.Values[0].Element.UmlType);
      else
        Params.Result.SetReferenceElement(null);
    }
	
	static OclOperation47()
  {
    RuntimeHelpers.RunClassConstructor(typeof(BoldOclSymbolImplementations).TypeHandle);
  }
}
  internal class OclIsKindOfOperation : OclOperationBase
  {
    protected override void Init()
    {
      this.@InternalInit("oclIsKindOf", (new IOclType[]{null, Support.TypeType}), Support.BooleanType);
    }
    public override void Evaluate(IOclOperationParameters Params)
    {
      // The second argument must resolve to a type through GetAsType; otherwise evaluation throws
      // boeArgrtIsNottype, naming the operation in its arguments.
      if (Support.GetAsType(Params.Values[1]) == null)
        throw new EBoldOclRunTimeError(Elrevia.Delphi.Units.System.__n1ed976cf218efd4876055e6d(typeof(Elrevia.Eco.Internal.Units.BoldOclError), "Elrevia.Eco.Internal.BoldOclError:boeArgrtIsNottype"),(new object[]{((byte)(0)), "->oclIsKindOf"}), default(BoldOclExceptionKind));
      
      // A null source gives false; otherwise the answer comes from EcoClassifier.IsA on the
      // source's type, so it can accept types other than the exact one.
      Support.MakeNewBoolean(Params.Result, (Params.Values[0].Element != null) && (Params.Values[0].Element.UmlType.EcoClassifier.IsA(Support.GetAsType(Params.Values[1]))));;
    }
	
	static OclIsKindOfOperation()
  {
    RuntimeHelpers.RunClassConstructor(typeof(BoldOclSymbolImplementations).TypeHandle);
  }
}
  internal class OclIsTypeOfOperation : OclOperationBase
  {
    protected override void Init()
    {
      this.@InternalInit("oclIsTypeOf", (new IOclType[]{null, Support.TypeType}), Support.BooleanType);
    }
    public override void Evaluate(IOclOperationParameters Params)
    {
      if (Support.GetAsType(Params.Values[1]) == null)
        throw new EBoldOclRunTimeError(Elrevia.Delphi.Units.System.__n1ed976cf218efd4876055e6d(typeof(Elrevia.Eco.Internal.Units.BoldOclError), "Elrevia.Eco.Internal.BoldOclError:boeArgrtIsNottype"),(new object[]{((byte)(0)), "->oclIsTypeOf"}), default(BoldOclExceptionKind));
      
      // Unlike oclIsKindOf, this compares the source's UmlType by reference with the given type,
      // so only an identical classifier gives true; a null source gives false.
      Support.MakeNewBoolean(Params.Result, (Params.Values[0].Element != null) && (Params.Values[0].Element.UmlType == Support.GetAsType(Params.Values[1])));;
    }
	
	static OclIsTypeOfOperation()
  {
    RuntimeHelpers.RunClassConstructor(typeof(BoldOclSymbolImplementations).TypeHandle);
  }
}
  internal class ObjectOclOperation : OclOperationBase
  {
    protected override void Init()
    {
      this.InternalInit("oclAsType", (new IOclType[]{null, Support.TypeType}), Elrevia.Eco.Ocl.Support.OclResultTypeDeduceMethod.TypeCast);
    }
    public override void Evaluate(IOclOperationParameters Params)
    {
      if (Support.GetAsType(Params.Values[1]) == null)
        throw new EBoldOclRunTimeError(Elrevia.Delphi.Units.System.__n1ed976cf218efd4876055e6d(typeof(Elrevia.Eco.Internal.Units.BoldOclError), "Elrevia.Eco.Internal.BoldOclError:boeArgrtIsNottype"),(new object[]{((byte)(0)), "->oclAsType"}), default(BoldOclExceptionKind));
      
      // A null source passes through unchanged, as does an element whose type IsA the target type;
      // any other element throws borteInvalidCast with the actual and target type names.
      if ((Params.Values[0].Element == null) || (Params.Values[0].Element.UmlType.EcoClassifier.IsA(Support.GetAsType(Params.Values[1]))))
        Params.Result.SetReferenceElement(Params.Values[0].Element);
      else
        throw new EBoldOclRunTimeError(Elrevia.Delphi.Units.System.__n1ed976cf218efd4876055e6d(typeof(Elrevia.Eco.Internal.Units.BoldOclError), "Elrevia.Eco.Internal.BoldOclError:borteInvalidCast"),(new object[]{((byte)(0)), ((IModelElement)(@Params.Values[0].@Element.@UmlType)).Name, ((IModelElement)(@Params.Values[1].ClassifierValue)).Name}), default(BoldOclExceptionKind));
    }
	
	static ObjectOclOperation()
  {
    RuntimeHelpers.RunClassConstructor(typeof(BoldOclSymbolImplementations).TypeHandle);
  }
}
  internal class CollectionOclOperation : OclOperationBase
  {
    protected override void Init()
    {
      this.InternalInit("safeCast", (new IOclType[]{null, Support.TypeType}), Elrevia.Eco.Ocl.Support.OclResultTypeDeduceMethod.TypeCast);
    }
    public override void Evaluate(IOclOperationParameters Params)
    {
      if (Support.GetAsType(Params.Values[1]) == null)
        throw new EBoldOclRunTimeError(Elrevia.Delphi.Units.System.__n1ed976cf218efd4876055e6d(typeof(Elrevia.Eco.Internal.Units.BoldOclError), "Elrevia.Eco.Internal.BoldOclError:boeArgrtIsNottype"),(new object[]{((byte)(0)), ".safeCast"}), default(BoldOclExceptionKind));
      
      // safeCast never throws on a mismatch: it checks with ConformsTo, returns the element when
      // it conforms (or when it is null), and otherwise sets a null reference.
      if ((Params.Values[0].Element == null) || (Params.Values[0].Element.UmlType.EcoClassifier.ConformsTo(Support.GetAsType(Params.Values[1]))))
        Params.Result.SetReferenceElement(Params.Values[0].Element);
      else
        Params.Result.SetReferenceElement(null);
    }
	
	static CollectionOclOperation()
  {
    RuntimeHelpers.RunClassConstructor(typeof(BoldOclSymbolImplementations).TypeHandle);
  }
}
  /// <summary>
  /// constraints: builds one constraint check per constraint of the source object's class and of
  /// all its supertypes.
  /// </summary>
  [TUnitNameAttribute("Elrevia.Eco.Internal.BoldOclConstraintOperations")]
  public class TBOS_Constraints : OclOperationBase
  {
    protected override void Init()
    {
      this.@InternalInit("constraints", (new IOclType[]{null}), @Support.@ConstraintListType);
    }
    public override void Evaluate(IOclOperationParameters Params)
    {
      ConstraintScanState state;
      // The evaluation parameters travel in a ConstraintScanState passed by ref through the
      // recursive scan, which reads the subject object from it.
      state.Params = Params;
      ArrayList arrayList = new ArrayList();
      // Only Object content collects checks; a primitive or any other content kind leaves the list
      // empty, so the result is an empty collection.
      if (state.Params.Values[0].Element.ContentType != ContentType.Primitive)
      {
        if (state.Params.Values[0].Element.ContentType == ContentType.Object)
          TBOS_Constraints.CollectConstraints(ref state, arrayList, (Elrevia.Eco.UmlRt.IClass)state.Params.Values[0].Element.UmlType, Support.OclService);
      }
      // The result owns a fixed collection typed as a Boolean collection, matching the Boolean
      // value each check derives.
      state.Params.Result.SetOwnedElement(new ElementCollectionConst(arrayList, Support.BooleanType.UMLType.CollectionType, Support.VariableFactory));
    }
    /// <summary>
    /// Depth-first scan: the class's own constraints are added first, then each supertype is
    /// scanned in order with the same subject and evaluator.
    /// </summary>
    private static void CollectConstraints(ref ConstraintScanState state, ArrayList checks, Elrevia.Eco.UmlRt.IClass iClass, IOclService evaluator)
    {
      int i;
      int lastConstraint = ((IModelElement)iClass).Constraints.Count - 1;
      for (i = 0; i <= lastConstraint; i++)
        checks.Add(new ConstraintCheckElement((IObject)state.Params.Values[0].Element, evaluator, ((IModelElement)iClass).Constraints[i]));
      // Nothing filters repeats, so a class reached along two supertype paths adds its constraints
      // once per path.
      int lastSuperType = ((IClassifier)iClass).SuperTypes.Count - 1;
      for (i = 0; i <= lastSuperType; i++)
        TBOS_Constraints.CollectConstraints(ref state, checks, (Elrevia.Eco.UmlRt.IClass)((IClassifier)iClass).SuperTypes[i], evaluator);
    }
	
	static TBOS_Constraints()
  {
    RuntimeHelpers.RunClassConstructor(typeof(BoldOclConstraintOperations).TypeHandle);
  }
}
  /// <summary>
  /// One constraint evaluated against one object: a derived element whose root is the subject and
  /// whose expression is the constraint body.
  /// </summary>
  [TUnitNameAttribute("Elrevia.Eco.Internal.BoldOclConstraintOperations")]
  public class ConstraintCheckElement : DerivedElement, IConstraintCheck, IElement
  {
    private IConstraint constraint;
    public ContentType ContentType
    {
      get
      {
        {
          return ContentType.ConstraintCheck;
        }
      }
    }
    public IConstraint Constraint
    {
      get
      {
        {
          return this.constraint;
        }
      }
    }
    public IObject Subject
    {
      get
      {
        {
          // Root is returned only when it is an IObject; otherwise the as cast yields null.
          return this.Root as IObject;
        }
      }
    }
    IClassifier IElement.UmlType
    {
      get
      {
        return base.UMLType;
      }
    }
    /// <summary>
    /// Base derivation runs first, so AsObject holds the freshly derived value when it is checked.
    /// </summary>
    protected override void DoDeriveAndSubscribe(bool subscribe)
    {
      base.DoDeriveAndSubscribe(subscribe);
      object obj = ((IElement)this).AsObject;
      // A constraint must derive a bool; any other value, including null, throws EcoException
      // naming the class and the expression.
      if (!(obj is bool))
      {
        throw new EcoException("Invalid constraint for class %s: %s", (new object[]{((IModelElement)(this.@Root.@UmlType)).Name, this.@Expression}), default(ExceptionOptions));
      }
    }
    /// <summary>
    /// The base element gets the subject as root, the given OCL service as evaluator, and the
    /// constraint's body text as the expression.
    /// </summary>
    public ConstraintCheckElement(IObject subject, IOclService evaluator, IConstraint constraint):base(subject, evaluator, constraint.Body.Body)
    {
      this.constraint = constraint;
    }
    static ConstraintCheckElement()
  {
    RuntimeHelpers.RunClassConstructor(typeof(BoldOclConstraintOperations).TypeHandle);
  }
}
  /// <summary>
  /// Read-only element collection over a snapshot of the elements handed to its constructor.
  /// </summary>
  [TUnitNameAttribute("Elrevia.Eco.Internal.BoldOclConstraintOperations")]
  public class ElementCollectionConst : IElementCollection, IElement, ICollection, IEnumerable
  {
    /// <summary>
    /// Filled once by the constructor; no member here changes it afterwards, so Count and the
    /// indexer stay stable.
    /// </summary>
    internal ArrayList items;
    internal ICollectionType collectionType;
    internal IVariableFactoryService variableFactory;
    public IEnumerator GetEnumerator()
    {
      {
        return new ElementCollectionEnumerator((IElementCollection)(this));
      }
    }
    public int Count
    {
      get
      {
        {
          return this.items.Count;
        }
      }
    }
    public bool IsSynchronized
    {
      get
      {
        {
          return false;
        }
      }
    }
    public object SyncRoot
    {
      get
      {
        {
          return this;
        }
      }
    }
    /// <summary>
    /// Copies items into array starting at index; Array.SetValue throws when the target is too
    /// short or has an incompatible element type.
    /// </summary>
    public void CopyTo(Array array, int index)
    {
      int i;
      int count = Count;
      for (i = 0; i <= count - 1; i++)
        array.SetValue(this[i], index + i);
    }
    public void Add(IElement value)
    {
    }
    public void Clear()
    {
    }
    public bool Contains(IElement value)
    {
      return this.items.Contains(value);
    }
    public int IndexOf(IElement value)
    {
      return this.items.IndexOf(value);
    }
    public void Insert(int index, IElement value)
    {
    }
    public void Remove(IElement value)
    {
    }
    public void RemoveAt(int index)
    {
    }
    public void EnsureRange(int fromIndex, int toIndex)
    {
    }
    public IElement this[int index]
    {
      get
      {
        return (IElement)this.items[index];
      }
      set
      {
      }
    }
    public ICollectionType UmlCollectionType
    {
      get
      {
        {
          return this.collectionType;
        }
      }
    }
    /// <summary>
    /// A read-only clone is this same instance; a writable clone is a new variable collection from
    /// the factory, filled with a new constant per item carrying that item's UmlType and value.
    /// </summary>
    public IElement CloneValue(bool readOnly)
    {
      IElement result = null;
      if (readOnly)
        return result = this;
      else
      {
        IElementCollection iElementCollection = ((IElementCollection)(this.variableFactory.CreateVariable((IClassifier)(this.collectionType))));
        int i;
        int last = Count - 1;
        for (i = 0; i <= last; i++)
          iElementCollection.Add(this.variableFactory.CreateConstant(this[i].UmlType, this[i].AsObject));
        result = iElementCollection;
      }
      return result;
    }
    /// <summary>
    /// Equal only to another element collection of the same length whose items are pairwise IsEqual
    /// in the same order; the loop stops at the first mismatch, so [1,2] and [2,1] differ.
    /// </summary>
    public bool IsEqual(IElement element)
    {
      bool result;
      if (element is IElementCollection)
      {
        IElementCollection iElementCollection = element as IElementCollection;
        if (Count == iElementCollection.Count)
        {
          bool equal = true;
          for (int i = 0; equal && i < Count; i++)
            equal = this[i].IsEqual(iElementCollection[i]);
          result = equal;
          return result;
        }
        else
          return result = false;
      }
      else
        return result = false;
    }
    /// <summary>
    /// XORs the item hashes, so an empty collection hashes to 0 and order is ignored; equal
    /// collections get equal hashes, and a pair of equal items cancels out.
    /// </summary>
    public int GetIsEqualHashCode()
    {
      int i;
      int hash = 0;
      int first = 0;
      int last = Count - 1;
      for (i = first; i <= last; i++)
        hash = hash ^ (this[i].GetIsEqualHashCode());
      return hash;
    }
    public void Assign(IElement element)
    {
    }
    public void SubscribeToValue(ISubscriber subscriber)
    {
    }
    public ContentType ContentType
    {
      get
      {
        {
          // The collection reports primitive content rather than object content.
          return ContentType.Primitive;
        }
      }
    }
    public IElementCollection GetAsCollection()
    {
      {
        return this;
      }
    }
    public bool Mutable
    {
      get
      {
        {
          return false;
        }
      }
    }
    public bool ReadOnly
    {
      get
      {
        {
          return true;
        }
      }
    }
    public bool IsProperty
    {
      get
      {
        {
          return false;
        }
      }
    }
    public IClassifier UmlType
    {
      get
      {
        {
          return this.collectionType;
        }
      }
    }
    /// <summary>
    /// Builds a new object array holding each item's AsObject in order; an empty collection gives a
    /// zero-length array.
    /// </summary>
    public object AsObject
    {
      get
      {
        object result = null;
        object[] values = new object[]{};
        values = new object[Count];
        int i;
        int last = Count - 1;
        for (i = 0; i <= last; i++)
          values[i] = (this[i].AsObject);
        result = values;
        return result;
      }
      set
      {
      }
    }
    public bool SupportsAddNew
    {
      get
      {
        {
          return false;
        }
      }
    }
    public bool SupportsRemoveAt
    {
      get
      {
        {
          // ReadOnly is always true, so removal is never reported as supported.
          return  !ReadOnly;
        }
      }
    }
    public IElement AddNew()
    {
      throw new NotSupportedException();
    }
    /// <summary>
    /// Enumerates elements once and copies every item into a new list, so later changes to the
    /// source do not show here.
    /// </summary>
    public ElementCollectionConst(IEnumerable elements, ICollectionType collectionType, IVariableFactoryService variableFactoryService)
    {
      this.collectionType = collectionType;
      this.variableFactory = variableFactoryService;
      this.items = new ArrayList();
      IEnumerator enumerator = elements.GetEnumerator();
      while (enumerator.MoveNext())
        this.items.Add(enumerator.Current);
    }
    static ElementCollectionConst()
  {
    RuntimeHelpers.RunClassConstructor(typeof(BoldOclConstraintOperations).TypeHandle);
  }
}
  internal class ElementOclOperation : OclOperationBase
  {
    protected override void Init()
    {
      this.InternalInit("formatNumeric", (new IOclType[]{Support.RealType, Support.StringType}), Support.StringType);
    }
    public override void Evaluate(IOclOperationParameters Params)
    {
      // formatNumeric: the second argument is the format string, and the numeric value of the
      // first is the single value passed to BoldUtils.Format.
      Support.MakeNewString(Params.Result, BoldUtils.Format(Support.GetAsString(Params.Values[1]),(new object[]{Support.GetAsNumeric(Params.Values[0])})));
    }
	
	static ElementOclOperation()
  {
    RuntimeHelpers.RunClassConstructor(typeof(BoldOclSymbolImplementations).TypeHandle);
  }
}
  internal class FormatDateTimeOperation : OclOperationBase
  {
    protected override void Init()
    {
      this.InternalInit("formatDateTime", (new IOclType[]{Support.DateTimeType, Support.StringType}), Support.StringType);
    }
    public override void Evaluate(IOclOperationParameters Params)
    {
      DateTime dateTime = Support.GetAsDateTime(Params.Values[0]);
      // DateTime.ToString(string) applies the current culture; an empty or null format gives the
      // general pattern, and an invalid one throws FormatException.
      string @string = dateTime.ToString(Support.GetAsString(Params.Values[1]));
      Support.MakeNewString(Params.Result, @string);
    }
	
	static FormatDateTimeOperation()
  {
    RuntimeHelpers.RunClassConstructor(typeof(BoldOclSymbolImplementations).TypeHandle);
  }
}}
