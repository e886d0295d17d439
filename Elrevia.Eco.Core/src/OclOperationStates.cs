namespace Elrevia.Eco.Internal
{
  using System.Runtime.InteropServices;
  using Elrevia.Eco.ObjectRepresentation;
  using Elrevia.Eco.Ocl.Support;

  // State the recursive helpers of some OCL operations pass along by ref.

  /// <summary>The result list allSuperTypes fills while it walks up the supertypes.</summary>
  [StructLayout(LayoutKind.Auto)]
  internal struct SuperTypeCollector
  {
    public IElementCollection List;
  }

  /// <summary>The result list allSubClasses fills while it walks down the subtypes.</summary>
  [StructLayout(LayoutKind.Auto)]
  internal struct SubTypeCollector
  {
    public IElementCollection List;
  }

  /// <summary>The parameters of the constraints operation while its constraints are collected.</summary>
  [StructLayout(LayoutKind.Auto)]
  internal struct ConstraintScanState
  {
    public IOclOperationParameters Params;
  }
}
