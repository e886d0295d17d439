/*
 * Marker attribute with no data, allowed on any target.
 */
using System;

namespace Elrevia.Eco.UmlCodeAttributes
{
	[AttributeUsage(AttributeTargets.All)]
	public sealed class EcoAutoMaintainedAttribute : Attribute
	{
	  public EcoAutoMaintainedAttribute()
    {
    }
  }
}
