/*
 * Checks the OCL expressions stored on a model's classes, attributes, association ends and
 * associations, and records problems as hints and errors through the base validator's AddHint and
 * AddError. ValidateModel stores the type system and OCL service, clears earlier violations, then
 * walks every class and afterwards every association. Each class pass covers its attributes,
 * roles, constraints and its class-level list of derivation overrides. Every expression ends in
 * ValidateExpression, which resolves a context type, asks the OCL service for the expression's
 * type, turns exceptions into errors and checks conformance to an expected type. The two fields
 * must be set by ValidateModel before any other Validate method runs, because the properties only
 * return them.
 */
using System;
using System.Collections.Specialized;
using System.Runtime.InteropServices;
using Elrevia.Eco.Services;
using Elrevia.Eco.UmlRt;
using Elrevia.Eco.Internal;
using Elrevia.Eco.Internal.Units;
using Elrevia.Eco.Persistence.Configuration;

namespace Elrevia.Eco
{
	public class OCLValidityChecker : AbstractModelValidator
	{
		internal IEcoTypeSystem EcoTypeSystem;
		internal IOclTypeService OclTypeService;

		/// <summary>
		/// The classifier is looked up by the attribute's effective type name, so the result
		/// depends on that name being known to the type system.
		/// </summary>
		internal IClassifier GetAttributeClassifier(TMoldAttribute attribute)
		{
			return EcoModel.GetClassifierByName(attribute.EffectiveTypeName);
		}

		/// <summary>
		/// A role's expected type is the class at the opposite end; when the role is Multi it is
		/// that class's collection type instead.
		/// </summary>
		internal IClassifier GetRoleClassifier(TMoldRole role)
		{
			IClassifier classifier = EcoModel.GetClassifierByName(role.OtherEnd.MoldClass.Name);
			if (role.Multi)
			{
				return classifier.CollectionType;
			}
			return classifier;
		}

		/// <summary>
		/// The text is a comma list of name=expression entries; for example "Total=items-&gt;size"
		/// gives member "Total" and expression "items-&gt;size", and an entry without '=' gets an
		/// empty expression.
		/// </summary>
		protected internal void ValidateDerivationExpressions(TMoldClass UMLClass, string derivationExpressions)
		{
			if (string.IsNullOrEmpty(derivationExpressions))
			{
				return;
			}

			UmlClassHolder scope;
			scope.UMLClass = UMLClass;
			char[] separator = new char[] { '=' };
			StringCollection expressions = new StringCollection();
			BoldUtils.StringCollectionSetCommaText(expressions, derivationExpressions);

			for (int index = 0; index < expressions.Count; index++)
			{
				// Splitting into at most two parts keeps any later '=' inside the expression, so
				// "a=b=c" gives "a" and "b=c".
				string[] parts = expressions[index].Split(separator, 2);
				string memberName = parts[0];
				string expression = parts.Length > 1 ? parts[1] : "";
				// An unknown name adds a hint; a null member then matches neither type test below,
				// so nothing else happens for that entry.
				TMoldElement member = FindMember(ref scope, memberName);
				if (member == null)
				{
					AddHint(BoldMoldConsts.sElementNameNotAnElement, new object[] { memberName }, scope.UMLClass);
				}

				if (member is TMoldAttribute)
				{
					TMoldAttribute attribute = member as TMoldAttribute;
					if (!attribute.Derived)
					{
						AddHint(BoldMoldConsts.sExpressionRespecifiedForNonDerivedAttrib, new object[0], attribute);
					}
					else if (string.IsNullOrEmpty(attribute["DerivationOCL"]))
					{
						AddHint(BoldMoldConsts.sExpressionRespecifiedForCodeDerivedAttrib, new object[0], attribute);
					}
					else
					{
						// Overrides are checked with the owning class as context, not the member,
						// and must conform to the member's own type.
						ValidateExpression("DerivationExpression", scope.UMLClass, scope.UMLClass, expression, GetAttributeClassifier(attribute));
					}
				}

				if (member is TMoldRole)
				{
					TMoldRole role = member as TMoldRole;
					if (!role.Association.Derived)
					{
						AddHint(BoldMoldConsts.sExpressionRespecifiedForNonDerivedAssoc, new object[0], role);
					}
					else if (string.IsNullOrEmpty(role["DerivationOCL"]))
					{
						AddHint(BoldMoldConsts.sExpressionRespecifiedForCodeDerivedAssoc, new object[0], role);
					}
					else
					{
						ValidateExpression("DerivationExpression", scope.UMLClass, scope.UMLClass, expression, GetRoleClassifier(role));
					}
				}
			}
		}

		/// <summary>
		/// An attribute's OCL derivation is checked only when the attribute is derived; otherwise
		/// it only produces a hint. Constraints use the owning class as context.
		/// </summary>
		protected internal void ValidateAttribute(TMoldAttribute UMLAttribute)
		{
			if (!string.IsNullOrEmpty(UMLAttribute["DerivationOCL"]))
			{
				if (UMLAttribute.Derived)
				{
					ValidateExpression("DerivationOCL", UMLAttribute, UMLAttribute.MoldClass, UMLAttribute["DerivationOCL"], GetAttributeClassifier(UMLAttribute));
				}
				else
				{
					AddHint(BoldMoldConsts.sExpressionForNonDerivedAttrib, new object[0], UMLAttribute);
				}
			}

			ValidateConstraints(UMLAttribute, UMLAttribute.MoldClass);
		}

		/// <summary>
		/// Association constraints use the link class as context when one exists, otherwise the
		/// association itself.
		/// </summary>
		protected internal void ValidateAssociation(TMoldAssociation UMLAssociation)
		{
			TMoldElement context;
			if (UMLAssociation.LinkClass != null)
			{
				context = UMLAssociation.LinkClass;
			}
			else
			{
				context = UMLAssociation;
			}

			ValidateConstraints(UMLAssociation, context);
		}

		protected internal void ValidateAssociationEnd(TMoldRole UMLAssociationEnd)
		{
			if (!string.IsNullOrEmpty(UMLAssociationEnd["DerivationOCL"]))
			{
				if (UMLAssociationEnd.Association.Derived)
				{
					ValidateExpression("DerivationOCL", UMLAssociationEnd, UMLAssociationEnd.MoldClass, UMLAssociationEnd["DerivationOCL"], GetRoleClassifier(UMLAssociationEnd));
				}
				else
				{
					AddHint(BoldMoldConsts.sExpressionForNonDerivedAssoc, new object[0], UMLAssociationEnd);
				}
			}

			ValidateConstraints(UMLAssociationEnd, UMLAssociationEnd.MoldClass);
		}

		/// <summary>
		/// The default string representation must conform to System.String; member checks, class
		/// constraints and then the override list follow.
		/// </summary>
		protected internal void ValidateClass(TMoldClass UMLClass)
		{
			if (!string.IsNullOrEmpty(UMLClass["DefaultStringRepresentation"]))
			{
				ValidateExpression("DefaultStringRepresentation", UMLClass, UMLClass, UMLClass["DefaultStringRepresentation"], EcoModel.GetClassifierByName("System.String"));
			}

			for (int index = 0; index < UMLClass.Attributes.Count; index++)
			{
				ValidateAttribute(UMLClass.Attributes[index]);
			}

			for (int index = 0; index < UMLClass.Roles.Count; index++)
			{
				ValidateAssociationEnd(UMLClass.Roles[index]);
			}

			ValidateConstraints(UMLClass, UMLClass);
			ValidateDerivationExpressions(UMLClass, UMLClass["DerivationExpressions"]);
		}

		/// <summary>
		/// Each constraint has its surrounding double quotes trimmed and is split on the first '='.
		/// Only the text after it is checked, as a Boolean; entries with no '=' are skipped.
		/// </summary>
		protected internal void ValidateConstraints(TMoldElement Element, TMoldElement Context)
		{
			char[] separator = new char[] { '=' };
			char[] quote = new char[] { '"' };
			for (int index = 0; index < Element.Constraints.Count; index++)
			{
				string constraint = Element.Constraints[index].Trim(quote);
				string[] parts = constraint.Split(separator, 2);
				if ((parts != null ? parts.Length : 0) > 1)
				{
					ValidateExpression("Constraint", Element, Context, parts[1], EcoModel.GetClassifierByName("System.Boolean"));
				}
			}
		}

		protected internal void ValidateExpression([In] string ScopeName, TMoldElement Element, TMoldElement Context, [In] string Expression, IClassifier ElementTypeInfo)
		{
			// The header names the scope, such as "Constraint", and starts every message this call
			// reports.
			string header = BoldUtils.Format(BoldMoldConsts.sErrorHeader, new object[] { ScopeName });
			IClassifier contextType;
			// A class context resolves by the class's name and an attribute context by its
			// effective type name; any other context kind is reported and stops the check.
			if (Context is TMoldClass)
			{
				contextType = EcoModel.GetClassifierByName(Context.Name);
			}
			else if (Context is TMoldAttribute)
			{
				contextType = EcoModel.GetClassifierByName(((TMoldAttribute)Context).EffectiveTypeName);
			}
			else
			{
				AddError(BoldMoldConsts.sViolationMessage, new object[] { header,
						BoldUtils.Format(BoldMoldConsts.sUnsupportedContextType, new object[] { Context.GetType().Name }) }, Element);
				return;
			}

			IClassifier expressionType = null;
			// After any failure expressionType stays null, so the conformance test below is
			// skipped and only one error is reported.
			try
			{
				expressionType = OCLService.ExpressionType(Expression, contextType, true, (IExternalVariableList)null);
			}
			catch (EBoldOCLAbort abortError)
			{
				AddError(BoldMoldConsts.sViolationMessage, new object[] { header, abortError.Message }, Element);
			}
			catch (EBoldOCLInternalError internalError)
			{
				AddError(BoldMoldConsts.sViolationMessageWithDesc, new object[] {
						header, BoldMoldConsts.sMsgInternalError, internalError.Message }, Element);
			}
			catch (EBoldOCLError oclError)
			{
				AddError(BoldMoldConsts.sViolationMessageWithDesc, new object[] {
						header, BoldMoldConsts.sMsgError, oclError.Message }, Element);
			}
			catch (Exception exception)
			{
				AddError(BoldMoldConsts.sViolationMessageWithDesc, new object[] {
						header, BoldMoldConsts.sMsgException, exception.Message }, Element);
			}

			// A mismatch is reported only when both types are known, naming the expected type
			// first and then the actual one.
			if (ElementTypeInfo != null && expressionType != null && !expressionType.EcoClassifier.ConformsTo(ElementTypeInfo))
			{
				AddError(BoldMoldConsts.sViolationMessage, new object[] { header, BoldUtils.Format(BoldMoldConsts.sTypeMismatch, new object[] { ElementTypeInfo.Name,
									expressionType.Name }) }, Element);
			}
		}

		public void ValidateModel(IEcoTypeSystem EcoModel, IOclTypeService OCLService)
		{
			EcoTypeSystem = EcoModel;
			OclTypeService = OCLService;
			// Clearing first stops a second run from adding to violations left by the previous
			// one.
			ClearViolations();
			for (int index = 0; index < UMLModel.Classes.Count; index++)
			{
				ValidateClass(UMLModel.Classes[index]);
			}

			for (int index = 0; index < UMLModel.Associations.Count; index++)
			{
				ValidateAssociation(UMLModel.Associations[index]);
			}
		}

		protected internal IOclTypeService OCLService
		{
			get
			{
				return OclTypeService;
			}
		}

		protected internal IEcoTypeSystem EcoModel
		{
			get
			{
				return EcoTypeSystem;
			}
		}

		/// <summary>
		/// This is a linear, exact-name search over all members of the class; the first match wins
		/// and null means none.
		/// </summary>
		private static TMoldElement FindMember([In] ref UmlClassHolder scope, [In] string memberName)
		{
			for (int index = 0; index < scope.UMLClass.AllBoldMembers.Count; index++)
			{
				if (scope.UMLClass.AllBoldMembers[index].Name == memberName)
				{
					return scope.UMLClass.AllBoldMembers[index];
				}
			}

			return null;
		}

		/// <summary>
		/// The model and the optional database configuration go straight to the base validator.
		/// </summary>
		public OCLValidityChecker(TMoldModel UMLModel, SqlDatabaseConfig SQLDataBaseConfig = null) : base(UMLModel, SQLDataBaseConfig)
		{
		}
	}
}
