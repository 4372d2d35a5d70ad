/*
 * Stand-in GarmeVik device. It answers each command of DeviceIO's DEVICE_COMMANDS with the
 * response struct DeviceIO expects, and keeps its state in files of its folder
 * ($GARMEVIK_DEVICE_DIR/<device name>):
 *   serial.bin (8 bytes), serialdate.bin (16 bytes, a SYSTEMTIME), password.bin (16 bytes),
 *   files/ (the device's own file system).
 * A missing state file reads as zeros. It refuses a wrong password with INVALID_PASSWORD, a
 * packet whose checksum does not hold with BAD_CRC and an unknown opcode with BAD_COMMAND.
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
    unsigned char *out;                 /* queued responses */
    size_t out_length, out_position;
};

static void state_path(struct device *dev, const char *name, char *path, size_t size)
{
    snprintf(path, size, "%s/%s", dev->dir, name);
}

static void read_state(struct device *dev, const char *name, void *buffer, size_t length)
{
    char path[1200];
    FILE *f;
    memset(buffer, 0, length);
    state_path(dev, name, path, sizeof path);
    if ((f = fopen(path, "rb")) != NULL) {
        if (fread(buffer, 1, length, f) == 0) { /* a short or empty file leaves zeros */ }
        fclose(f);
    }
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
