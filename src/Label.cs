using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Imaging;






namespace Zallatix.Windows.Forms
{
	
	/// <summary>
	/// Paints into an off-screen bitmap and copies it to the screen in one call. Subclasses change
	/// the layout by overriding the Calculate methods and the drawing by overriding the Paint
	/// methods.
	/// </summary>
	public class Label : Control
	{
		[DllImport("coredll.dll")]
		internal static extern IntPtr GetCapture();

		protected Object					_tag;
		protected IntPtr					_hwnd;
		protected Color						_backColor;
		protected Color						_foreColor;
		protected Font						_font;
		protected Image						_backgroundImage;

		protected int						_pixelBuffer;
		protected ContentAlignment			_textAlignment;
		protected RectangleF				_backgroundImageSection;
		protected RectangleF				_textSection;
		protected SizeF						_textSize;
		ImageAttributes	_imageAttributes;
		Bitmap	_offscreenBitmap;

		
		public Label()
		{
			this._tag						= null;
			this._hwnd						= setHwnd();
			this._backColor					= Color.White;
			this._foreColor					= Color.Black;
			this._font						= new Font("Tahoma", 9, FontStyle.Regular);
			this._backgroundImage			= null;

			this._textAlignment				= ContentAlignment.TopLeft;
			this._backgroundImageSection	= RectangleF.Empty;
			this._textSection				= RectangleF.Empty;
			
			this._imageAttributes = new ImageAttributes();
			this._offscreenBitmap = null;
		}
		
		///////////////
		//properties //
		///////////////
		
		public object Tag			
		{
			get{ return this._tag;			}
			set{ this._tag				= value;	}
		}
	
		public override Color BackColor
		{
			get{ return this._backColor;		}
			// Each appearance setter calls Invalidate so the change shows on the next paint.
			set{ this._backColor			= value; Invalidate(); }
		}
		
		public override Color ForeColor
		{
			get{ return this._foreColor;		}
			set{ this._foreColor			= value; Invalidate(); }
		}

		public override Font Font
		{
			get{ return this._font;				}
			set{ this._font					= value; Invalidate(); }
		}
		
		public virtual Image BackgroundImage
		{
			get{ return this._backgroundImage;	}
			set{ 
				this._backgroundImage		= value; 
				// The section set here is only the image size at the origin, and
				// CalculateBackgroundImageSection replaces its position on every paint. Setting
				// null leaves the old section, which painting ignores.
				if(value!=null)
					this._backgroundImageSection = new Rectangle(0,0,_backgroundImage.Width, _backgroundImage.Height);
				Invalidate(); 
			}
		}
		
		
		
		public virtual ContentAlignment TextAlignment
		{
			get { return _textAlignment; }
			set { _textAlignment = value; Invalidate(); }
		}

		public IntPtr Handle
		{
			get{ return this._hwnd;				}
		}

		private Color BackgroundImageColor(Image image)
		{
			Color pixel=Color.Empty;
			Bitmap bitmap = new Bitmap(image);
			pixel=bitmap.GetPixel(0,0);
			bitmap.Dispose();
			return pixel;
		}
		
		
		
		private IntPtr setHwnd()
		{
			return IntPtr.Zero;
		}
		
		//////////////////////
		// event overrides	//
		//////////////////////
		protected override void Dispose(bool disposing)
		{
			// The font and background image held at disposal are disposed here, including ones a
			// caller assigned, so they must not be shared with other controls after assignment.
			if(disposing)
			{
				if(_font!=null) _font.Dispose();
				if(_backgroundImage!=null) _backgroundImage.Dispose();
				if(_offscreenBitmap!=null) _offscreenBitmap.Dispose();
				if(_imageAttributes!=null) _imageAttributes.Dispose();
			}
			base.Dispose(disposing);
		}

		protected override void OnEnabledChanged(EventArgs args)
        {
            base.OnEnabledChanged(args);
            Invalidate();
        }

		protected override void OnResize(EventArgs args)
		{
			base.OnResize(args);
			Invalidate();
		}

		/// <summary>
		/// The whole client area is filled in PaintBackground on the off-screen bitmap, so skipping
		/// the base fill loses nothing and avoids a second paint.
		/// </summary>
		protected override void OnPaintBackground(PaintEventArgs args)
		{
			//do not call the base because it has custom draw code for drawing Transparent and does not work with Label.
		}
		
		protected override void OnParentChanged(EventArgs args)
		{
			base.OnParentChanged(args);
		}
		
		
		protected override void OnTextChanged(EventArgs args)
		{
			Invalidate(); //another failure with base control, does not pickup text changes without an invalidate being called from here.  Does not invalid from its own properties correctly although it does a good job of it.
			base.OnTextChanged(args);
		}

		protected override void OnPaint(PaintEventArgs args)
		{
			Graphics gr = null;
			// Returning here also skips base.OnPaint, so Paint handlers do not run while the label
			// is hidden.
			if(!Visible) return;
			//base is correct, we technically want to fire this event as if base.  However, we also want to draw as described below before we call the base's OnPaint
			if(_offscreenBitmap!=null && (_offscreenBitmap.Width!=Width || _offscreenBitmap.Height!=Height))
			{
				_offscreenBitmap.Dispose();
				_offscreenBitmap = null;
			}
			// The bitmap is kept between paints and replaced only after a size change, so it
			// always matches Width by Height when drawn.
			if(_offscreenBitmap==null) _offscreenBitmap = new Bitmap(Width, Height);
			gr=Graphics.FromImage(_offscreenBitmap);
			gr.Clear(BackColor);
			PaintControl(gr);
			args.Graphics.DrawImage(_offscreenBitmap, 0, 0);
			gr.Dispose();
			// This is raised after the copy to the screen, so Paint handlers draw on top of the
			// label.
			base.OnPaint(args);
		}

		/// <summary>
		/// this is the space around the text and decorations (such as icon and image) that is normally inherited ... we put it here to easily change it.  
		/// </summary>
		protected int PixelBuffer{ get{ return this._pixelBuffer; } }

		//these two are really the same thing as when no background image is provided, you would expect the background image section to match no more than the text ... 
		//but since this will vary from derived controls, for now we handle it seperate until we are certain we have it all correct.
		protected SizeF TextSize { get{ return this._textSize; } set{ this._textSize = value; } }
		protected RectangleF TextSection { get{ return this._textSection; } set{ this._textSection = value; } }
		protected RectangleF BackgroundImageSection { get{ return this._backgroundImageSection; } set{ this._backgroundImageSection = value; } }

		protected ImageAttributes ImageAttributes { get { return _imageAttributes; } }

		#region overrideable methods
		/// <summary>
		/// Sections are worked out before anything is drawn because both paint steps read them. The
		/// background goes first so the text lands on top.
		/// </summary>
		protected virtual void PaintControl(Graphics graphics)
		{
			CalculateControlSections(graphics);
			PaintBackground(graphics);
			PaintText(graphics);
		}

		protected virtual void CalculateControlSections(Graphics graphics)
		{
			// Order matters here: CalculateTextSection reads TextSize, so the size must be
			// measured first.
			CalculateTextSize(graphics);
			CalculateTextSection(graphics);
			CalculateBackgroundImageSection(graphics);
		}

		/// <summary>
		/// Simple a background coloring and image if it exists.
		/// </summary>
		/// <param name="graphics"></param>
		protected virtual void PaintBackground(Graphics graphics)
		{
			SolidBrush	brush= new SolidBrush(this.BackColor);
			graphics.FillRectangle(brush, this.ClientRectangle);

			brush.Dispose();
			//smple the image shows  ... no customization. just where it is and not transparency
			if(BackgroundImage!=null) 
				graphics.DrawImage(BackgroundImage, (int)(BackgroundImageSection.X), (int)(BackgroundImageSection.Y));
		}
		/// <summary>
		/// This is a simple text paint, no customization.  Just where it is and not transparency
		/// </summary>
		/// <param name="graphics"></param>
		protected virtual void PaintText(Graphics graphics)
		{
			SolidBrush brush= new SolidBrush(this.ForeColor);
			// Drawing into a rectangle wraps and clips the text to TextSection, so a derived class
			// that narrows the section cuts the text.
			graphics.DrawString(this.Text, this.Font, brush, this.TextSection);
			brush.Dispose();
		}
		
		
		
		#region measurements "calculate" functions
		/// <summary>
		/// Calculates the text size upon the screen being drawn. 
		/// </summary>
		/// <param name="graphics"></param>
		protected virtual void CalculateTextSize(Graphics graphics)
		{
			TextSize = graphics.MeasureString(Text,Font);
		}
		
		/// <summary>
		/// Calculates the text position from the top left of the screen...  does not include the background image.
		/// </summary>
		/// <param name="graphics"></param>
		protected virtual void CalculateTextSection(Graphics graphics)
		{
			float x= PixelBuffer,y= PixelBuffer,width = TextSize.Width,height = TextSize.Height;
			// Only the three Top alignments are handled, and every other value keeps x at
			// PixelBuffer. Example with a control 100 wide and text 40 wide: TopCenter gives 30
			// and TopRight gives 60. Text 120 wide gives a negative x, which falls back to
			// PixelBuffer.
			switch(TextAlignment)
			{
				case ContentAlignment.TopLeft :
					x = PixelBuffer;
					break;
				case ContentAlignment.TopCenter :
					x = Size.Width/2 - TextSize.Width/2; //we handle edge cases dynamically so it does not go off left edge
					x = (x<0) ? PixelBuffer : x;
					break;
				case ContentAlignment.TopRight:
					x = Size.Width - TextSize.Width;  //we handle edge cases dynamically so it does not go off right edge
					x = (x<0) ? PixelBuffer  : x;
					break;
			}
			// The text is centred vertically only when the control is less than twice the text
			// height. Example: text 14 high in a control 20 high gives y = 10 - 7 = 3. In a
			// control 30 high, y stays at PixelBuffer.
			if(base.Size.Height<TextSize.Height*2)//leave this editable for those that know what they are doing...you only need it when the control is super small vertically to be able to fit the text inside
			{
				y = Size.Height/2 - TextSize.Height/2; //we handle edge cases dynamically so it does not go off bottom edge
				y = (y<0) ? 0f : y;
			}

			TextSection = new RectangleF(x, y, width, height);
		}

		/// <summary>
		/// Calculates the Background Image location from the top left of the screen.  This obviously will be larger than just the text.
		/// </summary>
		/// <param name="graphics"></param>
		protected virtual void CalculateBackgroundImageSection(Graphics graphics)
		{
			// CalculateMiddle uses only the Width and Height of Bounds, so the control's location
			// does not shift the image.
			if(BackgroundImage!=null)
				BackgroundImageSection = CalculateMiddle(graphics, new SizeF(BackgroundImage.Size.Width, BackgroundImage.Size.Height), this.Bounds);
		}
		#endregion
		
		/// <summary>
		/// Centres size inside target and clamps each axis at 0. Example: a 60x20 image in a 100x40
		/// target starts at (20,10). An image 120 wide starts at x 0 and runs past the right edge.
		/// </summary>
		protected RectangleF CalculateMiddle(Graphics graphics, SizeF size, RectangleF target)
		{
			float	imageYCenterStart	= 0f;
			float	imageXCenterStart	 = 0f;
			float	targetHeightHalf	= target.Height / 2f;
			float	targetWidthHalf		= target.Width / 2f;
			float	sizeHeightHalf		= size.Height/ 2f;
			float	sizeWidthHalf		= size.Width / 2f;
			
			imageYCenterStart = targetHeightHalf - sizeHeightHalf;
			imageYCenterStart = (imageYCenterStart<0) ? 0 : imageYCenterStart;

			imageXCenterStart = targetWidthHalf - sizeWidthHalf;
			imageXCenterStart = (imageXCenterStart<0) ? 0 : imageXCenterStart;

			return new RectangleF(imageXCenterStart, imageYCenterStart, size.Width, size.Height);
		}

		protected Color ImageTransparencyColor(Image image)
		{
			return ImageTransparencyColor(image, 0,0);
		}

		/// <summary>
		/// GetPixel exists only on Bitmap, so the image is copied and the copy is disposed, leaving
		/// the caller's image unchanged. The pixel must lie inside the image or GetPixel throws.
		/// </summary>
		protected Color ImageTransparencyColor(Image image, int xpixel, int ypixel)
		{
			Color pixel=Color.Empty;
			Bitmap bitmap = new Bitmap(image);
			pixel=bitmap.GetPixel(xpixel,ypixel);
			bitmap.Dispose();
			return pixel;
		}
		#endregion
	}
}
