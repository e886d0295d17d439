/*
 * Provides six string constants as static readonly fields, among them the two persistence values
 * 'persistent' and 'transient'. They are filled in the static constructor before
 * Elrevia.Delphi.Units.System is initialized and before InitializeTaggedValues runs.
 */
using System.Runtime.CompilerServices;
namespace Elrevia.Eco.Internal.Units
{
    using Elrevia.Delphi;
    using Elrevia.Delphi.Interop;
    using Elrevia.Eco.Persistence.Connection;

    /// <summary>Encapsulates the BoldUMLTaggedValues unit of Elrevia.Eco.Core</summary>
    public sealed class BoldUMLTaggedValues
    {
        public static readonly string TAG_DOCUMENTATION;
        public static readonly string TAG_DERIVED;
        public static readonly string ENUM_TAG_PERSISTENCE;
        public static readonly string TAG_PERSISTENCE;
        public static readonly string TV_PERSISTENCE_PERSISTENT;
        public static readonly string TV_PERSISTENCE_TRANSIENT;

        static BoldUMLTaggedValues()
        {
            // Global variable initializers.
            TAG_DOCUMENTATION = "documentation";
            TAG_DERIVED = "derived";
            // 'PersistenceEnum' starts with a capital letter, while the other five values are all
            // lower case. A case-sensitive comparison must match that casing exactly.
            ENUM_TAG_PERSISTENCE = "PersistenceEnum";
            TAG_PERSISTENCE = "persistence";
            TV_PERSISTENCE_PERSISTENT = "persistent";
            TV_PERSISTENCE_TRANSIENT = "transient";
            RuntimeHelpers.RunClassConstructor(typeof(Elrevia.Delphi.Units.System).TypeHandle);
            InitializeTaggedValues();
        }

        public static void InitializeTaggedValues()
        {
        }
    }
}
