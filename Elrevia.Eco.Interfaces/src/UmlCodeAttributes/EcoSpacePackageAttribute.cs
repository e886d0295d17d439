/*
 * Attribute recording one Type per use; it may be applied several times, so a target can carry
 * several.
 */
using System;

namespace Elrevia.Eco.UmlCodeAttributes
{
  [AttributeUsage(AttributeTargets.All, AllowMultiple=true)]
  public sealed class EcoSpacePackageAttribute : Attribute
  {
    private Type m_Package;

    public EcoSpacePackageAttribute(Type package)
    {
      m_Package = package;
    }

    public Type Package
    {
      get
      {
        return m_Package;
      }
    }
  }
}
