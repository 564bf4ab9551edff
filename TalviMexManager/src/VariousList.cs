using System;
using System.Drawing;
using System.Windows.Forms;
namespace TalviMex.Manager {
	/// <summary>
	/// A label that keeps at least the height its font needs.
	/// </summary>
	public class DynamicLabel : Label {
		protected override void SetBoundsCore(int x, int y, int width, int height, BoundsSpecified specified) {
			base.SetBoundsCore(x, y, width, Math.Max(height, this.PreferredHeight), specified);
		}
	}
	/// <summary>
	/// A list item drawn with its text offset by Left and Top pixels.
	/// </summary>
	public class VariousItem {
		private string text;
		private int left;
		private int top;
		public string Text {
			get {
				return this.text;
			}
		}
		public VariousItem(string text, int left, int top) {
			this.text = text;
			this.left = left;
			this.top = top;
		}
		public override string ToString() {
			return this.text;
		}
		public void Draw(DrawItemEventArgs e) {
			using (Brush brush = new SolidBrush(e.ForeColor)) {
				e.Graphics.DrawString(this.text, e.Font, brush, e.Bounds.X + this.left, e.Bounds.Y + this.top);
			}
		}
	}
	public class VariousList : ListBox {
		public VariousList() {
			this.DrawMode = DrawMode.OwnerDrawFixed;
			// Room for an item's text with its offsets.
			this.ItemHeight = this.FontHeight + 4;
		}
		/// <summary>
		/// An index past the items is ignored, so a list may be given its first selection before
		/// it is filled.
		/// </summary>
		public new int SelectedIndex {
			get {
				return base.SelectedIndex;
			}
			set {
				if (value < this.Items.Count) {
					base.SelectedIndex = value;
				}
			}
		}
		protected override void OnDrawItem(DrawItemEventArgs e) {
			e.DrawBackground();
			if (e.Index >= 0 && e.Index < this.Items.Count) {
				((VariousItem)this.Items[e.Index]).Draw(e);
			}
			base.OnDrawItem(e);
		}
	}
}
