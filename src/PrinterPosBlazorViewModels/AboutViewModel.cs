/*
 * Gives the About page its title during view initialization, on top of the shared base view model.
 */
using Microsoft.Extensions.Logging;
using PrinterPosBlazor.Model;
using PrinterPosBlazor.Model.Globalization;
using PrinterPosBlazor.Model.Services;

namespace PrinterPosBlazor.ViewModels;

public class AboutViewModel : BaseViewModel
{
    public AboutViewModel(INavigationService navigationService, ILogger<AboutViewModel> loggingService)
    : base(navigationService, loggingService)
    {
    }

    protected override ValueTask InternalOnViewInitializedAsync()
    {
        PageTitle = "About";

        // Returning the base task keeps the base initialization in the call chain.
        return base.InternalOnViewInitializedAsync();
    }
}
