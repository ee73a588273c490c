// Stand-in for the DevExpress.Mvvm.UI namespaces (DevExpress MVVM library): the client names them in
// using directives but calls nothing from them, so each holds only this marker.
namespace DevExpress.Mvvm.UI
{
    internal static class NamespaceMarker { }
}

namespace DevExpress.Mvvm.UI.Interactivity
{
    internal static class NamespaceMarker { }
}

namespace DevExpress.Mvvm.UI.Native
{
    internal static class NamespaceMarker { }
}
