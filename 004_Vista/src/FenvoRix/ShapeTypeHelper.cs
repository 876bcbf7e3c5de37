/*
 * Turns XAML shape descriptions into WPF Geometry objects from four sources: a key frame's border
 * settings, a file path, an embedded resource named after a ShapeType, or a raw stream. The
 * file-path and resource overloads hand their stream to the stream overload, which does the
 * XamlReader parsing. Load failures are traced as warnings, and the overloads return null instead
 * of throwing, so callers must check for null.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;

using Vista.Diagnostics;

using System.Windows.Media;
using System.Windows.Markup;
using System.Windows;

namespace FenvoRix
{
    /// <summary>
    /// Reads embedded XAML resources for geometries.
    /// </summary>
    public static class ShapeTypeHelper
    {
        public static Geometry GetShape(KeyFrame kf) {
            if (kf != null) {
                // The border shape source picks the branch; any other source value, or a null key
                // frame, falls through to null.
                if (kf.BorderShapeSource == ShapeSource.ShapeType)
                    return GetShape(kf.BorderShape);
                else if (kf.BorderShapeSource == ShapeSource.CustomFile) {
                    string filename;
                    try
                    {
                        // Custom shape files are looked up by name under a fixed images folder; a
                        // missing file returns null without a trace.
                        filename = System.IO.Path.Combine(@"c:\spyder\images", kf.BorderShapeFile);
                        if (File.Exists(filename)) {
                            using (FileStream fs = File.OpenRead(filename))
                                return XamlReader.Load(fs) as Geometry;
                        }
                    }
                    catch (Exception e) { 
                        string error = 
                            string.Format("Failed to load custom shape file {0}: {1}",
                                kf.BorderShapeFile, e.Message);
                        TraceQueue.Trace(error, TracingLevel.Warning);
                    }
                }
                else if (kf.BorderShapeSource == ShapeSource.Rectangle)
                {
                    // A plain rectangle is a fixed 100 by 76 geometry at the origin rather than a
                    // loaded shape.
                    return new RectangleGeometry(new Rect(0, 0, 100, 76));
                }
            }

            return null;
        }

        /// <summary>
        /// Retrieves a geometry from a fileName
        /// </summary>
        public static Geometry GetShape(string fileName)
        {
            if (!File.Exists(fileName)) return null;

            try
            {
                using (FileStream fs = File.OpenRead(fileName))
                    return GetShape(fs);
            }
            catch (Exception e)
            {
                TraceQueue.Trace("Failed to load shape from file: " + e.Message,
                    TracingLevel.Warning);
                return null;
            }
        }

        /// <summary>
        /// Retrieves a geometry from the specified resource.
        /// </summary>
        public static Geometry GetShape(ShapeType type)
        {
            // Look in embedded assembly resources for it.
            Assembly thisAssembly = Assembly.GetExecutingAssembly();
            try
            {
                // The resource name comes from the enum name, so each ShapeType value needs a
                // matching embedded .shape resource; without one the stream is null and the stream
                // overload returns null untraced.
                string uri = "Vista.Resources.Shapes." + type + ".shape";
                Stream stream = thisAssembly.GetManifestResourceStream(uri);
                return GetShape(stream);
            }
            catch (Exception e)
            {
                TraceQueue.Trace("Failed to get embedded resource for TextureType " +
                    type + ": " + e.Message, TracingLevel.Warning);
            }
            return null;
        }

        /// <summary>
        /// Retrieves a geometry from a stream of data.
        /// </summary>
        public static Geometry GetShape(Stream stream)
        {
            if (stream == null) return null;
            try
            {
                // The as cast yields null when the XAML parses to something other than a Geometry.
                Geometry ret = XamlReader.Load(stream) as Geometry;
                return ret;
            }
            catch (Exception e)
            {
                TraceQueue.Trace("Failed to get shape from provided stream: " + e.Message,
                    TracingLevel.Warning);
                return null;
            }
        }
    }
}
