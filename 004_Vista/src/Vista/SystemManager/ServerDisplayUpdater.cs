/*
 * Runs a background thread that raises DrawingUpdate when drawing data changes. Every 100 ms it
 * checks the Touched flags of the HAL layers and their preview layers, clearing each flag it finds
 * set. It raises the event when one was set or after ten quiet polls. One DrawingData object is
 * built on first use and updated in place afterwards, so every handler receives the same instance.
 * Startup and Shutdown control the thread through the running flag.
 */
using System;
using System.Threading;
using FenvoRix;
using Vista.Diagnostics;
using Vista.SystemManager.Net;

namespace Vista.SystemManager
{
	public class ServerDisplayUpdater
	{
		private bool running;
		private SystemMgr sys;
		private Thread touchedPollThread;

		public event DrawingDataUpdateHandler DrawingUpdate;

		/// <summary>
		/// Created by the first update that has a subscriber, then reused.
		/// </summary>
		private DrawingData drawingDataCache;

		public ServerDisplayUpdater()
		{
		}

		public void Startup(SystemMgr sys)
		{
			// Stops any earlier thread first, so a second Startup does not leave two pollers
			// running.
			this.Shutdown();
			this.running = true;
			this.sys = sys;
			this.touchedPollThread = new Thread(new ThreadStart(this.touchedPollEntry));
			this.touchedPollThread.IsBackground = true;
			this.touchedPollThread.Name = "Udp Display Update Thread";
			this.touchedPollThread.Priority = ThreadPriority.BelowNormal;
			this.touchedPollThread.Start();
		}

		public void Shutdown()
		{
            this.running = false;
            try
            {
                if ( this.touchedPollThread != null )
                {
                    // Waits up to 10 seconds; the loop only sees running set to false after its
                    // current sleep and poll finish.
                    this.touchedPollThread.Join( 10000 );
                    this.touchedPollThread = null;
                }
            }
            catch( Exception e )
            {
                TraceQueue.Trace( "Exception shutting down server display updater: " + e.Message
                    , TracingLevel.Warning, this );
            }
		}

		private void touchedPollEntry()
		{
			int num = 0;
			while (this.running)
			{
				Thread.Sleep(100);
				try
				{
					if (this.sys != null)
					{
						bool flag = false;
						// Forces an update after quiet polls. The counter is tested at 0 through
						// 9, and the 11th quiet poll (value 10) fires, about 1.1 s without
						// changes. On that forced poll the layers are not scanned, so their
						// Touched flags stay set for the next poll.
						if (num++ >= 10)
						{
							flag = true;
						}
						else
						{
							foreach (LayerBase current in this.sys.HAL.Layers)
							{
								if (current.Touched)
								{
									flag = true;
									current.Touched = false;
								}
								else
								{
									// The preview layer is checked only when the layer itself was
									// not touched. If both were touched, the preview keeps its
									// flag until a later poll.
									if (current.PreviewLayer != null && current.PreviewLayer.Touched)
									{
										flag = true;
										current.PreviewLayer.Touched = false;
									}
								}
							}
						}
						if (flag)
						{
							num = 0;
							try
							{
								// Copies the handler to a local first, so a subscriber removed on
								// another thread cannot null the event between the check and the
								// call.
								DrawingDataUpdateHandler drawingDataUpdateHandler = this.DrawingUpdate;
								if (drawingDataUpdateHandler != null)
								{
									if (this.drawingDataCache == null)
									{
										this.drawingDataCache = this.sys.GetDrawingData();
									}
									else
									{
										this.drawingDataCache.Update(this.sys);
									}
									drawingDataUpdateHandler(this, this.drawingDataCache);
								}
							}
							catch (Exception e)
							{
								TraceQueue.Trace("Exception in UDP Drawing Data Subscriber: " + e.Message, TracingLevel.Error, this);
							}
						}
					}
				}
				catch (Exception e)
				{
					TraceQueue.Trace("Exception in UDP Drawing Data Poll Thread: " + e.Message, TracingLevel.Error, this);
				}
			}
		}
	}
}
