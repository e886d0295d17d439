/*
 * Lists the data types the model predefines for the CLR numeric, boolean, char, decimal, string,
 * DateTime and TimeSpan types, plus a null class, the root class and the generic collection type.
 */
using System;

namespace Elrevia.Eco.UmlRt
{
	/// <summary>
	/// Summary description for IEcoBuildinTypes.
	/// </summary>
	public interface IEcoPredefinedTypes
	{
		IDataType Byte { get; }
		IDataType SByte { get; }

		IDataType Int16 { get; }
		IDataType UInt16 { get; }
		IDataType Int32 { get; }
		IDataType Int64 { get; }

		IDataType Single { get; }
		IDataType Double { get; }
		IDataType Boolean { get; }
		IDataType Char { get; }
		IDataType Decimal { get; }

		IDataType String_ { get; }
		IDataType DateTime { get; }

		IDataType TimeSpan { get; }

		IClass NullType { get; }
		IClass RootClassType { get; }
		ICollectionType GenericCollectionType { get; }
	}
}
