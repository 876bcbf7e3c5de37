/*
 * Exposes selected fields of a FrameConfig as properties that read and write directly through to
 * the wrapped instance given at construction, holding no values of its own.
 */
using System.Drawing;

using FenvoRix;


namespace Vista.Controls.PropertyPanels
{
	public class FrameConfigPropertyWrapper
	{
		private FrameConfig config;
		public FrameConfigPropertyWrapper(FrameConfig config)
		{
			this.config = config;
		}
		public Rectangle FrameAOR
		{
			get
			{
				return config.FrameAOR;
			}
			set
			{
				config.FrameAOR = value;
			}
		}
		/// <summary>
		/// Published under a different name than the underlying RenewMasterFrameID.
		/// </summary>
		public int RenewalMasterID
		{
			get
			{
				return config.RenewMasterFrameID;
			}
			set
			{
				config.RenewMasterFrameID = value;
			}
		}
		/// <summary>
		/// Has no setter, so the frame ID can be read here but not changed.
		/// </summary>
		public int FrameID
		{
			get
			{
				return config.FrameID;
			}
		}
		public string IPAddress
		{
			get
			{
				return config.IPAddress;
			}
			set
			{
				config.IPAddress = value;
			}
		}
	}
}
