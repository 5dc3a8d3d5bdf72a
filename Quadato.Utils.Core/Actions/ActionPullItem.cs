/*
 * Holds the settable state of one pull item of an action: a parameter name and value, a label,
 * tooltip, picture, enabled, checked and owner-drawn flags, and a style. Every property simply
 * reads or writes its backing field, except Style, whose setter rejects values outside three
 * styles; the two drawing hooks are empty virtual methods for derived classes to override.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Quadato.Api.Core;
using Quadato.Api.Core.Actions;

namespace Quadato.Utils.Core.Actions
{
  public class ActionPullItem : IActionPullItem
  {
    #region IActionPullItem Members
    public string ParamName
    {
      get { return _paramName; }
      set { _paramName = value; }
    }

    public object ParamValue
    {
      get { return _paramValue; }
      set { _paramValue = value; }
    }

    public string Label
    {
      get { return _label; }
      set { _label = value; }
    }

    public string Tooltip
    {
      get { return _tooltip; }
      set { _tooltip = value; }
    }

    public Image Picture
    {
      get { return _picture; }
      set { _picture = value; }
    }

    public bool IsEnabled
    {
      get { return _isEnabled; }
      set { _isEnabled = value; }
    }

    public bool IsChecked
    {
      get { return _isChecked; }
      set { _isChecked = value; }
    }

    public bool IsOwnerDrawn
    {
      get { return _isOwnerDrawn; }
      set { _isOwnerDrawn = value; }
    }

    public ActionStyle Style
    {
      get { return _style; }
      set
      {
        // Only Default, Check and Radio pass; any other style throws ArgumentException before the
        // field is written, so the previous style stays.
        switch (value)
        {
          case ActionStyle.Default:
          case ActionStyle.Check:
          case ActionStyle.Radio:
          break;

          default:
            throw new ArgumentException("ActionPullItem.Style can be set only to Default, Check or Radio");
        }

        _style = value;
      }
    }

    public virtual void MeasureItem(DrawItemEventArgs e)
    {
    }

    public virtual void DrawItem(MeasureItemEventArgs e)
    {
    }
    #endregion

    private string       _paramName = string.Empty;
    private object       _paramValue;
    private string       _label     = string.Empty;
    private string       _tooltip   = string.Empty;
    private Image        _picture;
    /// <summary>
    /// Starts false, so a new item is disabled until IsEnabled is set.
    /// </summary>
    private bool         _isEnabled;
    private bool         _isChecked;
    private ActionStyle  _style     = ActionStyle.Default;
    private bool         _isOwnerDrawn;
  }
}
