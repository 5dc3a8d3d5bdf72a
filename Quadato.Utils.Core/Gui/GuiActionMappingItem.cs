/*
 * Pairs an order number with a resource caption and exposes the caption's string text and resource
 * Id. Both values are fixed at construction.
 */
using Quadato.Utils.Resources;

namespace Quadato.Utils.Core.Gui
{
	public class GuiActionMappingItem
	{
		int					_orderId			= 0;
		ResourceString		_caption			= ResourceString.Empty;
		
		public GuiActionMappingItem(int orderId, ResourceString caption)
		{
			_orderId = orderId;
			_caption = caption;
		}
	#region OrderId
		public int	OrderId
		{
			get
			{
				return _orderId;
			}
		}
	#endregion
	#region Caption
		public string	Caption
		{
			get
			{
				return (string)_caption;
			}
		}
	#endregion
	#region Id
		public string	Id
		{
			get
			{
				return _caption.Id;
			}
		}
	#endregion
	}
}
