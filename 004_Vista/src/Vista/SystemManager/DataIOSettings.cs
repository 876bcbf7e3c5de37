using System;
using System.Xml.Serialization;
using System.IO;
using Vista.Runtime.Serialization;
using Vista.Diagnostics;

namespace Vista.SystemManager
{
	/// <summary>
	/// Various settings that control data->IO and  IO->data operations and timing.
	/// </summary>
	public class DataIOSettings
	{
		/// <summary>
		/// Each operation uses a delay before the first poll, a poll count and a delay between
		/// polls. Here 100 polls 10 apart give about 1 second of polling.
		/// </summary>
		public int HdcpOutputReadPollCount = 100;
		public int HdcpOutputReadDelayBetweenPolls = 10;
		public int HdcpOutputReadDelayBeforePoll = 0;

		public int HdcpInputWriteDelayBeforePoll = 10;
		public int HdcpInputWritePollCount = 100;
		public int HdcpInputWriteDelayBetweenPolls = 10;

		/// <summary>
		/// 5000 before polling, then up to 1000 polls 100 apart, is roughly 105 seconds in the
		/// worst case.
		/// </summary>
		public int HdcpFactoryKeyWriteDelayBeforePoll = 5000;
		public int HdcpFactoryKeyWritePollCount = 1000;
		public int HdcpFactoryKeyWriteDelayBetweenPolls = 100;

		/// <summary>
		/// Is an image server available for processing captures?
		/// </summary>
		public bool ImageServerAvailable = false;
		/// <summary>
		/// If an ImageServer is available, it can be addressed at this location...
		/// E.G.  10.56.1.101
		/// </summary>
		public string ImageServerAddress = String.Empty;
		/// <summary>
		/// If an ImageServer is available, it can be addressed at this TCP port number...
		/// E.G.  9927
		/// </summary>
		public int ImageServerPort = 9927;
		/// <summary>
		/// Number of milliseconds to wait after a command to generate an image, 
		/// so all transitions can be completed before the capture is attempted.
		/// </summary>
		public int ImageServerDelayBeforeCapture = 300;
		/// <summary>
		/// How long to wait for an acknowledgement from the image server before determining a packet got dropped.
		/// </summary>
		public int ImageServerCaptureTimeout = 1000;

		public bool AllowPowerChipUpdate = false;

		#region CPLD Settings
		public bool AllowCpldUpdate = false;
		/// <summary>
		/// 12000 before polling plus 10 polls 1000 apart allows about 22 seconds for a CPLD write.
		/// </summary>
		public int CpldWriteDelayBeforePoll = 12000;
		public int CpldWritePollCount = 10;
		public int CpldWriteDelayBetweenPolls = 1000;
		public int CpldReadDelayBeforePoll = 2000;
		public int CpldReadPollCount = 5;
		public int CpldReadDelayBetweenPolls = 500;
		#endregion

		#region PROM Settings

		/// <summary>
		/// 20000 before polling plus 50 polls 10 apart is about 20.5 seconds for an erase.
		/// </summary>
		public int PromEraseDelayBeforePoll = 20000;
		public int PromErasePollCount = 50;
		public int PromEraseDelayBetweenPolls = 10;

		public int PromWriteDelayBeforePoll = 25;
		/// <summary>
		/// The final packet waits 600 before polling instead of the 25 used for other packets.
		/// </summary>
		public int PromWriteLastPacketDelayBeforePoll = 600;
		public int PromWritePollCount = 10 ;
		public int PromWriteDelayBetweenPolls = 10;

		public int PromReadDelayBeforePoll = 0;
		public int PromReadDelayBetweenPolls = 10;
		public int PromReadPollCount = 5;
		#endregion
		
		#region Write/Sample/Capture Settings
		//WriteLayer
		
		public bool WriteImagePadPacketToFill = true;
		public int WriteImagePixelColumnBoundary = 1;
		/// <summary>
		/// Fields without an initializer start at 0 or false unless the settings file supplies a
		/// value.
		/// </summary>
		public int WriteImageDelayBeforePollTest;
		public int WriteImagePollCountTest;
		public int WriteImageDelayBetweenPollsTest;
		public int WriteImageSleepAfterLine = 0;	// ms
		public int WriteImageSleepAfterImage = 0;	// ms
		/// <summary>
		/// The freeze delay is the one nonzero write-image sleep by default.
		/// </summary>
		public int WriteImageSleepAfterFreeze = 250;	// ms; give time for device to actually see the write and freeze.
		
		public int WriteImageDelayBeforePollControlLocal = 0;
		public int WriteImageDelayBeforePollControlRemote;
		public int WriteImageDelayBeforePollLayer;
		public int WriteImageDelayBeforePollOutput;
		public int WriteImageDelayBeforePollOutputDX4;

		public int WriteImagePollCountControlLocal = 500;
		public int WriteImagePollCountControlRemote;
		public int WriteImagePollCountLayer;
		public int WriteImagePollCountOutput;
		public int WriteImagePollCountOutputDX4;

		public int WriteImageDelayBetweenPollsControlLocal = 10;
		public int WriteImageDelayBetweenPollsControlRemote;
		public int WriteImageDelayBetweenPollsLayer;
		public int WriteImageDelayBetweenPollsOutput;
		public int WriteImageDelayBetweenPollsOutputDX4;

		//WriteEDID
		public int WriteEdidDelayBeforePoll = 100;
		public int WriteEdidDelayBetweenPolls = 100;
		public int WriteEdidPollCount = 5;
		//ReadEDID
		public int ReadEdidDelayBeforePoll = 100;
		public int ReadEdidDelayBetweenPolls = 100;
		public int ReadEdidPollCount = 5;
		//ReadImage Settings
		public int ReadImageDelayBeforePoll = 1;
		public int ReadImagePollCount = 3;
		public int ReadImageDelayBetweenPolls = 1;
		public int ReadImageDelayBeforePollControlLocal = 0;
		public int ReadImageDelayBetweenPollsControlLocal = 10;
		/// <summary>
		/// With a 10 ms gap between polls, 500 polls allow about 5 seconds of polling, plus the
		/// time each poll takes.
		/// </summary>
		public int ReadImagePollCountControlLocal = 500;
		//QueryHardwareInfo Settings
		public int QueryHardwareInfoDelayBeforePollControlLocal = 0;
		public int QueryHardwareDelayBetweenPollsControlLocal = 10;
		public int QueryHardwarePollCountControlLocal = 500;
		//Sample Settings
		public int SamplePollCount;
		public int SampleDelayBetweenPolls;
		public int SampleDelayBeforePoll = 5;

		#endregion
	
		
		#region CAL from/to PROM settings
		public int CalFromPromDelayBeforePoll = 2000;
		public int CalFromPromPollCount = 20;
		public int CalFromPromDelayBetweenPolls = 10;
		public int CalToPromDelayAfterWrite = 1000;
		public int UpdaterDelayForJumpToBootProms = 14000;
		public int UpdaterDelayForJumpToMainProms = 13000;
		#endregion
		
		#region Image input settings
		public int DefaultCheckerboardSize = 0;
		// Cricket defaults
		public int CricketMaxInputWidth = 2048;
		// Spider0806 defaults
		public int SpiderMaxInputWidth = 4096;
		/// <summary>
		/// These fields only hold values; nothing shown in VICalculations reads them.
		/// </summary>
		public int CricketMaxInputHeight = 1152;
		public bool UsePixelRepeat;
		public bool FreezeViOnLoad;
		public bool AverageTopAndBottomRows;

		public bool AlwaysDefaultFieldRate;
		public bool MaintainDefaultAR;
		#endregion

		#region path Loopback start offsets
		/// <summary>
		/// Each H/V pair gives the horizontal and vertical start offsets for one loopback format.
		/// </summary>
		public int PathLoopbackDVISXGAH = 4, PathLoopbackDVISXGAV = 1;
		public int PathLoopbackDVIUXGAH = 4, PathLoopbackDVIUXGAV = 1;
		public int PathLoopbackSDIH = 135, PathLoopbackSDIV = 16;
		public int PathLoopbackHDSDIH = 280, PathLoopbackHDSDIV = 26;
		#endregion

		/// <summary>
		/// Set by LoadFromFile and SaveToFile(string), so the parameterless SaveToFile writes back
		/// to the same file.
		/// </summary>
		private string fileName = String.Empty;

		public DataIOSettings()
		{
		}

		/// <summary>
		/// A missing file is first created from the current defaults, then deserialized onto this
		/// instance.
		/// </summary>
		public void LoadFromFile(string fileName)
		{
			this.fileName = fileName;
			if (!File.Exists(fileName))
			{ // if the file doesn't exist, then create it for future use before attempting to deserialize on top of it
				// This works only because fileName was assigned on the line above.
				SaveToFile();
			}

			try
			{
				if (File.Exists(fileName))
				{
					RegularXmlSerializer.Deserialize(fileName, GetType(), this, false);
				}
				else
				{
					// Reached only when the save above did not create the file.
					SaveToFile(fileName);
				}
			}
			catch
			{
				// On a read failure, the file is rewritten from the in-memory values. A second
				// failure is swallowed, and only the trace below remains.
				try
				{
					SaveToFile(fileName);
				}
				catch { }
				TraceQueue.Trace("Exception Loading DataIOSettings", TracingLevel.Error);
			}
		}

		public bool SaveToFile(string fileName)
		{
			this.fileName = fileName;
			try
			{
				return RegularXmlSerializer.Serialize(fileName, GetType(), this, false);
			}
			catch
			{
				TraceQueue.Trace("Exception Saving DataIOSettings", TracingLevel.Error, this);
				return false;
			}
		}

		public bool SaveToFile()
		{
			if (!String.IsNullOrEmpty(fileName))
			{
				return SaveToFile(fileName);
			}
			return false;
		}


	}
}
