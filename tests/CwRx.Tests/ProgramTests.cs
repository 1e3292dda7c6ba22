/*
 * Each test runs one named scenario through Scenarie.Kør, which drives the program in a process of
 * its own and fails on a nonzero exit code. The assembly attribute turns off parallel test runs.
 * That keeps these processes and the shared CwRxDoc used by DekoderTests from running at the same
 * time.
 */
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace CwRx.Tests
{
	/// <summary>
	/// The program's jobs, each run as a user runs it (Scenarier).
	/// </summary>
	public class ProgramTests
	{
		[Fact]
		public void StartViserAdvarslenOgAlleVinduer()
		{
			Scenarie.Kør("Start");
		}

		[Fact]
		public void VisSkjulerOgViserHvertVindue()
		{
			Scenarie.Kør("Vis");
		}

		[Fact]
		public void VindueArrangererOgListerVinduerne()
		{
			Scenarie.Kør("Vinduer");
		}

		[Fact]
		public void OmViserVersionOgBillede()
		{
			Scenarie.Kør("Om");
		}

		[Fact]
		public void OversættelserGemmesTilNæsteStart()
		{
			// Each run is a fresh process, so the second one sees only what the first left on
			// disk.
			Scenarie.Kør("Oversættelser");
			Scenarie.Kør("OversættelserIgen");
		}

		[Fact]
		public void TestQueueViserTempoPulserOgTekst()
		{
			Scenarie.Kør("TestQueue");
		}

		[Fact]
		public void StartOgStopOptagerOgAfslutStopper()
		{
			Scenarie.Kør("Optagelse");
		}

		[Fact]
		public void LukningAfHovedvinduetAfslutter()
		{
			Scenarie.Kør("LukHovedvinduet");
		}

		[Fact]
		public void TekstvinduerneViserOgOversætterOgSlettes()
		{
			Scenarie.Kør("TekstVinduer");
		}

		[Fact]
		public void LinjerneFølgerMusen()
		{
			Scenarie.Kør("Linjer");
		}

		[Fact]
		public void IndstillingerGemmerKunVedOK()
		{
			Scenarie.Kør("Indstillinger");
		}
	}
}
