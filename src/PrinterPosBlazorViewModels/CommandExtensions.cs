/*
 * Adds null-tolerant helpers so views can query and run a command that may not exist yet, always
 * passing the default (null) parameter.
 */
using CommunityToolkit.Mvvm.Input;
using System.Threading.Tasks;
using System.Windows.Input;

namespace PrinterPosBlazor.ViewModels
{
    /// <summary>
    /// Extensiones para la interface <see cref="ICommand"/>
    /// </summary>
    public static class CommandExtensions
    {
        /// <summary>
        /// Verifica si un <see cref="ICommand"/> puede ejecutarce 
        /// </summary>
        /// <param name="command"></param>
        /// <returns></returns>
        public static bool CanExecute(this ICommand? command)
        {
            // A null command counts as not executable here, and CanNotExecute returns true for it.
            if (command is null)
                return false;

            return command.CanExecute(default);
        }

        /// <summary>
        /// Verifica si un <see cref="ICommand"/> no puede ejecutarce 
        /// </summary>
        /// <param name="command"></param>
        /// <returns></returns>
        public static bool CanNotExecute(this ICommand? command)
        {
            if (command is null)
                return true;

            return !command.CanExecute(default);
        }

        /// <summary>
        /// Executes the command, but only if the command cab execute on that state
        /// </summary>
        /// <param name="command">The command to execute (can be null).</param>
        public static void ExecuteIfCan(this ICommand? command)
        {
            if (command is null)
                return;

            // Execute is skipped when CanExecute is false, so a disabled command is never run
            // through this helper.
            if (!command.CanExecute(default))
                return;

            command.Execute(default);
        }

        /// <summary>
        /// Executes the command if the command allows execution in its current state.
        /// </summary>
        /// <param name="command">The command to execute (can be <see langword="null"/>).</param>
        /// <returns>A <see cref="Task"/> indicating the result of the operation.</returns>
        public static Task ExecuteIfCanAsync(this IAsyncRelayCommand command)
        {
            // A null or disabled command yields a completed task. Otherwise the command's own task
            // is returned, so awaiting it waits for the command body.
            if (command is null || !command.CanExecute(default))
                return Task.CompletedTask;

            return command.ExecuteAsync(default);
        }
    }
}
