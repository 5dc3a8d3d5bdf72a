// Stand-in for the platform's Windows wrappers: the plain declarations of the user32 and gdi32
// calls used; Windows itself has no stand-in.
using System;
using System.Runtime.InteropServices;

namespace Quadato.Api.Core.Win32
{
  public static class User32
  {
    [DllImport("user32.dll")]
    public static extern IntPtr GetDC(IntPtr hWnd);

    [DllImport("user32.dll")]
    public static extern int ReleaseDC(IntPtr hWnd, IntPtr hDC);
  }

  public static class Gdi32
  {
    [DllImport("gdi32.dll")]
    public static extern int GetDeviceCaps(IntPtr hdc, int nIndex);
  }
}
