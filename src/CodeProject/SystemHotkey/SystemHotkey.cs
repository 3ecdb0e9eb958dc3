/*
 * Turns a Windows Forms Shortcut into one Win32 hot key. The Shortcut setter, Register and
 * Unregister share hotkeyId, where zero means nothing is registered. A new value always goes
 * through Unregister first, then through Register unless it is None. window_ProcessMessage is
 * hooked up in the constructor and matches each WM_HOTKEY's WParam against hotkeyId. Dispose
 * unregisters before it disposes the window, because both Win32 calls use the window's handle.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using CodeProject.Win32;

namespace CodeProject.SystemHotkey
{
    /// <summary>
    /// Registers one system-wide hot key on a hidden window and raises Pressed each time it is hit.
    /// </summary>
    public class SystemHotkey : Component
    {
        private const int WM_HOTKEY = 0x0312;

        private DummyWindowWithEvent window = new DummyWindowWithEvent();
        private Shortcut shortcut = Shortcut.None;
        private int hotkeyId;

        public event EventHandler Pressed;

        public SystemHotkey(IContainer container)
        {
            // Adding itself to the container means the container's Dispose also disposes this
            // component, which releases the hot key.
            container.Add(this);
            window.ProcessMessage += window_ProcessMessage;
        }

        /// <summary>
        /// Setting a shortcut drops the earlier registration and registers the new one.
        /// </summary>
        public Shortcut Shortcut
        {
            get { return shortcut; }
            set
            {
                Unregister();
                shortcut = value;
                if (shortcut != Shortcut.None)
                {
                    Register();
                }
            }
        }

        private void Register()
        {
            // The cast relies on Shortcut values being Keys combinations: modifier bits plus a key
            // code. For example, CtrlShiftF1 gives Control and Shift plus F1.
            Keys keys = (Keys)shortcut;
            int modifiers = 0;
            if ((keys & Keys.Alt) == Keys.Alt)
                modifiers |= (int)Modifiers.MOD_ALT;
            if ((keys & Keys.Control) == Keys.Control)
                modifiers |= (int)Modifiers.MOD_CONTROL;
            if ((keys & Keys.Shift) == Keys.Shift)
                modifiers |= (int)Modifiers.MOD_SHIFT;

            // The global atom's number becomes the hot-key id. The atom name joins the type's full
            // name and this window's handle, so two instances ask for different names.
            hotkeyId = Kernel32.GlobalAddAtom(string.Format("{0}{1}", GetType().FullName, window.Handle));
            User32.RegisterHotKey(window.Handle, hotkeyId, modifiers, (int)(keys & Keys.KeyCode));
        }

        private void Unregister()
        {
            // A zero id means nothing is registered yet, or the last Shortcut was None, so there
            // is nothing to release.
            if (hotkeyId != 0)
            {
                User32.UnregisterHotKey(window.Handle, hotkeyId);
                Kernel32.GlobalDeleteAtom(hotkeyId);
                // Resetting the id to zero keeps a second Unregister from freeing the same atom
                // twice.
                hotkeyId = 0;
            }
        }

        private void window_ProcessMessage(object Sender, ref Message msg, ref bool Handled)
        {
            // The message counts as handled only when Pressed has a subscriber. With no handler,
            // the message goes on unhandled.
            if (msg.Msg == WM_HOTKEY && (int)msg.WParam == hotkeyId && Pressed != null)
            {
                Handled = true;
                Pressed(this, EventArgs.Empty);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Unregister runs before window.Dispose because it still needs the window's
                // handle.
                Unregister();
                window.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
