/*
 * Event arguments that carry a DrawingData instance, set through the constructor or through the
 * Data property.
 */
using System;

namespace Vista.SystemManager.Net.Bindable
{
	public class BindableDrawingDataUpdateArgs : EventArgs
	{
		public DrawingData Data
		{
			get;
			set;
		}

		public BindableDrawingDataUpdateArgs()
		{
		}

		public BindableDrawingDataUpdateArgs(DrawingData data)
		{
			this.Data = data;
		}
	}
}
