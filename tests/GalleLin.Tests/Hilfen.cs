/*
 * Testdatenbank creates a SQLite database in a fresh temporary server folder from the script in
 * the output folder, opens it through ServerConnection and lets the program's own DatabaseUpdate
 * turn it into a company. Bediener answers the program's windows from a background thread: it
 * polls Application.OpenForms, matches each step against a text description of every visible form
 * and runs the step's action on that form's UI thread. Tests must not run in parallel, since the
 * error hook is static and a Bediener acts on any open window.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using DBAL;
using DAL.Masterdaten;
using DAL.Firmendaten;
using Mono.Data.Sqlite;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace GalleLin.Tests
{
	/// <summary>Ein Server des Stand-ins mit der Datenbank GalleLin aus db/GalleLin.sql, und die Firma darauf.</summary>
	public static class Testdatenbank
	{
		public static string Ordner
		{
			get { return AppDomain.CurrentDomain.BaseDirectory; }
		}

		/// <summary>Neuer Serverordner; die Datenbank hat die Version major.minor.build.</summary>
		public static string NeuerServer(int Major, int Minor, int Build)
		{
			// A new GUID name per call keeps every test on its own database file.
			string Server = Path.Combine(Path.GetTempPath(), "gallelin-test-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(Server);
			using(SqliteConnection c = new SqliteConnection("Data Source=" + Path.Combine(Server, "GalleLin.db")))
			{
				c.Open();
				new SqliteCommand(File.ReadAllText(Path.Combine(Ordner, "GalleLin.sql")), c).ExecuteNonQuery();
				// The whole script runs as one command; then every VERSION row gets the requested
				// numbers.
				new SqliteCommand("UPDATE VERSION SET Major=" + Major + ", Minor=" + Minor + ", Build=" + Build, c).ExecuteNonQuery();
			}
			return Server;
		}

		public static ServerConnection Verbinden(string Server)
		{
			// The caller owns the open connection and closes it.
			ServerConnection con = new ServerConnection();
			con.Info = new ServerConnectionInfo(Server, new LoginInfo("sa", "geheim"));
			con.Open();
			return con;
		}

		/// <summary>Die Firma auf einem neuen Server, ihre Tabellen durch das Datenbankupdate des Programms angelegt.</summary>
		public static FirmenDaten Firma()
		{
			ServerConnection con = Verbinden(NeuerServer(13, 2, 30));
			MasterDaten md = new MasterDaten(con.CurrentDatabase);
			// The database starts at 13.2.30 and the program's update, given the program
			// assembly's name, creates the company tables; the first listed company is used.
			new DAL.DatabaseUpdate.DatabaseUpdate(con.CurrentDatabase, md, typeof(Programm).Assembly.GetName()).PerformUpdate(false);
			return new FirmenDaten(con.CurrentDatabase, md.Firmen[0]);
		}

		public static void Sql(FirmenDaten fd, string SQL)
		{
			// The company's table names replace the placeholders before the statement is sent, as
			// in Wert.
			fd.Database.ServerConnection.ExecuteSQLQuery(fd.Tabellennamen.ReplaceTablenames(SQL));
		}

		public static object Wert(FirmenDaten fd, string SQL)
		{
			return fd.Database.ServerConnection.ExecuteScalar(fd.Tabellennamen.ReplaceTablenames(SQL));
		}
	}

	/// <summary>
	/// Bedient die Fenster des Programms wie ein Benutzer, Schritt für Schritt aus einem eigenen Thread.
	/// Ein Schritt "Erkennung|Aktion": Erkennung steht im Typnamen, Titel, Meldungstext oder in einer Liste des Fensters;
	/// Aktion: "Name=Wert;...;Knopf" (Felder setzen, dann den Knopf mit dieser Aufschrift drücken), "{F7}" (eine Taste) oder "Close".
	/// Jedes bediente Fenster wird protokolliert. Fehlt ein Fenster, werden alle offenen geschlossen.
	/// </summary>
	public class Bediener
	{
		private string[] _Schritte;
		public readonly List<string> Protokoll = new List<string>();
		private Thread _Thread;

		public Bediener(params string[] Schritte)
		{
			this._Schritte = Schritte;
			// The thread starts at construction, so steps run alongside the caller; as a
			// background thread it does not keep the process alive.
			this._Thread = new Thread(this.Ablauf);
			this._Thread.IsBackground = true;
			this._Thread.Start();
		}

		public void Warten()
		{
			// Join returns after at most 60 seconds even if steps remain; Protokoll then holds
			// only what was done so far.
			this._Thread.Join(60000);
		}

		/// <summary>Im AppDomain des Programms: Schritte aus GetData("Schritte"), Protokoll nach SetData("Protokoll").</summary>
		public static void StartInDomain()
		{
			// Runs inside the target domain via DoCallBack; the instance is kept in that domain's
			// data so ProtokollInDomain, called later there, can wait for it and return its log.
			Bediener b = new Bediener((string[])AppDomain.CurrentDomain.GetData("Schritte"));
			AppDomain.CurrentDomain.SetData("Bediener", b);
		}

		public static string[] ProtokollInDomain()
		{
			Bediener b = (Bediener)AppDomain.CurrentDomain.GetData("Bediener");
			b.Warten();
			return b.Protokoll.ToArray();
		}

		public static string Beschreibung(Form f)
		{
			// Example: a form with one combo box listing two entries gives "TypeName | Title |
			// entry1 | entry2"; forms with a private msgbox_text field add that text.
			string s = f.GetType().Name + " | " + f.Text;
			FieldInfo Meldung = f.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
			if(Meldung != null) s += " | " + Meldung.GetValue(f);
			foreach(Control c in Alle(f))
			{
				ComboBox cb = c as ComboBox;
				if(cb != null) foreach(object o in cb.Items) s += " | " + o;
			}
			return s;
		}

		private static IEnumerable<Control> Alle(Control c)
		{
			// Depth-first: each control is yielded before its own children.
			foreach(Control k in c.Controls)
			{
				yield return k;
				foreach(Control kk in Alle(k)) yield return kk;
			}
		}

		private void Ablauf()
		{
			foreach(string Schritt in this._Schritte)
			{
				// Only the first '|' splits; a step without '|' fails on t[1] inside the try below
				// and is logged as FEHLER.
				string[] t = Schritt.Split(new char[] { '|' }, 2);
				Form f = this.Suchen(t[0]);
				if(f == null)
				{
					this.Protokoll.Add("FEHLT: " + Schritt);
					// Closing every window lets a caller blocked on a modal dialog return; later
					// steps are skipped.
					this.AllesSchliessen();
					return;
				}
				string Text = "";
				// The description is read synchronously, but the action is posted with
				// BeginInvoke: an action that opens a modal dialog would otherwise block this
				// thread, which must find and answer that dialog next.
				f.Invoke((MethodInvoker)delegate { Text = Beschreibung(f); });
				this.Protokoll.Add(Text);
				f.BeginInvoke((MethodInvoker)delegate
				{
					try { Ausführen(f, t[1]); }
					catch(Exception ex) { this.Protokoll.Add("FEHLER: " + ex.Message); }
				});
				Thread.Sleep(300);
			}
		}

		private Form Suchen(string Erkennung)
		{
			// 300 polls of 100 ms give each window about 30 seconds to appear.
			for(int i = 0; i < 300; i++)
			{
				Thread.Sleep(100);
				foreach(Form f in OffeneFenster())
				{
					// Null entries come from forms closed between counting and copying in
					// OffeneFenster.
					if(f == null || !f.IsHandleCreated || !f.Visible || f.GetType().Name == "StartupWindow") continue;
					string Text = "";
					try { f.Invoke((MethodInvoker)delegate { Text = Beschreibung(f); }); }
					catch(Exception) { continue; }
					// Matching is by substring and the first hit wins, so "LoginDialog" also
					// matches an open ServerLoginDialog.
					if(Text.Contains(Erkennung)) return f;
				}
			}
			return null;
		}

		private static void Ausführen(Form f, string Aktion)
		{
			if(Aktion == "Close") { f.Close(); return; }
			if(Aktion.StartsWith("{"))
			{
				// "{F7}" becomes Keys.F7 and goes through the form's protected ProcessDialogKey,
				// as a key press would.
				Keys Taste = (Keys)Enum.Parse(typeof(Keys), Aktion.Trim('{', '}'));
				f.GetType().GetMethod("ProcessDialogKey", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(f, new object[] { Taste });
				return;
			}
			foreach(string Teil in Aktion.Split(';'))
			{
				int i = Teil.IndexOf('=');
				// "Name=Wert" sets the text of the first control of that name anywhere in the
				// form; i > 0 requires a name before '='.
				if(i > 0)
				{
					Control[] c = f.Controls.Find(Teil.Substring(0, i), true);
					c[0].Text = Teil.Substring(i + 1);
					continue;
				}
				foreach(Control c in Alle(f))
				{
					// A click ends the action, so parts after the button are not processed.
					if(c is Button && c.Text == Teil) { ((Button)c).PerformClick(); return; }
					if(c is LinkLabel && c.Text == Teil)
					{
						f.GetType().GetMethod("LinkLabelLogin_LinkClicked", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(f, new object[] { c, null });
						return;
					}
				}
				// Ablauf catches this and logs it as FEHLER.
				throw new InvalidOperationException("Kein Knopf '" + Teil + "' in " + Beschreibung(f));
			}
		}

		private static Form[] OffeneFenster()
		{
			Form[] Offen = new Form[Application.OpenForms.Count];
			// If a form opens between Count and CopyTo the array is too small; the empty result
			// lets the next poll retry.
			try { ((System.Collections.ICollection)Application.OpenForms).CopyTo(Offen, 0); }
			catch(Exception) { return new Form[0]; }
			return Offen;
		}

		private void AllesSchliessen()
		{
			// For about 30 seconds every open form is closed again, also dialogs that open in
			// response to earlier closes.
			for(int i = 0; i < 100; i++)
			{
				Thread.Sleep(300);
				foreach(Form f in OffeneFenster())
				{
					try { if(f != null && f.IsHandleCreated) f.Invoke((MethodInvoker)delegate { f.Close(); }); }
					catch(Exception) {}
				}
			}
		}
	}
}
