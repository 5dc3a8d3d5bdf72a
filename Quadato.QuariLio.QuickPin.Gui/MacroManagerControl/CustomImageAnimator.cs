using System;
using System.Drawing;

namespace Quadato.QuariLio.QuickPin.Gui.MacroManagerControl {
  /// <summary>
  /// Animates one image through <see cref="ImageAnimator"/> and tells whether it is animating.
  /// </summary>
  public class CustomImageAnimator {
    private Image _image;

    private EventHandler _onFrameChangedHandler;

    /// <summary>
    /// Gets a value indicating whether an image is being animated.
    /// </summary>
    public bool GoAnimate { get; private set; }

    /// <summary>
    /// Starts animating the image; the handler is called on each frame change.
    /// </summary>
    public void Animate(Image image, EventHandler onFrameChangedHandler) {
      _image = image;
      _onFrameChangedHandler = onFrameChangedHandler;
      GoAnimate = true;
      ImageAnimator.Animate(image, onFrameChangedHandler);
    }

    /// <summary>
    /// Stops the animation started by <see cref="Animate"/>, if any.
    /// </summary>
    public void StopAnimate() {
      if (!GoAnimate) {
        return;
      }
      ImageAnimator.StopAnimate(_image, _onFrameChangedHandler);
      GoAnimate = false;
    }

    /// <summary>
    /// Moves the image to its current frame, so that it draws that frame.
    /// </summary>
    public void UpdateFrames(Image image) {
      ImageAnimator.UpdateFrames(image);
    }
  }
}
