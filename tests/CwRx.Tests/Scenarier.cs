/*
 * Drives the running CwRx program through its user interface as iterator scenarios, yielding
 * between steps so that whatever enumerates a scenario can resume it later. Most scenarios first
 * store a translation table with GemOversættelser; Start instead deletes Datafil, and
 * OversættelserIgen relies on what Oversættelser saved. They then wait for the main window, click
 * menus with Klik, and reach controls with Kontrol and Vindue. They assert on layout, text and the
 * CwRxDoc and CwRxTekst singletons, and end by closing the program. The wait helpers are
 * themselves iterators, re-yielded through foreach so that waits nest inside a scenario.
 */
using System;
using System.Collections;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Lydkort;
using MorseRx;
using Xunit;
using static CwRx.Tests.Scenarie;

namespace CwRx.Tests
{
	/// <summary>
	/// What a user does in the program, one scenario a test in ProgramTests. Each runs in the
	/// program's own process (Scenarie) and ends the program itself.
	/// </summary>
	public static class Scenarier
	{
		/// <summary>
		/// Window titles in the same order as the Vis menu items, so index i pairs a menu item with
		/// its window in Vis.
		/// </summary>
		private static readonly string [] titler = { "Lydkort", "Filter", "Pulser", "Modtaget tekst", "Oversat tekst" };

		private static Form Barn(string titel)
		{
			// Single throws if no child, or more than one child, has the title, so a missing or
			// duplicated window fails the test here.
			return Hoved.MdiChildren.Single(f => f.Text == titel);
		}

		private static IEnumerable VentPåHovedvinduet()
		{
			// Hoved is null until the program has created its main window. One more step is
			// yielded after it becomes visible.
			while (Hoved == null || !Hoved.Visible)
				yield return null;
			yield return null;
		}

		private static IEnumerable Vent(Func<bool> betingelse)
		{
			// Checks once per step with no timeout, so a condition that never holds keeps the
			// scenario waiting.
			while (!betingelse())
				yield return null;
		}

		/// <summary>
		/// Waits until a dialog of type T shows; Vindue&lt;T&gt;() then returns it.
		/// </summary>
		private static IEnumerable VentPåDialog<T>() where T : Form
		{
			// The dialog must both exist and be visible.
			return Vent(() => Vindue<T>() != null && Vindue<T>().Visible);
		}

		/// <summary>
		/// The word/translation pairs in the Oversættelser dialog's list, sorted.
		/// </summary>
		private static string Par(ListView liste)
		{
			// Sorting makes the string independent of the list's order; for example, 73=Hilsen
			// comes before QSL=Kvittering.
			return string.Join(";", liste.Items.Cast<ListViewItem>()
				.Select(i => i.SubItems[0].Text + "=" + i.SubItems[1].Text).OrderBy(par => par));
		}

		private static IEnumerable Pause(int ticks)
		{
			// Yields exactly ticks steps; Pause(0) yields nothing.
			for (int i = 0; i < ticks; i++)
				yield return null;
		}

		public static IEnumerable Start()
		{
			// With the data file gone, a window titled "Cw oversættelser" must appear before the
			// main window exists.
			File.Delete(Datafil);
			yield return null;
			Form advarsel = null;
			// The lambda assigns advarsel as it tests, so the found window is still at hand after
			// the loop.
			foreach (object t in Vent(() => (advarsel = VindueMedTitel("Cw oversættelser")) != null))
				yield return t;
			Assert.Null(Hoved);
			advarsel.Close();
			foreach (object t in VentPåHovedvinduet())
				yield return t;
			Assert.Equal("CwRx - N0CALL", Hoved.Text);
			Assert.True(Hoved.IsMdiContainer);
			Assert.True(Kontrol<StatusBar>(Hoved, "statusBar1").Visible);
			Assert.True(titler.All(titel => Barn(titel).Visible));
			int [] toppe = titler.Select(titel => Barn(titel).Top).ToArray();
			// The first three windows stack at 0, 150 and 300, and Oversat tekst sits directly
			// below Modtaget tekst.
			Assert.Equal(new[] { 0, 150, 300, 400, 400 + Barn("Modtaget tekst").Height }, toppe);
			Klik("Filer", "Afslut");
		}

		public static IEnumerable Vis()
		{
			GemOversættelser(new Hashtable());
			foreach (object t in VentPåHovedvinduet())
				yield return t;
			// The last menu text has a capital T, unlike its window title in titler.
			string [] punkter = { "Lydkort", "Filter", "Pulser", "Modtaget tekst", "Oversat Tekst" };
			for (int i = 0; i < punkter.Length; i++)
			{
				// Each item is clicked twice: the first click hides the window and unchecks the
				// item, and the second shows and checks it again.
				Klik("Vis", punkter[i]);
				yield return null;
				Assert.False(Barn(titler[i]).Visible);
				Assert.False(Menu("Vis", punkter[i]).Checked);
				Klik("Vis", punkter[i]);
				yield return null;
				Assert.True(Barn(titler[i]).Visible);
				Assert.True(Menu("Vis", punkter[i]).Checked);
			}
			// A window closed with its close box is hidden, and Vis shows it again.
			Barn("Lydkort").Close();
			yield return null;
			// Delivers SampleRate / 10 zero samples, a tenth of a second of input, before the
			// menu's check mark is tested.
			Morse.Aflever(new short[CwRxDoc.Instance().SampleRate / 10]);
			Assert.False(Menu("Vis", "Lydkort").Checked);
			Klik("Vis", "Lydkort");
			yield return null;
			Assert.True(Barn("Lydkort").Visible);
			Hoved.Close();
		}

		public static IEnumerable Vinduer()
		{
			GemOversættelser(new Hashtable());
			foreach (object t in VentPåHovedvinduet())
				yield return t;
			// Each window title must appear in the Vindue menu as the text after a space.
			string [] punkter = Menu("Vindue").MenuItems.Cast<MenuItem>().Select(m => m.Text).ToArray();
			Assert.True(titler.All(titel => punkter.Any(p => p.EndsWith(" " + titel))));
			Klik("Vindue", "Arranger alle");
			yield return null;
			// After Arranger alle, the windows must not all share one location.
			Assert.True(Hoved.MdiChildren.Select(f => f.Location).Distinct().Count() > 1);
			Klik("Vindue", "Opdel vandret");
			yield return null;
			Assert.True(Hoved.MdiChildren.All(f => f.Left == 0));
			// Split horizontally, all five children start at the left edge, each with its own top.
			Assert.Equal(5, Hoved.MdiChildren.Select(f => f.Top).Distinct().Count());
			Klik("Vindue", "Opdel lodret");
			yield return null;
			Assert.True(Hoved.MdiChildren.All(f => f.Top == 0));
			Assert.Equal(5, Hoved.MdiChildren.Select(f => f.Left).Distinct().Count());
			Klik("Vindue", "Standard");
			yield return null;
			// Standard is checked only through the tops of the first three windows.
			Assert.Equal(new[] { 0, 150, 300 }, titler.Take(3).Select(titel => Barn(titel).Top));
			Klik("Filer", "Afslut");
		}

		public static IEnumerable Om()
		{
			GemOversættelser(new Hashtable());
			foreach (object t in VentPåHovedvinduet())
				yield return t;
			Klik("Hjælp", "Om CwRx...");
			foreach (object t in VentPåDialog<Libraries.Forms.FormAbout>())
				yield return t;
			Libraries.Forms.FormAbout om = Vindue<Libraries.Forms.FormAbout>();
			// If the attribute is missing, GetCustomAttribute returns null and the test fails
			// here.
			string version = typeof(FormCwRx).Assembly.GetCustomAttribute<AssemblyInformationalVersionAttribute>().InformationalVersion;
			Assert.Equal("Om CwRx", om.Text);
			Assert.Equal("Version " + version, Kontrol<Label>(om, "labelVersion").Text);
			Assert.NotNull(Kontrol<PictureBox>(om, "pictureBox1").Image);
			om.Close();
			yield return null;
			Klik("Filer", "Afslut");
		}

		/// <summary>
		/// Opret, Ret, Slet and Luk; OversættelserIgen then finds the pairs after a new start.
		/// </summary>
		public static IEnumerable Oversættelser()
		{
			Hashtable tabel = new Hashtable();
			tabel.Add("QSL", "Kvittering");
			tabel.Add("73", "Hilsen");
			GemOversættelser(tabel);
			foreach (object t in VentPåHovedvinduet())
				yield return t;
			Klik("Funktioner", "Oversættelser...");
			foreach (object t in VentPåDialog<FormOversættelser>())
				yield return t;
			FormOversættelser dialog = Vindue<FormOversættelser>();
			ListView liste = Kontrol<ListView>(dialog, "listViewOversættelser");
			TextBox ord = Kontrol<TextBox>(dialog, "textBoxOrd");
			TextBox oversættelse = Kontrol<TextBox>(dialog, "textBoxOversættelse");
			Assert.Equal("73=Hilsen;QSL=Kvittering", Par(liste));

			// Opret with only the word filled in adds nothing, so the count stays at 2 until a
			// translation is given.
			ord.Text = "QTH";
			Kontrol<Button>(dialog, "buttonOpret").PerformClick();
			Assert.Equal(2, liste.Items.Count);
			oversættelse.Text = "Location";
			Kontrol<Button>(dialog, "buttonOpret").PerformClick();
			liste.Items.Cast<ListViewItem>().Single(i => i.Text == "QSL").Selected = true;
			// The step after selecting QSL gives the dialog a turn before Ret uses the selection.
			yield return null;
			oversættelse.Text = "Kort";
			Kontrol<Button>(dialog, "buttonRet").PerformClick();
			liste.Items.Cast<ListViewItem>().Single(i => i.Text == "73").Selected = true;
			Kontrol<Button>(dialog, "buttonSlet").PerformClick();
			Assert.Equal("QSL=Kort;QTH=Location", Par(liste));
			Kontrol<Button>(dialog, "buttonLuk").PerformClick();
			yield return null;

			// "qth" in lower case finds the translation stored as QTH. The deleted 73 gives an
			// empty string.
			Assert.Equal("Location", CwRxTekst.Instance().Oversæt("qth"));
			Assert.Equal("", CwRxTekst.Instance().Oversæt("73"));
			Klik("Filer", "Afslut");
		}

		public static IEnumerable OversættelserIgen()
		{
			// No table is stored here, so the pairs come from the file that Oversættelser left
			// behind; this scenario must run after it.
			yield return null;
			foreach (object t in VentPåHovedvinduet())
				yield return t;
			Klik("Funktioner", "Oversættelser...");
			foreach (object t in VentPåDialog<FormOversættelser>())
				yield return t;
			FormOversættelser dialog = Vindue<FormOversættelser>();
			Assert.Equal("QSL=Kort;QTH=Location", Par(Kontrol<ListView>(dialog, "listViewOversættelser")));
			dialog.Close();
			yield return null;
			Klik("Filer", "Afslut");
		}

		/// <summary>
		/// Clicked twice, the test queue decodes "A" each time.
		/// </summary>
		public static IEnumerable TestQueue()
		{
			GemOversættelser(new Hashtable());
			foreach (object t in VentPåHovedvinduet())
				yield return t;
			// Two clicks decode "A" twice, giving "AA" and a tempo of 15 in the status bar.
			Klik("Funktioner", "Test detektering queue");
			Klik("Funktioner", "Test detektering queue");
			yield return null;
			Assert.Equal("Tempo: 15", Kontrol<StatusBar>(Hoved, "statusBar1").Panels[0].Text);
			Assert.Equal("AA", Kontrol<TextBox>(Barn("Modtaget tekst"), "textBoxTekst").Text);
			// The Pulser window draws a bar, as wide as one pixel for each 200 of its width, for each
			// element left in the queue.
			Form pulser = Barn("Pulser");
			Bitmap billede = new Bitmap(pulser.ClientSize.Width, pulser.ClientSize.Height);
			pulser.DrawToBitmap(billede, new Rectangle(Point.Empty, billede.Size));
			// Counts the columns in pixel row 1 whose red differs from their blue, which are taken
			// as bar columns. For example, a width of 450 gives 2 columns per element, so 3 queued
			// elements give 6.
			int søjler = Enumerable.Range(0, billede.Width).Count(x => billede.GetPixel(x, 1).R != billede.GetPixel(x, 1).B);
			Assert.Equal(CwRxDoc.Instance().CwRxBuffer.Count * Math.Max(1, pulser.Width / 200), søjler);
			Klik("Filer", "Afslut");
		}

		/// <summary>
		/// Ends with capture running, through Filer > Afslut.
		/// </summary>
		public static IEnumerable Optagelse()
		{
			GemOversættelser(new Hashtable());
			foreach (object t in VentPåHovedvinduet())
				yield return t;
			CwRxDoc doc = CwRxDoc.Instance();
			doc.AntalVisteSekunder = 1;
			int buffere = 0, ændringer = 0, størsteNummer = 0;
			bool rundt = false;
			SoundIn.NyBuffer += e => buffere++;
			doc.Changed += e =>
			{
				ændringer++;
				// rundt turns true the first time the buffer number falls below the highest number
				// seen, as in 0, 1, 2, then 0 again.
				rundt |= doc.AktueltBufferNummer < størsteNummer;
				størsteNummer = Math.Max(størsteNummer, doc.AktueltBufferNummer);
			};
			// Stop then Start restarts capture with both handlers already attached, so every new
			// buffer is counted.
			Klik("Funktioner", "Stop");
			Klik("Funktioner", "Start");
			foreach (object t in Vent(() => rundt))
				yield return t;
			// Each captured buffer must raise exactly one Changed, and the numbers must run up to
			// AntalKaldPrBuffer - 1.
			Assert.Equal(buffere, ændringer);
			Assert.Equal(doc.AntalKaldPrBuffer - 1, størsteNummer);

			Klik("Funktioner", "Stop");
			// Four steps let buffers still on their way arrive before the count is taken; ten more
			// steps must then add none.
			foreach (object t in Pause(4))
				yield return t;
			int efterStop = buffere;
			foreach (object t in Pause(10))
				yield return t;
			Assert.Equal(efterStop, buffere);
			Klik("Funktioner", "Start");
			foreach (object t in Vent(() => buffere > efterStop))
				yield return t;
			// Exits while capture is running.
			Klik("Filer", "Afslut");
		}

		public static IEnumerable LukHovedvinduet()
		{
			GemOversættelser(new Hashtable());
			foreach (object t in VentPåHovedvinduet())
				yield return t;
			// Ends through the window's own Close instead of the Afslut menu item.
			Hoved.Close();
		}

		/// <summary>
		/// A received word shows as its translation in Oversat tekst once it is finished, and as
		/// received in Modtaget tekst. Rediger > Slet alt empties both.
		/// </summary>
		public static IEnumerable TekstVinduer()
		{
			Hashtable tabel = new Hashtable();
			tabel.Add("QTH", "Location");
			GemOversættelser(tabel);
			foreach (object t in VentPåHovedvinduet())
				yield return t;
			TextBox modtaget = Kontrol<TextBox>(Barn("Modtaget tekst"), "textBoxTekst");
			TextBox oversat = Kontrol<TextBox>(Barn("Oversat tekst"), "textBoxTekst");
			// The asserts follow Aflever with no yield in between, so the text boxes are expected
			// to be filled by the time Aflever returns. Trim ignores surrounding whitespace.
			Morse.Aflever(Morse.Samples("QTH DE OZ1ABC"));
			Assert.Equal("QTH DE OZ1ABC", modtaget.Text.Trim());
			Assert.Equal("Location DE OZ1ABC", oversat.Text.Trim());
			Klik("Rediger", "Slet alt");
			yield return null;
			// After Slet alt both boxes must be exactly empty, with no Trim.
			Assert.Equal("", modtaget.Text);
			Assert.Equal("", oversat.Text);
			Klik("Filer", "Afslut");
		}

		/// <summary>
		/// The line is pressed on itself in Lydkort, and put high in the picture in Filter, where it
		/// stays and gives a high sluggishness, as the slider does.
		/// </summary>
		public static IEnumerable Linjer()
		{
			GemOversættelser(new Hashtable());
			foreach (object t in VentPåHovedvinduet())
				yield return t;
			Label linje = Kontrol<Label>(Barn("Lydkort"), "labelLinie");
			int top = linje.Top;
			// A press at y 0 on the Lydkort line must leave the line where it was.
			Tryk(linje, 0);
			Assert.Equal(top, linje.Top);

			Form filter = Barn("Filter");
			// A press a quarter of the way down the Filter picture must move the line to within 2
			// pixels of that point and set the sluggishness above half its maximum.
			int y = Kontrol<PictureBox>(filter, "picLydkort").ClientSize.Height / 4;
			Tryk(Kontrol<PictureBox>(filter, "picLydkort"), y);
			Assert.InRange(Kontrol<Label>(filter, "labelLinie").Top, y - 2, y + 2);
			Assert.True(CwRxDoc.Instance().TraeghedValue > CwRxDoc.Instance().TraeghedMax / 2);
			Klik("Filer", "Afslut");
		}

		public static IEnumerable Indstillinger()
		{
			GemOversættelser(new Hashtable());
			foreach (object t in VentPåHovedvinduet())
				yield return t;
			// The first pass expects the default of 10, sets 5 and presses OK. The second pass
			// sees 5, sets 7 and cancels, so both passes end at 5.
			foreach (bool ok in new[] { true, false })
			{
				Klik("Funktioner", "Indstillinger...");
				foreach (object t in VentPåDialog<FormIndstillinger>())
					yield return t;
				FormIndstillinger dialog = Vindue<FormIndstillinger>();
				NumericUpDown sekunder = Kontrol<NumericUpDown>(dialog, "numericSekunder");
				Assert.Equal(ok ? 10 : 5, sekunder.Value);
				sekunder.Value = ok ? 5 : 7;
				Kontrol<Button>(dialog, ok ? "buttonOK" : "buttonAnnuller").PerformClick();
				// Waits for the dialog to hide before reading the document's value.
				foreach (object t in Vent(() => !dialog.Visible))
					yield return t;
				Assert.Equal(5, CwRxDoc.Instance().AntalVisteSekunder);
			}
			Klik("Filer", "Afslut");
		}
	}
}
