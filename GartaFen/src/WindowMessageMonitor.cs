/*
 * Hooks a WPF window's Win32 message procedure and records, as a CaptureResult, the first
 * session-end request (Aborted) or system close command (Cancelled); once the state leaves None,
 * later messages are ignored until SetHookState sets it back.
 */
using System;
using System.Windows;
using System.Windows.Interop;

public sealed class WindowMessageMonitor
{
    private CaptureResult _hookState;

    public WindowMessageMonitor(Window window)
    {
        ((HwndSource)PresentationSource.FromDependencyObject(window)).AddHook(new HwndSourceHook(WndProc));
        SetHookState(CaptureResult.None);
    }

    public CaptureResult GetHookState()
    {
        return _hookState;
    }

    public void SetHookState(CaptureResult state)
    {
        _hookState = state;
    }

    private nint WndProc(nint hwnd, int msg, nint wParam, nint lParam, ref bool handled)
    {
        if (GetHookState() == CaptureResult.None)
        {
            switch (msg)
            {
                case 0x0016: // WM_QUERYENDSESSION
                    SetHookState(CaptureResult.Aborted);
                    break;
                case 0x0112: // WM_SYSCOMMAND
                    // The low four bits of the system command are used internally by Windows, so
                    // they are masked off before comparing.
                    if ((GET_SC_WPARAM((int)wParam) & 0xfff0) == 0xf060) // SC_CLOSE
                    {
                        SetHookState(CaptureResult.Cancelled);
                    }

                    break;
            }
        }
        return IntPtr.Zero;
    }

    private static int GET_SC_WPARAM(int value)
    {
        return value & 0xffff;
    }
}
