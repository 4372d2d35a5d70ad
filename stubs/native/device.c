/*
 * Stand-in GarmeVik device. It answers each command of DeviceIO's DEVICE_COMMANDS with the
 * response struct DeviceIO expects, and keeps its state in files of its folder
 * ($GARMEVIK_DEVICE_DIR/<device name>):
 *   serial.bin (8 bytes), serialdate.bin (16 bytes, a SYSTEMTIME), password.bin (16 bytes).
 * A missing state file reads as zeros. It refuses a wrong password with INVALID_PASSWORD and an
 * unknown opcode with BAD_COMMAND.
 */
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
    GET_SDK_VERSION = 0x15, DEVICE_UNLOCK = 0x23, DEVICE_LOCK = 0x24, DEVICE_GET_SERNUM = 0x25,
    DEVICE_SET_SERNUM = 0x26, DEVICE_REBOOT = 0x27
};

#define SDK_MAJOR 2
#define SDK_MINOR 14
#define PASSWORD_LENGTH 16
#define SERIAL_NUM_LENGTH 8
#define SERIAL_NUM_DATE_LENGTH 16

#pragma pack(push, 1)
struct header {
    uint32_t id, type, length;
};
struct response_header {
    struct header header;
    uint32_t error, size;
};
#pragma pack(pop)

struct device {
    char dir[1024];
    int unlocked;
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
    free(dev->out);
    free(dev);
}
