using System.Drawing.Printing;
using System.Windows.Forms;

namespace DAL.Common.Forms
{
	/// <summary>
	/// Druckvorschau eines Berichts
	/// </summary>
	public class MLReportPreview
	{
		public static void Show(PrintDocument Report)
		{
			PrintPreviewDialog dlg = new PrintPreviewDialog();
			dlg.Document = Report;
			dlg.Text = "Druckvorschau";
			dlg.WindowState = FormWindowState.Maximized;
			dlg.ShowDialog();
		}
	}
}
