/*
 * Builds bitmap files for one frame from the still images assigned to its pixel spaces, and queues
 * them for writing to the frame's hardware pages. ApplyImage records a still on a pixel space and
 * on its preview or program twin, then works out which bus files to rebuild and reload.
 * ApplyImages rebuilds and reloads both buses without checking anything. createImageFile picks the
 * drawing routine by hardware type: Spider0806 draws one bitmap of the whole frame AOR, and
 * Cricket draws a program-scale bitmap and a preview-scale bitmap. The four paths set in the
 * constructor link the writers to loadImageToFrameBuffer, so a file must be created before it is
 * queued for loading.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using FenvoRix;
using Vista.Drawing;
using System.IO;
using Vista.Diagnostics;
using System.Drawing.Drawing2D;

namespace Vista.SystemManager
{
	public class AORMixer
	{
		#region members

		private FrameConfig frameConfig;
		private SystemMgr sys = null;
		private BackgroundImageMixer master = null;

		/// <summary>
		/// f0 and f1 are the bitmaps for page 0 and page 1; the page comes from master's layer
		/// numbers, not from the bus name. The Pvw pair holds the preview-scale bitmaps, which only
		/// the Cricket path writes and loads.
		/// </summary>
		private string f0 = string.Empty;
		private string f1 = string.Empty;
		private string f0Pvw = string.Empty;
		private string f1Pvw = string.Empty;

		#endregion members

		#region constructor

		public AORMixer(SystemMgr sys, FrameConfig frameConfig, BackgroundImageMixer master,
			LayerBase layer0, LayerBase layer1)
		{
			this.sys = sys;
			this.frameConfig = frameConfig;
			this.master = master;

			// For example, FrameID 3 gives DataRoot\f3-0Pgm.bmp; every path is fixed for the life
			// of this object.
			f0 = Path.Combine(sys.DataRoot, "f" + frameConfig.FrameID + "-0Pgm.bmp");
			f1 = Path.Combine(sys.DataRoot, "f" + frameConfig.FrameID + "-1Pgm.bmp");
			f0Pvw = Path.Combine(sys.DataRoot, "f" + frameConfig.FrameID + "-0Pvw.bmp");
			f1Pvw = Path.Combine(sys.DataRoot, "f" + frameConfig.FrameID + "-1Pvw.bmp");
		}

		#endregion constructor


		#region methods

		public void ApplyImage(MixerBus bus, PixelSpace ps, string fileName)
		{
			// A null pixel space leaves all stills and files unchanged.
			if (ps == null) return;

			// Make sure the file exists.

			string fs;
			if (File.Exists(fileName))
			{
				fs = fileName;
			}
			else
			{
				// The fallback joins ImageFolder and fileName by plain string concatenation, so
				// ImageFolder needs its own trailing separator.
				if (File.Exists(sys.ImageFolder + fileName))
				{
					fs = sys.ImageFolder + fileName;
				}
				else
				{
					TraceQueue.Trace("File not found " + fileName, TracingLevel.Error, this);
					return;
				}
			}

			bool recreatePgm = false;
			bool recreatePvw = false;

			// If this pixel space has a corresponding pixel space accross the prev bow it is
			// an AOE pixel space.

			PixelSpace otherPS;
			// A preview twin found for ps.ID means the still goes into both spaces of the pair.
			// The bus decides which one gets Last and which gets Next; for example, Preview sets
			// twin.Last and ps.Next.
			PixelSpace myPS = sys.PreviewPixelSpaces.GetPreviewPixelSpace(ps.ID);
			if (myPS != null)
			{
				if (bus == MixerBus.Preview)
				{
					myPS.LastBackgroundStill = fs;
					ps.NextBackgroundStill = fs;
					recreatePvw = true;
				}
				else
				{
					ps.LastBackgroundStill = fs;
					myPS.NextBackgroundStill = fs;
					recreatePgm = true;
				}

				// On Spider0806 a paired still changes both buses' bitmaps, so both are rebuilt.
				if (sys.HardwareType == HardwareType.Spider0806)
				{
					recreatePgm = recreatePvw = true;
				}
			}
            else if (sys.PreviewPixelSpaces.ContainsKey(ps.ID))
            {
                // The reverse lookup covers the case where ps itself is the preview side and its
                // program twin is needed.
                otherPS = sys.PreviewPixelSpaces.GetProgramPixelSpace(ps.ID);
                if (otherPS != null)
                {
                    if (bus == MixerBus.Preview)
                    {
                        otherPS.NextBackgroundStill = fs;
                        ps.LastBackgroundStill = fs;
                        recreatePvw = true;
                    }
                    else
                    {
                        otherPS.LastBackgroundStill = fs;
                        ps.NextBackgroundStill = fs;
                        recreatePgm = true;
                    }

                }

                if (sys.HardwareType == HardwareType.Spider0806)
                {
                    recreatePgm = recreatePvw = true;
                }
            }
			else
			{
				// With no twin, Preview writes NextBackgroundStill and Program writes
				// LastBackgroundStill; the image writers read these same fields per bus.
				if (bus == MixerBus.Preview)
				{
					ps.NextBackgroundStill = fs;
					recreatePvw = true;
				}
				else
				{
					ps.LastBackgroundStill = fs;
					recreatePgm = true;
				}
			}
			
			// Files are rebuilt before any load, because loading only queues a file path and the
			// file must already be on disk.
			if (recreatePgm == true)
			{
				createImageFile(MixerBus.Program);
			}

			if (recreatePvw == true)
			{
				createImageFile(MixerBus.Preview);
			}

			// The layer of the bus being applied is queued first, then the other layer.
			if (bus == MixerBus.Program)
			{
				if (recreatePgm == true)
				{
					loadImageToFrameBuffer(master.ProgramLayer);
				}

				if (recreatePvw == true)
				{
					loadImageToFrameBuffer(master.PreviewLayer);
				}
			}
			else
			{
				if (recreatePvw == true)
				{
					loadImageToFrameBuffer(master.PreviewLayer);
				}

				if (recreatePgm == true)
				{
					loadImageToFrameBuffer(master.ProgramLayer);
				}
			}
		}

		/// <summary>
		/// Preview is rebuilt and queued before Program, whatever the current stills.
		/// </summary>
		public void ApplyImages()
		{
			createImageFile(MixerBus.Preview);
			loadImageToFrameBuffer(master.PreviewLayer);

			createImageFile(MixerBus.Program);
			loadImageToFrameBuffer(master.ProgramLayer);
		}

		#endregion methods

		#region private methods

		/// <summary>
		/// Collects every pixel space whose Rect touches bgRect. If any of them is in SSOMode1 on
		/// Spider0806, bgRect is widened by half the VI width so the stereo copies fit; for
		/// example, viWidth 1920 turns a 1920-wide rect into 2880. The caller's rect changes
		/// through ref.
		/// </summary>
		private List<PixelSpace> getPixelSpacesInFrameAOR(ref Rectangle bgRect, out int viWidth, out bool stereo)
		{
			viWidth = sys.HAL.GetVIWidth();
			stereo = false;

			List<PixelSpace> pixelSpacesInFrame = new List<PixelSpace>();
			foreach (PixelSpace ps in sys.PixelSpaces)
			{
				if (RectUtils.RectanglesTouch(bgRect, ps.Rect))
				{
					if (ps.SSOMode1 && sys.HardwareType == HardwareType.Spider0806)
					{
						stereo = true;
					}
					pixelSpacesInFrame.Add(ps);
				}
			}
			if (stereo == true)
			{
				bgRect.Width += viWidth / 2;
			}
			return pixelSpacesInFrame;
		}

		/// <summary>
		/// On Cricket the requested bus gets a program-scale file, and the other bus gets a
		/// preview-scale file; for example, Program builds the program-scale file from Program
		/// stills, then the preview-scale file from Preview stills.
		/// </summary>
		private void createImageFile(MixerBus bus)
		{
			if (sys == null) return;
			if (sys.HardwareType == HardwareType.Spider0806)
			{
				createSpyderImageFile(bus);
			}
			else if (sys.HardwareType == HardwareType.Cricket)
			{
				createCricketImageFile(bus, false);
				if (bus == MixerBus.Program)
				{
					bus = MixerBus.Preview;
				}
				else
				{
					bus = MixerBus.Program;
				}

				createCricketImageFile(bus, true);
			}
		}

		private void createCricketImageFile(MixerBus bus, bool createPreview)
		{
			// The area of interest comes from PreviewAOR or ProgramAOR, depending on which file is
			// built.
			Rectangle bgRect = (createPreview == true ? frameConfig.PreviewAOR : frameConfig.ProgramAOR);
			bool stereo;
			int viWidth;
			List<PixelSpace> pixelSpacesInFrame = getPixelSpacesInFrameAOR(ref bgRect, out viWidth, out stereo);

			try
			{

				// With nothing to draw, no file is written and any earlier file on disk stays as
				// it is.
				if (bgRect == Rectangle.Empty || pixelSpacesInFrame == null || pixelSpacesInFrame.Count == 0)
				{
					TraceQueue.Trace("No Pixel Spaces, skipping creation of page file", TracingLevel.Warning);
					return;
				}

                // Increased width for 800x400 res. when in preview.
				int width = (createPreview == true ? 2048 : bgRect.Width);
				// The preview canvas is always 2048x1200, whatever the AOR size.
				int height = (createPreview == true ? 1200 : bgRect.Height);


				using (Bitmap bitmap = new Bitmap(width, height, PixelFormat.Format24bppRgb))
				{
					using (Graphics graphics = Graphics.FromImage(bitmap))
					{
						graphics.InterpolationMode = InterpolationMode.HighQualityBicubic;
						graphics.PageUnit = GraphicsUnit.Pixel;
						graphics.PageScale = 1.0f;

						int page = (bus == MixerBus.Preview ? master.PreviewLayer : master.ProgramLayer);

						Rectangle psRelativeRect;
						string fileName;

						foreach (PixelSpace ps in pixelSpacesInFrame)
						{
							// Unscaled pixel spaces are drawn only into the program file, and
							// scaled ones only into the preview file.
							if (ps.Scale == 1.0f && createPreview == true) continue;
							if (ps.Scale != 1.0f && createPreview == false) continue;

							// Positions are made relative to the AOR origin; a space at (1000,200)
							// in an AOR at (960,0) is drawn at (40,200).
							psRelativeRect = RectUtils.SubtractPosition(ps.Rect, bgRect.Location);

							fileName = bus == MixerBus.Preview ? ps.NextBackgroundStill : ps.LastBackgroundStill;
							// If the stored path no longer exists, the bare file name is looked up
							// in ImageFolder instead.
							if (File.Exists(fileName) == false)
							{
								fileName = Path.Combine(sys.ImageFolder, Path.GetFileName(fileName));
							}

							if (File.Exists(fileName) == true)
							{
								addToImage(graphics, psRelativeRect, fileName);
								if (stereo == true)
								{
									// The stereo copy is drawn half a VI width to the right,
									// inside the width added by getPixelSpacesInFrameAOR.
									psRelativeRect.Offset(viWidth / 2, 0);
									addToImage(graphics, psRelativeRect, fileName);
								}
							}
							else
							{
								TraceQueue.Trace("Image not found " + fileName, TracingLevel.Information, this);
							}
						}

						// The target file is chosen by page number and by scale, giving one of
						// four paths.
						string saveFile = page == 0 ?
							(createPreview == true ? f0Pvw : f0) : // cricket 8x4 PGM would be 2048x1200, image loaded must be 4096x2400
							(createPreview == true ? f1Pvw : f1);
						TraceQueue.Trace("Saving Background file " + saveFile, TracingLevel.Information, this);
						saveImage(bitmap, saveFile);
					}
				}
			}
			catch
			{
				// Any failure, including a failed save, is only traced, and the method returns
				// normally.
				TraceQueue.Trace("Exception creating image file", TracingLevel.Error, this);
			}
		}

		/// <summary>
		/// Draws every touching pixel space, whatever its Scale, into one bitmap the size of the
		/// possibly widened frame AOR.
		/// </summary>
		private void createSpyderImageFile(MixerBus bus)
		{
			Rectangle bgRect = frameConfig.FrameAOR;
			bool stereo;
			int viWidth;
			List<PixelSpace> pixelSpacesInFrame = getPixelSpacesInFrameAOR(ref bgRect, out viWidth, out stereo);

			try
			{

				if (bgRect == Rectangle.Empty || pixelSpacesInFrame == null || pixelSpacesInFrame.Count == 0)
				{
					TraceQueue.Trace("No Pixel Spaces, skipping creation of page file", TracingLevel.Warning);
					return;
				}

				using (Bitmap bitmap = new Bitmap(
						  bgRect.Width, bgRect.Height,
						  PixelFormat.Format24bppRgb))
				{
					using (Graphics graphics = Graphics.FromImage(bitmap))
					{
						graphics.InterpolationMode = InterpolationMode.HighQualityBicubic;
						graphics.PageUnit = GraphicsUnit.Pixel;
						graphics.PageScale = 1.0f;

						int page = (bus == MixerBus.Preview ? master.PreviewLayer : master.ProgramLayer);

						Rectangle psRelativeRect;
						string fileName;

						foreach (PixelSpace ps in pixelSpacesInFrame)
						{
							psRelativeRect = RectUtils.SubtractPosition(ps.Rect, bgRect.Location);

							fileName = bus == MixerBus.Preview ? ps.NextBackgroundStill : ps.LastBackgroundStill;
							if (File.Exists(fileName) == false)
							{
								fileName = Path.Combine(sys.ImageFolder, Path.GetFileName(fileName));
							}

							if (File.Exists(fileName) == true)
							{
								addToImage(graphics, psRelativeRect, fileName);
								if (stereo == true)
								{
									psRelativeRect.Offset(viWidth / 2, 0);
									addToImage(graphics, psRelativeRect, fileName);
								}
							}
							else
							{
								TraceQueue.Trace("Image not found " + fileName, TracingLevel.Information, this);
							}
						}

						if (page == 0)
						{
							TraceQueue.Trace("Saving Background file " + f0, TracingLevel.Information, this);
							saveImage(bitmap, f0);
						}
						else
						{
							TraceQueue.Trace("Saving Background file " + f1, TracingLevel.Information, this);
							saveImage(bitmap, f1);
						}
					}
				}
			}
			catch
			{
				TraceQueue.Trace("Exception creating image file", TracingLevel.Error, this);
			}
		}

		/// <summary>
		/// Each image is stretched to fill destRect and disposed right after drawing, so the source
		/// file is not kept locked. A bad image is traced and skipped, and the rest of the bitmap
		/// still gets drawn.
		/// </summary>
		private void addToImage(Graphics g, Rectangle destRect, string fileName)
		{
			Image image = null;
			try
			{
				image = Image.FromFile(fileName);
				TraceQueue.Trace("Adding SCALED image " + fileName + " to rect " + destRect.ToString(),
					TracingLevel.Information, this);
				g.DrawImage(image, destRect, 0, 0, image.Width, image.Height, GraphicsUnit.Pixel);
			}
			catch
			{
				TraceQueue.Trace("Exception adding image", TracingLevel.Error, this);
			}
			finally
			{
				if (image != null)
				{
					image.Dispose();
					image = null;
				}
			}
		}

		private void saveImage(Bitmap bitmap, string fileName)
		{
			if (bitmap != null)
			{
				bitmap.Save(fileName);
			}
		}

		/// <summary>
		/// Nothing is queued while a firmware operation is running or when no data channel is
		/// available. Page 0 always loads f0, and any other page loads f1.
		/// </summary>
		private void loadImageToFrameBuffer(int page)
		{
			IDataIOChannel dataChannel = null;

			if (sys.HAL != null)
			{
				if (sys.HAL.FirmwareOperationInProgress == true) return;
				dataChannel = sys.HAL.GetDataIOWriter(frameConfig.FrameID, 0);
			}

			if (dataChannel != null)
			{
				string BackgroundFile = page == 0 ? f0 : f1;
				DataIOMessage msg = new DataIOMessage(DataIOAction.WriteImage, dataChannel, BackgroundFile, page);
				// Only hands the message to DataIOProcessor; the file is not written within this
				// call.
				DataIOProcessor.AddMessage(msg);

				//dual page cricket

				if (sys != null && sys.HardwareType == HardwareType.Cricket)
				{
					// On Cricket each load also queues the other page's preview-scale file: page 0
					// sends f1Pvw to page 3, and any other page sends f0Pvw to page 2.
					if (page == 0)
					{
						BackgroundFile = f1Pvw;
						msg = new DataIOMessage(DataIOAction.WriteImage, dataChannel, BackgroundFile, 3);
						DataIOProcessor.AddMessage(msg);
					}
					else
					{
						BackgroundFile = f0Pvw;
						msg = new DataIOMessage(DataIOAction.WriteImage, dataChannel, BackgroundFile, 2);
						DataIOProcessor.AddMessage(msg);
					}
				}
			}
		}
		#endregion
	}
}
