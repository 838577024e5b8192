using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace PBrowser
{
    /// <summary>
    /// The flags of an appended system-menu item.
    /// </summary>
    [Flags]
    public enum ItemFlags
    {
        MfUnchecked = 0x0,
        MfSeparator = 0x800
    }

    /// <summary>
    /// A window's system menu, extended through user32. A chosen item sends WM_SYSCOMMAND with its
    /// id in WParam.
    /// </summary>
    public class SystemMenu
    {
        [DllImport("user32.dll")]
        private static extern IntPtr GetSystemMenu(IntPtr hWnd, bool bRevert);

        [DllImport("user32.dll", CharSet = CharSet.Unicode)]
        private static extern bool AppendMenuW(IntPtr hMenu, ItemFlags uFlags, IntPtr uIdNewItem, string lpNewItem);

        private readonly IntPtr _menu;

        private SystemMenu(IntPtr menu)
        {
            _menu = menu;
        }

        public static SystemMenu FromForm(Form form)
        {
            return new SystemMenu(GetSystemMenu(form.Handle, false));
        }

        public void AppendSeparator()
        {
            AppendMenuW(_menu, ItemFlags.MfSeparator, IntPtr.Zero, null);
        }

        public void AppendMenu(int id, string text, ItemFlags flags)
        {
            AppendMenuW(_menu, flags, new IntPtr(id), text);
        }
    }
}
