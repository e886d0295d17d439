using System;
using System.Data;
using Elrevia.Eco.Persistence;
using Elrevia.Eco.Persistence.ORMapping;
using Elrevia.Eco.DataRepresentation;
using Elrevia.Eco.UmlRt;
using Elrevia.Eco.Internal.Units;
using Elrevia.Eco.Persistence.Connection;

namespace Elrevia.Eco.Internal
{
	/// <summary>
	/// Maps one attribute to one column through a single-column attribute mapping, which gives
	/// the column type and moves values between object contents, query fields and parameters.
	/// </summary>
	public class TBoldGenericSingleColumnAttributeMapper : TBoldAbstractGenericAttributeMapper
	{
		private ISingleColumnAttributemapping attributeMapping;
		private int columnLength;

		public TBoldGenericSingleColumnAttributeMapper(TMoldMember moldMember, AttributeDefinition AttributeDef, TMoldClass moldClass, TBoldObjectPersistenceMapper Owner, int MemberIndex, ISingleColumnAttributemapping Mapping, IStructuralFeature StructuralFeature) :
				base(moldMember, moldClass, Owner, MemberIndex, StructuralFeature)
		{
			attributeMapping = Mapping;
			// Without an attribute definition the length stays 0 and null is not allowed.
			if (AttributeDef != null)
			{
				columnLength = AttributeDef.Length;
				fAllowNull = AttributeDef.AllowNull;
			}
		}

		/// <summary>
		/// A key column may be stored by this attribute when the key's mapping is the same or
		/// gives the same column type.
		/// </summary>
		public bool UsesCompatibleMapping(ISingleColumnAttributemapping Mapping)
		{
			return Mapping == attributeMapping || (Mapping != null && Mapping.ColumnType(columnLength) == attributeMapping.ColumnType(columnLength));
		}

		protected internal override int GetColumnSize(int ColumnIndex)
		{
			return columnLength;
		}

		protected internal override string GetColumnTypeAsSQL(int ColumnIndex)
		{
			return attributeMapping.ColumnType(columnLength);
		}

		protected internal override bool CompareFields(ObjectContents ObjContents, IField[] Fields, Datablock ValueSpace, IdTranslationList TranslationList)
		{
			return attributeMapping.IsEqual(GetEnsuredValue(ObjContents), Fields[0].Value);
		}

		protected internal override string MapDefaultDbValue(string modeledValue)
		{
			return attributeMapping.DefaultDbValue(modeledValue, SystemPersistenceMapper.SQLDataBaseConfig);
		}

		/// <summary>
		/// Any failure is rethrown as an EcoException naming the class, the member and the
		/// original exception.
		/// </summary>
		public override void ValueFromFields(ObjectContents ObjContents, TInexactIdList RequiresExactification, params IField[] Fields)
		{
			try
			{
				ObjContents.SetMember(MemberIndex, attributeMapping.ColumnToValue(Fields[0].Value));
			}
			catch (Exception E)
			{
				throw new EcoException(BoldUtils.Format(BoldPMConsts.sErrorReadingQueryFields + "\r\n"
							+ BoldPMConsts.sErrorString + "\r\n"
							+ BoldPMConsts.sMessageString, new object[]{
					ObjectPersistenceMapper.ExpressionName, ExpressionName, E.GetType().Name, E.Message}));
			}
		}

		public override void ValueToParams(ObjectContents ObjContents, IDataParameter[] Params, IdTranslationList TranslationList, int CurrentTimeStamp)
		{
			try
			{
				attributeMapping.ValueToParameter(GetEnsuredValue(ObjContents), Params[0]);
			}
			catch (Exception E)
			{
				throw new EcoException(BoldUtils.Format(BoldPMConsts.sErrorSettingQueryParams + "\r\n"
							+ BoldPMConsts.sErrorString + "\r\n"
							+ BoldPMConsts.sMessageString, new object[]{
					ObjectPersistenceMapper.ExpressionName, ExpressionName, E.GetType().Name, E.Message}));
			}
		}

		/// <summary>
		/// Empty unless the mapping stores booleans as a non-boolean value.
		/// </summary>
		public override string BooleanTrueString
		{
			get
			{
				if (attributeMapping is INonBooleanBooleanMapping)
					return ((INonBooleanBooleanMapping) attributeMapping).TrueString;
				return "";
			}
		}
	}
}
