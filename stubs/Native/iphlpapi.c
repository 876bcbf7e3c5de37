/* Stand-in for Iphlpapi.dll (Windows IP Helper), built by Native.csproj as libIphlpapi.so.
 * Only SendARP, which Vista.Net.Utilities calls to learn the MAC address of an IPv4 host.
 * It answers from this machine: the kernel's ARP table (/proc/net/arp) for a neighbour, and
 * the interface's own address (/sys/class/net/IF/address) when the IP is one of ours. */
#include <arpa/inet.h>
#include <ifaddrs.h>
#include <netinet/in.h>
#include <stdio.h>
#include <string.h>

#define NO_ERROR 0
#define ERROR_BAD_NET_NAME 67
#define ERROR_INVALID_PARAMETER 87

static int parse_mac(const char *text, unsigned char mac[6])
{
    unsigned int b[6];
    if (sscanf(text, "%x:%x:%x:%x:%x:%x", &b[0], &b[1], &b[2], &b[3], &b[4], &b[5]) != 6)
        return 0;
    for (int i = 0; i < 6; i++) mac[i] = (unsigned char)b[i];
    /* an incomplete ARP entry reads 00:00:00:00:00:00 */
    return (b[0] | b[1] | b[2] | b[3] | b[4] | b[5]) != 0;
}

static int from_arp_table(const char *ip, unsigned char mac[6])
{
    char line[256], addr[64], hw[64];
    FILE *f = fopen("/proc/net/arp", "r");
    int found = 0;
    if (!f) return 0;
    if (fgets(line, sizeof line, f)) /* header */
        while (!found && fgets(line, sizeof line, f))
            if (sscanf(line, "%63s %*s %*s %63s", addr, hw) == 2 && strcmp(addr, ip) == 0)
                found = parse_mac(hw, mac);
    fclose(f);
    return found;
}

static int from_own_interface(unsigned int ip, unsigned char mac[6])
{
    struct ifaddrs *list, *i;
    int found = 0;
    if (getifaddrs(&list) != 0) return 0;
    for (i = list; i && !found; i = i->ifa_next) {
        if (!i->ifa_addr || i->ifa_addr->sa_family != AF_INET) continue;
        if (((struct sockaddr_in *)i->ifa_addr)->sin_addr.s_addr != ip) continue;
        char path[128], text[64];
        snprintf(path, sizeof path, "/sys/class/net/%s/address", i->ifa_name);
        FILE *f = fopen(path, "r");
        if (f) {
            if (fgets(text, sizeof text, f)) found = parse_mac(text, mac);
            fclose(f);
        }
    }
    freeifaddrs(list);
    return found;
}

/* DestIP and SrcIP are IPv4 addresses in network byte order, as on Windows. */
unsigned int SendARP(unsigned int DestIP, unsigned int SrcIP, void *pMacAddr, unsigned int *PhyAddrLen)
{
    unsigned char mac[6];
    char ip[INET_ADDRSTRLEN];
    struct in_addr a;
    (void)SrcIP;
    if (!pMacAddr || !PhyAddrLen || *PhyAddrLen == 0) return ERROR_INVALID_PARAMETER;
    a.s_addr = DestIP;
    inet_ntop(AF_INET, &a, ip, sizeof ip);
    if (!from_arp_table(ip, mac) && !from_own_interface(DestIP, mac)) return ERROR_BAD_NET_NAME;
    unsigned int n = *PhyAddrLen < 6 ? *PhyAddrLen : 6;
    memcpy(pMacAddr, mac, n);
    *PhyAddrLen = n;
    return NO_ERROR;
}
