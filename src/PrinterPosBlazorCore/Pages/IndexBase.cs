/*
 * Routes the start page: NavigateStart sends signed-in users to Print and others to User/Login,
 * while the first render subscribes to sign-in changes, refreshes the sign-in state and redirects
 * to Dashboard in view mode.
 */
using System;
using System.Threading.Tasks;

namespace PrinterPosBlazorCore.Pages;

public abstract class IndexBase : CoreComponentBase, IAsyncDisposable
{
    protected void NavigateStart()
    {
        if (AuthenticationService != null)
        {
            NavigationService?.NavigateTo(AuthenticationService.IsAuthenticated ? "Print" : "User/Login", false, false);
        }
    }

    protected override async ValueTask OnFirstRenderAsync()
    {
        await base.OnFirstRenderAsync();

        AuthenticationService.SigningStatusChanged += AuthenticationService_SigningStatusChanged;

        AuthenticationService.RefreshAuthenticationStateAsync();

        if (NavigationService.IsViewMode)
        {
            NavigationService.NavigateTo("Dashboard", false, false);
        }
    }

    /// <summary>
    /// Re-renders so any text that depends on IsAuthenticated updates.
    /// </summary>
    private void AuthenticationService_SigningStatusChanged(object sender, bool e)
    {
        StateHasChanged();
    }

    public ValueTask DisposeAsync()
    {
        if (AuthenticationService != null)
        {
            // Removes the handler added on first render.
            AuthenticationService.SigningStatusChanged -= AuthenticationService_SigningStatusChanged;
        }

        return ValueTask.CompletedTask;
    }
}
