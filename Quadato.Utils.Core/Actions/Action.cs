using System;
using System.Collections;
using Quadato.Api.Core;
using Quadato.Api.Core.Actions;
using System.Windows.Forms;

namespace Quadato.Utils.Core.Actions
{
	/// <summary>
	/// Summary description for Action.
	/// </summary>
	public class Action : IWritableAction
	{

		#region Members



		/// <summary>
		/// GUID.
		/// </summary>
		private Identifier _id;



		/// <summary>
		///  Group ID.
		/// </summary>
		private Identifier _groupId = Identifier.Empty;



		/// <summary>
		/// Marks this action as default.
		/// </summary>
		private bool _isDefault;



		/// <summary>
		/// Category this action is assigned to.
		/// </summary>
		private string _category = string.Empty;


		/// <summary>
		/// Used to check a toggle action.
		/// </summary>
		private bool _isChecked;


		/// <summary>
		/// Label to display as nameable text.
		/// </summary>
		private string _label = string.Empty;



		// location preferences


		/// <summary>
		/// Path into the menubar.
		/// </summary>
		private string _menubarPath = string.Empty;



		/// <summary>
		/// Path into the popup menu.
		/// </summary>
		private string _popupPath = string.Empty;



		/// <summary>
		/// Path into the toolbar.
		/// </summary>
		private string _toolbarPath = string.Empty;



		/// <summary>
		/// Order Id
		/// </summary>
		private int _orderId;



		// miscellaneous info


		/// <summary>
		/// Tooltip text for toolbar.
		/// </summary>
		private string _tooltip = string.Empty;



		/// <summary>
		/// HTML help context id.
		/// </summary>
		private string _helpContextId = string.Empty;



		/// <summary>
		/// UI Shortcut key combination.
		/// </summary>
		private Shortcut _shortcut = Shortcut.None;



		// permission attributes


		/// <summary>
		/// Group on which's basis this action is enabled/disabled.
		/// </summary>
		private Identifier _enablesForClass;



		private Identifier _enablesForContext;


		/// <summary>
		/// Describes whether an action can be customized.
		/// If true, certain parameters (Label, Shortcut, ShortDescription, 
		/// LongDescription, HelpContextID) might be customizable by a CAD expert.
		/// </summary>
		private bool _canCustomize = true;


		/// <summary>
		/// Describes if this action is enabled or disabled after opening a project or design.
		/// This does not consider permissions. To disable action execution and deny
		/// access use DisablesFor.
		/// </summary>
		private bool _isEnabled = true;



		/// <summary>
		/// Set to true, if this action is handled by the showing control or feature.
		/// </summary>
		private bool _isHandled = true;


		/// <summary>
		/// Visibility flag of the action.
		/// </summary>
		private bool _isVisible = true;



		/// <summary>
		/// controls the use of this action target by the
		/// recent usage list of the application controller.
		/// </summary>
		private bool _regardRecentUsage = true;


		/// <summary>
		/// action delegate, it will be called, when user triggered the action
		/// </summary>
		private IActionDelegate _actionDelegate;



		// preferences


		/// <summary>
		/// Maximum number of predefined permission classes.
		/// </summary>
		private int _disablesForCount = int.MaxValue;



		/// <summary>
		/// Maximum number of context the action is enabled for.
		/// </summary>
		private int _enablesForCount = -1;



		/// <summary>
		/// Attached listeners.
		/// </summary>
		private ArrayList _listeners;


		/// <summary>
		/// Style of the action.
		/// </summary>
		private ActionStyle _style = ActionStyle.Normal;


		/// <summary>
		/// List of pull items.
		/// </summary>
		private ArrayList _pullItems;



		#endregion // Members


		#region Properties


		/// <summary>
		/// GUID.
		/// </summary>
		public Identifier Id
		{
			get
			{
				return _id;
			}
			set
			{
				_id = value;
			}
		}



		/// <summary>
		/// Assigns the action to a group.
		/// Group ID defines that multiple interface actions are grouped and Quadato.EplApp.Performs only the group action itself.
		/// Set alternative ID to Identifier.Empty to reset the action to its basic state.
		/// </summary>
		public Identifier GroupId
		{
			set
			{
				// Changing the group does not notify listeners.
				if (_groupId == value)
					return;

				// Null is stored as Identifier.Empty, so the getter never returns null. Assigning
				// Identifier.Empty resets the grouping.
				if (value == null)
					_groupId = Identifier.Empty;
				else
					_groupId = value;
			}
			get
			{
				return _groupId;
			}
		}



		/// <summary>
		/// Maximum number of predefined permission classes.
		/// </summary>
		public int DisablesForCount
		{
			set
			{
				_disablesForCount = value;
			}
			get
			{
				return _disablesForCount;
			}
		}



		/// <summary>
		/// Category this action is assigned to.
		/// </summary>
		public string Category
		{
			set
			{
				_category = value;
			}
			get
			{
				return _category;
			}
		}



		/// <summary>
		/// Unique ActionEditor ID.
		/// </summary>
		public Identifier Editor
		{
			get
			{
				// Always null for this class.
				return null;
			}
		}



		/// <summary>
		/// Label to display as nameable text.
		/// </summary>
		public string Label
		{
			set
			{
				// Listeners are notified only when the text actually changes. Assigning the same
				// string, or null twice, fires nothing. The same rule holds for Tooltip, Shortcut,
				// Style and the flag setters, except IsChecked.
				if (_label != value)
				{
					_label = value;
					FirePropertyChanged();
				}
			}
			get
			{
				return _label;
			}
		}



		/// <summary>
		/// Path into the menubar.
		/// </summary>
		public string MenubarPath
		{
			set
			{
				// Placement paths, category, help id, order id, permission settings and the
				// delegate are stored without notifying listeners. A change to them after the
				// action is shown does not reach the UI through this class.
				_menubarPath = value;
			}
			get
			{
				return _menubarPath;
			}
		}



		/// <summary>
		/// Path into the popup menu.
		/// </summary>
		public string PopupPath
		{
			set
			{
				_popupPath = value;
			}
			get
			{
				return _popupPath;
			}
		}



		/// <summary>
		/// Path into the toolbar.
		/// </summary>
		public string ToolbarPath
		{
			set
			{
				_toolbarPath = value;
			}
			get
			{
				return _toolbarPath;
			}
		}



		/// <summary>
		/// Tooltip text for toolbar.
		/// </summary>
		public string Tooltip
		{
			set
			{
				if (_tooltip != value)
				{
					_tooltip = value;
					FirePropertyChanged();
				}
			}
			get
			{
				return _tooltip;
			}
		}



		/// <summary>
		/// Identifier as given in the HTML project.
		/// </summary>
		public string HelpContextId
		{
			set
			{
				_helpContextId = value;
			}
			get
			{
				return _helpContextId;
			}
		}



		/// <summary>
		/// Accelerator key combination.
		/// </summary>
		public Shortcut Shortcut
		{
			set
			{
				if (_shortcut != value)
				{
					_shortcut = value;
					FirePropertyChanged();
				}
			}
			get
			{
				return _shortcut;
			}
		}



		/// <summary>
		/// Maximum number of group identifiers.
		/// </summary>
		public int EnablesForCount
		{
			set
			{
				_enablesForCount =
				value;
			}
			get
			{
				return
				_enablesForCount;
			}
		}



		/// <summary>
		/// Specifies the group on whose basis the given action is enabled or disabled.
		/// </summary>
		public Identifier EnablesForClass
		{
			set {
				_enablesForClass = value;


			}
			get {
				return _enablesForClass;


			}
		}



		/// <summary>
		/// Only valid for CanEnableFor.EclassContext as IdActionEnablesForClass.
		/// </summary>
		public Identifier EnablesForContext
		{
			set
			{
				_enablesForContext = value;
			}
			get
			{
				return _enablesForContext;
			}
		}



		/// <summary>
		/// Specifies the service this action accesses.
		/// The service shall be instantiated and bounded to the action by boundservice.
		/// </summary>
		public virtual System.Type AccessibleThroughService
		{
			// Null in this class; a derived action overrides this to name the service it uses.
			get
			{
				return null;
			}
		}

		/// <summary>
		/// Fired when the application gets bounded to the service.
		/// </summary>
		/// <param name="service">Service instance</param>
		/// <returns>Success</returns>
		public virtual bool OnServiceStarted(object service)
		{
			// The base implementation does nothing and reports false; derived actions override it.
			return false;
		}



		/// <summary>
		/// Fired when the application gets unbounded from the service.
		/// </summary>
		/// <param name="service">Service instance</param>
		/// <returns>Success</returns>
		public virtual bool OnServiceStopped(object service)
		{
			// The base implementation does nothing and reports false; derived actions override it.
			return false;
		}



		/// <summary>
		/// Fired when the layout is reloaded.
		/// </summary>
		public virtual void OnLayoutReloaded()
		{}



		/// <summary>
		/// UiStyle of the action.
		/// </summary>
		public virtual ActionStyle Style
		{
			get
			{
				return _style;
			}
			set
			{
				// Style is virtual. An override that skips this setter also skips the
				// notification.
				if (_style != value)
				{
					_style = value;
					FirePropertyChanged();
				}
			}
		}



		/// <summary>
		/// call this member, if you want to call a specified action delegate
		/// </summary>
		public IActionDelegate ActionDelegate
		{
			get
			{
				return _actionDelegate;
			}
			set
			{
				// Replacing the delegate does not notify listeners.
				_actionDelegate = value;
			}
		}



		/// <summary>
		/// Gets or sets a value indicating whether this <see cref="Action"/> can be customized.
		/// </summary>
		/// <value>
		/// 	<c>true</c> if can be customized; otherwise, <c>false</c>.
		/// </value>
		public virtual bool CanCustomize
		{
			get
			{
				return _canCustomize;
			}
			set
			{
				if (_canCustomize != value)
				{
					_canCustomize = value;
					FirePropertyChanged();
				}
			}
		}



		/// <summary>
		/// Enabled-flag of the action.
		/// </summary>
		public virtual bool IsEnabled
		{
			set
			{
				if (_isEnabled != value)
				{
					_isEnabled = value;
					FirePropertyChanged();
				}
			}
			get
			{
				return _isEnabled;
			}
		}



		/// <summary>
		/// Handled-flag of the action
		/// </summary>
		public virtual bool IsHandled
		{
			set
			{
				if (_isHandled != value)
				{
					_isHandled = value;
					FirePropertyChanged();
				}
			}
			get
			{
				return _isHandled;
			}
		}
		


		/// <summary>
		/// Visibility flag of the action.
		/// </summary>
		public virtual bool IsVisible
		{
			set
			{
				if (_isVisible != value)
				{
					_isVisible = value;
					FirePropertyChanged();
				}
			}
			get
			{
				return _isVisible;
			}
		}



		/// <summary>
		/// Gets or sets a value indicating whether to regard recent usage.
		/// </summary>
		/// <value>
		/// 	<c>true</c> if to regard recent usage; otherwise, <c>false</c>.
		/// </value>
		public bool RegardRecentUsage
		{
			set
			{
				if (value != _regardRecentUsage)
				{
					_regardRecentUsage = value;
					FirePropertyChanged();
				}
			}
			get
			{
				return _regardRecentUsage;
			}
		}



		/// <summary>
		/// Gets or sets a value indicating whether this instance is default.
		/// </summary>
		/// <value>
		/// 	<c>true</c> if it is the default; otherwise, <c>false</c>.
		/// </value>
		public bool IsDefault
		{
			set
			{
				if (_isDefault != value)
				{
					_isDefault = value;
					FirePropertyChanged();	
				}

			}
			get
			{
				return _isDefault;
			}
		}


		/// <summary>
		/// Gets the pull items.
		/// </summary>
		public IEnumerator PullItems
		{
			get
			{
				// Callers must handle null. Null comes back when no item was ever added or after
				// ClearPullItems. Removing the last item one by one leaves an empty list instead,
				// so an empty enumerator is returned.
				if (_pullItems == null)
					return null;

				return _pullItems.GetEnumerator();
			}
		}



		/// <summary>
		/// Gets the pull item at the specified index.
		/// </summary>
		/// <param name="index">The index.</param>
		public IActionPullItem GetPullItem(int index)
		{
			// Any index returns null while there are no items. Otherwise an index outside
			// 0..Count-1 throws ArgumentOutOfRangeException from ArrayList.
			if (_pullItems == null)
				return null;

			return _pullItems[index] as IActionPullItem;
		}



		/// <summary>
		/// Gets the pull item count.
		/// </summary>
		public int GetPullItemCount()
		{
			if (_pullItems == null)
				return 0;

			return _pullItems.Count;
		}



		/// <summary>
		/// Add listener.
		/// </summary>
		/// <param name="listener">listener.</param>
		public void AddListener(IActionListener listener)
		{
			if (listener == null)
			{
				throw new ArgumentNullException("listener");
			}

			if (_listeners == null)
			{
				// lazy init for 1 entry only
				_listeners = new ArrayList(1);
			}
			// A listener registered twice stays in the list once, so it is notified once per
			// change.
			if (_listeners.Contains(listener))
			{
				return;
			}
			_listeners.Add(listener);
		}



		/// <summary>
		/// Remove listener.
		/// </summary>
		/// <param name="listener">listener.</param>
		public void RemoveListener(IActionListener listener)
		{
			if (listener == null)
			{
				throw new ArgumentNullException("listener");
			}
			if (_listeners == null)
			{
				return;
			}
			if (_listeners.Contains(listener))
			{
				_listeners.Remove(listener);
			}
			// The list is dropped once it is empty and is recreated by the next AddListener.
			// RemoveListener for a listener that is not registered changes nothing.
			if (_listeners.Count == 0)
			{
				// do not hold reference, if not needed,
				// will be lazy init when necessary
				_listeners = null;
			}
		}


		/// <summary>
		/// Order Id.
		/// </summary>
		public int OrderId
		{
			set
			{
				_orderId = value;
			}
			get
			{
				return _orderId;
			}
		}
			
	
	
		#endregion // Properties

	

		#region Methods
		

		/// <summary>
		/// Gets or sets a value indicating whether this instance is checked.
		/// This method is only usable with an Action style of Toggle.
		/// </summary>
		/// <value><c>true</c> if this instance is checked; otherwise, <c>false</c>.</value>
		public virtual bool IsChecked
		{
			get
			{
				return _isChecked;
			}
			set
			{
				// This setter notifies on every assignment, even when the value is unchanged,
				// unlike the other notifying setters.
				_isChecked = value;
				FirePropertyChanged();
			}
		}



		/// <summary>
		/// Fires the property changed.
		/// </summary>
		protected void FirePropertyChanged()
		{
			// Listeners are only notified once one has been added. With no listener registered the
			// list is null, and property changes cost nothing beyond the field write.
			if (_listeners == null)
			{
				return;
			}
			ArrayList notifyListeners = null;
			// The listeners are copied before being called. A listener may then call AddListener
			// or RemoveListener from inside PropertyChangedEvent without breaking the enumeration.
			// A listener removed during the loop still receives this round's notification.
			lock (_listeners)
			{
				notifyListeners = new ArrayList(_listeners);
			}
			// Listeners are called in the order they were added. An exception from one listener
			// stops the rest from being notified.
			foreach (IActionListener listener in notifyListeners)
			{
				listener.PropertyChangedEvent(this);
			}
		}



		/// <summary>
		/// Add pull item.
		/// </summary>
		/// <param name="item">item.</param>
		public void AddPullItem(IActionPullItem item)
		{	
			if (item == null)
			{
				throw new ArgumentNullException("item");
			}
		
			if (_pullItems == null)
			{
				// lazy init for 1 entry only
				_pullItems = new ArrayList(1);
			}

			// A duplicate item is ignored, but listeners are still notified.
			if (!_pullItems.Contains(item))
				_pullItems.Add(item);

			FirePropertyChanged();
		}



		/// <summary>
		/// Remove pull item.
		/// </summary>
		/// <param name="item">item.</param>
		public void RemovePullItem(IActionPullItem item)
		{
			if (item == null)
			{
				throw new ArgumentNullException("item");
			}
				
			// Removing an item that is not present is a no-op, but listeners are still notified.
			if (_pullItems != null && _pullItems.Contains(item))
				_pullItems.Remove(item);

			FirePropertyChanged();
		}



		/// <summary>
		/// Clear pull items
		/// </summary>
		public void ClearPullItems()
		{
			// Nulling the list, rather than emptying it, returns the action to its initial state.
			// PullItems then yields null and GetPullItemCount yields 0. Listeners are notified
			// even if there were no items.
			_pullItems = null;

			FirePropertyChanged();
		}



		#endregion // Methods

	}
}
