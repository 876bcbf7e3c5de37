/* Stand-in for the two kernel32 calls of Vista.Timers.HighResTimer (used by the HAL's simulated
 * vertical interrupt timer, VideoTimer), built by Native.csproj as libkernel32.so.
 * The performance counter is the monotonic clock in nanoseconds. */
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
