using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using FenvoRix;

namespace Vista.SystemManager.Net
{
    public partial class SystemMgrClient
    {
        /// <summary>
        /// Loads the image on the output; with addToStillList the image also gets a still
        /// register (at the first free slot) unless a still register of that file name exists.
        /// </summary>
        public void LoadStillOnOutput(AccessType t, int outputID, string fileName, bool addToStillList)
        {
            LoadStillOnOutput(t, outputID, fileName);
            if (!addToStillList || string.IsNullOrEmpty(fileName))
                return;

            string stillName = Path.GetFileName(fileName);
            SortedList registers = GetRegisterList(t, RegTypes.Still);
            if (registers != null)
            {
                foreach (Register reg in registers.Values)
                {
                    if (string.Equals(reg.Name, stillName, StringComparison.OrdinalIgnoreCase))
                        return;
                }
            }
            SetRegister(t, RegTypes.Still, -1, new Register(RegTypes.Still, -1, stillName), RegisterSetOptions.Overwrite);
        }
    
        /// <summary>
        /// True when the local file and the server's file of the same path have the same MD5
        /// hash; false when either is missing or they differ.
        /// </summary>
        public bool LocalAndRemoteFileAreSame(string localFileName)
        {
            if (string.IsNullOrEmpty(localFileName) || !File.Exists(localFileName))
                return false;

            byte[] remoteHash = GetFileMD5Hash(localFileName);
            if (remoteHash.Length == 0)
                return false;

            using (var md5 = MD5.Create())
            using (var stream = File.OpenRead(localFileName))
                return md5.ComputeHash(stream).SequenceEqual(remoteHash);
        }
    
        /// <summary>
        /// Routes the named source to the layer (leaving any source configuration mode), then
        /// shows the layer on the pixel space with the key frame.
        /// </summary>
        public void LiveShowLayer(AccessType t, MixerBus bus, int layerID, int pixelSpaceID, string sourceName, KeyFrame kf)
        {
            SelectSources(t, sourceName, bus, layerID, false, true);
            LiveShowLayer(t, bus, layerID, pixelSpaceID, kf);
        }
    }
}
