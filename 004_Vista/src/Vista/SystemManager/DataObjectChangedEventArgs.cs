using System;

using FenvoRix;

namespace Vista.SystemManager
{
    /// <summary>
    /// Represents the arguments to a change notification.
    /// </summary>
    public class DataObjectChangedEventArgs : EventArgs
    {

		/// <summary>
		/// Represents a change notification that specifies all categories as having changed.
		/// </summary>
		public static readonly DataObjectChangedEventArgs All = new DataObjectChangedEventArgs(DataTypes.All);

		/// <summary>
		/// Represents a change notification that specifies all categories as not having changed.
		/// </summary>
        public static readonly DataObjectChangedEventArgs None = new DataObjectChangedEventArgs(DataTypes.None);

		/// <summary>
		/// The networking protocol revision that specifies what version of Core
		/// is running on the Vista that sent the change notification.
		/// </summary>
		public int Version { get; set; }

		/// <summary>
		/// Represents the categories of data that changed.
		/// </summary>
		public DataTypes ChangeTypes { get; set; }

		/// <summary>
		/// Creates a new change notification with the specified change categories.
		/// </summary>
		/// <param name="changeTypes">The categories of data changed by the change.</param>
		public DataObjectChangedEventArgs(DataTypes changeTypes)
        {
            // Version stays zero when this constructor is used, so zero means the sending version
            // was not given.
            ChangeTypes = changeTypes;
        }

		/// <summary>
		/// Creates a new change notification with the specified change categories
		/// sent from a specific version of Core.
		/// </summary>
		/// <param name="changeTypes">The categories of data changed by the change.</param>
		/// <param name="version">
		/// The networking protocol revision that matches
		/// the version of Core running on the Vista that sent the notification.
		/// </param>
		public DataObjectChangedEventArgs(DataTypes changeTypes, int version)
			: this(changeTypes)
		{
			// The change categories are set first through the chained constructor, and the version
			// is added afterwards.
			Version = version;
		}
    }
}
