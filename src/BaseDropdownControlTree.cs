/*
 * Shows a TreeView as a dropdown for a DropdownLabel, attached to the label's top-level control
 * while open and removed when closed. Selecting a node raises AfterSelect, which goes through
 * OnItemSelected: the tree is closed first, the node becomes the selection, and only then are
 * ItemSelected subscribers told. The tree also closes when it loses focus to anything other than
 * the label.
 */
using System;
using System.Windows.Forms;

namespace Zallatix.Windows.Forms 
{
	public class 
	BaseDropdownControlTree
	: System.Object
	, IDropdownControl
	{
		#region Protected variable declarations
		protected DropdownLabel		_dropdown;
		protected TreeView			_control;
		protected Control			_toplevelControl;
		protected Object			_selectedItem;
		#endregion

		#region Private variable declarations
		private DropdownControlSelectionHandler _itemSelectedHandler;
		#endregion
		public 
		BaseDropdownControlTree(DropdownLabel dropdown) : 
			this(dropdown, new TreeView())
		{
		}
		public 
		BaseDropdownControlTree(DropdownLabel dropdown, TreeView tree)
		{
			_dropdown = dropdown;
			_control = tree;
			_control.AfterSelect += new TreeViewEventHandler(Tree_AfterSelect);
			_control.LostFocus += new EventHandler(Tree_LostFocus);
			// Captured once, so the label has to be on its form before this constructor runs;
			// Show, Hide and Visible use this control.
			_toplevelControl = Dropdown.TopLevelControl;
			_selectedItem = null;
		}		
		protected virtual void 
		Tree_LostFocus(object sender, EventArgs args)
		{
			// Focus that moves to the label is left to the label's click, which closes the tree.
			if (Visible && ((ContainerControl)_toplevelControl).ActiveControl != Dropdown) Hide();
		}
		protected virtual void 
		Tree_AfterSelect(object sender, TreeViewEventArgs args)
		{
			// The node's Text becomes the label text and the node itself the selected object.
			OnItemSelected(new DropdownControlSelectionArgs(_control.SelectedNode.Text, _control.SelectedNode));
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
				return ((Control.Visible && _toplevelControl.Controls.Contains(Control)) ? true : false);
			}
		}
		public virtual object SelectedItem
		{
			get
			{
				// Returns the tree's current node, which the setter selects when given a node; the
				// value the setter stores is never read back.
				return _control.SelectedNode;
			}
			set
			{
				_selectedItem = value;
				// Values that aren't TreeNodes are stored but leave the tree's selection
				// unchanged.
				if (value is TreeNode) _control.SelectedNode = (TreeNode)value;
			}
		}
		public virtual void Show()
		{
			if (! _toplevelControl.Controls.Contains(Control))
			{
				_toplevelControl.Controls.Add(Control);
				// Moves the tree to the top of the z-order so sibling controls on the form don't
				// cover it.
				_control.BringToFront();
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
			Hide();
			// Assigning the node that is already selected leaves SelectedNode unchanged, so
			// AfterSelect isn't raised again; subscribers run after Hide, so the tree is already
			// detached when they see the event.
			SelectedItem = args.SelectedItemObject;
			//	If anyone is attached, catch the Selected event and send it along.
			if (_itemSelectedHandler != null) _itemSelectedHandler(this, args);
		}
		#endregion
	}
}
