/*
 * Holds string helpers for Delphi-style code running on .NET. Format turns a Delphi % format
 * string into one .NET composite format call per specifier. Other helpers compare text
 * case-insensitively, read the lower and upper bounds of multiplicity strings such as "0..*", and
 * convert a StringCollection to and from comma text or CRLF-separated text. Positions are mostly
 * 1-based, as Pos and Copy expect, and are shifted by one when a string is indexed directly.
 */
namespace Elrevia.Eco.Internal.Units
{
	using System;
	using System.Collections.Specialized;
	using System.Runtime.InteropServices;
	using System.Text;
	using Elrevia.Delphi;
	
	public sealed class BoldUtils
	{
		/// <summary>
		/// The Delphi System unit's type initializer is forced to run before InitializeStatics,
		/// because Pos, Copy, CompareStrings and CurrentException belong to that unit.
		/// </summary>
		static BoldUtils()
		{
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Elrevia.Delphi.Units.System).TypeHandle);
			InitializeStatics();
		}
		
		/// <summary>
		/// Every malformed specifier found by AppendFormatted ends here, as a FormatException whose
		/// message comes from the System unit.
		/// </summary>
		internal static void  ThrowInvalidFormat()
		{
			throw new System.FormatException(Elrevia.Delphi.Units.System.__n1ed976cf218efd4876055e6d(typeof(Elrevia.Delphi.Units.System), "Elrevia.Delphi.System:SInvalidFormatString"));
		}
		
		/// <summary>
		/// Walks the format one character at a time. Plain characters are copied. Each % specifier
		/// is rebuilt as a .NET item "{0[,width][:type[precision]]}" and passed to AppendFormat
		/// together with a single argument, so the placeholder index is always 0 and argIndex picks
		/// the element of args. An index or count past the end of args raises the array's
		/// IndexOutOfRangeException. The return value is the length of the whole builder, including
		/// any text that was already in it.
		/// </summary>
		internal static uint AppendFormatted(ref StringBuilder output, [System.Runtime.InteropServices.In] System.String format, uint length, [System.Runtime.InteropServices.In] System.Object[] args, System.IFormatProvider provider)
		{
			uint position = 1;
			StringBuilder spec = null;
			uint formatLength;
			uint argIndex = 0;
			formatLength = (uint) (format == null?0:format.Length);
			spec = new StringBuilder();
			uint result;
			if (position <= formatLength)
			{
				do 
				{
					if (format[(int) position - 1] == '%')
					{
						// A lone % at the very end ends the loop and writes nothing; "%%" writes
						// one literal %.
						position = position + 1;
						if (position > formatLength)
							break;
						if (format[(int) position - 1] == '%')
						{
							output.Append(format[(int) position - 1]);
						}
						else
						{
							// spec is reused for every specifier, so it is reset to "{0," each
							// time; "{0," is three characters long, which is why the checks below
							// compare against 3.
							spec.Length = 0;
							spec.Append("{0,");
							if (format[(int) position - 1] == '-')
							{
								spec.Append('-');
								position = position + 1;
							}
							// "*" takes the width from the next argument. Otherwise digits are
							// read, but only while position < formatLength, so a digit in the last
							// position is left for the type switch, which then throws (for example
							// "%5").
							if (format[(int) position - 1] == '*')
							{
								spec.Append(args[(int) argIndex]);
								argIndex = argIndex + 1;
								position = position + 1;
							}
							else
							{
								while (position < formatLength && System.Char.IsDigit(format[(int) position - 1]))
								{
									spec.Append(format[(int) position - 1]);
									position = position + 1;
								}
							}
							if (position > formatLength)
								ThrowInvalidFormat();
							uint precisionStart;
							int precisionLength;
							// A ':' means the digits just read were an argument index, not a
							// width. For "%1:s" the "1" is parsed into argIndex, spec goes back to
							// "{0,", and the width is read again.
							if (format[(int) position - 1] == ':')
							{
								position = position + 1;
								System.String indexText = null;
								if (spec.Length > 3)
								{
									indexText = spec.ToString(3, spec.Length - 3);
									argIndex = (uint) System.Int32.Parse(indexText);
									spec.Length = 3;
								}
								else
								{
									argIndex = 0;
								}
								if (format[(int) position - 1] == '-')
								{
									spec.Append('-');
									position = position + 1;
								}
								if (format[(int) position - 1] == '*')
								{
									spec.Append(args[(int) argIndex]);
									argIndex = argIndex + 1;
									position = position + 1;
								}
								else
								{
									while (position < formatLength && System.Char.IsDigit(format[(int) position - 1]))
									{
										spec.Append(format[(int) position - 1]);
										position = position + 1;
									}
								}
							}
							// If no width was added, the dangling comma is dropped, turning "{0,"
							// into "{0".
							if (spec.Length == 3)
								spec.Length = 2;
							if (position > formatLength)
								ThrowInvalidFormat();
							if (format[(int) position - 1] == '.')
							{
								position = position + 1;
								if (format[(int) position - 1] == '*')
								{
									// With ".*" the precision comes from the next argument, which
									// must be a boxed Int32. precisionLength of -1 tells the code
									// below to append that number instead of copying text from the
									// format.
									precisionStart = (uint) (System.Int32) args[(int) argIndex];
									precisionLength = - 1;
									argIndex = argIndex + 1;
									position = position + 1;
								}
								else
								{
									// precisionStart is the 0-based index of the first precision
									// digit. For "%.2f" it indexes the '2', and the loop stops at
									// 'f', so precisionLength is 1.
									precisionStart = position - 1;
									while (position < formatLength && System.Char.IsDigit(format[(int) position - 1]))
										position = position + 1;
									precisionLength = (int) (position - precisionStart) - 1;
								}
							}
							else
							{
								precisionStart = 0;
								precisionLength = 0;
							}
							spec.Append(':');
							// Maps the Delphi type letter to a .NET format letter. d and u become
							// 'd'; e, f, g, n and x keep their case; m becomes 'c' (currency); p
							// becomes 'x'. s adds nothing, and any other character throws.
							switch (format[(int) position - 1])
							{
								
								case 'D': 
								case 'U': 
								case 'd': 
								case 'u': 
									spec.Append('d');
									break;
								
								case 'E': 
								case 'F': 
								case 'G': 
								case 'N': 
								case 'X': 
								case 'e': 
								case 'f': 
								case 'g': 
								case 'n': 
								case 'x': 
									spec.Append(format[(int) position - 1]);
									break;
								
								case 'M': 
								case 'm': 
									spec.Append('c');
									break;
								
								case 'P': 
								case 'p': 
									spec.Append('x');
									break;
								
								case 'S': 
								case 's': 
									break;
								
								default: 
									ThrowInvalidFormat();
									break;
								
							}
							// The precision is appended after the type letter, so "%-8.3f" becomes
							// "{0,-8:f3}".
							if (precisionLength > 0)
								spec.Append(format, (int) precisionStart, precisionLength);
							else if (precisionLength < 0)
								spec.Append(precisionStart);
							spec.Append('}');
							// Consumes exactly one argument per specifier. After "%1:s", the next
							// specifier without an index uses args[2].
							output.AppendFormat(provider, spec.ToString(), args[(int) argIndex]);
							argIndex = argIndex + 1;
						}
					}
					else
						output.Append(format[(int) position - 1]);
					position = position + 1;
				}
				while (position <= formatLength);
			}
			result = (uint) output.Length;
			return result;
		}
		/// <summary>
		/// The builder starts at twice the message length. The current thread culture's
		/// NumberFormat controls separators and the currency symbol. A null Message gives an empty
		/// string.
		/// </summary>
		public static System.String Format(System.String Message, params System.Object[] Args)
		{
			System.String result;
			StringBuilder builder = new StringBuilder((Message == null?0:Message.Length) << 1);
			AppendFormatted(ref builder, Message, (uint) (Message == null?0:Message.Length), Args, System.Threading.Thread.CurrentThread.CurrentCulture.NumberFormat);
			result = builder.ToString();
			return result;
		}
		/// <summary>
		/// Compares two strings in the current culture, ignoring case; 0 means equal.
		/// </summary>
		public static int AnsiCompareText(System.String S1, System.String S2)
		{
			return System.String.Compare(S1, S2, true, System.Globalization.CultureInfo.CurrentCulture);
		}
		/// <summary>
		/// Formats the date with the current culture's short date pattern and the time with its
		/// long time pattern, separated by one space.
		/// </summary>
		public static System.String LongLoggableTimeStamp()
		{
			System.String result;
			System.DateTime now = new System.DateTime();
			now = System.DateTime.Now;
			result = now.ToShortDateString() + " " + System.DateTime.Now.ToLongTimeString();
			return result;
		}
		/// <summary>
		/// Obj is passed by ref, so the caller's own variable is set to null after
		/// TObjectHelper.Free has been called on the object.
		/// </summary>
		public static void  FreeAndNil(ref System.Object Obj)
		{
			TObjectHelper.Free(Obj);
			Obj = null;
		}
		/// <summary>
		/// Unlike AnsiCompareText, this compares with the invariant culture, so the two can
		/// disagree for culture-specific case rules.
		/// </summary>
		public static bool AnsiSameText(System.String S1, System.String S2)
		{
			bool result;
			result = System.String.Compare(S1, S2, true, System.Globalization.CultureInfo.InvariantCulture) == 0;
			return result;
		}
		/// <summary>
		/// For ["a","b"] with ", ", "(" and ")" the result is "(a, b)". An empty collection returns
		/// "" without PreString or PostString.
		/// </summary>
		public static System.String BoldSeparateStringCollection(System.Collections.Specialized.StringCollection strings, [System.Runtime.InteropServices.In] System.String Separator, [System.Runtime.InteropServices.In] System.String PreString, [System.Runtime.InteropServices.In] System.String PostString)
		{
			System.Text.StringBuilder builder = new System.Text.StringBuilder();
			if (strings.Count > 0)
			{
				builder.Append(PreString);
				for (int index = 0; index <= strings.Count - 2; index++)
				{
					builder.Append(strings[index]);
					builder.Append(Separator);
				}
				builder.Append(strings[strings.Count - 1]);
				builder.Append(PostString);
			}
			return builder.ToString();
		}
		public static int StrToIntDef(System.String s, int @default)
		{
			int result;
			try
			{
				result = System.Int32.Parse(s);
			}
			catch (System.Exception exception)
			{
				// A non-Exception object thrown from other code arrives wrapped in
				// RuntimeWrappedException, so it is unwrapped. CurrentException holds the raised
				// object only while the handler runs and is set back to null.
				System.Object raised = exception is System.Runtime.CompilerServices.RuntimeWrappedException ? ((System.Runtime.CompilerServices.RuntimeWrappedException) exception).WrappedException : exception;
				Elrevia.Delphi.Units.System.CurrentException = raised;
				result = @default;
				Elrevia.Delphi.Units.System.CurrentException = null;
			}
			return result;
		}
		/// <summary>
		/// Empty or blank text gives 0, and "n" or "*" gives 0. Otherwise the text before ".." is
		/// parsed: "1..*" gives 1, and "x..5" gives -1. A single number such as " 3 " gives 3, or 0
		/// if it cannot be parsed.
		/// </summary>
		public static int GetLowerLimitForMultiplicity([System.Runtime.InteropServices.In] System.String Multiplicity)
		{
			int rangePosition = Elrevia.Delphi.Units.System.Pos("..", Multiplicity);
			int result;
			if (Elrevia.Delphi.Units.System.CompareStrings(Multiplicity, System.String.Empty) == 0 || Elrevia.Delphi.Units.System.CompareStrings(Multiplicity.Trim(), System.String.Empty) == 0)
				result = 0;
			else if (rangePosition == 0)
			{
				if (Elrevia.Delphi.Units.System.CompareStrings(Multiplicity, "n") == 0 || Elrevia.Delphi.Units.System.CompareStrings(Multiplicity, "*") == 0)
					result = 0;
				else
				{
					result = StrToIntDef(Multiplicity.Trim(), 0);
				}
			}
			else
			{
				result = StrToIntDef(Elrevia.Delphi.Units.System.Copy(Multiplicity, 1, rangePosition - 1).Trim(), -1);
			}
			return result;
		}
		/// <summary>
		/// Empty text means an upper bound of 1. The bound is the text after "..", or the whole
		/// text. "n", "*", text that cannot be parsed and any negative number all become
		/// Int32.MaxValue, so "0..1" gives 1 and "1..*" gives MaxValue.
		/// </summary>
		public static int GetUpperLimitForMultiplicity([System.Runtime.InteropServices.In] System.String Multiplicity)
		{
			int result;
			if (Elrevia.Delphi.Units.System.CompareStrings(Multiplicity, System.String.Empty) == 0 || Elrevia.Delphi.Units.System.CompareStrings(Multiplicity.Trim(), System.String.Empty) == 0)
				result = 1;
			else
			{
				int rangePosition = Elrevia.Delphi.Units.System.Pos("..", Multiplicity);
				System.String upperText;
				if (rangePosition == 0)
					upperText = Multiplicity;
				else
					upperText = Elrevia.Delphi.Units.System.Copy(Multiplicity, rangePosition + 2, System.Int32.MaxValue);
				upperText = upperText.Trim();
				if (Elrevia.Delphi.Units.System.CompareStrings(upperText, "n") == 0 || Elrevia.Delphi.Units.System.CompareStrings(upperText, "*") == 0)
				{
					result = System.Int32.MaxValue;
				}
				else
				{
					result = StrToIntDef(upperText, System.Int32.MaxValue);
				}
			}
			if (result < 0)
				result = System.Int32.MaxValue;
			return result;
		}
		public static System.String StringCollectionToCommatext(System.Collections.Specialized.StringCollection strCollection)
		{
			System.String item;
			// The starting capacity is twice the item count plus the length of the collection's
			// ToString() text; this only affects how much memory is reserved at first.
			System.Text.StringBuilder builder = new System.Text.StringBuilder((strCollection.Count << 1) + ((System.Object) strCollection).ToString().Length);
			for (int index = 0; index <= strCollection.Count - 1; index++)
			{
				// Quotes are doubled before the check, so an item a"b is written as "a""b". Only
				// items containing a comma, apostrophe, double quote, space or tab are wrapped in quotes.
				item = strCollection[index].Replace("\"", "\"\"");
				if (item.IndexOf(',') > - 1 || item.IndexOf('\'') > - 1 || item.IndexOf('"') > - 1 || item.IndexOf(' ') > - 1 || item.IndexOf('\t') > - 1)
					item = "\"" + item + "\"";
				builder.Append(item);
				if (index < strCollection.Count - 1)
					builder.Append(',');
			}
			return builder.ToString();
		}
		/// <summary>
		/// Every item, including the last, is followed by CRLF, so ["a","b"] gives "a\r\nb\r\n" and
		/// an empty collection gives "".
		/// </summary>
		public static System.String StringCollectionToString(System.Collections.Specialized.StringCollection strCol)
		{
			System.String result;
			System.Text.StringBuilder builder = new System.Text.StringBuilder();
			for (int index = 0; index <= strCol.Count - 1; index++)
			{
				builder.Append(strCol[index]);
				builder.Append("\r\n");
			}
			result = builder.ToString();
			return result;
		}
		public static void  StringCollectionAppend(System.Collections.Specialized.StringCollection targetCollection, System.Collections.Specialized.StringCollection appendCollection)
		{
			for (int index = 0; index <= appendCollection.Count - 1; index++)
			{
				targetCollection.Add(appendCollection[index]);
			}
		}
		/// <summary>
		/// Replaces the contents with the lines of Value, split on CRLF only. "a\r\nb" gives [a,
		/// b]. "a\r\n" gives just [a], because the remainder is added only when it is not empty.
		/// "\r\n\r\n" gives ["", ""].
		/// </summary>
		public static void  StringCollectionSetText(System.Collections.Specialized.StringCollection strCol, System.String Value)
		{
			strCol.Clear();
			int position;
			int start = 1;
			int separatorLength = 2;
			position = Elrevia.Delphi.Units.System.Pos("\r\n", Value);
			if (position > 0)
			{
				do 
				{
					strCol.Add(Elrevia.Delphi.Units.System.Copy(Value, start, position - start));
					start = position + separatorLength;
					// IndexOf takes a 0-based start, so start - 1 is used, and 1 is added to the
					// result to get back to the 1-based position (0 when not found).
					position = Value.IndexOf("\r\n", start - 1) + 1;
				}
				while (position > 0);
			}
			if (start <= (Value == null?0:Value.Length))
				strCol.Add(Elrevia.Delphi.Units.System.Copy(Value, start, (Value == null?0:Value.Length) - start + 1));
		}
		
		/// <summary>
		/// position is 1-based and must point at the opening quote. If it does not, "" is returned
		/// and position is unchanged. A doubled quote inside gives one quote character. On return
		/// position is just past the closing quote: for "a""b",c it returns a"b with position on
		/// the comma.
		/// </summary>
		internal static System.String ExtractQuotedString([System.Runtime.InteropServices.In] System.String text, System.Char quote, ref int position)
		{
			int length;
			int start;
			bool done;
			StringBuilder builder = null;
			System.String result;
			if (Elrevia.Delphi.Units.System.CompareStrings(text, System.String.Empty) == 0 || text[position - 1] != quote)
			{
				result = System.String.Empty;
			}
			else
			{
				builder = new StringBuilder();
				length = text == null?0:text.Length;
				done = false;
				position = position + 1;
				start = position;
				while (position <= length && !done)
				{
					if (text[position - 1] == quote)
					{
						// A closing quote is one that is at the end of the text or is not followed
						// by another quote. If no closing quote exists, only the pieces before the
						// last doubled quote end up in the result, and position ends at length +
						// 1.
						if (position == length || text[position + 1 - 1] != quote)
						{
							builder.Append(Elrevia.Delphi.Units.System.Copy(text, start, position - start));
							done = true;
						}
						else
						{
							position = position + 1;
							builder.Append(Elrevia.Delphi.Units.System.Copy(text, start, position - start));
							start = position + 1;
						}
					}
					position = position + 1;
				}
				result = builder.ToString();
			}
			return result;
		}
		/// <summary>
		/// Replaces the contents by parsing comma text. Characters 1 to 32 (controls and space) are
		/// skipped around items. Unquoted items end at a comma or at any such character, so "a b"
		/// gives two items. Quoted items are read by ExtractQuotedString, which undoes the quote
		/// doubling done by StringCollectionToCommatext. A null Value throws on Value.Length.
		/// </summary>
		public static void  StringCollectionSetCommaText(System.Collections.Specialized.StringCollection strCol, System.String Value)
		{
			strCol.Clear();
			int length;
			int position = 1;
			length = Value.Length;
			while (position <= length && ((int) Value[position - 1] >= 1 && (int) Value[position - 1] <= 32))
				position = position + 1;
			if (position <= length)
			{
				do 
				{
					System.String item;
					if (Value[position - 1] == '"')
						item = ExtractQuotedString(Value, '"', ref position);
					else
					{
						int start = position;
						// An unquoted item that starts directly on a comma is empty, so "a,,b"
						// gives [a, "", b].
						while (position <= length && (Value[position - 1] > 32 && Value[position - 1] != ','))
							position = position + 1;
						item = Elrevia.Delphi.Units.System.Copy(Value, start, position - start);
					}
					strCol.Add(item);
					while (position <= length && ((int) Value[position - 1] >= 1 && (int) Value[position - 1] <= 32))
						position = position + 1;
					if (position <= length && Value[position - 1] == ',')
					{
						int next = position;
						next = next + 1;
						// A comma as the last character adds a final empty item, so "a, b," gives
						// [a, b, ""]. The loop below then steps past the comma and any spaces
						// after it.
						if (next > length)
							strCol.Add("");
						do 
						{
							position = position + 1;
							if (position > length)
								break;
						}
						while ((int) Value[position - 1] >= 1 && (int) Value[position - 1] <= 32);
					}
				}
				while (position <= length);
			}
		}
		
		public static void  InitializeStatics()
		{
		}
	}
	
}
