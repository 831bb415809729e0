/*
 * A text input that writes its value on every keystroke. InputText writes only on change, which
 * happens on blur.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;

namespace PrinterPosBlazorCore.TemplateComponents;

public class InputTextBlur : InputText
{
    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        __builder.OpenElement(0, "input");
        // Attributes from AdditionalAttributes are added first. The explicit class, value and
        // oninput attributes that follow override any with the same name.
        __builder.AddMultipleAttributes(1, global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Collections.Generic.IEnumerable<System.Collections.Generic.KeyValuePair<string, object>>>(this.AdditionalAttributes));
        __builder.AddAttribute(2, "class", this.CssClass);
        __builder.AddAttribute(3, "value", Microsoft.AspNetCore.Components.BindConverter.FormatValue(this.CurrentValueAsString));
        // oninput sets CurrentValueAsString on each keystroke. That updates the bound value and
        // triggers form validation without waiting for focus to leave.
        __builder.AddAttribute(4, "oninput", Microsoft.AspNetCore.Components.EventCallback.Factory.CreateBinder(this, __value => this.CurrentValueAsString = __value, this.CurrentValueAsString));
        // Tells the renderer that the browser changes the value attribute itself, which keeps
        // diffing correct while the user types.
        __builder.SetUpdatesAttributeName("value");
        __builder.CloseElement();
    }
}
