namespace Vista.SystemManager.Cricket
{
    public interface ICricketUpdaterHalProvider
    {
        /// <summary>
        /// updateTypes filters by CricketUpdateTarget bits, and includeMatchingVersions also lists
        /// files whose version equals the installed one.
        /// </summary>
        CricketFlashModuleListing GetUpdatesAvailable(int frameID, int slotID, bool includeMatchingVersions, CricketUpdateTarget updateTypes);
        void WriteFrontPanelMessage(FenvoRix.FrontPanelDisplayCommand cmd);
        /// <summary>
        /// returns the path where the firmware files live: ../binaries/
        /// </summary>
        /// <returns></returns>
        string GetBinaryPath();
    }
}
