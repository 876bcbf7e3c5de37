/* Stand-in for the three advapi32 calls with which the updater's reboot request
 * (Vista.Updater.Win32Imports) enables the shutdown privilege, built by Native.csproj as
 * libadvapi32.so. Each succeeds without doing anything: there is no token to adjust here. */

int OpenProcessToken(void *process, int access, void **token)
{
    return 1;
}

int LookupPrivilegeValue(const char *system, const char *name, long long *luid)
{
    return 1;
}

int AdjustTokenPrivileges(void *token, int disableAll, void *newState, int length, void *previousState, void *returnLength)
{
    return 1;
}
