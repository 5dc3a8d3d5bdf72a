/*
 * A separator action, either a bare one with the shared separator id, or one placed at a menu path
 * and order whose id combines that shared id with the path.
 */
using System.Windows.Forms;
using Quadato.Api.Core.Actions;

namespace Quadato.Utils.Core.Actions
{
  public sealed class SeparatorAction : Action
  {
    public SeparatorAction()
    {
      Id = _separatorId;
    }

    public SeparatorAction(string menuPath, int orderId)
    {
      Id           = new Api.Core.Identifier(_separatorId + menuPath);
      MenubarPath  = menuPath;
      OrderId      = orderId;
      IsHandled    = true;
      Label        = "-";
    }

    private static Api.Core.Identifier _separatorId = new Api.Core.Identifier("quadato.core.framework.action.separator");
  }
}
