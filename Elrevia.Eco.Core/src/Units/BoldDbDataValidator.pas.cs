/*
 * Holds SQL templates for checking stored object data and repairing it. Queries find orphaned
 * rows, missing owner rows, type mismatches, dangling references and links, duplicate links and
 * unknown types, and statements insert, nullify, delete and select rows by BOLD_ID. In these
 * templates -1 marks an empty reference.
 */
namespace Elrevia.Eco.Internal.Units
{
	using global::System;
	using global::Elrevia.Delphi;
	using global::Elrevia.Delphi.Units;
	using global::Elrevia.Eco.Collections;
	
	public sealed class BoldDbDataValidator
	{
		internal static readonly string OrphanSelectSql = "SELECT OWN.BOLD_ID, OWN.BOLD_TYPE \r\nFROM %s OWN \r\nWHERE NOT EXISTS(\r\n  SELECT PARENT.BOLD_ID \r\n  FROM %s PARENT \r\n  WHERE PARENT.BOLD_ID = OWN.BOLD_ID)";
		internal static readonly string MissingOwnerSql = "SELECT PARENT.BOLD_ID, PARENT.BOLD_TYPE \r\nFROM %s PARENT\r\nWHERE PARENT.BOLD_TYPE IN (%s) AND\r\n      NOT EXISTS(\r\n          SELECT BOLD_ID\r\n          FROM %s OWN \r\n          WHERE OWN.BOLD_ID = PARENT.BOLD_ID)";
		internal static readonly string TypeMismatchSql = "SELECT PARENT.BOLD_ID, PARENT.BOLD_TYPE, OWN.BOLD_TYPE\r\nFROM %s PARENT, %s OWN\r\nWHERE (PARENT.BOLD_ID = OWN.BOLD_ID) AND\r\n      (PARENT.BOLD_TYPE <> OWN.BOLD_TYPE)";
		/// <summary>
		/// Placeholders follow indexed Format, where %0:s reuses the first argument. Arguments
		/// (column, owning table, related table) therefore fill the column three times and the
		/// related table through %2:s.
		/// </summary>
		internal static readonly string RelatedNotFoundSql = "SELECT OWN.%s, OWN.BOLD_ID\r\nFROM %s OWN\r\nWHERE OWN.%0:s <> -1 AND NOT EXISTS (\r\n  SELECT RELATED.BOLD_ID\r\n  FROM %2:s RELATED\r\n  WHERE RELATED.BOLD_ID = OWN.%0:s)";
		internal static readonly string DuplicateLinkSql = "SELECT LINKTABLE.BOLD_ID, LINKTABLE.%s, LINKTABLE.%s, COUNT(*)\r\nFROM %s LINKTABLE\r\nGROUP BY LINKTABLE.%0:s, LINKTABLE.%1:s\r\nHAVING COUNT(*) >= 2\r\nORDER BY %0:s, %1:s";
		internal static readonly string NullReferenceSql = "SELECT BOLD_ID\r\nFROM %s\r\nWHERE %s = -1 or %s = -1";
		internal static readonly string DanglingLinkSql = "SELECT LT.BOLD_ID\r\nFROM %s LT\r\nWHERE NOT EXISTS (SELECT T.BOLD_ID FROM %s T WHERE LT.%s = T.BOLD_ID)";

		internal static readonly string UnknownTypeSql = "SELECT BOLD_ID, BOLD_TYPE \r\nFROM %s\r\nWHERE NOT BOLD_TYPE IN (%s)";
		internal static readonly string MismatchedLinkSql = "SELECT T1.BOLD_ID, T1.BOLD_TYPE \r\nFROM %s T1, %s T2 \r\nWHERE (T1.%s = T2.BOLD_ID) and (T2.%s <> T1.BOLD_ID)";

		/// <summary>
		/// No comma follows BOLD_TYPE, so the second and fifth arguments must each begin with a
		/// comma or be empty, for example ", NAME" and ", 'x'".
		/// </summary>
		internal static readonly string InsertRowSql = "INSERT INTO %s (BOLD_ID, BOLD_TYPE%s) VALUES (%s, %s%s)";
		/// <summary>
		/// The IN (%s) slot takes a caller-built, comma-separated list of ids.
		/// </summary>
		internal static readonly string NullifyReferenceSql = "UPDATE %s SET %s = -1 WHERE BOLD_ID IN (%s);";
		internal static readonly string DeleteRowsSql = "DELETE FROM %s WHERE BOLD_ID IN (%s);";
		internal static readonly string SelectRowsSql = "SELECT * FROM %s WHERE BOLD_ID IN (%s)";
	}
}
