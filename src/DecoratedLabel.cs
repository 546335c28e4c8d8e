using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Imaging;

namespace Zallatix.Windows.Forms
{
	/// <summary>
	/// This control provides and means for customizing the behavior of the 
	/// System.Windows.Forms.Label control.
	/// </summary>
	public class DecoratedLabel : Label
	{
		/// <summary>
		/// Constructs a new DecoratedLabel
		/// </summary>
		public DecoratedLabel()
		{
			this._decoratingImage = null;
			this._imageList = null;
			this._imageListIndex = -1;
			this._alignment = DEFAULTALIGNMENT;
			this._decoratingImageSection = RectangleF.Empty;

			this._pixelBuffer = 2;
		}
		
		#region Class Variables
		/// <summary>
		/// Specifies the default alignment to use if none is specified
		/// </summary>
		internal const DecorationAlignment DEFAULTALIGNMENT = DecorationAlignment.HorizontalLeft | DecorationAlignment.VerticalMiddle;

		/// <summary>
		/// The image the label displays
		/// </summary>
		protected Image _decoratingImage;

		/// <summary>
		/// Holds the enum for how to align the decorating Image
		/// </summary>
		protected DecorationAlignment _alignment;

		/// <summary>
		/// The ImageList the DecoratingImage is pulled from.
		/// </summary>
		protected ImageList _imageList;

		/// <summary>
		/// The index in the _imageList that the DecoratingImage is pulled from.
		/// </summary>
		protected int _imageListIndex;

		/// <summary>
		/// The section within the Label this control where the decorating image
		/// will be painted
		/// </summary>
		protected RectangleF _decoratingImageSection;

		protected Color _decoratingImageColorTransparency;
		#endregion

		#region Properties
		/// <summary>
		/// Gets/Sets the Image to use when painting the decoration
		/// </summary>
		public virtual Image DecoratingImage
		{
			get
			{
				return this._decoratingImage;
			}
			set
			{
				this._decoratingImage = value;

				if( value != null )
				{
					// This is a provisional section at the origin. CalculateDecoratingImageSection
					// replaces it with the aligned one.
					this._decoratingImageSection = new Rectangle( 0, 0 , this._decoratingImage.Width , this._decoratingImage.Height );

					// Setting null keeps the previous section and transparency colour.
					this.DecoratingImageTransparencyColor = ImageTransparencyColor( value );
				}
				
				Invalidate();
			}
		}

		/// <summary>
		/// Gets/Sets the ImageList to use when painting the decoration
		/// </summary>
		public virtual ImageList ImageList
		{
			get
			{
				return this._imageList;
			}
			set
			{
				this._imageList = value;

				// The image is pulled only once both a list and an index of zero or more are set,
				// so they may be assigned in either order.
				if( this._imageList != null && this._imageListIndex > -1 )
					this.DecoratingImage = this._imageList.Images[ this._imageListIndex ];

				Invalidate();
			}
		}

		/// <summary>
		/// Gets/Sets the ImageList index to use when painting the decoration
		/// </summary>
		public virtual int ImageListIndex
		{
			get
			{
				return this._imageListIndex;
			}
			set
			{
				this._imageListIndex = value;

				if( this._imageList != null && this._imageListIndex > -1 )
					this.DecoratingImage = this._imageList.Images[ this._imageListIndex ];

				Invalidate();
			}
		}

		/// <summary>
		/// Gets/Sets the DecorationAlignment for how to align the decorationt when
		/// painting the decoration
		/// </summary>
		public virtual DecorationAlignment DecorationAlignment
		{
			get
			{
				return this._alignment;
			}
			set
			{
				this._alignment = value;

				if( this.DecoratingImage != null )
					Invalidate();
			}
		}

		/// <summary>
		/// Gets/Sets the section within the Label this control where the decorating 
		/// image will be painted
		/// </summary>
		protected RectangleF DecoratingImageSection
		{
			get
			{
				return this._decoratingImageSection;
			}
			set
			{
				this._decoratingImageSection = value;
			}
		}

		protected Color DecoratingImageTransparencyColor
		{
			get
			{
				return this._decoratingImageColorTransparency;
			}
			set
			{
				this._decoratingImageColorTransparency = value;
			}
		}
		#endregion

		#region Overridden Methods
		protected override void Dispose(bool disposing)
		{
			// The held image is disposed with the label, so it should not be shared with other
			// controls.
			if( disposing && this.DecoratingImage != null )
				this._decoratingImage.Dispose();

			base.Dispose (disposing);
		}
		#endregion

		#region Virtual Methods
		/// <summary>
		/// Calculates the section of this control on which to paint the decoration
		/// image
		/// </summary>
		/// <param name="graphics">The canvase to measure against</param>
		protected virtual void CalculateDecoratingImageSection( Graphics graphics )
		{
			int x;
			int y;
			int w;
			int h;
			int bufferWidth;
			int bufferHeight;
			int imageOffset;

			if( this._decoratingImage == null )
				return;

			// The buffer pads both sides of the image. A 16-pixel image with PixelBuffer 2 gives
			// an offset of 4 and a buffer width of 20.
			imageOffset = this.PixelBuffer * 2;
			bufferWidth = this._decoratingImage.Width + imageOffset;
			bufferHeight = this._decoratingImage.Height + imageOffset;
			x = y = 0;
			// The section is never wider than the control, and it always spans the control's full
			// height rather than the image's height.
			w = ( bufferWidth < base.Width ) ? bufferWidth : base.Width;
			h = base.Height;

			switch( this.DecorationAlignment & DecorationAlignment.HORIZONTAL_MASK )
			{
				case DecorationAlignment.HorizontalLeft:
					x = this.PixelBuffer;
				break;
				case DecorationAlignment.HorizontalRight:
					// When the section is narrower than the control, it sits flush right: a width
					// of 100 and w of 20 give x = 80.
					x = ( w < base.Width ) ? base.Width - w : 0;	
				break;
			}

			switch( this.DecorationAlignment & DecorationAlignment.VERTICAL_MASK )
			{
				case DecorationAlignment.VerticalTop:
					y = this.PixelBuffer;
				break;
				case DecorationAlignment.VerticalMiddle:
					// A control 40 high and a buffer height of 20 give y = 10. When the image is
					// taller than the control, y falls back to PixelBuffer instead of going
					// negative.
					y = base.Size.Height / 2 - bufferHeight / 2;
					y = ( y < 0 ) ? this.PixelBuffer : y;
				break;
				case DecorationAlignment.VerticalBottom:
					// The section's bottom is aligned by the buffered height, not the image
					// height.
					y = base.Size.Height - bufferHeight;
					y = ( y < 0 ) ? this.PixelBuffer : y;
				break;
			}

			this.DecoratingImageSection = new Rectangle( x , y , w , h );
		}
		#endregion

		#region Overridden Methods
		protected override void PaintControl(Graphics graphics)
		{
			// The base paints first, so the image is drawn over it.
			base.PaintControl (graphics);

			this.PaintDecoratingImage( graphics );
		}

		protected override void CalculateControlSections(Graphics graphics)
		{
			base.CalculateControlSections (graphics);

			this.CalculateDecoratingImageSection( graphics );
		}

		protected override void CalculateTextSection(Graphics graphics)
		{
			base.CalculateTextSection (graphics);

			if( this.DecoratingImage != null )
			{
				float totalWidth;
				RectangleF tempRect = this.TextSection;

				switch( this.DecorationAlignment & DecorationAlignment.HORIZONTAL_MASK )
				{
					case DecorationAlignment.HorizontalLeft:
						// Text starts after the whole image section, which already includes the
						// buffer on both sides.
						tempRect.X = this.DecoratingImageSection.Width;
					break;
					case DecorationAlignment.HorizontalRight:
						tempRect.X = this.PixelBuffer;
					break;
				}

				totalWidth = this.TextSection.Width + this.DecoratingImageSection.Width ;

				// The text is narrowed only when the text and image together exceed the control
				// width.
				if( totalWidth > base.Size.Width )
					tempRect.Width = base.Size.Width - this.DecoratingImageSection.Width;

				this.TextSection = tempRect;
			}
		}
		/// <summary>
		/// Paints the decorating image image if one is contained in the label
		/// </summary>
		/// <param name="graphics">The Graphics canvas ot paint on</param>
		protected virtual void PaintDecoratingImage( Graphics graphics )
		{
			if( this.DecoratingImage != null )
			{
				// With equal low and high keys, only that exact colour becomes transparent.
				this.ImageAttributes.SetColorKey( DecoratingImageTransparencyColor , DecoratingImageTransparencyColor );

				// The image is drawn at its own size from the section origin, so it is never
				// scaled to the section.
				Rectangle destRect = new Rectangle( (int)this.DecoratingImageSection.X , (int)this.DecoratingImageSection.Y , this.DecoratingImage.Width, this.DecoratingImage.Height );

				graphics.DrawImage( this.DecoratingImage , destRect , 0 , 0 , this.DecoratingImage.Width , this.DecoratingImage.Height , GraphicsUnit.Pixel , this.ImageAttributes );
			}
		}
		#endregion
	}
}
