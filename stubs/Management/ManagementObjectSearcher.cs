// Stand-in for System.Management.ManagementObjectSearcher (WMI), compiled into
// LicenseGenerator.dll so that CogentLicenseService runs under Mono on Linux. It answers
// only the two queries the library makes, from this machine's /sys:
//   SELECT * FROM Win32_NetworkAdapter [where Index=N]  (/sys/class/net/<if>/ifindex, address)
//   SELECT * FROM Win32_PhysicalMedia                   (/sys/block/<disk>, serial or wwid)
// Any other query throws ManagementException.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

namespace System.Management
{
    public class ManagementObjectSearcher
    {
        private static readonly Regex QueryPattern = new Regex(
            @"^\s*SELECT\s+\*\s+FROM\s+(?<class>\w+)(\s+WHERE\s+Index\s*=\s*(?<index>\d+))?\s*$",
            RegexOptions.IgnoreCase);

        private readonly string query;

        public ManagementObjectSearcher(string queryString)
        {
            query = queryString;
        }

        public ManagementObjectCollection Get()
        {
            Match m = QueryPattern.Match(query ?? "");
            string cls = m.Success ? m.Groups["class"].Value : "";
            if (cls.Equals("Win32_NetworkAdapter", StringComparison.OrdinalIgnoreCase))
                return new ManagementObjectCollection(NetworkAdapters(m.Groups["index"].Success ? m.Groups["index"].Value : null));
            if (cls.Equals("Win32_PhysicalMedia", StringComparison.OrdinalIgnoreCase) && !m.Groups["index"].Success)
                return new ManagementObjectCollection(PhysicalMedia());
            throw new ManagementException("Invalid query");
        }

        // One object per interface in /sys/class/net. MACAddress is upper-case with colons, as
        // WMI gives it, or null when the interface has none (or only zeros, as loopback). Index
        // numbers the adapters from 1 in this order: those with a hardware address before those
        // without, devices (with a /sys device link) before virtual ones (ifb, bridges, veth...),
        // then by ifindex; so the library's Index=1 is this machine's first network card.
        private static IEnumerable<ManagementObject> NetworkAdapters(string index)
        {
            const string root = "/sys/class/net";
            if (!Directory.Exists(root)) return Enumerable.Empty<ManagementObject>();
            return Directory.GetFileSystemEntries(root)
                .Select(dir => new
                {
                    Name = Path.GetFileName(dir),
                    Mac = HardwareAddress(ReadSys(Path.Combine(dir, "address"))),
                    IsDevice = Directory.Exists(Path.Combine(dir, "device")),
                    IfIndex = int.Parse(ReadSys(Path.Combine(dir, "ifindex")) ?? "0"),
                })
                .OrderBy(a => a.Mac == null ? 2 : a.IsDevice ? 0 : 1)
                .ThenBy(a => a.IfIndex)
                .Select((a, i) => new ManagementObject(new Dictionary<string, object>
                {
                    { "Index", (uint)(i + 1) },
                    { "Name", a.Name },
                    { "MACAddress", a.Mac },
                }))
                .Where(o => index == null || o["Index"].ToString() == index);
        }

        private static string HardwareAddress(string address)
        {
            return address == null || address.Trim('0', ':').Length == 0 ? null : address.ToUpperInvariant();
        }

        // One object per disk in /sys/block, leaving out loop, ram and other devices with no
        // hardware behind them. SerialNumber comes from device/serial, device/wwid or serial
        // (virtio), or is null when none of them holds one.
        private static IEnumerable<ManagementObject> PhysicalMedia()
        {
            const string root = "/sys/block";
            if (!Directory.Exists(root)) yield break;
            foreach (string dir in Directory.GetFileSystemEntries(root).OrderBy(d => d, StringComparer.Ordinal))
            {
                string name = Path.GetFileName(dir);
                if (name.StartsWith("loop") || name.StartsWith("ram") || name.StartsWith("zram")
                    || !Directory.Exists(Path.Combine(dir, "device"))) continue;
                string serial = ReadSys(Path.Combine(dir, "device", "serial"))
                    ?? ReadSys(Path.Combine(dir, "device", "wwid"))
                    ?? ReadSys(Path.Combine(dir, "serial"));
                yield return new ManagementObject(new Dictionary<string, object>
                {
                    { "Tag", "/dev/" + name },
                    { "SerialNumber", serial },
                });
            }
        }

        // The trimmed content of a /sys file, or null when it is missing, unreadable or empty.
        private static string ReadSys(string path)
        {
            try
            {
                string text = File.ReadAllText(path).Trim();
                return text.Length > 0 ? text : null;
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}
