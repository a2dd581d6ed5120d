/* Stand-in for the Windows user32, iphlpapi and dnsapi entry points BrabeZa.exe (001) calls
 * through P/Invoke, for running it under Mono on Linux (mapped by <dllmap> in BrabeZa.exe.config).
 * - user32: window activation and the system-menu calls succeed without doing anything (the X11
 *   window manager places windows); GetMenuItemInfo reports failure so the menu text is kept.
 * - iphlpapi: GetIpForwardTable reads the host's IPv4 route table from /proc/net/route; routes
 *   created or deleted through Create/DeleteIpForwardEntry are kept in an overlay of this process
 *   (the host's real table is never changed) and show in later reads.
 * - dnsapi: DnsFlushResolverCache has no resolver cache to flush here and reports success.
 */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <stdint.h>
#include <net/if.h>
#include <pthread.h>

typedef uint32_t DWORD;

typedef struct {
    DWORD dwForwardDest, dwForwardMask, dwForwardPolicy, dwForwardNextHop, dwForwardIfIndex,
          dwForwardType, dwForwardProto, dwForwardAge, dwForwardNextHopAS,
          dwForwardMetric1, dwForwardMetric2, dwForwardMetric3, dwForwardMetric4, dwForwardMetric5;
} MIB_IPFORWARDROW;

#define ERROR_INSUFFICIENT_BUFFER 122
#define ERROR_NOT_FOUND 1168
#define ERROR_OBJECT_ALREADY_EXISTS 5010
#define MAX_OVERLAY 256

static MIB_IPFORWARDROW added[MAX_OVERLAY], deleted[MAX_OVERLAY];
static int added_count, deleted_count;
static pthread_mutex_t overlay_lock = PTHREAD_MUTEX_INITIALIZER;

static int same_route(const MIB_IPFORWARDROW *a, const MIB_IPFORWARDROW *b)
{
    return a->dwForwardDest == b->dwForwardDest && a->dwForwardMask == b->dwForwardMask &&
           a->dwForwardNextHop == b->dwForwardNextHop && a->dwForwardIfIndex == b->dwForwardIfIndex;
}

static int find(const MIB_IPFORWARDROW *list, int count, const MIB_IPFORWARDROW *row)
{
    for (int i = 0; i < count; i++)
        if (same_route(&list[i], row)) return i;
    return -1;
}

/* Reads /proc/net/route (addresses are hex in network byte order, as Windows keeps them). */
static int read_routes(MIB_IPFORWARDROW *rows, int max)
{
    FILE *f = fopen("/proc/net/route", "r");
    char line[512], iface[64];
    unsigned dest, gw, flags, refcnt, use, metric, mask;
    int n = 0;
    if (!f) return 0;
    if (!fgets(line, sizeof line, f)) { fclose(f); return 0; }
    while (fgets(line, sizeof line, f) && n < max) {
        if (sscanf(line, "%63s %x %x %x %u %u %u %x", iface, &dest, &gw, &flags, &refcnt, &use, &metric, &mask) != 8)
            continue;
        MIB_IPFORWARDROW r;
        memset(&r, 0, sizeof r);
        r.dwForwardDest = dest;
        r.dwForwardMask = mask;
        r.dwForwardNextHop = gw;
        r.dwForwardIfIndex = if_nametoindex(iface);
        r.dwForwardType = (flags & 0x2) ? 4 : 3;   /* RTF_GATEWAY: indirect, else direct */
        r.dwForwardProto = 3;                       /* static (netmgmt) */
        r.dwForwardMetric1 = metric;
        rows[n++] = r;
    }
    fclose(f);
    return n;
}

int GetIpForwardTable(void *table, DWORD *size, int order)
{
    MIB_IPFORWARDROW rows[1024];
    int n, i, total = 0;
    (void)order;
    pthread_mutex_lock(&overlay_lock);
    n = read_routes(rows, 1024 - MAX_OVERLAY);
    for (i = 0; i < n; i++)
        if (find(deleted, deleted_count, &rows[i]) < 0) rows[total++] = rows[i];
    for (i = 0; i < added_count; i++)
        if (find(rows, total, &added[i]) < 0) rows[total++] = added[i];
    pthread_mutex_unlock(&overlay_lock);

    DWORD need = sizeof(DWORD) + total * sizeof(MIB_IPFORWARDROW);
    if (table == NULL || *size < need) { *size = need; return ERROR_INSUFFICIENT_BUFFER; }
    *(DWORD *)table = total;
    memcpy((char *)table + sizeof(DWORD), rows, total * sizeof(MIB_IPFORWARDROW));
    *size = need;
    return 0;
}

int CreateIpForwardEntry(MIB_IPFORWARDROW *row)
{
    int result = 0, i;
    pthread_mutex_lock(&overlay_lock);
    if ((i = find(deleted, deleted_count, row)) >= 0) deleted[i] = deleted[--deleted_count];
    else if (find(added, added_count, row) >= 0) result = ERROR_OBJECT_ALREADY_EXISTS;
    else if (added_count < MAX_OVERLAY) added[added_count++] = *row;
    else result = ERROR_INSUFFICIENT_BUFFER;
    pthread_mutex_unlock(&overlay_lock);
    return result;
}

int DeleteIpForwardEntry(MIB_IPFORWARDROW *row)
{
    int result = 0, i;
    pthread_mutex_lock(&overlay_lock);
    if ((i = find(added, added_count, row)) >= 0) added[i] = added[--added_count];
    else if (deleted_count < MAX_OVERLAY) deleted[deleted_count++] = *row;
    else result = ERROR_NOT_FOUND;
    pthread_mutex_unlock(&overlay_lock);
    return result;
}

unsigned DnsFlushResolverCache(void) { return 1; }

int SetForegroundWindow(void *hwnd) { return hwnd != NULL; }
int ShowWindow(void *hwnd, int cmd) { (void)cmd; return hwnd != NULL; }
void *SendMessage(void *hwnd, int msg, void *wparam, void *lparam) { (void)hwnd; (void)msg; (void)wparam; (void)lparam; return NULL; }
void *GetSystemMenu(void *hwnd, int revert) { (void)revert; return hwnd; }
int GetMenuItemInfo(void *menu, unsigned item, int byPosition, void *info) { (void)menu; (void)item; (void)byPosition; (void)info; return 0; }
int SetMenuItemInfo(void *menu, unsigned item, int byPosition, void *info) { (void)menu; (void)item; (void)byPosition; (void)info; return 0; }
