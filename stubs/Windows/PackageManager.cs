// Stand-in for Windows.Management.Deployment.PackageManager, which does not run under Mono: a
// package family counts as installed for the current user when a folder of that name stands under
// the user's local application data folder's Packages, where Windows keeps each package's data.
using System;
using System.Collections.Generic;
using System.IO;
using Windows.ApplicationModel;

namespace Windows.ApplicationModel
{
    public class Package { }
}

namespace Windows.Management.Deployment
{
    public class PackageManager
    {
        /// <summary>
        /// An empty user security identifier means the current user; no other user has packages
        /// here.
        /// </summary>
        public IEnumerable<Package> FindPackagesForUser(string userSecurityId, string packageFamilyName)
        {
            string packages = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Packages");
            if (userSecurityId == string.Empty && Directory.Exists(Path.Combine(packages, packageFamilyName)))
            {
                yield return new Package();
            }
        }
    }
}
