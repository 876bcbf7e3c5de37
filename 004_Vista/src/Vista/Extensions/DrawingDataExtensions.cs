/*
 * Classifies a DrawingKeyFrame as single link when its active area is at most 2048 by 1200 and as
 * dual link otherwise, so 2560 by 1600 is dual link.
 */
using System.Xml.Serialization;
using Vista.SystemManager;

namespace Vista.Extensions
{
    public static class DrawingDataExtensions
    {
        public static bool IsDualLinkResolution(this DrawingKeyFrame dkf)
        {
            return !IsSingleLinkResolution(dkf);
        }

        public static bool IsSingleLinkResolution(this DrawingKeyFrame dkf)
        {             
            if ((dkf.HActive <= 2048) && (dkf.VActive <= 1200))
            {
                return true;
            }
            return false;
        }
    }
}
