/*
 * Generic contract to load and save one stored value of type T asynchronously.
 */
namespace PrinterPosBlazor.Model.Repositories {
    public interface IRepository<T> {
        System.Threading.Tasks.ValueTask<T> LoadAsync();

        System.Threading.Tasks.ValueTask SaveAsync(T value);
    }
}
