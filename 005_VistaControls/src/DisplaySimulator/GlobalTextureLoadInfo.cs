/*
 * Holds one texture file name, which ToString returns as its text.
 */
using FenvoRix;
using Vista.Net;

namespace Vista.Controls.DisplaySimulator
{
	public class GlobalTextureLoadInfo
	{
		public string FileName { get; set; }
		public GlobalTextureLoadInfo(string fileName) => FileName = fileName;
		public override string ToString() => FileName;
	}
}
