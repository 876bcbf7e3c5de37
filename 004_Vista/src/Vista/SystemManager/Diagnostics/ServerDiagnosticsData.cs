using System;
using System.Collections.Generic;

namespace Vista.SystemManager.Diagnostics
{
    /// <summary>
    /// The diagnostics of every frame of a server, as handed to its clients.
    /// </summary>
    [Serializable]
    public class ServerDiagnosticsData
    {
        public ServerDiagnosticsData(SortedList<int, FrameDiagnostics> frames)
        {
            Frames = frames ?? new SortedList<int, FrameDiagnostics>();
        }

        /// <summary>The frames by frame ID.</summary>
        public SortedList<int, FrameDiagnostics> Frames { get; private set; }

        /// <summary>The worst status over all frames.</summary>
        public DiagnosticStatus OverallStatus
        {
            get
            {
                DiagnosticStatus worst = DiagnosticStatus.NotRun;
                foreach (DiagnosticStatus status in GetCurrentStatus().Values)
                {
                    if (status > worst)
                    {
                        worst = status;
                    }
                }
                return worst;
            }
        }

        public SortedList<DiagnosticType, DiagnosticStatus> GetCurrentStatus()
        {
            return GetCurrentStatus(DiagnosticStatus.NotRun);
        }

        /// <summary>
        /// The worst status of each test type over all frames, for the types whose status is at
        /// least minLevelFilter.
        /// </summary>
        public SortedList<DiagnosticType, DiagnosticStatus> GetCurrentStatus(DiagnosticStatus minLevelFilter)
        {
            SortedList<DiagnosticType, DiagnosticStatus> result = new SortedList<DiagnosticType, DiagnosticStatus>();
            foreach (FrameDiagnostics frame in Frames.Values)
            {
                if (frame == null)
                {
                    continue;
                }
                SortedList<DiagnosticType, DiagnosticStatus> frameStatus = frame.GetCurrentStatus(minLevelFilter);
                foreach (KeyValuePair<DiagnosticType, DiagnosticStatus> pair in frameStatus)
                {
                    DiagnosticStatus known;
                    if (!result.TryGetValue(pair.Key, out known) || pair.Value > known)
                    {
                        result[pair.Key] = pair.Value;
                    }
                }
            }
            return result;
        }
    }
}
