/*
 * Lets tests reach the add-in the way the example host does. One MEF-composed instance is shared
 * by all tests, and Send builds each request for it. The helpers for temporary environment
 * variables and folders leave the cleanup to the test.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition.Hosting;
using System.IO;
using Evritra.Vantage.Addin;
using Evritra.VantageService.Utilities.Contract;

namespace BatteryWidgetAddin.Tests
{
    /// <summary>
    /// Reaches the add-in as the example host does: composed through MEF from its folder.
    /// </summary>
    internal static class AddinHost
    {
        public static readonly string Folder = Path.GetDirectoryName(typeof(AddinHost).Assembly.Location);

        /// <summary>
        /// This field is static and never disposed, so every test in the run sends to the same
        /// add-in instance, and any state that instance keeps carries over between tests.
        /// </summary>
        public static readonly IAddin Addin = new CompositionContainer(new DirectoryCatalog(Folder, "BatteryWidgetAddin.dll")).GetExportedValue<IAddin>();

        public static Response Send(string command, string payload = "", List<Response> progress = null, string contract = "BatteryWidget")
        {
            var request = new Request { Contract = contract, Command = command, Payload = payload };
            // When no list is given, progress responses are dropped.
            return Addin.HandleRequest(request, r => progress?.Add(r));
        }

        /// <summary>
        /// Sets an environment variable for the life of the returned object.
        /// </summary>
        public static IDisposable SetEnv(string name, string value)
        {
            string old = Environment.GetEnvironmentVariable(name);
            Environment.SetEnvironmentVariable(name, value);
            // Disposing puts back the earlier value. When there was none, old is null, and setting
            // null deletes the variable.
            return new Undo(() => Environment.SetEnvironmentVariable(name, old));
        }

        public static string NewTempDir()
        {
            // The N format gives 32 hex digits without hyphens, so each call gets a new folder.
            // The caller must delete it.
            string dir = Path.Combine(Path.GetTempPath(), "bwa-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }

        internal sealed class Undo : IDisposable
        {
            private readonly Action action;

            public Undo(Action action)
            {
                this.action = action;
            }

            public void Dispose() => action();
        }
    }
}
