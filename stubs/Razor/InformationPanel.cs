// Stand-in for the Razor information panel: a title over a description with an optional image,
// drawn by plain WinForms labels and a picture box.
using System.Drawing;
using System.Windows.Forms;

namespace Razor
{
  public class InformationPanel : Panel
  {
    private readonly Label _title = new Label { Dock = DockStyle.Top, Height = 24 };
    private readonly Label _description = new Label { Dock = DockStyle.Fill };
    private readonly PictureBox _picture = new PictureBox { Dock = DockStyle.Right, SizeMode = PictureBoxSizeMode.CenterImage };

    public InformationPanel()
    {
      _title.Font = new Font(Font, FontStyle.Bold);
      Controls.Add(_description);
      Controls.Add(_picture);
      Controls.Add(_title);
    }

    public string Title
    {
      get { return _title.Text; }
      set { _title.Text = value; }
    }

    public string Description
    {
      get { return _description.Text; }
      set { _description.Text = value; }
    }

    public Image Image
    {
      get { return _picture.Image; }
      set { _picture.Image = value; }
    }
  }
}
