/*
 * A label that draws a dropdown arrow image and opens a companion IDropdownControl when clicked.
 * Clicking toggles the control; when the control reports a selection, the label takes the chosen
 * object as its Tag and the chosen text as its Text, then raises ContentChanged. Setting Tag also
 * pushes the value into the control, so label and control share one selection. Layout places the
 * arrow after the base sections and moves the text aside from it.
 */
using System;
using System.Reflection;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;

namespace Zallatix.Windows.Forms 
{
	public class DropdownLabel : Zallatix.Windows.Forms.Label
	{
		#region Protected variable declarations
		private Image				_defaultDropdownImage;
		protected Image				_dropdownImage;
		protected DecorationAlignment _dropdownImageAlignment;
		protected ImageAttributes	_imageAttributes;
		protected Color				_dropdownImageColorTransparency;
		protected bool				_dropdownButtonAnchored;
		protected IDropdownControl	_dropdownControl;
		protected RectangleF		_dropdownImageSection;

		#endregion
		#region Private variable declarations
		private EventHandler _clickHandler;
		private DropdownContentChangeHandler _contentChangeHandler;
		#endregion
		public DropdownLabel() : base()
		{
			// The arrow bitmap comes from the manifest resource named Dropdown.bmp in this
			// assembly and becomes the current image; Dispose frees whichever image is current.
			_defaultDropdownImage = new Bitmap(Assembly.GetExecutingAssembly().GetManifestResourceStream("Dropdown.bmp"));
			DropdownImage = _defaultDropdownImage;
			_dropdownImageAlignment = DecorationAlignment.VerticalBottom | DecorationAlignment.HorizontalRight;
			_dropdownImageSection = RectangleF.Empty;
			_dropdownButtonAnchored = true;
			_dropdownControl = null;
		}
		#region Event handling
		/// <summary>
		/// Hides the base Click; handlers added through this event run from OnClick after the
		/// dropdown has been toggled.
		/// </summary>
		public new event EventHandler Click
		{
			add
			{
				_clickHandler += value;
			}
			remove
			{
				_clickHandler -= value;
			}
		}

		public event DropdownContentChangeHandler ContentChanged
		{
			add
			{
				_contentChangeHandler += value;
			}
			remove
			{
				_contentChangeHandler -= value;
			}
		}
		public void FireContentChanged()
		{
			OnContentChanged(new DropdownContentChangeArgs(Text, Tag));
		}
		protected virtual void OnContentChanged(DropdownContentChangeArgs args)
		{
			//	If anyone is attached, catch the ContentChanged event and send it along.
			if (_contentChangeHandler != null) 
				_contentChangeHandler(this, (args != null ? args : new DropdownContentChangeArgs(Text, Tag)));
		}
		#endregion

		public virtual bool DropdownButtonAnchored
		{
			set
			{
				_dropdownButtonAnchored = value; Invalidate();
			}
			get
			{
				return _dropdownButtonAnchored;
			}
		}
		public IDropdownControl DropdownControl
		{
			get
			{
				return _dropdownControl;
			}
			set
			{
				// The control set earlier is detached, so only the new one updates this label.
				if (_dropdownControl != null) _dropdownControl.ItemSelected -= new DropdownControlSelectionHandler(DropdownControl_ItemSelected);
				_dropdownControl = value;
				if (value != null) _dropdownControl.ItemSelected += new DropdownControlSelectionHandler(DropdownControl_ItemSelected);
			}
		}
		public new Object Tag
		{
			get
			{
				return (base.Tag);
			}
			set
			{
				base.Tag = value;
				// Only assignments through a DropdownLabel reach the control; setting Tag through
				// a Control reference bypasses this property.
				if (DropdownControl != null) DropdownControl.SelectedItem = value;
			}
		}
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (_dropdownImage != null) _dropdownImage.Dispose();
			}
			base.Dispose(disposing);
		}
		protected override void OnClick(System.EventArgs args)
		{
			// An open control is closed; a closed one first gets the label's Tag as its selection,
			// so the current value is selected when it opens.
			if (DropdownControl != null) if (DropdownControl.Visible) DropdownControl.Hide(); else {DropdownControl.SelectedItem = Tag; DropdownControl.Show();}
			//	If anyone is attached, catch the Click event and send it along.
			if (_clickHandler != null) _clickHandler(this, new EventArgs());
			base.OnClick(args);
		}
		protected RectangleF DropdownImageSection
		{
			get
			{
				return _dropdownImageSection;
			}
			set
			{
				_dropdownImageSection = value;
			}
		}
		protected Image DropdownImage
		{
			get
			{
				return _dropdownImage;
			}
			set
			{
				_dropdownImage = value;
				DropdownImageTransparencyColor =  ImageTransparencyColor(value);
				if (value != null) Invalidate();
			}
		}
		protected DecorationAlignment DropdownImageAlignment
		{
			get
			{
				return _dropdownImageAlignment;
			}
			set
			{
				_dropdownImageAlignment = value;
				if (DropdownImage != null) Invalidate();
			}
		}
		protected Color DropdownImageTransparencyColor
		{
			get
			{
				return _dropdownImageColorTransparency;
			}
			set
			{
				_dropdownImageColorTransparency = value;
			}
		}
		protected override void PaintControl(Graphics graphics)
		{
			base.PaintControl(graphics);
			PaintDropdownImage(graphics);
		}
		
		protected override void CalculateControlSections(Graphics graphics)
		{
			base.CalculateControlSections(graphics);
			CalculateDropdownImageSection(graphics);
		}
		protected void PaintDropdownImage(Graphics graphics)
		{
			if (DropdownImage != null)
			{
				// Equal low and high keys make exactly the transparency colour transparent.
				ImageAttributes.SetColorKey(DropdownImageTransparencyColor, DropdownImageTransparencyColor);
				// The image is drawn at its own size from the section's corner, not stretched to
				// the section.
				Rectangle destRectangle = new Rectangle((int)DropdownImageSection.X, (int)DropdownImageSection.Y, DropdownImage.Width, DropdownImage.Height);
				graphics.DrawImage(DropdownImage, destRectangle, 0, 0, DropdownImage.Width, DropdownImage.Height, GraphicsUnit.Pixel, ImageAttributes);
			}
		}
		protected void CalculateDropdownImageSection(Graphics graphics)
		{
			int iX = 0, iY = 0;
			int iWidth = 0;
			int iHeight = 0;
			int iOptimalWidth = 0, iOptimalHeight = 0;
			if (_dropdownImage == null) return;
			iOptimalWidth = _dropdownImage.Width + PixelBuffer;
			iOptimalHeight = _dropdownImage.Height;
			// The section is the image width plus PixelBuffer, capped at the label width; e.g. a
			// 9-pixel image, a buffer of 2 and a 100-pixel label give 11.
			iWidth = (iOptimalWidth < Width ? iOptimalWidth : Width);
			iHeight = Size.Height;
			switch(DropdownImageAlignment & DecorationAlignment.HORIZONTAL_MASK)
			{
				case DecorationAlignment.HorizontalLeft:
					iX = 0;
					break;
				case DecorationAlignment.HorizontalRight:
					// Right alignment puts the section against the right edge, X 89 in that
					// example; other horizontal values leave X at 0.
					iX = (iWidth < Width ? Width - iWidth : 0);
					break;
			}
			switch(DropdownImageAlignment & DecorationAlignment.VERTICAL_MASK)
			{
				case DecorationAlignment.VerticalTop:
					iY = 0;
					break;
				case DecorationAlignment.VerticalMiddle:
					iY = (Size.Height / 2) - (iOptimalHeight / 2);
					iY = (iY < 0 ? 0 : iY);
					break;
				case DecorationAlignment.VerticalBottom:
					// E.g. a 20-pixel label and a 5-pixel image give Y 15 here and 8 in the middle
					// case (10 minus 5/2 in integer division); an image taller than the label is
					// clamped to 0.
					iY = Size.Height - iOptimalHeight;
					iY = (iY < 0 ? 0 : iY);
					break;
			}
			// When unanchored and there is text, the arrow follows the end of the text plus
			// PixelBuffer, unless that would start at or past the right edge.
			if ((! DropdownButtonAnchored) && (Text != null) && (Text.Length > 0))
			{
				int iCandidate =(int)(TextSection.X + TextSection.Width + PixelBuffer);
				if (iCandidate < Width) iX = iCandidate;
			}
			DropdownImageSection = new Rectangle(iX, iY, iWidth, iHeight);
		}
		protected override void CalculateTextSection(Graphics graphics)
		{
			base.CalculateTextSection(graphics);
			if (DropdownImage != null)
			{
				float iTotalWidth;
				RectangleF iSection = TextSection;
				switch(DropdownImageAlignment & DecorationAlignment.HORIZONTAL_MASK)
				{
					case DecorationAlignment.HorizontalLeft:
						iSection.X = DropdownImageSection.Width; 
						break;
					case DecorationAlignment.HorizontalRight:
						// Before the arrow section has been calculated its width is 0, so the
						// image width plus the buffer is used instead. A shift past the left
						// edge falls back to PixelBuffer, as in Label.CalculateTextSection.
						iSection.X = iSection.X - (DropdownImageSection.Width <= 0 ? DropdownImage.Width + PixelBuffer : DropdownImageSection.Width);
						iSection.X = (iSection.X<0) ? PixelBuffer : iSection.X;
						++(iSection.Width);
						break;
				}
				// Uses the base width from before this method's changes; e.g. 95 of text plus an
				// 11-pixel arrow in a 100-pixel label exceeds it, so the text width becomes 89.
				iTotalWidth = TextSection.Width + DropdownImageSection.Width;
				if (iTotalWidth > Size.Width) iSection.Width = Size.Width - DropdownImageSection.Width;
				TextSection = iSection;
			}
		}
		protected virtual void 
		DropdownControl_ItemSelected(object sender, DropdownControlSelectionArgs args)
		{
			// Tag is set first, which writes the item back into the control, then Text;
			// OnContentChanged gets null so its arguments carry these new values.
			Tag = args.SelectedItemObject;
			Text = args.SelectedItemText;
			OnContentChanged(null);
		}
	}
}
