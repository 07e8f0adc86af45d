/*
 * Stand-in for the monitors and the PC of a client: a native library that Mono maps, by dllmap,
 * in place of dxva2.dll, user32.dll, kernel32.dll and advapi32.dll, and that answers the Win32
 * calls the client's DllImports name as one PC with two monitors would answer them:
 *   monitor 1 speaks the extended DDC/CI commands (the page lock at VCP E0, the page at E1, the
 *   string registers of page 10, the paged codes of pages 20, E0 and F0) and standard DDC/CI;
 *   monitor 2 speaks standard DDC/CI only, and is known by its EDID.
 * Both have EDIDs in Mono's registry files, written here the first time the state is made.
 * The state (VCP values, the page lock, display power, mouse position, recorded shutdowns) lives
 * in a text file, $MONITOR_STANDIN_STATE or /var/lib/monitor-standin/<host name>.state, so that
 * every process sees the same monitors; a run or a test moves the mouse by editing the
 * "cursor x y" line. A shutdown is only recorded ("shutdowns", "last_shutdown"), never done.
 */
#include <errno.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <sys/file.h>
#include <sys/stat.h>
#include <time.h>
#include <unistd.h>

#define NMON 2
#define NVCP 32
#define HMON_BASE 0x10000
#define HPHYS_BASE 0x20000

typedef struct { unsigned page, code, cur, max; } vcp_t;
typedef struct {
    unsigned lock, page;
    int nvcp;
    vcp_t vcp[NVCP];
} mon_state_t;
typedef struct {
    int display_power, cursor_x, cursor_y, shutdowns;
    long last_shutdown;
    mon_state_t mon[NMON];
} state_t;

typedef struct {
    const char *model, *serial, *pnp, *device_id, *capa, *excapa;
    unsigned short product;
    unsigned serial_no;
    int extended;
    const vcp_t *defaults;
    int ndefaults;
} mon_def_t;

static const vcp_t defaults_ext[] = {
    {0x00, 0x10, 80, 100}, {0x00, 0x12, 50, 100}, {0x00, 0xC0, 1234, 0xFFFF}, {0x00, 0xD6, 1, 5},
    {0x20, 0xE2, 1, 1}, {0xE0, 0xE2, 0, 1}, {0xE0, 0xE3, 0, 2}, {0xE0, 0xE9, 0, 1}, {0xE0, 0xEA, 0, 1},
    {0xF0, 0xE3, 0, 1},
};
static const vcp_t defaults_std[] = {
    {0x00, 0x10, 60, 100}, {0x00, 0x12, 50, 100}, {0x00, 0xC0, 4321, 0xFFFF}, {0x00, 0xD6, 1, 5},
};
static const mon_def_t mons[NMON] = {
    {"MX241", "24A00001X", "HWP", "MONITOR\\HWP3412\\{4d36e96e-e325-11ce-bfc1-08002be10318}\\0001",
     "(prot(monitor)type(lcd)model(MX241)cmds(01 02 03 07 0C E3 F3)vcp(02 04 10 12 C0 D6(01 04 05) DF E0 E1 E2 E3)mswhql(1)mccs_ver(2.1))",
     "10(E2 E3 E4 E8 E9 EA EB EC ED)20(E2)E0(E2 E3 E9 EA)F0(E3)",
     0x3412, 24001, 1, defaults_ext, sizeof defaults_ext / sizeof defaults_ext[0]},
    {"ST190", "ST7700042", "ACR", "MONITOR\\ACR0190\\{4d36e96e-e325-11ce-bfc1-08002be10318}\\0002",
     "(prot(monitor)type(lcd)model(ST190)cmds(01 02 03 07 0C F3)vcp(02 04 10 12 C0 D6(01 04 05) DF)mswhql(1)mccs_ver(2.1))",
     NULL, 0x0190, 77000042, 0, defaults_std, sizeof defaults_std / sizeof defaults_std[0]},
};
static const char *DRIVER_KEY = "\\Registry\\Machine\\System\\CurrentControlSet\\Control\\Class\\";
static const char *CLASS_GUID = "{4d36e96e-e325-11ce-bfc1-08002be10318}";

/* ---------------------------------------------------------------- state file */

static char *state_path(void)
{
    static char path[512];
    const char *env = getenv("MONITOR_STANDIN_STATE");
    if (env && *env) {
        snprintf(path, sizeof path, "%s", env);
    } else {
        char host[128] = "pc";
        gethostname(host, sizeof host);
        mkdir("/var/lib/monitor-standin", 0755);
        snprintf(path, sizeof path, "/var/lib/monitor-standin/%s.state", host);
    }
    return path;
}

static vcp_t *find_vcp(mon_state_t *m, unsigned page, unsigned code)
{
    for (int i = 0; i < m->nvcp; i++)
        if (m->vcp[i].page == page && m->vcp[i].code == code)
            return &m->vcp[i];
    return NULL;
}

static vcp_t *add_vcp(mon_state_t *m, unsigned page, unsigned code, unsigned cur, unsigned max)
{
    vcp_t *v = find_vcp(m, page, code);
    if (!v && m->nvcp < NVCP)
        v = &m->vcp[m->nvcp++];
    if (v) {
        v->page = page; v->code = code; v->cur = cur; v->max = max;
    }
    return v;
}

static void write_registry(void);

static void init_state(state_t *s)
{
    memset(s, 0, sizeof *s);
    s->display_power = 1;
    for (int i = 0; i < NMON; i++)
        for (int j = 0; j < mons[i].ndefaults; j++) {
            const vcp_t *d = &mons[i].defaults[j];
            add_vcp(&s->mon[i], d->page, d->code, d->cur, d->max);
        }
}

static int parse_state(FILE *f, state_t *s)
{
    char line[256];
    init_state(s);
    while (fgets(line, sizeof line, f)) {
        unsigned a, b, c, d, e;
        long l;
        if (sscanf(line, "display_power %u", &a) == 1) s->display_power = (int)a;
        else if (sscanf(line, "cursor %d %d", &s->cursor_x, &s->cursor_y) == 2) ;
        else if (sscanf(line, "shutdowns %u", &a) == 1) s->shutdowns = (int)a;
        else if (sscanf(line, "last_shutdown %ld", &l) == 1) s->last_shutdown = l;
        else if (sscanf(line, "mon %u lock %u page %x", &a, &b, &c) == 3 && a < NMON) {
            s->mon[a].lock = b; s->mon[a].page = c;
        } else if (sscanf(line, "vcp %u %x %x %u %u", &a, &b, &c, &d, &e) == 5 && a < NMON)
            add_vcp(&s->mon[a], b, c, d, e);
    }
    return 0;
}

static void format_state(FILE *f, const state_t *s)
{
    fprintf(f, "display_power %d\ncursor %d %d\nshutdowns %d\nlast_shutdown %ld\n",
            s->display_power, s->cursor_x, s->cursor_y, s->shutdowns, s->last_shutdown);
    for (int i = 0; i < NMON; i++) {
        fprintf(f, "mon %d lock %u page %04X\n", i, s->mon[i].lock, s->mon[i].page);
        for (int j = 0; j < s->mon[i].nvcp; j++) {
            const vcp_t *v = &s->mon[i].vcp[j];
            fprintf(f, "vcp %d %04X %02X %u %u\n", i, v->page, v->code, v->cur, v->max);
        }
    }
}

/* Opens and locks the state file, reading it (or making it the first time). */
static FILE *open_state(state_t *s)
{
    char *path = state_path();
    FILE *f = fopen(path, "r+");
    if (!f) {
        f = fopen(path, "w+");
        if (!f)
            return NULL;
        flock(fileno(f), LOCK_EX);
        init_state(s);
        write_registry();
        return f;
    }
    flock(fileno(f), LOCK_EX);
    parse_state(f, s);
    return f;
}

static void close_state(FILE *f, const state_t *s, int changed)
{
    if (changed) {
        rewind(f);
        if (ftruncate(fileno(f), 0) == 0)
            format_state(f, s);
        fflush(f);
    }
    flock(fileno(f), LOCK_UN);
    fclose(f);
}

/* ---------------------------------------------------------------- EDID and registry */

static void put_descriptor(unsigned char *p, unsigned char tag, const char *text)
{
    memset(p, 0, 18);
    p[3] = tag;
    size_t n = strlen(text);
    if (n > 12) n = 12;
    memcpy(p + 5, text, n);
    p[5 + n] = 0x0A;
    for (size_t i = n + 1; i < 13; i++) p[5 + i] = 0x20;
}

static void make_edid(const mon_def_t *d, unsigned char *e)
{
    static const unsigned char header[8] = {0, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0};
    memset(e, 0, 128);
    memcpy(e, header, 8);
    unsigned id = ((unsigned)(d->pnp[0] - 'A' + 1) << 10) | ((unsigned)(d->pnp[1] - 'A' + 1) << 5) | (unsigned)(d->pnp[2] - 'A' + 1);
    e[8] = (unsigned char)(id >> 8); e[9] = (unsigned char)id;
    e[10] = (unsigned char)d->product; e[11] = (unsigned char)(d->product >> 8);
    memcpy(e + 12, &d->serial_no, 4);
    e[16] = 1; e[17] = 30; e[18] = 1; e[19] = 4;
    put_descriptor(e + 54, 0xFF, d->serial);
    put_descriptor(e + 72, 0xFC, d->model);
    put_descriptor(e + 90, 0x10, "");
    put_descriptor(e + 108, 0x10, "");
    unsigned sum = 0;
    for (int i = 0; i < 127; i++) sum += e[i];
    e[127] = (unsigned char)(256 - sum % 256);
}

static void base64(const unsigned char *in, int n, char *out)
{
    static const char t[] = "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz0123456789+/";
    int o = 0;
    for (int i = 0; i < n; i += 3) {
        unsigned v = (unsigned)in[i] << 16 | (i + 1 < n ? (unsigned)in[i + 1] << 8 : 0) | (i + 2 < n ? in[i + 2] : 0);
        out[o++] = t[v >> 18 & 63]; out[o++] = t[v >> 12 & 63];
        out[o++] = i + 1 < n ? t[v >> 6 & 63] : '=';
        out[o++] = i + 2 < n ? t[v & 63] : '=';
    }
    out[o] = 0;
}

static void mkdirs(char *path)
{
    for (char *p = path + 1; *p; p++)
        if (*p == '/') { *p = 0; mkdir(path, 0755); *p = '/'; }
    mkdir(path, 0755);
}

/* Writes each monitor's EDID where Mono's registry keeps DISPLAY\<id>\<instance>. */
static void write_registry(void)
{
    const char *root = getenv("MONO_REGISTRY_PATH");
    char base[512], dir[768], file[900];
    snprintf(base, sizeof base, "%s/LocalMachine/system/currentcontrolset/enum/display", root && *root ? root : "/etc/mono/registry");
    for (int i = 0; i < NMON; i++) {
        const mon_def_t *d = &mons[i];
        unsigned char edid[128];
        char b64[200], id[16];
        make_edid(d, edid);
        base64(edid, 128, b64);
        snprintf(id, sizeof id, "%s%04x", d->pnp, d->product);
        for (char *p = id; *p; p++) if (*p >= 'A' && *p <= 'Z') *p += 32;
        snprintf(dir, sizeof dir, "%s/%s/5&standin&0&uid%d/device parameters", base, id, i + 1);
        mkdirs(dir);
        snprintf(file, sizeof file, "%s/values.xml", dir);
        FILE *f = fopen(file, "w");
        if (f) { fprintf(f, "<values>\n<value name=\"EDID\"\ntype=\"bytearray\">%s</value>\n</values>\n", b64); fclose(f); }
        snprintf(file, sizeof file, "%s/%s/5&standin&0&uid%d/values.xml", base, id, i + 1);
        f = fopen(file, "w");
        if (f) { fprintf(f, "<values>\n<value name=\"Driver\"\ntype=\"string\">%s\\%04d</value>\n</values>\n", CLASS_GUID, i + 1); fclose(f); }
    }
}

/* ---------------------------------------------------------------- user32: monitors, mouse, power */

typedef struct { int32_t left, top, right, bottom; } RECT;
typedef int (*MONITORENUMPROC)(void *, void *, RECT *, void *);

static int mon_index(void *h, uintptr_t base)
{
    uintptr_t v = (uintptr_t)h;
    return (v > base && v <= base + NMON) ? (int)(v - base - 1) : -1;
}

static RECT mon_rect(int i)
{
    RECT r = {i * 1920, 0, i * 1920 + 1920, 1080};
    return r;
}

int EnumDisplayMonitors(void *hdc, void *clip, MONITORENUMPROC proc, void *data)
{
    for (int i = 0; i < NMON; i++) {
        RECT r = mon_rect(i);
        if (!proc((void *)(uintptr_t)(HMON_BASE + i + 1), NULL, &r, data))
            break;
    }
    return 1;
}

/* MONITORINFOEX with a 32-character ANSI device name (72 bytes). */
int GetMonitorInfo(void *hmon, void *info)
{
    int i = mon_index(hmon, HMON_BASE);
    if (i < 0 || *(uint32_t *)info != 72)
        return 0;
    RECT r = mon_rect(i);
    unsigned char *p = info;
    memcpy(p + 4, &r, 16);
    memcpy(p + 20, &r, 16);
    *(uint32_t *)(p + 36) = i == 0 ? 1 : 0;
    snprintf((char *)p + 40, 32, "\\\\.\\DISPLAY%d", i + 1);
    return 1;
}

/* DISPLAY_DEVICE, ANSI: cb, DeviceName[32], DeviceString[128], StateFlags, DeviceID[128], DeviceKey[128]. */
int EnumDisplayDevices(const char *device, uint32_t num, void *dd, uint32_t flags)
{
    unsigned char *p = dd;
    if (*(int32_t *)p != 424)
        return 0;
    memset(p + 4, 0, 420);
    int i;
    if (device == NULL || num != 0 || sscanf(device, "\\\\.\\DISPLAY%d", &i) != 1 || i < 1 || i > NMON)
        return 0;
    snprintf((char *)p + 4, 32, "%s\\Monitor0", device);
    snprintf((char *)p + 36, 128, "Generic PnP Monitor");
    *(int32_t *)(p + 164) = 0x3;
    snprintf((char *)p + 168, 128, "%s", mons[i - 1].device_id);
    snprintf((char *)p + 296, 128, "%s%s\\%04d", DRIVER_KEY, CLASS_GUID, i);
    return 1;
}

int GetCursorPos(int32_t *pt)
{
    state_t s;
    FILE *f = open_state(&s);
    if (!f) return 0;
    pt[0] = s.cursor_x; pt[1] = s.cursor_y;
    close_state(f, &s, 0);
    return 1;
}

/* Only WM_SYSCOMMAND SC_MONITORPOWER to HWND_BROADCAST is known: lParam 2 turns the displays off, -1 on. */
int PostMessage(void *hwnd, uint32_t msg, intptr_t wparam, intptr_t lparam)
{
    if ((uintptr_t)hwnd != 0xFFFF || msg != 0x0112 || wparam != 0xF170)
        return 0;
    state_t s;
    FILE *f = open_state(&s);
    if (!f) return 0;
    if (lparam == 2) s.display_power = 0;
    else if (lparam == -1) s.display_power = 1;
    close_state(f, &s, 1);
    return 1;
}

int ExitWindowsEx(uint32_t flags, uint32_t reason)
{
    state_t s;
    FILE *f = open_state(&s);
    if (!f) return 0;
    s.shutdowns++;
    s.last_shutdown = (long)time(NULL);
    close_state(f, &s, 1);
    errno = 0;
    return 1;
}

/* ---------------------------------------------------------------- kernel32, advapi32 */

void *GetCurrentProcess(void) { return (void *)(intptr_t)-1; }

int OpenProcessToken(void *process, uint32_t access, void **token)
{
    *token = (void *)(intptr_t)0x70;
    errno = 0;
    return 1;
}

int LookupPrivilegeValue(const void *system, const uint16_t *name, int64_t *luid)
{
    static const char want[] = "SeShutdownPrivilege";
    for (int i = 0; want[i] || name[i]; i++)
        if (name[i] != (uint16_t)want[i]) { errno = 1313; return 0; }
    *luid = 19;
    errno = 0;
    return 1;
}

int AdjustTokenPrivileges(void *token, int disable, void *state, uint32_t len, void *prev, void *retlen)
{
    errno = 0;
    return token != NULL;
}

/* ---------------------------------------------------------------- dxva2: DDC/CI */

int GetNumberOfPhysicalMonitorsFromHMONITOR(void *hmon, uint32_t *n)
{
    if (mon_index(hmon, HMON_BASE) < 0) return 0;
    *n = 1;
    return 1;
}

/* PHYSICAL_MONITOR: a handle and a 128-character UTF-16 description. */
int GetPhysicalMonitorsFromHMONITOR(void *hmon, uint32_t size, void *pm)
{
    int i = mon_index(hmon, HMON_BASE);
    if (i < 0 || size < 1) return 0;
    unsigned char *p = pm;
    *(void **)p = (void *)(uintptr_t)(HPHYS_BASE + i + 1);
    uint16_t *desc = (uint16_t *)(p + sizeof(void *));
    const char *text = "Generic PnP Monitor";
    memset(desc, 0, 256);
    for (int k = 0; text[k]; k++) desc[k] = (uint16_t)text[k];
    return 1;
}

int GetCapabilitiesStringLength(void *h, uint32_t *len)
{
    int i = mon_index(h, HPHYS_BASE);
    if (i < 0) return 0;
    *len = (uint32_t)strlen(mons[i].capa) + 1;
    return 1;
}

int CapabilitiesRequestAndCapabilitiesReply(void *h, char *buf, uint32_t len)
{
    int i = mon_index(h, HPHYS_BASE);
    if (i < 0 || len < strlen(mons[i].capa) + 1) return 0;
    memcpy(buf, mons[i].capa, strlen(mons[i].capa) + 1);
    return 1;
}

/* The string of page 10 that a length, offset or data code belongs to, or NULL. */
static const char *page10_string(const mon_def_t *d, unsigned code, int *kind)
{
    static const unsigned base[3] = {0xE2, 0xE8, 0xEB};
    for (int k = 0; k < 3; k++)
        if (code >= base[k] && code <= base[k] + 2) {
            *kind = (int)(code - base[k]);
            return k == 0 ? d->excapa : k == 1 ? d->serial : d->model;
        }
    return NULL;
}

int GetVCPFeatureAndVCPFeatureReply(void *h, unsigned char code, void *type, uint32_t *cur, uint32_t *max)
{
    int i = mon_index(h, HPHYS_BASE), ok = 0, changed = 0;
    if (i < 0) return 0;
    const mon_def_t *d = &mons[i];
    state_t s;
    FILE *f = open_state(&s);
    if (!f) return 0;
    mon_state_t *m = &s.mon[i];
    unsigned page = d->extended ? m->page : 0;
    int kind;
    const char *str;
    if (d->extended && code == 0xE0) {
        *cur = m->lock; *max = 0xFFFFFFFF; ok = 1;
    } else if (d->extended && code == 0xE1) {
        *cur = m->page; *max = 0xFFFF; ok = 1;
    } else if (page == 0x10 && (str = page10_string(d, code, &kind)) != NULL) {
        vcp_t *off = find_vcp(m, 0x10, code - kind + 1);
        if (off == NULL)
            off = add_vcp(m, 0x10, code - kind + 1, 0, 0xFFFF);
        if (off == NULL) {
            ok = 0;
        } else if (kind == 0) {
            *cur = (uint32_t)strlen(str); *max = 0xFFFF; ok = 1;
        } else if (kind == 1) {
            *cur = off->cur; *max = 0xFFFF; ok = 1; changed = 1;
        } else {
            unsigned char b[4] = {0, 0, 0, 0};
            size_t n = strlen(str);
            for (int k = 0; k < 4; k++)
                if (off->cur * 4 + k < n) b[k] = (unsigned char)str[off->cur * 4 + k];
            *max = (uint32_t)b[0] << 8 | b[1];
            *cur = (uint32_t)b[2] << 8 | b[3];
            off->cur++;
            ok = 1; changed = 1;
        }
    } else {
        vcp_t *v = find_vcp(m, page, code);
        if (v) {
            *cur = v->cur; *max = v->max; ok = 1;
            if (page == 0x20 && code == 0xE2 && !s.display_power) *cur = 0;
        }
    }
    close_state(f, &s, changed);
    return ok;
}

int SetVCPFeature(void *h, unsigned char code, uint32_t value)
{
    int i = mon_index(h, HPHYS_BASE), ok = 0;
    if (i < 0) return 0;
    const mon_def_t *d = &mons[i];
    state_t s;
    FILE *f = open_state(&s);
    if (!f) return 0;
    mon_state_t *m = &s.mon[i];
    unsigned page = d->extended ? m->page : 0;
    int kind;
    if (d->extended && code == 0xE0) {
        /* the page lock: a process id, or 0 to release it, which also selects page 0 again */
        m->lock = value;
        if (value == 0) m->page = 0;
        ok = 1;
    } else if (d->extended && code == 0xE1) {
        m->page = value & 0xFFFF; ok = 1;
    } else if (page == 0x10 && page10_string(d, code, &kind) != NULL) {
        if (kind == 1) { add_vcp(m, 0x10, code, value, 0xFFFF); ok = 1; }
    } else if (!(page == 0 && code == 0xC0)) {
        vcp_t *v = find_vcp(m, page, code);
        if (v && value <= v->max) {
            v->cur = value; ok = 1;
            /* a DDC/CI power-on wakes the display up */
            if (page == 0x20 && code == 0xE2 && value == 1) s.display_power = 1;
        }
    }
    close_state(f, &s, ok);
    return ok;
}

