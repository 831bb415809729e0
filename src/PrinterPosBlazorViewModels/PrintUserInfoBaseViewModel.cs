/*
 * Loads the signed-in user's print info after the authenticated base has initialized. It turns
 * that info into sorted, duplicate-free option arrays for devices and for the queues serving one
 * device. Assigning PrintUserInfo refreshes the device options. Queue options are rebuilt by a
 * virtual method that derived view models override to use their own selected device.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using Microsoft.Extensions.Logging;
using PrinterPosBlazor.Model;
using PrinterPosBlazor.Model.Services;

namespace PrinterPosBlazor.ViewModels
{
    public abstract partial class PrintUserInfoBaseViewModel : AuthenticatedBaseViewModel
    {
        public PrintUserInfoBaseViewModel(INavigationService navigationService, ILogger loggingService, IAuthenticationService authenticationService, IPrinterUserInfoService printerUserInfoService) : base(navigationService, loggingService, authenticationService)
        {
            PrinterUserInfoService = printerUserInfoService ?? throw new ArgumentNullException(nameof(printerUserInfoService));
        }

        protected IPrinterUserInfoService PrinterUserInfoService { get; init; }

        [ObservableProperty]
        private string[]? devicesOptions;

        [ObservableProperty]
        private string[]? queueOptions;

        private PrintUserInfo? printUserInfo;

        protected PrintUserInfo? PrintUserInfo
        {
            get => printUserInfo;
            set
            {
                if (SetProperty(ref printUserInfo, value))
                {
                    OnPropertyChanged(nameof(PrintUserInfo));
                    PopulateDeviceOptions();
                }
            }
        }

        protected override async ValueTask InternalOnViewInitializedAsync()
        {
            await base.InternalOnViewInitializedAsync();
            await LoadPrinterUserInfoAsync();
        }

        /// <summary>
        /// The setter repopulates devices only when the value changes, so devices are populated
        /// again explicitly here. The parameterless queue call yields an empty array unless a
        /// derived class overrides it.
        /// </summary>
        protected async System.Threading.Tasks.ValueTask LoadPrinterUserInfoAsync()
        {
            PrintUserInfo = await PrinterUserInfoService.GetPrinterUserInfoAsync();
            PopulateDeviceOptions();
            PopulateQueueOptions();
        }

        /// <summary>
        /// Flattens devices from all queues, keeping the first occurrence of each, then sorts:
        /// queues with devices {d2, d1} and {d1, d3} give [d1, d2, d3]. Missing info or no queues
        /// gives an empty array, never null.
        /// </summary>
        protected void PopulateDeviceOptions()
        {
            if (PrintUserInfo?.Queues?.Count > 0)
            {
                var deviceOptionsTemp = new List<string>();
                for (int i = 0; i < PrintUserInfo.Queues.Count; i++)
                {
                    PrintQueue? queue = PrintUserInfo.Queues[i];
                    for (int j = 0; j < queue.Devices.Count; j++)
                    {
                        string device = queue.Devices[j];
                        if (!deviceOptionsTemp.Contains(device))
                        {
                            deviceOptionsTemp.Add(device);
                        }
                    }
                }
                deviceOptionsTemp.Sort();
                DevicesOptions = deviceOptionsTemp.ToArray();
            }
            else
            {
                DevicesOptions = new string[] { };
            }
        }

        /// <summary>
        /// Keeps the names of queues whose device list contains the given device, sorted and
        /// without duplicates: queues A {d1} and B {d1, d2} with device d2 give [B]. An empty
        /// device name or missing info gives an empty array.
        /// </summary>
        protected virtual void PopulateQueueOptions(string cloudDeviceName = "")
        {
            if (PrintUserInfo?.Queues?.Count > 0 && !string.IsNullOrEmpty(cloudDeviceName))
            {
                var queueOptionsTemp = new List<string>();
                for (int i = 0; i < PrintUserInfo.Queues.Count; i++)
                {
                    PrintQueue? queue = PrintUserInfo.Queues[i];
                    if (queue.Devices.Contains(cloudDeviceName) && !queueOptionsTemp.Contains(queue.Name))
                    {
                        queueOptionsTemp.Add(queue.Name);
                    }
                }
                queueOptionsTemp.Sort();
                QueueOptions = queueOptionsTemp.ToArray();
            }
            else
            {
                QueueOptions = new string[] { };
            }
        }
    }

}
