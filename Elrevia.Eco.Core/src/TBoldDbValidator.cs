/*
 * Defines an abstract base for database validation checks: a subclass implements validate, and
 * Execute wraps that call with logging. Each instance holds the database, the system persistence
 * mapper and a string collection of remedies, all set up at construction. Execute treats any entry
 * in that collection as an inconsistency, writes each one to the validation log under an indented
 * trace, and returns true only when none were recorded. An exception thrown from validate is
 * logged and becomes a false result instead of propagating. The remaining members forward to
 * TObjectHelper for class-reference and object operations.
 */
namespace Elrevia.Eco.Internal
{
    using Elrevia.Delphi;
    using Elrevia.Eco.Internal.Units;
    using Elrevia.Eco.Logging;
    using Elrevia.Eco.Persistence.Connection;
    using System;
    using System.Collections.Specialized;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Reflection;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    [TUnitName("Elrevia.Eco.Internal.BoldDbValidator")]
    public abstract partial class TBoldDbValidator
    {
        /// <summary>
        /// Mapper passed to the constructor; Execute skips validation entirely when it is null.
        /// </summary>
        private TBoldSystemPersistenceMapper systemMapper;
        /// <summary>
        /// Created once in the constructor and never cleared by this class, so entries added by
        /// validate stay across repeated Execute calls and count against every later result.
        /// </summary>
        private StringCollection remedies;
        private IDatabase database;

        /// <summary>
        /// Subclass hook run by Execute; it reports problems by adding entries to Remedy rather
        /// than by returning a value.
        /// </summary>
        public abstract void validate();
        private TBoldSystemPersistenceMapper GetSystemMapper()
        {
            return this.systemMapper;
        }

        protected TBoldSystemPersistenceMapper SystemSQLMapper
        {
            get
            {
                return this.GetSystemMapper();
            }
        }

        protected IDatabase DataBase
        {
            get
            {
                return this.database;
            }
        }

        /// <summary>
        /// Arguments are stored as given without null checks; a null Mapper is only noticed later,
        /// when Execute runs.
        /// </summary>
        public TBoldDbValidator(IDatabase Database, TBoldSystemPersistenceMapper Mapper)
        {
            this.database = Database;
            this.systemMapper = Mapper;
            this.remedies = new StringCollection();
        }

        /// <summary>
        /// Returns true only when the mapper is present, validate completes without throwing and
        /// Remedy is empty afterwards; every path ends by logging the separator.
        /// </summary>
        public bool Execute()
        {
            BoldDbValidator.ValidationLog(Elrevia.Delphi.Units.System.__n1ed976cf218efd4876055e6d(typeof(BoldPMConsts), "Elrevia.Eco.Internal.BoldPMConsts:sLogDatabaseValidation"));
            int endIndex, index;
            var result = false;
            // Without a mapper, validate is not called, the else branch logs the reason and result
            // stays false.
            if (this.SystemSQLMapper != null)
            {
                try
                {
                    this.validate();
                    if (this.Remedy.Count != 0)
                    {
                        BoldDbValidator.ValidationLog(Elrevia.Delphi.Units.System.__n1ed976cf218efd4876055e6d(typeof(BoldPMConsts), "Elrevia.Eco.Internal.BoldPMConsts:sLogInconsistenciesFound"));
                        Trace.Indent();
                        var first = 0;
                        // The loop below covers indices 0 up to but excluding Count: with 3
                        // remedies endIndex starts at 2 and is raised to 3, so indices 0, 1 and 2
                        // are logged before index reaches 3 and the loop stops.
                        endIndex = this.Remedy.Count - 1;
                        index = first;
                        if (endIndex >= index)
                        {
                            endIndex++;
                            do
                            {
                                BoldDbValidator.ValidationLog(this.Remedy[index]);
                                index += 1;
                            } while (index != endIndex);
                        }

                        // Pairs with the Indent above so that later trace output returns to the
                        // previous indentation level.
                        Trace.Unindent();
                    }

                    result = this.Remedy.Count == 0;
                }
                catch (Exception ex)
                {
                    // CurrentException holds the exception only while the message is built and
                    // logged, then is reset to null; the exception is not rethrown, so result
                    // remains false.
                    Elrevia.Delphi.Units.System.CurrentException = ex;
                    Exception e = ex;
                    string format = Elrevia.Delphi.Units.System.__n1ed976cf218efd4876055e6d(typeof(BoldPMConsts), "Elrevia.Eco.Internal.BoldPMConsts:sLogValidationFailed");
                    var args = new object[1];
                    args[0] = e.Message;
                    BoldDbValidator.ValidationLog(BoldUtils.Format(format, args));
                    Elrevia.Delphi.Units.System.CurrentException = null;
                }
            }
            else
                BoldDbValidator.ValidationLog(Elrevia.Delphi.Units.System.__n1ed976cf218efd4876055e6d(typeof(BoldPMConsts), "Elrevia.Eco.Internal.BoldPMConsts:sLogCannotPerformWithoutPHandle"));
            BoldDbValidator.ValidationLog(Elrevia.Eco.Logging.EcoTraceCategories.Separator);
            return result;
        }

        /// <summary>
        /// Hidden from designer property browsing; callers read it after Execute to see the
        /// recorded inconsistencies.
        /// </summary>
        [Browsable(false)]
        public StringCollection Remedy
        {
            get
            {
                return this.remedies;
            }
        }

        public void Free()
        {
            TObjectHelper.Free((object)this);
        }

        /// <summary>
        /// Class-reference type used as the Self parameter of the static methods below; each of
        /// those methods casts Self to ClassReference and forwards to TObjectHelper.
        /// </summary>
        public class DbValidatorFactory : ClassReference {}

        [return: TAliasType(typeof(ClassReference))]
        public ClassReference ClassType()
        {
            return TObjectHelper.ClassType((object)this);
        }

        [TMethod(4u)]
        public static string ClassName(DbValidatorFactory Self)
        {
            return TObjectHelper.ClassName((ClassReference)Self);
        }

        [TMethod(4u)]
        public static bool ClassNameIs(DbValidatorFactory Self, [In]string Name)
        {
            return TObjectHelper.ClassNameIs((ClassReference)Self, Name);
        }

        [TMethod(4u)]
        [return: TAliasType(typeof(ClassReference))]
        public static ClassReference ClassParent(DbValidatorFactory Self)
        {
            return TObjectHelper.ClassParent((ClassReference)Self);
        }

        [TMethod(4u)]
        public static Type ClassInfo(DbValidatorFactory Self)
        {
            return TObjectHelper.ClassInfo((ClassReference)Self);
        }

        [TMethod(4u)]
        public static bool InheritsFrom(DbValidatorFactory Self, ClassReference AClass)
        {
            return TObjectHelper.InheritsFrom((ClassReference)Self, AClass);
        }

        [TMethod(4u)]
        public static MemberInfo MethodAddress(DbValidatorFactory Self, [In]string AName)
        {
            return TObjectHelper.MethodAddress((ClassReference)Self, AName);
        }

        [TMethod(4u)]
        public static string MethodName(DbValidatorFactory Self, MemberInfo ACode)
        {
            return TObjectHelper.MethodName((ClassReference)Self, ACode);
        }

        public object FieldAddress([In]string AName)
        {
            return TObjectHelper.FieldAddress((object)this, AName);
        }

        public void Dispatch(ref object Message)
        {
            TObjectHelper.Dispatch((object)this, ref Message);
        }

        /// <summary>
        /// Forces the static constructor of BoldDbValidator, whose ValidationLog Execute calls, to
        /// run before this type's members are first used.
        /// </summary>
        static TBoldDbValidator()
        {
            RuntimeHelpers.RunClassConstructor(typeof(BoldDbValidator).TypeHandle);
        }
    }
}
