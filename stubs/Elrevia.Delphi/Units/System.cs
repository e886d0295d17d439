// Stands in for the Elrevia.Delphi language runtime library: the System unit's routines the core
// calls. Inside this class the name System means the class, so .NET types are written global::.
namespace Elrevia.Delphi.Units
{
	public class System
	{
		/// <summary>The exception being handled, held while a handler runs; null outside one.</summary>
		public static object CurrentException;

		/// <summary>
		/// Looks a resource string up in the resources of the unit type's assembly. A key
		/// "Unit:Name" is read as Name from the resource Unit.resources; where there is no such
		/// resource or entry, the key itself is returned.
		/// </summary>
		public static string LoadResString(global::System.Type unit, string key)
		{
			if (key == null)
				return null;
			int colon = key.IndexOf(':');
			string baseName = colon < 0 ? unit.FullName : key.Substring(0, colon);
			string name = colon < 0 ? key : key.Substring(colon + 1);
			global::System.Reflection.Assembly assembly = unit.Assembly;
			if (global::System.Array.IndexOf(assembly.GetManifestResourceNames(), baseName + ".resources") < 0)
				return key;
			string text = new global::System.Resources.ResourceManager(baseName, assembly).GetString(name);
			return text ?? key;
		}

		public static string __n1ed976cf218efd4876055e6d(global::System.Type unit, string key)
		{
			return LoadResString(unit, key);
		}

		public static string LoadResourceString(global::System.Type unit, string key)
		{
			return LoadResString(unit, key);
		}

		public static string GetResourceString(global::System.Type unit, string key)
		{
			return LoadResString(unit, key);
		}

		/// <summary>The text of a message with its id; the key names where it came from.</summary>
		public static string IDStr(string text, long id, string key)
		{
			return text ?? key;
		}

		/// <summary>Ordinal comparison in which null equals the empty string.</summary>
		public static int CompareStrings(string s1, string s2)
		{
			return string.CompareOrdinal(s1 ?? "", s2 ?? "");
		}

		/// <summary>
		/// Up to count characters of s from the 1-based index; an index below 1 counts as 1, and
		/// nothing past the end is taken.
		/// </summary>
		public static string Copy(string s, int index, int count)
		{
			if (s == null)
				return "";
			if (index < 1)
				index = 1;
			if (index > s.Length || count <= 0)
				return "";
			return s.Substring(index - 1, global::System.Math.Min(count, s.Length - index + 1));
		}

		/// <summary>The 1-based position of the first substr in s; 0 where there is none.</summary>
		public static int Pos(string substr, string s)
		{
			if (string.IsNullOrEmpty(substr) || s == null)
				return 0;
			return s.IndexOf(substr, global::System.StringComparison.Ordinal) + 1;
		}

		/// <summary>
		/// Writes s into dest as a short string of at most maxLength bytes: the length first, then
		/// the bytes in the system's default encoding. A null s gives the empty string.
		/// </summary>
		public static void StringToShortString(ref byte[] dest, int maxLength, string s)
		{
			byte[] bytes = global::System.Text.Encoding.Default.GetBytes(s ?? "");
			int length = global::System.Math.Min(global::System.Math.Min(bytes.Length, maxLength), 255);
			if (dest == null || dest.Length < length + 1)
				dest = new byte[length + 1];
			dest[0] = (byte)length;
			global::System.Array.Copy(bytes, 0, dest, 1, length);
		}

		/// <summary>Copies the short string src (its length byte and bytes) into dest.</summary>
		public static void AssignShortString(ref byte[] dest, byte[] src)
		{
			int length = src == null || src.Length == 0 ? 0 : global::System.Math.Min((int)src[0], src.Length - 1);
			if (dest == null || dest.Length < length + 1)
				dest = new byte[length + 1];
			dest[0] = (byte)length;
			if (length > 0)
				global::System.Array.Copy(src, 1, dest, 1, length);
		}
	}
}
