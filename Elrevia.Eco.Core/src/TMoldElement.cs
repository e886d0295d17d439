using System;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Elrevia.Delphi;
using Elrevia.Eco.UmlRt;
using Elrevia.Eco.UmlRt.Impl;
using Elrevia.Eco.Internal.Units;

namespace Elrevia.Eco.Internal
{
	/// <summary>
	/// Base of every model element: a name, a stereotype, constraints and tagged values. Tagged
	/// values are kept under their full tag. The element indexer reads and writes the framework's
	/// own tags, which carry the "Eco." prefix; an unset one gives the default registered for the
	/// element's UML class name, or an empty string.
	/// </summary>
	[TUnitName("Elrevia.Eco.Internal.BoldMeta")]
	public abstract class TMoldElement
	{
		private const string BoldTVPrefix = "Eco.";

		private string name;
		private string stereotype;
		private StringCollection constraints;
		private TaggedValueCollectionImpl taggedValues;

		protected abstract TMoldModel GetModel();

		/// <summary>
		/// Key into the default tagged value lists; each kind of element overrides it.
		/// </summary>
		protected virtual string GetUMLClassName()
		{
			return "";
		}

		protected TMoldElement([In] string Name)
		{
			name = Name;
			stereotype = "";
			constraints = new StringCollection();
			taggedValues = new TaggedValueCollectionImpl();
		}

		/// <summary>
		/// Value stored under the exact tag, or Default when the tag was never set.
		/// </summary>
		public string GetStdTVByName([In] string Tag, [In] string Default)
		{
			ITaggedValue taggedValue = taggedValues.GetItemByTag(Tag);
			if (taggedValue == null)
			{
				return Default;
			}
			return taggedValue.Value;
		}

		/// <summary>
		/// Stores the value under the exact tag; a tag set again keeps only the last value.
		/// </summary>
		public void SetTVByName([In] string Tag, [In] string Value)
		{
			taggedValues.SetValue(Tag, Value);
		}

		[SpecialName]
		public void set_TVByName([In] string Tag, [In] string Value)
		{
			SetTVByName(Tag, Value);
		}

		/// <summary>
		/// Reads a framework tag given without its prefix, e.g. "Ordered" reads "Eco.Ordered".
		/// </summary>
		public string GetBoldTVByName([In] string Tag)
		{
			ITaggedValue taggedValue = taggedValues.GetItemByTag(BoldTVPrefix + Tag);
			if (taggedValue != null)
			{
				return taggedValue.Value;
			}
			ITaggedValue defaultValue = TDefaultTaggedValueHandler.BoldDefaultTaggedValueList()[GetUMLClassName()].GetItemByTag(BoldTVPrefix + Tag);
			if (defaultValue != null)
			{
				return defaultValue.Value;
			}
			return "";
		}

		public void SetBoldTVByName([In] string Tag, [In] string Value)
		{
			taggedValues.SetValue(BoldTVPrefix + Tag, Value);
		}

		public string GetFormerNames()
		{
			return GetBoldTVByName("FormerNames");
		}

		/// <summary>
		/// The tagged values set on this element, under their full tags, and for each framework tag
		/// not set the default registered for the element's UML class name, as the indexer gives it.
		/// </summary>
		public ITaggedValueCollection GetTaggedValues()
		{
			TaggedValueCollectionImpl result = new TaggedValueCollectionImpl();
			ITaggedValueCollection defaults = TDefaultTaggedValueHandler.BoldDefaultTaggedValueList()[GetUMLClassName()];
			for (int i = 0; i < defaults.Count; i++)
				result.SetValue(defaults[i].Tag, defaults[i].Value);
			for (int i = 0; i < taggedValues.Count; i++)
				result.SetValue(taggedValues[i].Tag, taggedValues[i].Value);
			return result;
		}

		/// <summary>
		/// Completes the model on first need, so readers never see a model Boldify has not run on.
		/// </summary>
		public void EnsureBoldified()
		{
			if (!Model.IsBoldified)
			{
				Model.Boldify();
			}
		}

		[Browsable(false)]
		public string Name
		{
			get
			{
				return name;
			}
		}

		[Browsable(false)]
		public TMoldModel Model
		{
			get
			{
				return GetModel();
			}
		}

		[Browsable(false)]
		public string Stereotype
		{
			get
			{
				return stereotype;
			}
			set
			{
				stereotype = value;
			}
		}

		[Browsable(false)]
		public StringCollection Constraints
		{
			get
			{
				return constraints;
			}
		}

		[IndexerName("BoldTVByName")]
		[Browsable(false)]
		public string this[[In] string Tag]
		{
			get
			{
				return GetBoldTVByName(Tag);
			}
			set
			{
				SetBoldTVByName(Tag, value);
			}
		}

		static TMoldElement()
		{
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Elrevia.Eco.Internal.Units.BoldMeta).TypeHandle);
		}
	}
}
