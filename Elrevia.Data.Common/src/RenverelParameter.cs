using System;
using System.Data;
using System.ComponentModel;
using System.Collections;
using System.ComponentModel.Design.Serialization;
using System.Reflection;
using System.ComponentModel.Design;

namespace Elrevia.Data.Common {

	/// <summary>
	/// This provides RENVEREL client-side parameter support
	/// </summary>
	[TypeConverter(typeof(RenverelParameter.RenverelParameterConverter))]
	public sealed class RenverelParameter : MarshalByRefObject, IDbDataParameter, ICloneable {

		#region Fields

		/// <summary>
		/// Defaults to Object, which map leaves untouched, so a parameter built without a DbType
		/// keeps RenverelType Unknown until one is assigned.
		/// </summary>
		private DbType	  m_renverelDbType						= DbType.Object;        
		private RenverelType	  m_renverelType							= (RenverelType)RenverelType.Unknown;
		private RenverelType	  m_renverelSubType						= (RenverelType)RenverelType.Unknown;
		private object	  m_value							= null;
		private byte	  m_precision						= 0;
		private byte	  m_scale							= 0;
		/// <summary>
		/// Kept separate from m_precision, but assigning Precision overwrites it; only the
		/// constructors and the MaxPrecision setter give it a different value.
		/// </summary>
		private int		  m_maxPrecision					= 0;
		private int		  m_size							= 0;
		private bool	  m_bIsNullable						= false;
		private string	  m_parameterName					= "";
		private string	  m_sourceColumn					= "";
		private System.Data.ParameterDirection m_Direction	= System.Data.ParameterDirection.Input;
		private System.Data.DataRowVersion	   m_SrcVersion = DataRowVersion.Current;

		#endregion Fields
	
		#region ctors

		/// <summary>
		/// Initializes a new instance of the RenverelParameter class.
		/// </summary>
		public RenverelParameter()
		{			
		}

		/// <summary>
		/// Initializes a new instance of the RenverelParameter class.
		/// </summary>
		public RenverelParameter(string parameterName, DbType dbtype)
		{
			m_parameterName = parameterName;
			m_renverelDbType		= dbtype;
			map(m_renverelDbType);
		}

		/// <summary>
		/// Initializes a new instance of the RenverelParameter class.
		/// </summary>
		public RenverelParameter(string parameterName, RenverelType Bdptype)
		{
			m_parameterName = parameterName;
			m_renverelType		= Bdptype;
		}

		/// <summary>
		/// Initializes a new instance of the RenverelParameter class.
		/// </summary>
		public RenverelParameter(string parameterName, RenverelType Bdptype, RenverelType subtype)
		{
			m_parameterName = parameterName;
			m_renverelType		= Bdptype;
			m_renverelSubType		= subtype;
		}

		/// <summary>
		/// Initializes a new instance of the RenverelParameter class.
		/// </summary>
		public RenverelParameter(string parameterName, object value)
		{
			m_parameterName = parameterName;
			// Value is set through the property, so map already runs here when value is non-null;
			// the following call also runs it for a null value. Either way it maps the default
			// DbType.Object, which no case matches, so RenverelType stays Unknown.
			Value			= value;	
			map(m_renverelDbType);
		}

		/// <summary>
		/// Initializes a new instance of the RenverelParameter class.
		/// </summary>
		public RenverelParameter(string parameterName, DbType dbtype, int size)
		{
			m_parameterName = parameterName;
			m_renverelDbType		= dbtype;
			m_size			= size;
			map(m_renverelDbType);
		}

		/// <summary>
		/// Initializes a new instance of the RenverelParameter class.
		/// </summary>
		public RenverelParameter(string parameterName, RenverelType Bdptype, int size)
		{
			m_parameterName = parameterName;
			m_renverelType		= Bdptype;
			m_size			= size;
		}

		/// <summary>
		/// Initializes a new instance of the RenverelParameter class.
		/// </summary>
		public RenverelParameter(string parameterName, RenverelType Bdptype, RenverelType subtype, int size)
		{
			m_parameterName = parameterName;
			m_renverelType		= Bdptype;
			m_renverelSubType		= subtype;
			m_size			= size;
		}

		/// <summary>
		/// Initializes a new instance of the RenverelParameter class.
		/// </summary>
		public RenverelParameter(string parameterName, System.Data.DbType dbtype, string sourceColumn)
		{
			m_parameterName = parameterName;
			m_renverelDbType		= dbtype;				
			m_sourceColumn	= sourceColumn;
			map(m_renverelDbType);
		}

		/// <summary>
		/// Initializes a new instance of the RenverelParameter class.
		/// </summary>
		public RenverelParameter(string parameterName, RenverelType Bdptype, string sourceColumn)
		{
			m_parameterName = parameterName;
			m_renverelType		= Bdptype;				
			m_sourceColumn	= sourceColumn;
		}

		/// <summary>
		/// Initializes a new instance of the RenverelParameter class.
		/// </summary>
		public RenverelParameter(string parameterName, RenverelType Bdptype, RenverelType subtype, string sourceColumn)
		{
			m_parameterName = parameterName;
			m_renverelType		= Bdptype;
			m_renverelSubType		= subtype;
			m_sourceColumn	= sourceColumn;
		}

		/// <summary>
		/// Initializes a new instance of the RenverelParameter class.
		/// </summary>
		public RenverelParameter(string parameterName, DbType dbtype, int size, string sourceColumn)
		{
			m_parameterName = parameterName;
			m_renverelDbType		= dbtype;
			m_size			= size;					
			m_sourceColumn	= sourceColumn;
			map(m_renverelDbType);
		}

		/// <summary>
		/// Initializes a new instance of the RenverelParameter class.
		/// </summary>
		public RenverelParameter(string parameterName, RenverelType Bdptype, int size, string sourceColumn)
		{
			m_parameterName = parameterName;
			m_renverelType		= Bdptype;
			m_size			= size;					
			m_sourceColumn	= sourceColumn;
		}
		/// <summary>
		/// Initializes a new instance of the RenverelParameter class.
		/// </summary>
		public RenverelParameter(string parameterName, RenverelType Bdptype, RenverelType subtype, int size, string sourceColumn)
		{
			m_parameterName = parameterName;
			m_renverelType		= Bdptype;
			m_renverelSubType		= subtype;
			m_size			= size;					
			m_sourceColumn	= sourceColumn;
		}

		/// <summary>
		/// Initializes a new instance of the RenverelParameter class.
		/// </summary>
		public RenverelParameter (
			string		  parameterName, 
			RenverelType		  renverelType, 
			RenverelType		  renverelSubType, 
			int			  size, 
			ParameterDirection direction, 
			bool		  isNullable,
			byte		  precision, 
			byte		  scale, 
			string		  sourceColumn, 
			DataRowVersion sourceVersion, 
			object		  value 
		)
		{
			m_parameterName = parameterName;
			m_renverelType		= renverelType;
			m_renverelSubType	= renverelSubType;
			m_size			= size;
			m_Direction		= direction;
			m_bIsNullable	= isNullable;
			m_precision		= precision;
			m_scale			= scale;
			m_sourceColumn	= sourceColumn;
			m_SrcVersion	= sourceVersion;
			m_value			= value;
		}

		/// <summary>
		/// Initializes a new instance of the RenverelParameter class.
		/// </summary>
		public RenverelParameter (
			string		  parameterName, 
			RenverelType		  renverelType, 
			RenverelType		  renverelSubType, 
			int			  size, 
			ParameterDirection direction, 
			bool		  isNullable,
			byte		  precision, 
			byte		  scale, 
			int			  maxPrecision,
			string		  sourceColumn, 
			DataRowVersion sourceVersion, 
			object		  value 
			)
		{
			m_parameterName = parameterName;
			m_renverelType		= renverelType;
			m_renverelSubType	= renverelSubType;
			m_size			= size;
			m_Direction		= direction;
			m_bIsNullable	= isNullable;
			m_precision		= precision;
			m_scale			= scale;
			m_maxPrecision	= maxPrecision;
			m_sourceColumn	= sourceColumn;
			m_SrcVersion	= sourceVersion;
			m_value			= value;
		}

		#endregion ctors

		#region Properties
		/// <summary>
		/// Gets or sets the DbType of the parameter.
		/// </summary>
		[LocalizableCategory("Data"), Browsable(false), DefaultValue(DbType.String)]
		public DbType DbType {
			get { return m_renverelDbType; }
			set
			{ 
				// Setting DbType overwrites RenverelType (and for StringFixedLength, RenverelSubType)
				// through map, so set DbType first if both are given.
				m_renverelDbType = value; 
				map(m_renverelDbType);
			}
		}

		/// <summary>
		/// Gets or sets the RENVERELType of the parameter.
		/// </summary>
		[LocalizableCategory("Data"), DefaultValue(RenverelType.Unknown),
		LocalizableDescription("RenverelParameter.RenverelType")]
		public RenverelType RenverelType
		{
			get { return m_renverelType; }
			set	{ m_renverelType = value; }
		}

		/// <summary>
		/// Gets or sets the Subtype of the parameter.
		/// </summary>
		[LocalizableCategory("Data"), DefaultValue(RenverelType.Unknown),
		LocalizableDescription("RenverelParameter.RenverelSubType")]
		public RenverelType RenverelSubType
		{
			get { return m_renverelSubType; }
			set	{ m_renverelSubType = value; }
		}

		/// <summary>
		/// Gets or sets the precision of the parameter.
		/// </summary>
		[LocalizableCategory("Data"), Browsable(false), DefaultValue((byte)0)]
		public byte Precision
		{
			get { return m_precision; }
			set
			{
				// Setting Precision also resets MaxPrecision to the same value; set MaxPrecision
				// afterwards if it must differ.
				m_precision		= value;
				m_maxPrecision	= value;
			}
		}

		/// <summary>
		/// Gets or sets the scale of the parameter.
		/// </summary>
		[LocalizableCategory("Data"), DefaultValue((byte)0),
		LocalizableDescription("RenverelParameter.Scale")]
		public byte Scale
		{
			get { return m_scale; }
			set { m_scale = value; }
		}

		/// <summary>
		/// Gets and sets the MaxPrecision of the parameter.
		/// </summary>
		[LocalizableCategory("Data"), DefaultValue((int)0),
		LocalizableDescription("RenverelParameter.MaxPrecision")]
		public int MaxPrecision
		{
			get { return m_maxPrecision; }
			set { m_maxPrecision = value; }
		}

		/// <summary>
		/// Gets or sets the size of the parameter.
		/// </summary>
		[LocalizableCategory("Data"), DefaultValue((int)0),
		LocalizableDescription("RenverelParameter.Size")]
		public int Size
		{
			get { return m_size; }
			set { m_size = value; }
		}

		/// <summary>
		/// Specifies the direction of the parameter.
		/// </summary>
		[LocalizableCategory("Data"), DefaultValue(System.Data.ParameterDirection.Input),
		LocalizableDescription("RenverelParameter.Direction")]
		public System.Data.ParameterDirection Direction 
		{ 
			set	{ m_Direction = value; } 
			get { return m_Direction;} 
		}

		/// <summary>
		/// Tells if the parameter is nullable.
		/// </summary>
		[LocalizableCategory("Data"), DefaultValue(false), Browsable(false)]
		public bool IsNullable  
		{ 
			get	{ return m_bIsNullable;}
			set	{ m_bIsNullable = value; }
		}

		/// <summary>
		/// Sets or gets the name of the parameter.
		/// </summary>
		[LocalizableDescription("RenverelParameter.ParameterName")]
		public string ParameterName 
		{ 
			set	{ m_parameterName = value; } 
			get { return m_parameterName;}
		}
 
		/// <summary>
		/// Sets and gets the source column of the parameter.
		/// </summary>
		[LocalizableCategory("Data")]
		public string SourceColumn 
		{ 
			set { m_sourceColumn = value; } 
			get	{ return m_sourceColumn;} 
		}

		/// <summary>
		/// Gets or sets the DataRowVersion of the parameter.
		/// </summary>
		[LocalizableCategory("Data"), DefaultValue(DataRowVersion.Current)]
		public DataRowVersion SourceVersion
		{ 
			set	{ m_SrcVersion = value; } 
			get { return m_SrcVersion; } 
		}

		/// <summary>
		/// Sets and gets the value of the parameter.
		/// </summary>
		[LocalizableCategory("Data"), DefaultValue((string)null),
		LocalizableDescription("RenverelParameter.Value"),
		TypeConverter(typeof(StringConverter))]
		public object Value 
		{ 
			get	{ return m_value;} 
			set	
			{ 
				// A null value skips the remap, so clearing the value never changes the types. A
				// non-null value maps from the current DbType and ignores the value's runtime
				// type.
				m_value	= value; 
				if (value != null)
				{
					map(m_renverelDbType);
				}
			} 
		}
		#endregion Properties

        public override string ToString()
        {
            return m_parameterName;
        }

		/// <summary>
		/// Clones the parameter.
		/// </summary>
		public object Clone() 
		{
		
			// Activator.CreateInstance(GetType()) needs a public parameterless constructor;
			// because the class is sealed, GetType() is always RenverelParameter, so P is never null
			// and the else branch is not reached.
			RenverelParameter P = (RenverelParameter)Activator.CreateInstance(GetType());
			if (P != null)
			{
				P.ParameterName		= ParameterName;
				P.SourceColumn		= SourceColumn;
				P.Direction			= Direction;
				P.SourceVersion		= SourceVersion;
				// DbType is copied through its setter, which calls map, so RenverelType and RenverelSubType
				// are assigned afterwards to overwrite whatever map derived and keep the source's
				// own types.
				P.DbType			= DbType;
 				P.RenverelType			= RenverelType;
 				P.RenverelSubType			= RenverelSubType;
				// Precision is assigned before MaxPrecision because the Precision setter also
				// overwrites the max precision; swapping the two lines would lose a MaxPrecision
				// that differs from Precision.
				P.Precision			= Precision;
				P.MaxPrecision		= MaxPrecision;
				P.Scale				= Scale; 
				// Value is assigned to the field directly, so map does not run again and the
				// types copied above are kept. Size and IsNullable are copied as well.
				P.m_value			= Value;
				P.Size				= Size;
				P.IsNullable		= IsNullable;
				return P;
			}
			else
			{
				return null;
			}
			
		}

		/// <summary>
		/// Sets the value of the parameter.
		/// </summary>
		public void OutValue (object value)
		{
			// Assigns the field directly, without the remap the Value setter does, so writing an
			// output value back leaves the parameter's types unchanged.
			m_value = value;
		}

		#region private functions
		/// <summary>
		/// Maps the ADO DbType object into the internal RENVEREL ColType.
		/// </summary>
		private void map(DbType type) {
			// Only the DbType values listed here change the provider type; any other DbType,
			// including the default Object, leaves m_renverelType and m_renverelSubType unchanged. Only
			// StringFixedLength sets a subtype, and String does not clear a subtype set earlier.
			switch (type) {
			case DbType.String:
				m_renverelType = RenverelType.String;
				break;
			case DbType.Guid:
				m_renverelType = RenverelType.Guid;
				break;
			case DbType.StringFixedLength:
				m_renverelType = RenverelType.String;
				m_renverelSubType = RenverelType.stFixed;
				break;
			case DbType.Boolean:
				m_renverelType = RenverelType.Boolean;
				break;
			case DbType.Int16:
				m_renverelType = RenverelType.Int16;
				break;
			case DbType.Int32:
				m_renverelType = RenverelType.Int32;
				break;
			case DbType.Int64:
				m_renverelType = RenverelType.Int64;
				break;
			case DbType.Decimal:
				m_renverelType = RenverelType.Decimal;
				break;
			case DbType.Single:
				m_renverelType = RenverelType.Float;
				break;
			case DbType.Double:
				m_renverelType = RenverelType.Double;
				break;                
			case DbType.DateTime:
				m_renverelType = RenverelType.DateTime;
				break;
			case DbType.Date:
				m_renverelType = RenverelType.Date;
				break;
			case DbType.Time:
				m_renverelType = RenverelType.Time;
				break;
			}
		}
		#endregion private functions

		#region Converter
		/// <summary>
		/// Lets design tools serialize a parameter as a call to the twelve-argument constructor, so
		/// every field it covers survives the round trip. IsNullable, Size and the types are in it,
		/// but DbType is not.
		/// </summary>
		internal class RenverelParameterConverter : TypeConverter
		{
			public override bool CanConvertTo(System.ComponentModel.ITypeDescriptorContext context, Type destinationType)
			{
				if (destinationType == typeof(InstanceDescriptor))
				{
					return true;
				}

				return base.CanConvertTo (context, destinationType);
			}

			public override Object ConvertTo (ITypeDescriptorContext context, System.Globalization.CultureInfo culture, Object value, Type destinationType)
			{
				if (destinationType == typeof(InstanceDescriptor))
				{
					// This type list must match the twelve-argument constructor exactly
					// (maxPrecision int between scale and sourceColumn); otherwise GetConstructor
					// returns null and the descriptor has no constructor.
					ConstructorInfo ci = typeof(RenverelParameter).GetConstructor (
						new Type[] { 
									   typeof(string), 
									   typeof(RenverelType), 
									   typeof(RenverelType), 
									   typeof(int), 
									   typeof(ParameterDirection), 
									   typeof(bool), 
									   typeof(byte), 
									   typeof(byte),
									   typeof(int),
									   typeof(string),
									   typeof(DataRowVersion),
									   typeof(object) });

					RenverelParameter p = (RenverelParameter)value;

					// Fields are read directly rather than through properties, so no setter side
					// effects apply. The order must match the parameter types above.
					return new InstanceDescriptor (ci, new object[] { 
																			  p.m_parameterName, 
																			  p.m_renverelType, 
																			  p.m_renverelSubType, 
																			  p.m_size, 
																			  p.m_Direction, 
																			  p.m_bIsNullable, 
																			  p.m_precision, 
																			  p.m_scale,
																			  p.m_maxPrecision,
																			  p.m_sourceColumn, 
																			  p.m_SrcVersion, 
																			  p.m_value 
																		  }
						);
				}

				return base.ConvertTo (context, culture, value, destinationType);
			}
		}
		#endregion Converter
	}

	/// <summary>
	/// Implementation for the 
	/// IDBDataParameterCollection interface.
	/// </summary>
	public sealed class RenverelParameterCollection : MarshalByRefObject, IDataParameterCollection
	{
		#region ParameterCollection

		/// <summary>
		/// Gets the type of the elements in the collection.
		/// </summary>
		public System.Type ItemType
		{
			get	{ return typeof(RenverelParameter); }
		}

		#endregion ParameterCollection

		#region Fields

		private ArrayList m_ItemList		= new ArrayList();
		/// <summary>
		/// Prefix for generated names in both Add overloads; AddRange uses the literal "Parameter"
		/// and does not read this field.
		/// </summary>
		private string	  m_ParameterPrefix	= "Parameter";

		#endregion Fields

		/// <summary>
		/// Gets whether the collection is fixed size.
		/// </summary>
		public bool IsFixedSize
		{
			get { return false; }
		}

		/// <summary>
		/// Gets whether the collection is readonly.
		/// </summary>
		public bool IsReadOnly
		{
			get { return false; }
		}
		
		/// <summary>
		/// Clears the collection.
		/// </summary>
		public void Clear()
		{
			m_ItemList.Clear ();
		}
		
		/// <summary>
		/// Gets a parameter at a given index.
		/// </summary>
		public RenverelParameter this [int index]
		{
			get { return (RenverelParameter)m_ItemList[index]; }
			set { m_ItemList[index] = value; }
		}

		/// <summary>
		/// Gets a parameter with a given name.
		/// </summary>
		public RenverelParameter this [string index]
		{
			get	{ return (RenverelParameter)m_ItemList[IndexOf (index)]; }
			set	{ m_ItemList[IndexOf (index)] = value; }
		}

		#region ParameterCollection
		/// <summary>
		/// The IList indexer accepts any object, so a non-RenverelParameter stored here makes the typed
		/// indexers and the name search in IndexOf throw InvalidCastException.
		/// </summary>
		object IList.this [int index]
		{
			get	{ return m_ItemList[index]; }
			set	{ m_ItemList[index] = value; }
		}

		object IDataParameterCollection.this [string index]
		{
			get	{ return m_ItemList[IndexOf (index)]; }
			set	{ m_ItemList[IndexOf (index)] = value; }
		}

		/// <summary>
		/// Object for access synchronization
		/// </summary>
		public object SyncRoot
		{
			// Locking goes through the collection itself; the methods take no lock, so callers
			// must do their own locking around compound operations.
			get { return this; }
		}

		/// <summary>
		/// Allows access synchronization
		/// </summary>
		public bool IsSynchronized
		{
			get { return false; }
		}

		/// <summary>
		/// The number of elements in the collection.
		/// </summary>
		public int Count
		{
			get	{ return m_ItemList.Count; }
		}

		/// <summary>
		/// Copys the elements of the collection to an array.
		/// </summary>
		public void CopyTo (Array array, int index)
		{
			m_ItemList.CopyTo (array, index);
		}

		/// <summary>
		/// Gets an enumerator for the collection.
		/// </summary>
		public System.Collections.IEnumerator GetEnumerator ()
		{
			return m_ItemList.GetEnumerator ();
		}
	
		/// <summary>
		/// Inserts an element in the collection at a given index.
		/// </summary>
		public void Insert (int index, object value)
		{
			m_ItemList.Insert (index, value);
		}
		#endregion ParameterCollection

		/// <summary>
		/// Determines if a value lies in the collection.
		/// </summary>
		public bool Contains(object value) 
		{
			return(-1 != IndexOf(value));
		}

		/// <summary>
		/// Gets the index of the first occurence of a value in the collection.
		/// </summary>
		public int IndexOf(object value) 
		{
			for (int i = 0; i < m_ItemList.Count; i++) 
			{
				// Matches by reference identity through the object == operator, not by name or
				// value equality, so an equal but distinct parameter reports -1.
				if (value == m_ItemList[i])
				{
					return i;
				}
			}

			return -1;
		}

		#region IndexOf
		/// <summary>
		/// Determines if a parameter name occurs in the collection.
		/// </summary>
		public bool Contains(string parameterName) 
		{
			return(-1 != IndexOf(parameterName));
		}

		/// <summary>
		/// Gets the index of the first occurency of the parameter name in the collection.
		/// </summary>
		public int IndexOf(string parameterName) 
		{
			int r = 0;
			// The foreach cast throws if any non-RenverelParameter was stored through the untyped
			// indexer or Insert.
			foreach (RenverelParameter s in m_ItemList)
			{
				if (compare(s.ParameterName, parameterName) == 0)
				{
					return r;
				}

				r++;
			}

			return -1;
		}
		#endregion IndexOf

		#region Remove
		/// <summary>
		/// Removes a parameter with the given name from the collection.
		/// </summary>
		public void RemoveAt(string parameterName) 
		{
			// An unknown name gives index -1, which ArrayList.RemoveAt rejects with
			// ArgumentOutOfRangeException rather than the ParamNotFound error Remove throws.
			RemoveAt(IndexOf(parameterName));
		}

		/// <summary>
		/// Removes the parameter at the given index from the collection.
		/// </summary>
		public void RemoveAt(int index) 
		{
			m_ItemList.RemoveAt(index);
		}

		#region IDataParameterCollection

		/// <summary>
		/// Removes a given element from the collection.
		/// </summary>
		public void Remove(object value) 
		{
			// The cast throws InvalidCastException for a non-RenverelParameter argument before any
			// lookup; a null passes the cast and then reports not-found.
			int i = IndexOf((RenverelParameter)value);
			if (i != -1) 
			{
				m_ItemList.RemoveAt(i);
			} 
			else 
			{
				throw new RenverelException(RenverelResources.GetString("ParamNotFound"));
			}
		}

		/// <summary>
		/// Removes a given parameter from the collection.
		/// </summary>
		public void Remove(RenverelParameter value) 
		{
			int i = IndexOf(value);
			if (i != -1) 
			{
				m_ItemList.RemoveAt(i);
			} 
			else 
			{
				throw new RenverelException(RenverelResources.GetString("ParamNotFound"));
			}
		}

		#region Add
		/// <summary>
		/// Adds an element to the collection.
		/// </summary>
		public int Add(object value)
		{
			if (((RenverelParameter)value).ParameterName.Length == 0)
			{
				// Unnamed parameters get the prefix plus Count + 1, e.g. "Parameter3" when two
				// items are present. The generated name is not checked against existing names, so
				// it can duplicate one already added.
				string s = m_ParameterPrefix + (Count + 1).ToString();
				((RenverelParameter)value).ParameterName = s;
				return m_ItemList.Add(value);
			}
			else
			{
				// Names are unique under the culture-aware, case-, kana- and width-insensitive
				// compare, so "ID" and "id" collide and the add throws.
				if (Contains(((RenverelParameter)value).ParameterName))
				{				
					throw new RenverelException(RenverelResources.GetString("ParamExists"));
				}
				
				return m_ItemList.Add(value);
			}		
		}
		#endregion IDataParameterCollection

		/// <summary>
		/// Adds a parameter to the collection.
		/// </summary>
		public RenverelParameter Add(RenverelParameter value) 
		{
			if (value.ParameterName.Length == 0)
			{					
				string s = m_ParameterPrefix + (Count + 1).ToString();
				value.ParameterName = s;
				m_ItemList.Add(value);
				return value;
			}
			else
			{
				if (Contains(value.ParameterName))
				{				
					throw new RenverelException(RenverelResources.GetString("ParamExists"));
				}
				
				m_ItemList.Add(value);
				return (value);
			}
		}

		/// <summary>
		/// Appends a bunch of elements to the collection.
		/// </summary>
		public void AddRange(RenverelParameterCollection value) 
		{	
			foreach (RenverelParameter p in value)
			{
				if (p.ParameterName.Length != 0)
				{
					m_ItemList.Add(p);
				}
				else
				{
					// Unlike Add, AddRange skips the duplicate-name check and the
					// m_ParameterPrefix field. It also adds the same parameter objects, so both
					// collections then hold them.
					string s = "Parameter" + (Count + 1).ToString();
					p.ParameterName = s;
					m_ItemList.Add (p);
				}
			}
		}

		/// <summary>
		/// Adds a new element to the collection.
		/// </summary>
		public RenverelParameter Add(string parameterName, object value)
		{
			return Add(new RenverelParameter(parameterName, value));
		}

		/// <summary>
		/// Adds a new element to the collection.
		/// </summary>
		public RenverelParameter Add(string parameterName, DbType type)
		{
			return Add(new RenverelParameter(parameterName, type));
		}
	
		/// <summary>
		/// Adds a new element to the collection.
		/// </summary>
		public RenverelParameter Add(string parameterName, RenverelType type)
		{
			return Add(new RenverelParameter(parameterName, type));
		}

		/// <summary>
		/// Adds a new element to the collection.
		/// </summary>
		public RenverelParameter Add(string parameterName, RenverelType type, RenverelType subtype)
		{
			return Add(new RenverelParameter(parameterName, type, subtype));
		}

		/// <summary>
		/// Adds a new element to the collection.
		/// </summary>
		public RenverelParameter Add(string parameterName, DbType dbType, int size)
		{
			return Add(new RenverelParameter(parameterName, dbType, size));
		}

		/// <summary>
		/// Adds a new element to the collection.
		/// </summary>
		public RenverelParameter Add(string parameterName, RenverelType type, int size)
		{
			return Add(new RenverelParameter(parameterName, type, size));
		}	

		/// <summary>
		/// Adds a new element to the collection.
		/// </summary>
		public RenverelParameter Add(string parameterName, RenverelType type, RenverelType subtype, int size)
		{
			return Add(new RenverelParameter(parameterName, type, subtype, size));
		}

		/// <summary>
		/// Adds a new element to the collection.
		/// </summary>
		public RenverelParameter Add(string parameterName, DbType dbType, string sourceColumn)
		{
			return Add(new RenverelParameter(parameterName, dbType, sourceColumn));
		}

		/// <summary>
		/// Adds a new element to the collection.
		/// </summary>
		public RenverelParameter Add(string parameterName, RenverelType type, string sourceColumn)
		{
			return Add(new RenverelParameter(parameterName, type, sourceColumn));
		}

		/// <summary>
		/// Adds a new element to the collection.
		/// </summary>
		public RenverelParameter Add(string parameterName, RenverelType type, RenverelType subtype, string sourceColumn)
		{
			return Add(new RenverelParameter(parameterName, type, subtype, sourceColumn));
		}

		/// <summary>
		/// Adds a new element to the collection.
		/// </summary>
		public RenverelParameter Add(string parameterName, DbType dbType, int size, string sourceColumn)
		{
			return Add(new RenverelParameter(parameterName, dbType, size, sourceColumn));
		}
		
		/// <summary>
		/// Adds a new element to the collection.
		/// </summary>
		public RenverelParameter Add(string parameterName, RenverelType type, int size, string sourceColumn)
		{
			return Add(new RenverelParameter(parameterName, type, size, sourceColumn));
		}

		/// <summary>
		/// Adds a new element to the collection.
		/// </summary>
		public RenverelParameter Add(string parameterName, RenverelType type, RenverelType subtype, int size, string sourceColumn)
		{
			return Add(new RenverelParameter(parameterName, type, subtype, size, sourceColumn));
		}

		/// <summary>
		/// Adds a new element to the collection.
		/// </summary>
		public RenverelParameter Add(string	parameterName, 
			RenverelType			renverelType, 
			RenverelType			renverelSubType, 
			int				size, 
			ParameterDirection direction, 
			bool			isNullable,
			byte			precision, 
			byte			scale, 
			string			sourceColumn, 
			DataRowVersion   sourceVersion, 
			object			value )
		{
			return (Add(new RenverelParameter (parameterName, 
				renverelType, 
				renverelSubType,  
				size, 
				direction, 
				isNullable,
				precision, 
				scale, 
				sourceColumn, 
				sourceVersion, 
				value)));
		}


		/// <summary>
		/// Adds a new element to the collection.
		/// </summary>
		public RenverelParameter Add(string	parameterName, 
			RenverelType			renverelType, 
			RenverelType			renverelSubType, 
			int				size, 
			ParameterDirection direction, 
			bool			isNullable,
			byte			precision, 
			byte			scale, 
			int				maxPrecision,
			string			sourceColumn, 
			DataRowVersion   sourceVersion, 
			object			value )
		{
			return (Add(new RenverelParameter (
				parameterName, 
				renverelType, 
				renverelSubType,  
				size, 
				direction, 
				isNullable,
				precision, 
				scale,
				maxPrecision,
				sourceColumn, 
				sourceVersion, 
				value)));
		}


		#endregion IndexOf

		#region overrides

		/// <summary>
		/// Returns 0 for names that differ only in case, kana type or character width under the
		/// current culture, so lookup results can vary with the thread's culture.
		/// </summary>
		private int compare(string s1, string s2)
		{
			return System.Globalization.CultureInfo.CurrentCulture.CompareInfo.Compare
				(s1, s2, System.Globalization.CompareOptions.IgnoreCase
					| System.Globalization.CompareOptions.IgnoreKanaType
					| System.Globalization.CompareOptions.IgnoreWidth);
		}
		#endregion overrides
	}
	#endregion Remove
}
