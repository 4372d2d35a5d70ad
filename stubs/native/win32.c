/*
 * Stand-in for the kernel32 and user32 calls the program makes (CreateFile, ReadFile, WriteFile,
 * CloseHandle, RegisterDeviceNotification, UnregisterDeviceNotification), mapped to this library
 * by the program's config. A device name opened with CreateFile ("\\.\<name>") reaches the
 * stand-in device in device.c when the folder $GARMEVIK_DEVICE_DIR/<name> exists; each WriteFile
 * is one command to it and ReadFile reads its queued responses.
 */
#include <errno.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <sys/stat.h>
#include "device.h"

#define MAX_HANDLES 16
#define HANDLE_BASE 0x7FFF0000   /* far from the runtime's own handle values */
#define ERROR_FILE_NOT_FOUND 2
#define ERROR_INVALID_HANDLE 6
#define ERROR_NO_DATA 232

static struct device *handles[MAX_HANDLES];

static struct device *device_of(intptr_t handle)
{
    intptr_t i = handle - HANDLE_BASE;
    if (i < 0 || i >= MAX_HANDLES || handles[i] == NULL) {
        errno = ERROR_INVALID_HANDLE;
        return NULL;
    }
    return handles[i];
}

intptr_t CreateFile(const char *name, uint32_t access, int share, void *security, int disposition, int flags, int template_file)
{
    const char *root = getenv("GARMEVIK_DEVICE_DIR");
    struct stat st;
    char dir[1024];
    int i;

    if (strncmp(name, "\\\\.\\", 4) == 0)
        name += 4;
    if (root == NULL || strchr(name, '/') != NULL || snprintf(dir, sizeof dir, "%s/%s", root, name) >= (int)sizeof dir
        || stat(dir, &st) != 0 || !S_ISDIR(st.st_mode)) {
        errno = ERROR_FILE_NOT_FOUND;
        return -1;
    }
    for (i = 0; i < MAX_HANDLES; i++) {
        if (handles[i] == NULL) {
            handles[i] = device_open(dir);
            return HANDLE_BASE + i;
        }
    }
    errno = EMFILE;
    return -1;
}

int WriteFile(intptr_t handle, const void *buffer, int length, int *written, void *overlapped)
{
    struct device *dev = device_of(handle);
    if (dev == NULL)
        return 0;
    device_command(dev, buffer, length);
    *written = length;
    return 1;
}

int ReadFile(intptr_t handle, void *buffer, int length, int *read, void *overlapped)
{
    struct device *dev = device_of(handle);
    if (dev == NULL)
        return 0;
    *read = (int)device_read(dev, buffer, length);
    if (*read == 0 && length > 0) {
        errno = ERROR_NO_DATA;
        return 0;
    }
    return 1;
}

int CloseHandle(intptr_t handle)
{
    struct device *dev = device_of(handle);
    if (dev == NULL)
        return 0;
    device_close(dev);
    handles[handle - HANDLE_BASE] = NULL;
    return 1;
}

/* user32: device notifications, kept as a table of window handle and device class. */
#define DBT_DEVTYP_DEVICEINTERFACE 5
#define MAX_NOTIFICATIONS 16

struct notification_filter {
    int32_t size;
    int32_t device_type;
    int32_t reserved;
    unsigned char class_guid[16];
};

static struct {
    void *window;
    unsigned char class_guid[16];
} notifications[MAX_NOTIFICATIONS];

void *RegisterDeviceNotification(void *window, const struct notification_filter *filter, int flags)
{
    int i;
    if (window == NULL || filter == NULL || filter->size < (int32_t)sizeof *filter || filter->device_type != DBT_DEVTYP_DEVICEINTERFACE) {
        errno = ERROR_INVALID_HANDLE;
        return NULL;
    }
    for (i = 0; i < MAX_NOTIFICATIONS; i++) {
        if (notifications[i].window == NULL) {
            notifications[i].window = window;
            memcpy(notifications[i].class_guid, filter->class_guid, 16);
            return (void *)(intptr_t)(i + 1);
        }
    }
    errno = ENOMEM;
    return NULL;
}

int UnregisterDeviceNotification(void *handle)
{
    intptr_t i = (intptr_t)handle - 1;
    if (i < 0 || i >= MAX_NOTIFICATIONS || notifications[i].window == NULL) {
        errno = ERROR_INVALID_HANDLE;
        return 0;
    }
    notifications[i].window = NULL;
    return 1;
}
