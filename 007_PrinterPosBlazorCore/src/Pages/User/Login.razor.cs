/*
 * Code-behind for the login page, which receives its login view model and navigation service as
 * required init-only properties.
 */
using PrinterPosBlazor.Model.Services;
using PrinterPosBlazor.ViewModels;

namespace PrinterPosBlazorCore.Pages.User;

public partial class Login
{
    public required LoginViewModel ViewModel { get; init; }
    public required INavigationService NavigationService { get; init; }
}
