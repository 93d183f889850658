/* Stand-in for the Windows entry points that NativeMethods imports from kernel32.dll and
   advapi32.dll; BatteryWidgetAddin.dll.config maps both to this library under Mono.
   A device \\.\NAME is the file NAME in the folder that WINAPI_DEVICE_DIR names; a service is
   present when an entry of its name stands in the folder that WINAPI_SERVICE_DIR names. */
#include <errno.h>
#include <fcntl.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <unistd.h>

#define INVALID_HANDLE_VALUE ((intptr_t)-1)

static int path_in(const char *dir_var, const char *name, char *path, size_t size)
{
    const char *dir = getenv(dir_var);
    if (dir == NULL || name == NULL) {
        errno = ENOENT;
        return 0;
    }
    return snprintf(path, size, "%s/%s", dir, name) < (int)size;
}

/* Opens the device for reading and writing; the file is never created. */
intptr_t CreateFileA(const char *file_name, uint32_t access, uint32_t share, int security,
                     uint32_t creation, uint32_t flags, int template_file)
{
    char path[4096];
    int fd;
    if (strncmp(file_name, "\\\\.\\", 4) != 0) {
        errno = ENOENT;
        return INVALID_HANDLE_VALUE;
    }
    if (!path_in("WINAPI_DEVICE_DIR", file_name + 4, path, sizeof path))
        return INVALID_HANDLE_VALUE;
    fd = open(path, O_RDWR);
    return fd < 0 ? INVALID_HANDLE_VALUE : fd;
}

intptr_t OpenSCManagerA(const char *machine, const char *database, uint32_t access)
{
    return 1;
}

intptr_t OpenServiceA(intptr_t manager, const char *service, uint32_t desired_access)
{
    char path[4096];
    return path_in("WINAPI_SERVICE_DIR", service, path, sizeof path) && access(path, F_OK) == 0 ? 2 : 0;
}

int CloseHandle(intptr_t handle)
{
    return close((int)handle) == 0;
}

int CloseServiceHandle(intptr_t handle)
{
    return 1;
}
