/* Stand-in GarmeVik device: answers the commands of DeviceIO's packet protocol. */
#ifndef DEVICE_H
#define DEVICE_H
#include <stddef.h>

struct device;

struct device *device_open(const char *dir);
void device_command(struct device *dev, const unsigned char *command, size_t length);
size_t device_read(struct device *dev, void *buffer, size_t length);
void device_close(struct device *dev);

#endif
