/*
 * Builds the default tagged values for five element kinds (Model, Class, Association, Attribute
 * and AssociationEnd) and holds them in one shared per-kind list. The static constructor creates
 * that list and fills it through InitializeDefaults. Callers then get it from
 * BoldDefaultTaggedValueList, which returns the same static instance every time, so a change any
 * caller makes is seen by all later callers. Nothing here needs an instance, and the public
 * constructor does no work.
 */
using System;
using Elrevia.Eco;
using Elrevia.Eco.DataRepresentation;
using Elrevia.Eco.Persistence;
using Elrevia.Eco.UmlRt;
using Elrevia.Eco.Ocl;
using Elrevia.Eco.Internal;
using Elrevia.Eco.Internal.Units;
using Elrevia.Delphi;

namespace Elrevia.Eco.Internal
{
	public class TDefaultTaggedValueHandler 
	{
		internal static TBoldTaggedValuePerClassList perClassTaggedValues;

		/// <summary>
		/// The per-kind indexer creates each kind's list on first access, so this method only
		/// appends. Each Add passes three strings: a type such as Boolean, Text or a set name, then
		/// the tag name, then its default value.
		/// </summary>
		internal static void InitializeDefaults()
		{
			TBoldTaggedValueList associationEndValues;
			TBoldTaggedValueList attributeValues;
			TBoldTaggedValueList modelValues;
			TBoldTaggedValueList classValues;
			TBoldTaggedValueList associationValues;
			modelValues = perClassTaggedValues["Model"];
			modelValues.Add("Boolean", "GenerateMultiplicityConstraints", "True");
			modelValues.Add("OptimisticLockingSet", "OptimisticLocking", "Off");
			modelValues.Add("Text", "RegionDefinitions", "");
			modelValues.Add("Boolean", "GenerateDefaultRegions", "True");
			classValues = perClassTaggedValues["Class"];
			classValues.Add("TableMappingSet", "TableMapping", "Own");
			classValues.Add("String", "TableName", "<Name>");
			classValues.Add("String", "PMapper", "<Default>");
			classValues.Add("String", "DefaultStringRepresentation", "");
			classValues.Add("Text", "DerivationExpressions", "");
			classValues.Add("Boolean", "Versioned", "False");
			classValues.Add("OptimisticLockingSet", "OptimisticLocking", "<Default>");
			classValues.Add("Text", "FormerNames", "");
			classValues.Add("Boolean", "GenerateDefaultRegion", "False");
			associationValues = perClassTaggedValues["Association"];
			associationValues.Add("Text", "FormerNames", "");
			attributeValues = perClassTaggedValues["Attribute"];
			// Every default is stored as text, including numbers and booleans: Length is the
			// string "255", not an integer.
			attributeValues.Add("Integer", "Length", "255");
			attributeValues.Add("Boolean", "AllowNULL", "False");
			attributeValues.Add("Boolean", "DelayedFetch", "False");
			attributeValues.Add("String", "ColumnName", "<Name>");
			attributeValues.Add("String", "PMapper", "<Default>");
			attributeValues.Add("Text", "DerivationOCL", "");
			attributeValues.Add("Boolean", "DerivedSettable", "False");
			attributeValues.Add("Text", "FormerNames", "");
			attributeValues.Add("String", "DefaultDBValue", "");
			attributeValues.Add("String", "SaveAction", "None");
			associationEndValues = perClassTaggedValues["AssociationEnd"];
			associationEndValues.Add("Boolean", "Ordered", "False");
			associationEndValues.Add("String", "ColumnName", "<Name>");
			associationEndValues.Add("Boolean", "Embed", "True");
			associationEndValues.Add("Text", "DerivationOCL", "");
			associationEndValues.Add("DeleteActions", "DeleteAction", "<Default>");
			associationEndValues.Add("Text", "FormerNames", "");
			associationEndValues.Add("DefaultRegionModeAssociationEnum", "DefaultRegionMode", "Default");
			associationEndValues.Add("String", "SaveAction", "None");
		}

		/// <summary>
		/// Returns the shared static instance, not a copy, so edits made through the result change
		/// the defaults for every later reader.
		/// </summary>
		public static TBoldTaggedValuePerClassList BoldDefaultTaggedValueList()
		{
			return perClassTaggedValues;
		}
		static TDefaultTaggedValueHandler()
		{
			// BoldDefaultTaggedValues' static constructor runs first. The per-class list must be
			// assigned before InitializeDefaults, because that method indexes perClassTaggedValues
			// and would otherwise dereference null.
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(BoldDefaultTaggedValues).TypeHandle);
			perClassTaggedValues = new TBoldTaggedValuePerClassList();
			InitializeDefaults();
		}
		
		public TDefaultTaggedValueHandler()
		{
		}
	}
}
