/* Stand-in for the two kernel32 calls of Vista.Timers.HighResTimer (used by the HAL's simulated
 * vertical interrupt timer, VideoTimer), and GetCurrentProcess for the updater's reboot request
 * (Vista.Updater.Win32Imports), built by Native.csproj as libkernel32.so.
 * The performance counter is the monotonic clock in nanoseconds. GetCurrentProcess gives the
 * pseudo-handle -1, as Windows does. Only imports of "kernel32" reach this library: Mono's own
 * config sends those of "kernel32.dll" to the runtime itself. */
#include <time.h>

unsigned int QueryPerformanceCounter(long long *count)
{
    struct timespec t;
    if (!count || clock_gettime(CLOCK_MONOTONIC, &t) != 0) return 0;
    *count = (long long)t.tv_sec * 1000000000LL + t.tv_nsec;
    return 1;
}

unsigned int QueryPerformanceFrequency(long long *frequency)
{
    if (!frequency) return 0;
    *frequency = 1000000000LL;
    return 1;
}

void *GetCurrentProcess(void)
{
    return (void *)-1;
}
