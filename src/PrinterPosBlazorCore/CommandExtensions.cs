/*
 * Provides helpers that turn an ICommand into a Blazor event handler that does not re-render, and
 * that turn a nullable cancellation token into a usable one. The handler's delegate targets a
 * private record that implements IHandleEvent, so Blazor sends the event through that record
 * instead of through the component.
 */
using Microsoft.AspNetCore.Components;
using PrinterPosBlazor.ViewModels;
using System.Windows.Input;

namespace PrinterPosBlazorCore;

public static class CommandExtensions
{
    public static Action AsNonRenderingEventHandler(this ICommand command)
    {
        var receiver = new SyncReceiver(command);
        return receiver.Invoke;
    }


    /// <summary>
    /// A null token becomes CancellationToken.None, so callers can always pass a token on.
    /// </summary>
    public static CancellationToken ValueOrDefault(this CancellationToken? token)
    {
        if (!token.HasValue)
            return CancellationToken.None;

        return token.Value;
    }

    private record ReceiverBase : IHandleEvent
    {
        /// <summary>
        /// Only runs the callback. Unlike ComponentBase, it never calls StateHasChanged, so the
        /// component does not re-render after the event.
        /// </summary>
        public Task HandleEventAsync(EventCallbackWorkItem item, object? arg)
        {
            return item.InvokeAsync(arg);
        }
    }

    private record SyncReceiver(ICommand command) : ReceiverBase
    {
        public void Invoke()
        {
            // Hands the command to the view-model library's ExecuteIfCan helper.
            PrinterPosBlazor.ViewModels.CommandExtensions.ExecuteIfCan(this.command);
        }
    }
}
