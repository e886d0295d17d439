/*
 * Maps one model attribute to one or more database columns by delegating conversions to an
 * IAttributemapping. The constructor takes length and nullability from the AttributeDefinition and
 * derives the column count from the mapping's column types for that length. Reading copies field
 * values into an array in column order, converts them with ColumnsToValue and stores the result in
 * the object contents. Writing hands the current value to the mapping to fill parameters.
 * Comparison uses the same field copy and lets the mapping decide equality. Read and write
 * failures are rethrown as EcoException naming both mappers and the original exception's type and
 * message.
 */
using System;
using System.Data;
using Elrevia.Eco.Persistence;
using Elrevia.Eco.Persistence.ORMapping;
using Elrevia.Eco.DataRepresentation;
using Elrevia.Delphi.Units;
using Elrevia.Eco.Handles;
using Elrevia.Eco.UmlRt;
using Elrevia.Eco.Internal.Units;
using Elrevia.Eco.Exceptions;
using Elrevia.Eco.Persistence.Connection;

namespace Elrevia.Eco.Internal
{
	#region Types

	public class TBoldGenericAttributeMapper : TBoldAbstractGenericAttributeMapper
	{
		protected internal override int GetColumnSize(int ColumnIndex)
		{
			// Every column reports the same length, whatever its index.
			return columnLength;
		}

		protected internal override string GetColumnTypeAsSQL(int ColumnIndex)
		{
			// ColumnTypes is re-evaluated on each call with columnLength. ColumnIndex must be
			// below the number of types it returns.
			return attributeMapping.ColumnTypes(columnLength)[ColumnIndex];
		}

		protected internal override bool CompareFields(ObjectContents ObjContents, IField[] Fields, Datablock ValueSpace, IdTranslationList TranslationList)
		{
			int I;
			bool result;
			int tmpStep;
			int tmpTo;
			object[] Value;
			object tmpObj;
			object[] tmpVar;
			object[] tmpVar2;
			// Produces a new array of ColumnReferences.Count nulls. The starting array is null, so
			// nothing is copied, and a negative count would clamp to zero.
			tmpVar = default(object[]);
			tmpVar2 = tmpVar;
			int tmpVar3;
			tmpVar3 = ColumnReferences.Count;
			object[] old1 = tmpVar2;
			int tmpVar4;
			tmpVar4 = tmpVar3;
			if (tmpVar3 < 0)
			{
				tmpVar4 = 0;
			}
			object[] TMP144 = new object[tmpVar4];
			tmpVar2 = TMP144;
			if ((tmpVar3 > 0 && old1 != null))
			{
				int tmpLen;
				tmpLen = old1.Length;
				if (tmpLen > tmpVar3)
				{
					tmpLen = tmpVar3;
				}
				if (tmpLen > 0)
				{
					System.Array.Copy(old1, 0, tmpVar2, 0, tmpLen);
				}
			}
			Value = tmpVar2;
			int tmpFor;
			tmpFor = ColumnReferences.Count - 1;
			I = 0;
			tmpTo = tmpFor;
			if ((I <= tmpTo))
			{
				tmpTo++;
				do
				{
					// Fields must hold at least ColumnReferences.Count entries in column order, or
					// indexing throws.
					Value[I] = Fields[I].Value;
					I++;
				}
				while (I != tmpTo);
			}
			// The mapping compares the object's current member value with the raw column values,
			// so equality follows the mapping's conversion rules.
			result = attributeMapping.IsEqual(GetEnsuredValue(ObjContents), Value);
			return result;
		}

		protected internal override string MapDefaultDbValue(string modeledValue)
		{
			// Only the first default value is used, even when the mapping spans several columns.
			return attributeMapping.DefaultDbValues(modeledValue, SystemPersistenceMapper.SQLDataBaseConfig)[0];
		}

		public override void ValueFromFields(ObjectContents ObjContents, TInexactIdList RequiresExactification, params IField[] Fields)
		{
			int I;
			Exception E;
			EcoException ecx;
			int tmpStep;
			int tmpTo;
			object[] Value;
			object tmpObj;
			object[] tmpVar;
			object[] tmpVar2;
			tmpVar = default(object[]);
			tmpVar2 = tmpVar;
			int tmpVar3;
			tmpVar3 = ColumnReferences.Count;
			object[] old1 = tmpVar2;
			int tmpVar4;
			tmpVar4 = tmpVar3;
			if (tmpVar3 < 0)
			{
				tmpVar4 = 0;
			}
			object[] TMP145 = new object[tmpVar4];
			tmpVar2 = TMP145;
			if ((tmpVar3 > 0 && old1 != null))
			{
				int tmpLen;
				tmpLen = old1.Length;
				if (tmpLen > tmpVar3)
				{
					tmpLen = tmpVar3;
				}
				if (tmpLen > 0)
				{
					System.Array.Copy(old1, 0, tmpVar2, 0, tmpLen);
				}
			}
			Value = tmpVar2;
			int tmpFor;
			tmpFor = ColumnReferences.Count - 1;
			I = 0;
			tmpTo = tmpFor;
			if ((I <= tmpTo))
			{
				tmpTo++;
				do
				{
					Value[I] = Fields[I].Value;
					I++;
				}
				while (I != tmpTo);
			}
			try
			{
				// The original exception is preserved only as text in the message and is not
				// attached as an inner exception.
				ObjContents.SetMember(MemberIndex, attributeMapping.ColumnsToValue(Value));
			}
			catch (Exception E1)
			{
				E = E1;
				ecx = new EcoException(BoldUtils.Format(BoldPMConsts.sErrorReadingQueryFields + "\r\n"
							+ BoldPMConsts.sErrorString + "\r\n"
							+ BoldPMConsts.sMessageString, new object[]{
                 ObjectPersistenceMapper.ExpressionName, ExpressionName, E.GetType().Name, E.Message}));
				throw ecx;
			}
		}

		public override void ValueToParams(ObjectContents ObjContents, IDataParameter[] Params, IdTranslationList TranslationList, int CurrentTimeStamp)
		{
			try
			{
				attributeMapping.ValueToParameters(GetEnsuredValue(ObjContents), Params);
			}
			catch (Exception E)
			{
				EcoException ecx;
				ecx = new EcoException(BoldUtils.Format(BoldPMConsts.sErrorSettingQueryParams + "\r\n"
							+ BoldPMConsts.sErrorString + "\r\n"
							+ BoldPMConsts.sMessageString, new object[]{
                 ObjectPersistenceMapper.ExpressionName, ExpressionName, E.GetType().Name, E.Message}));
				throw ecx;
			}
		}

		public override string BooleanTrueString
		{
			get
			{
				string result;
				// Mappings that store booleans as non-boolean values supply their own true
				// literal; any other mapping yields an empty string.
				if (attributeMapping is INonBooleanBooleanMapping)
				{
					result = ((INonBooleanBooleanMapping) attributeMapping).TrueString;
				}
				else
				{
					result = "";
				}
				return result;
			}
		}

		#region .ctor

		public TBoldGenericAttributeMapper(TMoldMember moldMember, AttributeDefinition AttributeDef, TMoldClass moldClass, TBoldObjectPersistenceMapper Owner, int MemberIndex, IAttributemapping Mapping, IStructuralFeature StructuralFeature) :
				base(moldMember, moldClass, Owner, MemberIndex, StructuralFeature)
		{
			attributeMapping = Mapping;
			// Without an AttributeDefinition, columnLength stays 0 and that length is what
			// ColumnTypes receives.
			if (AttributeDef != null)
			{
				columnLength = AttributeDef.Length;
				fAllowNull = AttributeDef.AllowNull;
			}
			// A null ColumnTypes result gives a column count of 0.
			columnCount = ( /* System.Int32 */ attributeMapping.ColumnTypes(columnLength)?.Length ?? 0);
		}

		#endregion

		#region Fields

		private IAttributemapping attributeMapping;
		private int
			columnLength
			, columnCount
		;

		#endregion
	}

	#endregion
}
