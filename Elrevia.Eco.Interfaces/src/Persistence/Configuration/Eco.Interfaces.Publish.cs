namespace Elrevia.Eco.Persistence.Configuration
{
    using System;
    using System.ComponentModel;
    using System.ComponentModel.Design.Serialization;
    using System.Reflection;

    /// <summary>
    /// Lets designer code generation emit a call to the parameterless constructor for a
    /// PersistenceMapperDefinition. Other conversions go to the expandable base converter.
    /// </summary>
    public sealed class PMapperDefinitionConverter : ExpandableObjectConverter
    {
        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            if (destinationType == typeof(InstanceDescriptor))
                return true;

            return base.CanConvertTo(context, destinationType);
        }

        public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
        {
            if ((destinationType == typeof(InstanceDescriptor)) && (value != null))
            {
                ConstructorInfo constructor = typeof(PersistenceMapperDefinition).GetConstructor(Type.EmptyTypes);
                // Passing false for isComplete makes the code serializer follow the constructor
                // call with assignments for each property. Name and Mapper are restored that way
                // and not through constructor arguments.
                return new InstanceDescriptor(constructor, null, false);
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }
    }

    /// <summary>
    /// The type converter gives the Properties window an expandable node. It also lets designer
    /// serialization produce a constructor call.
    /// </summary>
    [TypeConverter(typeof(PMapperDefinitionConverter))]
    public sealed class PersistenceMapperDefinition
    {
        private string name;
        private Type m_Mapper;
        private PersistenceMapperDefinitionCollection owner;

        [LocalizableDescription("sPropertyName")]
        [LocalizableCategory("sCategoryPersistenceTuning")]
        public string Name
        {
            get { return name; }
            // Once the definition belongs to a collection, a new name that another entry already
            // uses is silently ignored and the old name stays. With no owner, any value is
            // accepted.
            set
            {
                if (name != value)
                {
                    if ((owner == null) || (!owner.NameExists(value)))
                        name = value;
                }
            }
        }

        [LocalizableCategory("sCategoryPersistenceTuning")]
        [LocalizableDescription("sPropertyMapper")]
        [TypeConverter("Elrevia.Eco.Persistence.Design.PersistenceMapperTypeConverter, Elrevia.Eco.Handles.Design")]
        public Type Mapper
        {
            get { return m_Mapper; }
            set { m_Mapper = value; }
        }

        /// <summary>
        /// Set only by the collection on insert, so the uniqueness check in Name applies only to
        /// definitions that are members.
        /// </summary>
        internal PersistenceMapperDefinitionCollection Owner { set { owner = value; } }

        public override string ToString()
        {
            if (Mapper != null)
                return Name + " -> " + Mapper.FullName;
            else
                return Name + " -> <No Mapper>";
        }
    }
}

namespace Elrevia.Eco.Persistence.Configuration
{
    using System;
    using System.Collections;
    using System.ComponentModel;
    using System.ComponentModel.Design.Serialization;
    using System.Reflection;

    [Serializable]
    public sealed class PersistenceMapperDefinitionCollection : CollectionBase
    {
        public PersistenceMapperDefinitionCollection()
            : base()
        { }

        /// <summary>
        /// Runs after the item is already in the list, so NameExists in the Name setter sees the
        /// item itself. The owner link is set first so the default name below goes through the
        /// uniqueness check.
        /// </summary>
        protected override void OnInsertComplete(int index, object value)
        {
            base.OnInsertComplete(index, value);
            PersistenceMapperDefinition def = (PersistenceMapperDefinition)value;
            def.Owner = this;
            // If another entry already has the default name, that assignment is ignored and the
            // name stays null or empty.
            if ((def.Name == null) || (def.Name.Length == 0))
            {
                def.Name = "TypeName or MemberName";
            }
        }

        public PersistenceMapperDefinition this[int index] { get { return (PersistenceMapperDefinition)List[index]; } }

        /// <summary>
        /// A definition whose name is already present is dropped without error and is not inserted.
        /// </summary>
        public void Add(PersistenceMapperDefinition def)
        {
            if (!NameExists(def.Name))
                List.Add(def);
        }

        public void AddRange(PersistenceMapperDefinition[] defs)
        {
            foreach (PersistenceMapperDefinition def in defs)
                Add(def);
        }

        /// <summary>
        /// Linear scan with ordinal string equality, so names are case-sensitive. Null matches only
        /// an entry whose name is null. Returns the first match, or null if none.
        /// </summary>
        public PersistenceMapperDefinition FindByName(string name)
        {
            for (int i = 0; i < Count; i++)
            {
                if (this[i].Name == name) return this[i];
            }
            return null;
        }

        public bool NameExists(string name)
        {
            return (FindByName(name) != null);
        }

        /// <summary>
        /// Replaces the contents with new definitions rather than sharing the source objects. Name
        /// is set before Add while the new object has no owner, so the copy always takes it. Add
        /// then skips any name already copied.
        /// </summary>
        public void Assign(PersistenceMapperDefinitionCollection source)
        {
            this.Clear();
            for (int i = 0; i < source.Count; i++)
            {
                PersistenceMapperDefinition def = new PersistenceMapperDefinition();
                def.Mapper = source[i].Mapper;
                def.Name = source[i].Name;
                this.Add(def);
            }
        }
    }
}

namespace Elrevia.Eco.Persistence.Configuration
{
    using System;
    using System.ComponentModel;
    using System.ComponentModel.Design.Serialization;
    using System.Reflection;

    /// <summary>
    /// Same designer code-generation support as the persistence mapper converter, but for
    /// KeyMapperDefinition.
    /// </summary>
    public sealed class KeyMapperDefinitionConverter : ExpandableObjectConverter
    {
        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            if (destinationType == typeof(InstanceDescriptor))
                return true;

            return base.CanConvertTo(context, destinationType);
        }

        public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
        {
            if ((destinationType == typeof(InstanceDescriptor)) && (value != null))
            {
                ConstructorInfo constructor = typeof(KeyMapperDefinition).GetConstructor(Type.EmptyTypes);
                // isComplete false makes the serializer assign Name and Mapper after the
                // parameterless constructor.
                return new InstanceDescriptor(constructor, null, false);
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }
    }

    [TypeConverter(typeof(KeyMapperDefinitionConverter))]
    public class KeyMapperDefinition
    {
        private string name;
        private Type m_Mapper;
        private KeyMapperDefinitionCollection owner;

        [LocalizableDescription("sPropertyName")]
        [LocalizableCategory("sCategoryPersistenceTuning")]
        public string Name
        {
            get { return name; }
            set
            {
                // A rename to a name held by another entry in the owning collection is ignored
                // without error.
                if (name != value)
                {
                    if ((owner == null) || (!owner.NameExists(value)))
                        name = value;
                }
            }
        }

        [TypeConverter("Elrevia.Eco.Persistence.Design.KeyMapperTypeConverter, Elrevia.Eco.Handles.Design")]
        [LocalizableCategory("sCategoryPersistenceTuning")]
        [LocalizableDescription("sPropertyKeyMapper")]
        public Type Mapper { get { return m_Mapper; } set { m_Mapper = value; } }

        internal KeyMapperDefinitionCollection Owner { set { owner = value; } }

        public override string ToString()
        {
            if (Mapper != null)
                return Name + " -> " + Mapper.FullName;
            else
                return Name + " -> <No Mapper>";
        }
    }

    public class IdMapperDefinition : KeyMapperDefinition
    {
    }
}

namespace Elrevia.Eco.Persistence.Configuration
{
    using System;
    using System.Collections;
    using System.ComponentModel;
    using System.ComponentModel.Design.Serialization;
    using System.Reflection;

    [Serializable]
    public sealed class KeyMapperDefinitionCollection : CollectionBase
    {
        public KeyMapperDefinitionCollection()
            : base()
        { }

        /// <summary>
        /// The owner is assigned before the default name so the name still has to be unique. If the
        /// default is taken, the name stays null or empty.
        /// </summary>
        protected override void OnInsertComplete(int index, object value)
        {
            base.OnInsertComplete(index, value);
            KeyMapperDefinition def = (KeyMapperDefinition)value;
            def.Owner = this;
            if ((def.Name == null) || (def.Name.Length == 0))
            {
                def.Name = "Id mapper name";
            }
        }

        public KeyMapperDefinition this[int index] { get { return (KeyMapperDefinition)List[index]; } }

        /// <summary>
        /// Duplicate names are skipped silently.
        /// </summary>
        public void Add(KeyMapperDefinition def)
        {
            if (!NameExists(def.Name))
                List.Add(def);
        }

        public void AddRange(KeyMapperDefinition[] defs)
        {
            foreach (KeyMapperDefinition def in defs)
                Add(def);
        }

        public KeyMapperDefinition FindByName(string name)
        {
            for (int i = 0; i < Count; i++)
            {
                if (this[i].Name == name) return this[i];
            }
            return null;
        }

        public bool NameExists(string name)
        {
            return (FindByName(name) != null);
        }

        /// <summary>
        /// Always creates plain KeyMapperDefinition instances, so a source entry of a derived type
        /// such as IdMapperDefinition is copied as the base type.
        /// </summary>
        public void Assign(KeyMapperDefinitionCollection source)
        {
            this.Clear();
            for (int i = 0; i < source.Count; i++)
            {
                KeyMapperDefinition def = new KeyMapperDefinition();
                def.Mapper = source[i].Mapper;
                def.Name = source[i].Name;
                this.Add(def);
            }
        }
    }
}

namespace Elrevia.Eco.Collections
{
    using System;
    using System.Collections;
    using System.Collections.Generic;

/// <summary>
/// Various collection base classes.
/// </summary>
    public abstract class CollectionBase : IList
    {
        /// <summary>
        /// Readonly, so the list instance is never replaced and SyncRoot stays stable for the
        /// object's lifetime.
        /// </summary>
        readonly ArrayList m_InternalList = new ArrayList();

        /// <summary>
        /// Not to be called outside of collections in Eco.
        /// </summary>
        int IList.Add(object value)
        {
            return InternalList.Add(value);
        }
        /// <summary>
        /// Not to be called outside of collections in Eco.
        /// </summary>
        void IList.Insert(int index, object value)
        {
            InternalList.Insert(index, value);
        }
        /// <summary>
        /// Not to be called outside of collections in Eco.
        /// </summary>
        object IList.this[int index] { get { return InternalList[index]; } set { InternalList[index] = value; } }
        /// <summary>
        /// Check if value exists in collection.
        /// </summary>
        public bool Contains(object value)
        {
            return InternalList.Contains(value);
        }
        /// <summary>
        /// Clear the collection.
        /// </summary>
        public void Clear()
        {
            InternalList.Clear();
        }
        /// <summary>
        /// Return position of value.
        /// </summary>
        public int IndexOf(object value)
        {
            return InternalList.IndexOf(value);
        }
        /// <summary>
        /// Not to be called outside of collections in Eco.
        /// </summary>
        public void Remove(object value)
        {
            InternalList.Remove(value);
        }
        /// <summary>
        /// Not to be called outside of collections in Eco.
        /// </summary>
        public void RemoveAt(int index)
        {
            InternalList.RemoveAt(index);
        }
        /// <summary>
        /// Not to be called outside of collections in Eco.
        /// </summary>
        public bool IsReadOnly { get { return InternalList.IsReadOnly; } }
        /// <summary>
        /// Not to be called outside of collections in Eco.
        /// </summary>
        public bool IsFixedSize { get { return InternalList.IsFixedSize; } }
        /// <summary>
        /// Not to be called outside of collections in Eco.
        /// </summary>
        public void CopyTo(Array array, int index)
        {
            InternalList.CopyTo(array, index);
        }
        /// <summary>
        /// Not to be called outside of collections in Eco.
        /// </summary>
        public int Count { get { return InternalList.Count; } }
        /// <summary>
        /// Not to be called outside of collections in Eco.
        /// </summary>
        public object SyncRoot { get { return InternalList.SyncRoot; } }
        /// <summary>
        /// Not to be called outside of collections in Eco.
        /// </summary>
        public bool IsSynchronized { get { return InternalList.IsSynchronized; } }
        /// <summary>
        /// Not to be called outside of collections in Eco.
        /// </summary>
        public IEnumerator GetEnumerator()
        {
            return InternalList.GetEnumerator();
        }

        /// <summary>
        /// Not to be called outside of collections in Eco.
        /// </summary>
        protected ArrayList InternalList
        {
            get
            {
                return m_InternalList;
            }
        }
    }
}

namespace Elrevia.Eco.Collections
{
    using System;
    using System.Collections;
    using System.Collections.Generic;

/// <summary>
/// A class to help building new Eco collection classes. Is used to help adding a HashTable
/// 'under' the collection class it self.
/// </summary>
public abstract class HashBase : ICollection
{

    /// <summary>
    /// Keyed by each element's GetHashKey(). Keys must be unique and non-null for InternalAdd.
    /// </summary>
    readonly Hashtable m_InternalList = new Hashtable();


    /// <summary>
    /// Check if the item exists in the collection.
    /// </summary>
    public bool Contains(IHashBaseElement value)
    {
        // Membership is by key, not by reference. Another element with an equal hash key also
        // counts as contained.
        return InternalList.Contains(value.GetHashKey());
    }

    /// <summary>
    /// Remove all items from the collection.
    /// </summary>
    public void Clear()
    {
        InternalList.Clear();
    }

    /// <summary>
    /// Remove an item from the collection.
    /// </summary>
    public void Remove(object value)
    {
        // Takes the key, not the element. Passing the element itself removes nothing unless it is
        // its own key.
        InternalList.Remove(value);
    }

    /// <summary>
    /// Not to be called outside of collections in Eco.
    /// </summary>
    public bool IsReadOnly { get { return InternalList.IsReadOnly; } }

    /// <summary>
    /// Not to be called outside of collections in Eco.
    /// </summary>
    public bool IsFixedSize { get { return InternalList.IsFixedSize; } }

    /// <summary>
    /// Not to be called outside of collections in Eco.
    /// </summary>
    public void CopyTo(Array array, int index)
    {
        // Hashtable.CopyTo writes DictionaryEntry pairs, unlike GetEnumerator, which yields only
        // the values.
        InternalList.CopyTo(array, index);
    }

    /// <summary>
    /// Not to be called outside of collections in Eco.
    /// </summary>
    public int Count { get { return InternalList.Count; } }

    /// <summary>
    /// Not to be called outside of collections in Eco.
    /// </summary>
    public object SyncRoot { get { return InternalList.SyncRoot; } }

    /// <summary>
    /// Not to be called outside of collections in Eco.
    /// </summary>
    public bool IsSynchronized { get { return InternalList.IsSynchronized; } }

    /// <summary>
    /// Not to be called outside of collections in Eco.
    /// </summary>
    public IEnumerator GetEnumerator()
    {
        // Enumerates stored elements, not DictionaryEntry pairs. Order follows the hashtable, not
        // insertion.
        return InternalList.Values.GetEnumerator();
    }

    /// <summary>
    /// Not to be called outside of collections in Eco.
    /// </summary>
    protected void InternalAdd(IHashBaseElement value)
    {
        // Hashtable.Add throws ArgumentException when the key is already present, so duplicates
        // are rejected rather than replaced.
        InternalList.Add(value.GetHashKey(), value);
    }
    /// <summary>
    /// Not to be called outside of collections in Eco.
    /// </summary>
    protected object GetByName(string Name)
    {
        // Returns null when no entry has this key.
        return InternalList[Name];
    }
    /// <summary>
    /// Not to be called outside of collections in Eco.
    /// </summary>
    protected Hashtable InternalList { get { return m_InternalList; } }


}
}
