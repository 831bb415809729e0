using PrinterPosBlazor.Model.Globalization;
using PrinterPosBlazor.ViewModels;
using PrinterPosBlazorCore.TemplateComponents;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Web;
using System.Net.Http.Json;
using PrinterPosBlazor.Model;
using System.Linq.Expressions;

namespace PrinterPosBlazorCore.Pages
{
    /// <summary>
    /// A page that displays the print history.
    /// </summary>
    [Route("/printhistory")]
    public partial class PrintHistory : PrintHistoryBase
    {
        /// <summary>
        /// The page's view model, injected like PrintHistoryBase's, so both hold the same instance.
        /// </summary>
        [Inject]
        public required new PrintHistoryViewModel ViewModel { get; init; }
    }
}
