/*
 * Provides the shared base for the app's view models. It keeps the navigation and logging services
 * handed in by subclasses and exposes render-lifecycle entry points that forward to protected
 * virtual hooks. It also tracks registered commands so that any of them changing its executable
 * state raises a PropertyChanged for "Command". Dispose tears this down in a fixed order: command
 * subscriptions are dropped first, then the subclass cleanup hook runs, and the instance is
 * flagged so later calls do nothing.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using Microsoft.Extensions.Logging;
using PrinterPosBlazor.Model.Services;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;

namespace PrinterPosBlazor.ViewModels
{
    /// <summary>
    /// Abstracta clase base para los ViewModels de la app
    /// </summary>
    public abstract partial class BaseViewModel : ObservableValidator, IViewModel
    {
        /// <summary>
        /// Value asynchronous task that has been resolved
        /// </summary>
        public static readonly ValueTask CompletedValueTask = ValueTask.CompletedTask;

        /// <summary>
        /// Both services are set once in the constructor, and subclasses reach them only through
        /// the protected properties below.
        /// </summary>
        private readonly Microsoft.Extensions.Logging.ILogger _loggingService;
        private readonly INavigationService _navigationService;
        /// <summary>
        /// Set by the first Dispose(bool) call, so a second Dispose skips all cleanup.
        /// </summary>
        private bool _disposedValue;

        /// <summary>
        /// The toolkit's source generator turns this field into a public PageTitle property that
        /// raises change notifications; subclasses assign it when their view initializes.
        /// </summary>
        [ObservableProperty]
        private string pageTitle;

        // It's not normal for a ViewModel to have many commands. Normally the one called Command is enough.
        private readonly List<ICommand> _commandsWithUpdate = new(5); 

        /// <summary>
        /// Constructor base para el ViewModel
        /// </summary>
        /// <param name="navigationService">Servicio de navegacion</param>
        /// <param name="loggingService">Servicio de registro</param>
        public BaseViewModel(INavigationService navigationService, Microsoft.Extensions.Logging.ILogger loggingService)
        {
            _navigationService = navigationService;
            _loggingService = loggingService;
        }

        /// <summary>
        /// Get the logging service
        /// </summary>
        protected Microsoft.Extensions.Logging.ILogger LoggingService => _loggingService;

        /// <summary>
        /// Obtiene el servicio de navegacion
        /// </summary>
        protected INavigationService NavigationService => _navigationService;

        /// <inheritdoc />
        public void Dispose()
        {
            // No cambie este código. Coloque el código de limpieza en "Dispose(bool disposing)" método
            Dispose(disposing: true);
            // Once managed cleanup has run there is nothing left for a finalizer to do, so
            // finalization is skipped.
            GC.SuppressFinalize(this);
        }

        /// <inheritdoc />
        public async ValueTask OnAfterRenderAsync()
        {
            // The public entry point stays fixed; subclasses change its behaviour by overriding
            // InternalOnAfterRenderAsync instead.
            await InternalOnAfterRenderAsync();
        }

        /// <inheritdoc />
        public virtual ValueTask OnFirstRenderAsync() => ValueTask.CompletedTask;

        /// <inheritdoc />
        public virtual ValueTask OnParametersSetAsync() => ValueTask.CompletedTask;

        /// <inheritdoc />
        public async ValueTask OnViewInitializedAsync()
        {
            await InternalOnViewInitializedAsync();
        }

        /// <summary>
        /// Añade el comando a comandos para actualizar cuando se ejecuta <see cref="ICommand.CanExecuteChanged"/> del comando <paramref name="command"/>
        /// </summary>
        /// <param name="command">Comando<see cref="ICommand"/>a monitorear</param>
        /// <remarks>
        /// Justo despues de añadir un comando esta clase comenzará a monitorear el comando para actualizar cuando se ejecutada el evento 
        /// <see cref="ICommand.CanExecuteChanged"/> del comando <paramref name="command"/>
        /// </remarks>
        protected void AddCommandForUpdate(ICommand command)
        {
            // A null command is ignored, so callers can pass a generated command property without
            // checking it first.
            if (command == null)
            {
                return;
            }

            // IndexOf compares with Equals, so registering the same command twice keeps one entry.
            // For example, two calls with LoginCommand leave one list item and one handler.
            if (_commandsWithUpdate.IndexOf(command) < 0)
            {
                _commandsWithUpdate.Add(command);

                // Remove if exists before add to avoid multiple subscription
                command.CanExecuteChanged -= Command_CanExecuteChanged;
                command.CanExecuteChanged += Command_CanExecuteChanged;
            }
        }

        /// <summary>
        /// Evento desencadenado por el evento
        /// <see cref="ICommand.CanExecuteChanged"/> de un comando registrado por el método <see cref="AddCommandForUpdate(ICommand)"/>
        /// </summary>
        protected virtual void Command_CanExecuteChanged(object sender, EventArgs e)
        {
            // Command can be executed state had changed. Raise to PropertyChanged event to update view
            OnPropertyChanged("Command");
        }

        /// <summary>
        /// Libera recursos usados por la clase
        /// </summary>
        /// <param name="disposing"></param>
        protected void Dispose(bool disposing)
        {
            // With disposing false only the flag is set; managed cleanup runs only from the public
            // Dispose.
            if (!_disposedValue)
            {
                if (disposing)
                {
                    // Stop commands monitor
                    DisposeCommandsMonitor();

                    // Runs after the command handlers are detached, so subclass cleanup sees no
                    // further Command notifications.
                    InternalDisposeManaged();
                }

                _disposedValue = true;
            }
        }

        /// <summary>
        /// Detiene el monitoreo de los comandos registrados en <see cref="AddCommandForUpdate(ICommand)"/>
        /// </summary>
        protected virtual void DisposeCommandsMonitor()
        {
            if(_commandsWithUpdate.Count > 0)
            {
                for (int i = 0; i < this._commandsWithUpdate.Count; i++)
                {
                    // Each handler is removed before the list is cleared; otherwise the commands
                    // would keep a reference to this view model and keep raising Command
                    // notifications on it.
                    this._commandsWithUpdate[i].CanExecuteChanged -= Command_CanExecuteChanged;
                }

                this._commandsWithUpdate.Clear();
            }
        }

        /// <summary>
        /// Rutina de liberación del método template <see cref="BaseViewModel.Dispose()"/>
        /// </summary>
        protected virtual void InternalDisposeManaged()
        {
            // Dummy overrideable method
        }

        /// <summary>
        /// Executed after complete rendering and loading.
        /// </summary>
        /// <returns>Task</returns>
        protected virtual ValueTask InternalOnAfterRenderAsync()
        {
            return BaseViewModel.CompletedValueTask;
        }
        
        /// <summary>
        /// Executed after complete initialization
        /// </summary>
        /// <returns>Task</returns>
        protected virtual ValueTask InternalOnViewInitializedAsync()
        {
            return BaseViewModel.CompletedValueTask;
        }

        /// <summary>
        /// Manage error by logging it
        /// </summary>
        /// <param name="ex">Exception to manage</param>
        protected void ManageExceptions(Exception ex)
        {
            // The exception is logged at error level with its own message as the text and is not
            // rethrown, so the calling command finishes normally.
            LoggingService.LogError(ex, ex.Message);
        }
    }
}
