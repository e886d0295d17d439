using System.Collections;
using System.Collections.Specialized;

namespace Elrevia.Eco.Persistence.ORMapping
{
	/// <summary>
	/// Contains lists of class names and feature names that are formerly
	/// known by our objects. This is needed to make Eco-ORMapping work
	/// if classes are renamed in the model.
	/// </summary>
    public sealed class FormerNamesHandler
    {
		// Key: Class name. Value: StringCollection with former class names
        private Hashtable classNames = new Hashtable();
		// Key: Class name + "." + Feature name. Value: StringCollection with former feature names
        private Hashtable memberNames = new Hashtable();

		/// <summary>
		/// Helper method - Called internally when adding former class names.
		/// </summary>
		/// <param name="name1"></param>
		/// <param name="name2"></param>
        private void InternalAddFormerClassName(string name1, string name2)
        {
            StringCollection stringCollection;

            // A missing key yields null from the Hashtable, so the list is created on first use.
            stringCollection = (StringCollection)classNames[name1];
            if (stringCollection == null)
            {
                stringCollection = new StringCollection();
                classNames[name1] = stringCollection;
            }

            // Duplicates are not filtered; adding the same pair twice lists the name twice.
            stringCollection.Add(name2);
        }

		/// <summary>
		/// Adds a former class name
		/// </summary>
		/// <param name="className">the new class name</param>
		/// <param name="formerName">the former class name</param>
        public void AddFormerClassName(string className, string formerName)
        {
            // Stored both ways, so a lookup by the new or the old name finds the other. For
            // example, adding B as the former name of A records A to B and B to A.
            InternalAddFormerClassName(className, formerName);
            InternalAddFormerClassName(formerName, className);
        }

		/// <summary>
		/// Helper method - Called internally when adding feature names
		/// </summary>
		/// <param name="className"></param>
		/// <param name="memberName1"></param>
		/// <param name="memberName2"></param>
        private void InternalAddFormerMemberName(string className, string memberName1, string memberName2)
        {
            StringCollection stringCollection;

            // The key joins class and member with a dot, for example "Order.Total".
            stringCollection = (StringCollection)memberNames[className + "." + memberName1];
            if (stringCollection == null)
            {
                stringCollection = new StringCollection();
                memberNames[className + "." + memberName1] = stringCollection;
            }

            stringCollection.Add(memberName2);
        }

		/// <summary>
		/// Adds a former feature name
		/// </summary>
		/// <param name="className">the class</param>
		/// <param name="memberName">the new feature name</param>
		/// <param name="formerName">the former feature name</param>
        public void AddFormerMemberName(string className, string memberName, string formerName)
        {
            InternalAddFormerMemberName(className, memberName, formerName);
            // Recorded in both directions, as for class names; both directions use the same class
            // name.
            InternalAddFormerMemberName(className, formerName, memberName);
        }

		/// <summary>
		/// Returns a StringCollection with former class names
		/// </summary>
		/// <param name="className">the class</param>
		/// <returns>the names</returns>
		public StringCollection FormerClassNames(string className)
        {
            // Returns null when no former name was recorded, not an empty collection.
            return (StringCollection)classNames[className];
        }

		/// <summary>
		/// Returns a StringCollection with former feature names.
		/// </summary>
		/// <param name="className">the class</param>
		/// <param name="memberName">the feature</param>
		/// <returns></returns>
        public StringCollection FormerMemberNames(string className, string memberName)
        {
            // Returns null when nothing was recorded for this class and member pair.
            return (StringCollection)memberNames[className + "." + memberName];
        }
    }
}
