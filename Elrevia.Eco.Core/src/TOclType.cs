namespace Elrevia.Eco.Internal
{
  using Elrevia.Delphi;
  using Elrevia.Eco.Ocl.Support;
  using Elrevia.Eco.UmlRt;

  /// <summary>
  /// The OCL type of a node: either a model classifier (class, data type, enumeration, collection)
  /// or one of the classifier-less types Any, Type (a type used as a value), EnumLiteral (a
  /// literal not yet tied to an enumeration), and the generic object, list and object-list types
  /// that operations use as formal parameters. Only classifier types have a UML type.
  /// </summary>
  [TUnitName("Elrevia.Eco.Internal.BoldOclClasses")]
  public class TOclType : IOclType
  {
    private enum Kind
    {
      Classifier,
      Any,
      Type,
      EnumLiteral,
      AnyObject,
      AnyList,
      ObjectList
    }

    private static readonly TOclType anyType = new TOclType(Kind.Any);
    private static readonly TOclType typeType = new TOclType(Kind.Type);
    private static readonly TOclType enumLiteralType = new TOclType(Kind.EnumLiteral);
    private static readonly TOclType anyObjectType = new TOclType(Kind.AnyObject);
    private static readonly TOclType anyListType = new TOclType(Kind.AnyList);
    private static readonly TOclType objectListType = new TOclType(Kind.ObjectList);

    private readonly Kind kind;
    private readonly IClassifier classifier;

    private TOclType(Kind kind)
    {
      this.kind = kind;
    }

    /// <summary>A null classifier gives the Any type.</summary>
    public TOclType(IClassifier classifier)
    {
      this.classifier = classifier;
      kind = classifier == null ? Kind.Any : Kind.Classifier;
    }

    public static TOclType AnyType()
    {
      return anyType;
    }

    public static TOclType TypeType()
    {
      return typeType;
    }

    public static TOclType EnumLiteralType()
    {
      return enumLiteralType;
    }

    public static TOclType AnyObjectType()
    {
      return anyObjectType;
    }

    public static TOclType AnyListType()
    {
      return anyListType;
    }

    public static TOclType ObjectListType()
    {
      return objectListType;
    }

    private bool IsClassifierOf(ClassifierType classifierType)
    {
      return kind == Kind.Classifier && classifier.ClassifierType == classifierType;
    }

    private bool IsCollectionClassifier()
    {
      return IsClassifierOf(ClassifierType.Collection);
    }

    public string Name()
    {
      switch (kind)
      {
        case Kind.Classifier:
          return classifier.Name;
        case Kind.Type:
          return "Type";
        case Kind.EnumLiteral:
          return "EnumLiteral";
        case Kind.AnyObject:
          return "Object";
        case Kind.AnyList:
          return "Collection";
        case Kind.ObjectList:
          return "Collection(Object)";
        default:
          return "Any";
      }
    }

    public bool IsListType()
    {
      return kind == Kind.AnyList || kind == Kind.ObjectList || IsCollectionClassifier();
    }

    public bool IsObjectListType()
    {
      return kind == Kind.ObjectList || (IsCollectionClassifier() && ElementType.IsObjectType());
    }

    public bool IsObjectType()
    {
      return kind == Kind.AnyObject || IsClassifierOf(ClassifierType.Class);
    }

    public bool IsPrimitiveType()
    {
      return IsClassifierOf(ClassifierType.Primitive);
    }

    public bool IsEnumType()
    {
      return kind == Kind.EnumLiteral || IsClassifierOf(ClassifierType.Enumeration);
    }

    public bool IsSimpleType()
    {
      return IsPrimitiveType() || IsEnumType();
    }

    public bool IsSameType(IOclType oclType)
    {
      TOclType other = oclType as TOclType;
      if (other == null || other.kind != kind)
        return false;
      return kind != Kind.Classifier || classifier.IsSame(other.classifier);
    }

    /// <summary>
    /// Everything conforms to Any; a single value conforms to a list type whose element type it
    /// conforms to (it is coerced to a one-element list); a collection conforms to another
    /// collection of the same kind, or to a plain collection, when its element type conforms.
    /// </summary>
    public bool ConformsTo(IOclType oclType)
    {
      TOclType other = (TOclType)oclType;
      switch (other.kind)
      {
        case Kind.Any:
          return true;
        case Kind.Type:
          return kind == Kind.Type;
        case Kind.EnumLiteral:
          return IsEnumType();
        case Kind.AnyObject:
          return IsObjectType();
        case Kind.AnyList:
          return kind != Kind.Any && kind != Kind.Type;
        case Kind.ObjectList:
          return IsObjectListType() || IsObjectType();
      }
      if (kind != Kind.Classifier)
        return false;
      if (other.IsCollectionClassifier())
      {
        if (!IsCollectionClassifier())
          return ConformsTo(other.ElementType);
        CollectionTypeKind otherKind = ((ICollectionType)other.classifier).Kind;
        if (otherKind != CollectionTypeKind.Collection && otherKind != ((ICollectionType)classifier).Kind)
          return false;
        return ElementType.ConformsTo(other.ElementType);
      }
      if (IsCollectionClassifier())
        return false;
      return classifier.IsSame(other.classifier) || classifier.EcoClassifier.ConformsTo(other.classifier);
    }

    public bool HasUmlType()
    {
      return kind == Kind.Classifier;
    }

    private IOclType CollectionOfKind(CollectionTypeKind collectionKind)
    {
      if (!IsCollectionClassifier())
        return this;
      ICollectionKinds kinds = ((ICollectionType)classifier).CollectionKinds;
      switch (collectionKind)
      {
        case CollectionTypeKind.Bag:
          return new TOclType((IClassifier)kinds.BagType);
        case CollectionTypeKind.Set:
          return new TOclType((IClassifier)kinds.SetType);
        case CollectionTypeKind.Sequence:
          return new TOclType((IClassifier)kinds.SequenceType);
        default:
          return new TOclType((IClassifier)kinds.OrderedSetType);
      }
    }

    public IOclType BagType()
    {
      return CollectionOfKind(CollectionTypeKind.Bag);
    }

    public IOclType SetType()
    {
      return CollectionOfKind(CollectionTypeKind.Set);
    }

    public IOclType SequenceType()
    {
      return CollectionOfKind(CollectionTypeKind.Sequence);
    }

    public IOclType OrderedSetType()
    {
      return CollectionOfKind(CollectionTypeKind.OrderedSet);
    }

    /// <summary>The collection of this type; a list type is its own collection type.</summary>
    public IOclType CollectionType
    {
      get
      {
        if (IsListType())
          return this;
        switch (kind)
        {
          case Kind.Classifier:
            return new TOclType((IClassifier)classifier.CollectionType);
          case Kind.AnyObject:
            return objectListType;
          default:
            return anyListType;
        }
      }
    }

    /// <summary>The element type of a list type; any other type is its own element type.</summary>
    public IOclType ElementType
    {
      get
      {
        switch (kind)
        {
          case Kind.AnyList:
            return anyType;
          case Kind.ObjectList:
            return anyObjectType;
        }
        if (IsCollectionClassifier())
          return new TOclType(((ICollectionType)classifier).ElementType);
        return this;
      }
    }

    /// <summary>
    /// The most specific type both conform to; Any (which has no UML type) when there is none.
    /// </summary>
    public IOclType LeastCommonType(IOclType oclType)
    {
      TOclType other = (TOclType)oclType;
      if (ConformsTo(other))
        return other;
      if (other.ConformsTo(this))
        return this;
      if (kind == Kind.Classifier && other.kind == Kind.Classifier)
      {
        if (IsCollectionClassifier() && other.IsCollectionClassifier())
        {
          IOclType elementType = ElementType.LeastCommonType(other.ElementType);
          return elementType.HasUmlType() ? elementType.CollectionType : anyType;
        }
        if (!IsCollectionClassifier() && !other.IsCollectionClassifier())
        {
          IClassifier common = classifier.EcoClassifier.LeastCommonType(other.classifier);
          if (common != null)
            return new TOclType(common);
        }
      }
      return anyType;
    }

    public IClassifier UMLType
    {
      get { return classifier; }
    }
  }
}
