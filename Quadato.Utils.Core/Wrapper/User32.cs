using System;
using System.Runtime.InteropServices;

namespace Quadato.Wrapper.Win32
{
  /// <summary>
  /// The icon description GetIconInfo fills and CreateIconIndirect reads.
  /// </summary>
  [StructLayout(LayoutKind.Sequential)]
  public struct IconInfo
  {
    public bool fIcon;
    public int xHotspot;
    public int yHotspot;
    public IntPtr hbmMask;
    public IntPtr hbmColor;
  }

  /// <summary>
  /// The user32 calls used to build cursors from bitmaps.
  /// </summary>
  public static class User32
  {
    [DllImport("user32.dll")]
    public static extern bool GetIconInfo(IntPtr hIcon, ref IconInfo pIconInfo);

    [DllImport("user32.dll")]
    public static extern IntPtr CreateIconIndirect(ref IconInfo icon);

    [DllImport("user32.dll")]
    public static extern bool DestroyIcon(IntPtr hIcon);
  }

  /// <summary>
  /// The gdi32 call that frees the bitmaps GetIconInfo hands out.
  /// </summary>
  public static class Gdi32
  {
    [DllImport("gdi32.dll")]
    public static extern bool DeleteObject(IntPtr hObject);
  }
}
