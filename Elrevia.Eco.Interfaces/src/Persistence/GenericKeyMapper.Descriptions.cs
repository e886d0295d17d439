/*
 * Holds small data classes used by the key mappers. MemberIndexColumnIndex pairs an object member
 * with a key column. ColumnDescription and TableDescription describe tables a mapper needs, as
 * DefaultEcoIdMapper.InitializePSDescriptions builds them. ContentEqualArray holds the values of a
 * composite key so that ids built separately with the same values compare equal.
 */
using System;
using System.Collections;
using Elrevia.Eco.Persistence.Configuration;
using Elrevia.Eco.Globalization;
using Elrevia.Eco.DataRepresentation;
using Elrevia.Eco.Persistence.Connection;

namespace Elrevia.Eco.Persistence
{
  public class MemberIndexColumnIndex
  {
    int m_MemberIndex;
    int m_ColumnIndex;

    public MemberIndexColumnIndex(int memberIndex, int columnIndex)
    {
      m_MemberIndex = memberIndex;
      m_ColumnIndex = columnIndex;
    }

    public int MemberIndex
    {
      get { return m_MemberIndex; }
    }

    public int ColumnIndex
    {
      get { return m_ColumnIndex; }
    }
  }

  public class ColumnDescription
  {
    private string m_DefaultDbValue;
    private string m_ColumnName;
    private string m_ColumnType;
    private bool m_AllowNull;

    public ColumnDescription(string columnName, string columnType, bool allowNull, string defaultDbValue)
    {
      m_ColumnName = columnName;
      m_ColumnType = columnType;
      m_AllowNull = allowNull;
      m_DefaultDbValue = defaultDbValue;
    }

    public string ColumnName
    {
      get { return m_ColumnName; }
    }

    public string ColumnType
    {
      get { return m_ColumnType; }
    }

    public bool AllowNull
    {
      get { return m_AllowNull; }
    }

    public string DefaultDBValue
    {
      get { return m_DefaultDbValue; }
    }
  }

  public class TableDescription
  {
    private string m_TableName;
    private ArrayList m_Columns;

    public TableDescription(string tableName)
    {
      m_TableName = tableName;
      m_Columns = new ArrayList();
    }

    public string TableName
    {
      get { return m_TableName; }
    }

    public ArrayList Columns
    {
      get { return m_Columns; }
    }
  }

  /// <summary>
  /// Equality and hashing follow the contents, which lets composite keys from IdFromFields and
  /// NewIdFromAttributes match each other.
  /// </summary>
  [Serializable]
  public class ContentEqualArray
  {
    private object[] m_InternalArray;

    public ContentEqualArray(int size)
    {
      m_InternalArray = new object[size];
    }

    /// <summary>
    /// XOR of the item hashes, skipping nulls. Int32 hashes are the values themselves, so (3, 5)
    /// hashes to 3^5 = 6, and so does (5, 3); Equals still tells such arrays apart.
    /// </summary>
    public override int GetHashCode()
    {
      int hashCode = 0;
      foreach (object obj in m_InternalArray)
      {
        if (obj != null)
          hashCode ^= obj.GetHashCode();
      }
      return hashCode;
    }

    /// <summary>
    /// True only for another ContentEqualArray of the same size whose items match position by
    /// position, with null matching only null: (1, null) equals (1, null) but not (null, 1).
    /// </summary>
    public override bool Equals(object value)
    {
      bool result = false;
      if (value is ContentEqualArray)
      {
        ContentEqualArray cea = value as ContentEqualArray;
        if (cea.Size == this.Size)
        {
          result = true;
          for (int i=0; i < cea.Size; i++)
          {
            if (GetItem(i) == null)
              result = result && (cea.GetItem(i) == null);
            else
              result = result && GetItem(i).Equals(cea.GetItem(i));
          }
        }
      }
      return result;
    }

    /// <summary>
    /// For example, this gives "Composite Id (7, null)".
    /// </summary>
    public override string ToString()
    {
      System.Text.StringBuilder sb = new System.Text.StringBuilder();
      sb.Append("Composite Id (");
      for (int i=0; i < this.Size; i++)
      {
        if (i != 0)
          sb.Append(", ");
        if (this.GetItem(i) != null) 
          sb.Append(this.GetItem(i).ToString());
        else
          sb.Append("null");
      }
      sb.Append(")");
      return sb.ToString();
    }

    public object GetItem(int index)
    {
      return m_InternalArray[index];
    }

    public void SetItem(int index, object value)
    {
      m_InternalArray[index] = value;
    }

    public int Size
    {
      get { return m_InternalArray.Length; }
    }
  }
}
