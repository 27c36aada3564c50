using System.Runtime.InteropServices;

/// <summary>
/// Sends a key press to the focused control, as the on-screen keypad of the capture window does.
/// </summary>
internal static class KeyboardSimulator
{
    private const uint KeyUp = 0x0002;

    [DllImport("user32.dll")]
    private static extern void keybd_event(byte virtualKey, byte scanCode, uint flags, System.UIntPtr extraInfo);

    public static void PressKey(byte virtualKey)
    {
        keybd_event(virtualKey, 0, 0, System.UIntPtr.Zero);
        keybd_event(virtualKey, 0, KeyUp, System.UIntPtr.Zero);
    }
}
