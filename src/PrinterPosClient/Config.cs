/*
 * Registers the settings-side services into a service collection the caller supplies: a scoped
 * navigation service, the given local storage instance and a singleton settings repository.
 */
using Microsoft.Extensions.DependencyInjection;
using PrinterPosBlazor.Model.Repositories;
using PrinterPosBlazor.Model.Services;
using PrinterPosClient.Repositories;
using PrinterPosClient.Services;
using PrinterPosPrint;
using PrinterPosServer;
using PrinterPosWindows;

namespace PrinterPosClient
{
    public static class Config
    {
        public static void ConfigureServices(Microsoft.Extensions.DependencyInjection.IServiceCollection services, string baseAddress, ILocalStorageService localStorageService)
        {
            services.AddScoped<INavigationService, NavigationService>();
            // The factory returns the instance passed in, so every resolution shares that one
            // object and the container never builds its own.
            services.AddSingleton<ILocalStorageService>((serviceProvider) => localStorageService);
            services.AddSingleton<ISettingsRepository, SettingsRepository>();
        }
    }
}
