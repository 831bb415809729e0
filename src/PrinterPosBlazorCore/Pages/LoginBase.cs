/*
 * Login page base, bound to LoginViewModel with no additional behavior.
 */
using PrinterPosBlazor.ViewModels;

namespace PrinterPosBlazorCore.Pages;

public abstract class LoginBase : CoreComponentViewBase<LoginViewModel>
{
}
