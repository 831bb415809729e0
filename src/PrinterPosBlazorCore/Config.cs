/*
 * Registers application services and page view models with the dependency injection container. The
 * host calls both methods during startup. Scoped registrations give one instance per DI scope,
 * while singletons are shared by every scope.
 */
namespace PrinterPosBlazorCore;

using Microsoft.Extensions.DependencyInjection;
using PrinterPosBlazor.Model.Repositories;
using PrinterPosBlazor.Model.Services;
using PrinterPosBlazor.ViewModels;
using PrinterPosBlazorCore.Repositories;
using PrinterPosBlazorCore.Services;

public static class Config
{
    public static void ConfigureServices(IServiceCollection services, 
        string baseAddress)
    {
        // Navigation and user info are scoped, so each scope keeps its own navigation state and
        // user state.
        services.AddScoped<INavigationService, NavigationService>();
        // Local storage and the settings repository are single instances shared across all scopes.
        services.AddSingleton<ILocalStorageService, LocalStorageService>();
        services.AddSingleton<ISettingsRepository, SettingsRepository>();
        services.AddScoped<IPrinterUserInfoService, PrinterUserInfoService>();
    }

    /// <summary>
    /// Every page view model is scoped, so a page sees the same instance for the whole lifetime of
    /// its scope.
    /// </summary>
    public static void ConfigureViewModels(IServiceCollection services)
    {
        services.AddScoped<AboutViewModel>();
        services.AddScoped<SettingsViewModel>();
        services.AddScoped<PrintHistoryViewModel>();
        services.AddScoped<SettingsCloudViewModel>();
        services.AddScoped<DashboardViewModel>();
        services.AddScoped<LoginViewModel>();
        services.AddScoped<PrintRemoteViewModel>();
    }
}
