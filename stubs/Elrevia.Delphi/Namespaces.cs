// Stands in for the Elrevia.Delphi language runtime library: namespaces of the runtime that the
// core's files import without using a type from them. A namespace exists only where a type is
// declared, so each holds one internal marker class.
namespace Elrevia.Delphi.Exceptions { internal static class NamespaceMarker { } }
namespace Elrevia.Delphi.Classes { internal static class NamespaceMarker { } }
namespace Elrevia.Delphi.System { internal static class NamespaceMarker { } }
namespace Elrevia.Delphi.Interop { internal static class NamespaceMarker { } }
namespace Elrevia.Delphi.SysUtils { internal static class NamespaceMarker { } }
namespace Elrevia.Delphi.Sysutils { internal static class NamespaceMarker { } }
namespace Elrevia.Delphi.Windows { internal static class NamespaceMarker { } }
namespace Elrevia.Delphi.Winapi { internal static class NamespaceMarker { } }
namespace Elrevia.Delphi.Variants { internal static class NamespaceMarker { } }
namespace Elrevia.Delphi.Utils { internal static class NamespaceMarker { } }
namespace Elrevia.Delphi.Rtl { internal static class NamespaceMarker { } }
namespace Elrevia.Delphi.Math { internal static class NamespaceMarker { } }
namespace Elrevia.Delphi.IO { internal static class NamespaceMarker { } }
namespace Elrevia.Delphi.ActiveX { internal static class NamespaceMarker { } }
namespace Elrevia.Delphi.Old { internal static class NamespaceMarker { } }
namespace Elrevia.Delphi.Data { internal static class NamespaceMarker { } }
