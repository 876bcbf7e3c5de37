using System;

namespace Vista.Controls.ParallelConfiguration.Templates
{
    /// <summary>
    /// Template Type
    /// </summary>
    public enum TemplateType
    {
        /// <summary>
        /// The template'c FactoryTemplate.xml exists with this name, under the Factory folder
        /// </summary>
        Factory,

        /// <summary>
        /// The template's filename is UserTemplate.xml with this name, under the User folder
        /// </summary>
        User
    };
}
