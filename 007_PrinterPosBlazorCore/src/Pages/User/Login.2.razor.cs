using PrinterPosBlazor.Model.Globalization;
using PrinterPosBlazor.ViewModels;
using PrinterPosBlazorCore.TemplateComponents;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;

namespace PrinterPosBlazorCore.Pages.User
{
    /// <summary>
    /// A page the represents the login form.
    /// </summary>
    [Route("/user/login")]
    public partial class Login : LoginBase
    {
        
    }
}
