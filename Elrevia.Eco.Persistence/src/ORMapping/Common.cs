namespace Elrevia.Eco.Persistence.ORMapping
{
	internal abstract class Common
	{
		static bool ValidIdentifierCharacter(char c)
		{
			// Allows ASCII letters, digits and underscore, and also single and double quotes.
			if(
				(((c < 'a') || (c > 'z')) &&
				((c < 'A') || (c > 'Z'))) &&
				((c < '0') || (c > '9')) &&
				(c != '_') &&
				(c != '\'') && (c != '\"'))
			{
				return false;
			}

			return true;
		}

		static char TranslateIllegalCharacter(
			char illegalCharacter, 
			Elrevia.Eco.Persistence.Configuration.SqlDatabaseConfig config)
		{
			if (config.IdentifierCharacterMode == 
				Elrevia.Eco.Persistence.Configuration.IdentifierCharacterMode.MapNationalChars)
			{
				char c = illegalCharacter;
				switch (c)
				{
					case 'à':
					case 'á':
					case 'â':
					case 'ã':
					case 'ä':
					case 'å':
						return 'a';
					case 'ç':
						return 'c';
					case 'è':
					case 'é':
					case 'ê':
					case 'ë':
						return 'e';
					case 'ì':
					case 'í':
					case 'î':
					case 'ï':
						return 'i';
					case 'ñ':
						return 'n';
					case 'ò':
					case 'ó':
					case 'ô':
					case 'õ':
					case 'ö':
						return 'o';
					case 'ø':
						return 'o';
					case 'ù':
					case 'ú':
					case 'û':
					case 'ü':
						return 'u';
					case 'ý':
						return 'y';
					case 'ÿ':
						return 'y';

					case 'À':
					case 'Á':
					case 'Â':
					case 'Ã':
					case 'Ä':
					case 'Å':
						return 'A';
					case 'Ç':
						return 'C';
					case 'È':
					case 'É':
					case 'Ê':
					case 'Ë':
						return 'E';
					case 'Ì':
					case 'Í':
					case 'Î':
					case 'Ï':
						return 'I';
					case 'Ð':
						return 'd';
					case 'Ñ':
						return 'N';
					case 'Ò':
					case 'Ó':
					case 'Ô':
					case 'Õ':
					case 'Ö':
						return 'O';
					case 'Ø':
						return 'O';
					case 'Ù':
					case 'Ú':
					case 'Û':
					case 'Ü':
						return 'U';
					case 'Ý':
						return 'Y';
				}
			}
			// Characters without a mapping, and every character when the mode is not
			// MapNationalChars, become an underscore.
			return '_';
		}

		/// <summary>
		/// Returns a translation for the c# identifier id that is compatible with the database
		/// The returned string will be in UPPERCASE when the configuration forces upper case
		/// </summary>
		/// <param name="Pattern">The pattern in which &lt;Name&gt; and &lt;Prefix&gt; are substituted</param>
		/// <param name="name">The identifier that we will translate</param>
		/// <param name="config">The database configuration</param>
		/// <param name="replacement">Text appended when the resulting identifier is a reserved word</param>
		internal static string GenerateDbIdentifier(
			string Pattern, 
			string name, 
			Elrevia.Eco.Persistence.Configuration.SqlDatabaseConfig config,
			string replacement)
		{
			string tableName = Pattern;
			tableName = tableName.Replace("<Name>", name);
			tableName = tableName.Replace("<Prefix>", config.SystemTablePrefix);

			if (config.IdentifierCharacterMode != Elrevia.Eco.Persistence.Configuration.IdentifierCharacterMode.AllowUnicode)
			{
				System.Text.StringBuilder builder = new System.Text.StringBuilder();
				for (int i = 0; i < tableName.Length; i++)
				{
					// Only runs when IdentifierCharacterMode is not AllowUnicode; each disallowed
					// character is replaced by exactly one character, so the length stays the
					// same.
					if (!ValidIdentifierCharacter(tableName[i]))
					{
						builder.Append(TranslateIllegalCharacter(tableName[i], config));
					}
					else
						builder.Append(tableName[i]);
				}
				tableName = builder.ToString();
			}

			// The reserved-word check runs on the upper-cased name, so it matches whatever the
			// final casing is.
			if (config.ReservedWordsHash.ContainsKey(tableName.ToUpper()))
				tableName += replacement;

			// A limit of -1 means no length limit.
			if (config.MaxDbIdentifierLength != - 1)
				if (tableName.Length > config.MaxDbIdentifierLength)
				{
					System.Text.StringBuilder builder = new System.Text.StringBuilder();
					// Keeps MaxDbIdentifierLength - 3 characters of the name, leaving three places
					// for hash characters; a limit below 3 makes Substring throw.
					builder.Append(tableName.Substring(0, config.MaxDbIdentifierLength -3));
					ushort hashNumber = 0 ;
					// The hash runs over the whole untruncated name, so two long names sharing
					// their first MaxDbIdentifierLength - 3 characters will usually end in
					// different suffixes.
					foreach (char c in tableName)
					{
						hashNumber ^= c;
						// Rotates the 16-bit value left by 3 bits; the cast drops the bits shifted
						// past 16.
						hashNumber = (ushort)((hashNumber << 3) + (hashNumber >> 13));
					}
					int integerHashNumber = hashNumber;
					// The base-37 digits are taken least significant first; a 16-bit hash is below
					// 37^4 but is cut off at three digits, and a zero hash adds none, which leaves
					// a name three characters short.
					while (integerHashNumber > 0 && builder.Length < config.MaxDbIdentifierLength )
					{
						int remainder;
						integerHashNumber = System.Math.DivRem(integerHashNumber, 37, out remainder);
						// The remainder is between 0 and 36, which fits the 37-character alphabet.
						builder.Append("ABCDEFGHIJKLMNOPQRSTUVXYZ01234567890_".Substring( remainder ,1));
					}
					tableName = builder.ToString();
				}


			if (config.ForceUpperCase)
				tableName = tableName.ToUpper();

			return tableName;
		}
        internal static string GetConfigTagValue(Elrevia.Eco.UmlRt.IModelElement modelElement, string tagname)
        {
            // Tags are looked up with an "Eco." prefix; a missing tag gives an empty string, not
            // null.
            Elrevia.Eco.UmlRt.ITaggedValue tagvalue = modelElement.TaggedValues.GetItemByTag("Eco." + tagname);
            if (tagvalue == null)
                return "";
            else
                return tagvalue.Value;
        }

        internal static Elrevia.Eco.UmlRt.IClass GetBase(Elrevia.Eco.UmlRt.IClass classType)
        {
            Elrevia.Eco.UmlRt.IClass baseTypeClass = null;
            // When several supertypes are classes, the last one in the list is returned; null if
            // none is.
            for (int k = 0; k < classType.SuperTypes.Count; k++)
                if (classType.SuperTypes[k] is Elrevia.Eco.UmlRt.IClass)
                {
                    baseTypeClass = classType.SuperTypes[k] as Elrevia.Eco.UmlRt.IClass;
                }
            return baseTypeClass;
        }
	}
}
