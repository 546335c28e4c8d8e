using System;

namespace Zallatix.Windows.Forms 
{
	/// <summary>
	/// The pop-up that a DropdownLabel opens, syncs and listens to.
	/// </summary>
	public interface 
	IDropdownControl
	{
		#region Properties
		bool Visible
		{
			get;
		}
		object SelectedItem
		{
			get;
			set;
		}
		#endregion

		void Show();
		void Hide();

		#region Event handling
		event DropdownControlSelectionHandler ItemSelected;
		#endregion
	}
}
