// Stand-in for the Xamarin.CommunityToolkit namespaces the app imports but uses nothing from: one empty marker type each so the usings resolve.
namespace Xamarin.CommunityToolkit.UI.Views
{
    internal static class NamespaceMarker
    {
    }
}

namespace Xamarin.CommunityToolkit.UI.Views.Options
{
    internal static class NamespaceMarker
    {
    }
}

namespace Xamarin.CommunityToolkit.Extensions
{
    internal static class NamespaceMarker
    {
    }
}
