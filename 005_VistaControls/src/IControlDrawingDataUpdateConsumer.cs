/*
 * An IControl that accepts updated DrawingData through OnDrawingDataUpdate.
 */
using Vista.Net;
using Vista.SystemManager;

namespace Vista.Controls
{
	public interface IControlDrawingDataUpdateConsumer : IControl
	{
		void OnDrawingDataUpdate(DrawingData data);
	}
}
