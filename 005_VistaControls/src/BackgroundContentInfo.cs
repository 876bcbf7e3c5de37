/*
 * Wraps a background content item as an InfoBase entry that carries its name, ID, thumbnail and
 * pixel space, and labels it by its runtime type.
 */
using System;

using FenvoRix;

namespace Vista.Controls
{
    [Serializable]
    public class BackgroundContentInfo : InfoBase
    {
        public BackgroundContent Content { get; set; }
        public int PixelSpaceId { get; set; } = -1;
        public string PixelSpaceName { get; set; } = "<Unknown>";

        public string BackgroundContentTypeName
        {
            get
            {
                // Content that is of neither type gives "<Unknown>", and so does null Content.
                if (Content is BackgroundSource) return "Video";
                if (Content is BackgroundStill) return "Still";
                return "<Unknown>";
            }
        }

        /// <summary>
        /// content must not be null, because its Name and ID are read before the body runs.
        /// </summary>
        public BackgroundContentInfo(BackgroundContent content, string pixelSpaceName) : base(content.Name, content.ID)
        {
            Content = content;
            this.thumbnail = content.Thumbnail;

            PixelSpaceId = content.PixelSpaceID;
            PixelSpaceName = pixelSpaceName;
        }
    }
}
