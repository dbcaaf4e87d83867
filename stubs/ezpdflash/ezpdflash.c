/*
 * libezpdflash.so: a STAND-IN for the native flashing library ezpdflash.dll and for the hardware
 * behind it (USB bridges, the power-delivery devices on their I2C bus, the SOP / SOP' / SOP''
 * devices on their ports, billboard devices, manufacturing test units). No hardware is touched:
 * the devices are simulated in memory, as described by a plain text file (devices.txt next to
 * this library, or the file named by the environment variable SYRIREL_DEVICES; see that file for
 * the format). Each device's flash starts from the configuration file the description names and
 * keeps what is programmed into it while the process runs.
 * It exports every function that CyPdHal and CyHalMtk (SyriRel.HAL) import, with their
 * signatures, and answers through their callbacks in the formats those classes parse.
 */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <stdarg.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>
#include <unistd.h>

typedef void (*str_cb)(const char *);
typedef void (*pct_cb)(uint8_t);

static str_cb log_cb, read_cb, disc_cb, info_cb, status_cb;
static pct_cb prog_cb;
static void (*mtk_log_cb)(int, const char *);

/* One line of the description: a bridge, a port, a test unit or a programmable device. */
typedef struct
{
    char kind[12];            /* bridge, i2c, port, SOP, SOP', SOP'', billboard, mtk */
    int num, port;            /* device id of its bridge or billboard record; port index */
    char name[64], part[32], family[16], app[24], run[16], ver[3][24];
    unsigned sid, row0, rows, size, bad;  /* config rows row0.. (rows x size bytes); mtk: every bad-th cable fails */
    unsigned char *flash;     /* the configuration rows as they are in the device now */
} dev;

#define MAXDEV 32
#define FMAX 0x100000u        /* file bytes above this address (metadata) are not flash */
static dev devs[MAXDEV];
static int ndev, loading;
static char loaded[600];
static volatile int mtk_stop_flag[10], batch_stop_flag;
static int enum_delay, ufp_timeout, flash_vid, flash_mode;
static char hpi_list[128];

/* COPY cuts to the size of the field; FORMAT formats the variable arguments into a local b. */
#define COPY(to, from) snprintf(to, sizeof to, "%.*s", (int)sizeof to - 1, from)
#define FORMAT(b) char b[700]; va_list a; va_start(a, fmt); vsnprintf(b, sizeof b, fmt, a); va_end(a)

static void logf_(const char *fmt, ...)
{
    FORMAT(b);
    if (log_cb)
        log_cb(b);
}

static void status(const char *fmt, ...)
{
    FORMAT(b);
    if (status_cb)
        status_cb(b);
}

static void progress(unsigned pct)
{
    if (prog_cb && !loading)
        prog_cb((uint8_t)pct);
}

/* A file's bytes laid out by flash address, with a mask of the bytes it holds. */
typedef struct { unsigned lo, hi, sid; unsigned char *d, *m; } image;

static int nib(int c)
{
    c |= 32;
    return c >= '0' && c <= '9' ? c - '0' : c >= 'a' && c <= 'f' ? c - 'a' + 10 : -1;
}

static int hexbytes(const char *s, unsigned char *o)
{
    int n = 0;
    for (; nib(s[0]) >= 0 && nib(s[1]) >= 0; s += 2)
        o[n++] = (unsigned char)(nib(s[0]) << 4 | nib(s[1]));
    return n;
}

static void put(image *im, unsigned a, const unsigned char *p, unsigned n)
{
    if (a >= FMAX || n > FMAX - a)
        return;
    memcpy(im->d + a, p, n);
    memset(im->m + a, 1, n);
    if (a < im->lo) im->lo = a;
    if (a + n > im->hi) im->hi = a + n;
}

/* Reads a .cyacd (silicon id header, then ":AARRRRSSSS<data><cks>" rows) or an Intel .hex file. */
static int load_image(const char *path, image *im)
{
    char line[4400];
    unsigned char b[2200];
    unsigned ext = 0;
    int n, i, sum, first = 1, err = 0;
    const char *dot = strrchr(path, '.');
    int hex = dot && !strcasecmp(dot, ".hex");
    FILE *f = fopen(path, "r");

    memset(im, 0, sizeof *im);
    if (!f)
    {
        logf_("Error: Cannot open %s", path);
        return 1;
    }
    im->d = calloc(FMAX, 1);
    im->m = calloc(FMAX, 1);
    im->lo = FMAX;
    while (!err && fgets(line, sizeof line, f))
    {
        if (first && !hex)
        {
            first = 0;
            err = hexbytes(line, b) < 4;
            im->sid = (unsigned)b[0] << 24 | b[1] << 16 | b[2] << 8 | b[3];
            continue;
        }
        if (line[0] != ':')
            continue;
        n = hexbytes(line + 1, b);
        for (sum = i = 0; i < n; i++)
            sum += b[i];
        if (hex)
        {
            err = n < 5 || n != 5 + b[0] || (sum & 0xFF);
            if (!err && b[3] == 4)
                ext = (unsigned)(b[4] << 8 | b[5]) << 16;
            else if (!err && b[3] == 0)
                put(im, ext + (b[1] << 8 | b[2]), b + 4, b[0]);
        }
        else
        {
            err = n < 6 || n != 6 + (b[3] << 8 | b[4]) || (sum & 0xFF);
            if (!err)
                put(im, (unsigned)(b[1] << 8 | b[2]) * (b[3] << 8 | b[4]), b + 5, b[3] << 8 | b[4]);
        }
    }
    fclose(f);
    if (err)
        logf_("Error: Invalid line in %s", path);
    return err;
}

static void free_image(image *im)
{
    free(im->d);
    free(im->m);
}

/* Writes the rows of the file that fall on the device's configuration rows into its flash. */
static int flash_file(dev *d, const char *path)
{
    image im;
    unsigned r, a, n = 0;

    if (!d)
    {
        logf_("Error: No such device");
        return 1;
    }
    if (!path || !*path)
        return 0;
    if (load_image(path, &im))
    {
        free_image(&im);
        return 1;
    }
    if (im.sid && (im.sid >> 16) != (d->sid >> 16))
    {
        logf_("Error: Silicon ID %08X of %s does not match device %s (%08X)", im.sid, path, d->name, d->sid);
        free_image(&im);
        return 1;
    }
    for (r = 0; r < d->rows; r++)
    {
        a = (d->row0 + r) * d->size;
        if (a + d->size <= FMAX && memchr(im.m + a, 1, d->size))
        {
            memcpy(d->flash + r * d->size, im.d + a, d->size);
            n++;
        }
        progress((r + 1) * 100 / d->rows);
        if (!loading)
            usleep(5000);
    }
    if (!loading)
        logf_("Info: %s: %u configuration row(s) written from %s", d->name, n, path);
    free_image(&im);
    return 0;
}

static int is(const dev *d, const char *kind)
{
    return !strcmp(d->kind, kind);
}

static void load(void)
{
    char path[600], line[600], f[12][64], *s;
    const char *env = getenv("SYRIREL_DEVICES");
    Dl_info di;
    FILE *fp;
    int i, n, rec = -1, port = -1;

    if (env && *env)
        snprintf(path, sizeof path, "%s", env);
    else
    {
        dladdr((void *)load, &di);
        snprintf(path, sizeof path - 12, "%s", di.dli_fname);
        s = strrchr(path, '/');
        strcpy(s ? s + 1 : path, "devices.txt");
    }
    if (!strcmp(path, loaded))
        return;
    for (i = 0; i < ndev; i++)
        free(devs[i].flash);
    memset(devs, 0, sizeof devs);
    ndev = 0;
    strcpy(loaded, path);
    if (!(fp = fopen(path, "r")))
    {
        logf_("Error: Cannot open the device description %s", path);
        return;
    }
    loading = 1;
    while (ndev < MAXDEV && fgets(line, sizeof line, fp))
    {
        dev *d = &devs[ndev];
        if ((s = strchr(line, '#')))
            *s = 0;
        memset(f, 0, sizeof f);
        n = sscanf(line, "%11s %63s %63s %63s %63s %63s %63s %63s %63s %63s %63s %63s", f[0], f[1], f[2],
                   f[3], f[4], f[5], f[6], f[7], f[8], f[9], f[10], f[11]);
        if (n < 2)
            continue;
        strcpy(d->kind, f[0]);
        if (is(d, "bridge") || is(d, "port"))
        {
            s = strstr(line, f[1]);
            s[strcspn(s, "\r\n")] = 0;
            for (i = (int)strlen(s); i > 0 && (s[i - 1] == ' ' || s[i - 1] == '\t'); i--)
                s[i - 1] = 0;
            COPY(d->name, s);
        }
        if (is(d, "bridge") || is(d, "billboard"))
            rec++;
        if (is(d, "i2c") || is(d, "billboard"))
            port = -1;
        port += is(d, "port");
        d->num = rec;
        d->port = port;
        if (is(d, "mtk"))
        {
            d->num = atoi(f[1]);
            d->bad = (unsigned)atoi(f[2]);
        }
        else if (n == 12)
        {
            COPY(d->name, f[1]);
            COPY(d->part, f[2]);
            COPY(d->family, f[3]);
            COPY(d->app, f[4]);
            d->sid = (unsigned)strtoul(f[5], NULL, 16);
            COPY(d->run, f[6]);
            for (i = 0; i < 3; i++)
                COPY(d->ver[i], f[7 + i]);
            sscanf(f[10], "%u:%u:%u", &d->row0, &d->rows, &d->size);
            d->flash = calloc(d->rows * d->size + 1, 1);
            if (strcmp(f[11], "-"))
            {
                if (f[11][0] == '/')
                    strcpy(path, f[11]);
                else
                {
                    strcpy(path, loaded);
                    s = strrchr(path, '/');
                    snprintf(s ? s + 1 : path, sizeof path - (size_t)(s ? s + 1 - path : 0), "%s", f[11]);
                }
                flash_file(d, path);
            }
        }
        else if (!is(d, "bridge") && !is(d, "port"))
            continue;
        ndev++;
    }
    loading = 0;
    fclose(fp);
}

static dev *find(const char *kind, int num, int port)
{
    int i;
    load();
    for (i = 0; i < ndev; i++)
        if (is(&devs[i], kind) && devs[i].num == num && (port < 0 || devs[i].port == port))
            return &devs[i];
    return NULL;
}

/* ---- callbacks and settings ---- */

int set_callback(str_cb cb) { log_cb = cb; return 0; }
int set_ReadDevice(str_cb cb) { read_cb = cb; return 0; }
int set_DiscoverDevice(str_cb cb) { disc_cb = cb; return 0; }
int set_DeviceInformation(str_cb cb) { info_cb = cb; return 0; }
int set_StatusUpdateCb(str_cb cb) { status_cb = cb; return 0; }
int set_ProgBarUpdateCb(pct_cb cb) { prog_cb = cb; return 0; }

int util_set_enum_delay(int seconds)
{
    if (seconds < 0)
        return 1;
    enum_delay = seconds;
    logf_("@Re-enumeration delay set to %d s", seconds);
    return 0;
}

int util_set_ufp_reset_timeout(int ms)
{
    if (ms < 0)
        return 1;
    ufp_timeout = ms;
    logf_("@UFP reset timeout set to %d ms", ms);
    return 0;
}

int util_set_hpi_addr_list(const char *list)
{
    char *end;
    const char *p = list;
    while (p && *p)
    {
        unsigned long a = strtoul(p, &end, 16);
        if (end == p || a > 0x7F || (*end && *end != ','))
            return 1;
        p = *end ? end + 1 : end;
    }
    snprintf(hpi_list, sizeof hpi_list, "%s", list ? list : "");
    logf_("@HPI slave addresses: %s", hpi_list);
    return 0;
}

int util_set_flashing_params(int vid, int modeIndex)
{
    flash_vid = vid;
    flash_mode = modeIndex;
    logf_("@Default flashing parameters: VID 0x%04X, mode %d", vid, modeIndex);
    return 0;
}

/* ---- discovery and device information ---- */

/* One callback per bridge or billboard record, e.g. "?Bridge (0)$*NAME:1&Port0:1!#SOP:1!#SOP':1". */
int find_pd_devices(void)
{
    char rec[2048];
    int i, n = 0, count = 0;
    load();
    for (i = 0; i < ndev; i++)
    {
        dev *d = &devs[i];
        if (is(d, "bridge") || is(d, "billboard"))
        {
            if (n && disc_cb)
                disc_cb(rec);
            n = snprintf(rec, sizeof rec, "%c%s (%d)", is(d, "bridge") ? '?' : '#', d->name, d->num);
        }
        else if (n && is(d, "i2c"))
            n += snprintf(rec + n, sizeof rec - n, "$*%s:1", d->name);
        else if (n && is(d, "port"))
        {
            n += snprintf(rec + n, sizeof rec - n, "&%s:%d", d->name, i + 1 < ndev && devs[i + 1].kind[0] == 'S');
            continue;
        }
        else if (n && d->kind[0] == 'S')
            n += snprintf(rec + n, sizeof rec - n, "!#%s:1", d->kind);
        else
            continue;
        count++;
    }
    if (n && disc_cb)
        disc_cb(rec);
    logf_("Info: %d device(s) found", count);
    return 0;
}

static int dev_info(dev *d)
{
    char b[400];
    if (!d)
    {
        logf_("Error: No such device");
        return 1;
    }
    snprintf(b, sizeof b, "%s$%s$%s$%s$%s$%s$%s$Yes$1", d->part, d->family, d->app, d->run, d->ver[0],
             d->ver[1], d->ver[2]);
    if (info_cb)
        info_cb(b);
    return 0;
}

int i2c_get_devinfo(int devId) { return dev_info(find("i2c", devId, -1)); }
int cc_get_devinfo(int devId, int portId, const char *devType) { return dev_info(find(devType, devId, portId)); }
int bb_get_devinfo(int devId) { return dev_info(find("billboard", devId, -1)); }

/* ---- configuration read, flash update, running image ---- */

/* Sends "S_id#0xHHHH", "Type#APP", then "row:N:<hex>" for each configuration row now in flash. */
static int read_table(dev *d)
{
    char line[4200];
    unsigned r, i;
    int n;
    if (!d)
    {
        logf_("Error: No such device");
        return 1;
    }
    snprintf(line, sizeof line, "S_id#0x%04X", d->sid >> 16);
    if (read_cb)
        read_cb(line);
    snprintf(line, sizeof line, "Type#%s", d->app);
    if (read_cb)
        read_cb(line);
    for (r = 0; r < d->rows; r++)
    {
        n = sprintf(line, "row:%u:", r);
        for (i = 0; i < d->size && n < (int)sizeof line - 3; i++)
            n += sprintf(line + n, "%02X", d->flash[r * d->size + i]);
        if (read_cb)
            read_cb(line);
        progress((r + 1) * 100 / d->rows);
        usleep(5000);
    }
    logf_("Info: %s: %u configuration row(s) read", d->name, d->rows);
    return 0;
}

int i2c_read_configtable(int devId, int reset) { return read_table(find("i2c", devId, -1)); }
int cc_read_configtable(int devId, int portId, const char *devType, int reset) { return read_table(find(devType, devId, portId)); }
int bb_read_configtable(int devId) { return read_table(find("billboard", devId, -1)); }

int i2c_flash_update(int devId, const char *path, const char *fileType, const char *fwMode)
{
    return flash_file(find("i2c", devId, -1), path);
}

int v2_i2c_flash_update(int devId, const char *fw1, const char *fw2, const char *fwArg, int reset)
{
    dev *d = find("i2c", devId, -1);
    return flash_file(d, fw1) || flash_file(d, fw2);
}

int cc_flash_update(int devId, int portId, const char *path, const char *ccgType, const char *fileType, const char *fwMode)
{
    return flash_file(find(ccgType, devId, portId), path);
}

int cc_v2_flash_update(int devId, int portId, const char *fw1, const char *fw2, const char *ccgType, const char *fwArg, int reset)
{
    dev *d = find(ccgType, devId, portId);
    return flash_file(d, fw1) || flash_file(d, fw2);
}

int bb_update(int devId, const char *path, const char *fileType)
{
    return flash_file(find("billboard", devId, -1), path);
}

/* type 0: I2C device, 1: the sop role on a port, 2: billboard. Swaps FW:1 and FW:2. */
int switch_running_fw(int type, int devId, uint8_t portId, const char *sop)
{
    dev *d = type == 1 ? find(sop, devId, portId) : find(type == 2 ? "billboard" : "i2c", devId, -1);
    int to = d && !strcmp(d->run, "FW:1") ? 2 : d && !strcmp(d->run, "FW:2") ? 1 : 0;
    if (!to || strspn(d->ver[to], "0") == strlen(d->ver[to]))
    {
        logf_("Error: No valid image to switch to");
        return 1;
    }
    sprintf(d->run, "FW:%d", to);
    logf_("Info: %s now runs FW:%d", d->name, to);
    return 0;
}

/* ---- batch programming ---- */

static int batch_one(dev *d, const char *f1, const char *f2, const char *f3)
{
    char where[96];
    int err;
    if (batch_stop_flag)
        return 1;
    if (d->kind[0] == 'S')
        snprintf(where, sizeof where, "Device %d port %d %s %s", d->num, d->port, d->kind, d->name);
    else
        snprintf(where, sizeof where, "Device %d %s", d->num, d->name);
    status("%s: programming", where);
    err = flash_file(d, f1) || flash_file(d, f2) || flash_file(d, f3);
    status("%s: %s", where, err ? "failed" : "done");
    return 0;
}

/* Programs the SOP' and/or SOP'' devices on the ports of device devId. */
int emca_batch_programmer(int devId, const char *configFile, const char *fwFile, const char *failSafeFwFile,
                          int progSopp, int progSopdp, int bcdIncrement)
{
    int i;
    load();
    batch_stop_flag = 0;
    for (i = 0; i < ndev; i++)
        if (devs[i].num == devId && ((progSopp && is(&devs[i], "SOP'")) || (progSopdp && is(&devs[i], "SOP''"))))
            if (batch_one(&devs[i], fwFile, failSafeFwFile, configFile))
                break;
    status(batch_stop_flag ? "Batch programming stopped" : "Batch programming done");
    return 0;
}

/* Programs every I2C device from the CCG files and every billboard device from the BB files. */
int dongle_batch_program(int vid, int pid, const char *ccgFw, const char *ccgCf, const char *bbFw, const char *bbCf)
{
    int i, stop = 0;
    load();
    batch_stop_flag = 0;
    for (i = 0; i < ndev && !stop; i++)
        if (is(&devs[i], "i2c"))
            stop = batch_one(&devs[i], ccgFw, ccgCf, "");
        else if (is(&devs[i], "billboard"))
            stop = batch_one(&devs[i], bbFw, bbCf, "");
    status(batch_stop_flag ? "Batch programming stopped" : "Batch programming done");
    return 0;
}

int batch_program_stop(void)
{
    batch_stop_flag = 1;
    return 0;
}

/* ---- manufacturing test units ---- */

#pragma pack(push, 1)
typedef struct { void *handle; uint16_t testerID, devNum; } mtk_info;
typedef struct { mtk_info mtks[10]; uint8_t count; } mtk_devs;
#pragma pack(pop)

static dev *mtk(int index)
{
    int i;
    load();
    for (i = 0; i < ndev; i++)
        if (is(&devs[i], "mtk") && index-- == 0)
            return &devs[i];
    return NULL;
}

static void mlog(int dev, const char *fmt, ...)
{
    FORMAT(b);
    if (mtk_log_cb)
        mtk_log_cb(dev, b);
}

/* Sleeps up to ms, returns 1 as soon as mtk_stop(dev) was called. */
static int stopped_after(int dev, int ms)
{
    for (; ms > 0 && !mtk_stop_flag[dev]; ms -= 10)
        usleep(10000);
    return mtk_stop_flag[dev];
}

int RegReportLogCb(void (*cb)(int, const char *)) { mtk_log_cb = cb; return 0; }

int find_mtk(mtk_devs *out)
{
    dev *u;
    memset(out, 0, sizeof *out);
    while (out->count < 10 && (u = mtk(out->count)))
    {
        out->mtks[out->count].handle = u;
        out->mtks[out->count].testerID = (uint16_t)u->num;
        out->mtks[out->count].devNum = out->count;
        out->count++;
    }
    return 0;
}

/* Runs attach -> configure -> test -> passed/failed -> detach cycles until mtk_stop(devId). */
int mtk_start(uint8_t devId, const char *cyacdPath, int config, int test, void (*state)(int),
              void (*cableId)(const char *))
{
    dev *u = devId < 10 ? mtk(devId) : NULL;
    unsigned serial = 0, len, v, p;
    unsigned char *cable;
    char id[40];
    image im;
    int ok;

    if (!u || load_image(cyacdPath, &im))
    {
        mlog(devId, "Error: Cannot start with %s", cyacdPath);
        if (u)
            free_image(&im);
        return 1;
    }
    len = im.hi > im.lo ? im.hi - im.lo : 0;
    cable = calloc(len + 1, 1);
    mtk_stop_flag[devId] = 0;
    mlog(devId, "Tester %d started: configure %s, test %s", u->num, config ? "on" : "off", test ? "on" : "off");
    while (!stopped_after(devId, 600))
    {
        serial++;
        memset(cable, 0, len);
        state(0);
        mlog(devId, "Cable %u attached", serial);
        if (config)
        {
            state(1);
            if (stopped_after(devId, 400))
                break;
            memcpy(cable, im.d + im.lo, len);
            if (u->bad && serial % u->bad == 0 && len)
                cable[0] ^= 1; /* this cable's flash does not keep what is written */
            mlog(devId, "Cable %u: %u byte(s) programmed", serial, len);
        }
        /* The cable reports its VID and PID (table bytes 24-25 and 34-35) and a serial number. */
        v = len > 35 ? cable[24] | cable[25] << 8 : 0;
        p = len > 35 ? cable[34] | cable[35] << 8 : 0;
        snprintf(id, sizeof id, "%04X-%04X-%d%04u", v, p, u->num, serial);
        cableId(id);
        ok = 1;
        if (test)
        {
            state(2);
            if (stopped_after(devId, 400))
                break;
            ok = !memcmp(cable, im.d + im.lo, len);
        }
        state(ok ? 3 : 5);
        mlog(devId, "Cable %u %s", serial, ok ? "passed" : "failed: flash differs from the configuration");
        if (stopped_after(devId, 400))
            break;
        state(4);
        mlog(devId, "Cable %u detached", serial);
    }
    free(cable);
    free_image(&im);
    mlog(devId, "Tester %d stopped", u->num);
    return 0;
}

int mtk_stop(uint8_t devId)
{
    if (devId < 10)
        mtk_stop_flag[devId] = 1;
    return 0;
}
