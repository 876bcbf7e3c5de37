using System;
using System.Windows.Forms;
using System.Collections.Generic;

namespace Vista.Controls.Generic
{
	/// <summary>
	/// Subclasses a control's window and raises OnWndProc for the listed message IDs only.
	/// </summary>
	public class NativeWindowListener : NativeWindow
	{
		public delegate void WndProcEventHandler( Control sender, Message message );

		public event WndProcEventHandler OnWndProc;

		private List<int> _messages = new List<int>();

		private Control _control;	public NativeWindowListener( Control control, params int[] messages )
		{
			_control = control;

			if (_control != null)
			{
				// Following handle create and destroy lets the listener follow a control whose
				// handle is recreated.
				_control.HandleCreated += Control_HandleCreated;
				_control.HandleDestroyed += Control_HandleDestroyed;

				if (messages != null)
				{
					_messages.AddRange(messages);
				}

				// It's possible that the control is already created, so we attach the NWL regardless
				if (_control.IsHandleCreated)
				{
					AssignHandle(_control.Handle);
				}
			}
		}

		void Control_HandleCreated(object sender, EventArgs e)
		{
			AssignHandle(((Control)sender).Handle);
		}

		void Control_HandleDestroyed(object sender, EventArgs e)
		{
			// Unless the handle is being recreated, the control reference is dropped after release,
			// so later messages report a null sender.
			ReleaseHandle();

			if (!_control.RecreatingHandle)
			{
				_control.HandleCreated -= Control_HandleCreated;
				_control.HandleDestroyed -= Control_HandleDestroyed;

				_control = null;
			}
		}

		protected override void WndProc(ref Message m)
		{
			// In case the WM_ flag is contained in the 'messages' list, raise the WndProc event
			if (OnWndProc != null && _messages.Contains(m.Msg))
				OnWndProc(_control, m);

			// Pass the message back (in case of using UpdateStyles for example, Aero glass would be lost if we don't call the base handler)
			base.WndProc(ref m);
		}
	}
}
