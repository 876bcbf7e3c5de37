using System;
using System.Collections.Generic;
using System.IO;
using Vista.Diagnostics;
using Vista.Runtime.Serialization;
using FenvoRix;

namespace Vista.Controls.ParallelConfiguration.Templates
{
    /// <summary>
    /// The factory and user templates, read from the Templates\Factory and Templates\User folders
    /// under the configuration tool's data folder, one XML file per template named after it.
    /// Only user templates are written or deleted.
    /// </summary>
    public class TemplateList : List<Template>
    {
        public static string FactoryFolder
        {
            get { return Path.Combine(Configuration.AppDataPath, "Templates", TemplateType.Factory.ToString()); }
        }

        public static string UserFolder
        {
            get { return Path.Combine(Configuration.AppDataPath, "Templates", TemplateType.User.ToString()); }
        }

        public TemplateList()
        {
            load(FactoryFolder, TemplateType.Factory);
            load(UserFolder, TemplateType.User);
        }

        /// <summary>
        /// Adds a user template, replacing a user template of the same name.
        /// </summary>
        public void AddTemplate(string name, string description, PixelSpaceSetup[] setups)
        {
            RemoveAll(t => t.Type == TemplateType.User && t.Name == name);
            Template template = new Template { Name = name, Description = description, Type = TemplateType.User };
            for (int i = 0; i < setups.Length; i++)
                template.PixelSpaceSetups.Add(i, setups[i]);
            Add(template);
        }

        /// <summary>
        /// Writes every user template to its file; false when one could not be written.
        /// </summary>
        public bool SaveUserTemplates()
        {
            bool ok = true;
            try
            {
                Directory.CreateDirectory(UserFolder);
                foreach (Template t in this)
                {
                    if (t.Type == TemplateType.User)
                        ok &= RegularXmlSerializer.Serialize(fileFor(t.Name), typeof(Template), t, false);
                }
            }
            catch (Exception ex)
            {
                TraceQueue.Warn(this, ex, "Exception saving user templates");
                ok = false;
            }
            return ok;
        }

        /// <summary>
        /// Removes the user template of that name and its file; false when there was none or the
        /// file could not be deleted.
        /// </summary>
        public bool DeleteUserTemplate(string name)
        {
            if (RemoveAll(t => t.Type == TemplateType.User && t.Name == name) == 0)
                return false;
            try
            {
                string file = fileFor(name);
                if (File.Exists(file))
                    File.Delete(file);
                return true;
            }
            catch (Exception ex)
            {
                TraceQueue.Warn(this, ex, "Exception deleting user template " + name);
                return false;
            }
        }

        private static string fileFor(string name)
        {
            foreach (char c in Path.GetInvalidFileNameChars())
                name = name.Replace(c, '_');
            return Path.Combine(UserFolder, name + ".xml");
        }

        private void load(string folder, TemplateType type)
        {
            if (!Directory.Exists(folder))
                return;
            foreach (string file in Directory.GetFiles(folder, "*.xml"))
            {
                Template t = new Template();
                if (RegularXmlSerializer.Deserialize(file, typeof(Template), t, false))
                {
                    t.Type = type;
                    if (string.IsNullOrEmpty(t.Name))
                        t.Name = Path.GetFileNameWithoutExtension(file);
                    Add(t);
                }
            }
        }
    }
}
