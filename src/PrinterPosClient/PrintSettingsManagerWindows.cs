/*
 * Bridges the shared PrintSettingsManager fields to the Windows per-user Settings.Default store.
 * Load reloads the store and copies every value into the manager; SaveAsync copies them back and
 * saves. Both finish synchronously and return completed tasks.
 */
using PrinterPosClient.Properties;
using PrinterPosPrint;

namespace PrinterPosClient
{
    internal class PrintSettingsManagerWindows : PrintSettingsManager
    {
        protected Settings StoredSettings => Settings.Default;
        public override Task Load()
        {
            // Reload discards unsaved in-memory changes to Settings.Default, so the persisted
            // values are what get mapped.
            Settings.Default.Reload();
            MapStoredToInternal();
            return Task.CompletedTask;
        }

        public override Task SaveAsync()
        {
            MapInternalToStored();
            StoredSettings.Save();
            return Task.CompletedTask;
        }


        /// <summary>
        /// This mapping and MapStoredToInternal must list the same properties; a setting added to
        /// only one is either never saved or never loaded.
        /// </summary>
        protected void MapInternalToStored()
        {
            StoredSettings.LanguageString = LanguageString;
            StoredSettings.CloudDeviceName = CloudDeviceName;
            StoredSettings.CloudRemoteQueue1 = CloudRemoteQueue1;
            StoredSettings.CloudRemoteQueue2 = CloudRemoteQueue2;
            StoredSettings.UseCloud = UseCloud;
            StoredSettings.DeleteFileAfterPrint = DeleteFileAfterPrint;
            StoredSettings.Queue1PrinterName = Queue1PrinterName;
            StoredSettings.Queue2PrinterName = Queue2PrinterName;
            StoredSettings.Queue1RemotePath = Queue1RemotePath;
            StoredSettings.Queue2RemotePath = Queue2RemotePath;
            StoredSettings.TempPath = TempPath;
        }

        protected void MapStoredToInternal()
        {
            LanguageString = StoredSettings.LanguageString;
            CloudDeviceName = StoredSettings.CloudDeviceName;
            CloudRemoteQueue1 = StoredSettings.CloudRemoteQueue1;
            CloudRemoteQueue2 = StoredSettings.CloudRemoteQueue2;
            UseCloud = StoredSettings.UseCloud;
            DeleteFileAfterPrint = StoredSettings.DeleteFileAfterPrint;
            Queue1PrinterName = StoredSettings.Queue1PrinterName;
            Queue2PrinterName = StoredSettings.Queue2PrinterName;
            Queue1RemotePath = StoredSettings.Queue1RemotePath;
            Queue2RemotePath = StoredSettings.Queue2RemotePath;
            TempPath = StoredSettings.TempPath;
        }
    }
}
