/*
 * Collects the UML custom attributes on one reflected member and sorts them once, at construction,
 * into a single element attribute plus lists of meta attributes and tagged values. The properties
 * below return those same objects directly. The reflection reader builds one of these for each
 * type or property it inspects, then reads the three results to decide what to create. The other
 * members forward object-model calls to TObjectHelper.
 */
using System;
using System.Collections;
using System.Reflection;
using System.Runtime.InteropServices;
using System.ComponentModel;
using Elrevia.Delphi;

namespace Elrevia.Eco
{
	/// <summary>
	/// Reads the eco framework custom attributes of a member and makes the information available.
	/// </summary>
	[TUnitName("Elrevia.Eco.ReflectionReader")]
	public partial class CustomAttributeCracker
	{
		/// <summary>
		/// Stays null when the member carries no UmlElementAttribute, so callers test it before
		/// reading MetaType or Index.
		/// </summary>
		private Elrevia.Eco.UmlCodeAttributes.UmlElementAttribute umlElementAttribute;

		private System.Collections.ArrayList metaAttributeList;

		private System.Collections.ArrayList taggedValueList;

		[Browsable(false)]
		public Elrevia.Eco.UmlCodeAttributes.UmlElementAttribute UmlElement
		{
			get
			{
				return umlElementAttribute;
			}
		}

		[Browsable(false)]
		public System.Collections.ArrayList MetaAttributes
		{
			get
			{
				return metaAttributeList;
			}
		}

		[Browsable(false)]
		public System.Collections.ArrayList TaggedValues
		{
			get
			{
				return taggedValueList;
			}
		}

		public CustomAttributeCracker(MemberInfo m)
		{
			metaAttributeList = new System.Collections.ArrayList();
			taggedValueList = new System.Collections.ArrayList();
			// Inherited attributes are included, so an attribute declared on a base member also
			// counts here. A null array is treated as empty by the loop bound.
			Object[] lAttributes = m.GetCustomAttributes(true);
			for ( uint lIndex = 0; lIndex < (lAttributes != null ? lAttributes.Length : 0); lIndex++ )
			{
				object lAttribute = lAttributes[lIndex];
				// Attributes of any other type fail all three tests and are dropped.
				if ((lAttribute is Elrevia.Eco.UmlCodeAttributes.UmlElementAttribute))
				{
					// A second UmlElementAttribute, whether declared or inherited, stops
					// construction with an exception that names the member, so at most one is
					// kept.
					if (umlElementAttribute != default(Elrevia.Eco.UmlCodeAttributes.UmlElementAttribute))
					{
						throw new System.Exception(System.String.Format( "duplicate UmlElmentAttribute on {0}", (object) m.Name));
					};
					umlElementAttribute = (Elrevia.Eco.UmlCodeAttributes.UmlElementAttribute) lAttribute;
				}
				else if ((lAttribute is Elrevia.Eco.UmlCodeAttributes.UmlMetaAttributeAttribute))
				{
					metaAttributeList.Add(lAttribute);
				}
				else if ((lAttribute is Elrevia.Eco.UmlCodeAttributes.UmlTaggedValueAttribute))
				{
					taggedValueList.Add(lAttribute);
				};
			};
		}

		/// <summary>
		/// Free and the class-level members that follow each forward to TObjectHelper, passing this
		/// instance or the given class reference, and add no logic of their own.
		/// </summary>
		public void Free() 
		{ 
			TObjectHelper.Free(this);
		}

		public class CustomAttributeCrackerClass : ClassReference {}

		public ClassReference ClassType() 
		{ 
			return TObjectHelper.ClassType(this);
		}

		public static string ClassName(CustomAttributeCracker.CustomAttributeCrackerClass Self) 
		{ 
			return TObjectHelper.ClassName((ClassReference) Self);
		}

		public static bool ClassNameIs(CustomAttributeCracker.CustomAttributeCrackerClass Self, [In]string Name) 
		{ 
			return TObjectHelper.ClassNameIs((ClassReference) Self, Name);
		}

		public static ClassReference ClassParent(CustomAttributeCracker.CustomAttributeCrackerClass Self) 
		{ 
			return TObjectHelper.ClassParent((ClassReference) Self);
		}

		public static System.Type ClassInfo(CustomAttributeCracker.CustomAttributeCrackerClass Self) 
		{ 
			return TObjectHelper.ClassInfo((ClassReference) Self);
		}

		public static bool InheritsFrom(CustomAttributeCracker.CustomAttributeCrackerClass Self, ClassReference AClass) 
		{ 
			return TObjectHelper.InheritsFrom((ClassReference) Self, AClass);
		}

		public static System.Reflection.MemberInfo MethodAddress(CustomAttributeCracker.CustomAttributeCrackerClass Self, [In]string AName) 
		{ 
			return TObjectHelper.MethodAddress((ClassReference) Self, AName);
		}

		public static string MethodName(CustomAttributeCracker.CustomAttributeCrackerClass Self, System.Reflection.MemberInfo ACode) 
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
		static CustomAttributeCracker()
		{
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Elrevia.Eco.Units.ReflectionReader).TypeHandle);
		}

	}

}
