/*
 * Declares BoldDbStructureValidator, a sealed class with no members.
 */
namespace Elrevia.Eco.Internal.Units
{
	using global::System;
	using global::Elrevia.Delphi;
	using global::Elrevia.Delphi.Units;
	using global::Elrevia.Eco.Collections;
	
	public sealed class BoldDbStructureValidator
	{
	}
}
