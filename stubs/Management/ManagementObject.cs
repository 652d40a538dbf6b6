// Stand-in for System.Management.ManagementObject (WMI), compiled into LicenseGenerator.dll:
// one WMI instance made by the ManagementObjectSearcher stand-in, read by property name.
using System.Collections.Generic;

namespace System.Management
{
    public class ManagementObject
    {
        private readonly IDictionary<string, object> properties;

        internal ManagementObject(IDictionary<string, object> properties)
        {
            this.properties = new Dictionary<string, object>(properties, StringComparer.OrdinalIgnoreCase);
        }

        // Like WMI: a property the class has may be null; a name it does not have throws.
        public object this[string propertyName]
        {
            get
            {
                object value;
                if (!properties.TryGetValue(propertyName, out value))
                    throw new ManagementException("Not found");
                return value;
            }
        }
    }
}
