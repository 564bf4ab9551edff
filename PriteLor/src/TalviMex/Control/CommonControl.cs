/*
 * Regions of a worksheet that paint through a single virtual Draw method. OnPaint calls it for the
 * screen, and GetImage calls it for an offscreen bitmap, so both show the same picture.
 * TextControl resizes itself to fit its text whenever the text changes. PlotControl draws a framed
 * area with axes and tick marks. PictureControl shows a bitmap and takes on that bitmap's size.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace TalviMex.Control
{
	/// <summary>
	/// A region of a worksheet. It paints itself through Draw, so GetImage gives the same picture
	/// as the screen.
	/// </summary>
	public class CommonControl : System.Windows.Forms.Control
	{
		public Color TextColor = Color.Black;

		public CommonControl()
		{
			this.BackColor = Color.White;
			// This goes through the FontHeight setter below, so every region starts with the
			// generic monospaced font at 10 points.
			this.FontHeight = 10;
			// Double buffering draws off screen before showing. ResizeRedraw repaints the whole
			// region on every resize, which the centred plot axes depend on.
			this.SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw, true);
		}

		/// <summary>
		/// Size of the region's monospaced font in points.
		/// </summary>
		public new int FontHeight
		{
			// The point size is rounded, so a font of 9.75 points reads back as 10.
			get { return (int)System.Math.Round(this.Font.SizeInPoints); }
			set { this.Font = new Font(FontFamily.GenericMonospace, value); }
		}

		public Bitmap GetImage()
		{
			// A Bitmap cannot have a zero width or height, so a 0×0 region gives a 1×1 image.
			Bitmap image = new Bitmap(System.Math.Max(this.Width, 1), System.Math.Max(this.Height, 1));
			using (Graphics g = Graphics.FromImage(image))
			{
				// A new bitmap starts transparent, so it is filled with BackColor to match what
				// the screen shows behind the drawing.
				g.Clear(this.BackColor);
				this.Draw(g);
			}
			return image;
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			this.Draw(e.Graphics);
		}

		protected virtual void Draw(Graphics g)
		{
			using (Brush brush = new SolidBrush(this.TextColor))
			{
				// The text is drawn 2 pixels in from the corner. FitText adds 4 pixels, which
				// leaves a 2-pixel margin on each side.
				g.DrawString(this.Text, this.Font, brush, 2, 2);
			}
		}

		/// <summary>
		/// Sizes the region to the text it shows.
		/// </summary>
		protected void FitText(string text)
		{
			using (Bitmap b = new Bitmap(1, 1))
			using (Graphics g = Graphics.FromImage(b))
			{
				SizeF size = g.MeasureString(text, this.Font);
				// The measured size is cut down to whole pixels, then 4 is added for the margins
				// of Draw. For example, 57.6×15.2 becomes 61×19.
				this.Size = new Size((int)size.Width + 4, (int)size.Height + 4);
			}
		}
	}

	public class TextControl : CommonControl
	{
		protected override void OnTextChanged(EventArgs e)
		{
			base.OnTextChanged(e);
			// Each change of Text resizes the region first and then repaints it.
			this.FitText(this.Text);
			this.Invalidate();
		}
	}

	/// <summary>
	/// A framed plot area with its axes.
	/// </summary>
	public class PlotControl : CommonControl
	{
		public PlotControl()
		{
			this.Size = new Size(240, 160);
		}

		protected override void Draw(Graphics g)
		{
			// The frame is inset 8 pixels. For the default 240×160 region, the area is (8, 8, 223,
			// 143); its right edge is at 231 and its bottom at 151.
			Rectangle area = new Rectangle(8, 8, this.Width - 17, this.Height - 17);
			// This is the centre of the frame. For 240×160, x = 8 + 111 = 119 and y = 8 + 71 = 79.
			int x = area.Left + area.Width / 2, y = area.Top + area.Height / 2;
			g.DrawLine(Pens.Gray, area.Left, y, area.Right, y);
			g.DrawLine(Pens.Gray, x, area.Top, x, area.Bottom);
			// Nine ticks are drawn on each axis, a tenth of the frame apart, including one at the
			// centre. With a width of 223, the step is i·223/10 in integer division, so i = 1
			// gives 22 and i = −4 gives −89.
			for (int i = -4; i <= 4; i++)
			{
				g.DrawLine(Pens.Gray, x + i * area.Width / 10, y - 2, x + i * area.Width / 10, y + 2);
				g.DrawLine(Pens.Gray, x - 2, y + i * area.Height / 10, x + 2, y + i * area.Height / 10);
			}
			g.DrawRectangle(Pens.Black, area);
		}
	}

	public class PictureControl : CommonControl
	{
		private Bitmap image;

		public Bitmap Image
		{
			get { return this.image; }
			set
			{
				this.image = value;
				// The region takes the size of the image, so the whole bitmap is shown with no
				// scaling.
				this.Size = value.Size;
				this.Invalidate();
			}
		}

		public Bitmap ExportImage()
		{
			// The caller gets a separate copy that it can dispose without affecting the region's
			// own bitmap.
			return new Bitmap(this.image);
		}

		protected override void Draw(Graphics g)
		{
			g.DrawImage(this.image, 0, 0, this.image.Width, this.image.Height);
		}
	}
}
