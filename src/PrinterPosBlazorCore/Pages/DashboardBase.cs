/*
 * Dashboard page base, bound to DashboardViewModel with no extra behavior.
 */
using PrinterPosBlazor.ViewModels;

namespace PrinterPosBlazorCore.Pages;

public abstract class DashboardBase : CoreComponentViewBase<DashboardViewModel>
{
}
