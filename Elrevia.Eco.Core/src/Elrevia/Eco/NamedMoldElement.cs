using System;
using Elrevia.Eco.Internal;

namespace Elrevia.Eco
{
	/// <summary>
	/// A class under a name used for duplicate checks; sorting a list of them puts equal names
	/// next to each other. Names compare ordinally, as given (callers upper-case them).
	/// </summary>
	internal class NamedMoldElement : IComparable
	{
		private string name;
		private TMoldClass moldClass;

		public NamedMoldElement(string Name, TMoldClass MoldClass)
		{
			name = Name;
			moldClass = MoldClass;
		}

		public int CompareTo(object obj)
		{
			return string.CompareOrdinal(name, ((NamedMoldElement)obj).name);
		}

		public TMoldClass MoldClass
		{
			get
			{
				return moldClass;
			}
		}
	}
}
