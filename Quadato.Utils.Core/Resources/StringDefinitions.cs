/*
 * Declares the texts of the action selection dialog as static ResourceString fields, each pairing
 * a dotted key with English text.
 */
using Quadato.Utils.Resources;

namespace Quadato.Utils.Core.Resources
{
/// <summary>
/// Internal, so these fields are reachable only from within this assembly. All five keys share one
/// prefix ending in action_selectio_view, and their last segment names the dialog element: caption,
/// main caption, description or one of the two buttons.
/// </summary>
internal static class StringDefinitions
{
	#region resources


    /// <summary>Dialog caption.</summary>
    public static readonly ResourceString ACTION_SELECTION_VIEW_DIALOG_CAPTION = new ResourceString
		("quadato.utils.core.resources.action_selectio_view.dialog_caption", "Action selection");
    /// <summary>Action Selection Main caption.</summary>
    public static readonly ResourceString ACTION_SELECTION_VIEW_MAIN_CAPTION = new ResourceString
		("quadato.utils.core.resources.action_selectio_view.main_caption", "Please select an action that should be executed");
    /// <summary>Action Selection Description .</summary>
    public static readonly ResourceString ACTION_SELECTION_VIEW_DESCRIPTION = new ResourceString
		("quadato.utils.core.resources.action_selectio_view.description", "There are multiple actions available for your request. Please select the one that best suits your needs.");
    /// <summary>Action Selection Button OK.</summary>
    public static readonly ResourceString ACTION_SELECTION_VIEW_BTN_OK = new ResourceString
		("quadato.utils.core.resources.action_selectio_view.btn_ok", "OK");
    /// <summary>Action Selection Button Cancel.</summary>
    public static readonly ResourceString ACTION_SELECTION_VIEW_BTN_CANCEL = new ResourceString
		("quadato.utils.core.resources.action_selectio_view.btn_cancel", "Cancel");




	#endregion resources
}
}
