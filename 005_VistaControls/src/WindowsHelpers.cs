/*
 * WinForms helpers for an application that may also run WPF windows: finding a window to own a
 * dialog, wrapping a WPF window handle as IWin32Window, and reading drag-and-drop data types and
 * the key state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Interop;

using Vista.Extensions;

using IWin32Window = System.Windows.Forms.IWin32Window;
using DragEventArgs = System.Windows.Forms.DragEventArgs;

namespace Vista.Controls
{
    public static class WindowsHelper
    {
        /// <summary>
        /// First tries the active WPF window of the current application, or else its first window.
        /// Failing that, it takes the first WinForms form that contains focus, or else the first
        /// open form. An exception returns whatever was found so far, which may be null.
        /// </summary>
        public static IWin32Window GetActiveWindowOrDefault()
        {
            List<Form> openForms = null;
            System.Windows.Application currentApp = null;

            IWin32Window active = null;
            try
            {
                currentApp = System.Windows.Application.Current;
                // WPF windows may only be read on their dispatcher's thread, so nf is marshalled
                // there through Invoke when called from another thread.
                active = currentApp == null ? null : (currentApp.Dispatcher.CheckAccess() ? nf() : currentApp.Dispatcher.Invoke<IWin32Window>(nf));

                if (active == null && ((openForms = System.Windows.Forms.Application.OpenForms.OfType<Form>().ToList()) != null && openForms.Count > 0))
                {
                    active = openForms.FirstOrDefault((i) =>
                    {
                        try
                        {
                            // Forms owned by another thread are queried through Invoke, and a
                            // failure counts as not focused.
                            return i.InvokeRequired ? (bool)i.Invoke(new Func<bool>(() => i.ContainsFocus)) : i.ContainsFocus;
                        }
                        catch { }

                        return false;
                    });

                    if (active == null) active = openForms.FirstOrDefault();
                }
            }
            catch { }

            return active;

            // Local function that uses the currentApp captured above, so it must run after that
            // assignment.
            IWin32Window nf()
            {
                var currentWindow = currentApp.Windows.OfType<Window>().FirstOrDefault((x) => x.IsActive) ?? currentApp.Windows.OfType<Window>().FirstOrDefault();
                if (currentWindow != null) return new WindowWrapper(currentWindow);

                return null;
            }
        }
    }

    class WindowWrapper : IWin32Window
    {
        public WindowWrapper(IntPtr handle)
        {
            Handle = handle;
        }

        /// <summary>
        /// The handle is read once, at construction; for a window whose native window has not been
        /// created yet, WindowInteropHelper gives IntPtr.Zero.
        /// </summary>
        public WindowWrapper(Window window) : this(new WindowInteropHelper(window).Handle)
        {
        }

        public IntPtr Handle { get; }
    }

    public static class DragDropHelper
    {
        public static bool IsTypePresent(Type type, DragEventArgs e)
        {
            return e.Data.GetDataPresent(type);
        }

        /// <summary>
        /// Checks the types in list order and returns the first one present, or null, so the list
        /// order sets the priority.
        /// </summary>
        public static Type GetFirstTypePresent(List<Type> types, DragEventArgs e)
        {
            for (int i = 0; i < types.Count; i++)
            {
                if (IsTypePresent(types[i], e)) return types[i];
            }
            return null;
        }

        /// <summary>
        /// Returns null when no data of that type is present.
        /// </summary>
        public static object GetFirstObjectOfType(Type type, DragEventArgs e)
        {
            if (IsTypePresent(type, e)) return e.Data.GetData(type);
            return null;
        }

        public static bool IsTypePresent(List<Type> types, DragEventArgs e)
        {
            return (GetFirstTypePresent(types, e) != null);
        }

        /// <summary>
        /// Maps the KeyState bits: 1 left button, 2 right button, 4 Shift, 8 Ctrl, 16 middle
        /// button, 32 Alt. For example, KeyState 9 gives LButton and Control.
        /// </summary>
        public static List<Keys> GetKeyStates(DragEventArgs e)
        {
            List<Keys> keys = new List<Keys>();

            if ((e.KeyState & 1) == 1) keys.Add(Keys.LButton);
            if ((e.KeyState & 2) == 2) keys.Add(Keys.RButton);
            if ((e.KeyState & 4) == 4) keys.Add(Keys.Shift);
            if ((e.KeyState & 8) == 8) keys.Add(Keys.Control);
            if ((e.KeyState & 16) == 16) keys.Add(Keys.MButton);
            if ((e.KeyState & 32) == 32) keys.Add(Keys.Alt);

            return keys;
        }
    }
}
