// Prints the machine values that LicenseGenerator's CogentLicenseService reads for a licence.
using System;
using LicenseGenerator;

class Program
{
    static void Main()
    {
        Console.WriteLine("GetMacAddressDLL:      " + CogentLicenseService.GetMacAddressDLL());
        Console.WriteLine("GetMacAddressWMI:      " + CogentLicenseService.GetMacAddressWMI());
        Console.WriteLine("GetHDDSerialNumberWMI: " + CogentLicenseService.GetHDDSerialNumberWMI());
    }
}
