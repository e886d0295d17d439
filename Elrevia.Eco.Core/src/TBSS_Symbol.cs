using System;
using System.Collections;
using Elrevia.Delphi;

namespace Elrevia.Eco.Internal
{
	/// <summary>
	/// An OCL operation as it is written in SQL. Name is the OCL name (by default the class name
	/// after "TBSS_" with a lower-case first letter, so TBSS_AllInstances is "allInstances");
	/// SQLName is the SQL word (by default Name in upper case).
	/// </summary>
	[TUnitName("Elrevia.Eco.Internal.BoldSqlSymbols")]
	public class TBSS_Symbol
	{
		public virtual string Name
		{
			get
			{
				string name = GetType().Name;
				if (name.StartsWith("TBSS_"))
					name = name.Substring(5);
				return name.Substring(0, 1).ToLowerInvariant() + name.Substring(1);
			}
		}

		public virtual string SQLName
		{
			get
			{
				return Name.ToUpperInvariant();
			}
		}

		/// <summary>
		/// Gives the operation node its condition fragment or query from its arguments'.
		/// </summary>
		public virtual void BuildWCFOrQuery(TBoldSqlOperation OperationNode, TBoldSQLNameSpace NameSpace)
		{
			throw new EcoException(Elrevia.Eco.Internal.Units.BoldCommonConst.sNotImplemented, new object[] {GetType().Name, "BuildWCFOrQuery"});
		}

		/// <summary>
		/// The class mapper of the objects the operation returns; null for a non-object result.
		/// </summary>
		public virtual TBoldObjectPersistenceMapper ResolveObjectMapper(TBoldSqlOperation OperationNode)
		{
			return null;
		}
	}

	/// <summary>
	/// An infix operator between two operands: "(A.X &lt; :P1)".
	/// </summary>
	[TUnitName("Elrevia.Eco.Internal.BoldSqlSymbols")]
	public class TBSS_BinarySymbol : TBSS_Symbol
	{
		public override void BuildWCFOrQuery(TBoldSqlOperation OperationNode, TBoldSQLNameSpace NameSpace)
		{
			OperationNode.WCF = new TBoldSQLWCFBinaryInfix(OperationNode.Args[0].RelinquishWCF(), OperationNode.Args[1].RelinquishWCF(), SQLName);
		}
	}

	/// <summary>
	/// An infix operator with a boolean result (a comparison).
	/// </summary>
	[TUnitName("Elrevia.Eco.Internal.BoldSqlSymbols")]
	public class TBSS_BinaryBooleanSymbol : TBSS_BinarySymbol
	{
	}

	/// <summary>
	/// The SQL symbols by OCL name; every TBSS_ symbol class is registered once.
	/// </summary>
	[TUnitName("Elrevia.Eco.Internal.BoldSqlSymbols")]
	public class TBoldSqlSymbolDictionary
	{
		static Hashtable symbols;

		static TBoldSqlSymbolDictionary()
		{
			symbols = new Hashtable();
			TBSS_Symbol[] all = new TBSS_Symbol[] {
				new TBSS_Divide(), new TBSS_Less(), new TBSS_Greater(), new TBSS_LessEQ(), new TBSS_GreaterEQ(),
				new TBSS_Div(), new TBSS_Mod(), new TBSS_or(), new TBSS_and(), new TBSS_xor(), new TBSS_implies(),
				new TBSS_not(), new TBSS_UnaryMinus(), new TBSS_isNull(), new TBSS_Size(), new TBSS_Select(),
				new TBSS_reject(), new TBSS_orderby(), new TBSS_orderDescending(), new TBSS_AllInstances(),
				new TBSS_Abs(), new TBSS_Floor(), new TBSS_Round()};
			foreach (TBSS_Symbol symbol in all)
				symbols[symbol.Name] = symbol;
		}

		/// <summary>
		/// Null when no SQL symbol has this OCL name.
		/// </summary>
		public static TBSS_Symbol SymbolByName(string Name)
		{
			return (TBSS_Symbol) symbols[Name];
		}
	}
}

namespace Elrevia.Eco.Internal.Units
{
	/// <summary>
	/// Unit class of the SQL symbols.
	/// </summary>
	public sealed class BoldSqlSymbols
	{
		static BoldSqlSymbols()
		{
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Elrevia.Delphi.Units.System).TypeHandle);
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(BoldSQLQuery).TypeHandle);
		}
	}
}
