using System;
using System.ComponentModel.Composition.Hosting;
using System.IO;
using Evritra.Vantage.Addin;
using Evritra.VantageService.Utilities.Contract;
using Evritra.VantageService.Utilities.EventHub.EventArgs;
using Microsoft.Win32;
using Newtonsoft.Json;

namespace ExampleHost
{
    /// <summary>
    /// Does the device-management service's part and no more: loads the add-in through MEF from
    /// its folder, then sends it one request or the logon event.
    /// Usage: ExampleHost CONTRACT COMMAND [PAYLOAD] | ExampleHost logon
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            bool logon = args.Length == 1 && args[0] == "logon";
            if (!logon && args.Length < 2)
            {
                Console.Error.WriteLine("usage: ExampleHost CONTRACT COMMAND [PAYLOAD] | ExampleHost logon");
                return 2;
            }

            // Windows always has the Run key; Mono's registry starts without it.
            Registry.CurrentUser.CreateSubKey(@"Software\Microsoft\Windows\CurrentVersion\Run").Dispose();

            string folder = Path.GetDirectoryName(typeof(Program).Assembly.Location);
            using (var container = new CompositionContainer(new DirectoryCatalog(folder, "BatteryWidgetAddin.dll")))
            {
                IAddin addin = container.GetExportedValue<IAddin>();
                if (logon)
                {
                    addin.OnSessionChange(new SessionChangeEventArgs { Trigger = SessionChangeTrigger.SessionLogon });
                    return 0;
                }

                var request = new Request { Contract = args[0], Command = args[1], Payload = args.Length > 2 ? args[2] : string.Empty };
                Response response = addin.HandleRequest(request, progress => Console.WriteLine(JsonConvert.SerializeObject(progress)));
                Console.WriteLine(JsonConvert.SerializeObject(response));
                return 0;
            }
        }
    }
}
