// LicenseGenerator's machine lookups, run against this machine through the stand-ins in
// stubs/Native (SendARP) and stubs/Management (WMI), checked against what /sys says.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using LicenseGenerator;
using Xunit;

namespace FOAS.Tests {

    public class LicenseGeneratorTests {

        static string Sys(string path) {
            return File.Exists(path) ? File.ReadAllText(path).Trim() : "";
        }

        [Fact]
        public void GetMacAddressDLL_gives_the_address_of_the_interface_holding_each_host_address() {
#pragma warning disable 618 // the same (obsolete) look-up as the library
            IPAddress[] hostAddresses = Dns.GetHostByName(Environment.MachineName).AddressList;
#pragma warning restore 618
            string expected = "";
            foreach (IPAddress ip in hostAddresses) {
                NetworkInterface nic = NetworkInterface.GetAllNetworkInterfaces().FirstOrDefault(n =>
                    n.GetIPProperties().UnicastAddresses.Any(u => u.Address.Equals(ip)));
                string mac = nic == null ? "00:00:00:00:00:00" : Sys("/sys/class/net/" + nic.Name + "/address");
                expected += mac.ToUpperInvariant().Replace(':', '-') + "|";
            }

            Assert.NotEmpty(hostAddresses);
            Assert.Equal(expected, CogentLicenseService.GetMacAddressDLL());
        }

        [Fact]
        public void GetMacAddressWMI_gives_the_address_of_the_adapter_with_index_1() {
            string mac = Directory.GetFileSystemEntries("/sys/class/net")
                .Where(d => Sys(Path.Combine(d, "ifindex")) == "1")
                .Select(d => Sys(Path.Combine(d, "address")).ToUpperInvariant())
                .FirstOrDefault(a => a.Trim('0', ':').Length > 0) ?? "";

            Assert.Equal(mac, CogentLicenseService.GetMacAddressWMI());
        }

        [Fact]
        public void GetHDDSerialNumberWMI_gives_disk_serials_not_an_error() {
            string[] serials = Directory.GetFileSystemEntries("/sys/block")
                .SelectMany(d => new[] { "device/serial", "device/wwid", "serial" }.Select(f => Sys(Path.Combine(d, f))))
                .Where(s => s.Length > 0).ToArray();

            string result = CogentLicenseService.GetHDDSerialNumberWMI();

            Assert.All(result.Split(new[] { '|' }, StringSplitOptions.RemoveEmptyEntries), s => Assert.Contains(s, serials));
        }
    }
}
