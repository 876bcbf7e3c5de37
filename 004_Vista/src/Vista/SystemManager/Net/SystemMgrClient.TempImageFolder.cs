using System.IO;

namespace Vista.SystemManager.Net
{
    public partial class SystemMgrClient
    {
        /// <summary>
        /// Where this client keeps images it fetched from a server, beside the image folder of
        /// the local data root; local only, like ImageFolder.
        /// </summary>
        public string TempImageFolder
        {
            get { return Path.Combine(this.localSystemMgr.DataRoot, "TempImages\\"); }
        }
    }
}
