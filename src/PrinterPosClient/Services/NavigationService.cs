/*
 * Uses the shared navigation service unchanged, except that IsViewMode is always true in this
 * client.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Logging;
using PrinterPosBlazorCore.Services;

namespace PrinterPosClient.Services;

public class NavigationService : PrinterPosBlazorCore.Services.NavigationService
{
    public NavigationService(NavigationManager navManager, ILogger<NavigationService> logger)
        : base(navManager, logger)
    {
    }

    public override bool IsViewMode => true;
}
