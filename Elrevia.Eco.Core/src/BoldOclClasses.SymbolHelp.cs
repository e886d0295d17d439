/*
 * Keeps the OCL type objects and services that OCL operations use to build and read values, along
 * with the argument record passed to each operation. TBoldOclSymbolHelp turns the type system's
 * predefined classifiers into TOclType wrappers once, in its constructor. The variable factory,
 * extent, version and external-id services are assigned later through setters. Operations write
 * results through the MakeNew methods, which create a typed variable and give it to the node. They
 * read arguments through the GetAs methods, which convert the node's element to the wanted type
 * and unbox it. TBoldOclSymbolParameters holds the argument values, the result slot and the
 * subscriber pair for one operation call.
 */
namespace Elrevia.Eco.Internal
{
  using System;
  using System.Reflection;
  using System.Reflection.Emit;
  using System.Resources;
  using System.Runtime.InteropServices;
  using System.Runtime.Serialization.Formatters;
  using System.Runtime.CompilerServices;
  using System.Security.Cryptography;
  using System.Security.Principal;
  using Elrevia.Delphi;
  using Elrevia.Eco.Handles;
  using Elrevia.Eco.UmlRt;
  using Elrevia.Eco.Services;
  using Elrevia.Eco.ObjectRepresentation;
  using Elrevia.Eco.Ocl.Support;
  using Elrevia.Eco.Subscription;

  [TUnitName("Elrevia.Eco.Internal.BoldOclClasses")]
  public partial class TBoldOclSymbolHelp : IOclOperationSupport
  {
    /// <summary>
    /// Cached type wrappers, built once in the constructor. The getters return these same
    /// instances, so every caller shares them.
    /// </summary>
    private IOclType _BooleanType;

    private IOclType _ByteType;

    private IOclType _SByteType;

    private IOclType _Int64Type;

    private IOclType _Int16Type;

    private IOclType _UInt16Type;

    private IOclType _IntegerType;

    private IOclType _RealType;

    private IOclType _DecimalType;

    private IOclType _DateTimeType;

    private IOclType _TimeSpanType;

    private IOclType _StringType;

    private IOclType _ObjectType;

    /// <summary>
    /// Built by TOclType.ObjectListType, not from a predefined classifier.
    /// </summary>
    private IOclType _ObjectListType;

    private IOclType _ListType;

    private IOclType _TypeType;

    private IOclType _AnyType;

    private IOclType _EnumLiteralType;

    /// <summary>
    /// The list wrappers below wrap the collection type of the matching scalar type's UML
    /// classifier. For example, NumericListType is the collection of RealType's classifier.
    /// </summary>
    private IOclType _NumericListType;

    private IOclType _DecimalListType;

    private IOclType _TimeSpanListType;

    private IOclType _DateTimeListType;

    private IOclType _StringListType;

    private IOclType _ConstraintListType;

    /// <summary>
    /// The constructor does not set this. It must be assigned through VariableFactory before
    /// DoMakeNewValue or any CreateNew method runs, because they all dereference it.
    /// </summary>
    private IVariableFactoryService _VariableFactory;

    private IOclService _OclService;

    /// <summary>
    /// ExtentService, VersionService and ExternalIdService are only stored and handed out through
    /// their properties. No method in this class calls them.
    /// </summary>
    private IExtentService _ExtentService;

    private IVersionService _VersionService;

    private IExternalIdService _ExternalIdService;

    /// <summary>
    /// The type system passed to the constructor, exposed read-only through Model.
    /// </summary>
    private IEcoTypeSystem _Model;

    /// <summary>
    /// Gives the node a new owned variable holding Value. The variable keeps the node's current
    /// type when that type conforms to FormalArgument, so the more specific type survives.
    /// Otherwise FormalArgument is used, which retypes a node whose type is unrelated. Value is
    /// stored through AsObject exactly as given, so callers box it first.
    /// </summary>
    private void DoMakeNewValue(IOclValue Node, IOclType FormalArgument, [DefaultParameterValue(null)] object Value)
    {
      IOclType OclType;
      if( Node.OclType.ConformsTo(FormalArgument) )
        OclType = Node.OclType;
      else
        OclType = FormalArgument;
      // Requires _VariableFactory to be set; it is null until the VariableFactory setter runs.
      IElement Element = this._VariableFactory.CreateVariable(OclType.UMLType);
      Element.AsObject = Value;
      // The node takes the element as owned, unlike the SetReferenceElement path in
      // TransferOrClone, which only refers to an element.
      Node.SetOwnedElement(Element);
    }
    
    /// <summary>constructor Create</summary>
    public TBoldOclSymbolHelp(IEcoTypeSystem TypeSystem, IOclService OclService, ref bool ErrorsEncountered)
    {
      this._Model = TypeSystem;
      this._OclService = OclService;
      // These three come from TOclType factories and do not depend on the type system passed in.
      this._TypeType = TOclType.TypeType();
      this._AnyType = TOclType.AnyType();
      this._EnumLiteralType = TOclType.EnumLiteralType();
      // Each scalar wrapper wraps one predefined classifier of the type system. Real maps to
      // Double and Integer maps to Int32.
      this._RealType = new TOclType((IClassifier) TypeSystem.PredefinedTypes.Double);
      this._StringType = new TOclType((IClassifier) TypeSystem.PredefinedTypes.String_);
      this._ByteType = new TOclType((IClassifier) TypeSystem.PredefinedTypes.Byte);
      this._SByteType = new TOclType((IClassifier) TypeSystem.PredefinedTypes.SByte);
      this._Int64Type = new TOclType((IClassifier) TypeSystem.PredefinedTypes.Int64);
      this._Int16Type = new TOclType((IClassifier) TypeSystem.PredefinedTypes.Int16);
      this._UInt16Type = new TOclType((IClassifier) TypeSystem.PredefinedTypes.UInt16);
      this._IntegerType = new TOclType((IClassifier) TypeSystem.PredefinedTypes.Int32);
      this._BooleanType = new TOclType((IClassifier) TypeSystem.PredefinedTypes.Boolean);
      this._DecimalType = new TOclType((IClassifier) TypeSystem.PredefinedTypes.Decimal);
      this._DateTimeType = new TOclType((IClassifier) TypeSystem.PredefinedTypes.DateTime);
      this._TimeSpanType = new TOclType((IClassifier) TypeSystem.PredefinedTypes.TimeSpan);
      // The any-object and any-list wrappers come from factories, as the type and enum-literal
      // ones do.
      this._ObjectType = TOclType.AnyObjectType();
      this._ListType = TOclType.AnyListType();
      this._ObjectListType = TOclType.ObjectListType();
      // These lines read RealType, DecimalType, TimeSpanType, DateTimeType, StringType and
      // BooleanType through their properties. The scalar fields must therefore be assigned before
      // this point, or the reads would hit null fields.
      this._NumericListType = new TOclType((IClassifier) RealType.UMLType.CollectionType);
      this._DecimalListType = new TOclType((IClassifier) DecimalType.UMLType.CollectionType);
      this._TimeSpanListType = new TOclType((IClassifier) TimeSpanType.UMLType.CollectionType);
      this._DateTimeListType = new TOclType((IClassifier) DateTimeType.UMLType.CollectionType);
      this._StringListType = new TOclType((IClassifier) StringType.UMLType.CollectionType);
      this._ConstraintListType = new TOclType((IClassifier) BooleanType.UMLType.CollectionType);
    }
    
    /// <summary>procedure Free</summary>
    public void Free()
    {
      // Disposal is delegated to TObjectHelper.Free.
      TObjectHelper.Free(this);
    }
    
    /// <summary>function TBoldOclSymbolHelp.CreateNewConstant</summary>
    public IElement CreateNewConstant(IOclType FormalArgument, object InitialValue)
    {
      IElement Result = null;
      // The constant is typed by the formal argument's UML classifier and starts with
      // InitialValue. This needs VariableFactory to be set.
      Result = this._VariableFactory.CreateConstant(FormalArgument.UMLType, InitialValue);
      return Result;
    }
    
    /// <summary>function TBoldOclSymbolHelp.CreateNewVariable</summary>
    public IElement CreateNewVariable(IOclType FormalArgument)
    {
      IElement Result = null;
      // Unlike CreateNewSimpleVariable, this sets no content; the variable starts with whatever
      // the factory gives it.
      Result = this._VariableFactory.CreateVariable(FormalArgument.UMLType);
      return Result;
    }
    
    /// <summary>function TBoldOclSymbolHelp.CreateNewSimpleVariable</summary>
    public IElement CreateNewSimpleVariable(ISimpleType DataType)
    {
      IElement Result = null;
      // The simple type is passed to the factory as its classifier. Its EcoSimpleType default is
      // then stored, so the variable starts with a defined value.
      Result = this._VariableFactory.CreateVariable((IClassifier) DataType);
      Result.AsObject = DataType.EcoSimpleType.DefaultContent;
      return Result;
    }
    
    /// <summary>function TBoldOclSymbolHelp.ConvertElement</summary>
    public object ConvertElement(IOclType ToType, IElement Element)
    {
      object Result = null;
      IClassifier ToClassifier = ToType.UMLType;
      // The source element's classifier does the conversion, turning its boxed value into the
      // target classifier. The result is still boxed, and the GetAs readers unbox it.
      Result = Element.UmlType.EcoClassifier.ConvertAsObject(Element.AsObject, ToClassifier);
      return Result;
    }
    
    /// <summary>property TBoldOclSymbolHelp.Model</summary>
    public IEcoTypeSystem Model
    {
      get
      {
        IEcoTypeSystem Result = default(IEcoTypeSystem);
        Result = this._Model;
        return Result;
      }
    }
    
    /// <summary>property TBoldOclSymbolHelp.BooleanType</summary>
    public IOclType BooleanType
    {
      get
      {
        IOclType Result = default(IOclType);
        Result = this._BooleanType;
        return Result;
      }
    }
    
    /// <summary>property TBoldOclSymbolHelp.ByteType</summary>
    public IOclType ByteType
    {
      get
      {
        IOclType Result = default(IOclType);
        Result = this._ByteType;
        return Result;
      }
    }
    
    /// <summary>property TBoldOclSymbolHelp.SByteType</summary>
    public IOclType SByteType
    {
      get
      {
        IOclType Result = default(IOclType);
        Result = this._IntegerType;
        return Result;
      }
    }
    
    /// <summary>property TBoldOclSymbolHelp.Int64Type</summary>
    public IOclType Int64Type
    {
      get
      {
        IOclType Result = default(IOclType);
        Result = this._Int64Type;
        return Result;
      }
    }
    
    /// <summary>property TBoldOclSymbolHelp.Int16Type</summary>
    public IOclType Int16Type
    {
      get
      {
        IOclType Result = default(IOclType);
        Result = this._Int16Type;
        return Result;
      }
    }
    
    /// <summary>property TBoldOclSymbolHelp.UInt16Type</summary>
    public IOclType UInt16Type
    {
      get
      {
        IOclType Result = default(IOclType);
        Result = this._IntegerType;
        return Result;
      }
    }
    
    /// <summary>property TBoldOclSymbolHelp.IntegerType</summary>
    public IOclType IntegerType
    {
      get
      {
        IOclType Result = default(IOclType);
        Result = this._IntegerType;
        return Result;
      }
    }
    
    /// <summary>property TBoldOclSymbolHelp.RealType</summary>
    public IOclType RealType
    {
      get
      {
        IOclType Result = default(IOclType);
        Result = this._RealType;
        return Result;
      }
    }
    
    /// <summary>property TBoldOclSymbolHelp.DecimalType</summary>
    public IOclType DecimalType
    {
      get
      {
        IOclType Result = default(IOclType);
        Result = this._DecimalType;
        return Result;
      }
    }
    
    /// <summary>property TBoldOclSymbolHelp.TimeSpanType</summary>
    public IOclType TimeSpanType
    {
      get
      {
        IOclType Result = default(IOclType);
        Result = this._TimeSpanType;
        return Result;
      }
    }
    
    /// <summary>property TBoldOclSymbolHelp.DateTimeType</summary>
    public IOclType DateTimeType
    {
      get
      {
        IOclType Result = default(IOclType);
        Result = this._DateTimeType;
        return Result;
      }
    }
    
    /// <summary>property TBoldOclSymbolHelp.StringType</summary>
    public IOclType StringType
    {
      get
      {
        IOclType Result = default(IOclType);
        Result = this._StringType;
        return Result;
      }
    }
    
    /// <summary>property TBoldOclSymbolHelp.ListType</summary>
    public IOclType ListType
    {
      get
      {
        IOclType Result = default(IOclType);
        Result = this._ListType;
        return Result;
      }
    }
    
    /// <summary>property TBoldOclSymbolHelp.ObjectType</summary>
    public IOclType ObjectType
    {
      get
      {
        IOclType Result = default(IOclType);
        Result = this._ObjectType;
        return Result;
      }
    }
    
    /// <summary>property TBoldOclSymbolHelp.TypeType</summary>
    public IOclType TypeType
    {
      get
      {
        IOclType Result = default(IOclType);
        Result = this._TypeType;
        return Result;
      }
    }
    
    /// <summary>property TBoldOclSymbolHelp.AnyType</summary>
    public IOclType AnyType
    {
      get
      {
        IOclType Result = default(IOclType);
        Result = this._AnyType;
        return Result;
      }
    }
    
    /// <summary>property TBoldOclSymbolHelp.EnumLiteralType</summary>
    public IOclType EnumLiteralType
    {
      get
      {
        IOclType Result = default(IOclType);
        Result = this._EnumLiteralType;
        return Result;
      }
    }
    
    /// <summary>property TBoldOclSymbolHelp.NumericListType</summary>
    public IOclType NumericListType
    {
      get
      {
        IOclType Result = default(IOclType);
        Result = this._NumericListType;
        return Result;
      }
    }
    
    /// <summary>property TBoldOclSymbolHelp.DecimalListType</summary>
    public IOclType DecimalListType
    {
      get
      {
        IOclType Result = default(IOclType);
        Result = this._DecimalListType;
        return Result;
      }
    }
    
    /// <summary>property TBoldOclSymbolHelp.TimeSpanListType</summary>
    public IOclType TimeSpanListType
    {
      get
      {
        IOclType Result = default(IOclType);
        Result = this._TimeSpanListType;
        return Result;
      }
    }
    
    /// <summary>property TBoldOclSymbolHelp.DateTimeListType</summary>
    public IOclType DateTimeListType
    {
      get
      {
        IOclType Result = default(IOclType);
        Result = this._DateTimeListType;
        return Result;
      }
    }
    
    /// <summary>property TBoldOclSymbolHelp.StringListType</summary>
    public IOclType StringListType
    {
      get
      {
        IOclType Result = default(IOclType);
        Result = this._StringListType;
        return Result;
      }
    }
    
    /// <summary>property TBoldOclSymbolHelp.ConstraintListType</summary>
    public IOclType ConstraintListType
    {
      get
      {
        IOclType Result = default(IOclType);
        Result = this._ConstraintListType;
        return Result;
      }
    }
    
    /// <summary>property TBoldOclSymbolHelp.ObjectListType</summary>
    public IOclType ObjectListType
    {
      get
      {
        IOclType Result = default(IOclType);
        Result = this._ObjectListType;
        return Result;
      }
    }
    
    /// <summary>property TBoldOclSymbolHelp.VariableFactory</summary>
    public IVariableFactoryService VariableFactory
    {
      get
      {
        IVariableFactoryService Result = default(IVariableFactoryService);
        Result = this._VariableFactory;
        return Result;
      }
      // Assigning this makes the MakeNew and CreateNew methods usable.
      set
      {
        this._VariableFactory = value;
      }
    }
    
    /// <summary>property TBoldOclSymbolHelp.ExternalIdService</summary>
    public IExternalIdService ExternalIdService
    {
      get
      {
        IExternalIdService Result = default(IExternalIdService);
        Result = this._ExternalIdService;
        return Result;
      }
      set
      {
        this._ExternalIdService = value;
      }
    }
    
    /// <summary>property TBoldOclSymbolHelp.OclService</summary>
    public IOclService OclService
    {
      get
      {
        IOclService Result = default(IOclService);
        Result = this._OclService;
        return Result;
      }
    }
    
    /// <summary>property TBoldOclSymbolHelp.ExtentService</summary>
    public IExtentService ExtentService
    {
      get
      {
        IExtentService Result = default(IExtentService);
        Result = this._ExtentService;
        return Result;
      }
      set
      {
        this._ExtentService = value;
      }
    }
    
    /// <summary>property TBoldOclSymbolHelp.VersionService</summary>
    public IVersionService VersionService
    {
      get
      {
        IVersionService Result = default(IVersionService);
        Result = this._VersionService;
        return Result;
      }
      set
      {
        this._VersionService = value;
      }
    }
    
    /// <summary>
    /// Each MakeNew method boxes its value with the matching TBoxed helper and passes the matching
    /// predefined wrapper as the formal argument. For example, a double becomes a boxed float
    /// offered with RealType.
    /// </summary>
    public void MakeNewNumeric(IOclValue node, double value)
    {
      this.DoMakeNewValue(node, this.RealType, TBoxedFloat.Box(value));
    }
    
    public void MakeNewDecimal(IOclValue node, decimal value)
    {
      // The decimal is passed straight through, so C# boxes it as object. The other MakeNew
      // methods use a TBoxed helper instead.
      this.DoMakeNewValue(node, this.DecimalType, value);
    }
    
    public void MakeNewTimeSpan(IOclValue node, TimeSpan value)
    {
      this.DoMakeNewValue(node, this.TimeSpanType, TBoxedTimeSpan.Box(value));
    }
    
    public void MakeNewDateTime(IOclValue node, DateTime value)
    {
      this.DoMakeNewValue(node, this.DateTimeType, TBoxedDateTime.Box(value));
    }
    
    public void MakeNewBoolean(IOclValue node, bool value)
    {
      this.DoMakeNewValue(node, this.BooleanType, TBoxedBoolean.Box(value));
    }
    
    public void MakeNewInteger(IOclValue node, int value)
    {
      this.DoMakeNewValue(node, this.IntegerType, TBoxedInteger.Box(value));
    }
    
    public void MakeNewInt64(IOclValue node, long value)
    {
      this.DoMakeNewValue(node, this.Int64Type, TBoxedInt64.Box(value));
    }
    
    public void MakeNewString(IOclValue node, string value)
    {
      this.DoMakeNewValue(node, this.StringType, TBoxedString.Box(value));
    }
    
    /// <summary>
    /// Gives dest a value equal to source's value, in one of three ways chosen in the order below.
    /// </summary>
    public void TransferOrClone(IOclValue source, IOclValue dest)
    {
      if( source.IsTypeNode )
      {
        // A type node carries a classifier rather than a value element, so it cannot become a
        // writable value and EBoldInternal is thrown.
        throw new EBoldInternal("Cant't make type writeable");
      }
      else
      {
        // A missing element becomes a null reference in dest. An element that source owns is moved
        // with TransferValue rather than copied. An element that source only references is cloned,
        // so dest owns its own copy and changes to it do not reach the shared element.
        if( source.Element == null )
          dest.SetReferenceElement(null);
        else if( source.OwnsValue )
          source.TransferValue(dest);
        else
          dest.SetOwnedElement(source.Element.CloneValue(false));
      }
    }
    
    public IOclType GetOclTypeFor(IClassifier classifier)
    {
      IOclType Result = null;
      // Builds a new wrapper on every call, so two calls for the same classifier return two
      // distinct objects.
      Result = new TOclType(classifier);
      return Result;
    }
    
    /// <summary>
    /// Every node GetAs reader follows one pattern. A missing element or a null AsObject yields a
    /// fixed default. Otherwise the element is converted through ConvertElement to the target type
    /// and unboxed. Here the default is false, so an empty value reads as false.
    /// </summary>
    public bool GetAsBoolean(IOclValue Node)
    {
      bool Result = false;
      if( Node.Element == null || Node.Element.AsObject == null )
        Result = false;
      else
        Result = TBoxedBoolean.UnBox(((IOclOperationSupport) this).ConvertElement(this.BooleanType, Node.Element));
      return Result;
    }
    
    /// <summary>
    /// An empty value reads as 0, the same as a stored zero.
    /// </summary>
    public int GetAsInteger(IOclValue Node)
    {
      int Result = 0;
      if( Node.Element == null || Node.Element.AsObject == null )
        Result = 0;
      else
        Result = TBoxedInteger.UnBox(((IOclOperationSupport) this).ConvertElement(this.IntegerType, Node.Element));
      return Result;
    }
    
    /// <summary>
    /// An empty value reads as 0. Otherwise the element is converted to Int64Type and unboxed as a
    /// long.
    /// </summary>
    public long GetAsInt64(IOclValue Node)
    {
      long Result = 0;
      if( Node.Element == null || Node.Element.AsObject == null )
        Result = 0;
      else
        Result = TBoxedInt64.UnBox(((IOclOperationSupport) this).ConvertElement(this.Int64Type, Node.Element));
      return Result;
    }
    
    /// <summary>
    /// Does no conversion. It returns the element itself when that element is a collection, and
    /// null otherwise, including for a missing element, so callers must check for null.
    /// </summary>
    public IElementCollection GetAsList(IOclValue Node)
    {
      IElementCollection Result = null;
      if( Node.Element != null && (Node.Element is IElementCollection) )
        Result = (IElementCollection) Node.Element;
      return Result;
    }
    
    /// <summary>
    /// An empty value reads as DateTime.MinValue, which cannot be told apart from a stored
    /// MinValue.
    /// </summary>
    public DateTime GetAsDateTime(IOclValue Node)
    {
      DateTime Result = default(DateTime);
      if( Node.Element == null || Node.Element.AsObject == null )
        Result = DateTime.MinValue;
      else
        Result = TBoxedDateTime.UnBox(((IOclOperationSupport) this).ConvertElement(this.DateTimeType, Node.Element));
      return Result;
    }
    
    /// <summary>
    /// An empty value reads as TimeSpan.Zero.
    /// </summary>
    public TimeSpan GetAsTimeSpan(IOclValue Node)
    {
      TimeSpan Result = default(TimeSpan);
      if( Node.Element == null || Node.Element.AsObject == null )
        Result = TimeSpan.Zero;
      else
        Result = TBoxedTimeSpan.UnBox(((IOclOperationSupport) this).ConvertElement(this.TimeSpanType, Node.Element));
      return Result;
    }

    /// <summary>
    /// Same as the node overload but takes the element itself, so it can read elements that are not
    /// wrapped in a node.
    /// </summary>
    public TimeSpan GetAsTimeSpan(IElement Element)
    {
      TimeSpan Result = default(TimeSpan);
      if (Element == null || Element.AsObject == null)
        Result = TimeSpan.Zero;
      else
        Result = TBoxedTimeSpan.UnBox(((IOclOperationSupport)this).ConvertElement(this.TimeSpanType, Element));
      return Result;
    }
    
    /// <summary>
    /// Converts to RealType and unboxes as a double. An empty value reads as 0.
    /// </summary>
    public double GetAsNumeric(IOclValue Node)
    {
      double Result = 0;
      if( Node.Element == null || Node.Element.AsObject == null )
        Result = 0;
      else
        Result = TBoxedFloat.UnBox(((IOclOperationSupport) this).ConvertElement(this.RealType, Node.Element));
      return Result;
    }

    /// <summary>
    /// Element overload of the numeric reader, with the same empty rule and conversion.
    /// </summary>
    public double GetAsNumeric(IElement Element)
    {
      double Result = 0;
      if (Element == null || Element.AsObject == null)
        Result = 0;
      else
        Result = TBoxedFloat.UnBox(((IOclOperationSupport)this).ConvertElement(this.RealType, Element));
      return Result;
    }
    
    /// <summary>
    /// Unboxes with a plain C# cast instead of a TBoxed helper. The converted object must be a
    /// boxed decimal, or the cast throws InvalidCastException.
    /// </summary>
    public decimal GetAsDecimal(IOclValue Node)
    {
      decimal Result = default(decimal);
      if( Node.Element == null || Node.Element.AsObject == null )
        Result = 0;
      else
        Result = (decimal)((IOclOperationSupport) this).ConvertElement(this.DecimalType, Node.Element);
      return Result;
    }

    /// <summary>
    /// Element overload with the same cast rule as the node version.
    /// </summary>
    public decimal GetAsDecimal(IElement Element)
    {
      decimal Result = default(decimal);
      if (Element == null || Element.AsObject == null)
        Result = 0;
      else
        Result = (decimal)((IOclOperationSupport)this).ConvertElement(this.DecimalType, Element);
      return Result;
    }
    
    /// <summary>
    /// An empty value reads as the empty string rather than null.
    /// </summary>
    public string GetAsString(IOclValue Node)
    {
      string Result = "";
      if( Node.Element == null || Node.Element.AsObject == null )
        Result = "";
      else
        Result = TBoxedString.UnBox(((IOclOperationSupport) this).ConvertElement(this.StringType, Node.Element));
      return Result;
    }
    
    /// <summary>
    /// Only type nodes carry a classifier. For any value node this returns null and does no
    /// conversion.
    /// </summary>
    public IClassifier GetAsType(IOclValue Node)
    {
      IClassifier Result = default(IClassifier);
      if (Node.IsTypeNode)
        Result = Node.ClassifierValue;
      else
        Result = null;
      return Result;
    }
    
    /// <summary>
    /// Class-reference type for TBoldOclSymbolHelp. The static members below take it as Self, cast
    /// it to ClassReference and forward it to TObjectHelper to answer class-level questions such as
    /// name, parent and inheritance.
    /// </summary>
    public class SymbolHelpFactory : ClassReference {}

    [TMethod(4u)]
    public static string ClassName(SymbolHelpFactory Self)
    {
      string Result = default(string);
      Result = TObjectHelper.ClassName((ClassReference) Self);
      return Result;
    }
    
    [TMethod(4u)]
    public static bool ClassNameIs(SymbolHelpFactory Self, [In] string Name)
    {
      bool Result = false;
      Result = TObjectHelper.ClassNameIs((ClassReference) Self, Name);
      return Result;
    }
    
    [TMethod(4u)]
    [return: TAliasType(typeof(ClassReference))]
    public static ClassReference ClassParent(SymbolHelpFactory Self)
    {
      ClassReference Result = default(ClassReference);
      Result = TObjectHelper.ClassParent((ClassReference) Self);
      return Result;
    }
    
    [TMethod(4u)]
    public static Type ClassInfo(SymbolHelpFactory Self)
    {
      Type Result = default(Type);
      Result = TObjectHelper.ClassInfo((ClassReference) Self);
      return Result;
    }
    
    [TMethod(4u)]
    public static bool InheritsFrom(SymbolHelpFactory Self, ClassReference AClass)
    {
      bool Result = false;
      Result = TObjectHelper.InheritsFrom((ClassReference) Self, AClass);
      return Result;
    }
    
    [TMethod(4u)]
    public static MemberInfo MethodAddress(SymbolHelpFactory Self, [In] string AName)
    {
      MemberInfo Result = default(MemberInfo);
      Result = TObjectHelper.MethodAddress((ClassReference) Self, AName);
      return Result;
    }

    [TMethod(4u)]
    public static string MethodName(SymbolHelpFactory Self, MemberInfo ACode)
    {
      string Result = default(string);
      Result = TObjectHelper.MethodName((ClassReference) Self, ACode);
      return Result;
    }

    /// <summary>
    /// Instance-level counterparts that pass this object itself to TObjectHelper.
    /// </summary>
    [return: TAliasType(typeof(ClassReference))]
    public ClassReference ClassType()
    {
      return TObjectHelper.ClassType(this);
    }
    
    public object FieldAddress([In] string AName)
    {
      return TObjectHelper.FieldAddress(this, AName);
    }
    
    public void Dispatch(ref object Message)
    {
      TObjectHelper.Dispatch(this, ref Message);
    }
    
    /// <summary>
    /// Forces the static initializer of Units.BoldOclClasses to run before this class is first
    /// used, so the unit-level state it sets up exists by then. RunClassConstructor does nothing if
    /// that initializer has already run.
    /// </summary>
    static TBoldOclSymbolHelp()
    {
      RuntimeHelpers.RunClassConstructor(typeof (Units.BoldOclClasses).TypeHandle);
    }

  }

  [TUnitName("Elrevia.Eco.Internal.BoldOclClasses")]
  public partial class TBoldOclSymbolParameters : IOclOperationParameters
  {
    /// <summary>
    /// Argument values for one call. After construction the array has 11 slots.
    /// </summary>
    internal IOclValue[] Values;

    /// <summary>
    /// Slot the operation fills with its result; it is read and written through the interface's
    /// Result property.
    /// </summary>
    internal IOclValue Result;

    /// <summary>
    /// Subscriber pair for the call, stored as given and exposed through the interface.
    /// </summary>
    internal SubscriberPair SubscriberBlock;
    
    /// <summary>constructor Create</summary>
    public TBoldOclSymbolParameters()
    {
      TBoldOclSymbolParameters Self = this;
      // In a new instance Values is still null, so Source is null and the copy is skipped. Values
      // then becomes an array of 11 null slots. If a longer array were present, the clamp to 11
      // keeps Array.Copy within Dest.
      var Source = Self.Values;
      var Dest = new IOclValue[11];
      var Arr = Dest;
      if (Source != null)
      {
        int L = Source.Length;
        if (L > 11)
          L = 11;
        if (L > 0)
          Array.Copy(Source, Arr, L);
      }

      Self.Values = Dest;
    }

    /// <summary>property TBoldOclSymbolParameters.Values</summary>
    IOclValue[] IOclOperationParameters.Values
    {
      // The interface exposes only a getter, but the returned array is the same one this object
      // holds. Callers fill arguments by writing into its slots.
      get
      {
        IOclValue[] Result = null;
        Result = this.Values;
        return Result;
      }
    }

    /// <summary>property TBoldOclSymbolParameters.Result</summary>
    IOclValue IOclOperationParameters.Result
    {
      // this.Result is the field; the local of the same name only shadows it inside the accessor.
      get
      {
        IOclValue Result = default(IOclValue);
        Result = this.Result;
        return Result;
      }
      set
      {
        this.Result = value;
      }
    }

    /// <summary>property TBoldOclSymbolParameters.SubscriberBlock</summary>
    SubscriberPair IOclOperationParameters.SubscriberBlock
    {
      get
      {
        SubscriberPair Result = default(SubscriberPair);
        Result = this.SubscriberBlock;
        return Result;
      }
      set
      {
        this.SubscriberBlock = value;
      }
    }
    
    /// <summary>procedure Free</summary>
    public void Free()
    {
      // Disposal is delegated to TObjectHelper.Free.
      TObjectHelper.Free(this);
    }
    
    /// <summary>
    /// Class-reference type for TBoldOclSymbolParameters, with the same forwarding static members
    /// as SymbolHelpFactory.
    /// </summary>
    public class SymbolParametersFactory : ClassReference {}

    [TMethod(4u)]
    public static string ClassName(SymbolParametersFactory Self)
    {
      string Result = default(string);
      Result = TObjectHelper.ClassName((ClassReference) Self);
      return Result;
    }
    
    [TMethod(4u)]
    public static bool ClassNameIs(SymbolParametersFactory Self, [In] string Name)
    {
      bool Result = false;
      Result = TObjectHelper.ClassNameIs((ClassReference) Self, Name);
      return Result;
    }
    
    [TMethod(4u)]
    [return: TAliasType(typeof(ClassReference))]
    public static ClassReference ClassParent(SymbolParametersFactory Self)
    {
      ClassReference Result = default(ClassReference);
      Result = TObjectHelper.ClassParent((ClassReference) Self);
      return Result;
    }
    
    [TMethod(4u)]
    public static Type ClassInfo(SymbolParametersFactory Self)
    {
      Type Result = default(Type);
      Result = TObjectHelper.ClassInfo((ClassReference) Self);
      return Result;
    }
    
    [TMethod(4u)]
    public static bool InheritsFrom(SymbolParametersFactory Self, ClassReference AClass)
    {
      bool Result = false;
      Result = TObjectHelper.InheritsFrom((ClassReference) Self, AClass);
      return Result;
    }
    
    [TMethod(4u)]
    public static MemberInfo MethodAddress(SymbolParametersFactory Self, [In] string AName)
    {
      MemberInfo Result = default(MemberInfo);
      Result = TObjectHelper.MethodAddress((ClassReference) Self, AName);
      return Result;
    }

    [TMethod(4u)]
    public static string MethodName(SymbolParametersFactory Self, MemberInfo ACode)
    {
      string Result = default(string);
      Result = TObjectHelper.MethodName((ClassReference) Self, ACode);
      return Result;
    }

    [return: TAliasType(typeof(ClassReference))]
    public ClassReference ClassType()
    {
      return TObjectHelper.ClassType(this);
    }
    
    public object FieldAddress([In] string AName)
    {
      return TObjectHelper.FieldAddress(this, AName);
    }
    
    public void Dispatch(ref object Message)
    {
      TObjectHelper.Dispatch(this, ref Message);
    }
    
    /// <summary>
    /// Runs the Units.BoldOclClasses static initializer first, as TBoldOclSymbolHelp does.
    /// </summary>
    static TBoldOclSymbolParameters()
    {
      RuntimeHelpers.RunClassConstructor(typeof (Units.BoldOclClasses).TypeHandle);
    }
  }
}
