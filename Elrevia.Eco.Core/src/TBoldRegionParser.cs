using System.Collections.Generic;
using System.Collections.Specialized;
using System.Runtime.CompilerServices;
using Elrevia.Delphi;
using Elrevia.Eco.UmlRt;
using Elrevia.Eco.Internal.Units;

namespace Elrevia.Eco.Internal
{
	/// <summary>
	/// Reads region definitions into a TBoldRegionDefinitions. The text is a sequence of
	/// definitions, each
	///   RegionName ( ClassName ) : Element , Element ... ;
	/// where an Element is a member of the class, or Role.RegionName for an association end of
	/// the class whose linked objects are the roots of subregions of RegionName. The same region
	/// name may be defined once per class. When the type system asks for default regions, each
	/// class marked to get one that has no definition of its own gets a region named after the
	/// class with all its members, and with subregions along its cascading association ends to
	/// the default regions of the classes at the other end.
	/// </summary>
	[TUnitName("Elrevia.Eco.Internal.BoldRegionDefinitionParser")]
	public class TBoldRegionParser
	{
		private TBoldRegionDefinitions definitions;
		private IEcoTypeSystem typeSystem;
		private StringCollection errors;
		private string text;
		private int position;
		private int tokenStart;
		private string token;
		private List<PendingSubregion> pendingSubregions;

		private class PendingSubregion
		{
			public TBoldConcreteRegionDefinition Parent;
			public IAssociationEnd Navigation;
			public string RegionName;
			public int Position;
		}

		public TBoldRegionParser(TBoldRegionDefinitions Definitions, IEcoTypeSystem TypeSystem)
		{
			definitions = Definitions;
			typeSystem = TypeSystem;
			errors = new StringCollection();
		}

		private void AddError(int Position, string Message, object[] Args)
		{
			errors.Add(BoldUtils.Format(BORepresentationConst.sParseErrorMessage, new object[] { Position, BoldUtils.Format(Message, Args) }));
		}

		private static bool IsIdentifierChar(char c)
		{
			return BoldRegionDefinitionParser.IsLetter(c) || BoldRegionDefinitionParser.IsDigit(c) || c == '_';
		}

		/// <summary>
		/// Reads the next token: an identifier, or one of the characters ( ) : , ; . as a token of
		/// its own. At the end of the text the token is empty.
		/// </summary>
		private void NextToken()
		{
			while (position < text.Length && char.IsWhiteSpace(text[position]))
			{
				position++;
			}
			tokenStart = position;
			if (position >= text.Length)
			{
				token = "";
			}
			else if (BoldRegionDefinitionParser.IsLetter(text[position]) || text[position] == '_')
			{
				while (position < text.Length && IsIdentifierChar(text[position]))
				{
					position++;
				}
				token = text.Substring(tokenStart, position - tokenStart);
			}
			else
			{
				position++;
				token = text.Substring(tokenStart, 1);
			}
		}

		private bool TokenIsIdentifier()
		{
			return token.Length > 0 && (BoldRegionDefinitionParser.IsLetter(token[0]) || token[0] == '_');
		}

		private bool Expect(string Symbol)
		{
			if (token != Symbol)
			{
				AddError(tokenStart, BORepresentationConst.sParseWrongToken, new object[] { Symbol, token });
				return false;
			}
			NextToken();
			return true;
		}

		/// <summary>
		/// Reads one definition; false when it had an error, which ends the parse.
		/// </summary>
		private bool ParseDefinition()
		{
			string regionName;
			IClass rootClass;
			TBoldRegionCoreDefinition core;
			TBoldConcreteRegionDefinition concrete;
			if (!TokenIsIdentifier())
			{
				AddError(tokenStart, BORepresentationConst.sParseRegionNameExpected, new object[] { token });
				return false;
			}
			regionName = token;
			NextToken();
			if (!Expect("("))
			{
				return false;
			}
			if (!TokenIsIdentifier())
			{
				AddError(tokenStart, BORepresentationConst.sParseClasNameExpected, new object[] { token });
				return false;
			}
			rootClass = typeSystem.GetClassifierByName(token) as IClass;
			if (rootClass == null)
			{
				AddError(tokenStart, BORepresentationConst.sParseUnknownClassName, new object[] { token });
				return false;
			}
			NextToken();
			if (!Expect(")") || !Expect(":"))
			{
				return false;
			}
			core = definitions.EnsuredCoreDefinition(regionName);
			if (core.FindDefinitionForClass(rootClass) != null)
			{
				AddError(tokenStart, BORepresentationConst.sParseMultipleDefinitions, new object[] { regionName, ((IModelElement)rootClass).Name });
				return false;
			}
			concrete = new TBoldConcreteRegionDefinition(core, rootClass);
			core.AddConcreteDefinition(concrete);
			while (token != ";")
			{
				if (!ParseElement(concrete))
				{
					return false;
				}
				if (token == ",")
				{
					NextToken();
				}
				else if (token != ";")
				{
					AddError(tokenStart, BORepresentationConst.sParseWrongToken, new object[] { ";", token });
					return false;
				}
			}
			NextToken();
			return true;
		}

		private bool ParseElement(TBoldConcreteRegionDefinition Concrete)
		{
			IStructuralFeature member;
			int memberPosition = tokenStart;
			if (!TokenIsIdentifier())
			{
				AddError(tokenStart, BORepresentationConst.sParseMemberNameExpected, new object[] { token });
				return false;
			}
			member = Concrete.RootClass.EcoClass.AllStructuralFeatures.GetItemByName(token);
			if (member == null)
			{
				AddError(tokenStart, BORepresentationConst.sParseXNotaMemberOfY, new object[] { token, ((IModelElement)Concrete.RootClass).Name });
				return false;
			}
			if (!Concrete.HasMember(token))
			{
				Concrete.MemberNames.Add(token);
			}
			NextToken();
			if (token == ".")
			{
				NextToken();
				if (!(member is IAssociationEnd))
				{
					AddError(memberPosition, BORepresentationConst.sParseMemberNotARole, new object[] { ((IModelElement)member).Name });
					return false;
				}
				if (!TokenIsIdentifier())
				{
					AddError(tokenStart, BORepresentationConst.sParseRegionNameExpected, new object[] { token });
					return false;
				}
				PendingSubregion pending = new PendingSubregion();
				pending.Parent = Concrete;
				pending.Navigation = (IAssociationEnd)member;
				pending.RegionName = token;
				pending.Position = tokenStart;
				pendingSubregions.Add(pending);
				NextToken();
			}
			return true;
		}

		private static bool ClassIsA(IClass AClass, IClass Other)
		{
			return ((IClassifier)AClass).EcoClassifier.IsA((IClassifier)Other);
		}

		/// <summary>
		/// The nearest class every concrete definition's class inherits from, or null.
		/// </summary>
		private static IClass CommonSuperClass(TBoldRegionCoreDefinition Core)
		{
			IClass result = null;
			foreach (TBoldConcreteRegionDefinition concrete in Core.ConcreteDefinitions)
			{
				if (result == null)
				{
					result = concrete.RootClass;
				}
				while (result != null && !ClassIsA(concrete.RootClass, result))
				{
					result = result.EcoClass.SuperClass;
				}
				if (result == null)
				{
					break;
				}
			}
			return result;
		}

		/// <summary>
		/// Links every Role.RegionName to its region, once all definitions are known. The objects
		/// at the other end of the role must be able to be roots of that region.
		/// </summary>
		private void ResolveSubregions()
		{
			foreach (PendingSubregion pending in pendingSubregions)
			{
				TBoldRegionCoreDefinition subCore = definitions.FindCoreDefinition(pending.RegionName);
				if (subCore == null || subCore.ConcreteDefinitions.Count == 0)
				{
					AddError(pending.Position, BORepresentationConst.sParseUndefinedReference, new object[] { pending.RegionName });
					continue;
				}
				IClass targetClass = (IClass)pending.Navigation.OppositeEnd.Owner;
				if (!ClassIsA(targetClass, subCore.RootClass) && !ClassIsA(subCore.RootClass, targetClass))
				{
					AddError(pending.Position, BORepresentationConst.sRegionHasWrongRootClass, new object[] { pending.RegionName, ((IModelElement)pending.Navigation).Name });
					continue;
				}
				AddSubregion(pending.Parent, pending.Navigation, subCore);
			}
		}

		private static void AddSubregion(TBoldConcreteRegionDefinition Parent, IAssociationEnd Navigation, TBoldRegionCoreDefinition SubCore)
		{
			TBoldSubregionReference reference = new TBoldSubregionReference(Parent, Navigation, SubCore);
			Parent.Subregions.Add(reference);
			SubCore.parentRegions.Add(reference);
		}

		/// <summary>
		/// Adds the default regions the type system asks for; see the class comment.
		/// </summary>
		private void AddDefaultRegions()
		{
			List<TBoldConcreteRegionDefinition> defaults = new List<TBoldConcreteRegionDefinition>();
			IClassifierCollection classes = typeSystem.AllClasses;
			for (int i = 0; i < classes.Count; i++)
			{
				IClass aClass = classes[i] as IClass;
				if (aClass == null || !aClass.EcoClass.GenerateDefaultRegion || definitions.FindCoreDefinition(((IModelElement)aClass).Name) != null)
				{
					continue;
				}
				string name = ((IModelElement)aClass).Name;
				TBoldRegionCoreDefinition core = definitions.EnsuredCoreDefinition(name);
				TBoldConcreteRegionDefinition concrete = new TBoldConcreteRegionDefinition(core, aClass);
				core.AddConcreteDefinition(concrete);
				core.RootClass = aClass;
				IStructuralFeatureCollection features = aClass.EcoClass.AllStructuralFeatures;
				for (int j = 0; j < features.Count; j++)
				{
					concrete.MemberNames.Add(((IModelElement)features[j]).Name);
				}
				defaults.Add(concrete);
			}
			foreach (TBoldConcreteRegionDefinition concrete in defaults)
			{
				IStructuralFeatureCollection features = concrete.RootClass.EcoClass.AllStructuralFeatures;
				for (int j = 0; j < features.Count; j++)
				{
					IAssociationEnd end = features[j] as IAssociationEnd;
					if (end == null)
					{
						continue;
					}
					AssociationEndDefaultRegionMode mode = end.EcoAssociationEnd.DefaultRegionMode;
					if (mode != AssociationEndDefaultRegionMode.Cascade && mode != AssociationEndDefaultRegionMode.IndependentCascade)
					{
						continue;
					}
					TBoldRegionCoreDefinition subCore = definitions.FindCoreDefinition(((IModelElement)end.OppositeEnd.Owner).Name);
					if (subCore != null && defaults.Contains(subCore.FindDefinitionForClass((IClass)end.OppositeEnd.Owner)))
					{
						AddSubregion(concrete, end, subCore);
					}
				}
			}
		}

		/// <summary>
		/// Parses RegionDefinitions into the definitions; false, with Errors filled, when the text
		/// has errors. An empty text defines no regions of its own.
		/// </summary>
		public bool Parse(string RegionDefinitions)
		{
			errors.Clear();
			text = RegionDefinitions == null ? "" : RegionDefinitions;
			position = 0;
			pendingSubregions = new List<PendingSubregion>();
			NextToken();
			while (token != "" && errors.Count == 0)
			{
				ParseDefinition();
			}
			if (errors.Count == 0)
			{
				foreach (TBoldRegionCoreDefinition core in definitions.CoreDefinitions)
				{
					core.RootClass = CommonSuperClass(core);
					if (core.RootClass == null)
					{
						AddError(0, BORepresentationConst.sNoCommonSuperClass, new object[] { core.Name });
					}
				}
			}
			if (errors.Count == 0)
			{
				ResolveSubregions();
			}
			if (errors.Count == 0 && typeSystem.GenerateDefaultRegions)
			{
				AddDefaultRegions();
			}
			return errors.Count == 0;
		}

		public StringCollection Errors
		{
			get
			{
				return errors;
			}
		}

		static TBoldRegionParser()
		{
			RuntimeHelpers.RunClassConstructor(typeof(BoldRegionDefinitionParser).TypeHandle);
		}
	}
}
