using Quadato.Wrapper.Win32;

namespace Quadato.Utils.Core.Gui
{
  public static class CursorFactory
  {
    /// <summary>
    /// Creates a cursor from a given bitmap.
    /// </summary>
    /// <param name="bmp">bitmap (at least 32x32)</param>
    /// <param name="xHotSpot">x position of hot spot</param>
    /// <param name="yHotSpot">y position of hot spot</param>
    /// <returns>created Cursor instance</returns>
    public static System.Windows.Forms.Cursor CreateCursor(
      System.Drawing.Bitmap bmp, int xHotSpot, int yHotSpot)
    {
      System.IntPtr intPtr = bmp.GetHicon();
      IconInfo icon = new IconInfo();
      // Fills the icon bitmaps from the icon made from bmp. The hotspot values are then
      // overwritten.
      User32.GetIconInfo(intPtr, ref icon);
      // The icon made from bmp is not needed once its bitmaps are filled in.
      User32.DestroyIcon(intPtr);
      icon.xHotspot = xHotSpot;
      icon.yHotspot = yHotSpot;
      // With fIcon false, CreateIconIndirect builds a cursor instead of an icon, and only cursors
      // use the hotspot set above.
      icon.fIcon = false;
      intPtr = User32.CreateIconIndirect(ref icon);
      // CreateIconIndirect copies the bitmaps, so the ones GetIconInfo made are freed.
      Gdi32.DeleteObject(icon.hbmMask);
      Gdi32.DeleteObject(icon.hbmColor);
      return new System.Windows.Forms.Cursor(intPtr);
    }
  }
}
