// Stand-in for System.Management.ManagementObjectCollection (WMI), compiled into
// LicenseGenerator.dll: the result of the ManagementObjectSearcher stand-in, enumerated
// as ManagementObject by CogentLicenseService.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace System.Management
{
    public class ManagementObjectCollection : IEnumerable
    {
        private readonly List<ManagementObject> items;

        internal ManagementObjectCollection(IEnumerable<ManagementObject> objects)
        {
            items = objects.ToList();
        }

        public IEnumerator GetEnumerator()
        {
            return items.GetEnumerator();
        }
    }
}
