namespace Elrevia.Eco.Persistence.ORMapping
{
	//------------------------------------------------------------
	#region ORMappingXmlReader

	public sealed class ORMappingXmlReader
	{
		private const string COMMENTNAME = "#comment";

		// Input and state:
		private ORMappingDefinition m_Mapping;
		// Cache of class names and their super class names
		private System.Collections.Hashtable superClassCache = new System.Collections.Hashtable();

		/// <summary>
		/// Returns an empty string, never null, when the attribute is absent. Callers and Resolve
		/// test for "" to detect missing values.
		/// </summary>
		private string GetAttribute(System.Xml.XmlNode node, string attributeName)
		{
			System.Xml.XmlNode namedNode = node.Attributes.GetNamedItem(attributeName);
			if (namedNode == null)
				return "";
			return namedNode.Value;
		}

		/// <summary>
		/// True only for a case-insensitive "True". Any other text, or no attribute at all, gives
		/// false, so "1" and "yes" are false.
		/// </summary>
		private bool GetBoolAttribute(System.Xml.XmlNode node, string attributeName)
		{
			string value = GetAttribute(node, attributeName);
			return string.Compare(value, bool.TrueString, true) == 0;
		}

		/// <summary>
		/// Splits the attribute on one character and trims each part. An absent attribute gives a
		/// one-element array holding an empty string, never an empty array. For example, "a, b ,c"
		/// gives ["a","b","c"].
		/// </summary>
		private string[] GetAttribute(System.Xml.XmlNode node, string attributeName, char splitchar)
		{
			string str = GetAttribute(node, attributeName);
			char[] splitter = new char[1];
			splitter[0] = splitchar;
			string[] parts = str.Split(splitter);
			for (int i = 0; i < parts.Length; i++)
				parts[i] = parts[i].Trim();
			return parts;
		}

		/// <summary>
		/// Parses an ORMapping.xml file given its file name.
		/// </summary>
		public ORMappingDefinition ReadMappingXml(string fileName)
		{
			System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
			// The text reader is closed in the finally block even when Load throws. Setting
			// XmlResolver to null stops external entities and DTD references from being fetched
			// while the file is loaded.
			System.Xml.XmlTextReader textReader = new System.Xml.XmlTextReader(fileName);
			// Whitespace-only nodes are dropped, so the child loops below see only elements and
			// comments, and no whitespace node is reported as an unknown element.
			textReader.WhitespaceHandling = System.Xml.WhitespaceHandling.None;
			textReader.XmlResolver = null;
			try
			{
				doc.Load(textReader);
			}
			finally
			{
				textReader.Close();
			}
			return ReadMappingXml(doc);
		}

		/// <summary>
		/// Parses an ORMapping.xml file given an XmlDocument containing a parsed XML
		/// document.
		/// </summary>
		public ORMappingDefinition ReadMappingXml(System.Xml.XmlDocument doc)
		{
			// Each call starts a new definition and clears superClassCache, so names cached by
			// an earlier read are not carried over.
			m_Mapping = new ORMappingDefinition();
			superClassCache.Clear();


			// Globals are read in a separate first pass so that both flags are set before any
			// ClassDef is read, wherever Globals appears in the document.
			foreach (System.Xml.XmlNode globalNode in doc.SelectNodes("/*/Globals"))
			{
				if (globalNode.Name == "Globals")
				{
					foreach (System.Xml.XmlNode node in globalNode.ChildNodes)
					{
						if (node.Name == "ImplicitAliasInFeatures")
						{
							m_ImplicitAliasInFeatures = (node.InnerText.Trim().ToUpper() == bool.TrueString.ToUpper());
						}
						if (node.Name == "ImplicitColumnInFeatures")
						{
							m_ImplicitColumnInFeatures = (node.InnerText.Trim().ToUpper() == bool.TrueString.ToUpper());
						}
					}
				}
			}


			// Only top-level nodes are scanned, so Classes must be the document element.
			foreach (System.Xml.XmlNode baseNode in doc.ChildNodes)
			{
				if (baseNode.Name == "Classes")
				{
					foreach (System.Xml.XmlNode node in baseNode.ChildNodes)
					{
						if (node.Name == "ClassDef")
						{
							ReadClass(node);
						}
					}
				}
			}
			// An empty document is only a warning, not an error, so HasErrors stays false.
			if (Mapping.Classes.Count == 0)
				Mapping.Warning("sNoClassDefinitionsInDocument");

			// Set all super classes:
			foreach (ClassDefinition cdef in Mapping.Classes)
			{
				// The Hashtable indexer gives null for a class with no cached entry, which means
				// the class has no superclass.
				string superClassName = (string)(superClassCache[cdef.Name]);
				if (superClassName != null)
				{
					// The lookup gives null when no class has that name. The error is logged and
					// SuperClass stays null, so the chain walks in Resolve, AllAliases and
					// AllFeatures stop at this class.
					cdef.SuperClass = Mapping.Classes[superClassName];
					if (cdef.SuperClass == null)
						Mapping.Error("sInvalidSuperClassReference", cdef.Name, superClassName);
				}
			}
			return Mapping;
		}

		/// <summary>
		/// Parses a class from an XmlNode.
		/// </summary>
		//------------------------------------------------------------
		public void ReadClass(System.Xml.XmlNode node)
		{
			ClassDefinition classDef = new ClassDefinition(this.Mapping);
			classDef.Name = GetAttribute(node, "Name");
			// Names are unique per mapping. A second ClassDef with the same name is reported and
			// dropped whole, so nothing from its body is read and its SuperClass entry is never
			// cached.
			if (Mapping.Classes[classDef.Name] != null)
			{
				Mapping.Error("sDuplicateClassDefinitions", classDef.Name);
				return;
			}

			string superClassName = GetAttribute(node, "SuperClass");
			// An absent or empty SuperClass attribute leaves the class as a root. The cache only
			// holds names here. They are turned into ClassDefinition references after every class
			// has been read, so a subclass may come before its superclass in the document.
			if ((superClassName != null) && (superClassName.Length > 0))
				superClassCache.Add(classDef.Name, superClassName); // Resolved later

			foreach (System.Xml.XmlNode childNode in node.ChildNodes)
			{
				// string.IsInterned returns the pooled instance for any name equal to one of the
				// case literals, because literals are always in the pool. For a name that is not
				// in the pool it returns null. Null matches no case and falls to default, so every
				// unexpected element name gives a warning instead of an exception.
				switch (string.IsInterned(childNode.Name))
				{
					case "AliasDef":
						ReadAlias(childNode, classDef);
						break;
					case "KeyDef":
						ReadKeyDef(childNode, classDef);
						break;
					case "DiscriminatorValue":
						ReadTypeCondition(childNode, classDef);
						break;
					case "DiscriminatorDef":
						ReadTypeDiscriminator(childNode, classDef);
						break;
					case "AttributeDef":
						ReadAttribute(childNode, classDef);
						break;
					case "SingleLinkDef":
						ReadSingleLink(childNode, classDef);
						break;
					// XmlDocument reports comment nodes with the name "#comment". They are skipped
					// here so that comments in the mapping file raise no unknown-element warning.
					case COMMENTNAME:
						break;
					default:
						Mapping.Warning("sUnknownElementInClass", childNode.Name, classDef.Name);
						break;
				}
			}
			// The class is added only after its body is read, so its aliases, keys and features
			// are complete before any lookup by name can find it.
			Mapping.Classes.Add(classDef);
		}

		//------------------------------------------------------------
		public void ReadAlias(System.Xml.XmlNode node, ClassDefinition classDef)
		{
			AliasDefinition aliasDef = new AliasDefinition();
			aliasDef.Name = GetAttribute(node, "Name");
			aliasDef.Table = GetAttribute(node, "Table");
			aliasDef.ExtentRequiresDiscriminator = GetBoolAttribute(node, "ExtentRequiresDiscriminator");
			aliasDef.ContainsStartTime = GetBoolAttribute(node, "ContainsStartTime");
			aliasDef.ContainsStopTime = GetBoolAttribute(node, "ContainsStopTime");
			aliasDef.IsMainAlias = GetBoolAttribute(node, "IsMainAlias");
			foreach (System.Xml.XmlNode childNode in node.ChildNodes)
			{
				switch (string.IsInterned(childNode.Name))
				{
					case "KeyImpl":
						ReadKeyImpl(childNode, classDef, aliasDef);
						break;
					case "DiscriminatorImpl":
						ReadTypeDiscriminatorImplementation(childNode, aliasDef);
						break;
					case COMMENTNAME:
						break;
					default:
						Mapping.Warning("sUnknownElementInAlias", childNode.Name, classDef.Name, aliasDef.Name);
						break;
				}
			}
			// The alias body is read before the duplicate check. A duplicate alias therefore still
			// reports warnings for its own children before it is rejected and left out.
			if (classDef.Aliases[aliasDef.Name] != null)
			{
				Mapping.Error("sDuplicateAliasInClass", aliasDef.Name, classDef.Name);
				return;
			}
			classDef.Aliases.Add(aliasDef);
		}

		//------------------------------------------------------------
		public void ReadKeyDef(System.Xml.XmlNode node, ClassDefinition classDef)
		{
			KeyDefinition keyDef = new KeyDefinition();
			keyDef.Name = GetAttribute(node, "Name");
			keyDef.Signature.AddRange(GetAttribute(node,"Signature", ','));
			keyDef.KeyMapperName = GetAttribute(node, "KeyMapper");
			keyDef.IsId = GetBoolAttribute(node, "IsId");
			// Only the first key marked IsId becomes the class Id. A later one is reported, but it
			// is still added to Keys below if its name is new.
			if (keyDef.IsId)
			{
				if (classDef.Id != null)
					Mapping.Error("sMultipleIDsForClass", classDef.Name);
				else
					classDef.Id = keyDef;
			}
			// A key with a duplicate name is reported and not added. If it was marked IsId and
			// became the Id above, Id still refers to it.
			if (classDef.Keys[keyDef.Name] != null)
			{
				Mapping.Error("sDuplicateKeysInClass", keyDef.Name, classDef.Name);
				return;
			}
			classDef.Keys.Add(keyDef);
		}

		//------------------------------------------------------------
		public void ReadAttribute(System.Xml.XmlNode node, ClassDefinition classDef)
		{
			AttributeDefinition attrDef = new AttributeDefinition();
			attrDef.Name = GetAttribute(node, "Name");
			attrDef.AliasName = GetAttribute(node, "Alias");
			// An absent Alias attribute comes back as an empty string, not null. It is filled in
			// only when ImplicitAliasInFeatures is on and the class has exactly one alias read so
			// far. Any AliasDef that comes after the attribute in the document does not count.
			// Otherwise the name stays empty, and Resolve reports it as a missing alias.
			if ((attrDef.AliasName == null) || (attrDef.AliasName.Length==0))
			{
				if (ImplicitAliasInFeatures && classDef.Aliases.Count==1)
				{
					attrDef.AliasName = classDef.Aliases.Any.Name;
				}
			}

			// An absent Columns attribute splits into one empty string, so Columns.Count is 1, not
			// 0. For example, with no attribute the list is [""], and with "A, B" it is ["A","B"].
			attrDef.Columns.AddRange(GetAttribute(node, "Columns", ','));

			// That one empty entry is where the implicit column goes.
			if (attrDef.Columns.Count == 1 && attrDef.Columns[0].Length == 0 && ImplicitColumnInFeatures)
			{
				attrDef.Columns[0] = attrDef.Name;
			}

			attrDef.AttributeMapper = GetAttribute(node, "AttributeMapper");
			attrDef.AllowNull = GetBoolAttribute(node, "AllowNULL");
			attrDef.Pseudo = GetBoolAttribute(node, "IsPseudo");

			// The default length is 255. An absent, empty, non-numeric or out-of-range Length
			// keeps 255, because the parse errors are caught and ignored. For example, "abc" gives
			// 255 and "99999999999" gives 255.
			attrDef.Length = 255;
			string lenstr = GetAttribute(node, "Length");
			try
			{
				if (lenstr != null && lenstr.Length > 0)
					attrDef.Length = int.Parse(lenstr);
			}
			catch (System.FormatException) { }
			catch (System.OverflowException) { }
			
			// Attributes and single links share one name space per class. The first definition
			// with a name wins, and later ones are reported and dropped.
			if (classDef.Features[attrDef.Name] != null)
			{
				Mapping.Error("sDuplicateFeatureDefinitionsInClass", attrDef.Name, classDef.Name);
				return;
			}
			classDef.Features.Add(attrDef);
		}

		//------------------------------------------------------------
		public void ReadSingleLink(System.Xml.XmlNode node, ClassDefinition classDef)
		{
			SingleLinkDefinition singleLinkDef = new SingleLinkDefinition();
			singleLinkDef.Name = GetAttribute(node, "Name");
			singleLinkDef.AliasName = GetAttribute(node, "Alias");
			singleLinkDef.Columns.AddRange(GetAttribute(node, "Columns", ','));
			singleLinkDef.OrderColumn = GetAttribute(node, "OrderColumn");
			// Key must have the form "Class.Key". The value is split on '.' and each part is
			// trimmed, so " Order . Id " gives ["Order","Id"]. An absent value gives one part, and
			// "A.B.C" gives three. Both are reported, and ClassName and KeyName are left unset.
			string[] keyref = GetAttribute(node, "Key", '.');
			if (keyref.Length != 2)
				Mapping.Error("sInvalidSyntaxForKeyInSingleLink", classDef.Name, singleLinkDef.Name);
			else
			{
				singleLinkDef.ClassName = keyref[0];
				singleLinkDef.KeyName = keyref[1];
			}
			singleLinkDef.IsConstrained = GetBoolAttribute(node, "IsConstrained");
			if (classDef.Features[singleLinkDef.Name] != null)
			{
				Mapping.Error("sDuplicateFeatureDefinitionsInClass", singleLinkDef.Name, classDef.Name);
				return;
			}
			classDef.Features.Add(singleLinkDef);
		}

		//------------------------------------------------------------
		public void ReadTypeCondition(System.Xml.XmlNode node, ClassDefinition classDef)
		{
			TypeCondition condition = new TypeCondition();
			condition.Name = GetAttribute(node, "Name");
			condition.Value = GetAttribute(node, "Value");
			condition.IsFinal = GetBoolAttribute(node, "IsFinal");
			classDef.TypeConditions.Add(condition);
		}

		//------------------------------------------------------------
		public void ReadTypeDiscriminator(System.Xml.XmlNode node, ClassDefinition classDef)
		{
			TypeDiscriminator discriminator = new TypeDiscriminator();
			discriminator.Name = GetAttribute(node, "Name");
			discriminator.Signature = GetAttribute(node, "Signature");
			classDef.TypeDiscriminators.Add(discriminator);
		}

		//------------------------------------------------------------
		public void ReadTypeDiscriminatorImplementation(System.Xml.XmlNode node, AliasDefinition aliasDef)
		{
			TypeDiscriminatorImplementation discriminatorImpl = new TypeDiscriminatorImplementation();
			discriminatorImpl.Name = GetAttribute(node, "Name");
			discriminatorImpl.ColumnName = GetAttribute(node, "Column");
			aliasDef.TypeDiscriminators.Add(discriminatorImpl);
		}

		//------------------------------------------------------------
		public void ReadKeyImpl(System.Xml.XmlNode node, ClassDefinition classDef, AliasDefinition aliasDef)
		{
			KeyImplementation keyImpl = new KeyImplementation();
			keyImpl.Name = GetAttribute(node, "Name");
			// A duplicate key implementation name is reported, but reading goes on and it is still
			// passed to Add below. Which entry is kept then depends on the collection.
			if (aliasDef.Keys[keyImpl.Name] != null)
			{
				Mapping.Error("sDuplicateKeysInAlias", keyImpl.Name, classDef.Name, aliasDef.Name);
			}

			keyImpl.AutoInc = GetBoolAttribute(node, "IsAutoInc");

			foreach (System.Xml.XmlNode childNode in node.ChildNodes)
			{
				switch (string.IsInterned(childNode.Name))
				{
					case "KeyColumn":
						// The order of KeyColumn elements is kept. Resolve compares only their
						// count with the key signature, so the order is the positional match to
						// the signature parts.
						keyImpl.KeyColumns.Add(GetAttribute(childNode, "Name"));
						break;
					case "DiscriminatorColumn":
						keyImpl.DiscriminatorColumns.Add(GetAttribute(childNode, "Name"));
						break;
					case "ConstantColumn":
						ReadConstantColumn(childNode, classDef, aliasDef, keyImpl);
						break;
					case COMMENTNAME:
						break;
					default:
						Mapping.Warning("sUnknownElementInKey", childNode.Name, 
							classDef.Name,aliasDef.Name,keyImpl.Name);
						break;
				}
			}
			aliasDef.Keys.Add(keyImpl);
		}

		//------------------------------------------------------------
		public void ReadConstantColumn(System.Xml.XmlNode node, ClassDefinition classDef,
			AliasDefinition aliasDef, KeyImplementation keyImpl)
		{
			ConstantColumnDefinition constantColumn = new ConstantColumnDefinition();
			constantColumn.ColumnName = GetAttribute(node, "Name");
			constantColumn.Value = GetAttribute(node, "Value");
			constantColumn.Signature = GetAttribute(node, "Signature");
			keyImpl.ConstantColumns.Add(constantColumn);
		}

		// Property accessors:

		/// <summary>
		/// The ORMapping object containing the result of the parse.
		/// NULL if unparsed.
		/// </summary>
		public ORMappingDefinition Mapping
		{
			get { return m_Mapping; }
		}

		private bool m_ImplicitAliasInFeatures = false;

		internal bool ImplicitAliasInFeatures
		{
			get { return m_ImplicitAliasInFeatures; } 
		}

		private bool m_ImplicitColumnInFeatures = false;

		internal bool ImplicitColumnInFeatures
		{
			get { return m_ImplicitColumnInFeatures; } 
		}

	}

	#endregion
	//------------------------------------------------------------
	#region ORMappingDefinition

	/// <summary>
	/// Class containing the Object/Relational mapping definitions. This class is fully
	/// populated from the result of parsing the Object/Relational mapping xml document.
	/// </summary>
	public sealed class ORMappingDefinition
	{
		private System.Collections.Specialized.StringCollection m_Messages =
			new System.Collections.Specialized.StringCollection();

		private bool m_HasErrors = false;
		private bool m_HasWarnings = false;
		private bool m_IsValidated = false;
		private bool m_IsResolved = false;
		ClassCollection	m_Classes = new ClassCollection();

		private string TranslateString(string msg)
		{
			return Elrevia.Eco.Globalization.ResManager.GetString(this, msg);
		}

		/// <summary>
		/// Adds a warning message with up to four parameters.
		/// </summary>
		public void Warning(string msg, object arg1, object arg2, object arg3, object arg4)
		{
			Messages.Add(TranslateString("sWarning") + 
				string.Format(TranslateString(msg), arg1, arg2, arg3, arg4));
			m_HasWarnings = true;
		}

		/// <summary>
		/// Adds a warning message with up to three parameters.
		/// </summary>
		public void Warning(string msg, object arg1, object arg2, object arg3)
		{
			Warning(msg, arg1, arg2, arg3, null);
		}

		/// <summary>
		/// Adds a warning message with up to two parameters.
		/// </summary>
		public void Warning(string msg, object arg1, object arg2)
		{
			Warning(msg, arg1, arg2, null);
		}

		/// <summary>
		/// Adds a warning message with up to one parameter.
		/// </summary>
		public void Warning(string msg, object arg1)
		{
			Warning(msg, arg1, null, null);
		}

		/// <summary>
		/// Adds a warning message with no parameters.
		/// </summary>
		public void Warning(string msg)
		{
			Warning(msg, null, null, null);
		}

		/// <summary>
		/// Adds an error message with up to four parameters.
		/// </summary>
		public void Error(string msg, object arg1, object arg2, object arg3, object arg4)
		{
			Messages.Add(TranslateString("sError") + 
				string.Format(TranslateString(msg), arg1, arg2, arg3, arg4));
			m_HasErrors = true;
		}

		/// <summary>
		/// Adds an error message with up to three parameters.
		/// </summary>
		public void Error(string msg, object arg1, object arg2, object arg3)
		{
			Error(msg, arg1, arg2, arg3, null);
		}

		/// <summary>
		/// Adds an error message with up to two parameters.
		/// </summary>
		public void Error(string msg, object arg1, object arg2)
		{
			Error(msg, arg1, arg2, null);
		}

		/// <summary>
		/// Adds an error message with up to one parameter.
		/// </summary>
		public void Error(string msg, object arg1)
		{
			Error(msg, arg1, null, null);
		}

		/// <summary>
		/// Adds an error message with no parameters.
		/// </summary>
		public void Error(string msg)
		{
			Error(msg, null, null, null);
		}

		/// <summary>
		/// Messages added to the document by warning and/or error.
		/// </summary>
		public System.Collections.Specialized.StringCollection Messages
		{
			get { return m_Messages; }
		}

		/// <summary>
		/// Are there any errors registered in the document?
		/// </summary>
		public bool HasErrors
		{
			get { return m_HasErrors; }
		}

		/// <summary>
		/// Are there any warnings registered in the document?
		/// </summary>
		public bool HasWarnings
		{
			get { return m_HasWarnings; }
		}

		/// <summary>
		/// Is the document free of errors? Returns true if document is validated and it has no errors.
		/// </summary>
		public bool ValidatedOK
		{
			// False until some caller sets IsValidated. Resolve does not set it.
			get { return IsValidated && !HasErrors; }
		}

		/// <summary>
		/// Has the document been validated with respekt to references etc.
		/// </summary>
		public bool IsValidated
		{
			get { return m_IsValidated; }
			set { m_IsValidated = value; }
		}

		/// <summary>
		/// Collection of classes to be handled by ECO
		/// </summary>
		public ClassCollection Classes
		{
			get { return m_Classes; }
		}

		//------------------------------------------------------------
		private KeyDefinition FindKeyDefinition(ClassDefinition c, string keyName)
		{
			KeyDefinition keydef = null;
			while ((c != null))
			{
				keydef = c.Keys[keyName];
				if (keydef != null)
					break;
				c = c.SuperClass;
			}
			return keydef;
		}

		//------------------------------------------------------------
		private TypeDiscriminator FindDiscriminator(ClassDefinition c, string name)
		{
			TypeDiscriminator discriminator = null;
			while (c != null)
			{
				discriminator = c.TypeDiscriminators[name];
				if (discriminator != null)
					break;
				c = c.SuperClass;
			}
			return discriminator;
		}


		/// <summary>
		/// Determines if the document had been resolved for reference with the call to Resolve()
		/// </summary>
		public bool IsResolved
		{
			get { return m_IsResolved; }
		}

		/// <summary>
		/// Fills in references to key defs and discriminator defs
		/// </summary>
		//------------------------------------------------------------
		public void Resolve()
		{
			// First make sure there is at most one id key in each branch:
			foreach (ClassDefinition c in this.Classes)
			{
				if (c.Id != null)
				{
					ClassDefinition baseClass = c.SuperClass;
					while ((baseClass != null))
					{
						if (baseClass.Id != null)
							Error("sClassCannotDefineID", c.Name, baseClass.Name);
						baseClass = baseClass.SuperClass;
					}
				}
			}

			bool discimpfound;
			foreach (ClassDefinition c in this.Classes)
			{
				foreach (KeyDefinition kd in c.Keys)
				{
					if (kd.Name == "")
						Error("sKeyHasNoName", c.Name);
					if (kd.Signature.Count == 0)
						Error("sKeyHasEmptySignature", c.Name, kd.Name);
				}
				foreach (AliasDefinition a in c.Aliases)
				{
					if (a.Name == "")
						Error("sClassContainsAliasWithNoName", c.Name);
					if (a.Table == "")
						Error("sAliasDoesNotSpecifyTable", a.Name, a.Name);

					if (a.Keys.Count == 0)
						Error("sAliasDoesNotSpecifyKeys", c.Name, a.Name);

					foreach (KeyImplementation ki in a.Keys)
					{
						if (ki.Name == "")
							Error("sAliasContainsKeyWithNoName", c.Name, a.Name);
						else
						{
							// Key implementations may point to a key defined on a superclass.
							ki.Key = FindKeyDefinition(c, ki.Name);

							if (ki.Key == null)
								Error("sAliasKeyRefersToNonExistingKey", ki.Name, a.Name, c.Name);
							else if (ki.KeyColumns.Count != ki.Key.Signature.Count)
								Error("sKeyColumnCountDiffers", c.Name, a.Name, ki.Name,
									ki.Key.Name);
							else if (ki.Key.IsId)
								a.HasIdKey = true;
						}

						foreach (ConstantColumnDefinition cc in ki.ConstantColumns)
						{
							if (cc.ColumnName == "")
								Error("sKeyHasConstantColumnWithNoName", c.Name, a.Name, ki.Name);
							if (cc.Value == "")
								Error("sKeyHasConstantColumnWithNoValue", c.Name, a.Name, ki.Name);
						}

						// Each discriminator column named by a key must also be the Column of one
						// of this alias's discriminator implementations.
						foreach (string s in ki.DiscriminatorColumns)
						{
							discimpfound = false;
							foreach (TypeDiscriminatorImplementation tdi in a.TypeDiscriminators)
							{
								discimpfound = discimpfound || (tdi.ColumnName == s);
							}
							if (!discimpfound)
								Error("sKeyImplementationHasUndefinedDiscriminatorColumn",
									c.Name, a.Name, ki.Name, s);
						}

					}

					foreach (TypeDiscriminatorImplementation di in a.TypeDiscriminators)
					{
						di.Discriminator = FindDiscriminator(c, di.Name);
						if (di.Discriminator == null)
							Error("sTypeDiscriminatorImplementationRefersToUnknownDiscriminator", 
								c.Name, a.Name, di.Name);
					}
				}

				foreach (StructuralFeatureDefinition f in c.Features)
				{
					if (f.Name == "")
						Error("sFeatureHasNoName", c.Name);

					if (f.AliasName == "")
						Error("sFeatureDoesNotSpecifyAlias", c.Name, f.Name);
					else
					{
						// AllAliases includes superclass aliases, so a feature may be stored in a
						// table that an ancestor declares.
						f.Alias = c.AllAliases[f.AliasName];
						if (f.Alias == null)
							Error("sFeatureHasInvalidAlias", c.Name, f.Name, f.AliasName);
					}

					// With the column reader's one-empty-string result, this count is 0 only if
					// Columns was cleared after reading.
					if (f.Columns.Count == 0)
						Error("sFeatureDoesNotSpecifyColumns", c.Name, f.Name);

					if (f is SingleLinkDefinition)
					{
						SingleLinkDefinition singlelink = (f as SingleLinkDefinition);
						// ClassName and KeyName are null when the Key syntax was invalid, so they
						// do not equal "". In that case the null check below skips the class
						// lookup and the undefined-class error is reported.
						if (singlelink.ClassName == "" || singlelink.KeyName == "")
							Error("sSingleLinkDoesNotSpecifyKey", c.Name, singlelink.Name);
						else
						{
							if (singlelink.ClassName != null)
								singlelink.OtherEnd = this.Classes[singlelink.ClassName];
							if (singlelink.OtherEnd == null)
								Error("sSingleLinkKeyRefersToUndefinedClass", 
									c.Name, singlelink.Name, singlelink.ClassName);
							else
							{
								singlelink.Key = FindKeyDefinition(singlelink.OtherEnd, 
									singlelink.KeyName);
								if (singlelink.Key == null)
									Error("sSingleLinkKeyRefersToUndefinedKey", 
										c.Name, singlelink.Name, singlelink.KeyName,
										singlelink.ClassName);
								else if (singlelink.Key.Signature.Count != singlelink.Columns.Count)
									Error("sSingleLinkKeyColumnCountDiffers",
										c.Name, singlelink.Name, singlelink.KeyName,
										singlelink.ClassName);
							}
						}
					}
				}
				foreach (TypeCondition condition in c.TypeConditions)
				{
					condition.Discriminator = FindDiscriminator(c, condition.Name);
					if (condition.Discriminator == null)
						Error("sTypeConditionRefersToUndefinedDiscriminator", c.Name, condition.Name);
				}
			}
			// This is set even when errors were found. Check HasErrors as well.
			m_IsResolved = true;
		}
	}

	#endregion

	//----------------------------------------------------------------------------
	#region NamedDefinition

	/// <summary>
	/// Base class for all definitions that have a name.
	/// </summary>
	public class NamedDefinition : Elrevia.Eco.Collections.IHashBaseElement
	{
		private string m_Name;

		/// <summary>
		/// The name of the definition.
		/// </summary>
		public string Name
		{
			get { return m_Name; }
			set { m_Name = value; }
		}

		/// <summary>
		/// The name is the hash key in the name-indexed collections, so a name should not change
		/// once the definition has been added.
		/// </summary>
		object Elrevia.Eco.Collections.IHashBaseElement.GetHashKey()
		{
			return Name;
		}

	}

	#endregion
	
	//----------------------------------------------------------------------------
	#region ClassDefinition

	/// <summary>
	/// Class maps a class.
	/// </summary>
	public sealed class ClassDefinition : NamedDefinition
	{

		// Reference to mapping document
		private ORMappingDefinition m_Mapping;

		// Cached collections
		private AliasCollection m_AllAliases;
		private KeyDefinition m_Id;
		private ClassDefinition m_SuperClass;
		private FeatureCollection m_AllFeatures;

		/// <summary>
		/// ORM Mapping Definition for the class mapping.
		/// </summary>
		public ORMappingDefinition Mapping
		{
			get { return m_Mapping; }
		}

		private AliasCollection m_Aliases = new AliasCollection();
		private TypeDiscriminatorCollection m_TypeDiscriminators = new TypeDiscriminatorCollection();
		private TypeConditionCollection m_TypeCondition = new TypeConditionCollection();
		private KeyDefinitionCollection m_Keys = new KeyDefinitionCollection();
		private FeatureCollection m_Features = new FeatureCollection();
		
		public ClassDefinition(ORMappingDefinition mapping)
		{
			m_Mapping = mapping;
		}

		/// <summary>
		/// A collection combining all aliases of this class and its super class, if
		/// any.
		/// </summary>
		public AliasCollection AllAliases
		{
			// The result is built once and cached, and it is reset only when SuperClass changes.
			// Aliases added later, or changes higher up the chain, are not reflected. This class's
			// aliases come before inherited ones.
			get
			{
				if (m_AllAliases == null)
				{
					m_AllAliases = new AliasCollection();
					foreach (AliasDefinition alias in this.Aliases)
						m_AllAliases.Add(alias);
					if (this.SuperClass != null)
						foreach (AliasDefinition alias in this.SuperClass.AllAliases)
							m_AllAliases.Add(alias);
				}
				return m_AllAliases;
			}
		}

		/// <summary>
		/// The alias that is appropriate for storing instances of the class and its super classes
		/// in tables of this class.
		/// </summary>
		public AliasDefinition MainAlias
		{
			// Priority order: the first alias of this class with IsMainAlias, then the last own
			// alias with an Id key, then the first alias with an Id key in AllAliases, then the
			// first own alias without a key, or the first alias at all if there is none. Returns
			// null when the chain has no aliases.
			get
			{
				AliasDefinition firstWithKey = null;
				AliasDefinition firstWithoutKey = null;

				foreach (AliasDefinition alias in this.Aliases)
				{
					if (alias.IsMainAlias)
						return alias;
					if (alias.HasIdKey)
						firstWithKey = alias;
					else if (firstWithoutKey == null)
						firstWithoutKey = alias;
				}
				if ((firstWithKey != null) && firstWithKey.HasIdKey)
					return firstWithKey;
				foreach (AliasDefinition alias in this.AllAliases)
				{
					if (alias.HasIdKey)
						return alias;
					if (firstWithoutKey == null)
						firstWithoutKey = alias;
				}
				return firstWithoutKey;
			}
		}

		/// <summary>
		/// Collection of the aliases this class maps to.
		/// </summary>
		public AliasCollection Aliases
		{
			get { return m_Aliases; }
		}

		/// <summary>
		/// Collection of type discriminators that exist to separate subclasses of this class.
		/// </summary>
		public TypeDiscriminatorCollection TypeDiscriminators
		{
			get { return m_TypeDiscriminators; }
		}

		/// <summary>
		/// Collection of type conditions used to specify discriminator values for subclasses
		/// of this class in superclass relationships.
		/// </summary>
		public TypeConditionCollection TypeConditions
		{
			get { return m_TypeCondition; }
		}

		/// <summary>
		/// Returns the type condition that has been specified for a discriminator in this
		/// class or this class's superclass.
		/// </summary>
		public TypeCondition GetTypeConditionForDiscriminator(TypeDiscriminator disc)
		{
			// The nearest condition with the discriminator's name wins, searching this class first
			// and then each superclass.
			TypeCondition tc = TypeConditions[disc.Name];
			ClassDefinition supercls = this.SuperClass;
			while ((tc == null) && (supercls != null))
			{
				tc = supercls.TypeConditions[disc.Name];
				supercls = supercls.SuperClass;
			}
			return tc;
		}

		/// <summary>
		/// Pool of keys used to map key columns to features.
		/// </summary>
		public KeyDefinitionCollection Keys
		{
			get { return m_Keys; }
		}

		/// <summary>
		/// The key to be used for provding object identity. Typically, all subclasses and
		/// superclasses will map their keys to the alias used by this key.
		/// </summary>
		public KeyDefinition Id
		{
			get { return m_Id; }
			set { m_Id = value; }
		}

		/// <summary>
		/// The superclass of this class.
		/// </summary>
		public ClassDefinition SuperClass
		{
			get { return m_SuperClass; }
			set 
			{
				// Changing the superclass clears both cached collections, so they are rebuilt
				// against the new chain.
				if (m_SuperClass != value)
				{
					m_SuperClass = value;
					m_AllAliases = null;
					m_AllFeatures = null;
				}
			}
		}

		/// <summary>
		/// The collection of features that exists in this class.
		/// </summary>
		public FeatureCollection Features
		{
			get { return m_Features; }
		}

		/// <summary>
		/// A collection of all features that exists in this class
		/// and its super class, if any.
		/// </summary>
		//------------------------------------------------------------
		public FeatureCollection AllFeatures
		{
			// Built once and cached in the same way as AllAliases. A name that this class and an
			// ancestor both define is reported as an error on the first access, and this class's
			// feature is kept.
			get
			{
				if (m_AllFeatures == null)
				{
					m_AllFeatures = new FeatureCollection();
					foreach (StructuralFeatureDefinition f in this.Features)
						m_AllFeatures.Add(f);
					if (this.SuperClass != null)
						foreach (StructuralFeatureDefinition f in this.SuperClass.AllFeatures)
							if (m_AllFeatures[f.Name] != null)
								Mapping.Error("sFeatureAlsoDefinedInSuperclass", 
									f.Name, this.Name);
							else
								m_AllFeatures.Add(f);
				}
				return m_AllFeatures;
			}
		}

	}

	#endregion

	//----------------------------------------------------------------------------
	#region ClassCollection

	/// <summary>
	/// Collection of class mappings.
	/// </summary>
	public sealed class ClassCollection : Elrevia.Eco.Collections.HashBase
	{
		public void Add(ClassDefinition value)
		{
			InternalAdd(value);
		}
		
		public ClassDefinition this[string name]
		{
			get { return GetByName(name) as ClassDefinition; }
		}
	}

	#endregion

	//----------------------------------------------------------------------------
	#region AliasDefinition

	/// <summary>
	/// An alias is used to map a table to a portion of a class definition.
	/// </summary>
	//------------------------------------------------------------
	public sealed class AliasDefinition : NamedDefinition
	{
		private KeyImplementationCollection m_Keys = new KeyImplementationCollection();
		private TypeDiscriminatorImplementationCollection m_TypeDiscriminators =
			new TypeDiscriminatorImplementationCollection();

		private string m_Table;
		public bool m_ContainsStartTime;
		public bool m_ContainsStopTime;
		private bool m_ExtentRequiresDiscriminator;
		private bool m_IsMainAlias;
		private bool m_HasIdKey;

		/// <summary>
		/// The name of the table to map to.
		/// </summary>
		public string Table
		{
			get { return m_Table; }
			set { m_Table = value; }
		}

		/// <summary>
		/// Table contains time stamps for start time
		/// </summary>
		public bool ContainsStartTime
		{
			get { return m_ContainsStartTime; }
			set { m_ContainsStartTime = value; }
		}

		/// <summary>
		/// Table contains time stamps for stop time
		/// </summary>
		public bool ContainsStopTime
		{
			get { return m_ContainsStopTime; }
			set { m_ContainsStopTime = value; }
		}

		/// <summary>
		/// A collection of key implementations describing how the key is mapped into the
		/// table.
		/// </summary>
		public KeyImplementationCollection Keys
		{
			get { return m_Keys; }
		}

		/// <summary>
		/// If this attribute is true, the table contains additional instances that are not
		/// instances of this class. In such a case the table must provide additional
		/// discriminator columns to determine which actual class an instance is. Typically,
		/// a table containing discriminator columns contains all instances of a
		/// hierarchy.
		/// </summary>
		public bool ExtentRequiresDiscriminator
		{
			get { return m_ExtentRequiresDiscriminator; }
			set { m_ExtentRequiresDiscriminator = value; }
		}

		/// <summary>
		/// A collection of type implementations indicating how and in which way the 
		/// type discriminators are mapped to the columns of the table.
		/// </summary>
		public TypeDiscriminatorImplementationCollection TypeDiscriminators
		{
			get { return m_TypeDiscriminators; }
		}

		/// <summary>
		/// This attribute is used as a hint which alias should be used when fetching an
		/// instance of a class hierarchy. The hint is mainly used if the class hierarchy
		/// does not contain discriminators. In such a case an instance is fetched from
		/// the main alias definition.
		/// </summary>
		public bool IsMainAlias
		{
			get { return m_IsMainAlias; }
			set { m_IsMainAlias = value; }
		}
		
		/// <summary>
		/// Does this alias contains an id key?
		/// </summary>
		public bool HasIdKey
		{
			get { return m_HasIdKey; }
			set { m_HasIdKey = value; }
		}

		/// <summary>
		/// Looks through this alias's key names that the other alias also implements. An Id key on
		/// the other side always replaces the current result, so the result is the last Id match,
		/// or the first match when no match is an Id. Reading othKi.Key needs Resolve to have run
		/// first, and the result is null when no names are shared.
		/// </summary>
		public KeyDefinition FindCommonKey(AliasDefinition Alias)
		{
			KeyDefinition key = null;
			foreach (KeyImplementation ki in Keys)
			{
				KeyImplementation othKi = Alias.Keys[ki.Name];
				if (othKi != null)
				{
					if (key == null || othKi.Key.IsId)
						key = othKi.Key;
				}
			}
			return key;
		}
	}

	#endregion

	//----------------------------------------------------------------------------
	#region AliasCollection

	/// <summary>
	/// Collection of aliases.
	/// </summary>
	public sealed class AliasCollection : Elrevia.Eco.Collections.HashBase
	{
		public void Add(AliasDefinition value)
		{
			InternalAdd(value);
		}
		
		public AliasDefinition this[string name]
		{
			get { return GetByName(name) as AliasDefinition; }
		}

		/// <summary>
		/// Any alias from the collection.
		/// </summary>
		public AliasDefinition Any
		{
			get
			{
				// The order follows the internal hash storage, not the document. This is only
				// reliable for choosing when the collection holds exactly one alias.
				System.Collections.IEnumerator en = this.InternalList.Values.GetEnumerator();
				if (en.MoveNext())
					return en.Current as AliasDefinition;
				else
					return null;
			}
		}
	}

	#endregion

	//----------------------------------------------------------------------------
	#region KeyImplementation

	/// <summary>
	/// This class implements a mapping of a key to a list of key columns in an
	/// alias definition.
	/// </summary>
	public sealed class KeyImplementation : NamedDefinition
	{
		private System.Collections.Specialized.StringCollection m_KeyColumns = 
			new System.Collections.Specialized.StringCollection();
		private System.Collections.Specialized.StringCollection m_DiscriminatorColumns = 
			new System.Collections.Specialized.StringCollection();
		private ConstantColumnCollection m_ConstantColumns =
			new ConstantColumnCollection();
		private bool m_AutoInc;
		private KeyDefinition m_Key;

		/// <summary>
		/// The collection of database columns specifying this key.
		/// </summary>
		public System.Collections.Specialized.StringCollection KeyColumns
		{
			get { return m_KeyColumns; }
		}

		/// <summary>
		/// A collection of database columns that contains values used to compute the
		/// discriminators of a type.
		/// </summary>
		public System.Collections.Specialized.StringCollection DiscriminatorColumns
		{
			get { return m_DiscriminatorColumns; }
		}

		/// <summary>
		/// A collection of database columns that are constant for this key implemementation.
		/// </summary>
		public ConstantColumnCollection ConstantColumns
		{
			get { return m_ConstantColumns; }
		}

		/// <summary>
		/// If trie, the key is auto incremeting when an object is saved to the database
		/// Any key columns in this key mustas well be identity columns
		/// </summary>
		public bool AutoInc
		{
			get { return m_AutoInc; }
			set { m_AutoInc = value; }
		}


		/// <summary>
		/// The key definition being implemented.
		/// </summary>
		public KeyDefinition Key
		{
			get { return m_Key; }
			set { m_Key = value; }
		}
	}

	#endregion

	//----------------------------------------------------------------------------
	#region KeyImplementationCollection

	/// <summary>
	/// Collection of key implementations that can be indexed by name.
	/// </summary>
	public sealed class KeyImplementationCollection : Elrevia.Eco.Collections.HashBase
	{
		public void Add(KeyImplementation value)
		{
			InternalAdd(value);
		}
		
		public KeyImplementation this[string name]
		{
			get { return GetByName(name) as KeyImplementation; }
		}
	}

	#endregion

	//----------------------------------------------------------------------------
	#region ConstantColumnDefinition

	/// <summary>
	/// This class implements a column in a key implementation where all values
	/// are a constant value.
	/// </summary>
	public sealed class ConstantColumnDefinition
	{
		private string m_ColumnName;
		private string m_Value;
		private string m_Signature;

		/// <summary>
		/// The constant column name.
		/// </summary>
		public string ColumnName
		{
			get { return m_ColumnName; }
			set { m_ColumnName = value; }
		}

		/// <summary>
		/// The constant column value.
		/// </summary>
		public string Value
		{
			get { return m_Value; }
			set { m_Value = value; }
		}

		/// <summary>
		/// The signature of the column. Should always be 'String'.
		/// </summary>
		public string Signature
		{
			get { return m_Signature; }
			set { m_Signature = value; }
		}
	}

	#endregion

	//----------------------------------------------------------------------------
	#region ConstantColumnCollection

	/// <summary>
	/// Collection of constant columns.
	/// </summary>
	//------------------------------------------------------------
	public sealed class ConstantColumnCollection : Elrevia.Eco.Collections.CollectionBase
	{
		/// <summary>
		/// Adds a constant column definition.
		/// </summary>
		public int Add(ConstantColumnDefinition value)
		{
			return InternalList.Add(value);
		}
		public void Insert(int index, ConstantColumnDefinition value)
		{
			InternalList.Insert(index, value);
		}
		
		/// <summary>
		/// The constant column definition at a particular index.
		/// </summary>
		public ConstantColumnDefinition this[int index]
		{
			get { return InternalList[index] as ConstantColumnDefinition; }
			set { InternalList[index] = value; }
		}
	}

	#endregion

	//----------------------------------------------------------------------------
	#region ColumnReference

	/// <summary>
	/// A colum Reference is used to identify a column within a collection
	/// of aliases by taking an alias name and column name.
	/// </summary>
	public sealed class ColumnReference
	{
		private string m_AliasName;
		private string m_ColumnName;

		/// <summary>
		/// The name of the alias.
		/// </summary>
		public string AliasName
		{
			get { return m_AliasName ; }
			set { m_AliasName  = value; }
		}

		/// <summary>
		/// The name of the column.
		/// </summary>
		public string ColumnName
		{
			get { return m_ColumnName ; }
			set { m_ColumnName  = value; }
		}
	}
	#endregion
  
	//----------------------------------------------------------------------------
	#region TypeDiscriminator

	/// <summary>
	/// This class implements a type discriminator in a class definition.
	/// </summary>
	public sealed class TypeDiscriminator : NamedDefinition
	{
		private string m_Signature;

		/// <summary>
		/// The discriminator signature, which should be one of memberid, String,
		/// Type or Integer.
		/// </summary>
		public string Signature
		{
			get { return m_Signature; }
			set { m_Signature = value; }
		}
	}

	#endregion

}
