/*
 * Stand-in for the package Microsoft.AspNetCore.Components.WebView.WindowsForms, which the package
 * source does not serve: a plain WinForms control with the members the tray window sets (host
 * page, services, root components). It hosts no browser and renders nothing; the settings pages
 * themselves run in tests under a test renderer.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.WebView.WindowsForms;

namespace Microsoft.AspNetCore.Components.WebView.WindowsForms
{
    public class BlazorWebView : System.Windows.Forms.Control
    {
        public string HostPage { get; set; }

        public IServiceProvider Services { get; set; }

        public RootComponentsCollection RootComponents { get; } = new();
    }

    /// <summary>A component type and the host page selector it is mounted on.</summary>
    public record RootComponent(string Selector, Type ComponentType);

    public class RootComponentsCollection : List<RootComponent>
    {
        public void Add<TComponent>(string selector) where TComponent : IComponent =>
            Add(new RootComponent(selector, typeof(TComponent)));
    }
}

namespace Microsoft.Extensions.DependencyInjection
{
    public static class BlazorWebViewServiceCollectionExtensions
    {
        /// <summary>The Windows Forms services of the web view; the stand-in has none to add.</summary>
        public static IServiceCollection AddWindowsFormsBlazorWebView(this IServiceCollection services) => services;
    }
}
