/*
 * Defines a Telerik theme that adds itself to the theme repository when constructed and loads its
 * styling from a .tssp resource embedded in this assembly.
 */
using System.Reflection;
using Telerik.WinControls;

namespace Vista.Controls.Themes
{
    public class CustomDarkTheme : RadThemeComponentBase
    {
        private static bool loaded;

        public CustomDarkTheme()
        {
            ThemeRepository.RegisterTheme(this);
        }

        public override void Load()
        {
            // The static flag means the resource loads at most once per process, but in design
            // mode it is loaded again on every call.
            if (!loaded || this.IsDesignMode)
            {
                loaded = true;
                Assembly currentAssembly = typeof(CustomDarkTheme).Assembly;
                this.LoadResource(currentAssembly, "Vista.Controls.Themes.CustomDarkTheme.tssp");
            }
        }

        public override string ThemeName
        {
            get { return "CustomDarkTheme"; }
        }
    }
}
