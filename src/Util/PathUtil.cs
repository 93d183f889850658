using System;
using System.IO;
using System.Reflection;

namespace BatteryWidgetAddin.Util
{
    /// <summary>
    /// Builds host paths from the folder of the add-in assembly. The host is expected in a
    /// BatteryWidgetHost subfolder beside it.
    /// </summary>
    class PathUtil
    {
        private static readonly String HostName = "BatteryWidgetHost";
        private static readonly String HostExeName = HostName + ".exe";
        /// <summary>
        /// Get Widget host dir path.
        /// </summary>
        /// <returns>dir path.</returns>
        public static String GetWidgetHostDir()
        {
            String addinPath = Assembly.GetExecutingAssembly().Location;
            // Takes everything up to the last directory separator of the assembly location, then
            // appends the BatteryWidgetHost folder. The result ends with a separator.
            return (addinPath.Substring(0, addinPath.LastIndexOf(Path.DirectorySeparatorChar)) + Path.DirectorySeparatorChar + HostName + Path.DirectorySeparatorChar);
        }

        /// <summary>
        /// Get Widget host exe path.
        /// </summary>
        /// <returns>exe path.</returns>
        public static String GetWidgetHostExePath()
        {
            String addinPath = Assembly.GetExecutingAssembly().Location;
            String realPath = addinPath.Substring(0, addinPath.LastIndexOf(Path.DirectorySeparatorChar));
            return (realPath + Path.DirectorySeparatorChar + HostName + Path.DirectorySeparatorChar + HostExeName);
        }

        /// <summary>
        /// Get test widget host dir.
        /// </summary>
        /// <returns>dir</returns>
        public static String GetWidgetHostDirTest()
        {
            // These Test variants use the assembly version as a folder under ProgramData instead
            // of the add-in's own location.
            String versionNumber = Assembly.GetExecutingAssembly().GetName().Version.ToString();
            return (Environment.ExpandEnvironmentVariables("%PROGRAMDATA%") + @"\Lenovo\Vantage\Addins\BatteryWidgetAddin\" + versionNumber + @"\" + HostName + @"\");
        }

        /// <summary>
        /// Get Widget host exe path.
        /// </summary>
        /// <returns>exe path.</returns>
        public static String GetWidgetHostExePathTest()
        {
            String versionNumber = Assembly.GetExecutingAssembly().GetName().Version.ToString();
            return (Environment.ExpandEnvironmentVariables("%PROGRAMDATA%") + @"\Lenovo\Vantage\Addins\BatteryWidgetAddin\" + versionNumber + @"\" + HostName + @"\" + HostExeName);
        }

        public static String GetHostName()
        {
            return HostName;
        }

        public static String GetHostExeName()
        {
            return HostExeName;
        }
    }
}
