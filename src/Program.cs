using System;
using System.Globalization;
using System.Threading;
using System.Windows.Forms;

namespace Selnotor
{
    static class Program
    {
		/// <summary>
		/// Kept in a static field so the mutex stays referenced for the whole run.
		/// </summary>
		static Mutex s_Mutex;

		/// <summary>
		/// The main entry point for the application.
		/// </summary>
		[STAThread]
        static void Main(string[] args)
        {
			bool bOnlyInstance;
			// A Local\ name limits the check to the current session, so another logged-on user can
			// run their own copy; createdNew is false when this session already holds the mutex.
			s_Mutex = new Mutex(false, "Local\\MyAppName{A6F214AB-669D-41B2-9F30-8DD5E5AC9AE1}", out bOnlyInstance);
			if (!bOnlyInstance)
			{
				frmMainProgPrompt dlg = new frmMainProgPrompt();
				dlg.ShowDialog();
			}
			else
			{
				// The files store numbers with a dot, so they are read and written alike whatever this machine's culture.
				CultureInfo.DefaultThreadCurrentCulture = Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
				Application.EnableVisualStyles();
				Application.SetCompatibleTextRenderingDefault(false);
				PdfSharp.Fonts.GlobalFontSettings.FontResolver = new PdfSharp.Snippets.Font.FailsafeFontResolver();
				GlobalClass.DlgMain = new frmMain();
				SelnotorWCFThreadHost host = new SelnotorWCFThreadHost();
				// Blocks until the main window closes; only then is the host stopped.
				Application.Run(GlobalClass.DlgMain);
				host.Stop();
				Thread.Sleep(100);
			}
        }
    }
}
