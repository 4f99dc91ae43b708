/*
 * Shows a fixed, centred dialog with no control box, whose only content is a fill-docked notice to
 * wait while the database update runs.
 */
namespace ApplicationBase
{
	/// <summary>
	/// Hinweisfenster während des Datenbankupdates
	/// </summary>
	public class WaitUpdate : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label LabelHinweis;

		public WaitUpdate()
		{
			InitializeComponent();
		}

		#region Vom Windows Form-Designer generierter Code
		private void InitializeComponent()
		{
			this.LabelHinweis = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// LabelHinweis
			// 
			this.LabelHinweis.Dock = System.Windows.Forms.DockStyle.Fill;
			this.LabelHinweis.Name = "LabelHinweis";
			this.LabelHinweis.Text = "Das Datenbankupdate wird durchgeführt.\nBitte warten ...";
			this.LabelHinweis.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// WaitUpdate
			// 
			this.ClientSize = new System.Drawing.Size(340, 100);
			this.Controls.Add(this.LabelHinweis);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Name = "WaitUpdate";
			this.ControlBox = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Datenbankupdate";
			this.ResumeLayout(false);
		}
		#endregion
	}
}
