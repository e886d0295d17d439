/*
 * Turns an ORMappingDefinition into mapping XML under a single "Classes" root, with one ClassDef
 * element per class in the order the mapping lists them. GenerateMappingXml(mapping) builds the
 * whole tree in memory. The file and string overloads call it first and then only serialize the
 * result. Each private Generate method creates its element, fills attributes and children, and
 * appends it to the parent it was given. No state is kept between calls, so one instance can be
 * reused.
 */
namespace Elrevia.Eco.Persistence.ORMapping
{
    using System.IO;
    using System.Collections.Specialized;
    using System.Xml;
    using System.Text;

    /// <summary>
    /// A plain StringWriter reports UTF-16 as its Encoding. Overriding it makes any writer that
    /// asks this target for its encoding see UTF-8 instead, while the text itself stays in the
    /// string builder.
    /// </summary>
    internal class Utf8StringWriter : StringWriter
    {
        public override System.Text.Encoding Encoding
        {
            get
            {
                return System.Text.Encoding.UTF8;
            }
        }
    }

    public sealed class ORMappingXmlGenerator
    {
        private void SetAttribute(XmlNode node, XmlDocument doc, string attributeName, string value)
        {
            XmlAttribute att = doc.CreateAttribute(attributeName);
            att.Value = value;
            node.Attributes.Append(att);
        }

        /// <summary>
        /// Joins the entries with ", ", for example ["A", "B", "C"] becomes "A, B, C" and an empty
        /// collection becomes "". A separator is added only once the builder holds text, so [" ",
        /// "B"] keeps its comma but ["", "B"] gives just "B".
        /// </summary>
        private string CommaSeparate(StringCollection s)
        {
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < s.Count; i++)
            {
                if (sb.Length != 0) sb.Append(", ");
                sb.Append(s[i]);

            }
            return sb.ToString();
        }


        /// <summary>
        /// Writes indented UTF-8 XML to the named file, creating or overwriting it through
        /// XmlTextWriter.
        /// </summary>
        public void GenerateMappingXml(ORMappingDefinition mapping, string fileName)
        {
            XmlDocument doc = GenerateMappingXml(mapping);
            XmlTextWriter x = new XmlTextWriter(fileName, System.Text.Encoding.UTF8);
            try
            {
                x.Formatting = Formatting.Indented;
                doc.Save(x);
            }
            finally
            {
                x.Close();
            }
        }

        /// <summary>
        /// Returns the XML as text. Because of Utf8StringWriter, the encoding reported while saving
        /// is UTF-8 even though the result is a .NET string.
        /// </summary>
        public string GenerateMappingXmlString(ORMappingDefinition mapping)
        {
            XmlDocument doc = GenerateMappingXml(mapping);
            StringWriter sw = new Utf8StringWriter();
            doc.Save(sw);
            return sw.GetStringBuilder().ToString();
        }

        public XmlDocument GenerateMappingXml(ORMappingDefinition mapping)
        {
            XmlDocument doc = new XmlDocument();
            XmlNode root = doc.CreateElement("Classes");
            doc.AppendChild(root);
            foreach (ClassDefinition def in mapping.Classes)
            {
                GenerateClassMapping(def, doc, root);
            }
            return doc;
        }

        /// <summary>
        /// Children are emitted in a fixed order: aliases, then keys, type discriminators, type
        /// conditions and finally features. SuperClass is written only when one is set, as that
        /// class's Name.
        /// </summary>
        private void GenerateClassMapping(ClassDefinition c, XmlDocument doc, XmlNode parent)
        {
            XmlNode classDef = doc.CreateElement("ClassDef");
            SetAttribute(classDef, doc, "Name", c.Name);
            if (c.SuperClass != null)
            {
                SetAttribute(classDef, doc, "SuperClass", c.SuperClass.Name);
            }
            foreach (AliasDefinition a in c.Aliases)
            {
                GenerateAliasMapping(a, doc, classDef);
            }
            foreach (KeyDefinition k in c.Keys)
            {
                GenerateKeyDef(k, doc, classDef);
            }
            foreach (TypeDiscriminator t in c.TypeDiscriminators)
            {
                GenerateTypeDiscriminator(t, doc, classDef);
            }
            foreach (TypeCondition t in c.TypeConditions)
            {
                GenerateTypeCondition(t, doc, classDef);
            }
            // Only attribute and single-link features produce elements here; a feature of any
            // other kind adds nothing to the output.
            foreach (StructuralFeatureDefinition f in c.Features)
            {
                if (f is AttributeDefinition)
                {
                    GenerateAttributeDefinition(f as AttributeDefinition, doc, classDef);
                }
                else if (f is SingleLinkDefinition)
                {
                    GenerateSingleLinkDefinition(f as SingleLinkDefinition, doc, classDef);
                }
            }
            parent.AppendChild(classDef);
        }

        private void GenerateAliasMapping(AliasDefinition a, XmlDocument doc, XmlNode parent)
        {
            XmlNode aliasDef = doc.CreateElement("AliasDef");
            SetAttribute(aliasDef, doc, "Name", a.Name);
            SetAttribute(aliasDef, doc, "Table", a.Table);
            // ExtentRequiresDiscriminator is always written, as "True" or "False". The three flags
            // below are written only when true, so their absence means false.
            SetAttribute(aliasDef, doc, "ExtentRequiresDiscriminator", a.ExtentRequiresDiscriminator.ToString());
            if (a.ContainsStartTime)
                SetAttribute(aliasDef, doc, "ContainsStartTime", true.ToString());
            if (a.ContainsStopTime)
                SetAttribute(aliasDef, doc, "ContainsStopTime", true.ToString());
            if (a.IsMainAlias)
            {
                SetAttribute(aliasDef, doc, "IsMainAlias", true.ToString());
            }
            foreach (KeyImplementation k in a.Keys)
            {
                GenerateKeyImpl(k, doc, aliasDef);
            }
            foreach (TypeDiscriminatorImplementation t in a.TypeDiscriminators)
            {
                GenerateTypeDiscriminatorImplementation(t, doc, aliasDef);
            }
            parent.AppendChild(aliasDef);
        }


        /// <summary>
        /// Column lists come out as one child element per entry, in collection order, rather than
        /// as a comma-separated attribute. IsAutoInc appears only when set.
        /// </summary>
        private void GenerateKeyImpl(KeyImplementation k, XmlDocument doc, XmlNode parent)
        {
            XmlNode keyImpl = doc.CreateElement("KeyImpl");
            SetAttribute(keyImpl, doc, "Name", k.Name);
            if (k.AutoInc) SetAttribute(keyImpl, doc, "IsAutoInc", k.AutoInc.ToString());
            foreach (string key in k.KeyColumns)
            {
                XmlNode keyColDef = doc.CreateElement("KeyColumn");
                SetAttribute(keyColDef, doc, "Name", key);
                keyImpl.AppendChild(keyColDef);
            }
            foreach (string key in k.DiscriminatorColumns)
            {
                XmlNode discColDef = doc.CreateElement("DiscriminatorColumn");
                SetAttribute(discColDef, doc, "Name", key);
                keyImpl.AppendChild(discColDef);
            }
            foreach (ConstantColumnDefinition col in k.ConstantColumns)
            {
                // Each constant column carries its column name, the constant value and a
                // signature, all copied through as given.
                XmlNode constantColDef = doc.CreateElement("ConstantColumn");
                SetAttribute(constantColDef, doc, "Column", col.ColumnName);
                SetAttribute(constantColDef, doc, "Value", col.Value);
                SetAttribute(constantColDef, doc, "Signature", col.Signature);
                keyImpl.AppendChild(constantColDef);
            }
            parent.AppendChild(keyImpl);
        }

        private void GenerateTypeDiscriminator(TypeDiscriminator t, XmlDocument doc, XmlNode parent)
        {
            XmlNode disc = doc.CreateElement("DiscriminatorDef");
            SetAttribute(disc, doc, "Name", t.Name);
            SetAttribute(disc, doc, "Signature", t.Signature);
            parent.AppendChild(disc);
        }

        private void GenerateTypeCondition(TypeCondition t, XmlDocument doc, XmlNode parent)
        {
            XmlNode discVal = doc.CreateElement("DiscriminatorValue");
            SetAttribute(discVal, doc, "Name", t.Name);
            SetAttribute(discVal, doc, "Value", t.Value);
            if (t.IsFinal)
            {
                SetAttribute(discVal, doc, "IsFinal", true.ToString());
            }
            parent.AppendChild(discVal);
        }

        private void GenerateTypeDiscriminatorImplementation(TypeDiscriminatorImplementation t, XmlDocument doc, XmlNode parent)
        {
            XmlNode discImpl = doc.CreateElement("DiscriminatorImpl");
            SetAttribute(discImpl, doc, "Name", t.Name);
            SetAttribute(discImpl, doc, "Column", t.ColumnName);
            parent.AppendChild(discImpl);
        }

        /// <summary>
        /// AllowNULL and Length are always written, Length as the decimal text of the value.
        /// AttributeMapper is skipped when null or empty, and IsPseudo is written only when true.
        /// </summary>
        private void GenerateAttributeDefinition(AttributeDefinition a, XmlDocument doc, XmlNode parent)
        {
            XmlNode attDef = doc.CreateElement("AttributeDef");
            SetAttribute(attDef, doc, "Name", a.Name);
            SetAttribute(attDef, doc, "Alias", a.AliasName);
            SetAttribute(attDef, doc, "Columns", CommaSeparate(a.Columns));
            if (a.AttributeMapper != null && a.AttributeMapper.Length > 0)
            {
                SetAttribute(attDef, doc, "AttributeMapper", a.AttributeMapper);
            }
            SetAttribute(attDef, doc, "AllowNULL", a.AllowNull.ToString());
            SetAttribute(attDef, doc, "Length", a.Length.ToString());
            if (a.Pseudo)
                SetAttribute(attDef, doc, "IsPseudo", a.Pseudo.ToString());

            parent.AppendChild(attDef);
        }

        private void GenerateSingleLinkDefinition(SingleLinkDefinition s, XmlDocument doc, XmlNode parent)
        {
            XmlNode slDef = doc.CreateElement("SingleLinkDef");
            SetAttribute(slDef, doc, "Name", s.Name);
            SetAttribute(slDef, doc, "Alias", s.AliasName);
            SetAttribute(slDef, doc, "Columns", CommaSeparate(s.Columns));
            // Combines the target class and key names with a dot, so class "Order" and key "Id"
            // give Key="Order.Id".
            SetAttribute(slDef, doc, "Key", s.ClassName + '.' + s.KeyName);
            // OrderColumn is written only when it is non-empty, and IsConstrained only when it is
            // true.
            if (s.OrderColumn != null && s.OrderColumn.Length != 0)
            {
                SetAttribute(slDef, doc, "OrderColumn", s.OrderColumn);
            }
            if (s.IsConstrained)
            {
                SetAttribute(slDef, doc, "IsConstrained", s.IsConstrained.ToString());
            }
            parent.AppendChild(slDef);
        }


        private void GenerateKeyDef(KeyDefinition k, XmlDocument doc, XmlNode parent)
        {
            XmlNode keyDef = doc.CreateElement("KeyDef");
            SetAttribute(keyDef, doc, "Name", k.Name);
            // Unlike KeyImpl columns, the key signature is flattened into one comma-separated
            // attribute. KeyMapper is always written; IsId appears only when true.
            SetAttribute(keyDef, doc, "Signature", CommaSeparate(k.Signature));
            if (k.IsId) SetAttribute(keyDef, doc, "IsId", true.ToString());
            SetAttribute(keyDef, doc, "KeyMapper", k.KeyMapperName);
            parent.AppendChild(keyDef);
        }

    }
}
