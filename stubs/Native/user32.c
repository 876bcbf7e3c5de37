/* Stand-in for user32's ExitWindowsEx, the updater's reboot request (Vista.Updater.Win32Imports),
 * built by Native.csproj as libuser32.so. Like stubs/Shutdown it never restarts this machine: it
 * says what was asked (with the flags) on the console and notes it in restart-requested.txt in
 * the working folder. */
#include <stdio.h>
#include <time.h>

#define EWX_REBOOT 0x2

int ExitWindowsEx(unsigned int flags, unsigned int reason)
{
    char text[128], stamp[32];
    time_t now = time(NULL);
    FILE *f;
    strftime(stamp, sizeof stamp, "%Y-%m-%dT%H:%M:%S", localtime(&now));
    snprintf(text, sizeof text, "%s requested (ExitWindowsEx flags 0x%X); this machine is left running.",
             (flags & EWX_REBOOT) ? "Restart" : "Shutdown", flags);
    printf("%s\n", text);
    fflush(stdout);
    f = fopen("restart-requested.txt", "a");
    if (!f) return 0;
    fprintf(f, "%s %s\n", stamp, text);
    fclose(f);
    return 1;
}
