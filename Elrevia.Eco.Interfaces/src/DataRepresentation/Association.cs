using System;

namespace Elrevia.Eco.DataRepresentation
{
	/// <summary>
	/// Base class for classes which represent the state of an AssociationEnd.
	/// </summary>
	[Serializable]
	public abstract class AssociationEnd
	{
		/// <summary>
		/// Take any ObjectId's which are stored in this AssociationEnd,
		/// and if they are found in the TranslationList, replace them with
		/// the id contained in the EcoObject.
		/// </summary>
		/// <param name="translationList">
		/// The IdTranslationList containing the translated ids.
		/// </param>
		public abstract void ApplyTranslationList(IdTranslationList translationList);

		/// <summary>
		/// Take any ObjectId's which are stored in this AssociationEnd,
		/// and add them to the given ObjectIdList
		/// </summary>
		/// <param name="idList">
		/// The ObjectIdList to be populated.
		/// </param>
		public abstract void AddAllIds(ObjectIdList idList);

	}

	/// <summary>
	/// Represents an association end which is single and bidirectional.
	/// </summary>
	[Serializable]
	public sealed class SingleAssociationEnd : AssociationEnd
	{

		/// <summary>
		/// Order number is fixed; only the id is replaced by ApplyTranslationList.
		/// </summary>
		readonly int m_OrderNo;

		 /// <summary>
		 /// Not readonly, because id translation overwrites it in place.
		 /// </summary>
		 ObjectId m_Id;

		/// <summary>
		/// Create a new SingleAssociationEnd with an ObjectId of the instance in
		/// the other end of the Association. 
		/// </summary>
		/// <param name="id">
		/// The ObjectId of the instance in the other end of the association.
		/// </param>
		/// <param name="orderNo">
		/// The current order-number of this association end
		/// </param>
		public SingleAssociationEnd( ObjectId id, int orderNo )
		{
			m_Id = id ;
			m_OrderNo = orderNo ;
		}

		/// <summary>
		/// Return the ObjectId of the instance in the other end of the
		/// association. Returns null if there is only one end of the
		/// association.
		/// </summary>
		/// <value>The ObjectId of the instance in the other end of the association.</value>
		public ObjectId Id
		{
			get
			{
				return m_Id;
			}
		}

		/// <summary>
		/// Return the order-number of this association end
		/// </summary>
		/// <value>the current order-number</value>
		public int OrderNo
		{
			get
			{
				return m_OrderNo;
			}
		}

		/// <summary>
		/// Take any ObjectId's which are stored in this AssociationEnd,
		/// and if they are found in the TranslationList, replace them with
		/// the id contained in the EcoObject.
		/// </summary>
		/// <param name="translationList">
		/// The IdTranslationList containing the translated ids.
		/// </param>
		public override void ApplyTranslationList(IdTranslationList translationList)
		{
			// A null id marks an unset end and is kept as null.
			if ( Id != null )
			{
				// The returned id replaces the stored one; translation is relied on to return an
				// id even when it has no mapping for the old one.
				m_Id = translationList.TranslateToNewId( Id ) ;
			}
		}

		/// <summary>
		/// Take any ObjectId's which are stored in this AssociationEnd,
		/// and add them to the given ObjectIdList
		/// </summary>
		/// <param name="idList">
		/// The ObjectIdList to be populated.
		/// </param>
		public override void AddAllIds(ObjectIdList idList)
		{
			// Null ids are not added, so an unset end adds nothing.
			if ( Id != null)
			{
				idList.Add( Id );
			}
			return;
		}
	}

	/// <summary>
	/// Represents the association end-state as a pair of ObjectIds. Currently this
	/// is only used when reading from a FixedGen provider.
	/// </summary>
	[Serializable]
	public sealed class IndirectSingleAssociationEnd : AssociationEnd
	{

		/// <summary>
		/// Both ids can be null, and each is translated and collected independently.
		/// </summary>
		ObjectId m_Id1;
		ObjectId m_Id2;

		/// <summary>
		/// Create a new IndirectSingleAssociationEnd with ObjectIds for the
		/// association end-state.
		/// </summary>
		/// <param name="id1">The base instance of the association.</param>
		/// <param name="id2">The _link instance of the association.</param>
		public IndirectSingleAssociationEnd(ObjectId id1,
											ObjectId id2)
		{
			m_Id1 = id1;
			m_Id2 = id2;
		}
		/// <summary>
		/// Return the ObjectId of the base instance of the association.
		/// </summary>
		/// <value>The base ObjectId.</value>
		public ObjectId Id1
		{
			get
			{
				return m_Id1;
			}
		}
		/// <summary>
		/// Return the ObjectId of the _link instance of the association.
		/// </summary>
		/// <value>The _link ObjectId.</value>
		public ObjectId Id2
		{
			get
			{
				return m_Id2;
			}
		}
		/// <summary>
		/// Take any ObjectId's which are stored in this AssociationEnd,
		/// and if they are found in the TranslationList, replace them with
		/// the id contained in the EcoObject.
		/// </summary>
		/// <param name="translationList">
		/// The IdTranslationList containing the translated ids.
		/// </param>
		public override void ApplyTranslationList(IdTranslationList translationList)
		{
			// Checked separately so one null id does not stop translation of the other.
			if (Id1 != null)
			{
				m_Id1 = translationList.TranslateToNewId(Id1);
			}
			if (Id2 != null)
			{
				m_Id2 = translationList.TranslateToNewId(Id2);
			}
		}
		/// <summary>
		/// Take any ObjectId's which are stored in this AssociationEnd,
		/// and add them to the given ObjectIdList
		/// </summary>
		/// <param name="idList">
		/// The ObjectIdList to be populated.
		/// </param>
		public override void AddAllIds(ObjectIdList idList)
		{
			if (Id1 != null)
			{
				idList.Add(Id1);
			}
			if (Id2 != null)
			{
				idList.Add(Id2);
			}
		}
	}
	
	/// <summary>
	/// Represents an association end which is multi and bidirectional.
	/// </summary>
	[Serializable]
	public sealed class MultiAssociationEnd : AssociationEnd
	{


		ObjectIdList m_List;

		/// <summary>
		/// Create a new MultiAssociationEnd with a list of ObjectIds
		/// of the instances in the other end of the Association. 
		/// </summary>
		/// <param name="list">
		/// <see cref="ObjectIdList" /> of ObjectIds of the instances in the
		/// other end of the association.
		/// </param>
		public MultiAssociationEnd( ObjectIdList list )
		{
			// Cloned so later changes to the caller's list do not alter this end; List still
			// exposes the clone itself.
			m_List = list.Clone();
		}

		/// <summary>
		/// Return the <see cref="ObjectIdList" /> of ObjectIds of the instances
		/// in the other end of the association.
		/// </summary>
		/// <value>
		/// The <see cref="ObjectIdList" /> of ObjectIds of the instances in the
		/// other end of the association.
		/// </value>
		public ObjectIdList List
		{
			get
			{
				return m_List;
			}
		}

		/// <summary>
		/// Take any ObjectId's which are stored in this AssociationEnd,
		/// and if they are found in the TranslationList, replace them with
		/// the id contained in the EcoObject.
		/// </summary>
		/// <param name="translationList">
		/// The IdTranslationList containing the translated ids.
		/// </param>
		public override void ApplyTranslationList(IdTranslationList translationList)
		{
			// Translates the clone in place, so anyone holding List sees the new ids.
			m_List.ApplyTranslationList( translationList ) ;
		}

		/// <summary>
		/// Take any ObjectId's which are stored in this AssociationEnd,
		/// and add them to the given ObjectIdList
		/// </summary>
		/// <param name="idList">
		/// The ObjectIdList to be populated.
		/// </param>
		public override void AddAllIds(ObjectIdList idList)
		{
			// Adds every id, including any duplicates already in idList; this method does not
			// remove them.
			idList.AddList(List);
			return;
		}
	}

	/// <summary>
	/// Represents the association end-state as a pair of ObjectIdLists. Currently this
	/// is only used when reading from a FixedGen provider.
	/// </summary>
	[Serializable]
	public sealed class IndirectMultiAssociationEnd : AssociationEnd
	{

		ObjectIdList m_List1;
		ObjectIdList m_List2;

		/// <summary>
		/// Create a new IndirectMultiAssociationEnd with ObjectIds for the
		/// association end-state.
		/// </summary>
		/// <param name="list1">The <see cref="ObjectIdList" /> of base instances of the association.</param>
		/// <param name="list2">The <see cref="ObjectIdList" /> of _link instances of the association.</param>
		public IndirectMultiAssociationEnd(ObjectIdList list1,
											ObjectIdList list2)
		{
			// Each list is cloned so caller changes do not leak in; both must be non-null.
			m_List1 = list1.Clone();
			m_List2 = list2.Clone();
		}
		/// <summary>
		/// Return the <see cref="ObjectIdList" /> with ObjectIds of the base instance of the association.
		/// </summary>
		/// <value>The base ObjectId.</value>
		public ObjectIdList List1
		{
			get
			{
				return m_List1;
			}
		}
		/// <summary>
		/// Return the <see cref="ObjectIdList" /> with ObjectIds of the _link instance of the association.
		/// </summary>
		/// <value>The _link ObjectId.</value>
		public ObjectIdList List2
		{
			get
			{
				return m_List2;
			}
		}
		/// <summary>
		/// Take any ObjectId's which are stored in this AssociationEnd,
		/// and if they are found in the TranslationList, replace them with
		/// the id contained in the EcoObject.
		/// </summary>
		/// <param name="translationList">
		/// The IdTranslationList containing the translated ids.
		/// </param>
		public override void ApplyTranslationList(IdTranslationList translationList)
		{
			// Translated through the properties, which return the same cloned lists, so this
			// changes them in place.
			this.List1.ApplyTranslationList( translationList ) ;
			this.List2.ApplyTranslationList( translationList ) ;
		}
		/// <summary>
		/// Take any ObjectId's which are stored in this AssociationEnd,
		/// and add them to the given ObjectIdList
		/// </summary>
		/// <param name="idList">
		/// The ObjectIdList to be populated.
		/// </param>
		public override void AddAllIds(ObjectIdList idList)
		{
			idList.AddList(List1);
			idList.AddList(List2);
		}
	}
}
