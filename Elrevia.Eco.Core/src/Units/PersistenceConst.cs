/*
 * Defines resource keys for persistence messages as string constants marked with
 * TResourceKeyString. Each value is a fixed class-qualified prefix, a colon and the constant's own
 * name, so a key can be traced back to its constant by its text alone.
 */
namespace Elrevia.Eco.Internal.Units
{
  using System;
  using Elrevia.Delphi;
  #region Type Declarations
  public sealed class PersistenceConst
  {
    /// <summary>
    /// Because these are const fields, the compiler copies each value into every referencing
    /// assembly. Changing a key therefore means recompiling those callers, and renaming a field
    /// leaves its key string unchanged unless the literal is edited too.
    /// </summary>
    [TResourceKeyString()] public const String sImpossibleWithoutModel = "Elrevia.Eco.Internal.PersistenceConst:sImpossibleWithoutModel";
    [TResourceKeyString()] public const String sGenerateDatabaseSchema = "Elrevia.Eco.Internal.PersistenceConst:sGenerateDatabaseSchema";
    [TResourceKeyString()] public const String sSchemaGenerationAborted = "Elrevia.Eco.Internal.PersistenceConst:sSchemaGenerationAborted";
    [TResourceKeyString()] public const String sSQLConfigEmpty = "Elrevia.Eco.Internal.PersistenceConst:sSQLConfigEmpty";

    [TResourceKeyString()] public const String sCreateSchema = "Elrevia.Eco.Internal.PersistenceConst:sCreateSchema";
    [TResourceKeyString()] public const String sUnknownParameterMode = "Elrevia.Eco.Internal.PersistenceConst:sUnknownParameterMode";
    [TResourceKeyString()] public const String sSQLError = "Elrevia.Eco.Internal.PersistenceConst:sSQLError";
    [TResourceKeyString()] public const String sNeverCallFirst = "Elrevia.Eco.Internal.PersistenceConst:sNeverCallFirst";
    [TResourceKeyString()] public const String sCannotReuseParameters = "Elrevia.Eco.Internal.PersistenceConst:sCannotReuseParameters";
    [TResourceKeyString()] public const String sNoConnectionStringSet = "Elrevia.Eco.Internal.PersistenceConst:sNoConnectionStringSet";
    [TResourceKeyString()] public const String sNoConnectionSet = "Elrevia.Eco.Internal.PersistenceConst:sNoConnectionSet";
    [TResourceKeyString()] public const String sCannotChangeWhileAdapterActive = "Elrevia.Eco.Internal.PersistenceConst:sCannotChangeWhileAdapterActive";
    [TResourceKeyString()] public const String sConnectionNotOpen = "Elrevia.Eco.Internal.PersistenceConst:sConnectionNotOpen";
    /// <summary>
    /// The two evolution keys differ only in the suffix after the underscore. Keep each literal in
    /// step with its field name so the prefix-plus-name pattern holds.
    /// </summary>
    [TResourceKeyString()] public const String sCannotEvolve_NoOldMapping = "Elrevia.Eco.Internal.PersistenceConst:sCannotEvolve_NoOldMapping";
    [TResourceKeyString()] public const String sCannotEvolve_NeNewMapping = "Elrevia.Eco.Internal.PersistenceConst:sCannotEvolve_NeNewMapping";
    #region System Types with possible references to system scope
    static PersistenceConst() //Initialization part of unit
    {
      Initialize();
    }
    #endregion System Types with possible references to system scope
    public static void Initialize()
    {
    }
  }
  #endregion Type Declarations
}
