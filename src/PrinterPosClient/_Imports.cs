/*
 * Gathers namespace imports for the component code; the _Imports class only carries them and its
 * empty Execute does nothing at run time.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Routing;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.AspNetCore.Components.Web.Virtualization;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.JSInterop;
using System.ComponentModel.DataAnnotations;
using System.Net.Http.Json;

namespace PrinterPosClient
{
    public class _Imports
    {
        protected void Execute()
        {      
        }
    }
}
