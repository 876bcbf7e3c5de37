using System;
using System.Collections.Generic;
using System.Net;
using System.Threading.Tasks;

namespace Vista.SystemManager.Net
{
    /// <summary>
    /// Version checks and firmware updates of a master frame and the frames downstream of it,
    /// built on the remoting client alone. The work is done by FrameConfigurationUtility.
    /// </summary>
    public class RemoteServerManager
    {
        private readonly ClientRemotingInterface remoting;
        private readonly FrameConfigurationUtility utility;

        public RemoteServerManager(ClientRemotingInterface remoting)
        {
            this.remoting = remoting;
            this.utility = new FrameConfigurationUtility(remoting);
        }

        /// <summary>The version the server at the address announced.</summary>
        public Version GetServerVersion(IPAddress address)
        {
            int major, minor, build;
            utility.GetFrameVersion(address, out major, out minor, out build);
            return new Version(major, minor, build);
        }

        /// <summary>
        /// The frame IDs in the master's expansion chain that run another version than this
        /// client, the downstream frame IDs that cannot be found on the network, and the error
        /// that kept the master itself from being checked (null when it was checked).
        /// </summary>
        public (IReadOnlyList<int> frameIDs, IReadOnlyList<int> unreachableFrameIDs, Exception error) ServerRequiresUpdate(IPAddress master)
        {
            var requiring = new List<int>();
            var unreachable = new List<int>();

            try
            {
                var server = remoting.GetServer(master.ToString());
                if (server == null)
                    throw new Exception("Server " + master + " is not in the list of available servers.");

                if (utility.FrameRequiresUpdate(master))
                    requiring.Add(server.FrameID);

                foreach (var (frameID, slave) in getDownstreamFrames(master))
                {
                    if (slave == null)
                        unreachable.Add(frameID);
                    else if (utility.FrameRequiresUpdate(IPAddress.Parse(slave.Address)))
                        requiring.Add(frameID);
                }
            }
            catch (Exception e)
            {
                return (requiring, unreachable, e);
            }

            return (requiring, unreachable, null);
        }

        /// <summary>
        /// Sends this client's version to the master and its downstream frames that need it, and
        /// restarts them. True when every frame that needed the update took it.
        /// </summary>
        public Task<bool> UpdateServerVersion(IPAddress master)
        {
            return Task.Run(() =>
            {
                var frames = new List<IPAddress> { master };
                foreach (var (frameID, slave) in getDownstreamFrames(master))
                {
                    if (slave != null)
                        frames.Add(IPAddress.Parse(slave.Address));
                }
                return utility.UpdateFrameVersion(true, frames.ToArray());
            });
        }

        /// <summary>
        /// The downstream frame IDs the master's configuration names (1 .. DownStreamFrameCount),
        /// each with the active slave frame announcing that ID, or null when none does. Slaves
        /// announce only their frame ID, so they are matched by it.
        /// </summary>
        private IEnumerable<(int frameID, SlaveServer slave)> getDownstreamFrames(IPAddress master)
        {
            var config = utility.GetConfigFile(master);
            int count = config == null ? 0 : config.DownStreamFrameCount;
            var frames = new List<(int, SlaveServer)>();

            for (int frameID = 1; frameID <= count; frameID++)
            {
                SlaveServer found = null;
                foreach (SlaveServer slave in remoting.SlaveList.Values)
                {
                    if (slave != null && slave.Active && slave.FrameID == frameID)
                    {
                        found = slave;
                        break;
                    }
                }
                frames.Add((frameID, found));
            }

            return frames;
        }
    }
}
