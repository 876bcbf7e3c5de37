using System.Windows.Forms;

namespace Vista.Controls.Generic
{
    /// <summary>
    /// Open and save file dialogs filtered by the kind of file. Cancel gives an empty string (or
    /// an empty array for several files).
    /// </summary>
    public static class OpenSaveDialog
    {
        public static string OpenFile(IWin32Window owner, FileType type)
        {
            using (var dialog = new OpenFileDialog { Filter = filter(type), Multiselect = false })
                return dialog.ShowDialog(owner) == DialogResult.OK ? dialog.FileName : string.Empty;
        }

        public static string[] OpenFiles(IWin32Window owner, FileType type)
        {
            using (var dialog = new OpenFileDialog { Filter = filter(type), Multiselect = true })
                return dialog.ShowDialog(owner) == DialogResult.OK ? dialog.FileNames : new string[0];
        }

        /// <summary>
        /// fileName is the name offered; the type's extension is added when the user gives none.
        /// </summary>
        public static string SaveFile(IWin32Window owner, FileType type, string fileName)
        {
            using (var dialog = new SaveFileDialog { Filter = filter(type), FileName = fileName, AddExtension = true })
                return dialog.ShowDialog(owner) == DialogResult.OK ? dialog.FileName : string.Empty;
        }

        private static string filter(FileType type)
        {
            switch (type)
            {
                case FileType.Image:
                case FileType.Shape:
                    return FilterStringBuilder.GetFilterString(KnownFilterType.ImageFiles);
                case FileType.Treatment:
                    // FileManager packs treatments and function keys as zip archives.
                    return "Treatment Packages (*.zip)|*.zip|All Files (*.*)|*.*";
                case FileType.FunctionKey:
                    return "Function Key Packages (*.zip)|*.zip|All Files (*.*)|*.*";
                default:
                    return "All Files (*.*)|*.*";
            }
        }
    }
}
