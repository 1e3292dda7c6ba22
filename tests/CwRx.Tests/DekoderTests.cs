/*
 * Tests the decoder chain on the shared CwRxDoc instance, so every test starts by resetting it.
 * The constructor sets fixed sensitivity, inertia and level values, feeds a second of silence,
 * empties the queue and subscribes to Nytekst. Tests feed synthesized Morse through Morse.Aflever.
 * They then check the text gathered in modtaget, the queue, SignalOn or Tempo. Separate tests
 * cover SoundIn over a WAV file and the Morse lookup classes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Lydkort;
using MorseRx;
using Xunit;

namespace CwRx.Tests
{
	/// <summary>
	/// The document's signal chain and decoder with the settings that the Lydkort and Filter
	/// windows give it at the start, and the capture and Morse classes under it.
	/// </summary>
	public class DekoderTests : IDisposable
	{
		private CwRxDoc doc = CwRxDoc.Instance();
		private StringBuilder modtaget = new StringBuilder();

		public DekoderTests()
		{
			doc.FoelsomhedValue = 25;
			doc.TraeghedValue = 25;
			doc.LydkortLevel = 2800;
			// Runs the signal state left by an earlier test through a second of silence before the
			// queue is cleared.
			Morse.Aflever(new short[doc.SampleRate]);
			doc.CwRxBuffer.Clear();
			// The document outlives each test instance, so Dispose must remove this handler, or
			// old instances would keep appending.
			doc.Nytekst += new NytekstEventHandler(doc_Nytekst);
		}

		public void Dispose()
		{
			doc.Nytekst -= new NytekstEventHandler(doc_Nytekst);
		}

		private void doc_Nytekst(EventArgs e)
		{
			modtaget.Append(doc.ModtagetTekst);
		}

		[Fact]
		public void MorseSamplesBlivTilTekst()
		{
			Morse.Aflever(Morse.Samples("CQ DE OZ1ABC"));
			// Trim drops the spaces around the words; the dot that Samples appends is not expected
			// in the text.
			Assert.Equal("CQ DE OZ1ABC", modtaget.ToString().Trim());
		}

		[Fact]
		public void LinjenOverTonensNiveauStopperDekodningenIndtilFølsomhedenHæves()
		{
			// The peak of the 4000-amplitude tone stays under 4500 at sensitivity 25, so no block
			// counts as sound and nothing is queued.
			doc.LydkortLevel = 4500;
			Morse.Aflever(Morse.Samples("CQ"));
			Assert.Equal("", modtaget.ToString());
			Assert.Empty(doc.CwRxBuffer);

			// A higher sensitivity scales the level up, so the same tone now passes 4500 and
			// decodes.
			doc.FoelsomhedValue = 50;
			Morse.Aflever(Morse.Samples("CQ"));
			Assert.Equal("CQ", modtaget.ToString().Trim());
		}

		[Fact]
		public void Trægheden_FrasortererKlikKortereEndTraeghedValue()
		{
			short [] samples = Morse.Samples("T");
			// Keeps 20 points of tone and silences the rest; the signal level then rises by at
			// most 20, never passing TraeghedValue 25, and falls back to 0.
			int start = Array.FindIndex(samples, s => s != 0) + 20 * doc.Reduktionsfaktor;
			Array.Clear(samples, start, samples.Length - start);
			Morse.Aflever(samples);
			Assert.Empty(doc.CwRxBuffer);
			Assert.Equal(0, doc.SignalOn.Last().Y);
		}

		[Fact]
		public void UdenStregIKøenFindesIntetTempoOgKøenBliver()
		{
			// With only dots there is no dash to measure, so Tempo stays 0 and the decoder leaves
			// the whole queue in place.
			Morse.Aflever(Morse.Samples("EEE"));
			Assert.Equal(0u, doc.Tempo);
			Assert.Equal("", modtaget.ToString());
			// Four dots with their pauses, the last dot (Samples ends with one) included.
			Assert.Equal(8, doc.CwRxBuffer.Count);
		}

		[Fact]
		public void OptagelseAfEnWavFilLevererDensSamples()
		{
			string fil = Path.GetTempFileName();
			// A ramp of distinct values from -5000 upward, so any shifted, repeated or lost sample
			// shows in the comparison.
			short [] samples = Enumerable.Range(0, doc.SampleRate).Select(i => (short)(i - 5000)).ToArray();
			Morse.SkrivWav(fil, samples);
			List<short> optaget = new List<short>();
			SoundIn.NyBufferEventHandler nyBuffer = null;
			SoundIn soundIn = new SoundIn();
			// Locked because, without a SynchronizationContext at Start, NyBuffer is raised on the
			// capture's notification thread.
			nyBuffer = e => { lock (optaget) optaget.AddRange(soundIn.CapturedData()); };
			// Must be set before Start, since the capture buffer is created at the first Start and
			// reads the variable in its constructor.
			Environment.SetEnvironmentVariable("CAPTURE_WAV", fil);
			SoundIn.NyBuffer += nyBuffer;
			try
			{
				soundIn.Start();
				// Waits at most 100 × 50 ms, five seconds, for one second of samples.
				for (int i = 0; i < 100 && optaget.Count < samples.Length; i++)
					Thread.Sleep(50);
				soundIn.Stop();
				Assert.False(soundIn.IsCapturing());
			}
			finally
			{
				SoundIn.NyBuffer -= nyBuffer;
				Environment.SetEnvironmentVariable("CAPTURE_WAV", null);
				File.Delete(fil);
			}
			lock (optaget)
			{
				Assert.True(optaget.Count >= samples.Length);
				// The file's samples come first; silence is only written after the file has ended.
				Assert.Equal(samples, optaget.Take(samples.Length));
			}
		}

		[Fact]
		public void TegnTilBogstavOversætterPrikkerOgStreger()
		{
			Assert.Equal("A", new CwRxTegn().TegnTilBogstav(".-"));
			Assert.Equal("/", new CwRxTegn().TegnTilBogstav("-..-."));
			Assert.Equal(")", new CwRxTegn().TegnTilBogstav("-.--.-"));
		}

		/// <summary>
		/// The warning that the file can't be read is closed as a user closes it.
		/// </summary>
		[Fact]
		public void UlæseligOversættelsesfilBliverSomDenEr()
		{
			// The same path that Scenarie.Datafil gives for the translation file.
			string fil = Application.StartupPath + @"\CwOversættelser.dat";
			byte [] indhold = Encoding.ASCII.GetBytes("ingen tabel");
			File.WriteAllBytes(fil, indhold);
			using (System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer())
			{
				// Closes every open form on each tick, so the modal warning cannot block the call
				// inside ThrowsAny.
				timer.Tick += (s, e) => { foreach (Form f in Application.OpenForms.Cast<Form>().ToArray()) f.Close(); };
				timer.Start();
				Assert.ThrowsAny<Exception>(() => CwRxTekst.Instance());
			}
			GC.Collect();
			GC.WaitForPendingFinalizers();
			Assert.Equal(indhold, File.ReadAllBytes(fil));
			File.Delete(fil);
		}

		[Fact]
		public void TegnElementetsGrænserVedTempo()
		{
			uint tempo = 100;
			// The boundaries lie exactly at the tempo value and at 250: 100 is neither dot nor
			// dash, 101 is a dash pause, and only 251 is a word space.
			Assert.False(new CwRxTegnElement(100, true).ErPrik(tempo) || new CwRxTegnElement(100, true).ErStreg(tempo));
			Assert.True(new CwRxTegnElement(101, false).ErStregPause(tempo));
			Assert.False(new CwRxTegnElement(250, false).ErMellemrum(tempo));
			Assert.True(new CwRxTegnElement(251, false).ErMellemrum(tempo));
		}
	}
}
