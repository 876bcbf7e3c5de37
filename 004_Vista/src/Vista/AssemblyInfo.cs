using System;
using System.Reflection;
using System.Linq;
using System.IO;

namespace Vista
{
    /// <summary>
    /// This class provides information about the executable assembly built
    /// for this project.
    /// </summary>
    public class AssemblyInfo
    {
        /// <summary>
        /// This method writes out some splash information and
        /// version info.
        /// </summary>
        public static void WriteConsoleIntro(TextWriter writer)
        {
            //get version
            string version = Assembly.GetEntryAssembly().GetName().Version.ToString(4);

            //write out version, etc.
            writer.WriteLine("Northgate Imaging Ltd.  {0}  Version {1}", GetTitle(), version);
            writer.WriteLine("Copyright {0}", GetCopyright());
            writer.WriteLine();
        }

        /// <summary>
        /// Returns the title of the current executing assembly.
        /// </summary>
        public static string GetTitle()
        {
            return GetTitle(true);
        }

        /// <summary>
        /// Returns the title of the current executing assembly.
        /// </summary>
        public static string GetTitle(bool enableDefault)
        {
            //get title attribute from entry assembly
            object[] titleAttributes = Assembly.GetEntryAssembly().GetCustomAttributes(typeof(AssemblyTitleAttribute), false);

            //make sure we have attributes
            if (titleAttributes.Length > 0)
            {
                //cast title attribute
                AssemblyTitleAttribute title = (AssemblyTitleAttribute)titleAttributes[0];

                //make sure we have a value
                if (title.Title.Length > 0)
                    return title.Title;
            }

            //if we reach this point title isn't defined, return default
            if (enableDefault)
                return Path.GetFileNameWithoutExtension(Assembly.GetEntryAssembly().Location);
            else
                return "";
        }

        /// <summary>
        /// Returns the copyright of the current executing assembly.
        /// </summary>
        public static string GetCopyright()
        {
            return GetCopyright(true);
        }

        /// <summary>
        /// Returns the copyright of the current executing assembly.
        /// </summary>
        public static string GetCopyright(bool enableDefault)
        {
            //get copyright attribute from entry assembly
            object[] copyrightAttributes = Assembly.GetEntryAssembly().GetCustomAttributes(typeof(AssemblyCopyrightAttribute), false);

            //make sure we have attributes
            if (copyrightAttributes.Length > 0)
            {
                //cast copyright attribute
                AssemblyCopyrightAttribute copyright = (AssemblyCopyrightAttribute)copyrightAttributes[0];

                //make sure we have a value
                if (copyright.Copyright.Length > 0)
                    return copyright.Copyright;
            }

            //if we reach this point copyright isn't defined, return default
            if (enableDefault)
                return "(C)2002-" + DateTime.Now.ToString("yyyy") + " Northgate Imaging Ltd.  All Rights Reserved.";
            else
                return "";
        }
    }
}
