using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows.Forms;
using Xunit;

namespace CwRx.Tests
{
	/// <summary>
	/// Starts the program as FormCwRx.Main does, in a process of its own, and drives it from a timer
	/// on its UI thread. A scenario in Scenarier is an iterator: the part before its first yield runs
	/// before Main, and each yield waits one tick.
	/// </summary>
	public static class Scenarie
	{
		private static IEnumerator trin;
		private static bool færdig = false;
		private static int ticks = 0;
		private const int sekund = 20;

		/// <summary>
		/// The program runs in a domain of its own with CwRx.exe as its entry assembly and
		/// CwRx.exe.config as its configuration, as when CwRx.exe is started.
		/// </summary>
		[STAThread]
		public static int Main(string [] args)
		{
			AppDomainSetup opsætning = new AppDomainSetup();
			opsætning.ApplicationBase = AppDomain.CurrentDomain.BaseDirectory;
			opsætning.ConfigurationFile = Path.Combine(opsætning.ApplicationBase, "CwRx.exe.config");
			AppDomain program = AppDomain.CreateDomain("CwRx", null, opsætning);
			program.SetData("scenarie", args[0]);
			program.DoCallBack(new CrossAppDomainDelegate(KørProgrammet));
			bool færdigt = (bool)program.GetData("færdig");
			// Unloading finalizes the program's objects, as its end does.
			AppDomain.Unload(program);
			if (!færdigt)
			{
				Console.Error.WriteLine("The program ended before the scenario did.");
				return 2;
			}
			return 0;
		}

		private static void KørProgrammet()
		{
			string navn = (string)AppDomain.CurrentDomain.GetData("scenarie");
			trin = ((IEnumerable)typeof(Scenarier).GetMethod(navn).Invoke(null, null)).GetEnumerator();
			trin.MoveNext();
			// An error in the program ends it at once instead of waiting in an error dialog.
			Application.SetUnhandledExceptionMode(UnhandledExceptionMode.ThrowException);
			Timer timer = new Timer();
			timer.Interval = 50;
			timer.Tick += new EventHandler(timer_Tick);
			timer.Start();
			AppDomain.CurrentDomain.ExecuteAssembly(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "CwRx.exe"));
			AppDomain.CurrentDomain.SetData("færdig", færdig);
		}

		/// <summary>
		/// A scenario ends the program itself, with Filer > Afslut or by closing the main window.
		/// </summary>
		private static void timer_Tick(object sender, EventArgs e)
		{
			try
			{
				ticks++;
				if (færdig)
				{
					if (ticks > 5 * sekund)
						throw new TimeoutException("The program did not end after the scenario.");
					return;
				}
				if (ticks > 60 * sekund)
					throw new TimeoutException("The scenario did not finish within a minute.");
				if (!trin.MoveNext())
				{
					færdig = true;
					ticks = 0;
				}
			}
			catch (Exception fejl)
			{
				Console.Error.WriteLine(fejl);
				Environment.Exit(1);
			}
		}

		/// <summary>
		/// Runs a scenario in a new process and fails with its output when it fails.
		/// </summary>
		public static void Kør(string navn)
		{
			string exe = new Uri(Assembly.GetExecutingAssembly().CodeBase).LocalPath;
			ProcessStartInfo info = Type.GetType("Mono.Runtime") != null
				? new ProcessStartInfo("mono", "\"" + exe + "\" " + navn)
				: new ProcessStartInfo(exe, navn);
			info.UseShellExecute = false;
			info.RedirectStandardError = true;
			info.WorkingDirectory = Path.GetDirectoryName(exe);
			using (Process p = Process.Start(info))
			{
				string fejl = p.StandardError.ReadToEnd();
				Assert.True(p.WaitForExit(90000), navn + " did not end.");
				Assert.True(p.ExitCode == 0, navn + " failed (" + p.ExitCode + "): " + fejl);
			}
		}

		#region Hjælpere til scenarierne
		public static FormCwRx Hoved
		{
			get { return Application.OpenForms.OfType<FormCwRx>().FirstOrDefault(); }
		}

		public static T Vindue<T>() where T : Form
		{
			return Application.OpenForms.OfType<T>().FirstOrDefault();
		}

		public static Form VindueMedTitel(string titel)
		{
			return Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Text == titel);
		}

		public static T Kontrol<T>(Control forælder, string navn) where T : Control
		{
			return (T)forælder.Controls.Find(navn, true).Single();
		}

		public static MenuItem Menu(params string [] sti)
		{
			Menu menu = Hoved.Menu;
			foreach (string tekst in sti)
				menu = menu.MenuItems.Cast<MenuItem>().Single(m => m.Text.Replace("&", "") == tekst);
			return (MenuItem)menu;
		}

		/// <summary>
		/// Clicks after the tick, so a dialog that the click opens doesn't hold up the timer.
		/// </summary>
		public static void Klik(params string [] sti)
		{
			Hoved.BeginInvoke(new MethodInvoker(Menu(sti).PerformClick));
		}

		/// <summary>
		/// Presses the left mouse button at y in the control, as the system reports it.
		/// </summary>
		public static void Tryk(Control kontrol, int y)
		{
			typeof(Control).GetMethod("OnMouseDown", BindingFlags.NonPublic | BindingFlags.Instance)
				.Invoke(kontrol, new object[] { new MouseEventArgs(MouseButtons.Left, 1, 5, y, 0) });
		}

		/// <summary>
		/// The program's translation file, named as CwRxTekst names it.
		/// </summary>
		public static string Datafil
		{
			get { return Application.StartupPath + @"\CwOversættelser.dat"; }
		}

		public static void GemOversættelser(Hashtable tabel)
		{
			using (FileStream fs = new FileStream(Datafil, FileMode.Create))
				new BinaryFormatter().Serialize(fs, tabel);
		}
		#endregion
	}
}
