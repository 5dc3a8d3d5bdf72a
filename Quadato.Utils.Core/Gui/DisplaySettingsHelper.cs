/*
 * Reads the vertical logical pixels per inch of the screen device context.
 */
using System;
using Quadato.Api.Core.Win32;

namespace Quadato.Utils.Core.Gui
{
  public static class DisplaySettingsHelper
  {  
    private const int LOGPIXELSY_INDEX = 90;

    public static int GetFontSizeDpi()
    {
      IntPtr hdc = User32.GetDC(IntPtr.Zero);
      int LOGPIXELSY = Gdi32.GetDeviceCaps(hdc, LOGPIXELSY_INDEX);
      // The device context from GetDC is released before the value is returned.
      User32.ReleaseDC(IntPtr.Zero, hdc);
      return LOGPIXELSY;
    }
  }
}
