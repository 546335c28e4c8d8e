using System;

namespace Zallatix.Windows.Forms 
{
	public delegate void DropdownContentChangeHandler(object sender, DropdownContentChangeArgs args);

	/// <summary>
	/// The text and the tag that a DropdownLabel holds after its content changed.
	/// </summary>
	public class 
	DropdownContentChangeArgs
	: EventArgs
	{
		#region Private variable declarations
		private string				_text;
		private Object				_tag;
		#endregion
		public 
		DropdownContentChangeArgs(string text, Object tag)
		{
			_text = text;
			_tag = tag;
		}
		public string Text
		{
			get
			{
				return _text;
			}
		}
		public Object Tag
		{
			get
			{
				return _tag;
			}
		}
	}
}
