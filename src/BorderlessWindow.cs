using UnityEngine;
using System.Runtime.InteropServices; // required for DllImport

/// <summary>
/// Stretches the player window over the whole screen once, at startup.
/// </summary>
public class BorderlessWindow : MonoBehaviour
{
    private const uint SWP_SHOWWINDOW = 0x0040;
    private const int GWL_STYLE = -16;
    private const int WS_BORDER = 1;

    public Rect screenPosition;

    [DllImport("user32.dll", EntryPoint = "SetWindowLong")]
    private static extern System.IntPtr SetWindowLong(System.IntPtr hwnd, int _nIndex, int dwNewLong);

    [DllImport("user32.dll", EntryPoint = "SetWindowPos")]
    private static extern bool SetWindowPos(System.IntPtr hWnd, int hWndInsertAfter, int X, int Y, int cx, int cy,
        uint uFlags);

    [DllImport("user32.dll", EntryPoint = "FindWindow")]
    static extern System.IntPtr FindWindow(string className, string windowName);

    void Awake()
    {
        // In the editor the foreground window is the editor itself, so it is left alone.
        if (Application.isEditor)
        {
            return;
        }

        // Places the player's own window (titled with the product name) at the top-left corner,
        // sized to the full desktop resolution.
        SetWindowPos(FindWindow(null, Application.productName), 0, 0, 0, Screen.currentResolution.width,
            Screen.currentResolution.height, SWP_SHOWWINDOW);
    }
}
