/*
 * Wraps a Source and exposes five of its values through properties whose get and set pass straight
 * through to it, so every change made here lands on the wrapped Source itself.
 */
namespace FenvoRix
{
	public class SourceItem
	{
		Source innerSource;

		public SourceItem(Source source)
		{
			innerSource = source;
		}

		/// <summary>
		/// Subclasses can swap the wrapped Source, and from then on every public property reads and
		/// writes the new one.
		/// </summary>
		protected Source InnerSource
		{
			get { return innerSource; }
			set { innerSource = value; }
		}

		public string Name
		{
			get { return innerSource.Name; }
			set { innerSource.Name = value; }
		}

		public string Thumbnail
		{
			get { return innerSource.Thumbnail; }
			set { innerSource.Thumbnail = value; }
		}

		public int InputConfigID
		{
			get { return innerSource.InputConfigID; }
			set { innerSource.InputConfigID = value; }
		}

		public int RouterID
		{
			get { return innerSource.RouterID; }
			set { innerSource.RouterID = value; }
		}

		public int RouterInput
		{
			get { return innerSource.RouterInput; }
			set { innerSource.RouterInput = value; }
		}
	}
}
