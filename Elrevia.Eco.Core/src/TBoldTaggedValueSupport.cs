/*
 * Turns tagged-value strings from a model into enum values, and converts booleans to and from
 * text. Each enum parser tests the string against its known names in a fixed order and falls back
 * to a default for anything else, so an unexpected string never raises an error there; only
 * StringToBoolean throws on bad input. The table, delete-action and region parsers compare
 * case-sensitively, while the locking parser ignores case.
 */
using System;
using System.Reflection;
using System.Runtime.InteropServices;

using Elrevia.Delphi;
using Elrevia.Delphi.Units;
using Elrevia.Delphi.Exceptions;
using Elrevia.Eco.Internal.Units;
namespace Elrevia.Eco.Internal
{
	[TUnitName("Elrevia.Eco.Internal.BoldTaggedValueSupport")]
	public partial class TBoldTaggedValueSupport
		{

		/// <summary>
		/// Unmatched input, including different casing such as "parent", falls through to tmOwn,
		/// the same result as "Own". String.Compare orders null before any string rather than
		/// throwing, so null also gives tmOwn.
		/// </summary>
		public static TTableMapping StringToTableMapping([In] System.String Value)
			{
			TTableMapping __result;
			// Compares S1 and S2 and returns 0 if they are equal
			if ((System.String.Compare(Value, "Own")== 0) )
				{
				__result = TTableMapping.tmOwn;
				}
			else
				{
				if ((System.String.Compare(Value, "Parent")== 0) )
					{
					__result = TTableMapping.tmParent;
					}
				else
					{
					if ((System.String.Compare(Value, "Children")== 0) )
						{
						__result = TTableMapping.tmChildren;
						}
					else
						{
						if ((System.String.Compare(Value, "Imported")== 0) )
							{
							__result = TTableMapping.tmImported;
							}
						else
							{
							__result = TTableMapping.tmOwn;
							}
						}
					}
				}
			
			return __result;
			}			// StringToTableMapping
		

		/// <summary>
		/// Case-insensitive: "timestamp" gives bolmTimeStamp. Anything unmatched gives bolmDefault.
		/// </summary>
		public static TBoldOptimisticLockingMode StringToOptimisticLockingMode([In] System.String Value)
			{
			TBoldOptimisticLockingMode __result;
			// Compares S1 and S2, ignoring case.
			if ((BoldUtils.AnsiSameText(Value, Elrevia.Eco.Internal.Units.BoldTaggedValueSupport.DEFAULTNAME)) )
				{
				// Matches the unit's DEFAULTNAME constant, whatever text it holds, without regard
				// to case.
				__result = TBoldOptimisticLockingMode.bolmDefault;
				}
			else
				{
				if ((BoldUtils.AnsiSameText(Value, "Off")) )
					{
					__result = TBoldOptimisticLockingMode.bolmOff;
					}
				else
					{
					if ((BoldUtils.AnsiSameText(Value, "ModifiedMembers")) )
						{
						__result = TBoldOptimisticLockingMode.bolmModifiedMembers;
						}
					else
						{
						if ((BoldUtils.AnsiSameText(Value, "AllMembers")) )
							{
							__result = TBoldOptimisticLockingMode.bolmAllMembers;
							}
						else
							{
							if ((BoldUtils.AnsiSameText(Value, "TimeStamp")) )
								{
								__result = TBoldOptimisticLockingMode.bolmTimeStamp;
								}
							else
								{
								// An alternative name accepted alongside "ModifiedMembers"; both
								// give the same mode.
								if ((BoldUtils.AnsiSameText(Value, "Member")) )
									{
									__result = TBoldOptimisticLockingMode.bolmModifiedMembers;
									}
								else
									{
									// An alternative name accepted alongside "AllMembers"; both
									// give the same mode.
									if ((BoldUtils.AnsiSameText(Value, "Class")) )
										{
										__result = TBoldOptimisticLockingMode.bolmAllMembers;
										}
									// to handle situations somone has edited value in profile to something non-sensical;
									else
										{
										// Same result as the DEFAULTNAME case, so any unrecognised
										// text behaves as the default mode.
										__result = TBoldOptimisticLockingMode.bolmDefault;
										}
									}
								}
							}
						}
					}
				}
			
			return __result;
			}			// StringToOptimisticLockingMode
		

		/// <summary>
		/// The default is spelled "&lt;Default&gt;" here, with angle brackets. Matching is
		/// case-sensitive and unmatched input gives daDefault, so "cascade" yields daDefault, not
		/// daCascade.
		/// </summary>
		public static TDeleteAction StringToDeleteAction([In] System.String Value)
			{
			TDeleteAction __result;
			// Compares S1 and S2 and returns 0 if they are equal
			if ((System.String.Compare(Value, "<Default>")== 0) )
				{
				__result = TDeleteAction.daDefault;
				}
			else
				{
				if ((System.String.Compare(Value, "Allow")== 0) )
					{
					__result = TDeleteAction.daAllow;
					}
				else
					{
					if ((System.String.Compare(Value, "Prohibit")== 0) )
						{
						__result = TDeleteAction.daProhibit;
						}
					else
						{
						if ((System.String.Compare(Value, "Cascade")== 0) )
							{
							__result = TDeleteAction.daCascade;
							}
						else
							{
							__result = TDeleteAction.daDefault;
							}
						}
					}
				}
			
			return __result;
			}			// StringToDeleteAction
		

		/// <summary>
		/// Unlike StringToDeleteAction, the default name here has no angle brackets: "Default".
		/// Matching is case-sensitive, and unmatched or null input gives Default.
		/// </summary>
		public static Elrevia.Eco.UmlRt.AssociationEndDefaultRegionMode StringToDefaultRegionMode([In] System.String value)
			{
			Elrevia.Eco.UmlRt.AssociationEndDefaultRegionMode __result;
			// Compares S1 and S2 and returns 0 if they are equal
			if ((System.String.Compare(value, "Default")== 0) )
				{
				__result = Elrevia.Eco.UmlRt.AssociationEndDefaultRegionMode.Default;
				}
			else
				{
				if ((System.String.Compare(value, "None")== 0) )
					{
					__result = Elrevia.Eco.UmlRt.AssociationEndDefaultRegionMode.None;
					}
				else
					{
					if ((System.String.Compare(value, "Existence")== 0) )
						{
						__result = Elrevia.Eco.UmlRt.AssociationEndDefaultRegionMode.Existence;
						}
					else
						{
						if ((System.String.Compare(value, "IndependentCascade")== 0) )
							{
							__result = Elrevia.Eco.UmlRt.AssociationEndDefaultRegionMode.IndependentCascade;
							}
						else
							{
							if ((System.String.Compare(value, "Cascade")== 0) )
								{
								__result = Elrevia.Eco.UmlRt.AssociationEndDefaultRegionMode.Cascade;
								}
							else
								{
								__result = Elrevia.Eco.UmlRt.AssociationEndDefaultRegionMode.Default;
								}
							}
						}
					}
				}
			
			return __result;
			}			// StringToDefaultRegionMode
		

		/// <summary>
		/// Boolean.Parse accepts "True" or "False" in any case and with surrounding whitespace. It
		/// throws FormatException for other text and ArgumentNullException for null; unlike the
		/// enum parsers, there is no fallback.
		/// </summary>
		public static System.Boolean StringToBoolean([In] System.String Value)
			{
			return Boolean.Parse( Value);
			}			// StringToBoolean
		

		/// <summary>
		/// Writes "True" or "False", which StringToBoolean reads back to the same value.
		/// </summary>
		public static System.String BooleanToString([In] System.Boolean Value)
			{
			System.String __result;
			if ((Value) )
				{
				__result = "True";
				}
			else
				{
				__result = "False";
				}
			
			return __result;
			}			// BooleanToString
		

		/// <summary>
		/// Free, ClassType and the static members below forward to TObjectHelper with this instance
		/// or the factory reference.
		/// </summary>
		public void Free()
			{
			TObjectHelper.Free( this);
			}

		/// <summary>
		/// Used only as the Self parameter type of the static members below.
		/// </summary>
		public class TBoldTaggedValueSupportFactory : ClassReference {}

		[return: TAliasTypeAttribute(typeof(ClassReference))]
		public ClassReference ClassType()
			{
			return TObjectHelper.ClassType( this);
			}

		[TMethodAttribute((uint) 4)]
		static public System.String ClassName(TBoldTaggedValueSupport.TBoldTaggedValueSupportFactory Self)
			{
			return TObjectHelper.ClassName( Self);
			}

		[TMethodAttribute((uint) 4)]
		static public System.Boolean ClassNameIs(TBoldTaggedValueSupport.TBoldTaggedValueSupportFactory Self, [In] System.String Name)
			{
			return TObjectHelper.ClassNameIs( Self, Name);
			}

		[TMethodAttribute((uint) 4)]
		[return: TAliasTypeAttribute(typeof(ClassReference))]
		static public ClassReference ClassParent(TBoldTaggedValueSupport.TBoldTaggedValueSupportFactory Self)
			{
			return TObjectHelper.ClassParent( Self);
			}

		[TMethodAttribute((uint) 4)]
		static public Type ClassInfo(TBoldTaggedValueSupport.TBoldTaggedValueSupportFactory Self)
			{
			return TObjectHelper.ClassInfo( Self);
			}

		[TMethodAttribute((uint) 4)]
		static public System.Boolean InheritsFrom(TBoldTaggedValueSupport.TBoldTaggedValueSupportFactory Self, ClassReference AClass)
			{
			return TObjectHelper.InheritsFrom( Self, AClass);
			}

		[TMethodAttribute((uint) 4)]
		static public MemberInfo MethodAddress(TBoldTaggedValueSupport.TBoldTaggedValueSupportFactory Self, [In] System.String AName)
			{
			return TObjectHelper.MethodAddress( Self, AName);
			}

		[TMethodAttribute((uint) 4)]
		static public System.String MethodName(TBoldTaggedValueSupport.TBoldTaggedValueSupportFactory Self, MemberInfo ACode)
			{
			return TObjectHelper.MethodName( Self, ACode);
			}

		public System.Object FieldAddress([In] System.String AName)
			{
			return TObjectHelper.FieldAddress( this, AName);
			}

		public void Dispatch(ref Object Message)
			{
			TObjectHelper.Dispatch( this, ref Message);
			}

		/// <summary>
		/// Runs the class constructor of the BoldTaggedValueSupport unit type before this class's
		/// statics are used; DEFAULTNAME, read by the locking parser, belongs to that type.
		/// </summary>
		static TBoldTaggedValueSupport()
			{
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Elrevia.Eco.Internal.Units.BoldTaggedValueSupport).TypeHandle);
			}
		}

}
