/*
 * Keeps a reference to the most recent DrawingData passed to UpdateDrawingData, replacing any
 * earlier one.
 */
namespace Vista.Controller
{
    public class SysInterface
    {   
        Vista.SystemManager.DrawingData data;

        public SysInterface()
        {
        }

        public void UpdateDrawingData(Vista.SystemManager.DrawingData data)
        {
            this.data = data;
        }
    }
}
