/*
 * Exposes an injected authentication service's sign-in state to derived page view models. The
 * handler subscribed at view initialization and removed at managed disposal re-announces
 * IsAuthenticated on any service property change.
 */
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using Microsoft.Extensions.Logging;
using PrinterPosBlazor.Model;
using PrinterPosBlazor.Model.Globalization;
using PrinterPosBlazor.Model.Services;

namespace PrinterPosBlazor.ViewModels;

public abstract class AuthenticatedBaseViewModel : BaseViewModel
{
    private IAuthenticationService authenticationService;
    [Display(ResourceType = typeof(Labels), Name = nameof(Labels.Signin))]
    public bool IsAuthenticated => AuthenticationService.IsAuthenticated;
    protected IAuthenticationService AuthenticationService => authenticationService;

    public AuthenticatedBaseViewModel(INavigationService navigationService, ILogger loggingService, IAuthenticationService authenticationService)
        : base(navigationService, loggingService)
    {
        this.authenticationService = authenticationService;
    }

    /// <summary>
    /// Fires for every service property change, not only sign-in; overrides must call this to keep
    /// the notification.
    /// </summary>
    protected virtual void AuthenticationService_PropertyChanged(object? sender, PropertyChangedEventArgs e)
    {
        OnPropertyChanged(nameof(IsAuthenticated));
    }

    protected override void InternalDisposeManaged()
    {
        AuthenticationService.PropertyChanged -= AuthenticationService_PropertyChanged;
    }

    protected override async ValueTask InternalOnViewInitializedAsync()
    {
        await base.InternalOnViewInitializedAsync();

        // Removing before adding keeps one subscription if initialization runs more than once, so
        // each service change raises a single notification.
        AuthenticationService.PropertyChanged -= AuthenticationService_PropertyChanged;
        AuthenticationService.PropertyChanged += AuthenticationService_PropertyChanged;
    }
}
