// Stand-in for the device-management service's SDK: its log, written here to standard error,
// one line a message with its level.
using System;

namespace Evritra.VantageService.Utilities.LogUtil
{
    public static class Logger
    {
        public static void Trace(string message) => Write("Trace", message);

        public static void Debug(string message) => Write("Debug", message);

        public static void Info(string message) => Write("Info", message);

        public static void Warn(string message) => Write("Warn", message);

        public static void Error(string message) => Write("Error", message);

        public static void Fatal(string message) => Write("Fatal", message);

        private static void Write(string level, string message)
        {
            Console.Error.WriteLine(level + " " + message);
        }
    }
}
