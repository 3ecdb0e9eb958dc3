using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace CodeProject.Win32
{
    /// <summary>
    /// Wraps the Win32 API User32.dll
    /// </summary>
    public class User32
    {
        /// <summary>
        /// <para>
        /// RegisterHotKey function. This function defines a system-wide hot key.
        /// </para>
        /// </summary>
        /// <remarks>
        /// Be sure to call UnregisterHotKey when the hot key is no longer needed.
        /// A window should not use RegisterHotKey to redefine hot keys already defined by another window.
        /// </remarks>
        [DllImport("user32.dll")]
        public static extern bool RegisterHotKey(
           IntPtr hWnd, // handle to window to receive hot-key messages
           int id,      // hot-key identifier
           int fsModifiers, // key-modifier flags
           int vlc         // virtual-key code
           );

        /// <summary>
        /// unregisters the hot key 
        /// </summary>
        /// <param name="hWnd">A handle to the Window that is receiving window messages</param>
        /// <param name="id">Your id for the HotKey (should match the one when you registered the HotKey)</param>
        /// <returns>true if successful</returns>
        [DllImport("user32.dll")]
        public static extern bool UnregisterHotKey(IntPtr hWnd, int id);
    }

    /// <summary>
    /// Entries added with GlobalAddAtom are reference counted, so each add needs a matching
    /// GlobalDeleteAtom before the string leaves the table.
    /// </summary>
    public class Kernel32
    {
        /// <summary>
        /// Adds a character string to the global atom table and returns a unique value (an atom) identifying the string.
        /// </summary>
        /// <param name="Name">Null-terminated string to be added. The string can have a maximum size of 255 bytes. In addition, its first character cannot be a number sign (#).</param>
        /// <returns>If the function succeeds, the return value is the newly created atom.</returns>
        [DllImport("kernel32.dll")]
        public static extern int GlobalAddAtom(string Name);

        /// <summary>
        /// Decrements the reference count of a global string atom. If the atom's reference count reaches zero, GlobalDeleteAtom removes the string associated with the atom from the global atom table.
        /// </summary>
        /// <param name="atom">Global atom.</param>
        /// <returns>If the function succeeds, the return value is (ATOM) NULL.</returns>
        [DllImport("kernel32.dll")]
        public static extern int GlobalDeleteAtom(int atom);

        /// <summary>
        /// Each successful GlobalLock must be paired with one GlobalUnlock so the memory block is
        /// released.
        /// </summary>
        [DllImport("kernel32.dll")]
        public static extern IntPtr GlobalLock(IntPtr hMem);

        [DllImport("kernel32.dll")]
        public static extern bool GlobalUnlock(IntPtr hMem);
    }

    /// <summary>
    /// Lets subscribers see every message sent to the window before default processing.
    /// </summary>
    public class NativeWindowWithEvent : NativeWindow
    {
        /// <summary>
        /// Event handler for windows messages
        /// </summary>
        public event CodeProject.Win32.MessageEventHandler ProcessMessage;

        /// <summary>
        /// Overrides WndProc.  
        /// </summary>
        /// <param name="m">The Windows Message to process</param>
        protected override void WndProc(ref Message m)
        {
            // With no subscribers, every message goes straight to default handling.
            if (ProcessMessage != null)
            {
                // Starts false so a subscriber that ignores the message leaves default processing
                // in place.
                bool handled = false;
                ProcessMessage(this, ref m, ref handled);
                // A subscriber sets handled to true to keep the message from reaching the default
                // window procedure.
                if (!handled)
                    base.WndProc(ref m);
            }
            else
                base.WndProc(ref m);
        }
    }

    /// <summary>
    /// A window that exists only to receive messages and never shows a form.
    /// </summary>
    public class DummyWindowWithEvent : NativeWindowWithEvent, IDisposable
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public DummyWindowWithEvent()
        {
            // Default CreateParams carry no visible style, so the window stays hidden.
            CreateParams cp = new System.Windows.Forms.CreateParams();
            CreateHandle(cp);
        }

        #region IDisposable Members

        /// <summary>
        /// Releases the handle to the dummy window.
        /// </summary>

        public void Dispose()
        {
            // The guard stops a second Dispose, or one after the handle is gone, from calling
            // DestroyHandle again.
            if (Handle != IntPtr.Zero)
                DestroyHandle();
        }

        #endregion
    }
}
