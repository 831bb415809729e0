/*
 * Backs the sign-in page. Username and Password are bound and validated as they are set,
 * LoginCommand signs in through the authentication service and navigates away on success, and
 * CancelCommand goes back when history allows. When the view initializes, LoginCommand is
 * registered with the base class so its CanExecuteChanged raises a Command notification. The title
 * is set, and an already signed-in user is sent to the root page.
 */
using CommunityToolkit.Mvvm.Input;
using Microsoft.Extensions.Logging;
using PrinterPosBlazor.Model.Globalization;
using PrinterPosBlazor.Model.Repositories;
using PrinterPosBlazor.Model.Services;
using System;
using System.ComponentModel.DataAnnotations;
using System.Threading.Tasks;

namespace PrinterPosBlazor.ViewModels
{
    /// <summary>
    /// ViewModel para login
    /// </summary>
    public partial class LoginViewModel : BaseViewModel
    {
        /// <summary>
        /// Backing fields for the three hand-written properties below.
        /// </summary>
        private bool hasLoginError;
        private string password;
        private string username;

        /// <summary>
        /// Constructor por defecto para la viewmodel del login
        /// </summary>
        /// <param name="navigationService">INavigationService</param>
        /// <param name="authenticationService">IAuthenticationService</param>
        public LoginViewModel(INavigationService navigationService,
            ILogger<LoginViewModel> loggingService,
            IAuthenticationService authenticationService)
            : base(navigationService, loggingService)
        {
            AuthenticationService = authenticationService;
        }

        /// <summary>
        /// Servicio de autenticacion
        /// </summary>
        protected IAuthenticationService AuthenticationService { get; init; }

        /// <summary>
        /// Cancela el evento
        /// </summary>
        [RelayCommand(AllowConcurrentExecutions = false, CanExecute = nameof(CancelCan))]
        protected Task CancelAsync()
        {
            NavigationService.NavigateBack();
            return Task.CompletedTask;
        }

        /// <summary>
        /// Cancel is enabled only when there is a page to return to.
        /// </summary>
        protected bool CancelCan() => NavigationService.CanNavigateBack();

        /// <summary>
        /// Inicia sesión del usuario con los datos asignados en <see cref="Username" /> y <see cref="Password"/>
        /// </summary>
        /// <remarks>
        /// Utilize the <see cref="AuthenticationService"/> service to login.
        /// </remarks>
        [RelayCommand(AllowConcurrentExecutions = false, CanExecute = nameof(LoginCan))]
        protected async Task LoginAsync()
        {
            // The loading indicator is keyed by this method's name. The finally block stops the
            // same key, so the indicator closes even when sign-in throws.
            NavigationService.StartLoadingByProcessName(nameof(LoginAsync));

            // Cleared before each attempt so a stale error does not show while the new attempt is
            // pending.
            HasLoginError = false;
            try
            {
                var success = await AuthenticationService.SignInWithEmailAndPasswordAsync(Username, Password);

                if (success)
                {
                    // A successful sign-in returns to the previous page, or goes to the root page
                    // when there is no history.
                    if (NavigationService.CanNavigateBack())
                        NavigationService.NavigateBack();
                    else
                        NavigationService.NavigateTo("/", false, false);
                }

                // A false result from the service marks a login error without any exception.
                HasLoginError = !success; // Show as login error
            }
            catch (Exception ex)
            {
                // Exceptions also mark the error and are then passed to the navigation service's
                // ReportExceptionAsync.
                HasLoginError = true;
                
                await NavigationService.ReportExceptionAsync(ex);
            }
            finally
            {
                NavigationService.StopLoadingByProcessName(nameof(LoginAsync));
            }
        }

        /// <summary>
        /// Whitespace-only input counts as empty; for example, a username of two spaces keeps the
        /// command disabled.
        /// </summary>
        private bool LoginCan() => !string.IsNullOrWhiteSpace(Username) && !string.IsNullOrWhiteSpace(Password);

        /// <inheritdoc />
        protected override async ValueTask InternalOnViewInitializedAsync()
        {
            // Registering again on a later initialization still leaves a single subscription,
            // because AddCommandForUpdate ignores duplicates.
            AddCommandForUpdate(LoginCommand);
            PageTitle = Labels.LoginTitle;

            await base.InternalOnViewInitializedAsync();

            // If the user is already logged in, redirect to dashboard.
            if (AuthenticationService.IsAuthenticated)
                NavigationService.NavigateTo("/", false, false);
        }

        /// <summary>
        /// Indica si existe un error al iniciar sesión
        /// </summary>
        public bool HasLoginError
        {
            get => this.hasLoginError;
            set
            {
                // SetProperty returns true only when the value actually changed, so setting the
                // same value raises no notification.
                if (this.SetProperty(ref hasLoginError, value))
                    OnPropertyChanged(nameof(HasLoginError));
            }
        }

        /// <summary>
        /// Contraseña de usuario que desea ser enviada para su proceso de login.
        /// </summary>
        [Required(ErrorMessageResourceName = nameof(Labels.FieldRequiredTemplate), ErrorMessageResourceType = typeof(Labels))]
        [Display(Name = nameof(Labels.Password), ResourceType = typeof(Labels))]
        public string Password
        {
            get => password;
            set
            {
                // Passing true makes the validator check the data annotations on every set, so
                // clearing the field records a Required error under this property.
                if (this.SetProperty(ref password, value, true))
                    OnPropertyChanged(nameof(Password));
            }
        }

        /// <summary>
        /// Nombre usuario que desea ser enviada para su proceso de login.
        /// </summary>
        [Required(ErrorMessageResourceName = nameof(Labels.FieldRequiredTemplate), ErrorMessageResourceType = typeof(Labels))]
        [Display(Name = nameof(Labels.Username), ResourceType = typeof(Labels))]
        public string Username
        {
            get => username;
            set
            {
                if (this.SetProperty(ref username, value, true))
                    OnPropertyChanged(nameof(Username));
            }
        }
    }
}
