/*
 * Hashtable of inexact ids in which each id is both key and value, so an equal id is stored only
 * once. It remembers the first id added, for Any, and can copy its contents into id lists, id
 * collections or a comma-separated key string, all in hashtable order.
 */
using System.ComponentModel;
using Elrevia.Delphi;
using Elrevia.Eco.Internal.Units;
using Elrevia.Eco;
using Elrevia.Eco.Persistence;
using Elrevia.Eco.DataRepresentation;
using Elrevia.Eco.Collections;
using Elrevia.Eco.Persistence.Connection;
using Elrevia.Eco.Persistence.Configuration;

namespace Elrevia.Eco.Internal
{
	[TUnitName("Elrevia.Eco.Internal.BoldPMappers")]
	public class TInexactIdList : global::System.Collections.Hashtable
	{
		/// <summary>
		/// Set by the first Add. Nothing in this class resets it, so it need not match the first
		/// item enumerated.
		/// </summary>
		internal TInexactId firstId;
		[Browsable(false)]
		public bool IsEmpty
		{
			get
			{
				return Count == 0;
			}
		}
		public TInexactIdList() : base()
		{
			firstId = (TInexactId)(null);
		}
		public void Add(TInexactId id)
		{
			if ((object)firstId == null)
			{
				firstId = id;
			}
			// A duplicate is skipped without an error, whereas Hashtable.Add would throw on an
			// existing key.
			if (!(ContainsKey(id)))
			{
				base.Add(id, id);
			}
		}
		/// <summary>
		/// The copy's first id is whichever id enumerates first here, not necessarily this list's
		/// first id.
		/// </summary>
		public TInexactIdList Clone()
		{
			TInexactId id;
			TInexactIdList copy = new TInexactIdList();
			foreach (object item in base.Values)
			{
				id = item as TInexactId;
				copy.Add(id);
			}
			return copy;
		}
		public ObjectIdList CloneToIdList()
		{
			TInexactId id;
			Elrevia.Eco.DataRepresentation.ObjectIdList copy = new Elrevia.Eco.DataRepresentation.ObjectIdList();
			foreach (object item in base.Values)
			{
				id = item as TInexactId;
				copy.Add(id.InnerId);
			}
			return copy;
		}
		public ObjectIdCollection CloneToIdCollection()
		{
			TInexactId id;
			Elrevia.Eco.DataRepresentation.ObjectIdCollection copy = new Elrevia.Eco.DataRepresentation.ObjectIdCollection();
			foreach (object item in base.Values)
			{
				id = item as TInexactId;
				copy.Add(id.InnerId);
			}
			return copy;
		}
		public TInexactId Any()
		{
			return firstId;
		}
		public TInexactId FindId(TInexactId Id)
		{
			TInexactId result;
			result = (TInexactId)this[Id];
			return result;
		}
		/// <summary>
		/// Example: ids with keys 3 and 8 give "3, 8" or "8, 3", depending on hashtable order. An
		/// empty list gives an empty string.
		/// </summary>
		public string CommaSeparatedIdList()
		{
			TInexactId id;
			string idList = "";
			foreach (object item in base.Values)
			{
				id = item as TInexactId;
				if (idList != "")
				{
					idList += ", ";
				}
				idList += id.InnerId.Key.ToString();
			}
			return idList;
		}
		static TInexactIdList()
		{
			global::System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Elrevia.Eco.Internal.Units.BoldPMappers).TypeHandle);
		}
	}
}
