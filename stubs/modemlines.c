/*
 * Stand-in for the scanner's serial line: a pseudo-terminal has no modem lines, and Mono's
 * SerialPort won't open a port whose modem-line requests fail. Preloaded with LD_PRELOAD, this
 * answers TIOCMGET, TIOCMSET, TIOCMBIS and TIOCMBIC on a terminal whose driver refuses them,
 * TIOCMGET reporting DSR, CTS and CD on, so the virtual scanner's pty opens as a serial port.
 * Every other request, and every device that answers for itself, goes to the real ioctl.
 */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <errno.h>
#include <stdarg.h>
#include <sys/ioctl.h>
#include <termios.h>
#include <unistd.h>

int ioctl(int fd, unsigned long request, ...)
{
    static int (*real_ioctl)(int, unsigned long, ...);
    va_list args;
    void *argument;
    int result;
    int error;

    va_start(args, request);
    argument = va_arg(args, void *);
    va_end(args);

    if (real_ioctl == NULL)
        real_ioctl = (int (*)(int, unsigned long, ...))dlsym(RTLD_NEXT, "ioctl");
    result = real_ioctl(fd, request, argument);
    error = errno;
    if (result == -1 && (error == ENOTTY || error == EINVAL) && isatty(fd)) {
        switch (request) {
        case TIOCMGET:
            *(int *)argument = TIOCM_DSR | TIOCM_CTS | TIOCM_CAR;
            return 0;
        case TIOCMSET:
        case TIOCMBIS:
        case TIOCMBIC:
            return 0;
        }
    }
    errno = error;
    return result;
}
