using System;
using System.Windows.Forms;
using DAL.Masterdaten;

namespace GalleLin
{
	/// <summary>
	/// Der Start von GalleLin: Anmeldung über ApplicationBase, dann das Hauptfenster
	/// </summary>
	public class Programm : ApplicationBase.ApplicationBase
	{
		[STAThread]
		public static int Main()
		{
			Application.EnableVisualStyles();
			return new Programm().StartUpLogin();
		}

		public override int MainFunction(MasterDaten md, BenutzerItemView Benutzer)
		{
			using(HauptFenster Fenster = new HauptFenster(this._Server.CurrentDatabase, md, Benutzer))
				Fenster.ShowDialog();
			return 0;
		}
	}
}
