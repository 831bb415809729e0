using PrinterPosBlazor.Model.Globalization;
using PrinterPosBlazor.ViewModels;
using PrinterPosBlazorCore.TemplateComponents;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using PrinterPosBlazor.Model.Services;

namespace PrinterPosBlazorCore.Pages.User
{
    /// <summary>
    /// A page the represents the login form.
    /// </summary>
    [Route("/user/login")]
    public partial class Login : LoginBase
    {
        /// <summary>
        /// Injected like LoginBase's members, so the markup and the base read the same instances.
        /// </summary>
        [Inject]
        public required new LoginViewModel ViewModel { get; init; }

        [Inject]
        public required new INavigationService NavigationService { get; init; }
    }
}
