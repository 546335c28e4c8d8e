/*
 * Shows a ListBox as a dropdown for a DropdownLabel by adding it to the label's top-level control,
 * and closes it by removing it again. A change of selection in the list goes through
 * OnItemSelected, which tells ItemSelected subscribers, stores the item and closes the list. The
 * list also closes when it loses focus to anything but the label.
 */
using System;
using System.Windows.Forms;

namespace Zallatix.Windows.Forms 
{
	public class 
	BaseDropdownControlList
	: System.Object
	, IDropdownControl
	{
		#region Protected variable declarations
		protected DropdownLabel		_dropdown;
		protected ListBox			_control;
		protected Control			_toplevelControl;
		protected Object			_selectedItem;
		#endregion

		#region Private variable declarations
		private DropdownControlSelectionHandler _itemSelectedHandler;
		#endregion
		public 
		BaseDropdownControlList(DropdownLabel dropdown) : 
			this(dropdown, new ListBox())
		{
		}
		public 
		BaseDropdownControlList(DropdownLabel dropdown, ListBox listbox)
		{
			_dropdown = dropdown;
			_control = listbox;
			_control.SelectedIndexChanged += new EventHandler(ListBox_SelectedIndexChanged);
			_control.LostFocus += new EventHandler(ListBox_LostFocus);
			// The top-level control is read once here, so the label must already sit on its form
			// when this runs; Show, Hide and Visible all work on this captured control.
			_toplevelControl = Dropdown.TopLevelControl;
			_selectedItem = null;
		}		
		protected virtual void 
		ListBox_LostFocus(object sender, EventArgs args)
		{
			// Focus that moves to the label is left to the label's click, which closes the list.
			if (Visible && ((ContainerControl)_toplevelControl).ActiveControl != Dropdown) Hide();
		}
		private void 
		ListBox_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Text and SelectedItem are read after the change, so the arguments carry the newly
			// chosen entry.
			OnItemSelected(new DropdownControlSelectionArgs(_control.Text, _control.SelectedItem));
		}	
		public DropdownLabel Dropdown
		{
			get
			{
				return _dropdown;
			}
		}
		public Control Control
		{
			get
			{
				return _control;
			}
		}
		public virtual bool Visible
		{
			get
			{
				// True only when the list is both visible and still attached, so a list removed by
				// Hide counts as closed.
				return ((Control.Visible && _toplevelControl.Controls.Contains(Control)) ? true : false);
			}
		}
		public virtual object SelectedItem
		{
			get
			{
				return _selectedItem;
			}
			set
			{
				_selectedItem = value;
				_control.SelectedItem = value;
			}
		}
		public virtual void Show()
		{
			// Adds the list only once, so repeated Show calls do nothing. Focus is needed so that
			// LostFocus can close the list.
			if (! _toplevelControl.Controls.Contains(Control))
			{
				_toplevelControl.Controls.Add(Control);
				_control.Show();
				_control.Focus();
			}
		}
		public virtual void Hide()
		{
			if (_toplevelControl.Controls.Contains(Control))
			{
				_control.Hide();
				_toplevelControl.Controls.Remove(Control);
			}
		}

		#region Event handling
		public event DropdownControlSelectionHandler ItemSelected
		{
			add 
			{
				_itemSelectedHandler += value; 
			}
			remove 
			{ 
				_itemSelectedHandler -= value; 
			}
		}
		protected virtual void OnItemSelected(DropdownControlSelectionArgs args)
		{
			//	If anyone is attached, catch the Selected event and send it along.
			if (_itemSelectedHandler != null) _itemSelectedHandler(this, args);
			// Subscribers run while the list is still open; whatever a handler did, the stored
			// item is then set to the chosen one and Hide detaches the list.
			SelectedItem = args.SelectedItemObject;
			Hide();
		}
		#endregion
	}
}
