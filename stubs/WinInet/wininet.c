/* Stand-in for wininet.dll's InternetGetConnectedState (Windows' own "is this machine online" answer): reports a LAN
 * connection when the IPv4 route table has a default route. The table is /proc/net/route, or the file named by
 * BRABEZA_ROUTE_TABLE (the same one the route-table stand-in reads). Built by gcc into the program's folder as
 * libwininet.dll.so, the name .NET probes for [DllImport("wininet.dll")] here. */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

#define INTERNET_CONNECTION_LAN 0x02

int InternetGetConnectedState(int *description, int reserved)
{
    const char *path = getenv("BRABEZA_ROUTE_TABLE");
    char line[512], iface[64];
    unsigned int destination, gateway, flags, mask;
    int connected = 0;
    FILE *table;

    (void)reserved;
    if (path == NULL || *path == '\0')
        path = "/proc/net/route";
    if (description != NULL)
        *description = 0;

    table = fopen(path, "r");
    if (table == NULL)
        return 0;
    if (fgets(line, sizeof line, table) != NULL) /* header */
    {
        while (fgets(line, sizeof line, table) != NULL)
        {
            /* Iface Destination Gateway Flags RefCnt Use Metric Mask ... ; flag 0x1 = route is up */
            if (sscanf(line, "%63s %x %x %x %*s %*s %*s %x", iface, &destination, &gateway, &flags, &mask) == 5
                && destination == 0 && mask == 0 && (flags & 0x1))
            {
                connected = 1;
                break;
            }
        }
    }
    fclose(table);

    if (connected && description != NULL)
        *description = INTERNET_CONNECTION_LAN;
    return connected;
}
