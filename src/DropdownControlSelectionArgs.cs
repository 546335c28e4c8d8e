using System;

namespace Zallatix.Windows.Forms 
{
	public delegate void DropdownControlSelectionHandler(object sender, DropdownControlSelectionArgs args);

	/// <summary>
	/// The text and the item that a pop-up reports when one of its items is chosen.
	/// </summary>
	public class 
	DropdownControlSelectionArgs
	: EventArgs
	{
		#region Private variable declarations
		private string				_selectedItemText;
		private Object				_selectedItemObject;
		#endregion
		public 
		DropdownControlSelectionArgs(string selectedItemText, Object selectedItemObject)
		{
			_selectedItemText = selectedItemText;
			_selectedItemObject = selectedItemObject;
		}
		public string SelectedItemText
		{
			get
			{
				return _selectedItemText;
			}
		}
		public Object SelectedItemObject
		{
			get
			{
				return _selectedItemObject;
			}
		}
	}
}
