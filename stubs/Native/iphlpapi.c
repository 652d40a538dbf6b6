/* Stand-in for SendARP of the Windows iphlpapi.dll, used by LicenseGenerator's
 * CogentLicenseService.GetMacAddressDLL under Mono on Linux (mapped by the dllmap in
 * LicenseGenerator.dll.config). It does not send ARP: it reports the hardware address
 * of the local interface that holds DestIP (an IPv4 address in network byte order,
 * as IPAddress.Address gives it), read from this machine.
 * Returns 0 (NO_ERROR) on success, else a Windows error code. */
#include <string.h>
#include <unistd.h>
#include <ifaddrs.h>
#include <net/if.h>
#include <netinet/in.h>
#include <sys/ioctl.h>
#include <sys/socket.h>

#define ERROR_BAD_NET_NAME      67
#define ERROR_INVALID_PARAMETER 87
#define ERROR_BUFFER_OVERFLOW   111
#define ERROR_GEN_FAILURE       31

int SendARP(unsigned int DestIP, unsigned int SrcIP, unsigned char *pMacAddr, unsigned int *PhyAddrLen)
{
    struct ifaddrs *list, *a;
    struct ifreq ifr;
    int found = 0, s;
    (void)SrcIP;

    if (pMacAddr == NULL || PhyAddrLen == NULL || *PhyAddrLen == 0)
        return ERROR_INVALID_PARAMETER;
    if (getifaddrs(&list) != 0)
        return ERROR_GEN_FAILURE;
    memset(&ifr, 0, sizeof ifr);
    for (a = list; a != NULL; a = a->ifa_next) {
        if (a->ifa_addr != NULL && a->ifa_addr->sa_family == AF_INET &&
            ((struct sockaddr_in *)a->ifa_addr)->sin_addr.s_addr == DestIP) {
            strncpy(ifr.ifr_name, a->ifa_name, IFNAMSIZ - 1);
            found = 1;
            break;
        }
    }
    freeifaddrs(list);
    if (!found)
        return ERROR_BAD_NET_NAME;

    s = socket(AF_INET, SOCK_DGRAM, 0);
    if (s < 0)
        return ERROR_GEN_FAILURE;
    if (ioctl(s, SIOCGIFHWADDR, &ifr) != 0) {
        close(s);
        return ERROR_GEN_FAILURE;
    }
    close(s);
    if (*PhyAddrLen < 6) {
        *PhyAddrLen = 6;
        return ERROR_BUFFER_OVERFLOW;
    }
    memcpy(pMacAddr, ifr.ifr_hwaddr.sa_data, 6);
    *PhyAddrLen = 6;
    return 0;
}
