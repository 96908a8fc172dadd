/*
 * Stand-in for user32.dll, the Windows desktop, which can't be had here. Built as libuser32.so,
 * which Mono loads for [DllImport("user32.dll")]. It holds only the functions WIME calls
 * (OutputToActive, WindowMessage, KeyboardEvent): it reports one foreground window and one
 * focus window, and writes every message posted and every key event sent as one line,
 * "<window> <message> <value>", to the file that the environment variable WIME_USER32_LOG names,
 * so a run shows exactly what was typed, in order.
 */
#include <stdarg.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <pthread.h>
#include <unistd.h>

#define FOREGROUND_WINDOW ((void *)0x10010)
#define FOCUS_WINDOW ((void *)0x10020)
#define FOREGROUND_THREAD 0x4000
#define KEYEVENTF_KEYUP 0x0002

static pthread_mutex_t log_lock = PTHREAD_MUTEX_INITIALIZER;

static void log_line(const char *format, ...)
{
    const char *path = getenv("WIME_USER32_LOG");
    FILE *file;
    va_list args;

    if (path == NULL)
        return;
    pthread_mutex_lock(&log_lock);
    file = fopen(path, "a");
    if (file != NULL) {
        va_start(args, format);
        vfprintf(file, format, args);
        va_end(args);
        fputc('\n', file);
        fclose(file);
    }
    pthread_mutex_unlock(&log_lock);
}

void *GetForegroundWindow(void)
{
    return FOREGROUND_WINDOW;
}

void *GetFocus(void)
{
    return FOCUS_WINDOW;
}

/* Returns the window's thread; the process is this one. */
int GetWindowThreadProcessId(void *window, uint32_t *process_id)
{
    (void)window;
    if (process_id != NULL)
        *process_id = (uint32_t)getpid();
    return FOREGROUND_THREAD;
}

int AttachThreadInput(int attach, int attach_to, int do_attach)
{
    (void)attach;
    (void)attach_to;
    (void)do_attach;
    return 1;
}

int PostMessageW(void *window, uint32_t message, uintptr_t wparam, intptr_t lparam)
{
    (void)lparam;
    if (message == 0x102)
        log_line("%p WM_CHAR 0x%04lx", window, (unsigned long)wparam);
    else if (message == 0x286)
        log_line("%p WM_IME_CHAR 0x%04lx", window, (unsigned long)wparam);
    else
        log_line("%p 0x%04x 0x%04lx", window, message, (unsigned long)wparam);
    return 1;
}

void keybd_event(uint8_t key, uint8_t scan, uint32_t flags, uintptr_t extra)
{
    (void)scan;
    (void)extra;
    log_line("%p %s 0x%02x", FOCUS_WINDOW, (flags & KEYEVENTF_KEYUP) ? "KEYUP" : "KEYDOWN", key);
}
