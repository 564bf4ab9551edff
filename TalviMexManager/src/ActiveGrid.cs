/*
 * A Windows Forms control that animates a field of 9-pixel cells, each randomly dark green or
 * black, with a caption that bounces across it. A timer invalidates one horizontal strip per tick,
 * moving down and wrapping back to the top. OnPaint refills only the invalidated area of an
 * off-screen bitmap through sur_paint, then copies the whole bitmap to the screen. The caption
 * moves one cell diagonally about once per sweep. A mouse press pauses or resumes the timer, and
 * StopOnStart, TimerCounter, FontSize and ActionText configure the control.
 */
namespace TalviMex.Manager
{
    using System;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Windows.Forms;

    public class ActiveGrid : Control
    {
        /// <summary>
        /// Off-screen buffer kept between paints, so areas that were not invalidated keep their
        /// earlier cells; _graphics draws into it and is replaced together with it.
        /// </summary>
        private Bitmap _bmp;
        private Graphics _graphics;
        private Brush sur_brush;
        private Brush sur_brushB;
        private Brush sur_brushG;
        private Brush sur_brushR;
        private Brush sur_brushY;
        /// <summary>
        /// Cell edge in pixels; it is also the height of the timer's strip and the caption's step
        /// per move.
        /// </summary>
        private int gridSize = 9;
        /// <summary>
        /// Caption's top-left corner; it moves by gridSize per step, in the directions held by left
        /// and bottom.
        /// </summary>
        private Point pnt = new Point(0, 0);
        private Random sur_random;
        /// <summary>
        /// Top of the next strip the timer will invalidate.
        /// </summary>
        private int sur_y;
        private Timer sur_timer;
        private string actionText;
        private int fontSize;
        /// <summary>
        /// True while the caption moves down (bottom) or right (left); they flip at the edges in
        /// OnPaint.
        /// </summary>
        private bool bottom = true;
        private bool left = true;

        public ActiveGrid()
        {
            // Placeholder buffer; OnPaint replaces it at the first paint where the control is not
            // 50×50.
            this._bmp = new Bitmap(50, 50);
            this._graphics = Graphics.FromImage(this._bmp);
            this.sur_timer = new Timer();
            this.sur_timer.Tick += new EventHandler(this.sur_timer_Tick);
            this.FontSize = 15;
            this.TimerCounter = 100;
            this.StopOnStart = false;
            this.ActionText = "TalviMex\r\nStudio";
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            // Each press toggles the animation between paused and running.
            this.sur_timer.Enabled = !this.sur_timer.Enabled;
            base.OnMouseDown(e);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Font font;
            // The buffer is rebuilt only when the control's size changed and the clip is
            // non-empty; otherwise the old buffer is kept.
            if (((this._bmp == null) || (this._bmp.Width != base.Width)) || (this._bmp.Height != base.Height))
            {
                Rectangle clipRectangle = e.ClipRectangle;
                if (clipRectangle.Width > 0)
                {
                    if (e.ClipRectangle.Height > 0)
                    {
                        if (this._bmp != null)
                        {
                            // The Graphics is disposed before the bitmap it draws on.
                            this._graphics.Dispose();
                            this._bmp.Dispose();
                        }
                        this._bmp = new Bitmap(base.Width, base.Height);
                        this._graphics = Graphics.FromImage(this._bmp);
                    }
                }
            }
            // Only the clip area gets new random cells; the rest of the buffer keeps its earlier
            // content.
            this.sur_paint(new PaintEventArgs(this._graphics, e.ClipRectangle));
            this._graphics.DrawRectangle(Pens.White, 1, 1, base.Width - 3, base.Height - 3);
            this._graphics.DrawRectangle(Pens.Black, 0, 0, base.Width - 1, base.Height - 1);
            font = new Font(FontFamily.GenericSansSerif, this.fontSize, FontStyle.Bold);
            // sur_y equals gridSize on the paint that follows the tick that invalidated the top
            // strip, so the caption moves about once per full sweep.
            if (this.sur_y == this.gridSize)
            {
                SizeF textSize = this._graphics.MeasureString(this.actionText, font);
                // The text reverses at the right edge when the next step would push it past that
                // edge, and at the left edge when X falls below one step. For example, with width
                // 200 and text 100 wide, X climbs 0, 9 … 99, then 99+9+100 = 208 > 200 turns it
                // back to 90.
                if ((this.pnt.X + this.gridSize) + textSize.Width > base.Width)
                {
                    this.left = false;
                }
                else if (this.pnt.X < this.gridSize)
                {
                    this.left = true;
                }
                if ((this.pnt.Y + this.gridSize) + textSize.Height > base.Height)
                {
                    this.bottom = false;
                }
                else if (this.pnt.Y < this.gridSize)
                {
                    this.bottom = true;
                }
                if (this.left)
                {
                    this.pnt.X += this.gridSize;
                }
                else
                {
                    this.pnt.X -= this.gridSize;
                }
                if (this.bottom)
                {
                    this.pnt.Y += this.gridSize;
                }
                else
                {
                    this.pnt.Y -= this.gridSize;
                }
            }
            // Four white copies offset one pixel diagonally, drawn under the black copy, give the
            // caption an outline.
            for (int i = -1; i <= 1; i += 2)
            {
                for (int j = -1; j <= 1; j += 2)
                {
                    this._graphics.DrawString(this.actionText, font, Brushes.White, this.pnt.X + i + 3, this.pnt.Y + j);
                }
            }
            this._graphics.DrawString(this.actionText, font, Brushes.Black, this.pnt.X + 3, this.pnt.Y);
            // The whole buffer is copied, not just the clip, so the border and caption drawn on
            // this paint are shown.
            e.Graphics.DrawImage(this._bmp, 0, 0);
            font.Dispose();
        }

        protected override void Dispose(bool disposing)
        {
            // The timer is stopped with the control, so a closed form's grid no longer ticks.
            if (disposing)
            {
                this.sur_timer.Dispose();
            }
            base.Dispose(disposing);
        }

        private void sur_paint(PaintEventArgs e)
        {
            int y;
            // The brushes and the random generator are created once, on the first paint.
            if (this.sur_random == null)
            {
                this.sur_brush = null;
                this.sur_brushG = new SolidBrush(Color.DarkGreen);
                this.sur_brushB = new SolidBrush(Color.Black);
                this.sur_brushR = new SolidBrush(Color.Red);
                this.sur_brushY = new SolidBrush(Color.Yellow);
                this.sur_random = new Random();
            }
            // Cells are laid out from the clip's top-left corner, so they line up with the timer's
            // strips, which start at multiples of gridSize.
            for (y = e.ClipRectangle.Top; y < e.ClipRectangle.Bottom; y += this.gridSize)
            {
                for (int x = e.ClipRectangle.Left; x < e.ClipRectangle.Right; x += this.gridSize)
                {
                    // Each cell is dark green or black with even odds.
                    if (this.sur_random.Next(2) == 0)
                    {
                        this.sur_brush = this.sur_brushG;
                    }
                    else
                    {
                        this.sur_brush = this.sur_brushB;
                    }
                    e.Graphics.FillRectangle(this.sur_brush, new Rectangle(x, y, x + this.gridSize, y + this.gridSize));
                }
            }
        }

        private void sur_timer_Tick(object sender, EventArgs e)
        {
            // Once sur_y passes the bottom, the sweep restarts at the top. With Height 90 the
            // strips start at 0, 9 … 90, then at 0 again.
            if (this.sur_y > base.Height)
            {
                this.sur_y = 0;
            }
            base.Invalidate(new Rectangle(0, this.sur_y, base.Width, this.gridSize));
            this.sur_y += this.gridSize;
        }

        /// <summary>
        /// Timer interval in milliseconds; Windows Forms rejects values below 1.
        /// </summary>
        public int TimerCounter
        {
            get
            {
                return this.sur_timer.Interval;
            }
            set
            {
                this.sur_timer.Interval = value;
            }
        }

        public int FontSize
        {
            get
            {
                return this.fontSize;
            }
            set
            {
                this.fontSize = value;
            }
        }

        /// <summary>
        /// Inverse of the timer's running state; setting it to false starts the animation at once,
        /// as the constructor does.
        /// </summary>
        public bool StopOnStart
        {
            get
            {
                return !this.sur_timer.Enabled;
            }
            set
            {
                this.sur_timer.Enabled = !value;
            }
        }

        public string ActionText
        {
            get
            {
                return this.actionText;
            }
            set
            {
                this.actionText = value;
            }
        }
    }
}
