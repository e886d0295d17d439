/*
 * Classifies single characters as ASCII digits or ASCII letters.
 */
namespace Elrevia.Eco.Internal.Units
{
	using global::System;
	using global::Elrevia.Delphi;
	using global::Elrevia.Delphi.Units;
	using global::Elrevia.Delphi.Exceptions;
	
	public sealed class BoldRegionDefinitionParser
	{

		internal static bool IsDigit(char c)
		{
			int tempAux;
			// Unsigned wrap-around lets one comparison check the range: '/' gives -1, read as
			// 4294967295, which exceeds 9, while '5' gives 5.
			if (((uint)((ushort)c - (ushort)'0')) > 9)
				tempAux = 0;
			else
				tempAux = 1;
			return tempAux != 0;
		}

		internal static bool IsLetter(char c)
		{
			int tempAux;
			if ((((uint)((ushort)c - (ushort)'A')) <= 25) || (((uint)((ushort)c - (ushort)'a')) <= 25))
				tempAux = 1;
			else
				tempAux = 0;
			return tempAux != 0;
		}
	}
}
