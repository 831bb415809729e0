/*
 * Drives the print-history preview iframe through JavaScript: the first render sets up the iframe
 * and its loader and fills it with a single space, and each change of the view model's
 * SelectedPrintJob shows an HTML job's source as the iframe content or points the iframe at a file
 * job's path.
 */
using Microsoft.JSInterop;
using PrinterPosBlazor.Model;
using PrinterPosBlazor.ViewModels;
using System;
using System.ComponentModel;
using System.IO;
using System.Threading.Tasks;

namespace PrinterPosBlazorCore.Pages;

public abstract class PrintHistoryBase : CoreComponentViewBase<PrintHistoryViewModel>, IAsyncDisposable
{
    private const string IFRAME_ID = "previewIframe";
    private const string IFRAME_LOADER_ID = "previewLoader";

    public ValueTask DisposeAsync()
    {
        return ValueTask.CompletedTask;
    }

    protected override async ValueTask OnFirstRenderAsync()
    {
        await base.OnFirstRenderAsync();

        if (JS is null) return;

        await JS.InvokeVoidAsync("initIframe", IFRAME_ID, IFRAME_LOADER_ID);
        await JS.InvokeVoidAsync("changeIframeContent", IFRAME_ID, " ");
    }

    protected override async void ViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
        base.ViewModel_PropertyChanged(sender, e);

        if (e.PropertyName == nameof(PrintHistoryViewModel.SelectedPrintJob))
        {
            if (ViewModel?.SelectedPrintJob?.Job is PrintHtmlJob htmlJob)
            {
                await ChangeIframeContentHtmlAsync(htmlJob?.HtmlSourceCode);
            }

            if (ViewModel?.SelectedPrintJob?.Job is PrintFileJob fileJob)
            {
                await ChangeIframeContentFileAsync(fileJob?.PathAndFileName);
            }
        }
    }

    private async ValueTask ChangeIframeContentFileAsync(string filePath)
    {
        // Null or blank paths leave the current preview unchanged.
        if (JS is null || string.IsNullOrWhiteSpace(filePath)) return;

        // A relative path such as receipts/a.pdf is resolved against the process's current
        // directory; Path.Combine returns an already rooted path unchanged.
        var url = Path.Combine(Directory.GetCurrentDirectory(), filePath);

        await JS.InvokeVoidAsync("changeIframeSrc", IFRAME_ID, url);
    }

    private async ValueTask ChangeIframeContentHtmlAsync(string htmlContent)
    {
        if (JS is null) return;

        var htmlPage = string.Empty;

        if (!string.IsNullOrEmpty(htmlContent))
        {
            // The test looks for the exact text <html> in any letter case, so <HTML> matches but
            // <html lang='en'> does not; for <p>Hi</p> the result is <html><head><meta
            // charset='utf-8' /></head><body></body><p>Hi</p></html>.
            htmlPage = htmlContent.ToLowerInvariant().Contains("<html>")
                ? htmlContent
                : "<html><head><meta charset='utf-8' /></head><body></body>" + htmlContent + "</html>";
        }

        await JS.InvokeVoidAsync("changeIframeContent", IFRAME_ID, htmlPage);
    }
}
