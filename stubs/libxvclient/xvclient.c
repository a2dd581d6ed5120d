/*
 * Stand-in for the native VPN client library (libxvclient / libfenvelix) behind 035 Xc.
 *
 * It exports the C functions that 035's facade calls, with the signatures its P/Invoke
 * declarations use. The API servers behind the real library are not rebuilt:
 *  - the VPN root (continents, countries, locations and their endpoints) is read from the
 *    data file "vpn_root.txt" in the client's settings path, which stands in for the location
 *    list the real library downloads after activation (format: see README.md);
 *  - favourites and recent places are kept in "favourites.txt" / "recents.txt" there;
 *  - the latest release announced by the server is read from "latest_app.txt" there, the in-app
 *    messages and subscription it sends an activated client from "in_app_messages.txt" and
 *    "subscription.txt";
 *  - every call that needs a server (activation, sign-in, subscription, MFA, web sign-in,
 *    credentials, connection status, permission to connect, support ticket, telemetry upload,
 *    speed-test upload, auto update, HTTP GET) fails with XC_CLIENT_REASON_NETWORK_ERROR, as
 *    it does when the API server is unreachable.
 * A client leaves the not-activated state only through xc_stub_test_set_activated(), which is
 * not part of the library's API and is called by tests alone.
 */
#define _GNU_SOURCE
#include <errno.h>
#include <fcntl.h>
#include <netdb.h>
#include <poll.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <sys/socket.h>
#include <unistd.h>

#define EXPORT __attribute__((visibility("default")))
/* Objects are released by the managed finalizer thread while other threads use them. */
#define REF(x) __atomic_add_fetch(&(x)->refs, 1, __ATOMIC_SEQ_CST)
#define UNREF(x) __atomic_sub_fetch(&(x)->refs, 1, __ATOMIC_SEQ_CST)

/* values of the library's enums (equal to the managed Xc enums) */
enum { ST_UNINITIALIZED = 0, ST_ACTIVATING = 1, ST_NOT_ACTIVATED = 2, ST_ACTIVATED = 6 };
enum { R_SUCCESS = 0, R_NETWORK_ERROR = 7 };
enum { U_VPN_ROOT = 1, U_SUBSCRIPTION = 2, U_SMART_LOCATION = 3, U_IN_APP_MESSAGES = 4, U_REFRESH_DONE = 5, U_LATEST_APP = 8 };
enum { LOG_INFO = 2 };
enum { ACCD_SUCCESS = 0, ACCD_DNS_FAILED = 3, ACCD_CONN_TIMEOUT = 4, ACCD_UNKNOWN = 9 };
#define PROTO_AUTOMATIC (1u << 9)

typedef void (*log_cb)(void *, int, const char *);
typedef void (*state_cb)(void *, int, int);
typedef void (*update_cb)(void *, int);
typedef void (*str_cb)(void *, const char *);
typedef void (*reason_cb)(void *, int);
typedef void (*reason_ptr_cb)(void *, int, void *);
typedef void (*reason_str_cb)(void *, int, const char *);
typedef void (*reason_bool_cb)(void *, int, uint8_t);
typedef void (*get_cb)(void *, int, int, const char *);
typedef void (*place_cb)(void *, void *);

typedef struct { /* xc_client_callbacks, 64 bytes */
    void *context; state_cb activation_state_changed; update_cb update; log_cb log;
    void *analytics_event, *post_socket_create, *pre_socket_close; str_cb soldavel_event;
} callbacks_t;

typedef struct { /* xc_client_options, 112 bytes */
    const char *api_host; int32_t api_discovery_behavior; const char *settings_path, *icons_path;
    uint32_t supported_protocols, obfs_udp, obfs_tcp, obfs_helium_udp, obfs_helium_tcp;
    void *test_refresh_schedule; const char *locale; uint8_t staging; const char *conn_status_override;
    int32_t auto_update_channel, dns_resolver_type; uint32_t instance_id; const char *tenant;
} options_t;

typedef struct { /* xc_global_options, 104 bytes */
    uint8_t obfskey[32]; int32_t os_name; const char *os_version, *client_version;
    int32_t app_variant; const char *installation_id; uint8_t data_file_key[16], data_file_iv[16];
} global_options_t;

static char *sdup(const char *s) { return s ? strdup(s) : NULL; }

/* ---- VPN root data ---- */
typedef struct { char *key, *value; } option_t;
typedef struct {
    uint32_t protocol; char *host, *ip, *obfs, *username, *password, *secret, *location_name;
    uint16_t port; option_t *opts; int nopts;
} endpoint_t;
typedef struct { uint64_t id; char *name, *icon; uint32_t place_id; int country; endpoint_t *eps; int neps; } location_t;
typedef struct { char *id, *code, *name, *icon; uint32_t place_id; int *locs; int nlocs; } country_t;
typedef struct { char *id, *name; int *ctrs; int nctrs; } continent_t;
typedef struct {
    int refs; continent_t *conts; int nconts; country_t *ctrs; int nctrs;
    location_t *locs; int nlocs; int *recommended; int nrec;
} root_t;

#define PUSH(arr, n) (arr = realloc(arr, sizeof(*(arr)) * ((n) + 1)), memset(&(arr)[n], 0, sizeof(*(arr))), &(arr)[(n)++])

static const struct { const char *name; uint32_t bit; } protocols[] = {
    {"openvpn_udp", 1u << 0}, {"openvpn_tcp", 1u << 1}, {"pptp", 1u << 2}, {"l2tp", 1u << 3},
    {"cisco_ipsec", 1u << 4}, {"ikev2", 1u << 5}, {"sstp", 1u << 6}, {"helium_udp", 1u << 7},
    {"helium_tcp", 1u << 8}, {"wireguard", 1u << 10}, {NULL, 0}};

static uint32_t protocol_bit(const char *name) {
    for (int i = 0; protocols[i].name; i++) if (!strcmp(protocols[i].name, name)) return protocols[i].bit;
    return (uint32_t)strtoul(name, NULL, 0);
}

static const char *protocol_name(uint32_t bit) {
    for (int i = 0; protocols[i].name; i++) if (protocols[i].bit == bit) return protocols[i].name;
    return "unknown";
}

static char *path_in(const char *dir, const char *file) {
    char *p = NULL;
    if (!dir || !*dir) return NULL;
    if (asprintf(&p, "%s/%s", dir, file) < 0) return NULL;
    return p;
}

/* Splits a line at '|' into at most max fields; returns the count. */
static int split(char *line, char **f, int max) {
    int n = 0;
    line[strcspn(line, "\r\n")] = 0;
    while (n < max) { f[n++] = line; char *bar = strchr(line, '|'); if (!bar) break; *bar = 0; line = bar + 1; }
    for (int i = n; i < max; i++) f[i] = "";
    return n;
}

static root_t *root_load(const char *settings_path) {
    char *path = path_in(settings_path, "vpn_root.txt");
    FILE *fp = path ? fopen(path, "r") : NULL;
    free(path);
    if (!fp) return NULL;
    root_t *r = calloc(1, sizeof *r);
    r->refs = 1;
    char line[2048], *f[10];
    uint32_t next_place = 1;
    while (fgets(line, sizeof line, fp)) {
        if (line[0] == '#' || line[0] == '\n') continue;
        int n = split(line, f, 10);
        if (!strcmp(f[0], "continent") && n >= 3) {
            continent_t *c = PUSH(r->conts, r->nconts);
            c->id = sdup(f[1]); c->name = sdup(f[2]);
        } else if (!strcmp(f[0], "country") && n >= 4 && r->nconts) {
            country_t *c = PUSH(r->ctrs, r->nctrs);
            c->id = sdup(f[1]); c->code = sdup(f[2]); c->name = sdup(f[3]); c->icon = sdup(f[4]);
            c->place_id = next_place++;
            continent_t *ct = &r->conts[r->nconts - 1];
            *PUSH(ct->ctrs, ct->nctrs) = r->nctrs - 1;
        } else if (!strcmp(f[0], "location") && n >= 3 && r->nctrs) {
            location_t *l = PUSH(r->locs, r->nlocs);
            l->id = strtoull(f[1], NULL, 10); l->name = sdup(f[2]); l->icon = sdup(f[3]);
            l->place_id = next_place++; l->country = r->nctrs - 1;
            country_t *c = &r->ctrs[l->country];
            *PUSH(c->locs, c->nlocs) = r->nlocs - 1;
        } else if (!strcmp(f[0], "endpoint") && n >= 5 && r->nlocs) {
            location_t *l = &r->locs[r->nlocs - 1];
            endpoint_t *e = PUSH(l->eps, l->neps);
            e->protocol = protocol_bit(f[1]); e->host = sdup(f[2]); e->ip = sdup(f[3]);
            e->port = (uint16_t)atoi(f[4]); e->obfs = sdup(f[5]); e->username = sdup(f[6]);
            e->password = sdup(f[7]); e->secret = sdup(f[8]); e->location_name = sdup(l->name);
        } else if (!strcmp(f[0], "option") && n >= 3 && r->nlocs && r->locs[r->nlocs - 1].neps) {
            location_t *l = &r->locs[r->nlocs - 1];
            endpoint_t *e = &l->eps[l->neps - 1];
            option_t *o = PUSH(e->opts, e->nopts);
            o->key = sdup(f[1]); o->value = sdup(f[2]);
        } else if (!strcmp(f[0], "recommended") && n >= 2) {
            for (int i = 0; i < r->nctrs; i++)
                if (!strcmp(r->ctrs[i].code, f[1])) *PUSH(r->recommended, r->nrec) = i;
        }
    }
    fclose(fp);
    return r;
}

static void endpoint_free_fields(endpoint_t *e) {
    free(e->host); free(e->ip); free(e->obfs); free(e->username); free(e->password);
    free(e->secret); free(e->location_name);
    for (int i = 0; i < e->nopts; i++) { free(e->opts[i].key); free(e->opts[i].value); }
    free(e->opts);
}

static void root_release(root_t *r) {
    if (!r || UNREF(r) > 0) return;
    for (int i = 0; i < r->nconts; i++) { free(r->conts[i].id); free(r->conts[i].name); free(r->conts[i].ctrs); }
    for (int i = 0; i < r->nctrs; i++) {
        country_t *c = &r->ctrs[i];
        free(c->id); free(c->code); free(c->name); free(c->icon); free(c->locs);
    }
    for (int i = 0; i < r->nlocs; i++) {
        location_t *l = &r->locs[i];
        for (int j = 0; j < l->neps; j++) endpoint_free_fields(&l->eps[j]);
        free(l->name); free(l->icon); free(l->eps);
    }
    free(r->conts); free(r->ctrs); free(r->locs); free(r->recommended); free(r);
}

/* A reference into a root: the root itself, a continent, a country or a location. */
typedef struct { root_t *root; int index; } ref_t;
/* A list of indexes into a root's continents, countries or locations. */
typedef struct { root_t *root; int *idx; int n; } list_t;

static ref_t *ref_new(root_t *r, int index) { ref_t *x = malloc(sizeof *x); x->root = r; x->index = index; REF(r); return x; }
static void ref_free(ref_t *x) { if (x) { root_release(x->root); free(x); } }
static list_t *list_new(root_t *r, const int *idx, int n) {
    list_t *l = calloc(1, sizeof *l);
    l->root = r; REF(r);
    l->idx = malloc(sizeof(int) * (n ? n : 1)); l->n = n;
    if (n) memcpy(l->idx, idx, sizeof(int) * n);
    return l;
}
static void list_free(list_t *l) { if (l) { root_release(l->root); free(l->idx); free(l); } }

/* ---- place lists (favourites, recent places), saved in the settings path ---- */
typedef struct { int refs; uint32_t *ids; int n; char *path; } placeset_t;

static placeset_t *placeset_load(const char *settings_path, const char *file) {
    placeset_t *p = calloc(1, sizeof *p);
    p->refs = 1; p->path = path_in(settings_path, file);
    FILE *fp = p->path ? fopen(p->path, "r") : NULL;
    unsigned long id;
    while (fp && fscanf(fp, "%lu", &id) == 1) *PUSH(p->ids, p->n) = (uint32_t)id;
    if (fp) fclose(fp);
    return p;
}
static void placeset_save(placeset_t *p) {
    FILE *fp = p->path ? fopen(p->path, "w") : NULL;
    if (!fp) return;
    for (int i = 0; i < p->n; i++) fprintf(fp, "%u\n", p->ids[i]);
    fclose(fp);
}
static void placeset_release(placeset_t *p) { if (p && UNREF(p) == 0) { free(p->ids); free(p->path); free(p); } }

/* ---- SOLDAVEL telemetry manager ---- */
typedef struct {
    int refs; callbacks_t cb; int enabled; unsigned queued;
    uint32_t next_session, next_connection, next_attempt, session, connection, attempt;
    char session_id[37], connection_id[37], attempt_id[37];
    char *experiment, *dns_config_method, *nw_identifier, *device_brand;
    int network_lock_state, split_tunneling_mode, nw_type, nw_reachability, battery, idle, battery_opt;
} soldavel_t;

static void new_uuid(char *out) {
    unsigned char b[16] = {0};
    int fd = open("/dev/urandom", O_RDONLY);
    if (fd >= 0) { if (read(fd, b, sizeof b) < 0) b[0] = 0; close(fd); }
    b[6] = (b[6] & 0x0f) | 0x40; b[8] = (b[8] & 0x3f) | 0x80;
    sprintf(out, "%02x%02x%02x%02x-%02x%02x-%02x%02x-%02x%02x-%02x%02x%02x%02x%02x%02x",
            b[0], b[1], b[2], b[3], b[4], b[5], b[6], b[7], b[8], b[9], b[10], b[11], b[12], b[13], b[14], b[15]);
}

static void soldavel_event(soldavel_t *m, const char *type, const char *details) {
    if (!m->enabled) return;
    char *json = NULL;
    if (asprintf(&json, "{\"type\":\"%s\",\"session_id\":\"%s\",\"connection_id\":\"%s\",\"attempt_id\":\"%s\"%s%s}",
                 type, m->session_id, m->connection_id, m->attempt_id, details ? "," : "", details ? details : "") < 0)
        return;
    m->queued++;
    if (m->cb.soldavel_event) m->cb.soldavel_event(m->cb.context, json);
    free(json);
}

/* ---- client ---- */
typedef struct {
    callbacks_t cb; char *api_host, *settings_path, *locale, *tenant;
    uint32_t supported_protocols, selected_protocol; int state, running, test_mode;
    root_t *root; placeset_t *favourites, *recents; soldavel_t *soldavel;
    int network_type; char *network_id; unsigned heartbeats;
} client_t;

static void client_log(client_t *c, const char *msg) { if (c->cb.log) c->cb.log(c->cb.context, LOG_INFO, msg); }
static void set_state(client_t *c, int state, int reason) {
    c->state = state;
    if (c->cb.activation_state_changed) c->cb.activation_state_changed(c->cb.context, state, reason);
}
static void update(client_t *c, int what) { if (c->cb.update) c->cb.update(c->cb.context, what); }

static global_options_t global_opts;
static char *global_os_version, *global_client_version, *global_installation_id, *global_user_agent;

EXPORT int xc_global_init(const global_options_t *o) {
    if (!o || !o->client_version) return 1;
    global_opts = *o;
    free(global_os_version); free(global_client_version); free(global_installation_id); free(global_user_agent);
    global_os_version = sdup(o->os_version); global_client_version = sdup(o->client_version);
    global_installation_id = sdup(o->installation_id);
    if (asprintf(&global_user_agent, "xvclient/%s (os %d; %s)", global_client_version, o->os_name,
                 global_os_version ? global_os_version : "") < 0) global_user_agent = NULL;
    return 0;
}
EXPORT const char *xc_global_user_agent(void) { return global_user_agent; }
EXPORT const char *fenvelix_version(void) { return "0.0.0-stand-in"; }
EXPORT void xc_free(void *p) { free(p); }

EXPORT client_t *xc_client_new(const callbacks_t *cb, const options_t *o, int test_mode) {
    client_t *c = calloc(1, sizeof *c);
    if (cb) c->cb = *cb;
    if (o) {
        c->api_host = sdup(o->api_host); c->settings_path = sdup(o->settings_path);
        c->locale = sdup(o->locale); c->tenant = sdup(o->tenant);
        c->supported_protocols = o->supported_protocols;
    }
    c->selected_protocol = PROTO_AUTOMATIC;
    c->test_mode = test_mode;
    c->state = ST_UNINITIALIZED;
    c->favourites = placeset_load(c->settings_path, "favourites.txt");
    c->recents = placeset_load(c->settings_path, "recents.txt");
    c->soldavel = calloc(1, sizeof *c->soldavel);
    c->soldavel->refs = 1; c->soldavel->cb = c->cb;
    return c;
}

EXPORT void xc_soldavel_mgr_delete(soldavel_t *m);

EXPORT void xc_client_delete(client_t *c) {
    if (!c) return;
    /* the callbacks belong to the client: a manager that outlives it raises no more events */
    c->soldavel->cb.soldavel_event = NULL;
    root_release(c->root); placeset_release(c->favourites); placeset_release(c->recents);
    xc_soldavel_mgr_delete(c->soldavel);
    free(c->api_host); free(c->settings_path); free(c->locale); free(c->tenant); free(c->network_id);
    free(c);
}

EXPORT void xc_client_run(client_t *c) {
    if (c->running) return;
    c->running = 1;
    client_log(c, "client started");
    /* No stored activation: the client is not activated until the API server accepts one. */
    if (c->state == ST_UNINITIALIZED) set_state(c, ST_NOT_ACTIVATED, R_SUCCESS);
}
EXPORT void xc_client_stop(client_t *c) { if (c->running) { c->running = 0; client_log(c, "client stopped"); } }
EXPORT int xc_client_get_activation_state(client_t *c) { return c->state; }

/* Test hook, not part of the library's API: puts the client into the activated state and
 * loads the VPN root from its settings path, as a successful activation would. */
EXPORT void xc_stub_test_set_activated(client_t *c) {
    root_release(c->root);
    c->root = root_load(c->settings_path);
    set_state(c, ST_ACTIVATED, R_SUCCESS);
    update(c, U_VPN_ROOT);
    update(c, U_SUBSCRIPTION);
    update(c, U_IN_APP_MESSAGES);
}

/* activation requests: kept so that activation can be attempted; the server refuses */
typedef struct { char *kind, *user, *secret; } activation_request_t;
static activation_request_t *activation_request(const char *kind, const char *user, const char *secret) {
    activation_request_t *r = calloc(1, sizeof *r);
    r->kind = sdup(kind); r->user = sdup(user); r->secret = sdup(secret);
    return r;
}
EXPORT activation_request_t *xc_client_create_activation_request_user_pass(client_t *c, const char *u, const char *p) { return activation_request("user_pass", u, p); }
EXPORT activation_request_t *xc_client_create_activation_request_code(client_t *c, const char *code) { return activation_request("code", NULL, code); }
EXPORT activation_request_t *xc_client_create_activation_request_free_trial(client_t *c, const char *email) { return activation_request("free_trial", email, NULL); }
EXPORT void xc_activation_request_delete(activation_request_t *r) { if (r) { free(r->kind); free(r->user); free(r->secret); free(r); } }
EXPORT void xc_activation_request_set_idfa(activation_request_t *r, const char *t, int limited) {}
EXPORT void xc_activation_request_set_installation_id_signature(activation_request_t *r, const char *s) {}
EXPORT void xc_activation_request_set_referrer(activation_request_t *r, const char *s) {}
EXPORT void xc_activation_request_set_search_ads_json(activation_request_t *r, const char *s) {}
EXPORT void xc_activation_request_set_receipt(activation_request_t *r, const uint8_t *b, uint64_t n) {}
EXPORT void xc_activation_request_set_utm_campaign(activation_request_t *r, const char *s) {}
EXPORT void xc_activation_request_set_iap_aware(activation_request_t *r) {}
EXPORT void xc_activation_request_set_device_information(activation_request_t *r, void *info) {}
EXPORT void *xc_activation_request_device_information_new(void) { return calloc(1, 1); }
EXPORT void xc_activation_request_device_information_set_manufacturer(void *i, const char *s) {}
EXPORT void xc_activation_request_device_information_set_bios_id(void *i, const char *s) {}
EXPORT void xc_activation_request_device_information_set_platform(void *i, const char *s) {}
EXPORT void xc_activation_request_device_information_set_oem(void *i, const char *s) {}
EXPORT void xc_activation_request_device_information_delete(void *i) { free(i); }

EXPORT void xc_client_activate(client_t *c, activation_request_t *r) {
    char msg[256];
    snprintf(msg, sizeof msg, "activation (%s) failed: API server %s unreachable", r ? r->kind : "?",
             c->api_host ? c->api_host : "(none)");
    set_state(c, ST_ACTIVATING, R_SUCCESS);
    client_log(c, msg);
    /* Not activated: no locations, as after a sign-out. */
    root_release(c->root); c->root = NULL;
    set_state(c, ST_NOT_ACTIVATED, R_NETWORK_ERROR);
    update(c, U_VPN_ROOT);
}
EXPORT void xc_client_cancel_activation(client_t *c) { if (c->state == ST_ACTIVATING) set_state(c, ST_NOT_ACTIVATED, R_SUCCESS); }
EXPORT void xc_client_sign_out(client_t *c) {
    root_release(c->root); c->root = NULL;
    set_state(c, ST_NOT_ACTIVATED, R_SUCCESS);
    update(c, U_VPN_ROOT);
    update(c, U_SUBSCRIPTION);
}
/* The latest release the API server announces (to every client, activated or not) is read from
 * "<settings path>/latest_app.txt", one line "<version>|<website url>"; absent file: none. */
typedef struct { char *version, *url; } latest_app_t;
EXPORT latest_app_t *xc_client_copy_latest_app(client_t *c) {
    char *path = path_in(c->settings_path, "latest_app.txt");
    FILE *fp = path ? fopen(path, "r") : NULL;
    free(path);
    if (!fp) return NULL;
    char line[1024], *f[2];
    latest_app_t *a = NULL;
    if (fgets(line, sizeof line, fp) && split(line, f, 2) == 2) {
        a = calloc(1, sizeof *a); a->version = sdup(f[0]); a->url = sdup(f[1]);
    }
    fclose(fp);
    return a;
}
EXPORT const char *xc_latest_app_get_version_string(latest_app_t *a) { return a ? a->version : NULL; }
EXPORT const char *xc_latest_app_get_website_url(latest_app_t *a) { return a ? a->url : NULL; }
EXPORT void xc_latest_app_delete(latest_app_t *a) { if (a) { free(a->version); free(a->url); free(a); } }

EXPORT int xc_client_maybe_refresh(client_t *c, int type) {
    latest_app_t *latest = xc_client_copy_latest_app(c);
    if (latest) { xc_latest_app_delete(latest); update(c, U_LATEST_APP); }
    if (c->state != ST_ACTIVATED) return 0;
    root_t *r = root_load(c->settings_path);
    if (r) { root_release(c->root); c->root = r; update(c, U_VPN_ROOT); update(c, U_SMART_LOCATION); }
    update(c, U_IN_APP_MESSAGES);
    update(c, U_REFRESH_DONE);
    return 1;
}
EXPORT void xc_client_network_changed(client_t *c, int type, const char *id) {
    c->network_type = type; free(c->network_id); c->network_id = sdup(id);
}
EXPORT uint32_t xc_client_get_selected_vpn_protocol(client_t *c) { return c->selected_protocol; }
EXPORT void xc_client_set_selected_vpn_protocol(client_t *c, uint32_t p) { c->selected_protocol = p; }

EXPORT char *xc_client_copy_diagnostics(client_t *c, int redacted) {
    char *s = NULL;
    if (asprintf(&s, "activation_state: %d\napi_host: %s\nsettings_path: %s\nrunning: %d\n"
                 "selected_protocol: 0x%x\nsupported_protocols: 0x%x\nnetwork: %d %s\n"
                 "continents: %d\ncountries: %d\nlocations: %d\nfavourites: %d\nrecent_places: %d\n"
                 "vpn_session_heartbeats: %u\n",
                 c->state, c->api_host ? c->api_host : "", redacted ? "<redacted>" : (c->settings_path ? c->settings_path : ""),
                 c->running, c->selected_protocol, c->supported_protocols, c->network_type,
                 redacted ? "<redacted>" : (c->network_id ? c->network_id : ""),
                 c->root ? c->root->nconts : 0, c->root ? c->root->nctrs : 0, c->root ? c->root->nlocs : 0,
                 c->favourites->n, c->recents->n, c->heartbeats) < 0) return NULL;
    return s;
}

/* server-backed calls: the API server is unreachable */
EXPORT void xc_client_fetch_conn_status(client_t *c, void *ctx, reason_ptr_cb cb) { cb(ctx, R_NETWORK_ERROR, NULL); }
EXPORT void xc_client_fetch_credentials(client_t *c, void *ctx, reason_ptr_cb cb) { cb(ctx, R_NETWORK_ERROR, NULL); }
EXPORT void xc_client_request_auto_update(client_t *c, void *ctx, reason_ptr_cb cb) { cb(ctx, R_NETWORK_ERROR, NULL); }
EXPORT void xc_client_http_get_request(client_t *c, const char *url, void *ctx, get_cb cb) { cb(ctx, R_NETWORK_ERROR, 0, NULL); }
EXPORT void xc_client_request_mfa_code(client_t *c, void *ctx, reason_cb cb) { cb(ctx, R_NETWORK_ERROR); }
EXPORT void xc_client_validate_mfa_code(client_t *c, void *ctx, const char *code, reason_cb cb) { cb(ctx, R_NETWORK_ERROR); }
EXPORT void xc_client_send_setup_devices_email(client_t *c, void *ctx, reason_cb cb) { cb(ctx, R_NETWORK_ERROR); }
EXPORT void xc_client_send_web_sign_in_request(client_t *c, void *ctx, void *req, reason_ptr_cb cb) { cb(ctx, R_NETWORK_ERROR, NULL); }
EXPORT void xc_client_sign_in_with_web_token(client_t *c, void *ctx, void *token, reason_ptr_cb cb) { cb(ctx, R_NETWORK_ERROR, NULL); }
EXPORT void xc_client_submit_speed_test_result(client_t *c, const char *buf, int len, void *ctx, reason_cb cb) { cb(ctx, R_NETWORK_ERROR); }
EXPORT void xc_client_submit_support_ticket(client_t *c, const char *msg, const char *details, void *ctx, reason_str_cb cb) { cb(ctx, R_NETWORK_ERROR, NULL); }
EXPORT void xc_client_cancel_support_ticket(client_t *c) {}

/* data the server would have sent: none */
EXPORT void *xc_client_copy_auto_update(client_t *c) { return NULL; }
EXPORT void *xc_client_copy_credentials(client_t *c) { return NULL; }
EXPORT void *xc_client_copy_last_known_non_vpn_conn_status(client_t *c) { return NULL; }

/* The subscription of an activated client is read from "<settings path>/subscription.txt", one line
 * "<id>|<expiration unix time>|<billing cycle>|<website url>"; absent file or not activated: none. */
typedef struct { uint64_t id, expiry; int cycle; char *url; } subscription_t;
EXPORT subscription_t *xc_client_copy_subscription(client_t *c) {
    char *path = c->state == ST_ACTIVATED ? path_in(c->settings_path, "subscription.txt") : NULL;
    FILE *fp = path ? fopen(path, "r") : NULL;
    free(path);
    if (!fp) return NULL;
    char line[1024], *f[4];
    subscription_t *x = NULL;
    if (fgets(line, sizeof line, fp) && split(line, f, 4) >= 3) {
        x = calloc(1, sizeof *x);
        x->id = strtoull(f[0], NULL, 10); x->expiry = strtoull(f[1], NULL, 10); x->cycle = atoi(f[2]); x->url = sdup(f[3]);
    }
    fclose(fp);
    return x;
}
EXPORT void xc_subscription_delete(subscription_t *x) { if (x) { free(x->url); free(x); } }
EXPORT uint64_t xc_subscription_get_subscription_id(subscription_t *x) { return x->id; }
EXPORT uint64_t xc_subscription_get_expiration_time(subscription_t *x) { return x->expiry; }
EXPORT int32_t xc_subscription_get_billing_cycle(subscription_t *x) { return x->cycle; }
EXPORT const char *xc_subscription_get_website_url(subscription_t *x) { return x->url; }
/* what the file does not give: none, or false */
EXPORT int32_t xc_subscription_get_is_business(subscription_t *x) { return 0; }
EXPORT int32_t xc_subscription_get_is_satisfied(subscription_t *x) { return 0; }
EXPORT int32_t xc_subscription_get_is_renewable(subscription_t *x) { return 0; }
EXPORT int32_t xc_subscription_get_is_auto_bill(subscription_t *x) { return 0; }
EXPORT int32_t xc_subscription_is_using_in_app_purchase(subscription_t *x) { return 0; }
EXPORT int32_t xc_subscription_is_last_auto_bill_failure(subscription_t *x) { return 0; }
EXPORT int32_t xc_subscription_is_email_address_set(subscription_t *x) { return 0; }
EXPORT int32_t xc_subscription_is_password_set(subscription_t *x) { return 0; }
EXPORT int32_t xc_subscription_get_free_trial_status(subscription_t *x) { return 0; }
EXPORT int32_t xc_subscription_current_payment_method(subscription_t *x) { return 0; }
EXPORT const char *xc_subscription_get_referral_dashboard_url(subscription_t *x) { return NULL; }
EXPORT const char *xc_subscription_get_referral_url(subscription_t *x) { return NULL; }
EXPORT const char *xc_subscription_last_in_app_purchase_transaction_id(subscription_t *x) { return NULL; }
EXPORT const char *xc_subscription_original_in_app_purchase_transaction_id(subscription_t *x) { return NULL; }
EXPORT void xc_subscription_get_experiments(subscription_t *x, void *ctx, void (*cb)(void *, const char **, uint64_t)) { cb(ctx, NULL, 0); }
EXPORT const char *xc_subscription_get_experiment_value(subscription_t *x, const char *key) { return NULL; }

/* The in-app messages the server sends an activated client are read from
 * "<settings path>/in_app_messages.txt", one a line "<id>|<message>|<button text>|<button url>";
 * absent file or not activated: none. */
typedef struct { char *id, *message, *button_text, *button_url; } message_t;
typedef struct { int n; message_t *items; } message_list_t;
static message_t *message_copy(const message_t *m) {
    message_t *x = calloc(1, sizeof *x);
    x->id = sdup(m->id); x->message = sdup(m->message); x->button_text = sdup(m->button_text); x->button_url = sdup(m->button_url);
    return x;
}
static void message_clear(message_t *m) { free(m->id); free(m->message); free(m->button_text); free(m->button_url); }
EXPORT void xc_in_app_message_delete(message_t *m) { if (m) { message_clear(m); free(m); } }
EXPORT message_list_t *xc_client_copy_in_app_message_list(client_t *c) {
    message_list_t *l = calloc(1, sizeof *l);
    char *path = c->state == ST_ACTIVATED ? path_in(c->settings_path, "in_app_messages.txt") : NULL;
    FILE *fp = path ? fopen(path, "r") : NULL;
    free(path);
    char line[2048], *f[4];
    while (fp && fgets(line, sizeof line, fp)) {
        if (split(line, f, 4) < 2) continue;
        message_t *m = PUSH(l->items, l->n);
        m->id = sdup(f[0]); m->message = sdup(f[1]); m->button_text = sdup(f[2]); m->button_url = sdup(f[3]);
    }
    if (fp) fclose(fp);
    return l;
}
EXPORT uint64_t xc_in_app_message_list_get_count(message_list_t *l) { return l ? l->n : 0; }
EXPORT message_t *xc_in_app_message_list_copy_item_at_index(message_list_t *l, uint64_t i) { return l && i < (uint64_t)l->n ? message_copy(&l->items[i]) : NULL; }
EXPORT void xc_in_app_message_list_delete(message_list_t *l) {
    if (!l) return;
    for (int i = 0; i < l->n; i++) message_clear(&l->items[i]);
    free(l->items); free(l);
}
EXPORT const char *xc_in_app_message_get_id(message_t *m) { return m ? m->id : NULL; }
EXPORT const char *xc_in_app_message_get_message(message_t *m) { return m ? m->message : NULL; }
EXPORT const char *xc_in_app_message_get_button_text(message_t *m) { return m ? m->button_text : NULL; }
EXPORT const char *xc_in_app_message_get_button_url(message_t *m) { return m ? m->button_url : NULL; }

/* web sign-in request: kept locally until sent (sending fails) */
EXPORT void *xc_client_create_web_sign_in_request(client_t *c, const char *email) { return sdup(email ? email : ""); }
EXPORT void xc_web_sign_in_request_set_device_name(void *r, const char *s) {}
EXPORT void xc_web_sign_in_request_set_os_name(void *r, const char *s) {}
EXPORT void xc_web_sign_in_request_set_os_version(void *r, const char *s) {}
EXPORT void xc_web_sign_in_request_delete(void *r) { free(r); }

/* ---- VPN root, continents, countries, locations ---- */
EXPORT ref_t *xc_client_copy_vpn_root(client_t *c) { return c->root ? ref_new(c->root, -1) : NULL; }
EXPORT ref_t *xc_client_copy_vpn_root_full(client_t *c) { return xc_client_copy_vpn_root(c); }
EXPORT void xc_vpn_root_delete(ref_t *x) { ref_free(x); }
EXPORT list_t *xc_vpn_root_copy_continent_list(ref_t *x) {
    int idx[x->root->nconts + 1];
    for (int i = 0; i < x->root->nconts; i++) idx[i] = i;
    return list_new(x->root, idx, x->root->nconts);
}
EXPORT list_t *xc_vpn_root_copy_recommended_list(ref_t *x) { return list_new(x->root, x->root->recommended, x->root->nrec); }

EXPORT uint64_t xc_continent_list_get_count(list_t *l) { return l ? l->n : 0; }
EXPORT ref_t *xc_continent_list_copy_item_at_index(list_t *l, uint64_t i) { return l && i < (uint64_t)l->n ? ref_new(l->root, l->idx[i]) : NULL; }
EXPORT void xc_continent_list_delete(list_t *l) { list_free(l); }
EXPORT const char *xc_continent_get_id(ref_t *x) { return x->root->conts[x->index].id; }
EXPORT const char *xc_continent_get_name(ref_t *x) { return x->root->conts[x->index].name; }
EXPORT list_t *xc_continent_copy_country_list(ref_t *x) { continent_t *c = &x->root->conts[x->index]; return list_new(x->root, c->ctrs, c->nctrs); }
EXPORT void xc_continent_delete(ref_t *x) { ref_free(x); }

EXPORT uint64_t xc_country_list_get_count(list_t *l) { return l ? l->n : 0; }
EXPORT ref_t *xc_country_list_copy_item_at_index(list_t *l, uint64_t i) { return l && i < (uint64_t)l->n ? ref_new(l->root, l->idx[i]) : NULL; }
EXPORT void xc_country_list_delete(list_t *l) { list_free(l); }
EXPORT ref_t *xc_country_dup(ref_t *x) { return x ? ref_new(x->root, x->index) : NULL; }
EXPORT const char *xc_country_get_id(ref_t *x) { return x->root->ctrs[x->index].id; }
EXPORT const char *xc_country_get_code(ref_t *x) { return x->root->ctrs[x->index].code; }
EXPORT const char *xc_country_get_name(ref_t *x) { return x->root->ctrs[x->index].name; }
EXPORT const char *xc_country_get_icon_path(ref_t *x) { return x->root->ctrs[x->index].icon; }
EXPORT uint32_t xc_country_get_place_id(ref_t *x) { return x->root->ctrs[x->index].place_id; }
EXPORT list_t *xc_country_copy_location_list(ref_t *x) { country_t *c = &x->root->ctrs[x->index]; return list_new(x->root, c->locs, c->nlocs); }
EXPORT void xc_country_delete(ref_t *x) { ref_free(x); }

EXPORT uint64_t xc_location_list_get_count(list_t *l) { return l ? l->n : 0; }
EXPORT ref_t *xc_location_list_copy_item_at_index(list_t *l, uint64_t i) { return l && i < (uint64_t)l->n ? ref_new(l->root, l->idx[i]) : NULL; }
EXPORT void xc_location_list_delete(list_t *l) { list_free(l); }
EXPORT ref_t *xc_location_dup(ref_t *x) { return x ? ref_new(x->root, x->index) : NULL; }
EXPORT uint64_t xc_location_get_id(ref_t *x) { return x->root->locs[x->index].id; }
EXPORT const char *xc_location_get_name(ref_t *x) { return x->root->locs[x->index].name; }
EXPORT const char *xc_location_get_icon_path(ref_t *x) { return x->root->locs[x->index].icon; }
EXPORT uint32_t xc_location_get_place_id(ref_t *x) { return x->root->locs[x->index].place_id; }
EXPORT void xc_location_delete(ref_t *x) { ref_free(x); }

/* The smart location is the first location of the first recommended country. */
EXPORT ref_t *xc_client_copy_smart_location(client_t *c) {
    root_t *r = c->root;
    if (!r || !r->nrec || !r->ctrs[r->recommended[0]].nlocs) return NULL;
    return ref_new(r, r->ctrs[r->recommended[0]].locs[0]);
}

/* ---- favourites and recent places ---- */
typedef struct { placeset_t *set; } place_list_t;
static place_list_t *place_list(placeset_t *s) { place_list_t *p = malloc(sizeof *p); p->set = s; REF(s); return p; }
EXPORT place_list_t *xc_client_copy_favourites_list(client_t *c, uint32_t group) { return place_list(c->favourites); }
EXPORT place_list_t *xc_client_copy_recent_places_list(client_t *c, uint32_t group) { return place_list(c->recents); }
EXPORT void xc_place_list_delete(place_list_t *p) { if (p) { placeset_release(p->set); free(p); } }
EXPORT int xc_place_list_contains_place(place_list_t *p, uint32_t id) {
    for (int i = 0; i < p->set->n; i++) if (p->set->ids[i] == id) return 1;
    return 0;
}
EXPORT void xc_place_list_add_place(place_list_t *p, uint32_t id) {
    if (xc_place_list_contains_place(p, id)) return;
    *PUSH(p->set->ids, p->set->n) = id;
    placeset_save(p->set);
}
EXPORT void xc_place_list_remove_place(place_list_t *p, uint32_t id) {
    int j = 0;
    for (int i = 0; i < p->set->n; i++) if (p->set->ids[i] != id) p->set->ids[j++] = p->set->ids[i];
    p->set->n = j;
    placeset_save(p->set);
}

typedef struct { place_cb country, location; } iterate_cb_t;
EXPORT void xc_client_iterate_places(client_t *c, place_list_t *pl, ref_t *root, int max, void *ctx, iterate_cb_t *cb) {
    if (!pl || !root) return;
    root_t *r = root->root;
    for (int i = 0, sent = 0; i < pl->set->n && (max <= 0 || sent < max); i++) {
        uint32_t id = pl->set->ids[i];
        for (int k = 0; k < r->nctrs; k++)
            if (r->ctrs[k].place_id == id) { ref_t x = {r, k}; cb->country(ctx, &x); sent++; }
        for (int k = 0; k < r->nlocs; k++)
            if (r->locs[k].place_id == id) { ref_t x = {r, k}; cb->location(ctx, &x); sent++; }
    }
}

/* ---- VPN endpoints ---- */
typedef struct { endpoint_t **eps; int n; } endpoint_list_t;

static endpoint_t *endpoint_copy(const endpoint_t *e) {
    endpoint_t *x = calloc(1, sizeof *x);
    x->protocol = e->protocol; x->port = e->port;
    x->host = sdup(e->host); x->ip = sdup(e->ip); x->obfs = sdup(e->obfs); x->username = sdup(e->username);
    x->password = sdup(e->password); x->secret = sdup(e->secret); x->location_name = sdup(e->location_name);
    for (int i = 0; i < e->nopts; i++) { option_t *o = PUSH(x->opts, x->nopts); o->key = sdup(e->opts[i].key); o->value = sdup(e->opts[i].value); }
    return x;
}

static int protocol_allowed(client_t *c, uint32_t p) {
    uint32_t want = c->selected_protocol;
    if (!want || want == PROTO_AUTOMATIC) want = c->supported_protocols ? c->supported_protocols : ~0u;
    return (p & want) != 0;
}

static void add_location_endpoints(client_t *c, endpoint_list_t *l, const location_t *loc, int distinct) {
    for (int j = 0; j < loc->neps; j++) {
        const endpoint_t *e = &loc->eps[j];
        if (!protocol_allowed(c, e->protocol)) continue;
        int seen = 0;
        for (int k = 0; distinct && k < l->n; k++) seen |= !strcmp(l->eps[k]->ip, e->ip);
        if (!seen) *PUSH(l->eps, l->n) = endpoint_copy(e);
    }
}

static endpoint_list_t *generate(client_t *c, uint32_t place_id, int distinct) {
    endpoint_list_t *l = calloc(1, sizeof *l);
    root_t *r = c->root;
    if (c->state != ST_ACTIVATED || !r) return l;
    for (int k = 0; k < r->nctrs; k++)
        if (r->ctrs[k].place_id == place_id)
            for (int i = 0; i < r->ctrs[k].nlocs; i++) add_location_endpoints(c, l, &r->locs[r->ctrs[k].locs[i]], distinct);
    for (int k = 0; k < r->nlocs; k++)
        if (r->locs[k].place_id == place_id) add_location_endpoints(c, l, &r->locs[k], distinct);
    return l;
}
EXPORT endpoint_list_t *xc_client_generate_vpn_endpoints(client_t *c, uint32_t place) { return generate(c, place, 0); }
EXPORT endpoint_list_t *xc_client_generate_distinct_vpn_endpoints(client_t *c, uint32_t place) { return generate(c, place, 1); }
EXPORT uint64_t xc_vpn_endpoint_list_get_count(endpoint_list_t *l) { return l ? l->n : 0; }
EXPORT endpoint_t *xc_vpn_endpoint_list_copy_item_at_index(endpoint_list_t *l, uint64_t i) { return l && i < (uint64_t)l->n ? endpoint_copy(l->eps[i]) : NULL; }
EXPORT void xc_vpn_endpoint_delete(endpoint_t *e) { if (e) { endpoint_free_fields(e); free(e); } }
EXPORT void xc_vpn_endpoint_list_delete(endpoint_list_t *l) {
    if (!l) return;
    for (int i = 0; i < l->n; i++) xc_vpn_endpoint_delete(l->eps[i]);
    free(l->eps); free(l);
}
EXPORT const char *xc_vpn_endpoint_get_host(endpoint_t *e) { return e->host; }
EXPORT const char *xc_vpn_endpoint_get_ip(endpoint_t *e) { return e->ip; }
EXPORT const char *xc_vpn_endpoint_get_location_name(endpoint_t *e) { return e->location_name; }
EXPORT const char *xc_vpn_endpoint_get_obfs_method_name(endpoint_t *e) { return e->obfs && *e->obfs ? e->obfs : NULL; }
EXPORT uint16_t xc_vpn_endpoint_get_port(endpoint_t *e) { return e->port; }
EXPORT uint32_t xc_vpn_endpoint_get_protocol(endpoint_t *e) { return e->protocol; }
EXPORT char *xc_vpn_endpoint_copy_shared_secret(endpoint_t *e) { return e->secret && *e->secret ? strdup(e->secret) : NULL; }
EXPORT char *xc_vpn_endpoint_copy_option(endpoint_t *e, const char *key) {
    for (int i = 0; key && i < e->nopts; i++) if (!strcmp(e->opts[i].key, key)) return strdup(e->opts[i].value);
    return NULL;
}
EXPORT char *xc_vpn_endpoint_copy_description(endpoint_t *e) {
    char *s = NULL;
    return asprintf(&s, "%s %s %s:%u", e->location_name, protocol_name(e->protocol), e->host, e->port) < 0 ? NULL : s;
}
EXPORT char *xc_vpn_endpoint_copy_config(endpoint_t *e) {
    char *s = NULL;
    int tcp = e->protocol == (1u << 1) || e->protocol == (1u << 8);
    return asprintf(&s, "remote %s %u %s\nverify-x509-name %s name\n", e->ip, e->port, tcp ? "tcp" : "udp", e->host) < 0 ? NULL : s;
}
typedef struct { char *username, *password; } endpoint_credentials_t;
EXPORT endpoint_credentials_t *xc_vpn_endpoint_copy_credentials(endpoint_t *e) {
    if (!e->username || !*e->username) return NULL;
    endpoint_credentials_t *x = malloc(sizeof *x);
    x->username = sdup(e->username); x->password = sdup(e->password);
    return x;
}
EXPORT const char *xc_vpn_endpoint_credentials_get_username(endpoint_credentials_t *x) { return x->username; }
EXPORT const char *xc_vpn_endpoint_credentials_get_password(endpoint_credentials_t *x) { return x->password; }
EXPORT void xc_vpn_endpoint_credentials_delete(endpoint_credentials_t *x) { if (x) { free(x->username); free(x->password); free(x); } }

/* speed-test endpoints: the first endpoint address of each location */
typedef struct { char *ip; uint64_t location_id; } speed_endpoint_t;
typedef struct { speed_endpoint_t *eps; int n; } speed_list_t;
static void speed_add(speed_list_t *l, const location_t *loc) {
    if (!loc->neps) return;
    speed_endpoint_t *s = PUSH(l->eps, l->n);
    s->ip = sdup(loc->eps[0].ip); s->location_id = loc->id;
}
static speed_list_t *speed_list(client_t *c, int continent, int recommended) {
    speed_list_t *l = calloc(1, sizeof *l);
    root_t *r = c->root;
    if (!r) return l;
    for (int k = 0; k < r->nctrs; k++) {
        int in = continent < 0 && !recommended;
        for (int i = 0; continent >= 0 && i < r->conts[continent].nctrs; i++) in |= r->conts[continent].ctrs[i] == k;
        for (int i = 0; recommended && i < r->nrec; i++) in |= r->recommended[i] == k;
        for (int i = 0; in && i < r->ctrs[k].nlocs; i++) speed_add(l, &r->locs[r->ctrs[k].locs[i]]);
    }
    return l;
}
EXPORT speed_list_t *xc_client_generate_speed_test_endpoints_for_all(client_t *c) { return speed_list(c, -1, 0); }
EXPORT speed_list_t *xc_client_generate_speed_test_endpoints_for_recommended(client_t *c) { return speed_list(c, -1, 1); }
EXPORT speed_list_t *xc_client_generate_speed_test_endpoints_for_continent(client_t *c, ref_t *cont) {
    return cont && c->root == cont->root ? speed_list(c, cont->index, 0) : calloc(1, sizeof(speed_list_t));
}
EXPORT uint64_t xc_speed_test_endpoint_list_get_count(speed_list_t *l) { return l ? l->n : 0; }
EXPORT speed_endpoint_t *xc_speed_test_endpoint_list_copy_item_at_index(speed_list_t *l, uint64_t i) {
    if (!l || i >= (uint64_t)l->n) return NULL;
    speed_endpoint_t *s = malloc(sizeof *s);
    s->ip = sdup(l->eps[i].ip); s->location_id = l->eps[i].location_id;
    return s;
}
EXPORT void xc_speed_test_endpoint_list_delete(speed_list_t *l) {
    if (!l) return;
    for (int i = 0; i < l->n; i++) free(l->eps[i].ip);
    free(l->eps); free(l);
}
EXPORT const char *xc_speed_test_endpoint_get_ip(speed_endpoint_t *s) { return s->ip; }
EXPORT uint64_t xc_speed_test_endpoint_get_location_id(speed_endpoint_t *s) { return s->location_id; }
EXPORT void xc_speed_test_endpoint_delete(speed_endpoint_t *s) { if (s) { free(s->ip); free(s); } }

/* ---- VPN session: permission to connect is the server's to give ---- */
typedef struct { client_t *client; unsigned heartbeats; } session_t;
EXPORT session_t *xc_client_create_vpn_session(client_t *c) { session_t *s = calloc(1, sizeof *s); s->client = c; return s; }
EXPORT void xc_vpn_session_request_permission_to_connect(session_t *s, void *ctx, reason_bool_cb cb) { cb(ctx, R_NETWORK_ERROR, 0); }
EXPORT void xc_vpn_session_disconnected(session_t *s, void *ctx, reason_cb cb) { cb(ctx, R_NETWORK_ERROR); }
EXPORT void xc_vpn_session_heartbeat(session_t *s) { s->heartbeats++; }
EXPORT void xc_vpn_session_delete(session_t *s) { free(s); }

EXPORT const char *xc_network_type_to_string(int t) {
    static const char *names[] = {"unknown", "wifi", "ethernet", "bluetooth", "wimax", "cellular"};
    if (t == -1) return "no_connection";
    return t >= 0 && t <= 5 ? names[t] : "cellular";
}

/* ---- SOLDAVEL manager ---- */
EXPORT soldavel_t *xc_client_copy_soldavel_mgr(client_t *c) { REF(c->soldavel); return c->soldavel; }
EXPORT void xc_soldavel_mgr_delete(soldavel_t *m) { if (m && UNREF(m) == 0) { free(m->experiment); free(m->dns_config_method); free(m->nw_identifier); free(m->device_brand); free(m); } }
static void set_str(char **field, const char *v) { free(*field); *field = sdup(v); }
EXPORT void xc_soldavel_mgr_init(soldavel_t *m, int enabled, int nl_state, int battery_opt, int battery, int idle,
                                 int st_mode, int nw_type, const char *nw_id, int reachability,
                                 const char *brand, int store, const char *dns) {
    m->enabled = enabled; m->network_lock_state = nl_state; m->battery_opt = battery_opt; m->battery = battery;
    m->idle = idle; m->split_tunneling_mode = st_mode; m->nw_type = nw_type; m->nw_reachability = reachability;
    set_str(&m->nw_identifier, nw_id); set_str(&m->device_brand, brand); set_str(&m->dns_config_method, dns);
}
EXPORT void xc_soldavel_mgr_set_enabled(soldavel_t *m, int v) { m->enabled = v; }
EXPORT void xc_soldavel_mgr_set_battery_optimisation_enabled(soldavel_t *m, int v) { m->battery_opt = v; }
EXPORT void xc_soldavel_mgr_set_battery_charge_percentage(soldavel_t *m, int v) { m->battery = v; }
EXPORT void xc_soldavel_mgr_set_device_idle_state(soldavel_t *m, int v) { m->idle = v; }
EXPORT void xc_soldavel_mgr_set_network_lock_state(soldavel_t *m, int v) { m->network_lock_state = v; }
EXPORT void xc_soldavel_mgr_set_network_reachability_state(soldavel_t *m, int v) { m->nw_reachability = v; }
EXPORT void xc_soldavel_mgr_set_split_tunneling_mode(soldavel_t *m, int v) { m->split_tunneling_mode = v; }
EXPORT void xc_soldavel_mgr_set_dns_config_method(soldavel_t *m, const char *v) { set_str(&m->dns_config_method, v); }
EXPORT void xc_soldavel_mgr_set_experiment_name(soldavel_t *m, const char *v) { set_str(&m->experiment, v); }
EXPORT char *xc_soldavel_mgr_copy_current_session_id(soldavel_t *m) { return m->session ? strdup(m->session_id) : NULL; }
EXPORT char *xc_soldavel_mgr_copy_current_connection_id(soldavel_t *m) { return m->connection ? strdup(m->connection_id) : NULL; }
EXPORT char *xc_soldavel_mgr_copy_current_attempt_id(soldavel_t *m) { return m->attempt ? strdup(m->attempt_id) : NULL; }

static uint32_t begin(soldavel_t *m, uint32_t *next, uint32_t *current, char *uuid, const char *type, const char *details) {
    *current = ++*next;
    new_uuid(uuid);
    soldavel_event(m, type, details);
    return *current;
}
static int end(soldavel_t *m, uint32_t id, uint32_t *current, char *uuid, const char *type, const char *details) {
    if (!id || id != *current) return 0;
    soldavel_event(m, type, details);
    *current = 0; uuid[0] = 0;
    return 1;
}
static char *detailsf(const char *fmt, ...) __attribute__((format(printf, 1, 2)));
#include <stdarg.h>
static char *detailsf(const char *fmt, ...) {
    char *s = NULL; va_list ap; va_start(ap, fmt);
    if (vasprintf(&s, fmt, ap) < 0) s = NULL;
    va_end(ap);
    return s;
}
#define BEGIN(kind, ...) do { char *d = detailsf(__VA_ARGS__); \
    uint32_t id = begin(m, &m->next_##kind, &m->kind, m->kind##_id, #kind "_begin", d); free(d); return id; } while (0)
#define END(kind, id, ...) do { char *d = detailsf(__VA_ARGS__); \
    int ok = end(m, id, &m->kind, m->kind##_id, #kind "_end", d); free(d); return ok; } while (0)

EXPORT uint32_t xc_soldavel_mgr_begin_session(soldavel_t *m, int reason, uint32_t place) { BEGIN(session, "\"reason\":%d,\"place\":%u", reason, place); }
EXPORT uint32_t xc_soldavel_mgr_begin_session_with_details(soldavel_t *m, int reason, const char *loc) { BEGIN(session, "\"reason\":%d,\"location\":\"%s\"", reason, loc ? loc : ""); }
EXPORT int xc_soldavel_mgr_end_session(soldavel_t *m, uint32_t id) { END(session, id, "\"id\":%u", id); }
EXPORT uint32_t xc_soldavel_mgr_begin_connection(soldavel_t *m, uint32_t sid, int reason, uint32_t place, int method) { BEGIN(connection, "\"reason\":%d,\"place\":%u,\"method\":%d", reason, place, method); }
EXPORT uint32_t xc_soldavel_mgr_begin_connection_with_details(soldavel_t *m, uint32_t sid, int reason, const char *loc, int method) { BEGIN(connection, "\"reason\":%d,\"location\":\"%s\",\"method\":%d", reason, loc ? loc : "", method); }
EXPORT int xc_soldavel_mgr_end_connection(soldavel_t *m, uint32_t id, int reason, const char *logs) { END(connection, id, "\"reason\":%d", reason); }
EXPORT uint32_t xc_soldavel_mgr_begin_attempt(soldavel_t *m, uint32_t cid, endpoint_t *e) { BEGIN(attempt, "\"host\":\"%s\",\"port\":%u,\"protocol\":%u", e ? e->host : "", e ? e->port : 0, e ? e->protocol : 0); }
EXPORT uint32_t xc_soldavel_mgr_begin_attempt_with_details(soldavel_t *m, uint32_t cid, const char *host, const char *loc, uint16_t port, uint32_t protocol, uint32_t obfs) { BEGIN(attempt, "\"host\":\"%s\",\"location\":\"%s\",\"port\":%u,\"protocol\":%u,\"obfuscation\":%u", host ? host : "", loc ? loc : "", port, protocol, obfs); }
EXPORT int xc_soldavel_mgr_end_attempt(soldavel_t *m, uint32_t id, int result, int first_packet_ms, const char *logs) { END(attempt, id, "\"result\":%d,\"first_packet_time_ms\":%d", result, first_packet_ms); }
EXPORT void xc_soldavel_mgr_link_switched(soldavel_t *m, int reason, int result) {
    char *d = detailsf("\"reason\":%d,\"result\":%d", reason, result); soldavel_event(m, "link_switched", d); free(d);
}
EXPORT void xc_soldavel_mgr_link_quality_completed(soldavel_t *m, const char *type, int reason, int ccb, int secs, const char *details) {
    char *d = detailsf("\"test_type\":\"%s\",\"reason\":%d,\"ccb_type\":%d,\"ccb_duration_sec\":%d", type ? type : "", reason, ccb, secs);
    soldavel_event(m, "link_quality", d); free(d);
}
/* The queued events go to the telemetry server, which is unreachable. */
EXPORT void xc_soldavel_mgr_send_soldavel_events(soldavel_t *m, void *ctx, reason_cb cb) { cb(ctx, m->queued ? R_NETWORK_ERROR : R_SUCCESS); }

/* Connectivity test: resolves the host and opens a TCP connection to it. */
typedef void (*accd_cb)(void *, int);
static int accd_probe(const char *host, uint16_t port) {
    struct addrinfo hints = {0}, *res = NULL;
    char service[8];
    hints.ai_socktype = SOCK_STREAM;
    snprintf(service, sizeof service, "%u", port);
    if (!host || getaddrinfo(host, service, &hints, &res) != 0 || !res) return ACCD_DNS_FAILED;
    int result = ACCD_CONN_TIMEOUT;
    int fd = socket(res->ai_family, SOCK_STREAM | SOCK_NONBLOCK, 0);
    if (fd >= 0) {
        if (connect(fd, res->ai_addr, res->ai_addrlen) == 0) result = ACCD_SUCCESS;
        else if (errno == EINPROGRESS) {
            struct pollfd p = {fd, POLLOUT, 0};
            int err = 0; socklen_t len = sizeof err;
            if (poll(&p, 1, 2000) == 1 && getsockopt(fd, SOL_SOCKET, SO_ERROR, &err, &len) == 0 && !err) result = ACCD_SUCCESS;
        }
        close(fd);
    } else result = ACCD_UNKNOWN;
    freeaddrinfo(res);
    return result;
}
EXPORT void xc_soldavel_mgr_accd_test_start(soldavel_t *m, void *ctx, endpoint_t *e, accd_cb cb) { cb(ctx, e ? accd_probe(e->ip, e->port) : ACCD_UNKNOWN); }
EXPORT void xc_soldavel_mgr_accd_test_start_with_details(soldavel_t *m, void *ctx, const char *host, const char *loc, uint16_t port, uint32_t protocol, accd_cb cb) { cb(ctx, accd_probe(host, port)); }
EXPORT void xc_soldavel_mgr_accd_test_cancel(soldavel_t *m, int reason) {}
