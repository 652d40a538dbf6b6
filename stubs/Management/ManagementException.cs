// Stand-in for System.Management.ManagementException (WMI), compiled into LicenseGenerator.dll:
// thrown by the ManagementObjectSearcher stand-in for a query it does not answer.
namespace System.Management
{
    public class ManagementException : SystemException
    {
        public ManagementException(string message) : base(message) { }
    }
}
