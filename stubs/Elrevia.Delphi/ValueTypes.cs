// Stands in for the Elrevia.Delphi language runtime library: its string and boolean value types.
namespace Elrevia.Delphi
{
	/// <summary>A length-prefixed byte string: Data[0] holds the length, the bytes follow.</summary>
	public struct ShortString
	{
		public byte[] Data;
	}

	/// <summary>A one-byte boolean: zero is false, any other value true.</summary>
	public struct ByteBool
	{
		private sbyte value;

		public static explicit operator sbyte(ByteBool b)
		{
			return b.value;
		}

		public static explicit operator ByteBool(sbyte v)
		{
			ByteBool b;
			b.value = v;
			return b;
		}
	}

	/// <summary>A two-byte boolean: zero is false, any other value true.</summary>
	public struct WordBool
	{
		private short value;

		public static explicit operator short(WordBool b)
		{
			return b.value;
		}

		public static explicit operator WordBool(short v)
		{
			WordBool b;
			b.value = v;
			return b;
		}
	}

	/// <summary>A four-byte boolean: zero is false, any other value true.</summary>
	public struct LongBool
	{
		private int value;

		public static explicit operator int(LongBool b)
		{
			return b.value;
		}

		public static explicit operator LongBool(int v)
		{
			LongBool b;
			b.value = v;
			return b;
		}
	}
}
