namespace MorseRx
{
	public class CwRxTegnElement
	{
		private uint længde;							// Længden af puls/pause
		private bool lyd = false;						// True = puls, false = pause

		/// <summary>
		/// Opretter et nyt tegn med længen 0 og lyden false (pause)
		/// </summary>
		public CwRxTegnElement()
		{
			længde = 0;
			lyd = false;
		}

		/// <summary>
		/// Opretter et nyt tegn med længden og lyden som angivet i parametre
		/// </summary>
		public CwRxTegnElement(uint længde, bool lyd)
		{
			this.længde = længde;
			this.lyd = lyd;
		}

		public uint Længde
		{
			get { return længde; }
			set { længde = value; }
		}

		public bool Lyd
		{
			get { return lyd; }
			set { lyd = value; }
		}

		/// <summary>
		/// Returnerer en bool der angiver om det er en streg
		/// </summary>
		public bool ErStreg(uint tempo)
		{
			// Strict comparisons leave a pulse exactly equal to tempo as neither dash nor dot, so
			// callers must handle that case. With tempo 100, 101 is a dash and 99 is a dot.
			return Lyd && længde > tempo;
		}

		/// <summary>
		/// Returnerer en bool der angiver om det er en prik
		/// </summary>
		public bool ErPrik(uint tempo)
		{
			return Lyd && længde < tempo;
		}

		/// <summary>
		/// Returnerer en bool der angiver om det er mellemrum mellem ord
		/// </summary>
		public bool ErMellemrum(uint tempo)
		{
			// A word gap must exceed two and a half times tempo; with tempo 100 a pause of 251
			// qualifies, 250 does not. Such a pause also satisfies ErStregPause, so test this
			// first.
			return !Lyd && længde > tempo*2.5;
		}

		/// <summary>
		/// Returnerer en bool der angiver om det er en pause for streg
		/// </summary>
		public bool ErStregPause(uint tempo)
		{
			return !Lyd && længde > tempo;
		}

		/// <summary>
		/// Returnerer en bool der angiver om det er en pause for prik
		/// </summary>
		public bool ErPrikPause(uint tempo)
		{
			// A pause equal to tempo matches neither ErPrikPause nor ErStregPause.
			return !Lyd && længde < tempo;
		}
		
		/// <summary>
		/// Returnerer en bool der angiver om det er en puls
		/// </summary>
		public bool ErPuls()
		{
			return Lyd;
		}

		/// <summary>
		/// Returnerer en bool der angiver om det er en pause
		/// </summary>
		public bool ErPause()
		{
			return !Lyd;
		}

		public override string ToString()
		{
			string	tekst;
			if(Lyd)
			{
				// The format pads nothing; it only guarantees at least one digit, so zero prints
				// as 0.
				tekst = "Puls (" + Længde.ToString("#####0") + ")";
			}
			else
			{
				tekst = "Pause(" + Længde.ToString("#####0") + ")";
			}
			return tekst;
		}

	}
}
