using System;
using System.Management;
using System.Net;
using System.Runtime.InteropServices;

namespace LicenseGenerator {
    
    public class CogentLicenseService {

        private const string ERROR_STRING = "<error>!";
        private const string MAC_ADDRESS_STRING = "MACAddress";
        private const string SEPARATOR_STRING = "|";

        [DllImport("iphlpapi.dll", ExactSpelling=true)]
        public static extern int SendARP (int DestIP, int SrcIP, [Out] byte[] pMacAddr, ref int PhyAddrLen);

        // MAC ADDRESS
        
        public static string GetMacAddressWMI()
        {
            // get the MAC for the network card with index 1

            string macAddress = string.Empty;
            string macList = string.Empty;
            // Only the adapter whose WMI index is 1 is read, so at most one address is returned.
            string query = "SELECT * FROM Win32_NetworkAdapter where Index=1";

            ManagementObjectSearcher managementObjectSearcher = null;
            ManagementObjectCollection managementObjectCollection = null;

            try
            {
                // Create a WMI object searcher to get the info about the network card
                managementObjectSearcher = new ManagementObjectSearcher(query);

                // Fill the collection
                managementObjectCollection = managementObjectSearcher.Get();

                // Get the fields needed for the MAC Adress
                foreach (ManagementObject o in managementObjectCollection)
                {
                    // Adapters without a hardware address are skipped, so the list may be empty.
                    if (o[MAC_ADDRESS_STRING] != null)
                    {
                        // read the mac field
                        macAddress = o[MAC_ADDRESS_STRING].ToString();

                        // add it to the list
                        macList = macList + macAddress + SEPARATOR_STRING;
                    }
                }
                if (macList.Length > 0) {
                    // Drops the trailing separator so two adapters give "A|B", not "A|B|". An
                    // empty list is left as it is, so a machine with no readable adapter returns
                    // an empty string, not the error marker.
                    macList = macList.Substring(0, macList.Length - 1);
                }
            }
            catch
            {
                return ERROR_STRING;
            }

            // return the complete list
            return macList;            
        }

        public static string GetMacAddressDLL() {
            // use the dll to call SendARP

            IPHostEntry IPHostEntry = null;
            string strHostName = System.Environment.MachineName;
            string sMacAdd = "";

            try
            {

                // Then using host name, get the IP address list..
                IPHostEntry = Dns.GetHostByName(strHostName);

            }
            catch
            {
                return ERROR_STRING;
            }

            IPAddress[] addr = IPHostEntry.AddressList;

            foreach (IPAddress ip in addr)
            {
                byte[] macAddr = new byte[6];

                int macAddrLen = macAddr.Length;
                // The result code of SendARP is ignored, so an address that cannot be resolved
                // still adds six zero bytes, "00-00-00-00-00-00", to the list.
                SendARP((Int32)ip.Address, 0, macAddr, ref macAddrLen);
                // BitConverter writes each byte as two hex digits joined by dashes, for example
                // "00-1A-2B-3C-4D-5E". The trailing separator is kept here, unlike the WMI
                // lookups.
                sMacAdd = sMacAdd + BitConverter.ToString(macAddr, 0, 6) + SEPARATOR_STRING;
            }

            return sMacAdd;
        }

        // HDD SERIAL NUMBER

        public static string GetHDDSerialNumberWMI()
        {
            // get the serial number of all the physical media

            ManagementObjectSearcher managementObjectSearcher = null;
            ManagementObjectCollection managementObjectCollection = null;
            string returnValue = string.Empty;

            string query = "SELECT * FROM Win32_PhysicalMedia";

            try
            {
                // Create a WMI object searcher to get the info about all the physical media
                managementObjectSearcher = new ManagementObjectSearcher(query);

                // Fill the collection
                managementObjectCollection = managementObjectSearcher.Get();

                // Get the fields needed for the serial number
                foreach (ManagementObject o in managementObjectCollection)
                {
                    if (o["SerialNumber"] != null) {
                        returnValue = returnValue + o["SerialNumber"].ToString() + SEPARATOR_STRING;
                    }
                }
                // Trim only removes white space, so the trailing separator is still there for the
                // cut below.
                returnValue = returnValue.Trim();
                // A lone "|" is kept as it is, while a longer text loses its last character, the
                // separator.
                if (returnValue.Length > 1) {
                    returnValue = returnValue.Substring(0, returnValue.Length - 1);
                }
            }
            catch (Exception ex)
            {
                // Unlike the MAC lookups, a failure returns the exception text, not the error
                // marker.
                return ex.Message;
            }

            // return the complete list
            return returnValue;
        }                
    }
}
