using System;
using System.Windows.Forms;

namespace DBAL.Forms
{
	/// <summary>
	/// Zeigt einen Fehler des Datenbankservers
	/// </summary>
	public class ServerErrorDialog
	{
		public static void ServerErrorHandler(Exception ex)
		{
			MessageBox.Show(ex.Message, "Fehler des Datenbankservers", MessageBoxButtons.OK, MessageBoxIcon.Error);
		}
	}
}
