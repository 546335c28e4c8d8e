using System.Drawing;
using System.Windows.Forms;

#region DecorationAlignment
namespace Zallatix.Windows.Forms
{
	/// <summary>
	/// Provides a set of INTERNAL FLAGS to specify the decoration alignment upon the surface.  
	/// This decoration location is independent of the Text Positon
	/// 
	/// This enum is NOT designed to allow you to combine UP+MIDDLE (because that is not possible) 
	/// and it is also not designed to allow you to combine LEFT+UP (because you are already in the left corner...is meaningless).
	/// You're typical use is to combine TOP or MIDDLE or BOTTOM with either LEFT or RIGHT for relative positioning.
	/// </summary>
	public enum DecorationAlignment
	{
		/// <summary>
		/// This align the decoration to the top, just put it on top of where it would normally be (if thet text was in the middle)... just vertically!
		/// </summary>
		VerticalTop		= 0x00000001,
		/// <summary>
		/// This aligns the decoration is the middle... just put it in the middle where it would normally be (if thet text was in the middle)... just vertically!
		/// </summary>
		VerticalMiddle	= 0x00000002,
		/// <summary>
		/// This aligns the decoration at the bottom... just put it on the bottom where it would normally be (if thet text was in the middle)... just vertically!
		/// </summary>
		VerticalBottom	= 0x00000004,
		/// <summary>
		/// This aligns the decoration is on the left.
		/// </summary>
		HorizontalLeft	= 0x00000008,
		/// <summary>
		/// This aligns the decoration is on the right.
		/// </summary>
		HorizontalRight	= 0x00000010,

		/// <summary>
		/// This is for internal purposes and is not meant to be modified outside of this file. This is a bit mask and it masks out the VERTICAL flags.
		/// </summary>
		VERTICAL_MASK	= VerticalTop | VerticalMiddle | VerticalBottom,
		/// <summary>
		/// This is for internal purposes and is not meant to be modified outside of this file. This is a bit mask and it masks out the HORIZONTAL flags.
		/// </summary>
		HORIZONTAL_MASK	= HorizontalLeft | HorizontalRight
	};
}
#endregion

namespace Zallatix.Windows.Forms
{
	/// <summary>
	/// This is a DecoratedDropdown control.  It inherits from the derived DropdownLabel.
	/// This control allows you to apply additional flags to the enum to get it to paint
	/// the Decoration in any of the fundamental decoration alignment spots.  This control
	/// also reads and allows an ImageList to be applied.
	/// 
	/// This control is an instance and specific example of the full idea.
	/// </summary>
	public class DecoratedDropdown : DropdownLabel
	{
		/// <summary>
		/// Each alignment value is its own bit, so one vertical and one horizontal value are
		/// combined with |, and the masks pull each group back out. This default is 0x02 | 0x08 =
		/// 0x0A. Two bits from one group match no case below and leave that coordinate at 0.
		/// </summary>
		internal const DecorationAlignment 
						DEFAULTALIGNMENT = DecorationAlignment.VerticalMiddle | DecorationAlignment.HorizontalLeft;

		protected Image						_decoratingImage;
		protected ImageList					_imageList;
		protected int						_imageListIndex;

		protected DecorationAlignment		_alignment;
		protected RectangleF				_decoratingImageSection;
		protected Color						_decoratingImageColorTransparency;

		public DecoratedDropdown():base()
		{
			this._decoratingImage			= null;
			this._alignment					= DEFAULTALIGNMENT;
			this._decoratingImageSection	= RectangleF.Empty;
		}

		/// <summary>
		/// Every assignment reads the decoration's transparency colour from its top-left pixel.
		/// Assigning null keeps the old section and colour, but nothing is drawn while the image is
		/// null.
		/// </summary>
		public virtual Image DecoratingImage
		{
			get { return _decoratingImage; }
			set 
			{ 
				_decoratingImage = value; 
				if(value!=null)
				{
					_decoratingImageSection = new Rectangle(0,0,_decoratingImage.Width, _decoratingImage.Height);
					DecoratingImageTransparencyColor = ImageTransparencyColor(value);
				}
				Invalidate(); 
			}
		}
	
		/// <summary>
		/// The image is picked from the list whenever both a list and an index of 0 or more are
		/// set, so ImageList and ImageListIndex can be assigned in either order. The index starts
		/// at 0, so assigning a list alone picks its first image. A list that does not yet hold the
		/// index leaves the image as it is, and an index past the end of the list throws from the
		/// ImageListIndex setter.
		/// </summary>
		public virtual ImageList ImageList
		{
			get { return _imageList; }
			set 
			{ 
				_imageList = value; 
				if(_imageList!=null && _imageListIndex > -1 && _imageListIndex < _imageList.Images.Count)
					DecoratingImage = _imageList.Images[_imageListIndex];

				Invalidate(); 
			}
		}
	
		/// <summary>
		/// A negative index does not clear the image already chosen.
		/// </summary>
		public virtual int ImageListIndex
		{
			get { return _imageListIndex; }
			set 
			{ 
				_imageListIndex = value; 
				if(_imageList!=null && _imageListIndex > -1)
					DecoratingImage = _imageList.Images[_imageListIndex];
				Invalidate(); 
			}
		}
		
		
		public virtual DecorationAlignment DecorationAlignment
		{
			get { return _alignment; }
			set 
			{ 
				_alignment = value; 
				if(DecoratingImage!=null)
					Invalidate(); 
			}
		}

		protected override void Dispose(bool disposing)
		{
			if(disposing)
			{
				if(DropdownImage!=null) _dropdownImage.Dispose();
				if(DecoratingImage!=null) _decoratingImage.Dispose();
			}
			base.Dispose(disposing);
		}
		
		/// <summary>
		/// This describes the specific place the decoration should be, but only in terms of an upper left point.
		/// </summary>
		protected RectangleF DecoratingImageSection { get{ return this._decoratingImageSection; } set{ this._decoratingImageSection = value; } }
	
		/// <summary>
		/// This reads the top left pixel for the transparency color.  All images are clear and/or transparent
		/// </summary>
		protected Color DecoratingImageTransparencyColor { get{ return this._decoratingImageColorTransparency; } set{ this._decoratingImageColorTransparency = value; } }

		#region overrideable methods
		/// <summary>
		/// The decoration is drawn last so it sits over the background and the text.
		/// </summary>
		protected override void PaintControl(Graphics graphics)
		{
			base.PaintControl (graphics);
			PaintDecoratingImage(graphics);
		}

		protected override void CalculateControlSections(Graphics graphics)
		{
			// If the base chain calls CalculateTextSection, that runs before
			// CalculateDecoratingImageSection below. The text layout then reads the decoration
			// section from the previous paint or from the DecoratingImage setter.
			base.CalculateControlSections (graphics);
			CalculateDecoratingImageSection(graphics);
		}

		protected void PaintDecoratingImage(Graphics graphics)
		{
			if(DecoratingImage!=null)
			{
				// The colour key stays set on the shared ImageAttributes after this call, so any
				// later draw with it also drops that colour.
				ImageAttributes.SetColorKey(DecoratingImageTransparencyColor, DecoratingImageTransparencyColor);
				// The image is drawn at its natural size, and the width and height of
				// DecoratingImageSection are not used here.
				Rectangle target = new Rectangle((int)DecoratingImageSection.X, (int)DecoratingImageSection.Y, DecoratingImage.Width, DecoratingImage.Height);
				graphics.DrawImage(DecoratingImage, target, 0,0, DecoratingImage.Width, DecoratingImage.Height, GraphicsUnit.Pixel, ImageAttributes);
			}
		}
		
		/// <summary>
		/// Example with a 16x16 image, PixelBuffer 0 and a 100x31 control: the width is 16,
		/// HorizontalRight gives x = 84, and VerticalMiddle gives y = 15 - 8 = 7 by integer
		/// division. The section height is always the full control height.
		/// </summary>
		protected void CalculateDecoratingImageSection(Graphics graphics)
		{
			int x=0;
			int y=0;
			int optimalwidth=0;
			int optimalheight=0;
			int width=0;
			int height=0;
			if(DecoratingImage==null) return;
			optimalwidth = _decoratingImage.Width+PixelBuffer;
			optimalheight = _decoratingImage.Height;
			width=(optimalwidth < base.Width) ? optimalwidth : base.Width;
			height = (base.Height);

			//handling the specific horizontal position...
			switch((DecorationAlignment & Zallatix.Windows.Forms.DecorationAlignment.HORIZONTAL_MASK))
			{
				case Zallatix.Windows.Forms.DecorationAlignment.HorizontalLeft:
				{
					x = 0;
					break;
				}
				case Zallatix.Windows.Forms.DecorationAlignment.HorizontalRight:
				{
					x = (width < base.Width) ? (base.Width -  width) : 0;
					break;
				}
			}
			
			//handling the vertical positon.
			switch((DecorationAlignment & Zallatix.Windows.Forms.DecorationAlignment.VERTICAL_MASK))
			{
				case Zallatix.Windows.Forms.DecorationAlignment.VerticalTop:
					y = 0;
					break;
				case Zallatix.Windows.Forms.DecorationAlignment.VerticalMiddle:
					y = base.Size.Height/2 - optimalheight/2;
					y = (y<0) ? 0 : y;
					break;
				case Zallatix.Windows.Forms.DecorationAlignment.VerticalBottom:
					y = base.Size.Height - optimalheight; 
					y = (y<0) ? 0 : y;
					break;
			}
			//apply the calculated section based on the position
			DecoratingImageSection = new Rectangle(x, y, width, height);
		}

		/// <summary>
		/// need to overload, because we need to potentially shift the text out of the way to give the decoration some space without overlapping the text...that is the tacky look we are trying to get away from.
		/// calculates the text section to make sure we leave enough room for the decoration image on the left hand side.
		/// </summary>
		/// <param name="graphics">graphics handle from a WM_PAINT  message</param>
		protected override void CalculateTextSection(Graphics graphics)
		{
			// A left decoration moves the text start to the decoration section width, while a
			// right one leaves x alone. The width is then cut when the text, dropdown image and
			// decoration together exceed the control. Example: control 120, text 90, dropdown 16
			// and decoration 20 give 126, so the text width becomes 120 - (20 + 16) = 84.
			base.CalculateTextSection (graphics);
			if(DecoratingImage!=null)
			{
				float totalWidth=0f;
				RectangleF changedTextSection = this.TextSection;
				switch((DecorationAlignment & Zallatix.Windows.Forms.DecorationAlignment.HORIZONTAL_MASK))
				{
					case Zallatix.Windows.Forms.DecorationAlignment.HorizontalLeft:
					{
						//decreases the boundaries of the text
						changedTextSection.X = DecoratingImageSection.Width; 
						break;
					}
					case Zallatix.Windows.Forms.DecorationAlignment.HorizontalRight:
					{
						//we can let the text overlap the decoration on the right so 
						//we want the text to be able to be uneffected in width, but we 
						//still want to clip when it overlaps the dropdown image.
						break;
					}
				}
				// The measured width from the base layout is used here, not the shifted section,
				// so the shift alone never triggers the cut.
				totalWidth = TextSection.Width + DropdownImageSection.Width + DecoratingImageSection.Width;
				if(totalWidth > Size.Width)
					changedTextSection.Width = Size.Width - (DecoratingImage.Width + DropdownImageSection.Width);
		
				TextSection = changedTextSection; 
			}
		}
		#endregion
	}
}
