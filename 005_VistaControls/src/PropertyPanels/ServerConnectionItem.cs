/*
 * Describes one server connection in the property panels: the server's name and address, a frame's
 * ID and version, and two lists of frame IDs, one needing an update and one unreachable. The
 * update status is derived from those lists, and the tooltip text and icon index both branch on
 * that status. FormatFrames turns a list of IDs into an English phrase for the tooltips. The
 * parameterless constructor gives both lists empty values, which the status getters read without
 * null checks.
 */
using Vista.Net;
using System;
using System.Net;
using System.Collections.Generic;
using System.Linq;
using static Vista.SystemManager.Net.ClientUdpInterface;

namespace Vista.Controls.PropertyPanels
{
    internal class ServerConnectionItem
    {
        public int FrameID { get; set; }
        public IPAddress Address { get; set; }
        public Version Version { get; set; }
        public string Name { get; set; }
        public IReadOnlyList<int> FrameIDsRequiringUpdate { get; set; }
        public IReadOnlyList<int> UnreachableFrameIDs { get; set; }

        /// <summary>
        /// Returns false whenever any non-zero frame is unreachable, even if the update list is
        /// non-empty, because reachability can't be confirmed then.
        /// </summary>
        public bool NeedsUpdate
        {
            get
            {
                if (HasInaccessibleFrames)
                    return false;
                else
                    return FrameIDsRequiringUpdate.Any();
            } 
        }

        /// <summary>
        /// The checks run in priority order: unreachable frames first, then an empty list, then
        /// frame 0 in the list. Example: unreachable [], requiring [2, 3] gives
        /// OnlySlavesRequireUpdate; requiring [0, 2] gives MasterRequiresUpdate.
        /// </summary>
        public ServerConnectionUpdateStatus UpdateStatus
        {
            get
            {
                if (HasInaccessibleFrames)
                    return ServerConnectionUpdateStatus.HasInaccessibleFrames;
                else if (FrameIDsRequiringUpdate.Count == 0)
                    return ServerConnectionUpdateStatus.NoUpdateRequired;
                else if (FrameIDsRequiringUpdate.Contains(0))
                    return ServerConnectionUpdateStatus.MasterRequiresUpdate;
                else
                    return ServerConnectionUpdateStatus.OnlySlavesRequireUpdate;
            }
        }

        /// <summary>
        /// Only the two warning statuses produce text; every other status returns an empty string.
        /// Singular and plural wording follows the flag from FormatFrames.
        /// </summary>
        public string GetToolTipText()
        {
            switch (UpdateStatus)
            {
                case ServerConnectionUpdateStatus.HasInaccessibleFrames:
                    var (framesText, pluralFrames) = FormatFrames(UnreachableFrameIDs);
                    var framesKeyword = pluralFrames ? "Frames" : "Frame";
                    var appearsVerb = pluralFrames ? "appear" : "appears";
                    return $"{framesKeyword} {framesText} {appearsVerb} to be offline.\r\n\r\n" +
                        $"Without all frames in the expansion chain available on the network, " +
                        $"Spyder Studio is unable to confirm that all downstream frames are running the same firmware.  " +
                        $"Connection will be permitted if the server version matches Spyder Studio, however the system may " +
                        $"not work properly if all frames are not running the same version.";
                case ServerConnectionUpdateStatus.OnlySlavesRequireUpdate:
                    var (ids, plural) = FormatFrames(FrameIDsRequiringUpdate);
                    var framesWord = plural ? "frames" : "frame";
                    var idWord = plural ? "IDs" : "ID";
                    var verb = plural ? "require" : "requires";
                    return $"Downstream {framesWord} {idWord} {ids} {verb} an update.";
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Returns 3 or 4 for the two warning statuses and null otherwise, matching the statuses
        /// that have tooltip text.
        /// </summary>
        public int? GetIconIndex()
        {
            switch (UpdateStatus)
            {
                case ServerConnectionUpdateStatus.HasInaccessibleFrames:
                    return 3;
                case ServerConnectionUpdateStatus.OnlySlavesRequireUpdate:
                    return 4;
                default:
                    return null;
            }
        }

        /// <summary>
        /// Frame 0 is ignored here, so a list holding only 0 does not count as inaccessible.
        /// </summary>
        public bool HasInaccessibleFrames => UnreachableFrameIDs.Where(f => f != 0).Any();

        public ServerConnectionItem()
        {
            UnreachableFrameIDs = new List<int>();
            FrameIDsRequiringUpdate = new List<int>();
        }

        /// <summary>
        /// Fills only FrameID and Version from the frame info and Name from the server info.
        /// </summary>
        public ServerConnectionItem(ServerInfo serverInfo, FrameInformation frameInfo)
        {
            FrameID = frameInfo.FrameID;
            Version = frameInfo.Version;
            Name = serverInfo.Name;
        }

        /// <summary>
        /// Example: [] gives ("", false); [5] gives ("5", false); [1, 2] gives ("1 and 2", true);
        /// [1, 2, 3] gives ("1, 2, and 3", true), using a serial comma before the last ID.
        /// </summary>
        public static (string frames, bool plural) FormatFrames(IReadOnlyList<int> ids)
        {
            if (ids.Count == 0)
                return (string.Empty, false);
            else if (ids.Count == 1)
                return (ids[0].ToString(), false);
            else if (ids.Count == 2)
                return ($"{ids[0]} and {ids[1]}", true);
            else
                return ($"{string.Join(", ", ids.Take(ids.Count - 1))}, and {ids.Last()}", true);
        }
    }
}
