// LicenseGenerator's three machine look-ups, run on this machine through the stand-ins in
// stubs/Native (SendARP) and stubs/Management (WMI).
using LicenseGenerator;
using Xunit;

namespace FOAS.Tests
{
    public class LicenseGeneratorTests
    {
        [Fact]
        public void MachineLookupsGiveAddressesAndSerialsNotErrors()
        {
            // One address per host address, each with its separator; "<error>!" when it fails.
            Assert.Matches(@"^(([0-9A-F]{2}-){5}[0-9A-F]{2}\|)+$", CogentLicenseService.GetMacAddressDLL());
            // The address of the adapter with Index 1; "<error>!" when it fails, "" when not found.
            Assert.Matches(@"^([0-9A-F]{2}:){5}[0-9A-F]{2}$", CogentLicenseService.GetMacAddressWMI());
            // No serial, or serials joined by '|'. When it fails the call returns the exception's
            // message, which has spaces.
            Assert.Matches(@"^([^\s|]+(\|[^\s|]+)*)?$", CogentLicenseService.GetHDDSerialNumberWMI());
        }
    }
}
