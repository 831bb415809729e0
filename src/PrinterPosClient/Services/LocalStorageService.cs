/*
 * Keeps a key-value store in an in-memory dictionary and mirrors it to the LocalSettings user
 * setting as a single JSON text. The constructor reloads settings and reads that text once. Each
 * write method (set, remove or clear) changes the dictionary and then serializes and saves all of
 * it. Reads use only the dictionary. The cancellation tokens are accepted but never read.
 */
using PrinterPosClient.Properties;
using System;
using System.Collections.Generic;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using PrinterPosBlazor.Model.Services;

namespace PrinterPosClient.Services;

public class LocalStorageService : ILocalStorageService
{
    // [2025-07-17] Implementazione in alternativa a io.component.mobile.localStorage
    private readonly Dictionary<string, object> localSettings;

    public LocalStorageService()
    {
        // Reload drops any unsaved in-memory setting values, so the JSON read next is the last
        // saved copy.
        Settings.Default.Reload();

        // A blank setting, as on first run, gives an empty dictionary with room for 20 entries.
        if (string.IsNullOrWhiteSpace(Settings.Default.LocalSettings))
            localSettings = new(20);
        else
        {
            localSettings = JsonSerializer.Deserialize<Dictionary<string, object>?>(Settings.Default.LocalSettings)!;
        }
    }

    public async ValueTask ClearAsync(CancellationToken? cancellationToken = null)
    {
        localSettings.Clear();

        await SaveAsync();
    }

    public ValueTask<bool> ContainKeyAsync(string key, CancellationToken? cancellationToken = null)
        => ValueTask.FromResult(localSettings.ContainsKey(key));

    /// <summary>
    /// A missing key gives null, and a present value is returned as the text of its ToString.
    /// </summary>
    public ValueTask<string?> GetItemAsStringAsync(string key, CancellationToken? cancellationToken = null)
        => ValueTask.FromResult(localSettings.ContainsKey(key) ? localSettings[key]?.ToString() : null);

    /// <summary>
    /// A missing key gives default; a value read back from the saved JSON is converted to T.
    /// </summary>
    public ValueTask<T?> GetItemAsync<T>(string key, CancellationToken? cancellationToken = null)
        => ValueTask.FromResult(!localSettings.TryGetValue(key, out var value) ? default
            : value is JsonElement element ? element.Deserialize<T>() : (T?)value);

    /// <summary>
    /// The keys are copied into a new list, so later writes do not change what the caller holds.
    /// </summary>
    public ValueTask<IEnumerable<string>> KeysAsync(CancellationToken? cancellationToken = null)
    {
        if (localSettings.Count == 0)
            return ValueTask.FromResult<IEnumerable<string>>([]);

        List<string> keys = new(localSettings.Count);
        foreach (KeyValuePair<string, object> kvp in localSettings)
            keys.Add(kvp.Key);

        return ValueTask.FromResult<IEnumerable<string>>(keys);
    }

    public ValueTask<int> LengthAsync(CancellationToken? cancellationToken = null)
        => ValueTask.FromResult(localSettings.Count);

    public async ValueTask RemoveItemAsync(string key, CancellationToken? cancellationToken = null)
    {
        localSettings.Remove(key);

        await SaveAsync();
    }

    /// <summary>
    /// All keys are removed first and settings are saved once, so removing three keys writes
    /// settings once rather than three times; absent keys are ignored.
    /// </summary>
    public async ValueTask RemoveItemsAsync(IEnumerable<string> keys, CancellationToken? cancellationToken = null)
    {
        foreach (string key in keys)
            localSettings.Remove(key);

        await SaveAsync();
    }

    public ValueTask SetItemAsStringAsync(string key, string data, CancellationToken? cancellationToken = null)
        => SetItemAsync<string>(key, data, cancellationToken);

    /// <summary>
    /// The indexer adds a new key or replaces the value of an existing one.
    /// </summary>
    public async ValueTask SetItemAsync<T>(string key, T data, CancellationToken? cancellationToken = null)
    {
        localSettings[key] = data;

        await SaveAsync();
    }

    /// <summary>
    /// Writes the whole dictionary synchronously on every call and then returns an already
    /// completed task.
    /// </summary>
    private ValueTask SaveAsync()
    {
        if (localSettings is not null)
        {
            string serializedData = JsonSerializer.Serialize(localSettings);

            Settings.Default.LocalSettings = serializedData;
            Settings.Default.Save();
        }

        return ValueTask.CompletedTask;
    }
}
