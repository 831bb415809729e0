/*
 * About page base, bound to AboutViewModel with no extra behavior.
 */
using PrinterPosBlazor.ViewModels;

namespace PrinterPosBlazorCore.Pages;

public abstract class AboutBase : CoreComponentViewBase<AboutViewModel>
{
}
