/*
 * Code-behind for the print history page, which exposes its view model as a required property.
 */
using PrinterPosBlazor.ViewModels;

namespace PrinterPosBlazorCore.Pages.PrintHistory;

public partial class PrintHistory
{
    public required PrintHistoryViewModel ViewModel { get; init; }
}
