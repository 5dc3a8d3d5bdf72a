// Stand-in for the platform's GUI side: its main window, the selection interfaces, the context
// manager handed to snap-ins, and one image list per image size whose images are found by id.
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Quadato.Api.Core.Gui
{
  public interface ISelection : IEnumerable
  {
    bool IsEmpty { get; }
    object[] Objects { get; }
    bool Contains(object o);
    void AddSelectionListener(ISelectionListener listener);
    void RemoveSelectionListener(ISelectionListener listener);
  }

  public interface ISelectionListener
  {
    void OnSelectionChangedEvent(ISelection selection);
  }

  /// <summary>The platform's register of context handlers (snap-ins are handed it).</summary>
  public interface IContextManager
  {
  }

  public interface IIdentifiedImageList
  {
    ImageList Images { get; }
    void Add(Image image, Identifier id);
    /// <summary>The index of the id's image in Images, -1 for an id without one.</summary>
    int GetIndex(Identifier id);
  }
}

namespace Quadato.Api.Core.Host
{
  using Quadato.Api.Core.Gui;

  public class IdentifiedImageList : IIdentifiedImageList
  {
    private readonly List<Identifier> _ids = new List<Identifier>();

    public IdentifiedImageList(Size imageSize)
    {
      Images = new ImageList { ImageSize = imageSize };
    }

    public ImageList Images { get; }

    public void Add(Image image, Identifier id)
    {
      Images.Images.Add(image);
      _ids.Add(id);
    }

    public int GetIndex(Identifier id)
    {
      return _ids.LastIndexOf(id);
    }
  }

  /// <summary>The platform's main window, once the host has one.</summary>
  public class GuiManager
  {
    public Form MainApplicationWindow { get; set; }

    public bool IsGuiInitialized
    {
      get { return MainApplicationWindow != null; }
    }
  }
}
