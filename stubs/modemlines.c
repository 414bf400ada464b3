/*
 * モデム制御線 (DTR/RTS) のスタンドイン。LD_PRELOAD で ESMon2018 (mono) に読み込む。
 * Mono の SerialPort.Open は DTR/RTS を ioctl で設定するが、pty (仮想シリアル線) は
 * "Inappropriate ioctl for device" で拒否し、ポートを開けない。
 * pty が拒否した TIOCMGET/TIOCMSET/TIOCMBIS/TIOCMBIC だけを成功として答える。
 * それ以外の ioctl、本物のシリアルポートはそのまま libc に渡す。
 */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <errno.h>
#include <stdarg.h>
#include <sys/ioctl.h>
#include <unistd.h>

int ioctl(int fd, unsigned long request, ...)
{
    static int (*real_ioctl)(int, unsigned long, ...);
    va_list ap;
    va_start(ap, request);
    void *arg = va_arg(ap, void *);
    va_end(ap);
    if (!real_ioctl)
        real_ioctl = (int (*)(int, unsigned long, ...))dlsym(RTLD_NEXT, "ioctl");
    int ret = real_ioctl(fd, request, arg);
    if (ret == -1 && errno == ENOTTY && isatty(fd) &&
        (request == TIOCMGET || request == TIOCMSET || request == TIOCMBIS || request == TIOCMBIC)) {
        if (request == TIOCMGET)
            *(int *)arg = 0;
        return 0;
    }
    return ret;
}
