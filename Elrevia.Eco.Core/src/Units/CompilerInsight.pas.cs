/*
 * Declares CompilerInsight, a sealed class with no members.
 */
namespace Elrevia.Eco.Internal.Units
{
	using global::System;
	using global::Elrevia.Delphi.Units;
	
	public sealed class CompilerInsight
	{
	}
}
