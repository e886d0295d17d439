using System;
using Elrevia.Eco.Internal.Units;
using System.Runtime.InteropServices;
namespace Elrevia.Eco.Internal.Units
{
	public sealed class BoldNameExpander
	{
		public static bool BoldNameExpanderMapAnsiCharacters = false;
		public static bool BoldSQLNameExpanderUpperCaseNames = false;

		// Static initializer shim
		static BoldNameExpander()
		{
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Elrevia.Delphi.Units.System).TypeHandle);
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(BoldPMDefs).TypeHandle);
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(BoldDefaultTaggedValues).TypeHandle);
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(BoldMoldConsts).TypeHandle);
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(BoldTaggedValueSupport).TypeHandle);
			InitNameExpander();
		}
		/// <summary>
		/// Static initializer
		/// </summary>
		public static void InitNameExpander()
		{
		}

		/// <summary>
		/// Expands the name first, then maps its characters, then truncates to MaxIdentifierLength.
		/// Truncation comes last so the length limit applies to the final text.
		/// </summary>
		public static string BoldExpandSqlName(string Name, string ReplacementName, int MaxIdentifierLength)
		{
			var Expander = new PlainObject();
			return Expander.TruncateName(Expander.MapCharacters(Expander.ExpandName(Name, ReplacementName)), MaxIdentifierLength);
		}
		internal static string ReplacePrefixTag([In()] ref ExpansionContext context, [In()] string value)
		{
			int position;
			string result;
			do
			{
				// Values shorter than eight characters, which is the length of the tag, cannot
				// hold it and come back unchanged. A null value also comes back as null.
				if((value == null ? 0 : value.Length) < 8)
				{
					result = value;
					break;
				}
				// Pos counts from 1 and gives 0 when the text is not found. The exact-case tag is
				// tried first; only then is the uppercased copy searched, so a mixed-case tag such
				// as "<prefix>" also matches.
				position = Elrevia.Delphi.Units.System.Pos("<Prefix>", value);
				if(position == 0)
				{
					position = Elrevia.Delphi.Units.System.Pos("<PREFIX>", value.ToUpper());
				}
				if(position != 0)
				{
					// Keeps the text before the tag, puts the prefix in its place, and handles the
					// rest the same way through recursion. With prefix "T_", the value
					// "<Prefix>A<PREFIX>B" becomes "T_AT_B". The tag text is never searched again
					// after it is replaced, so a prefix holding the tag does not loop.
					result = string.Concat(Elrevia.Delphi.Units.System.Copy(value, 1, position-1), context.Prefix, ReplacePrefixTag(ref context, Elrevia.Delphi.Units.System.Copy(value, position + 8, int.MaxValue)));
				}
				else
				{
					result = value;
				}
			}
			while(false);
			return result;
		}
		/// <summary>
		/// Replaces the prefix tags before the SQL expansion, so the inserted prefix also counts
		/// toward the truncation length.
		/// </summary>
		public static string BoldExpandPrefix(string value, [In()] string ReplacementName, [In()] string Prefix, int MaxIdentifierLength)
		{
			ExpansionContext _BoldExpanderArgs;
			_BoldExpanderArgs.Prefix = Prefix;
			return BoldExpandSqlName(ReplacePrefixTag(ref _BoldExpanderArgs, value), ReplacementName, MaxIdentifierLength);
		}
	}

	/// <summary>
	/// Carries the prefix that ReplacePrefixTag puts in place of each "&lt;Prefix&gt;" tag.
	/// </summary>
	[StructLayout(LayoutKind.Auto)]
	internal struct ExpansionContext
	{
		public string Prefix;
	}

	/// <summary>
	/// The three steps of BoldExpandSqlName: expand the "&lt;Name&gt;" tag, map the characters, truncate.
	/// </summary>
	internal sealed class PlainObject
	{
		/// <summary>
		/// Every "&lt;Name&gt;" tag, in any case, becomes ReplacementName. The whole result is
		/// uppercased when BoldSQLNameExpanderUpperCaseNames is set.
		/// </summary>
		public string ExpandName(string Name, string ReplacementName)
		{
			string result = Name == null ? "" : Name;
			int position = result.ToUpper().IndexOf("<NAME>", StringComparison.Ordinal);
			while (position >= 0)
			{
				result = string.Concat(result.Substring(0, position), ReplacementName, result.Substring(position + 6));
				position = result.ToUpper().IndexOf("<NAME>", position + (ReplacementName == null ? 0 : ReplacementName.Length), StringComparison.Ordinal);
			}
			if (BoldNameExpander.BoldSQLNameExpanderUpperCaseNames)
			{
				result = result.ToUpper();
			}
			return result;
		}

		/// <summary>
		/// With BoldNameExpanderMapAnsiCharacters set, accented letters lose their accents (for
		/// example "é" becomes "e"); otherwise the name is kept as it is.
		/// </summary>
		public string MapCharacters(string Name)
		{
			if (!BoldNameExpander.BoldNameExpanderMapAnsiCharacters || Name == null)
			{
				return Name;
			}
			System.Text.StringBuilder result = new System.Text.StringBuilder(Name.Length);
			foreach (char c in Name.Normalize(System.Text.NormalizationForm.FormD))
			{
				if (System.Globalization.CharUnicodeInfo.GetUnicodeCategory(c) != System.Globalization.UnicodeCategory.NonSpacingMark)
				{
					result.Append(c);
				}
			}
			return result.ToString().Normalize(System.Text.NormalizationForm.FormC);
		}

		/// <summary>
		/// Cuts the name to MaxIdentifierLength characters. A negative length (the configuration
		/// default of -1) means no limit.
		/// </summary>
		public string TruncateName(string Name, int MaxIdentifierLength)
		{
			if (MaxIdentifierLength < 0 || Name == null || Name.Length <= MaxIdentifierLength)
			{
				return Name;
			}
			return Name.Substring(0, MaxIdentifierLength);
		}
	}
}
