/*
 * Attribute recording a name for any target; the parameterless constructor uses "ECOModel".
 */
using System;

namespace Elrevia.Eco.UmlCodeAttributes
{
  [AttributeUsage(AttributeTargets.All)]
  public sealed class EcoSpaceAttribute : Attribute
  {
    const string modelDefaultName = "ECOModel";
    private string m_Name;

    public EcoSpaceAttribute(string name)
    {
      m_Name = name;
    }

    public EcoSpaceAttribute() : this(modelDefaultName)
    {
    }

    public string Name
    {
      get
      {
        return m_Name;
      }
    }
  }
}
