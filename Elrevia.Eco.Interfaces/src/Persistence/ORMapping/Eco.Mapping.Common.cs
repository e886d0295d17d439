/*
 * Collects the element and attribute names of the mapping XML as constants, so readers and writers
 * of the format can share one spelling. The element names match the literals that
 * ORMappingXmlGenerator writes: "Classes", "ClassDef", "AliasDef", "KeyDef", "KeyImpl",
 * "DiscriminatorDef", "DiscriminatorValue", "DiscriminatorImpl", "AttributeDef" and
 * "SingleLinkDef".
 */
namespace Elrevia.Eco.Persistence.ORMapping
{
    /// <summary>
    /// Base class for processing classes in the generation of a mapping xml model
    /// </summary>
    abstract class XmlCommon
    {
        internal const string NodeName_Globals = "Globals";
        internal const string NodeName_ImplicitAliasInFeatures = "ImplicitAliasInFeatures";
        internal const string NodeName_ImplicitColumnInFeatures = "ImplicitColumnInFeatures";

        internal const string NodeName_Classes = "Classes";
        internal const string NodeName_Class = "ClassDef";
        internal const string AttributeName_SuperClass = "SuperClass";
        /// <summary>
        /// "Name" is the identifying attribute on nearly every element kind, including KeyColumn
        /// and DiscriminatorColumn children.
        /// </summary>
        internal const string AttributeName_Name = "Name";

        internal const string NodeName_Alias = "AliasDef";
        internal const string AttributeName_Table = "Table";
        internal const string AttributeName_IsMainAlias = "IsMainAlias";
        internal const string AttributeName_ExtentRequiresDiscriminator = "ExtentRequiresDiscriminator";
        internal const string AttributeName_ContainsStartTime = "ContainsStartTime";
        internal const string AttributeName_ContainsStopTime = "ContainsStopTime";

        internal const string NodeName_KeyDef = "KeyDef";
        /// <summary>
        /// "Signature" is shared by KeyDef, where it holds a comma-separated list, and by
        /// DiscriminatorDef and ConstantColumn.
        /// </summary>
        internal const string AttributeName_Signature = "Signature";
        internal const string AttributeName_IsId = "IsId";
        internal const string AttributeName_KeyMapper = "KeyMapper";

        internal const string NodeName_KeyImpl = "KeyImpl";
        /// <summary>
        /// The constant is called AutoInc, but the attribute text it holds is "IsAutoInc".
        /// </summary>
        internal const string AttributeName_AutoInc = "IsAutoInc";
        internal const string NodeName_KeyColumn = "KeyColumn";

        internal const string NodeName_DiscriminatorColumn = "DiscriminatorColumn";

        internal const string NodeName_ConstantColumn = "ConstantColumn";
        /// <summary>
        /// "Column" names a single column on ConstantColumn and DiscriminatorImpl, whereas
        /// "Columns" below holds a comma-separated list.
        /// </summary>
        internal const string AttributeName_Column = "Column";
        internal const string AttributeName_Value = "Value";

        internal const string NodeName_TypeDiscriminatorDef = "DiscriminatorDef";

        internal const string AttributeName_Alias = "Alias";

        /// <summary>
        /// TypeCondition values are stored in elements named "DiscriminatorValue", not after the
        /// constant.
        /// </summary>
        internal const string NodeName_TypeCondition = "DiscriminatorValue";
        internal const string AttributeName_IsFinal = "IsFinal";

        internal const string NodeName_TypeDiscriminatorImpl = "DiscriminatorImpl";

        internal const string AttributeName_Parent = "Parent";
        internal const string AttributeName_Local = "Local";

        internal const string NodeName_Attribute = "AttributeDef";
        internal const string AttributeName_AttributeMapper = "AttributeMapper";
        internal const string AttributeName_Columns = "Columns";
        /// <summary>
        /// XML names are case-sensitive, so this must stay exactly "AllowNULL" to match what the
        /// generator writes.
        /// </summary>
        internal const string AttributeName_AllowNull = "AllowNULL";
        internal const string AttributeName_Length = "Length";
        internal const string AttributeName_Pseudo = "IsPseudo";

        internal const string NodeName_SingleLink = "SingleLinkDef";
        /// <summary>
        /// Holds the target as "ClassName.KeyName", joined with a single dot.
        /// </summary>
        internal const string AttributeName_Key = "Key";
        internal const string AttributeName_OrderColumn = "OrderColumn";
        internal const string AttributeName_IsConstrained = "IsConstrained";
    }
}
