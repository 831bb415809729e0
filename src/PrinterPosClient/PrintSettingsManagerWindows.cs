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
        protected Settings RemoteSettings => Settings.Default;
        public override Task Load()
        {
            // Reload discards unsaved in-memory changes to Settings.Default, so the persisted
            // values are what get mapped.
            Settings.Default.Reload();
            MapRemoteToInternal();
            return Task.CompletedTask;
        }

        public override Task SaveAsync()
        {
            MapInternalToRemote();
            RemoteSettings.Save();
            return Task.CompletedTask;
        }


        /// <summary>
        /// This mapping and MapRemoteToInternal must list the same properties; a setting added to
        /// only one is either never saved or never loaded.
        /// </summary>
        protected void MapInternalToRemote()
        {
            RemoteSettings.LanguageString = LanguageString;
            RemoteSettings.CloudDeviceName = CloudDeviceName;
            RemoteSettings.CloudRemoteQueue1 = CloudRemoteQueue1;
            RemoteSettings.CloudRemoteQueue2 = CloudRemoteQueue2;
            RemoteSettings.UseCloud = UseCloud;
            RemoteSettings.DeleteFileAfterPrint = DeleteFileAfterPrint;
            RemoteSettings.Queue1PrinterName = Queue1PrinterName;
            RemoteSettings.Queue2PrinterName = Queue2PrinterName;
            RemoteSettings.Queue1RemotePath = Queue1RemotePath;
            RemoteSettings.Queue2RemotePath = Queue2RemotePath;
            RemoteSettings.TempPath = TempPath;
        }

        protected void MapRemoteToInternal()
        {
            LanguageString = RemoteSettings.LanguageString;
            CloudDeviceName = RemoteSettings.CloudDeviceName;
            CloudRemoteQueue1 = RemoteSettings.CloudRemoteQueue1;
            CloudRemoteQueue2 = RemoteSettings.CloudRemoteQueue2;
            UseCloud = RemoteSettings.UseCloud;
            DeleteFileAfterPrint = RemoteSettings.DeleteFileAfterPrint;
            Queue1PrinterName = RemoteSettings.Queue1PrinterName;
            Queue2PrinterName = RemoteSettings.Queue2PrinterName;
            Queue1RemotePath = RemoteSettings.Queue1RemotePath;
            Queue2RemotePath = RemoteSettings.Queue2RemotePath;
            TempPath = RemoteSettings.TempPath;
        }
    }
}
