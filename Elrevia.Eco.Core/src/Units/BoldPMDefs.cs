/*
 * Collects names and type codes for the internal database tables: table and column names, the
 * '<Prefix>' placeholder that several table names start with, and DbType aliases with ft-prefixed
 * names. The static readonly strings are assigned in the static constructor before
 * Elrevia.Delphi.Units.System is initialized and before InitializePMDefs runs. Code in either of
 * those can therefore read them already set.
 */
using System;
using System.Data.Common;
using System.Runtime.CompilerServices;

namespace Elrevia.Eco.Internal.Units
{
    using Elrevia.Delphi;
    using Elrevia.Delphi.Data;
    using Elrevia.Delphi.Interop;
    using System.Data;
    using Elrevia.Eco.Persistence.Connection;

    public sealed class BoldPMDefs
    {

        public const string TYPECOLUMN_NAME = "BOLD_TYPE";
        /// <summary>
        /// Declaring this as sbyte lets -1 fit. As a const, it is inlined into every caller.
        /// </summary>
        public const sbyte NO_CLASS = -1;

        /// <summary> 
        ///        Tagged value on root class in the model that decides what
        ///        prefix that is used in all the internal Bold tables in the database. 
        /// </summary>
        public const string TABLEPREFIXTAG = "<Prefix>";
        public const string TABLEPREFIXTAG_UPPERCASE = "<PREFIX>";
        /// <summary>
        /// '&lt;Prefix&gt;' and '&lt;PREFIX&gt;' are both 8 characters long, which is this value,
        /// so it must be changed together with the tag text.
        /// </summary>
        public const byte TABLEPREFIXTAG_Length = 8; // Length of the prefix tag
        /// <summary>
        /// These are static readonly rather than const, so they are read at run time from this
        /// assembly and a changed value reaches callers without rebuilding them. The first read of
        /// any of them runs the static constructor.
        /// </summary>
        public static readonly string DEFAULTTABLEPREFIX;
        public static readonly string TABLETABLE_NAME;
        public static readonly string TIMESTAMPTABLE_NAME;
        public static readonly string CLOCKLOGTABLE_NAME;
        public static readonly string LASTCLOCKTABLE_NAME;
        public static readonly string CLASSNAMECOLUMN_NAME;
        public static readonly string TABLENAMECOLUMN_NAME;
        public static readonly string TIMESTAMPCOLUMN_NAME;
        public static readonly string TIMESTAMPSTARTCOLUMNNAME;
        public static readonly string TIMESTAMPSTOPCOLUMNNAME;
        public static readonly string LASTTIMESTAMPCOLUMN_NAME;
        public static readonly string THISTIMESTAMPCOLUMN_NAME;
        public static readonly string LASTCLOCKCOLUMN_NAME;
        public static readonly string THISCLOCKCOLUMN_NAME;

        public const DbType ftBlob = DbType.Binary;
        public const DbType ftInteger = DbType.Int32;
        public const DbType ftSmallInt = DbType.Int16;
        public const DbType ftFloat = DbType.Double;
        /// <summary>
        /// ftDate and ftDateTime both map to DbType.DateTime, so the two compare equal and cannot
        /// be told apart by value.
        /// </summary>
        public const DbType ftDate = DbType.DateTime;
        public const DbType ftTime = DbType.Time;
        public const DbType ftDateTime = DbType.DateTime;
        public const DbType ftBoolean = DbType.Boolean;
        public const DbType ftString = DbType.String;

        static BoldPMDefs()
        {
            // Global variable initializers.
            DEFAULTTABLEPREFIX = "Bold";
            // These table names start with the exact text of TABLEPREFIXTAG. If that tag were
            // replaced by DEFAULTTABLEPREFIX, '<Prefix>_TABLES' would read 'Bold_TABLES'.
            TABLETABLE_NAME = "<Prefix>_TABLES";
            TIMESTAMPTABLE_NAME = "<Prefix>_TIMESTAMP";
            CLOCKLOGTABLE_NAME = "<Prefix>_CLOCKLOG";
            LASTCLOCKTABLE_NAME = "<Prefix>_LASTCLOCK";
            CLASSNAMECOLUMN_NAME = "CLASSNAME";
            TABLENAMECOLUMN_NAME = "TABLENAME";
            TIMESTAMPCOLUMN_NAME = "ECO_TIMESTAMP";
            TIMESTAMPSTARTCOLUMNNAME = "TIMESTAMPSTART";
            TIMESTAMPSTOPCOLUMNNAME = "TIMESTAMPSTOP";
            LASTTIMESTAMPCOLUMN_NAME = "LASTTIMESTAMP";
            THISTIMESTAMPCOLUMN_NAME = "THISTIMESTAMP";
            LASTCLOCKCOLUMN_NAME = "LASTCLOCKTIME";
            THISCLOCKCOLUMN_NAME = "THISCLOCKTIME";
            RuntimeHelpers.RunClassConstructor(typeof(Elrevia.Delphi.Units.System).TypeHandle);
            InitializePMDefs();
        }

        public static void InitializePMDefs()
        {
        }
    }
}
