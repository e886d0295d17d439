/*
 * Validates a UML mold model and, when an SQL database configuration is supplied, the table and
 * column names it maps to. Problems are recorded as errors, warnings and hints through the base
 * class's AddError, AddWarning and AddHint. Validate is the entry point. It clears earlier
 * results, checks the model as a whole, finds duplicate class and table names by sorting,
 * validates each class and each association (which validates both of its roles), and finally walks
 * the inheritance tree from the root class to find member name clashes. Every database-specific
 * check is gated on a configuration being present. The reserved-word list is built once and cached
 * in TrimmedNames, and the name registry lists are passed by reference through the recursive walk
 * and rolled back after each subtree.
 */
namespace Elrevia.Eco
{
	using System;
	using System.Collections;
	using System.Collections.Specialized;
	using System.Diagnostics;
	using System.Runtime.InteropServices;

	using Elrevia.Eco.Logging;
	using Elrevia.Eco.UmlRt;
	using Elrevia.Eco.Internal;
	using Elrevia.Eco.Internal.Units;
	using Elrevia.Eco.Persistence.Configuration;

	[global::Elrevia.Delphi.TUnitNameAttribute(@"Elrevia.Eco.ModelValidator")]
	public class ModelValidator : AbstractModelValidator
	{
		/// <summary>
		/// Cache for the trimmed reserved-word list. It stays null until GetTrimmedNames first
		/// runs, and nothing in this class resets it, so this instance does not pick up a later
		/// change to the config's ReservedWords.
		/// </summary>
		internal StringCollection TrimmedNames;

		/// <summary>
		/// Both arguments go to the base class. The config may be null, and then
		/// HasSqlDatabaseConfig turns off every mapping-related check below.
		/// </summary>
		public ModelValidator(TMoldModel UMLModel, SqlDatabaseConfig SQLDataBaseConfig = null) : base(UMLModel, SQLDataBaseConfig)
		{
		}

		/// <summary>
		/// The list is built once from the config's reserved words and cached in the field. Every
		/// later call returns the same instance, and IsSqlReservedWord goes through it.
		/// </summary>
		internal StringCollection GetTrimmedNames()
		{
			if (this.TrimmedNames == null)
			{
				this.TrimmedNames = new StringCollection();
				// The split is on commas only, so surrounding spaces stay until the loop below
				// removes them. For example, "SELECT, FROM ,ORDER" becomes "SELECT", "FROM" and
				// "ORDER".
				this.TrimmedNames.AddRange(this.SQLDataBaseConfig.ReservedWords.Split(','));
				int lcv_1, to_1;
				int for_limit_1 = this.TrimmedNames.Count - 1;
				lcv_1 = 0;
				to_1 = for_limit_1;
				// Loop pattern used throughout this class: the upper bound is computed once, an
				// empty list skips the body, and the bound is raised by one so the do-while stops
				// right after the last index.
				if (lcv_1 <= to_1)
				{
					to_1++;
					do
					{
						this.TrimmedNames[lcv_1] = this.TrimmedNames[lcv_1].Trim();
						lcv_1++;
					}
					while (lcv_1 != to_1);
				}
			}
			return this.TrimmedNames;
		}
		/// <summary>
		/// Gives the same answer as HasSqlDatabaseConfig; ValidateElement tests both, so the two
		/// must stay equivalent.
		/// </summary>
		internal bool IsSqlPersistenceEnabled()
		{
			return this.HasSqlDatabaseConfig();
		}
		internal bool HasSqlDatabaseConfig()
		{
			return (this.SQLDataBaseConfig != null);
		}
		/// <summary>
		/// A class takes its TableName tagged value and any other element takes its ColumnName
		/// value; that value is then expanded with the element's name and the config's
		/// SystemTablePrefix. The config is dereferenced here, and every caller in this class
		/// reaches this method only when a config is present.
		/// </summary>
		internal string ExpandTableOrColumnName(TMoldElement aElement)
		{
			string Result;
			{
				if (aElement is TMoldClass)
				{
					Result = aElement["TableName"];
				}
				else
				{
					Result = aElement["ColumnName"];
				}
				Result = Elrevia.Eco.Internal.Units.BoldNameExpander.BoldExpandPrefix(Result, aElement.Name, this.SQLDataBaseConfig.SystemTablePrefix, -1);
				return Result;
			}
		}
		/// <summary>
		/// Each check runs independently with no early exit, so one association can collect several
		/// violations. Afterwards both roles are validated, and the code assumes exactly two roles
		/// at indexes 0 and 1.
		/// </summary>
		internal void ValidateAssociation(TMoldAssociation anAssociation)
		{
			{
				TMoldClass vClass = anAssociation.LinkClass;
				TMoldRole vEnd1 = anAssociation.Roles[0];
				TMoldRole vEnd2 = anAssociation.Roles[1];
				// A non-derived association whose ends are both multi needs a link class.
				if ((!(anAssociation.Derived) && vEnd1.Multi) && vEnd2.Multi && (vClass == null))
				{
					this.AddError(Elrevia.Delphi.Units.System.__n1ed976cf218efd4876055e6d(typeof(BoldMoldConsts), @"Elrevia.Eco.Internal.BoldMoldConsts:sUMVAssociationM2MNeedsClass"), new object[] {anAssociation.Name}, anAssociation);
				}
				if (((vClass != null) && (vClass.Persistent != anAssociation.Persistent)))
				{
					this.AddError(Elrevia.Delphi.Units.System.__n1ed976cf218efd4876055e6d(typeof(BoldMoldConsts), @"Elrevia.Eco.Internal.BoldMoldConsts:sUMVAssociationAndClassNotEquallyPersistent"), new object[] {anAssociation.Name}, anAssociation);
				}
				if ((anAssociation.Derived && vClass != null))
				{
					this.AddError(Elrevia.Delphi.Units.System.__n1ed976cf218efd4876055e6d(typeof(BoldMoldConsts), @"Elrevia.Eco.Internal.BoldMoldConsts:sUMVDerivedAssociationCanNotHaveClass"), new object[] {anAssociation.Name}, anAssociation);
				}
				// A non-derived association with no link class needs at least one end whose Embed
				// value is not false according to TVIsFalse.
				if ((((!(anAssociation.Derived) && BoldDefaultTaggedValues.TVIsFalse(vEnd1["Embed"])) && BoldDefaultTaggedValues.TVIsFalse(vEnd2["Embed"])) && (vClass == null)))
				{
					this.AddError(Elrevia.Delphi.Units.System.__n1ed976cf218efd4876055e6d(typeof(BoldMoldConsts), @"Elrevia.Eco.Internal.BoldMoldConsts:sUMVAssociationRolesNeedClass"), new object[] {vEnd1.Name, vEnd2.Name}, anAssociation);
				}
				if (vClass != null)
				{
					// The link class may not be the class at either end of its own association.
					if ((object.Equals(vEnd1.MoldClass, vClass) || object.Equals(vEnd2.MoldClass, vClass)))
					{
						this.AddError(Elrevia.Delphi.Units.System.__n1ed976cf218efd4876055e6d(typeof(BoldMoldConsts), @"Elrevia.Eco.Internal.BoldMoldConsts:sUMVAssociationClassCannotBePart"), new object[] {anAssociation.Name}, anAssociation);
					}
				}
				if ((((this.HasSqlDatabaseConfig() && anAssociation.Derived) && anAssociation.EffectivePersistent)))
				{
					this.AddHint(Elrevia.Delphi.Units.System.__n1ed976cf218efd4876055e6d(typeof(BoldMoldConsts), @"Elrevia.Eco.Internal.BoldMoldConsts:sUMVAssociationDerivedAndPersistent"), new object[] {anAssociation.Name}, anAssociation);
				}
				if ((((vEnd1.Aggregation != AggregationKind.None) && vEnd2.Aggregation != AggregationKind.None)))
				{
					this.AddError(Elrevia.Delphi.Units.System.__n1ed976cf218efd4876055e6d(typeof(BoldMoldConsts), @"Elrevia.Eco.Internal.BoldMoldConsts:sUMVAssociationWithTwoAggregatedEnds"), new object[] {anAssociation.Name}, anAssociation);
				}
				// Two ends with the same name are reported once, naming the association and the
				// shared end name.
				if (Elrevia.Delphi.Units.System.CompareStrings(vEnd1.Name, vEnd2.Name) == 0)
				{
					this.AddError(Elrevia.Delphi.Units.System.__n1ed976cf218efd4876055e6d(typeof(BoldMoldConsts), @"Elrevia.Eco.Internal.BoldMoldConsts:sUMVDuplicateAssociationEndName"), new object[] {anAssociation.Name, vEnd1.Name}, anAssociation);
				}
				// Only a hint: with a config present, two single ends that are both embedded are
				// allowed but reported.
				if (((((this.HasSqlDatabaseConfig() && !vEnd1.Multi) && !vEnd2.Multi) && BoldDefaultTaggedValues.TVIsTrue(vEnd1["Embed"])) && BoldDefaultTaggedValues.TVIsTrue(vEnd2["Embed"])))
				{
					this.AddHint(Elrevia.Delphi.Units.System.__n1ed976cf218efd4876055e6d(typeof(BoldMoldConsts), @"Elrevia.Eco.Internal.BoldMoldConsts:sUMVSingleAssociationEndsEmbeddedInBothEnds"), new object[] {anAssociation.Name}, anAssociation);
				}
				int lcv_1;
				lcv_1 = 0;
				// Runs exactly twice, for Roles[0] and Roles[1].
				do
				{
					this.ValidateRole(anAssociation.Roles[lcv_1]);
					lcv_1++;;
				}
				while (lcv_1 != 2);
			}
		}
		/// <summary>
		/// Messages identify the end as "Association.Role". ValidateElement runs even when the
		/// end's name is empty, so an unnamed end is reported there, while the name-dependent
		/// checks at the end of this method are skipped.
		/// </summary>
		internal void ValidateRole(TMoldRole anEnd)
		{
			this.ValidateElement(anEnd, anEnd.Association.Name + "." + anEnd.Name);
			// With no class at the other end, all remaining checks are skipped, since the
			// qualifier search reads that class's members.
			if ((anEnd.OtherEnd.MoldClass == null))
			{
				this.AddError(Elrevia.Delphi.Units.System.__n1ed976cf218efd4876055e6d(typeof(BoldMoldConsts), @"Elrevia.Eco.Internal.BoldMoldConsts:sUMVAssociationEndNeedsType"), new object[] {anEnd.Name}, anEnd);
			}
			else
			{
				// A qualified end whose multiplicity has an upper limit above 1 is an error.
				if ((anEnd.Qualifiers.Count > 0 && BoldUtils.GetUpperLimitForMultiplicity(anEnd.Multiplicity) > 1))
				{
					this.AddError(Elrevia.Delphi.Units.System.__n1ed976cf218efd4876055e6d(typeof(BoldMoldConsts), @"Elrevia.Eco.Internal.BoldMoldConsts:sUMVAssociationEndQualifiedAndMulti"), new object[] {anEnd.Name}, anEnd);
				}
				int lcv_1, to_1;
				int for_limit_1 = (anEnd.Qualifiers.Count - 1);
				lcv_1 = 0;
				to_1 = for_limit_1;
				if (lcv_1 <= to_1)
				{
					to_1++;
					do
					{
						bool found;
						found = false;
						int lcv_2, to_2;
						int for_limit_2 = (anEnd.OtherEnd.MoldClass.AllBoldMembers.Count - 1);
						lcv_2 = 0;
						to_2 = for_limit_2;
						if (lcv_2 <= to_2)
						{
							to_2++;
							do
							{
								// found latches to true after the first case-insensitive match and
								// the scan does not stop early. If the class has no members, found
								// stays false and the qualifier is reported.
								if ((found || BoldUtils.AnsiSameText(anEnd.Qualifiers[lcv_1].Name, anEnd.OtherEnd.MoldClass.AllBoldMembers[lcv_2].Name)))
								{
									found = true;
								}
								else
								{
									found = false;
								}
								lcv_2++;;
							}
							while (lcv_2 != to_2);
						}
						if (!(found))
						{
							this.AddError(Elrevia.Delphi.Units.System.__n1ed976cf218efd4876055e6d(typeof(BoldMoldConsts), @"Elrevia.Eco.Internal.BoldMoldConsts:sUMVAssociationEndIllegalQualifier"), new object[] {anEnd.Qualifiers[lcv_1].Name, anEnd.Name}, anEnd.Qualifiers[lcv_1]);
						}
						lcv_1++;;
					}
					while (lcv_1 != to_1);
				}
				// The checks below apply only to named ends.
				if (Elrevia.Delphi.Units.System.CompareStrings(anEnd.Name, "") != 0)
				{
					if ((((anEnd.Navigable && anEnd.Multi) && anEnd.OtherEnd.Aggregation == AggregationKind.Composite)))
					{
						this.AddError(Elrevia.Delphi.Units.System.__n1ed976cf218efd4876055e6d(typeof(BoldMoldConsts), @"Elrevia.Eco.Internal.BoldMoldConsts:sUMVAssociationEndIsMultiWithOtherEndComposite"), new object[] {anEnd.Name}, anEnd);
					}
					if ((!(anEnd.Multi) && !(anEnd.Navigable)))
					{
						this.AddHint(Elrevia.Delphi.Units.System.__n1ed976cf218efd4876055e6d(typeof(BoldMoldConsts), @"Elrevia.Eco.Internal.BoldMoldConsts:sUMVAssociationEndIsSingleAndNotNAvigable"), new object[] {anEnd.Name}, anEnd);
					}
					if (!(anEnd.Multi) && anEnd.Ordered)
					{
						this.AddHint(Elrevia.Delphi.Units.System.__n1ed976cf218efd4876055e6d(typeof(BoldMoldConsts), @"Elrevia.Eco.Internal.BoldMoldConsts:sUMVInvalidAssociationEndOrderedandSingle"), new object[] {anEnd.Name, anEnd.Association.Name}, anEnd);
					}
					// Embed hints apply only to non-derived associations. Here Embed is read with
					// StringToBoolean rather than TVIsTrue.
					if ((!(anEnd.Association.Derived)))
					{
						if (((anEnd.Association.LinkClass != null) && TBoldTaggedValueSupport.StringToBoolean(anEnd["Embed"])))
						{
							this.AddHint(Elrevia.Delphi.Units.System.__n1ed976cf218efd4876055e6d(typeof(BoldMoldConsts), @"Elrevia.Eco.Internal.BoldMoldConsts:sUMVInvalidAssociationEndIndirectAndEmbed"), new object[] {anEnd.Name, anEnd.Association.Name}, anEnd);
						}
						if ((anEnd.Multi && TBoldTaggedValueSupport.StringToBoolean(anEnd["Embed"])))
						{
							this.AddHint(Elrevia.Delphi.Units.System.__n1ed976cf218efd4876055e6d(typeof(BoldMoldConsts), @"Elrevia.Eco.Internal.BoldMoldConsts:sUMVInvalidAssociationEndMultiAndEmbed"), new object[] {anEnd.Name, anEnd.Association.Name}, anEnd);
						}
					}
				}
			}
		}
		/// <summary>
		/// ValidateMember runs first, so an empty name is reported there and the mapper check below
		/// is skipped.
		/// </summary>
		internal void ValidateAttribute(TMoldAttribute anAttribute)
		{
			this.ValidateMember(anAttribute);
			if ((Elrevia.Delphi.Units.System.CompareStrings(anAttribute.Name, "") != 0 && anAttribute.EffectivePersistent && this.HasSqlDatabaseConfig()))
			{
				string mapperName = anAttribute["PMapper"];
				// The default mapper name, compared case-insensitively, skips the lookup. Any
				// other name must be found in the config's PersistenceMappers, or it is reported
				// together with the attribute name.
				if ((!(BoldUtils.AnsiSameText(mapperName, BoldTaggedValueSupport.DEFAULTNAME)) && (object)this.SQLDataBaseConfig.PersistenceMappers.FindByName(mapperName) == null))
				{
					this.AddError(Elrevia.Delphi.Units.System.__n1ed976cf218efd4876055e6d(typeof(BoldMoldConsts), @"Elrevia.Eco.Internal.BoldMoldConsts:sUMVAttributeUnknownMapper"), new object[] {mapperName, anAttribute.Name}, anAttribute);
				}
			}
		}
		/// <summary>
		/// An empty class name is reported alone: the element checks, mapping rules, versioning
		/// check, attributes and link-class check are all skipped for that class.
		/// </summary>
		internal void ValidateClass(TMoldClass aClass)
		{
			TMoldClass currentClass;
			int lcv_4;
			if (Elrevia.Delphi.Units.System.CompareStrings(aClass.Name, "") == 0)
			{
				this.AddError(Elrevia.Delphi.Units.System.__n1ed976cf218efd4876055e6d(typeof(BoldMoldConsts), @"Elrevia.Eco.Internal.BoldMoldConsts:sUMVClassNameEmpty"), new object[] {}, aClass);
			}
			else
			{
				this.ValidateElement(aClass, aClass.Name);
				// The TableMapping rules apply only to persistent classes when a config is
				// present.
				if (((aClass.Persistent && this.HasSqlDatabaseConfig())))
				{
					// A class mapped as "Children" must be abstract.
					if ((((Elrevia.Delphi.Units.System.CompareStrings(aClass["TableMapping"], "Children") == 0) && !(aClass.IsAbstract))))
					{
						this.AddError(Elrevia.Delphi.Units.System.__n1ed976cf218efd4876055e6d(typeof(BoldMoldConsts), @"Elrevia.Eco.Internal.BoldMoldConsts:sUMVChildrenMappedClass"), new object[] {aClass.Name}, aClass);
					}
					// A class with no superclass cannot be mapped as "Parent".
					if ((aClass.SuperClass == null && Elrevia.Delphi.Units.System.CompareStrings(aClass["TableMapping"], "Parent") == 0))
					{
						this.AddError(Elrevia.Delphi.Units.System.__n1ed976cf218efd4876055e6d(typeof(BoldMoldConsts), @"Elrevia.Eco.Internal.BoldMoldConsts:sUMVParentMappedClass"), new object[] {aClass.Name}, aClass);
					}
					// Only a warning: a "Parent"-mapped class with at least one effectively
					// persistent attribute that does not allow null.
					if ((Elrevia.Delphi.Units.System.CompareStrings(aClass["TableMapping"], "Parent") == 0 && HasNotNullAttribute(aClass)))
					{
						this.AddWarning(Elrevia.Delphi.Units.System.__n1ed976cf218efd4876055e6d(typeof(BoldMoldConsts), @"Elrevia.Eco.Internal.BoldMoldConsts:sUMVParentMappedWithNotNullAttribute"), new object[] {aClass.Name}, aClass);
					}
					if ((aClass.SuperClass != null && !(aClass.SuperClass.Persistent)))
					{
						this.AddError(Elrevia.Delphi.Units.System.__n1ed976cf218efd4876055e6d(typeof(BoldMoldConsts), @"Elrevia.Eco.Internal.BoldMoldConsts:sUMVPersistenceSubClass"), new object[] {aClass.Name}, aClass);
					}
					// A "Parent"-mapped class whose persistent superclass is mapped as "Children"
					// is reported as a recursive mapping.
					if ((aClass.SuperClass != null && aClass.SuperClass.Persistent && Elrevia.Delphi.Units.System.CompareStrings(aClass["TableMapping"], "Parent") == 0 && Elrevia.Delphi.Units.System.CompareStrings(aClass.SuperClass["TableMapping"], "Children") == 0))
					{
						this.AddError(Elrevia.Delphi.Units.System.__n1ed976cf218efd4876055e6d(typeof(BoldMoldConsts), @"Elrevia.Eco.Internal.BoldMoldConsts:sUMVRecursiveMapping"), new object[] {aClass.Name, aClass.SuperClass.Name}, aClass);
					}
					// Timestamp optimistic locking requires UseTimestamp in the config.
					if (((aClass.EffectiveOptimisticLocking == OptimisticLockingMode.TimeStamp) && !(this.SQLDataBaseConfig.UseTimestamp)))
					{
						this.AddError(Elrevia.Delphi.Units.System.__n1ed976cf218efd4876055e6d(typeof(BoldMoldConsts), @"Elrevia.Eco.Internal.BoldMoldConsts:sUMVInvalidMappingModeTimeStamp"), new object[] {aClass.Name}, aClass);
					}
				}
				// Runs regardless of persistence or config: a versioned class needs a versioned
				// direct superclass.
				if (((aClass.SuperClass != null && BoldDefaultTaggedValues.TVIsTrue(aClass["Versioned"])) && !(BoldDefaultTaggedValues.TVIsTrue(aClass.SuperClass["Versioned"]))))
				{
					this.AddError(Elrevia.Delphi.Units.System.__n1ed976cf218efd4876055e6d(typeof(BoldMoldConsts), @"Elrevia.Eco.Internal.BoldMoldConsts:sUMVVersionedClassWithNonVersionedSuperClass"), new object[] {aClass.Name}, aClass);
				}
				int lcv_1, to_1;
				int for_limit_1 = (aClass.Attributes.Count - 1);
				lcv_1 = 0;
				to_1 = for_limit_1;
				if (lcv_1 <= to_1)
				{
					to_1++;
					do
					{
						this.ValidateAttribute(aClass.Attributes[lcv_1]);
						lcv_1++;
					}
					while (lcv_1 != to_1);
				}
				// For a link class, walks the class and each of its superclasses and compares them
				// with the class at each end. For example, if link class L extends A and links A
				// to B, the walk reaches A at one end and reports L with A.
				if ((aClass.Association != null))
				{
					lcv_4 = 0;
					do
					{
						for (currentClass = aClass; currentClass != null; currentClass = currentClass.SuperClass)
						{
							if ((object.Equals(currentClass, aClass.Association.Roles[lcv_4].OtherEnd.MoldClass)))
							{
								this.AddError(Elrevia.Delphi.Units.System.__n1ed976cf218efd4876055e6d(typeof(BoldMoldConsts), @"Elrevia.Eco.Internal.BoldMoldConsts:sUMVLinkClassWithSuperClassAsEnd"), new object[] {aClass.Name, currentClass.Name}, aClass);
							}
						}
						lcv_4++;
					}
					while (lcv_4 != 2);
				}
			}
		}
		/// <summary>
		/// The registry's six lists start empty on every call and are shared by reference through
		/// the whole recursive walk from the root class.
		/// </summary>
		internal void ValidateModel(TMoldModel model)
		{
			NameRegistry e;
			e.Names = new ArrayList();
			e.NamesObjects = new ArrayList();
			e.ExpressionNames = new ArrayList();
			e.ExpressionNamesObjects = new ArrayList();
			e.DatabaseNames = new ArrayList();
			e.DatabaseNamesObjects = new ArrayList();
			if (model.RootClass == null)
			{
				this.AddError(Elrevia.Delphi.Units.System.__n1ed976cf218efd4876055e6d(typeof(BoldMoldConsts), @"Elrevia.Eco.Internal.BoldMoldConsts:sUMVRootClassMissing"), new object[] {}, model);
			}
			else
			{
				CheckClassNames(ref e, this, model.RootClass);
			}
		}
		/// <summary>
		/// Messages identify the member as "Class.Member", and an empty name is reported with only
		/// the class name.
		/// </summary>
		internal void ValidateMember(TMoldMember member)
		{
			if (Elrevia.Delphi.Units.System.CompareStrings(member.Name, "") == 0)
			{
				this.AddError(Elrevia.Delphi.Units.System.__n1ed976cf218efd4876055e6d(typeof(BoldMoldConsts), @"Elrevia.Eco.Internal.BoldMoldConsts:sUMVMemberNameEmpty"), new object[] {member.MoldClass.Name}, member);
			}
			else
			{
				this.ValidateElement(member, member.MoldClass.Name + "." + member.Name);
			}
		}
		/// <summary>
		/// Runs in two stages: name checks for every element, then database name checks only for
		/// elements judged persistent. Element types other than class, attribute and role, such as
		/// the model itself, stay non-persistent and get only the name checks.
		/// </summary>
		internal void ValidateElement(TMoldElement element, string sourceName)
		{
			bool persistent;
			persistent = false;
			string expName, sqlName, reservedName, dbName;
			if (Elrevia.Delphi.Units.System.CompareStrings(element.Name, "") == 0)
			{
				this.AddError(Elrevia.Delphi.Units.System.__n1ed976cf218efd4876055e6d(typeof(BoldMoldConsts), @"Elrevia.Eco.Internal.BoldMoldConsts:sUMVExpressionNameEmpty"), new object[] {sourceName}, element);
			}
			else
			{
				if (Elrevia.Eco.Units.ModelValidator.IsKeyword(element.Name))
				{
					this.AddError(Elrevia.Delphi.Units.System.__n1ed976cf218efd4876055e6d(typeof(BoldMoldConsts), @"Elrevia.Eco.Internal.BoldMoldConsts:sUMVExpressionNameOCLReserved"), new object[] {element.Name, sourceName}, element);
				}
			}
			if (element is TMoldClass)
			{
				persistent = ((TMoldClass)element).Persistent;
			}
			else
			{
				if (element is TMoldAttribute)
				{
					persistent = ((TMoldAttribute)element).EffectivePersistent;
				}
				else
				{
					if (element is TMoldRole)
					{
						TMoldRole role;
						role = (TMoldRole)element;
						// A role counts as mapping to its own column only when its association is
						// effectively persistent, the role is single and its Embed value is true.
						persistent = ((role.Association.EffectivePersistent && !(role.Multi) && BoldDefaultTaggedValues.TVIsTrue(role["Embed"])));
					}
				}
			}
			if ((persistent && this.HasSqlDatabaseConfig()))
			{
				// Classes get table-name messages; attributes and roles get column-name messages.
				if (element is TMoldClass)
				{
					expName = Elrevia.Delphi.Units.System.__n1ed976cf218efd4876055e6d(typeof(BoldMoldConsts), @"Elrevia.Eco.Internal.BoldMoldConsts:sUMVSQLTableNameEmpty");
					sqlName = Elrevia.Delphi.Units.System.__n1ed976cf218efd4876055e6d(typeof(BoldMoldConsts), @"Elrevia.Eco.Internal.BoldMoldConsts:sUMVTableNameInvalid");
					reservedName = Elrevia.Delphi.Units.System.__n1ed976cf218efd4876055e6d(typeof(BoldMoldConsts), @"Elrevia.Eco.Internal.BoldMoldConsts:sUMVTableNameSQLReserved");
				}
				else
				{
					expName = Elrevia.Delphi.Units.System.__n1ed976cf218efd4876055e6d(typeof(BoldMoldConsts), @"Elrevia.Eco.Internal.BoldMoldConsts:sUMVSQLColumnNameEmpty");
					sqlName = Elrevia.Delphi.Units.System.__n1ed976cf218efd4876055e6d(typeof(BoldMoldConsts), @"Elrevia.Eco.Internal.BoldMoldConsts:sUMVColumnNameInvalid");
					reservedName = Elrevia.Delphi.Units.System.__n1ed976cf218efd4876055e6d(typeof(BoldMoldConsts), @"Elrevia.Eco.Internal.BoldMoldConsts:sUMVColumnNameSQLReserved");
				}
				// At most one of the three database name errors is reported, checked in order:
				// empty name, invalid identifier, then reserved word.
				dbName = this.ExpandTableOrColumnName(element);
				if (Elrevia.Delphi.Units.System.CompareStrings(dbName, "") == 0)
				{
					this.AddError(expName, new object[] {sourceName}, element);
				}
				else
				{
					if ((this.IsSqlPersistenceEnabled() && !Elrevia.Eco.Units.ModelValidator.IsValidIdentifier(dbName)))
					{
						this.AddError(sqlName, new object[] {dbName, sourceName}, element);
					}
					else
					{
						if ((this.IsSqlPersistenceEnabled() && this.IsSqlReservedWord(dbName)))
						{
							this.AddError(reservedName, new object[] {dbName, sourceName}, element);
						}
					}
				}
			}
		}
		/// <summary>
		/// A null model is reported with null as the element. The versioning warning below tests
		/// for null itself, so it is safe to reach either way.
		/// </summary>
		internal void ValidateUmlModel()
		{
			if (this.UMLModel == null)
			{
				this.AddError(Elrevia.Delphi.Units.System.__n1ed976cf218efd4876055e6d(typeof(BoldMoldConsts), @"Elrevia.Eco.Internal.BoldMoldConsts:sUMVUMLModelNotAssigned"), new object[] {}, this.UMLModel);
			}
			else
			{
				// A model whose only class is named "ECOModelRoot" is treated the same as a model
				// with no classes.
				if ((this.UMLModel.Classes.Count == 0 || (this.UMLModel.Classes.Count == 1 && Elrevia.Delphi.Units.System.CompareStrings(this.UMLModel.Classes[0].Name, "ECOModelRoot") == 0)))
				{
					this.AddWarning(Elrevia.Delphi.Units.System.__n1ed976cf218efd4876055e6d(typeof(BoldMoldConsts), @"Elrevia.Eco.Internal.BoldMoldConsts:sUMVNoClassesInModel"), new object[] {}, this.UMLModel);
				}
			}
			// Versioned classes with a config that has UseTimestamp off give a warning here;
			// ValidateClass separately reports the per-class timestamp-locking case.
			if (this.SQLDataBaseConfig != null && this.UMLModel != null && this.UMLModel.HasVersionedClass && !(this.SQLDataBaseConfig.UseTimestamp))
			{
				this.AddWarning(Elrevia.Delphi.Units.System.__n1ed976cf218efd4876055e6d(typeof(BoldMoldConsts), @"Elrevia.Eco.Internal.BoldMoldConsts:sUMVUseTimeStampRequired"), new object[] {}, this.UMLModel);
			}
		}
		/// <summary>
		/// Null or empty input returns false without building the list. Otherwise the comparison is
		/// case-insensitive and stops at the first match, so "order" matches a configured "ORDER".
		/// </summary>
		internal bool IsSqlReservedWord([In] string identifier)
		{
			bool Result;
			int lcv_1, to_1;
			Result = false;
			if (((identifier?.Length ?? 0) != 0))
			{
				int for_limit_1 = this.GetReservedWords().Count - 1;
				lcv_1 = 0;
				to_1 = for_limit_1;
				if (lcv_1 <= to_1)
				{
					to_1++;
					do
					{
						if (BoldUtils.AnsiSameText(identifier, this.GetReservedWords()[lcv_1]))
						{
							Result = true;
							break;
						}
						lcv_1++;
					}
					while (lcv_1 != to_1);
				}
			}
			return Result;
		}
		internal StringCollection GetReservedWords()
		{
			return this.GetTrimmedNames();
		}
		/// <summary>
		/// Order of work: model-level checks, duplicate class and table names, each class, each
		/// association with its roles, then the inheritance-aware member name check in
		/// ValidateModel.
		/// </summary>
		public void Validate()
		{
			// Clearing first means repeated calls do not accumulate violations.
			this.ClearViolations();
			if (EcoLogSwitches.LogValidation)
			{
				Trace.WriteLine(Elrevia.Delphi.Units.System.__n1ed976cf218efd4876055e6d(typeof(BoldMoldConsts), @"Elrevia.Eco.Internal.BoldMoldConsts:sLogValidatingModel"), EcoTraceCategories.Validation);
			}
			this.ValidateUmlModel();
			if (this.UMLModel != null)
			{
				TMoldClass nextClass;
				ArrayList Names;
				ArrayList ClassNames;
				ArrayList TableNames;
				int lcv_1, to_1;
				int lcv_5, to_5;
				int lcv_8, to_8;
				int lcv_9, to_9;
				int for_limit_1;
				if (Elrevia.Delphi.Units.System.CompareStrings(this.UMLModel.Name, "") == 0)
				{
					this.AddError(Elrevia.Delphi.Units.System.__n1ed976cf218efd4876055e6d(typeof(BoldMoldConsts), @"Elrevia.Eco.Internal.BoldMoldConsts:sUMVModelNameEmpty"), new object[] {}, this.UMLModel);
				}
				// The model is not a class, attribute or role, so only name checks apply. An empty
				// model name therefore produces both the model-name error above and an
				// expression-name error.
				this.ValidateElement(this.UMLModel, this.UMLModel.Name);
				Names = new ArrayList();
				ClassNames = new ArrayList();
				TableNames = new ArrayList();
				for_limit_1 = (this.UMLModel.Classes.Count - 1);
				lcv_1 = 0;
				to_1 = for_limit_1;
				if (lcv_1 <= to_1)
				{
					to_1++;
					do
					{
						nextClass = this.UMLModel.Classes[lcv_1];
						// Names and ClassNames receive identical upper-cased keys, so a duplicate
						// class name yields two errors with different messages. Upper-casing makes
						// names that differ only in case produce the same key.
						Names.Add(new NamedMoldElement(nextClass.Name.ToUpper(), nextClass));
						ClassNames.Add(new NamedMoldElement(nextClass.Name.ToUpper(), nextClass));
						if (this.HasSqlDatabaseConfig() && nextClass.Persistent)
						{
							// TableNames holds only persistent classes when a config is present,
							// so it can be shorter than the other two lists.
							TableNames.Add(new NamedMoldElement(this.ExpandTableOrColumnName(nextClass).ToUpper(), nextClass));
						}
						lcv_1++;
					}
					while (lcv_1 != to_1);
				}
				// Sorting places equal keys next to each other, so comparing neighbours finds
				// every duplicate. The error names whichever entry of the pair sorts first.
				Names.Sort();
				ClassNames.Sort();
				TableNames.Sort();
				// The bound Count-2 yields one comparison per adjacent pair. For example,
				// "Person", "PERSON" and "Order" sort to ORDER, PERSON, PERSON, and the pair at
				// indexes 1 and 2 is reported; fewer than two classes skips the loop.
				int for_limit_4 = (this.UMLModel.Classes.Count - 2);
				lcv_5 = 0;
				to_5 = for_limit_4;
				if (lcv_5 <= to_5)
				{
					to_5++;
					do
					{
						if (((IComparable)Names[lcv_5]).CompareTo(Names[lcv_5 + 1]) == 0)
						{
							this.AddError(Elrevia.Delphi.Units.System.__n1ed976cf218efd4876055e6d(typeof(BoldMoldConsts), @"Elrevia.Eco.Internal.BoldMoldConsts:sUMVClassNameExists"), new object[] {((Names[lcv_5] as NamedMoldElement).MoldClass.Name)}, ((Names[lcv_5] as NamedMoldElement).MoldClass));
						}
						if (((IComparable)ClassNames[lcv_5]).CompareTo(ClassNames[lcv_5 + 1]) == 0)
						{
							this.AddError(Elrevia.Delphi.Units.System.__n1ed976cf218efd4876055e6d(typeof(BoldMoldConsts), @"Elrevia.Eco.Internal.BoldMoldConsts:sUMVExpressionNameExists"), new object[] {((ClassNames[lcv_5] as NamedMoldElement).MoldClass.Name), ((ClassNames[lcv_5] as NamedMoldElement).MoldClass.Name)}, ((ClassNames[lcv_5] as NamedMoldElement).MoldClass));
						}
						// The index guard protects the shorter TableNames list. For example, with
						// 5 classes and 2 persistent ones, only index 0 is compared.
						if ((lcv_5 < TableNames.Count - 1 && ((IComparable)TableNames[lcv_5]).CompareTo(TableNames[lcv_5 + 1]) == 0 && this.HasSqlDatabaseConfig()))
						{
							this.AddError(Elrevia.Delphi.Units.System.__n1ed976cf218efd4876055e6d(typeof(BoldMoldConsts), @"Elrevia.Eco.Internal.BoldMoldConsts:sUMVTableNameExists"), new object[] {this.ExpandTableOrColumnName((((NamedMoldElement)TableNames[lcv_5]).MoldClass)), ((NamedMoldElement)TableNames[lcv_5]).MoldClass.Name, ((NamedMoldElement)TableNames[lcv_5 + 1]).MoldClass.Name}, ((NamedMoldElement)TableNames[lcv_5]).MoldClass);
						}
						lcv_5++;
					}
					while (lcv_5 != to_5);
				}
				int for_limit_6 = (this.UMLModel.Classes.Count - 1);
				lcv_8 = 0;
				to_8 = for_limit_6;
				if (lcv_8 <= to_8)
				{
					to_8++;
					do
					{
						this.ValidateClass(this.UMLModel.Classes[lcv_8]);
						lcv_8++;
					}
					while (lcv_8 != to_8);
				}
				int for_limit_8 = (this.UMLModel.Associations.Count - 1);
				lcv_9 = 0;
				to_9 = for_limit_8;
				if (lcv_9 <= to_9)
				{
					to_9++;
					do
					{
						this.ValidateAssociation(this.UMLModel.Associations[lcv_9]);
						lcv_9++;
					}
					while (lcv_9 != to_9);
				}
				// Runs last, after the per-class and per-association checks.
				this.ValidateModel(this.UMLModel);
			}
			if (EcoLogSwitches.LogValidation)
			{
				Trace.WriteLine(EcoTraceCategories.Separator, EcoTraceCategories.Validation);
			}
		}
		/// <summary>
		/// True when any effectively persistent attribute in AllBoldMembers has AllowNULL false.
		/// The scan visits every member rather than stopping at the first hit.
		/// </summary>
		private static bool HasNotNullAttribute(TMoldClass aClass)
		{
			bool Result = false;
			for (int i = 0; i < aClass.AllBoldMembers.Count; i++)
			{
				TMoldAttribute attribute = aClass.AllBoldMembers[i] as TMoldAttribute;
				if (attribute != null && attribute.EffectivePersistent && BoldDefaultTaggedValues.TVIsFalse(attribute["AllowNULL"]))
				{
					Result = true;
				}
			}
			return Result;
		}
		/// <summary>
		/// Looks up an exact match with ArrayList.IndexOf, which is case-sensitive string equality.
		/// On a hit with reported still false, one error is added on each element, with the
		/// argument order swapped so each points at the other. The name is always appended
		/// afterwards, even when it is a duplicate, to keep names and nameObjects index-aligned.
		/// </summary>
		private static void ReportDuplicate([In] ModelValidator validator, ArrayList names, ArrayList nameObjects, string className, string name, TMoldElement element, string message, ref bool reported, bool markReported)
		{
			NameEntry entry;
			entry.Name = name;
			int index = names.IndexOf(entry.Name);
			if (index != -1 && !reported)
			{
				TMoldElement other = (TMoldElement)nameObjects[index];
				validator.AddError(message, new object[] {entry.Name, className, BuildQualifiedName(ref entry, element), BuildQualifiedName(ref entry, other)}, element);
				validator.AddError(message, new object[] {entry.Name, className, BuildQualifiedName(ref entry, other), BuildQualifiedName(ref entry, element)}, other);
				if (markReported)
				{
					reported = true;
				}
			}
			names.Add(entry.Name);
			nameObjects.Add(element);
		}
		/// <summary>
		/// Members give "Class.Name" using the class of the element passed in; other elements give
		/// an empty string. For database names, entry.Name is the expanded column name.
		/// </summary>
		private static string BuildQualifiedName([In] ref NameEntry entry, TMoldElement element)
		{
			string Result;
			if (element is TMoldMember)
			{
				Result = ((TMoldMember)element).MoldClass.Name + "." + entry.Name;
			}
			else
			{
				Result = "";
			}
			return Result;
		}
		/// <summary>
		/// Recursive, depth-first from the root class. Each class adds its own names, recurses into
		/// its subclasses, and then removes what it added. As a result, a member clashes with names
		/// inherited along its path from the root, but never with a sibling subclass.
		/// </summary>
		private static void CheckClassNames([In] ref NameRegistry registry, [In] ModelValidator validator, TMoldClass aClass)
		{
			ClassScope scope = default(ClassScope);
			scope.aClass = aClass;
			// Counts are saved before this class adds anything, so the truncation below can
			// restore the lists exactly.
			int databaseNamesCount = registry.DatabaseNames.Count;
			int namesCount = registry.Names.Count;
			int expressionNamesCount = registry.ExpressionNames.Count;
			for (int i = 0; i < scope.aClass.Attributes.Count; i++)
			{
				TMoldAttribute attribute = scope.aClass.Attributes[i];
				// Reset for each attribute. The member-name check passes true, so when it finds a
				// clash, the expression and column clashes for the same attribute are suppressed.
				// The expression check passes false, so its clash does not suppress the column
				// check.
				scope.reported = false;
				ReportDuplicate(validator, registry.Names, registry.NamesObjects, scope.aClass.Name, attribute.Name, attribute, Elrevia.Delphi.Units.System.__n1ed976cf218efd4876055e6d(typeof(BoldMoldConsts), @"Elrevia.Eco.Internal.BoldMoldConsts:sUMVMemberNameExists"), ref scope.reported, true);
				ReportDuplicate(validator, registry.ExpressionNames, registry.ExpressionNamesObjects, scope.aClass.Name, attribute.Name, attribute, Elrevia.Delphi.Units.System.__n1ed976cf218efd4876055e6d(typeof(BoldMoldConsts), @"Elrevia.Eco.Internal.BoldMoldConsts:sUMVExpressionNameExists2"), ref scope.reported, false);
				if (attribute.EffectivePersistent && validator.HasSqlDatabaseConfig())
				{
					ReportDuplicate(validator, registry.DatabaseNames, registry.DatabaseNamesObjects, scope.aClass.Name, validator.ExpandTableOrColumnName(attribute), attribute, Elrevia.Delphi.Units.System.__n1ed976cf218efd4876055e6d(typeof(BoldMoldConsts), @"Elrevia.Eco.Internal.BoldMoldConsts:sUMVColumnNameExists"), ref scope.reported, false);
				}
			}
			for (int i = 0; i < scope.aClass.Roles.Count; i++)
			{
				CheckRoleNames(ref registry, validator, ref scope, scope.aClass.Roles[i]);
			}
			// For a link class, both ends of its association are registered as names of the class
			// itself.
			if (scope.aClass.Association != null)
			{
				CheckRoleNames(ref registry, validator, ref scope, scope.aClass.Association.Roles[0]);
				CheckRoleNames(ref registry, validator, ref scope, scope.aClass.Association.Roles[1]);
			}
			for (int i = 0; i < scope.aClass.SubClasses.Count; i++)
			{
				CheckClassNames(ref registry, validator, scope.aClass.SubClasses[i]);
			}
			// Example: Root registers "Name" and Sub1 also adds "Name", which is reported. After
			// Sub1 returns, its entries are removed, so Sub2's "Name" clashes only with Root's.
			TruncateNameLists(registry.DatabaseNames, registry.DatabaseNamesObjects, databaseNamesCount);
			TruncateNameLists(registry.Names, registry.NamesObjects, namesCount);
			TruncateNameLists(registry.ExpressionNames, registry.ExpressionNamesObjects, expressionNamesCount);
		}
		/// <summary>
		/// Skipped only for a non-navigable role of a derived association. The reported flag on the
		/// shared scope is reset per role, the same way it is for attributes.
		/// </summary>
		private static void CheckRoleNames([In] ref NameRegistry registry, [In] ModelValidator validator, [In] ref ClassScope scope, TMoldRole role)
		{
			if (role.Navigable || !role.Association.Derived)
			{
				scope.reported = false;
				ReportDuplicate(validator, registry.Names, registry.NamesObjects, scope.aClass.Name, role.Name, role, Elrevia.Delphi.Units.System.__n1ed976cf218efd4876055e6d(typeof(BoldMoldConsts), @"Elrevia.Eco.Internal.BoldMoldConsts:sUMVMemberNameExists"), ref scope.reported, true);
				ReportDuplicate(validator, registry.ExpressionNames, registry.ExpressionNamesObjects, scope.aClass.Name, role.Name, role, Elrevia.Delphi.Units.System.__n1ed976cf218efd4876055e6d(typeof(BoldMoldConsts), @"Elrevia.Eco.Internal.BoldMoldConsts:sUMVExpressionNameExists2"), ref scope.reported, false);
				// Unlike ValidateElement, this registers the role's expanded column name whenever
				// its association is effectively persistent and a config is present, without
				// regard to multiplicity or Embed.
				if (role.Association.EffectivePersistent && validator.HasSqlDatabaseConfig())
				{
					ReportDuplicate(validator, registry.DatabaseNames, registry.DatabaseNamesObjects, scope.aClass.Name, validator.ExpandTableOrColumnName(role), role, Elrevia.Delphi.Units.System.__n1ed976cf218efd4876055e6d(typeof(BoldMoldConsts), @"Elrevia.Eco.Internal.BoldMoldConsts:sUMVColumnNameExists"), ref scope.reported, false);
				}
			}
		}
		/// <summary>
		/// Removes entries from both lists at the same index until names has count entries, keeping
		/// names and objects aligned.
		/// </summary>
		private static void TruncateNameLists(ArrayList names, ArrayList nameObjects, int count)
		{
			while (names.Count > count)
			{
				names.RemoveAt(count);
				nameObjects.RemoveAt(count);
			}
		}
	}
}
