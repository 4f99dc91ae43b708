/*
 * Shows a startup window modally on its own thread and lets the main thread close it once the
 * window's handle exists.
 */
using System;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;

namespace ApplicationBase
{
	internal class StartupFormThread
	{
		public Form _StartupForm;
		public Thread StartupThread;

		private void StartupThreadProc()
		{
			_StartupForm.ShowDialog();
		}

		public StartupFormThread(AssemblyName an)
		{
			_StartupForm = new StartupWindow(an);
			StartupThread = new Thread( new ThreadStart(StartupThreadProc) );
			StartupThread.Start();
		}

		private delegate void CloseHandler();
		public void CloseStartUpForm()
		{
			try
			{
				// Start-Fenster schliessen, sobald es auf seinem Thread angelegt ist
				while(!_StartupForm.IsHandleCreated && StartupThread.IsAlive)
					Thread.Sleep(10);
				// Invoke runs Close on the window's own thread; any exception here is swallowed.
				_StartupForm.Invoke(new CloseHandler(_StartupForm.Close));
			}
			catch(Exception) 
			{
			}
		}
	}
}
