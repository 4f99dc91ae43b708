/*
 * Shows a print document in a modal preview window of 900 by 750 pixels, centred on screen.
 */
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
			dlg.Size = new System.Drawing.Size(900, 750);
			dlg.StartPosition = FormStartPosition.CenterScreen;
			dlg.ShowDialog();
			// Reached only after the modal preview has been closed.
			dlg.Dispose();
		}
	}
}
