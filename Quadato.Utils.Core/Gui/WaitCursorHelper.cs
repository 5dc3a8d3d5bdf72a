using System.Windows.Forms;

namespace Quadato.Utils.Core.Gui
{
  /// <summary>
  /// Meant for a using block: sets the wait cursor on the form active at construction and restores
  /// a cursor on dispose. Does nothing when no form is active.
  /// </summary>
  public class WaitCursorHelper : Disposable
  {
    private Form _formForWaitCursor;
    private Cursor _defaultCursor = Cursors.Default;

    public WaitCursorHelper()
    {
      // get a reference to current active form
      _formForWaitCursor = Form.ActiveForm;

      // if we have an active form, then we set the cursor to WaitCursor
      if (_formForWaitCursor != null)
        _formForWaitCursor.Cursor = Cursors.WaitCursor;
    }

    /// <summary>
    /// On dispose, the given cursor is set instead of Cursors.Default. The form's earlier cursor is
    /// never remembered.
    /// </summary>
    public WaitCursorHelper(Cursor defaultCursor)
      : this()
    {
      _defaultCursor = defaultCursor;
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        // Restores the form captured at construction, even if another form is active by now.
        if (_formForWaitCursor != null) 
          _formForWaitCursor.Cursor = _defaultCursor;  
      }
      _formForWaitCursor = null;
      _defaultCursor = null;
    }
  }
}
