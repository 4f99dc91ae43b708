/*
 * Shows a borderless, centred splash form with the assembly name and a three-part version. A
 * five-second timer, started inside InitializeComponent, closes the form on its first tick.
 */
using System;
using System.Reflection;
using System.Windows.Forms;

namespace ApplicationBase
{
	/// <summary>
	/// Startfenster mit Name und Version des Programms; es schließt sich spätestens nach einigen Sekunden selbst.
	/// </summary>
	public class StartupWindow : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label LabelName;
		private System.Windows.Forms.Label LabelVersion;
		private System.Windows.Forms.Timer TimerSchliessen;

		public StartupWindow(AssemblyName an)
		{
			InitializeComponent();
			this.LabelName.Text = an.Name;
			// ToString(3) gives Major.Minor.Build, for example 2.4.17 for version 2.4.17.0.
			this.LabelVersion.Text = "Version " + an.Version.ToString(3) + "\nwird gestartet ...";
		}

		#region Vom Windows Form-Designer generierter Code
		private void InitializeComponent()
		{
			this.LabelName = new System.Windows.Forms.Label();
			this.LabelVersion = new System.Windows.Forms.Label();
			this.TimerSchliessen = new System.Windows.Forms.Timer();
			this.SuspendLayout();
			// 
			// LabelName
			// 
			this.LabelName.Font = new System.Drawing.Font("Microsoft Sans Serif", 24F, System.Drawing.FontStyle.Bold);
			this.LabelName.Location = new System.Drawing.Point(20, 20);
			this.LabelName.Name = "LabelName";
			this.LabelName.Size = new System.Drawing.Size(320, 50);
			this.LabelName.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// LabelVersion
			// 
			this.LabelVersion.Location = new System.Drawing.Point(20, 80);
			this.LabelVersion.Name = "LabelVersion";
			this.LabelVersion.Size = new System.Drawing.Size(320, 40);
			this.LabelVersion.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// TimerSchliessen
			// 
			this.TimerSchliessen.Enabled = true;
			this.TimerSchliessen.Interval = 5000;
			this.TimerSchliessen.Tick += new System.EventHandler(this.TimerSchliessen_Tick);
			// 
			// StartupWindow
			// 
			this.BackColor = System.Drawing.SystemColors.Info;
			this.ClientSize = new System.Drawing.Size(360, 140);
			this.Controls.Add(this.LabelName);
			this.Controls.Add(this.LabelVersion);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.Name = "StartupWindow";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "GalleLin";
			this.ResumeLayout(false);
		}
		#endregion

		private void TimerSchliessen_Tick(object sender, EventArgs e)
		{
			// Disabling the timer first keeps it from ticking again.
			this.TimerSchliessen.Enabled = false;
			this.Close();
		}
	}
}
