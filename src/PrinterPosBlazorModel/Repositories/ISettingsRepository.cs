/*
 * Contract to load and save the application Settings.
 */
namespace PrinterPosBlazor.Model.Repositories {
    public interface ISettingsRepository : IRepository<Settings> {
    }
}
