/*
 * Stand-in GarmeVik device. It answers each command of DeviceIO's DEVICE_COMMANDS with the
 * response struct DeviceIO expects, and keeps its state in files of its folder
 * ($GARMEVIK_DEVICE_DIR/<device name>):
 *   serial.bin (8 bytes), serialdate.bin (16 bytes, a SYSTEMTIME), password.bin (16 bytes),
 *   files/ (the device's own file system);
 *   for data flash chips 0 and 1: dataflash<cs>.bin (528 pages of 528 bytes),
 *   dataflashstatus<cs>.bin (1 byte), dataflashid<cs>.bin (4 bytes), secreg<cs>.bin (128 bytes);
 *   lockout.bin (the processor's flash), eeprom.bin (4096 bytes), bootversion.bin (1 byte),
 *   signature.bin (3 bytes).
 * A missing state file reads as zeros, but flash and EEPROM read as erased (0xFF). It refuses a
 * wrong password with INVALID_PASSWORD, a packet whose checksum does not hold with BAD_CRC, a
 * chip select other than 0 or 1 with INVALID_CHIP_SELECT and an unknown opcode with BAD_COMMAND.
 */
#include <errno.h>
#include <sys/stat.h>
#include <unistd.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include "device.h"

enum error_code {
    SUCCESS = 0, FILE_OPEN = 1, FILE_WRITE = 2, BAD_CRC = 3, INVALID_CHIP_SELECT = 4,
    INVALID_PARAM = 6, SYSTEM_ERROR = 7, BAD_COMMAND = 9, COMMAND_FAILED = 11, INVALID_PASSWORD = 12,
    DIRECTORY_EXISTS = 183
};

enum command {
    FILEIO_SEND_FILE = 0x01, FILEIO_RECEIVE_FILE = 0x02, FILEIO_DELETE_FILE = 0x03, FILEIO_DELETE_FOLDER = 0x04,
    FILEIO_CREATE_FILE = 0x05, FILEIO_CLOSE_FILE = 0x06, FILEIO_CREATE_FOLDER = 0x07, FILEIO_SEEK_FILE = 0x08,
    FILEIO_READ_FILE = 0x09, FILEIO_WRITE_FILE = 0x0A,
    DATAFLASH_GET_STATUS = 0x0C, DATAFLASH_GET_ID = 0x0D, DATAFLASH_READ_PAGE = 0x0E, DATAFLASH_READ = 0x0F,
    DATAFLASH_ERASE_PAGE = 0x10, DATAFLASH_ERASE_ALL = 0x11, DATAFLASH_READ_SECURITY_REGISTER = 0x12,
    DATAFLASH_WRITE_SECURITY_REGISTER = 0x13, DATAFLASH_WRITE_PAGE = 0x14,
    LOCKOUT_SET_ADDRESS = 0x18, LOCKOUT_PAGE_WRITE = 0x19, LOCKOUT_PAGE_ERASE = 0x1A, LOCKOUT_CHIP_ERASE = 0x1B,
    LOCKOUT_EEPROM_READ = 0x1C, LOCKOUT_EEPROM_WRITE = 0x1D, LOCKOUT_EEPROM_ERASE = 0x1E, LOCKOUT_BOOT_VERSION = 0x1F,
    LOCKOUT_SIGNATURE = 0x20, LOCKOUT_EXECUTE = 0x21, LOCKOUT_SYNC = 0x22,
    GET_SDK_VERSION = 0x15, DEVICE_UNLOCK = 0x23, DEVICE_LOCK = 0x24, DEVICE_GET_SERNUM = 0x25,
    DEVICE_SET_SERNUM = 0x26, DEVICE_REBOOT = 0x27
};

#define SDK_MAJOR 2
#define SDK_MINOR 14
#define PASSWORD_LENGTH 16
#define SERIAL_NUM_LENGTH 8
#define SERIAL_NUM_DATE_LENGTH 16
#define FILE_MAX_PATH_SIZE 520
#define MAX_OPEN_FILES 16
#define SEND_CHUNK (64 * 1024)      /* the most file data the device sends in one packet */
#define FILE_MAX_READ_SIZE (4 * 1024 * 1024 - 40)
#define DATAFLASH_CHIPS 2
#define DATAFLASH_PAGE_SIZE 528
#define DATAFLASH_PAGES 528
#define DATAFLASH_SIZE (DATAFLASH_PAGE_SIZE * DATAFLASH_PAGES)
#define SECREG_READ_SIZE 128
#define SECREG_WRITE_SIZE 64
#define LOCKOUT_PAGE_SIZE 512
#define LOCKOUT_FLASH_SIZE (256 * 1024)
#define EEPROM_SIZE 4096

#pragma pack(push, 1)
struct header {
    uint32_t id, type, length;
};
struct response_header {
    struct header header;
    uint32_t error, size;
};
struct transfer {                   /* the fields following a path or handle in a file packet */
    uint32_t packet_id, packet_count, payload_size, total_size, checksum;
};
struct file_create {
    uint32_t access, share, disposition, flags;
    char path[FILE_MAX_PATH_SIZE];
};
#pragma pack(pop)

struct device {
    char dir[1024];
    int unlocked;
    FILE *files[MAX_OPEN_FILES];        /* open handles: index + 1 */
    FILE *receiving;                    /* the file a FILEIO_SEND_FILE transfer writes */
    uint32_t lockout_address;           /* set by LOCKOUT_SET_ADDRESS */
    unsigned char *out;                 /* queued responses */
    size_t out_length, out_position;
};

static void state_path(struct device *dev, const char *name, char *path, size_t size)
{
    snprintf(path, size, "%s/%s", dev->dir, name);
}

/* Reads length bytes at offset of a state file; bytes it does not hold read as fill. */
static void read_filled(struct device *dev, const char *name, long offset, void *buffer, size_t length, int fill)
{
    char path[1200];
    FILE *f;
    memset(buffer, fill, length);
    state_path(dev, name, path, sizeof path);
    if ((f = fopen(path, "rb")) != NULL) {
        if (fseek(f, offset, SEEK_SET) == 0 && fread(buffer, 1, length, f) == 0) { /* past the end: fill */ }
        fclose(f);
    }
}

static void read_state(struct device *dev, const char *name, void *buffer, size_t length)
{
    read_filled(dev, name, 0, buffer, length, 0);
}

static int write_state(struct device *dev, const char *name, const void *buffer, size_t length)
{
    char path[1200];
    FILE *f;
    int ok;
    state_path(dev, name, path, sizeof path);
    if ((f = fopen(path, "wb")) == NULL)
        return 0;
    ok = fwrite(buffer, 1, length, f) == length;
    return fclose(f) == 0 && ok;
}

/* Queues one response packet: the command's header echoed, the error and the payload. */
static void respond(struct device *dev, const struct header *command, uint32_t error, const void *payload, size_t length)
{
    struct response_header r;
    r.header = *command;
    r.header.length = (uint32_t)(sizeof r + length);
    r.error = error;
    r.size = (uint32_t)(sizeof r + length);
    dev->out = realloc(dev->out, dev->out_length + r.size);
    memcpy(dev->out + dev->out_length, &r, sizeof r);
    if (length > 0)
        memcpy(dev->out + dev->out_length + sizeof r, payload, length);
    dev->out_length += r.size;
}

/* Reads length bytes at offset of a memory kept in a state file; never written bytes are 0xFF. */
static void read_memory(struct device *dev, const char *name, long offset, void *buffer, size_t length)
{
    read_filled(dev, name, offset, buffer, length, 0xFF);
}

/* Writes length bytes at offset of a memory of size bytes kept in a state file. */
static int write_memory(struct device *dev, const char *name, long size, long offset, const void *buffer, size_t length)
{
    char path[1200];
    FILE *f;
    int ok;
    state_path(dev, name, path, sizeof path);
    if ((f = fopen(path, "r+b")) == NULL) {
        unsigned char erased[4096];
        long i;
        if ((f = fopen(path, "w+b")) == NULL)
            return 0;
        memset(erased, 0xFF, sizeof erased);
        for (i = 0; i < size; i += (long)sizeof erased)
            fwrite(erased, 1, size - i < (long)sizeof erased ? (size_t)(size - i) : sizeof erased, f);
    }
    ok = fseek(f, offset, SEEK_SET) == 0 && fwrite(buffer, 1, length, f) == length;
    return fclose(f) == 0 && ok;
}

static int erase_memory(struct device *dev, const char *name)
{
    char path[1200];
    state_path(dev, name, path, sizeof path);
    return remove(path) == 0 || errno == ENOENT;
}

static int password_matches(struct device *dev, const unsigned char *password)
{
    unsigned char stored[PASSWORD_LENGTH];
    read_state(dev, "password.bin", stored, sizeof stored);
    return memcmp(stored, password, PASSWORD_LENGTH) == 0;
}

static uint32_t adler32(const unsigned char *data, size_t length)
{
    uint32_t a = 1, b = 0;
    while (length-- > 0) {
        a = (a + *data++) % 65521;
        b = (b + a) % 65521;
    }
    return (b << 16) | a;
}

/* The host file under files/ for a device path; 0 for a path that leaves the file system. */
static int device_path(struct device *dev, const char *device_name, char *path, size_t size)
{
    char name[FILE_MAX_PATH_SIZE + 1];
    char *p;
    memcpy(name, device_name, FILE_MAX_PATH_SIZE);
    name[FILE_MAX_PATH_SIZE] = 0;
    for (p = name; *p; p++)
        if (*p == '\\')
            *p = '/';
    for (p = name; *p == '/'; p++)
        ;
    if (*p == 0 || strstr(p, "..") != NULL)
        return 0;
    snprintf(path, size, "%s/files", dev->dir);
    mkdir(path, 0755);
    snprintf(path, size, "%s/files/%s", dev->dir, p);
    return 1;
}

static FILE *open_file(const char *path, uint32_t access, uint32_t disposition)
{
    struct stat st;
    int exists = stat(path, &st) == 0;
    int writing = (access & 0x40000000) != 0;
    switch (disposition) {
    case 1: /* CREATE_NEW */
        return exists ? NULL : fopen(path, "w+b");
    case 2: /* CREATE_ALWAYS */
        return fopen(path, "w+b");
    case 3: /* OPEN_EXISTING */
        return exists ? fopen(path, writing ? "r+b" : "rb") : NULL;
    case 4: /* OPEN_ALWAYS */
        return exists ? fopen(path, writing ? "r+b" : "rb") : fopen(path, "w+b");
    case 5: /* TRUNCATE_EXISTING */
        return exists ? fopen(path, "w+b") : NULL;
    }
    return NULL;
}

static FILE *file_of(struct device *dev, const unsigned char *handle)
{
    int32_t h;
    memcpy(&h, handle, sizeof h);
    return h >= 1 && h <= MAX_OPEN_FILES ? dev->files[h - 1] : NULL;
}

/* Sends length bytes of a file as FILE_RECEIVE_RESPONSE packets of at most chunk bytes. */
static void send_file_data(struct device *dev, const struct header *h, FILE *f, size_t length, size_t chunk)
{
    size_t count = length == 0 ? 1 : (length + chunk - 1) / chunk, i;
    unsigned char *packet = malloc(sizeof(struct transfer) + chunk);
    for (i = 0; i < count; i++) {
        struct transfer t;
        size_t n = fread(packet + sizeof t, 1, length - i * chunk < chunk ? length - i * chunk : chunk, f);
        t.packet_id = (uint32_t)i;
        t.packet_count = (uint32_t)count;
        t.payload_size = (uint32_t)n;
        t.total_size = (uint32_t)length;
        t.checksum = adler32(packet + sizeof t, n);
        memcpy(packet, &t, sizeof t);
        respond(dev, h, SUCCESS, packet, sizeof t + n);
    }
    free(packet);
}

/* Checks one packet of a file transfer; the payload follows the transfer fields. */
static int packet_ok(const struct transfer *t, const unsigned char *payload, size_t room)
{
    return t->payload_size <= room && adler32(payload, t->payload_size) == t->checksum;
}

static void dataflash_command(struct device *dev, const struct header *h, const unsigned char *body, size_t body_length)
{
    uint32_t cs, page, address, length;
    char name[64];
    if (body_length < 4) {
        respond(dev, h, INVALID_PARAM, NULL, 0);
        return;
    }
    memcpy(&cs, body, 4);
    if (cs >= DATAFLASH_CHIPS) {
        respond(dev, h, INVALID_CHIP_SELECT, NULL, 0);
        return;
    }
    snprintf(name, sizeof name, "dataflash%u.bin", cs);
    page = body_length >= 8 ? (memcpy(&page, body + 4, 4), page) : 0;

    switch (h->type) {
    case DATAFLASH_GET_STATUS: {
        unsigned char status;
        snprintf(name, sizeof name, "dataflashstatus%u.bin", cs);
        read_state(dev, name, &status, 1);
        respond(dev, h, SUCCESS, &status, 1);
        break;
    }
    case DATAFLASH_GET_ID: {
        unsigned char id[4];
        snprintf(name, sizeof name, "dataflashid%u.bin", cs);
        read_state(dev, name, id, sizeof id);
        respond(dev, h, SUCCESS, id, sizeof id);
        break;
    }
    case DATAFLASH_READ_SECURITY_REGISTER: {
        unsigned char reg[SECREG_READ_SIZE];
        snprintf(name, sizeof name, "secreg%u.bin", cs);
        read_state(dev, name, reg, sizeof reg);
        respond(dev, h, SUCCESS, reg, sizeof reg);
        break;
    }
    case DATAFLASH_WRITE_SECURITY_REGISTER: {
        uint32_t checksum;
        if (body_length < 8 + SECREG_WRITE_SIZE) {
            respond(dev, h, INVALID_PARAM, NULL, 0);
            break;
        }
        memcpy(&checksum, body + 4, 4);
        snprintf(name, sizeof name, "secreg%u.bin", cs);
        if (adler32(body + 8, SECREG_WRITE_SIZE) != checksum) {
            respond(dev, h, BAD_CRC, NULL, 0);
        } else {
            unsigned char reg[SECREG_READ_SIZE];
            read_state(dev, name, reg, sizeof reg);
            memcpy(reg, body + 8, SECREG_WRITE_SIZE);
            respond(dev, h, write_state(dev, name, reg, sizeof reg) ? SUCCESS : SYSTEM_ERROR, NULL, 0);
        }
        break;
    }
    case DATAFLASH_READ_PAGE: {
        unsigned char r[8 + DATAFLASH_PAGE_SIZE];
        uint32_t size = DATAFLASH_PAGE_SIZE, checksum;
        if (body_length < 8 || page >= DATAFLASH_PAGES) {
            respond(dev, h, INVALID_PARAM, NULL, 0);
            break;
        }
        read_memory(dev, name, (long)page * DATAFLASH_PAGE_SIZE, r + 8, DATAFLASH_PAGE_SIZE);
        checksum = adler32(r + 8, DATAFLASH_PAGE_SIZE);
        memcpy(r, &checksum, 4);
        memcpy(r + 4, &size, 4);
        respond(dev, h, SUCCESS, r, sizeof r);
        break;
    }
    case DATAFLASH_READ: {
        unsigned char *data;
        FILE *f;
        if (body_length < 12) {
            respond(dev, h, INVALID_PARAM, NULL, 0);
            break;
        }
        address = page;
        memcpy(&length, body + 8, 4);
        if (address > DATAFLASH_SIZE || length > DATAFLASH_SIZE - address) {
            respond(dev, h, INVALID_PARAM, NULL, 0);
            break;
        }
        data = malloc(length ? length : 1);
        read_memory(dev, name, (long)address, data, length);
        f = fmemopen(data, length ? length : 1, "rb");
        send_file_data(dev, h, f, length, SEND_CHUNK);
        fclose(f);
        free(data);
        break;
    }
    case DATAFLASH_WRITE_PAGE: {
        uint32_t checksum, size;
        if (body_length < 16 + DATAFLASH_PAGE_SIZE || page >= DATAFLASH_PAGES) {
            respond(dev, h, INVALID_PARAM, NULL, 0);
            break;
        }
        memcpy(&checksum, body + 8, 4);
        memcpy(&size, body + 12, 4);
        if (size > DATAFLASH_PAGE_SIZE || adler32(body + 16, size) != checksum)
            respond(dev, h, BAD_CRC, NULL, 0);
        else
            respond(dev, h, write_memory(dev, name, DATAFLASH_SIZE, (long)page * DATAFLASH_PAGE_SIZE, body + 16, size) ? SUCCESS : SYSTEM_ERROR, NULL, 0);
        break;
    }
    case DATAFLASH_ERASE_PAGE: {
        unsigned char erased[DATAFLASH_PAGE_SIZE];
        if (body_length < 8 || page >= DATAFLASH_PAGES) {
            respond(dev, h, INVALID_PARAM, NULL, 0);
            break;
        }
        memset(erased, 0xFF, sizeof erased);
        respond(dev, h, write_memory(dev, name, DATAFLASH_SIZE, (long)page * DATAFLASH_PAGE_SIZE, erased, sizeof erased) ? SUCCESS : SYSTEM_ERROR, NULL, 0);
        break;
    }
    case DATAFLASH_ERASE_ALL:
        respond(dev, h, erase_memory(dev, name) ? SUCCESS : SYSTEM_ERROR, NULL, 0);
        break;
    }
}

static void lockout_command(struct device *dev, const struct header *h, const unsigned char *body, size_t body_length)
{
    switch (h->type) {
    case LOCKOUT_SET_ADDRESS:
        if (body_length < 4) {
            respond(dev, h, INVALID_PARAM, NULL, 0);
        } else {
            memcpy(&dev->lockout_address, body, 4);
            respond(dev, h, dev->lockout_address < LOCKOUT_FLASH_SIZE ? SUCCESS : INVALID_PARAM, NULL, 0);
        }
        break;
    case LOCKOUT_PAGE_WRITE: {
        uint32_t size, checksum;
        if (body_length < 8 + LOCKOUT_PAGE_SIZE) {
            respond(dev, h, INVALID_PARAM, NULL, 0);
            break;
        }
        memcpy(&size, body, 4);
        memcpy(&checksum, body + 4, 4);
        if (size > LOCKOUT_PAGE_SIZE || adler32(body + 8, size) != checksum)
            respond(dev, h, BAD_CRC, NULL, 0);
        else if (dev->lockout_address + size > LOCKOUT_FLASH_SIZE)
            respond(dev, h, INVALID_PARAM, NULL, 0);
        else
            respond(dev, h, write_memory(dev, "lockout.bin", LOCKOUT_FLASH_SIZE, dev->lockout_address, body + 8, size) ? SUCCESS : SYSTEM_ERROR, NULL, 0);
        break;
    }
    case LOCKOUT_PAGE_ERASE: {
        unsigned char erased[LOCKOUT_PAGE_SIZE];
        long page = dev->lockout_address / LOCKOUT_PAGE_SIZE * LOCKOUT_PAGE_SIZE;
        memset(erased, 0xFF, sizeof erased);
        respond(dev, h, write_memory(dev, "lockout.bin", LOCKOUT_FLASH_SIZE, page, erased, sizeof erased) ? SUCCESS : SYSTEM_ERROR, NULL, 0);
        break;
    }
    case LOCKOUT_CHIP_ERASE:
        respond(dev, h, erase_memory(dev, "lockout.bin") ? SUCCESS : SYSTEM_ERROR, NULL, 0);
        break;
    case LOCKOUT_EEPROM_READ: {
        unsigned char value;
        read_memory(dev, "eeprom.bin", dev->lockout_address % EEPROM_SIZE, &value, 1);
        respond(dev, h, SUCCESS, &value, 1);
        break;
    }
    case LOCKOUT_EEPROM_WRITE:
        if (body_length < 1)
            respond(dev, h, INVALID_PARAM, NULL, 0);
        else
            respond(dev, h, write_memory(dev, "eeprom.bin", EEPROM_SIZE, dev->lockout_address % EEPROM_SIZE, body, 1) ? SUCCESS : SYSTEM_ERROR, NULL, 0);
        break;
    case LOCKOUT_EEPROM_ERASE:
        respond(dev, h, erase_memory(dev, "eeprom.bin") ? SUCCESS : SYSTEM_ERROR, NULL, 0);
        break;
    case LOCKOUT_BOOT_VERSION: {
        unsigned char version;
        read_state(dev, "bootversion.bin", &version, 1);
        respond(dev, h, SUCCESS, &version, 1);
        break;
    }
    case LOCKOUT_SIGNATURE: {
        unsigned char signature[3];
        read_state(dev, "signature.bin", signature, sizeof signature);
        respond(dev, h, SUCCESS, signature, sizeof signature);
        break;
    }
    case LOCKOUT_EXECUTE:
    case LOCKOUT_SYNC:
        respond(dev, h, SUCCESS, NULL, 0);
        break;
    }
}

struct device *device_open(const char *dir)
{
    struct device *dev = calloc(1, sizeof *dev);
    snprintf(dev->dir, sizeof dev->dir, "%s", dir);
    return dev;
}

void device_command(struct device *dev, const unsigned char *command, size_t length)
{
    struct header h;
    const unsigned char *body = command + sizeof h;
    size_t body_length = length - sizeof h;

    if (length < sizeof h)
        return;
    memcpy(&h, command, sizeof h);

    switch (h.type) {
    case GET_SDK_VERSION: {
        unsigned char version[3] = { SDK_MINOR & 0xFF, SDK_MINOR >> 8, SDK_MAJOR };
        respond(dev, &h, SUCCESS, version, sizeof version);
        break;
    }
    case DEVICE_UNLOCK:
        if (body_length < PASSWORD_LENGTH) {
            respond(dev, &h, INVALID_PARAM, NULL, 0);
        } else if (!password_matches(dev, body)) {
            respond(dev, &h, INVALID_PASSWORD, NULL, 0);
        } else {
            dev->unlocked = 1;
            respond(dev, &h, SUCCESS, NULL, 0);
        }
        break;
    case DEVICE_LOCK:
        dev->unlocked = 0;
        respond(dev, &h, SUCCESS, NULL, 0);
        break;
    case DEVICE_REBOOT:
        dev->unlocked = 0;
        respond(dev, &h, SUCCESS, NULL, 0);
        break;
    case DEVICE_GET_SERNUM: {
        unsigned char serial[SERIAL_NUM_LENGTH + SERIAL_NUM_DATE_LENGTH];
        read_state(dev, "serial.bin", serial, SERIAL_NUM_LENGTH);
        read_state(dev, "serialdate.bin", serial + SERIAL_NUM_LENGTH, SERIAL_NUM_DATE_LENGTH);
        respond(dev, &h, SUCCESS, serial, sizeof serial);
        break;
    }
    case DEVICE_SET_SERNUM:
        if (body_length < SERIAL_NUM_LENGTH + SERIAL_NUM_DATE_LENGTH + PASSWORD_LENGTH) {
            respond(dev, &h, INVALID_PARAM, NULL, 0);
        } else if (!password_matches(dev, body + SERIAL_NUM_LENGTH + SERIAL_NUM_DATE_LENGTH)) {
            respond(dev, &h, INVALID_PASSWORD, NULL, 0);
        } else if (!write_state(dev, "serial.bin", body, SERIAL_NUM_LENGTH)
                   || !write_state(dev, "serialdate.bin", body + SERIAL_NUM_LENGTH, SERIAL_NUM_DATE_LENGTH)) {
            respond(dev, &h, SYSTEM_ERROR, NULL, 0);
        } else {
            respond(dev, &h, SUCCESS, NULL, 0);
        }
        break;
    case FILEIO_CREATE_FILE: {
        struct file_create c;
        char path[2048];
        int i;
        if (body_length < sizeof c || !device_path(dev, (const char *)body + 16, path, sizeof path)) {
            respond(dev, &h, INVALID_PARAM, NULL, 0);
            break;
        }
        memcpy(&c, body, sizeof c);
        for (i = 0; i < MAX_OPEN_FILES && dev->files[i] != NULL; i++)
            ;
        if (i == MAX_OPEN_FILES || (dev->files[i] = open_file(path, c.access, c.disposition)) == NULL) {
            respond(dev, &h, FILE_OPEN, NULL, 0);
        } else {
            int32_t handle = i + 1;
            respond(dev, &h, SUCCESS, &handle, sizeof handle);
        }
        break;
    }
    case FILEIO_CLOSE_FILE: {
        FILE *f = body_length >= 4 ? file_of(dev, body) : NULL;
        if (f == NULL) {
            respond(dev, &h, INVALID_PARAM, NULL, 0);
        } else {
            int32_t handle;
            memcpy(&handle, body, sizeof handle);
            dev->files[handle - 1] = NULL;
            respond(dev, &h, fclose(f) == 0 ? SUCCESS : FILE_WRITE, NULL, 0);
        }
        break;
    }
    case FILEIO_SEEK_FILE: {
        FILE *f = body_length >= 12 ? file_of(dev, body) : NULL;
        int32_t count;
        uint32_t origin;
        if (f == NULL) {
            respond(dev, &h, INVALID_PARAM, NULL, 0);
            break;
        }
        memcpy(&count, body + 4, 4);
        memcpy(&origin, body + 8, 4);
        respond(dev, &h, origin <= 2 && fseek(f, count, origin == 0 ? SEEK_SET : origin == 1 ? SEEK_CUR : SEEK_END) == 0 ? SUCCESS : INVALID_PARAM, NULL, 0);
        break;
    }
    case FILEIO_READ_FILE: {
        FILE *f = body_length >= 8 ? file_of(dev, body) : NULL;
        uint32_t wanted;
        if (f == NULL) {
            respond(dev, &h, INVALID_PARAM, NULL, 0);
            break;
        }
        memcpy(&wanted, body + 4, 4);
        if (wanted > FILE_MAX_READ_SIZE)
            wanted = FILE_MAX_READ_SIZE;
        send_file_data(dev, &h, f, wanted, wanted == 0 ? 1 : wanted);
        break;
    }
    case FILEIO_WRITE_FILE: {
        FILE *f = body_length >= 4 + sizeof(struct transfer) ? file_of(dev, body) : NULL;
        struct transfer t;
        if (f == NULL) {
            respond(dev, &h, INVALID_PARAM, NULL, 0);
            break;
        }
        memcpy(&t, body + 4, sizeof t);
        if (!packet_ok(&t, body + 4 + sizeof t, body_length - 4 - sizeof t))
            respond(dev, &h, BAD_CRC, NULL, 0);
        else
            respond(dev, &h, fwrite(body + 4 + sizeof t, 1, t.payload_size, f) == t.payload_size ? SUCCESS : FILE_WRITE, NULL, 0);
        break;
    }
    case FILEIO_SEND_FILE: {
        char path[2048];
        struct transfer t;
        const unsigned char *payload = body + FILE_MAX_PATH_SIZE + sizeof t;
        if (body_length < FILE_MAX_PATH_SIZE + sizeof t || !device_path(dev, (const char *)body, path, sizeof path)) {
            respond(dev, &h, INVALID_PARAM, NULL, 0);
            break;
        }
        memcpy(&t, body + FILE_MAX_PATH_SIZE, sizeof t);
        if (!packet_ok(&t, payload, body_length - FILE_MAX_PATH_SIZE - sizeof t)) {
            respond(dev, &h, BAD_CRC, NULL, 0);
            break;
        }
        if (t.packet_id == 0) {
            if (dev->receiving != NULL)
                fclose(dev->receiving);
            dev->receiving = fopen(path, "wb");
        }
        if (dev->receiving == NULL) {
            respond(dev, &h, FILE_OPEN, NULL, 0);
            break;
        }
        if (fwrite(payload, 1, t.payload_size, dev->receiving) != t.payload_size) {
            respond(dev, &h, FILE_WRITE, NULL, 0);
            break;
        }
        if (t.packet_id + 1 >= t.packet_count) {
            int closed = fclose(dev->receiving) == 0;
            dev->receiving = NULL;
            respond(dev, &h, closed ? SUCCESS : FILE_WRITE, NULL, 0);
        } else {
            respond(dev, &h, SUCCESS, NULL, 0);
        }
        break;
    }
    case FILEIO_RECEIVE_FILE: {
        char path[2048];
        FILE *f;
        long length;
        if (body_length < FILE_MAX_PATH_SIZE || !device_path(dev, (const char *)body, path, sizeof path)) {
            respond(dev, &h, INVALID_PARAM, NULL, 0);
        } else if ((f = fopen(path, "rb")) == NULL) {
            respond(dev, &h, FILE_OPEN, NULL, 0);
        } else {
            fseek(f, 0, SEEK_END);
            length = ftell(f);
            fseek(f, 0, SEEK_SET);
            send_file_data(dev, &h, f, (size_t)length, SEND_CHUNK);
            fclose(f);
        }
        break;
    }
    case FILEIO_DELETE_FILE:
    case FILEIO_DELETE_FOLDER:
    case FILEIO_CREATE_FOLDER: {
        char path[2048];
        if (body_length < FILE_MAX_PATH_SIZE || !device_path(dev, (const char *)body, path, sizeof path))
            respond(dev, &h, INVALID_PARAM, NULL, 0);
        else if (h.type == FILEIO_CREATE_FOLDER)
            respond(dev, &h, mkdir(path, 0755) == 0 ? SUCCESS : errno == EEXIST ? DIRECTORY_EXISTS : COMMAND_FAILED, NULL, 0);
        else
            respond(dev, &h, (h.type == FILEIO_DELETE_FILE ? unlink(path) : rmdir(path)) == 0 ? SUCCESS : COMMAND_FAILED, NULL, 0);
        break;
    }
    case DATAFLASH_GET_STATUS:
    case DATAFLASH_GET_ID:
    case DATAFLASH_READ_PAGE:
    case DATAFLASH_READ:
    case DATAFLASH_ERASE_PAGE:
    case DATAFLASH_ERASE_ALL:
    case DATAFLASH_READ_SECURITY_REGISTER:
    case DATAFLASH_WRITE_SECURITY_REGISTER:
    case DATAFLASH_WRITE_PAGE:
        dataflash_command(dev, &h, body, body_length);
        break;
    case LOCKOUT_SET_ADDRESS:
    case LOCKOUT_PAGE_WRITE:
    case LOCKOUT_PAGE_ERASE:
    case LOCKOUT_CHIP_ERASE:
    case LOCKOUT_EEPROM_READ:
    case LOCKOUT_EEPROM_WRITE:
    case LOCKOUT_EEPROM_ERASE:
    case LOCKOUT_BOOT_VERSION:
    case LOCKOUT_SIGNATURE:
    case LOCKOUT_EXECUTE:
    case LOCKOUT_SYNC:
        lockout_command(dev, &h, body, body_length);
        break;
    default:
        respond(dev, &h, BAD_COMMAND, NULL, 0);
        break;
    }
}

size_t device_read(struct device *dev, void *buffer, size_t length)
{
    size_t available = dev->out_length - dev->out_position;
    if (length > available)
        length = available;
    memcpy(buffer, dev->out + dev->out_position, length);
    dev->out_position += length;
    if (dev->out_position == dev->out_length) {
        free(dev->out);
        dev->out = NULL;
        dev->out_length = dev->out_position = 0;
    }
    return length;
}

void device_close(struct device *dev)
{
    int i;
    for (i = 0; i < MAX_OPEN_FILES; i++)
        if (dev->files[i] != NULL)
            fclose(dev->files[i]);
    if (dev->receiving != NULL)
        fclose(dev->receiving);
    free(dev->out);
    free(dev);
}
