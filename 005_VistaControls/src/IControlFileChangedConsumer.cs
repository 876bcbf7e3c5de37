/*
 * An IControl that is passed FileChangedArgs when a file changes.
 */
using Vista.QFT;

namespace Vista.Controls
{
	public interface IControlFileChangedConsumer : IControl
	{
		void OnFileChanged(FileChangedArgs e);
	}
}
