/*
 * Declares a window-message callback whose message and handled flag are passed by reference, plus
 * modifier-key bit flags that can be OR-combined.
 */
using System.Windows.Forms;

namespace CodeProject.Win32 {
	public delegate void MessageEventHandler(object Sender, ref Message msg, ref bool Handled);

	public enum Modifiers {
		MOD_ALT = 0x1,
        MOD_CONTROL = 0x2,
        MOD_SHIFT = 0x4,
        MOD_WIN = 0x8
	}
}
