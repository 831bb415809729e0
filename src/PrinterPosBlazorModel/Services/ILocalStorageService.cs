/*
 * Contract for a key-value store of strings that survives restarts, such as the stored cloud user.
 */
namespace PrinterPosBlazor.Model.Services {
    public interface ILocalStorageService {
        System.Threading.Tasks.ValueTask<string?> GetItemAsStringAsync(string key, System.Threading.CancellationToken? cancellationToken = null);

        System.Threading.Tasks.ValueTask SetItemAsStringAsync(string key, string data, System.Threading.CancellationToken? cancellationToken = null);
    }
}
