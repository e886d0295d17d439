/*
 * Builds variables and constants for a type system by mapping a classifier to an implementation
 * class. The Type-, name- and value-based entry points resolve the classifier through the type
 * system, then call CreateVariable or CreateConstant, which dispatch on ClassifierType. Classes
 * become object references, primitives and enumerations become primitive holders, and collections
 * are split by element type into object or element collections; other kinds throw
 * ArgumentException. The list methods return empty object or element lists, and the variable-list
 * methods hand this factory to a new VariableListImpl.
 */
using Elrevia.Eco.ObjectRepresentation;
using Elrevia.Eco.ObjectRepresentation.Impl;
using System;
using Elrevia.Eco.UmlRt;
using Elrevia.Eco.Globalization;

namespace Elrevia.Eco.Services.Impl
{
  /// <summary>
  /// Service responsible for creating all sorts of variables.
  /// </summary>
  /// 
  public sealed class VariableFactoryServiceImpl : IVariableFactoryService
  {
    /// <summary>
    /// Source of classifiers and predefined types for every creation method.
    /// </summary>
    private IEcoTypeSystem m_TypeSystem;

    /// <summary>
    /// Typesystem for thiss variable factory.
    /// </summary>
    internal IEcoTypeSystem TypeSystem
    {
      get { return m_TypeSystem; }
    }

    /// <summary>
    /// Constructor.
    /// </summary>
    /// <param name="TypeSystem">Typesystem for thiss variable factory.</param>
    public VariableFactoryServiceImpl(IEcoTypeSystem TypeSystem)
    {
      this.m_TypeSystem = TypeSystem;
    }

    /// <summary>
    /// Create a variable of a given Uml type.
    /// </summary>
    /// <param name="t">The type of the variable.</param>
    /// <returns>The new variable.</returns>
    IElement IVariableFactoryService.CreateVariable(Type t)
    {
      if (t == null)
      {
        throw new ArgumentNullException();
      }
      // If the type system finds no classifier and returns null, CreateVariable throws
      // ArgumentNullException.
      return CreateVariable(TypeSystem.GetClassifierByType(t));
    }

    IElement IVariableFactoryService.CreateVariable(string typeName)
    {
      return CreateVariable(TypeSystem.GetClassifierByName(typeName));
    }

    IElement IVariableFactoryService.CreateConstant(object asObject)
    {
      // Null is rejected because the classifier comes from the value's runtime type.
      // CreateConstant with an explicit classifier accepts null.
      if (asObject == null)
      {
        throw new ArgumentNullException();
      }
      return CreateConstant(TypeSystem.GetClassifierByType(asObject.GetType()), asObject);
    }

    /// <summary>
    /// Create a variable of a given Uml type.
    /// </summary>
    /// <param name="c">The class of the variable.</param>
    /// <returns>The new variable.</returns>
    public IElement CreateVariable(IClassifier c)
    {
      if (c == null)
      {
        throw new ArgumentNullException();
      }
      IElement result;
      switch (c.ClassifierType)
      {
        case ClassifierType.Class:
          // Starts as the null-object, through ObjectRefVariableImpl's one-argument constructor.
          result = new ObjectRefVariableImpl(c as IClass);
          break;

        case ClassifierType.Primitive:
        case ClassifierType.Enumeration:
          // Starts unset, so reading its value throws until one is assigned.
          result = new PrimitiveVariableImpl(c as IDataType);
          break;

        case ClassifierType.Collection:
          {
            ICollectionType collectionType = c as ICollectionType;
            // Example: a collection whose element type is a class yields an
            // ObjectCollectionVariableImpl, which removes deleted objects; a collection of
            // primitives yields an ElementCollectionVariableImpl.
            switch (collectionType.ElementType.ClassifierType)
            {
              case ClassifierType.Class:
                result = new ObjectCollectionVariableImpl(collectionType);
                break;

              case ClassifierType.Primitive:
              case ClassifierType.Enumeration:
                // A collection of Enu or Pri
                result = new ElementCollectionVariableImpl(collectionType);
                break;

              default:
                throw new ArgumentException(ResManager.GetString(this, "sUnknownClassifierTypeForElement"));
            }
          }

          break;

        default:
          throw new ArgumentException(ResManager.GetString(this, "sUnknownClassifierType"));
      }
      return result;
    }

    public IElement CreateConstant(IClassifier c, object asObject)
    {
      if (c == null)
      {
        throw new ArgumentNullException();
      }
      IElement result;
      switch (c.ClassifierType)
      {
        case ClassifierType.Class:
          // A null value gives a read-only null-object rather than an error.
          if (asObject == null)
          {
            result = new ObjectRefNullImpl(c.EcoClassifier.TypeSystem);
          }
          else
          {
            IObjectProvider objProv = asObject as IObjectProvider;
            if (objProv == null)
            {
              throw new ArgumentTypeException(typeof(IObjectProvider));
            }
            // The provider's object is cloned read-only, so a variable yields its current object.
            // That object's class must then conform to c.
            result = (objProv.AsIObject() as IElement).CloneValue(true) as IElement;
            if (!(result.UmlType.EcoClassifier.ConformsTo(c)))
            {
              throw new ArgumentTypeException(result.UmlType.ObjectType, c.ObjectType);
            }
          }
          break;

        case ClassifierType.Primitive:
        case ClassifierType.Enumeration:
          // PrimitiveImpl type-checks the value against the data type; null is accepted.
          result = new PrimitiveConstantImpl(c as IDataType, asObject);
          break;

        case ClassifierType.Collection:
          {
            ICollectionType collectionType = c as ICollectionType;
            switch (collectionType.ElementType.ClassifierType)
            {
              case ClassifierType.Class:
                // asObject becomes the collection's initial value.
                result = new ObjectCollectionConstantImpl(collectionType, asObject);
                break;

              case ClassifierType.Primitive:
              case ClassifierType.Enumeration:
                // A collection of Enu or Pri
                result = new ElementCollectionConstantImpl(collectionType, asObject);
                break;

              default:
                throw new ArgumentException(ResManager.GetString(this, "sUnknownClassifierTypeForElement"));
            }
          }

          break;

        default:
          throw new ArgumentException(ResManager.GetString(this, "sUnknownClassifierType"));
      }
      return result;
    }

    public IObjectList CreateUntypedObjectList(bool allowDuplicates)
    {
      // Uses the root class's collection type, so any object can be stored.
      return new ObjectCollectionVariableImpl(m_TypeSystem.PredefinedTypes.RootClassType.CollectionType, null);
    }

    public IObjectList CreateTypedObjectList(IClass umlClass, bool allowDuplicates)
    {
      // Uses the given class's own collection type.
      return new ObjectCollectionVariableImpl(umlClass.CollectionType, null);
    }

    public IElementCollection CreateUntypedElementCollection(bool allowDuplicates)
    {
      // Uses the predefined GenericCollectionType.
      return new ElementCollectionVariableImpl(m_TypeSystem.PredefinedTypes.GenericCollectionType, null);
    }

    #region IVariableFactoryService Members

    IModifiableVariableList IVariableFactoryService.CreateVariableList()
    {
      // An empty list bound to this factory.
      return new VariableListImpl(this);
    }

    IModifiableVariableList IVariableFactoryService.CreateVariableList(string name, IClassifier c)
    {
      // Each overload starts a new list bound to this factory and adds one entry. The
      // object-valued overload adds that entry as a constant.
      IModifiableVariableList variableList = new VariableListImpl(this);
      variableList.Add(name, c);
      return variableList;
    }

    IModifiableVariableList IVariableFactoryService.CreateVariableList(string name, Type t)
    {
      IModifiableVariableList variableList = new VariableListImpl(this);
      variableList.Add(name, t);
      return variableList;
    }

    IModifiableVariableList IVariableFactoryService.CreateVariableList(string name, object valueAsObject)
    {
      IModifiableVariableList variableList = new VariableListImpl(this);
      variableList.AddConstant(name, valueAsObject);
      return variableList;
    }

    IModifiableVariableList IVariableFactoryService.CreateVariableList(string name, IElement value)
    {
      IModifiableVariableList variableList = new VariableListImpl(this);
      variableList.Add(name, value);
      return variableList;
    }

    #endregion
  }
}
