namespace Elrevia.Eco.Internal
{
  /// <summary>
  /// Result of matching an actual argument against a formal parameter; the order matters, callers
  /// test "&lt; DoesntConform".
  /// </summary>
  public enum ArgumentConformanceStatus
  {
    PerfectMatch,
    Conforms,
    DoesntConform
  }
}
