/*
 * Builds an in-memory UML model from .NET types by reading their UML custom attributes.
 * ReadPackage is the entry point: it builds a class for each type named in the package's
 * ownedElement meta attributes, appends RegionDefinitions tagged values to the model, turns nested
 * association-end types into roles, and then marks loopback indexes valid. Building a class
 * recurses through GetOrCreateClass into superclasses, property types and association classes.
 * Every lookup is keyed by the short Type.Name, so an element that is already built is reused.
 * Each property that carries a UmlElementAttribute becomes either a role or a plain attribute, and
 * meta attributes then fill in the details.
 */
using System;
using System.Reflection;
using System.Runtime.InteropServices;
using Elrevia.Delphi;

namespace Elrevia.Eco
{
	[TUnitName("Elrevia.Eco.ReflectionReader")]
	public partial class ReflectionReader
	{
		/// <summary>
		/// Matches each meta attribute by exact, case-sensitive name and skips names it does not
		/// know. Each Value is cast straight to the type its name implies, so a Value of another
		/// type throws. When a name repeats, the last one wins for the scalar settings.
		/// </summary>
		private void ApplyRoleMetaAttributes(MemberInfo pMember, Elrevia.Eco.CustomAttributeCracker pAttributeCracker, Elrevia.Eco.Internal.TMoldRole pRole, Elrevia.Eco.Internal.TMoldModel pMold)
		{
			Elrevia.Eco.UmlCodeAttributes.UmlMetaAttributeAttribute lMetaAttribute;
			foreach ( Elrevia.Eco.UmlCodeAttributes.UmlMetaAttributeAttribute lItem in  pAttributeCracker.MetaAttributes  )
			{
				lMetaAttribute = lItem ;
				if ( System.String.Compare( lMetaAttribute.Name, "aggregation" ) == 0 ) 
				{
					pRole.Aggregation = (UmlRt.AggregationKind) lMetaAttribute.Value;
				}
				else if ( System.String.Compare( lMetaAttribute.Name, "changeability" ) == 0 ) 
				{
					pRole.Changeability = (UmlRt.ChangeableKind) lMetaAttribute.Value;
				}
				else if ( System.String.Compare( lMetaAttribute.Name, "ordering" ) == 0 ) 
				{
					// Only OrderingKind.Ordered sets the flag; any other ordering kind leaves the
					// role unordered.
					pRole.Ordered = ((UmlRt.OrderingKind) lMetaAttribute.Value) == UmlRt.OrderingKind.Ordered;
				}
				else if ( System.String.Compare( lMetaAttribute.Name, "multiplicity" ) == 0 ) 
				{
					pRole.Multiplicity = ConvertToString(lMetaAttribute.Value);
				}
				else if ( System.String.Compare( lMetaAttribute.Name, "association" ) == 0 ) 
				{
					Elrevia.Eco.Internal.TMoldAssociation lAssociation;
					// A string or char value names an association that already exists in the
					// role's model. Only the part after the last dot is used and stored as
					// AssocName, and a name that is not found gives null, which leaves the role
					// unattached. Any other value must be a Type, whose own attributes define the
					// association, created on demand.
					if ((lMetaAttribute.Value is string) || (lMetaAttribute.Value is System.Char))
					{
						pRole.AssocName = GetShortName(ConvertToString(lMetaAttribute.Value));
						lAssociation = pRole.Model.Associations.get_ItemsByName(pRole.AssocName);
					}
					else
					{
						lAssociation = GetOrCreateAssociation((System.Type) lMetaAttribute.Value, new CustomAttributeCracker((System.Type) lMetaAttribute.Value), pMold);
					};

					if (lAssociation != default(Elrevia.Eco.Internal.TMoldAssociation))
					{
						// An Index of -1 lets the association place the role in its first free
						// slot; any other index puts the role at that position.
						if (lMetaAttribute.Index != -1)
						{
							lAssociation.SetRole(lMetaAttribute.Index, pRole);
						}
						else
						{
							lAssociation.SetFirstFreeRole(pRole);
						};
					};
				};
			};
		}

		/// <summary>
		/// Only initialValue is read; if several are present, the last one wins.
		/// </summary>
		private void ApplyAttributeMetaAttributes(PropertyInfo pProperty, Elrevia.Eco.CustomAttributeCracker pAttributeCracker, Elrevia.Eco.Internal.TMoldAttribute pAttribute)
		{
			Elrevia.Eco.UmlCodeAttributes.UmlMetaAttributeAttribute lMetaAttribute;
			foreach ( Elrevia.Eco.UmlCodeAttributes.UmlMetaAttributeAttribute lItem in  pAttributeCracker.MetaAttributes  )
			{
				lMetaAttribute = lItem ;
				if ( System.String.Compare( lMetaAttribute.Name, "initialValue" ) == 0 ) 
				{
					pAttribute.InitialValue = ConvertToString(lMetaAttribute.Value);
				};
			};
		}

		/// <summary>
		/// Every constraint meta attribute is appended in list order, so repeated constraints are
		/// added as separate entries.
		/// </summary>
		private void ApplyClassConstraints(System.Type pType, Elrevia.Eco.CustomAttributeCracker pAttributeCracker, Elrevia.Eco.Internal.TMoldClass pClass)
		{
			Elrevia.Eco.UmlCodeAttributes.UmlMetaAttributeAttribute lMetaAttribute;
			foreach ( Elrevia.Eco.UmlCodeAttributes.UmlMetaAttributeAttribute lItem in  pAttributeCracker.MetaAttributes  )
			{
				lMetaAttribute = lItem ;
				if ( System.String.Compare( lMetaAttribute.Name, "constraint" ) == 0 ) 
				{
					pClass.Constraints.Add(ConvertToString(lMetaAttribute.Value));
				};
			};
		}

		/// <summary>
		/// Associations are found by the type's short name. Only a newly created association gets a
		/// link class and tagged values; an existing one is returned unchanged. For an
		/// AssociationClass type, the link class comes from GetOrCreateClass on the same type, and
		/// CreateClass reaches this method from the other side.
		/// </summary>
		private Elrevia.Eco.Internal.TMoldAssociation GetOrCreateAssociation(System.Type pType, Elrevia.Eco.CustomAttributeCracker pAttributeCracker, Elrevia.Eco.Internal.TMoldModel pMold)
		{
			Elrevia.Eco.Internal.TMoldAssociation Result;
			Result = pMold.Associations.get_ItemsByName(pType.Name);
			if (Result == default(Elrevia.Eco.Internal.TMoldAssociation))
			{
				Result = new Elrevia.Eco.Internal.TMoldAssociation(pMold, pType.Name);
				if ((pAttributeCracker.UmlElement != default(Elrevia.Eco.UmlCodeAttributes.UmlElementAttribute)) && ( System.String.Compare( pAttributeCracker.UmlElement.MetaType, "AssociationClass" ) == 0 )) 
				{
					Result.LinkClass = GetOrCreateClass(pType, pMold);
				};
				ApplyTaggedValues(pType, pAttributeCracker, Result);
			};

			return Result;
		}

		/// <summary>
		/// Only nested types whose UmlElementAttribute has MetaType AssociationEnd produce a role;
		/// all other types are ignored. This method keeps no reference to the role, so its link
		/// into the model comes from the association meta attribute handled in
		/// ApplyRoleMetaAttributes.
		/// </summary>
		private void ReadAssociationEnd(System.Type pType, Elrevia.Eco.CustomAttributeCracker pAttributeCracker, Elrevia.Eco.Internal.TMoldModel pMold)
		{
			if ((pAttributeCracker.UmlElement != default(Elrevia.Eco.UmlCodeAttributes.UmlElementAttribute)) && ( System.String.Compare( pAttributeCracker.UmlElement.MetaType, "AssociationEnd" ) == 0 )) 
			{
				Elrevia.Eco.Internal.TMoldRole lRole;
				lRole = new Elrevia.Eco.Internal.TMoldRole(pType.Name);
				// The default is set before the meta attributes are applied, so a multiplicity
				// meta attribute can override it.
				lRole.Multiplicity = "*";
				ApplyRoleMetaAttributes(pType, pAttributeCracker, lRole, pMold);
				ApplyTaggedValues(pType, pAttributeCracker, lRole);
				// Visibility, navigability and loopback index are set after the attributes are
				// applied, so they end up fixed regardless of what the attributes say.
				lRole.Visibility = UmlRt.VisibilityKind.Private_;
				lRole.Navigable = false;
				lRole.LoopbackIndex = -1;
			};
		}

		/// <summary>
		/// Value must be a string or a boxed char. A char becomes a one-character string, and any
		/// other boxed type makes the unboxing cast throw InvalidCastException.
		/// </summary>
		private static string ConvertToString(object pObject)
		{
			string Result;
			if (pObject is string)
			{
				Result = (string) pObject;
			}
			else
			{
				Result = System.Convert.ToString((char) pObject);
			};

			return Result;
		}		

		/// <summary>
		/// Returns null when no class with that short name exists and the type carries no
		/// UmlElementAttribute. Callers rely on this null to recognise unmarked types, such as
		/// framework base types or primitive property types.
		/// </summary>
		private Elrevia.Eco.Internal.TMoldClass GetOrCreateClass(System.Type pType, Elrevia.Eco.Internal.TMoldModel pMold)
		{
			Elrevia.Eco.Internal.TMoldClass Result;
			Result = pMold.Classes.get_ItemsByName(pType.Name);
			if (Result == default(Elrevia.Eco.Internal.TMoldClass))
			{
				CustomAttributeCracker lAttributeCracker;
				lAttributeCracker = new CustomAttributeCracker(pType);
				if ((lAttributeCracker.UmlElement != default(Elrevia.Eco.UmlCodeAttributes.UmlElementAttribute)))
				{
					Result = CreateClass(pType, lAttributeCracker, pMold);
				};
			};

			return Result;
		}

		private static string GetShortName(string pFullTypeName)
		{
			string Result;
			int lPosition;
			// Example: "Model.Orders.OrderLine" has its last dot at index 12, giving "OrderLine".
			// A name without a dot is returned unchanged.
			lPosition = pFullTypeName.LastIndexOf('.');
			if (lPosition == -1)
			{
				Result = pFullTypeName;
			}
			else
			{
				Result = pFullTypeName.Substring(lPosition + 1);
			};

			return Result;
		}

		private void ApplyTaggedValues(MemberInfo pMember, Elrevia.Eco.CustomAttributeCracker pAttributeCracker, Elrevia.Eco.Internal.TMoldElement pMoldElement)
		{
			Elrevia.Eco.UmlCodeAttributes.UmlTaggedValueAttribute lTaggedValue;
			foreach ( Elrevia.Eco.UmlCodeAttributes.UmlTaggedValueAttribute lItem in  pAttributeCracker.TaggedValues  )
			{
				lTaggedValue = lItem ;
				pMoldElement.set_TVByName(lTaggedValue.Tag, lTaggedValue.Value);
			};
		}

		/// <summary>
		/// The superclass is resolved recursively and becomes null when the base type has no
		/// UmlElementAttribute.
		/// </summary>
		private Elrevia.Eco.Internal.TMoldClass CreateClass(System.Type pType, Elrevia.Eco.CustomAttributeCracker pAttributeCracker, Elrevia.Eco.Internal.TMoldModel pMold)
		{
			Elrevia.Eco.Internal.TMoldClass Result;
			Result = new Elrevia.Eco.Internal.TMoldClass(pMold, pType.Name, pType);
			if ((pAttributeCracker.UmlElement != default(Elrevia.Eco.UmlCodeAttributes.UmlElementAttribute)) && ( System.String.Compare( pAttributeCracker.UmlElement.MetaType, "AssociationClass" ) == 0 )) 
			{
				Result.Association = GetOrCreateAssociation(pType, pAttributeCracker, pMold);
			};

			ApplyTaggedValues(pType, pAttributeCracker, Result);
			ApplyClassConstraints(pType, pAttributeCracker, Result);
			Result.IsAbstract = pType.IsAbstract;
			Result.SuperClass = (pType.BaseType == null) ? default(Elrevia.Eco.Internal.TMoldClass) : GetOrCreateClass(pType.BaseType, pMold);
			PropertyInfo[] lClassProperties;
			// Only properties declared on this type are read, public or not. Inherited properties
			// are read only when their declaring base type is itself built as a class. Properties
			// without a UmlElementAttribute are skipped.
			lClassProperties = pType.GetProperties(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			for ( uint lIndex = 0; lIndex < (lClassProperties != null ? lClassProperties.Length : 0); lIndex++ )
			{
				PropertyInfo lProperty = lClassProperties[lIndex];;
				CustomAttributeCracker lAttributeCracker = default(CustomAttributeCracker);
				lAttributeCracker = new CustomAttributeCracker(lProperty);
				if ((lAttributeCracker.UmlElement != default(Elrevia.Eco.UmlCodeAttributes.UmlElementAttribute)))
				{
					CreateMember(lProperty, lAttributeCracker, Result);
				};
			};

			return Result;
		}

		/// <summary>
		/// A property becomes a role when its type is a UML class, or is a collection type whose
		/// UmlCollectionAttribute names a UML element type. Failing both, it is still a role, with
		/// a null referred class, when its own MetaType is AssociationEnd. Anything else, such as a
		/// string property, becomes an attribute typed by the property type.
		/// </summary>
		private Elrevia.Eco.Internal.TMoldMember CreateMember(PropertyInfo pProperty, Elrevia.Eco.CustomAttributeCracker pAttributeCracker, Elrevia.Eco.Internal.TMoldClass pClass)
		{
			Elrevia.Eco.Internal.TMoldMember Result;
			bool lIsRole;
			Elrevia.Eco.Internal.TMoldClass lReferredClass;
			lIsRole = false;
			lReferredClass = GetOrCreateClass(pProperty.PropertyType, pClass.Model);
			if (lReferredClass == default(Elrevia.Eco.Internal.TMoldClass))
			{
				Elrevia.Eco.UmlCodeAttributes.UmlCollectionAttribute lCollectionTypeAttribute;
				lCollectionTypeAttribute = System.Attribute.GetCustomAttribute(pProperty.PropertyType, typeof (Elrevia.Eco.UmlCodeAttributes.UmlCollectionAttribute)) as Elrevia.Eco.UmlCodeAttributes.UmlCollectionAttribute;
				if (lCollectionTypeAttribute != default(Elrevia.Eco.UmlCodeAttributes.UmlCollectionAttribute))
				{
					lReferredClass = GetOrCreateClass(lCollectionTypeAttribute.ElementType, pClass.Model);
				};

				if (lReferredClass == default(Elrevia.Eco.Internal.TMoldClass))
				{
					lIsRole = ( ( pAttributeCracker.UmlElement != default(Elrevia.Eco.UmlCodeAttributes.UmlElementAttribute) ) && ( System.String.Compare( pAttributeCracker.UmlElement.MetaType, "AssociationEnd" ) == 0 ) ) ;
				};
			};

			if ((lReferredClass != default(Elrevia.Eco.Internal.TMoldClass)) || (lIsRole))
			{
				Elrevia.Eco.Internal.TMoldRole lRole;
				lRole = new Elrevia.Eco.Internal.TMoldRole(pProperty.Name);
				lRole.SetMoldClass(pClass);
				lRole.ReferredClass = lReferredClass;
				ApplyMemberProperties(pProperty, pAttributeCracker, lRole);
				ApplyRoleMetaAttributes(pProperty, pAttributeCracker, lRole, pClass.Model);
				Result = lRole;
			}
			else
			{
				Elrevia.Eco.Internal.TMoldAttribute lAttribute;
				lAttribute = new Elrevia.Eco.Internal.TMoldAttribute(pClass, pProperty.Name, pProperty.PropertyType);
				ApplyMemberProperties(pProperty, pAttributeCracker, lAttribute);
				ApplyAttributeMetaAttributes(pProperty, pAttributeCracker, lAttribute);
				Result = lAttribute;
			};

			return Result;
		}

		/// <summary>
		/// Reads UmlElement.Index without a null check; this holds because CreateClass only calls
		/// CreateMember for properties that carry the attribute.
		/// </summary>
		private void ApplyMemberProperties(PropertyInfo pProperty, Elrevia.Eco.CustomAttributeCracker pAttributeCracker, Elrevia.Eco.Internal.TMoldMember pMember)
		{
			ApplyTaggedValues(pProperty, pAttributeCracker, pMember);
			pMember.LoopbackIndex = pAttributeCracker.UmlElement.Index;
			// Visibility follows the getter: public maps to public, private to private, and every
			// other access level, including internal, maps to protected.
			if ((pProperty.GetGetMethod(true)).IsPublic)
			{
				pMember.Visibility = UmlRt.VisibilityKind.Public_;
			}
			else if ((pProperty.GetGetMethod(true)).IsPrivate)
			{
				pMember.Visibility = UmlRt.VisibilityKind.Private_;
			}
			else
			{
				pMember.Visibility = UmlRt.VisibilityKind.Protected_;
			};
		}

		/// <summary>
		/// Classes are read before the nested association-end types, so associations those classes
		/// already built are found by name rather than recreated or missed.
		/// </summary>
		public void ReadPackage(System.Type Package, Elrevia.Eco.Internal.TMoldModel Model)
		{
			CustomAttributeCracker lAttributeCracker;
			lAttributeCracker = new CustomAttributeCracker(Package);
			Elrevia.Eco.UmlCodeAttributes.UmlMetaAttributeAttribute lMetaAttribute;
			foreach ( Elrevia.Eco.UmlCodeAttributes.UmlMetaAttributeAttribute lItem in  lAttributeCracker.MetaAttributes  )
			{
				lMetaAttribute = lItem ;
				if ( System.String.Compare( lMetaAttribute.Name, "ownedElement" ) == 0 ) 
				{
					GetOrCreateClass((System.Type) lMetaAttribute.Value, Model);
				};
			};

			Elrevia.Eco.UmlCodeAttributes.UmlTaggedValueAttribute lTaggedValue;
			foreach ( Elrevia.Eco.UmlCodeAttributes.UmlTaggedValueAttribute lItem in  lAttributeCracker.TaggedValues  )
			{
				lTaggedValue = lItem ;
				if ( System.String.Compare( lTaggedValue.Tag, "RegionDefinitions" ) == 0 ) 
				{
					// Each RegionDefinitions tagged value is appended to the model's current value
					// in list order instead of replacing it.
					Model["RegionDefinitions"] = Model["RegionDefinitions"] + lTaggedValue.Value;
				};
			};

			System.Type[] lTypes;
			lTypes = Package.GetNestedTypes();
			// A null array gives a bound of -1, so no nested type is read.
			for ( int lIndex = 0; lIndex <= (lTypes != null ? lTypes.Length : 0) - 1; lIndex ++ )
			{
				ReadAssociationEnd(lTypes[lIndex], new CustomAttributeCracker(lTypes[lIndex]), Model);
			};

			// Set only after every listed class and every nested association end has been read.
			Model.LoopBackIndexesValid = true;
		}

		/// <summary>
		/// Free and the class-level members that follow forward to TObjectHelper without logic of
		/// their own.
		/// </summary>
		public void Free() 
		{ 
			TObjectHelper.Free(this);
		}

		public class ReflectionReaderClass : ClassReference {}

		public ClassReference ClassType() 
		{ 
			return TObjectHelper.ClassType(this);
		}

		public static string ClassName(ReflectionReader.ReflectionReaderClass Self) 
		{ 
			return TObjectHelper.ClassName((ClassReference) Self);
		}

		public static bool ClassNameIs(ReflectionReader.ReflectionReaderClass Self, [In]string Name) 
		{ 
			return TObjectHelper.ClassNameIs((ClassReference) Self, Name);
		}

		public static ClassReference ClassParent(ReflectionReader.ReflectionReaderClass Self) 
		{ 
			return TObjectHelper.ClassParent((ClassReference) Self);
		}

		public static System.Type ClassInfo(ReflectionReader.ReflectionReaderClass Self) 
		{ 
			return TObjectHelper.ClassInfo((ClassReference) Self);
		}

		public static bool InheritsFrom(ReflectionReader.ReflectionReaderClass Self, ClassReference AClass) 
		{ 
			return TObjectHelper.InheritsFrom((ClassReference) Self, AClass);
		}

		public static System.Reflection.MemberInfo MethodAddress(ReflectionReader.ReflectionReaderClass Self, [In]string AName) 
		{ 
			return TObjectHelper.MethodAddress((ClassReference) Self, AName);
		}

		public static string MethodName(ReflectionReader.ReflectionReaderClass Self, System.Reflection.MemberInfo ACode) 
		{ 
			return TObjectHelper.MethodName((ClassReference) Self, ACode);
		}

		public object FieldAddress([In]string AName) 
		{ 
			return TObjectHelper.FieldAddress(this, AName);
		}

		public void Dispatch(ref object Message) 
		{ 
			TObjectHelper.Dispatch(this, ref Message);
		}

		/// <summary>
		/// Runs the type initializer of Elrevia.Eco.Units.ReflectionReader before this class is
		/// first used.
		/// </summary>
		static ReflectionReader()
		{
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Elrevia.Eco.Units.ReflectionReader).TypeHandle);
		}

	}

}
