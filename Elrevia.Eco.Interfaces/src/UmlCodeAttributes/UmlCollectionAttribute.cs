/*
 * Attribute allowed only on interfaces, recording the element Type given for that interface.
 */
using System;

namespace Elrevia.Eco.UmlCodeAttributes
{
  [AttributeUsage(AttributeTargets.Interface)]
  public sealed class UmlCollectionAttribute : Attribute
  {
    private Type m_ElementType;

    public UmlCollectionAttribute(Type elementType)
    {
      m_ElementType = elementType;
    }

    public Type ElementType
    {
      get
      {
        return m_ElementType;
      }
    }
  }
}
