/*
 * Adds IsNot, an extension that returns the negation of a bool.
 */
namespace PrinterPosBlazor.ViewModels.ValueConverters;

public static class BooleanExtension
{
    public static bool IsNot(this bool value) => !value;
}
