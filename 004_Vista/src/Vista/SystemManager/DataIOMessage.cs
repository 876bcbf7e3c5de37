using System;

using System.Drawing;

namespace Vista.SystemManager
{
    /// <summary>
    /// Class containing parameters for chooser operations that will be added
    /// to the chooser save/load queue.
    /// </summary>
    public class DataIOMessage
    {
        /// <summary>
        /// The action to perform on the chooser channel.
        /// </summary>
        public DataIOAction Action;

        /// <summary>
        /// The chooser channel to put on the queue--needed in order to put a stream
        /// out on the chooser.
        /// </summary>
        public object Channel;

        /// <summary>
        /// For loads, this is the file to open and load. For saves, this is the name
        /// of the file that will be written.
        /// </summary>
        public string FileName;

        /// <summary>
        /// For asynchronous save/load operations, this is a flag indicating that a file
        /// should be deleted after it has been loaded or saved.
        /// </summary>
        public bool DeleteFileWhenCompleted;

        /// <summary>
        /// The page on the VI to load to/from.
        /// </summary>
        public int Page;

        /// <summary>
        /// Controls whether or not the image being read from disk should be rotated or flipped before
        /// being written out to the VI.
        /// </summary>
        public RotateFlipType RotateFlipType;

        /// <summary>
        /// Allows the flipping of byte ordering
        /// </summary>
        public bool FlipByteOrdering;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="action"></param>
        /// <param name="channel"></param>
        /// <param name="fileName"></param>
        /// <param name="page"></param>
        public DataIOMessage(DataIOAction action, object channel, string fileName, int page)
        {
            // Only action, channel, file name and page are set here, so DeleteFileWhenCompleted
            // and FlipByteOrdering stay false unless the caller sets them after construction.
            Action = action;
            Channel = channel;
            FileName = fileName;
            Page = page;
            // Default to no rotation or flip so a plain load writes the image as read; the longer
            // constructor overrides this afterwards.
            RotateFlipType = RotateFlipType.RotateNoneFlipNone;
        }

        /// <summary>
        /// Constructor for page 0, the page a layer shows its still from.
        /// </summary>
        public DataIOMessage(DataIOAction action, object channel, string fileName)
            : this(action, channel, fileName, 0)
        {
        }

        /// <summary>
        /// Constructor that allows the specification of a rotate/flip for the image being read from
        /// the FileName before it is displayed to the Page.
        /// </summary>
        /// <param name="action"></param>
        /// <param name="channel"></param>
        /// <param name="fileName"></param>
        /// <param name="page"></param>
        /// <param name="rotateFlipType"></param>
        public DataIOMessage(DataIOAction action, object channel, string fileName, int page,
            RotateFlipType rotateFlipType)
            : this(action, channel, fileName, page) 
        {
            // Runs after the chained constructor, so this value replaces its RotateNoneFlipNone
            // default.
            RotateFlipType = rotateFlipType;
        }

        /// <summary>
        /// Since we can run into contention problems because of the way
        ///     we monitor the connection with the server, we need a way to
        ///     differentiate between a still server request and all other
        ///     requests, since still server requests are not as important as some
        ///     other requests.
        /// </summary>
        public bool AllowStillServerUse = true;
    }
}
