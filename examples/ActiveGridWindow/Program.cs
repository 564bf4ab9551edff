using System;
using System.Drawing;
using System.Windows.Forms;
using TalviMex.Manager;

// A window showing an ActiveGrid; a click on the grid pauses or resumes it.
static class Program {
	[STAThread]
	static void Main() {
		Form form = new Form();
		form.Text = "ActiveGrid";
		form.ClientSize = new Size(240, 160);
		ActiveGrid grid = new ActiveGrid();
		grid.Dock = DockStyle.Fill;
		form.Controls.Add(grid);
		Application.Run(form);
	}
}
