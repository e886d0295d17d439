/*
 * Holds the resource-key strings of the database evolutor and two unit classes whose static
 * constructors start other units before their own use. Each key is a compile-time constant, so
 * callers embed the text itself. BoldDbEvolutor starts the System unit, then
 * BoldPSDescriptionsSQL, then BoldDbEvolutorScript, which asks for the same first two; the runtime
 * runs each type initializer at most once, so that second request does nothing more.
 */
namespace Elrevia.Eco.Internal.Units
{
  using System;

  /// <summary>
  /// Resource keys of the database evolutor and its script; each key is
  /// "Elrevia.Eco.Internal.DBEvolutorConst:" followed by the field name.
  /// </summary>
  public sealed class DBEvolutorConst
  {
    /// <summary>
    /// To add a key, copy this pattern: the same prefix with the new field's own name after the
    /// colon, and the same attribute.
    /// </summary>
    [Elrevia.Delphi.TResourceKeyStringAttribute]
    public const String sLogAddInstances = "Elrevia.Eco.Internal.DBEvolutorConst:sLogAddInstances";
    [Elrevia.Delphi.TResourceKeyStringAttribute]
    public const String sLogMoveData = "Elrevia.Eco.Internal.DBEvolutorConst:sLogMoveData";
    [Elrevia.Delphi.TResourceKeyStringAttribute]
    public const String sCannotCompareTypes = "Elrevia.Eco.Internal.DBEvolutorConst:sCannotCompareTypes";
    [Elrevia.Delphi.TResourceKeyStringAttribute]
    public const String sLogDeleteInstances = "Elrevia.Eco.Internal.DBEvolutorConst:sLogDeleteInstances";
    [Elrevia.Delphi.TResourceKeyStringAttribute]
    public const String sLogWarning_UnsafeDelete = "Elrevia.Eco.Internal.DBEvolutorConst:sLogWarning_UnsafeDelete";
    [Elrevia.Delphi.TResourceKeyStringAttribute]
    public const String sLogDropIndex = "Elrevia.Eco.Internal.DBEvolutorConst:sLogDropIndex";
    [Elrevia.Delphi.TResourceKeyStringAttribute]
    public const String sLogAddTable = "Elrevia.Eco.Internal.DBEvolutorConst:sLogAddTable";
    [Elrevia.Delphi.TResourceKeyStringAttribute]
    public const String sLogAddColumn = "Elrevia.Eco.Internal.DBEvolutorConst:sLogAddColumn";
    [Elrevia.Delphi.TResourceKeyStringAttribute]
    public const String sLogDropColumn = "Elrevia.Eco.Internal.DBEvolutorConst:sLogDropColumn";
    [Elrevia.Delphi.TResourceKeyStringAttribute]
    public const String sLogDropTable = "Elrevia.Eco.Internal.DBEvolutorConst:sLogDropTable";
  }

  /// <summary>
  /// Unit class of the evolutor script; its classes run this constructor before use.
  /// </summary>
  public sealed class BoldDbEvolutorScript
  {
    /// <summary>
    /// The runtime runs this before the class is first used, so both units below are set up first.
    /// </summary>
    static BoldDbEvolutorScript()
    {
      System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Elrevia.Delphi.Units.System).TypeHandle);
      System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(BoldPSDescriptionsSQL).TypeHandle);
    }
  }

  /// <summary>
  /// Unit class of the database evolutor; TBoldDataBaseEvolutor runs this constructor before use.
  /// </summary>
  public sealed class BoldDbEvolutor
  {
    static BoldDbEvolutor()
    {
      System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Elrevia.Delphi.Units.System).TypeHandle);
      System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(BoldPSDescriptionsSQL).TypeHandle);
      // Comes last, after the units the script's own constructor also needs have already run.
      System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(BoldDbEvolutorScript).TypeHandle);
    }
  }
}
