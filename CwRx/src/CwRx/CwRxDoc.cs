/*
 * Keeps the receiver's shared state in static fields behind one lazily created instance: two
 * halves of the captured sound buffer, display point arrays, level and sensitivity settings, and a
 * queue of timed pulse and pause elements. HentNyBuffer stores each capture into the current half,
 * lets Changed listeners react, then flips halves and advances a wrapping buffer counter. Decoding
 * makes two passes over the queue: FindSidsteOrdMellemrum estimates the tempo and how many
 * elements to consume, then DetekterBufferdel dequeues those, builds a code value per character
 * and turns it into text through MorseTegn before raising Nytekst.
 */
using System;
using System.Collections;
using Microsoft.DirectX.DirectSound;
using System.Drawing;
using System.Text;
using CwRx;
using Lydkort;
using MorseRx;

namespace CwRx
{

	public partial class CwRxDoc
	{
		private const int sampleRate = 11025;
		private const short lydkortMaxVolume = 10000;
		/// <summary>
		/// Selects which of the two buffers the AktuelBuffer accessors use; HentNyBuffer toggles it
		/// between 0 and 1.
		/// </summary>
		private static int bufferdel = 0;
		private static short [] aktuelBuffer1;
		private static short [] aktuelBuffer2;
		private const int reduktionsfaktor = 10;
		private static int antalVisteSekunder;
		private static int antalKaldPrBuffer;
		private static int aktueltBufferNummer;
		private static int bufferSize;
		private static Point [] vektor1;
		private static int lydkortLevel;
		private static int foelsomhedValue;
		private static int foelsomhedMax = 50;
		private static int LydNiveau = 0;
		private static Point [] lydOn;
		private static int lydMinimum;
		private static int lydMaksimum;
		private static int traeghedMax = 50;
		private static int SignalNiveau = 0;
		private static int filterLevel;
		private static int traeghedValue;
		private static Point [] signalOn;
		private static Point [] tegnOn;
		/// <summary>
		/// Holds CwRxTegnElement items in arrival order; decoding dequeues from the front and
		/// leaves any elements it did not consume for the next pass.
		/// </summary>
		private static Queue cwRxBuffer = new Queue();
		private static CwRxTegnElement cwPrikEllerStreg = new CwRxTegnElement();
		/// <summary>
		/// Duration threshold set by FindSidsteOrdMellemrum; zero means no tempo was found and
		/// DetekterBufferdel stops before dequeuing anything.
		/// </summary>
		private static uint tempo = 0;
		private static StringBuilder modtagetTekst = new StringBuilder();
		private static StringBuilder oversatTekst = new StringBuilder();
		/// <summary>
		/// Indexed by code value minus one, where the value starts at 0 and each dot turns v into
		/// 2v+1 and each dash into 2v+2; dot then dash gives 1 then 4, so index 3, which is 'A'.
		/// </summary>
		private static string morsetegn = "ETIANMSURWDKGOHVFÖLÆPJBXCYZQØ ";
		private static int morseGemY = 0;

		private static CwRxDoc instance = null;

		/// <summary>
		/// Integer division runs before the multiply: with 10000, lydMaksimum is 5000 and
		/// lydMinimum is 5000 / 10 * 7 = 3500.
		/// </summary>
		private CwRxDoc()
		{
			lydMaksimum = LydkortMaxVolume / 2;
			lydMinimum = lydMaksimum / reduktionsfaktor * 7;
		}

		/// <summary>
		/// Creates the instance on the first call and returns the same one afterwards; the state it
		/// exposes lives in static fields.
		/// </summary>
		public static CwRxDoc Instance()
		{
			if (instance == null)
			{
				instance = new CwRxDoc();
			}
			return instance;
		}
		public event ChangedEventHandler Changed;
		/// <summary>
		/// Raises Changed only when at least one handler is attached.
		/// </summary>
		protected void OnChanged(System.EventArgs e)
		{
			if (Changed != null)
			{
				Changed(e);
			}
		}
		public event NytekstEventHandler Nytekst;
		protected void OnNytekst(System.EventArgs e)
		{
			if (Nytekst != null)
			{
				Nytekst(e);
			}
		}
		public void Update()
		{
			OnChanged(EventArgs.Empty);
		}

		public int SampleRate
		{
			get
			{
				return sampleRate;
			}
		}
		public short LydkortMaxVolume
		{
			get
			{
				return lydkortMaxVolume;
			}
		}
		public uint Tempo
		{
			get
			{
				return tempo;
			}
		}

		/// <summary>
		/// The getter reads buffer 2 when Bufferdel is nonzero and buffer 1 otherwise, matching the
		/// half the setter writes for the same Bufferdel value.
		/// </summary>
		public short [] AktuelBuffer
		{
			get
			{
				if (Bufferdel != 0)
				{
					return aktuelBuffer2;
				}
				return aktuelBuffer1;
			}
			// Stores into the half chosen by Bufferdel, then calls OpbygVektor and raises Changed,
			// all before HentNyBuffer flips Bufferdel, so code running in those calls reads the
			// capture just stored.
			set
			{
				if (Bufferdel == 0)
				{
					aktuelBuffer1 = value;
				}
				else
				{
					aktuelBuffer2 = value;
				}
				OpbygVektor();
				OnChanged(EventArgs.Empty);
			}
		}
		public Point [] AktuelVektor
		{
			get
			{
				return vektor1;
			}
		}
		public Queue CwRxBuffer
		{
			get
			{
				return cwRxBuffer;
			}
		}

		/// <summary>
		/// After the flip the getter returns the other half, which holds the previous capture. The
		/// counter wraps at AntalKaldPrBuffer * AntalVisteSekunder, e.g. 4 * 5 = 20 gives 0..19;
		/// both must be nonzero first or the modulo throws DivideByZeroException.
		/// </summary>
		public void HentNyBuffer(ref SoundIn soundIn)
		{
			AktuelBuffer = soundIn.CapturedData();
			Bufferdel = 1 - Bufferdel;
			AktueltBufferNummer++;
			AktueltBufferNummer %= AntalKaldPrBuffer * AntalVisteSekunder;
		}

		/// <summary>
		/// A decode is tried only once at least two elements are queued.
		/// </summary>
		private void DetekterMorse()
		{
			if (cwRxBuffer.Count < 2)
			{
				return;
			}
			DetekterBufferdel();
		}

		private void DetekterBufferdel()
		{
			// Cleared before the tempo check, so when no tempo is found the received text becomes
			// empty and Nytekst is not raised.
			modtagetTekst.Length = 0;
			StringBuilder oversat_tegn = new StringBuilder();
			#region Dekoder CWRX-bufferet til tekst:
			int værdi = 0;
			int n = FindSidsteOrdMellemrum();
			if (tempo == 0)
				return;
			// Consumes exactly n elements from the front of the queue; with n of 0 nothing is
			// dequeued.
			while (--n >= 0)
			{
				CwRxTegnElement element = (CwRxTegnElement)cwRxBuffer.Dequeue();
				// Zero-length pulses are dropped without touching the accumulated code.
				if (element.ErPuls() && (element.Længde == 0))
				{
				}
				else
				{
					// Dots and dashes step down the code tree. Example: dot, dot gives 1 then 3,
					// and the closing gap emits MorseTegn(2), which is 'I'.
					if (element.ErPrik(tempo))
					{
						værdi *= 2;
						værdi++;
					}

					if (element.ErStreg(tempo))
					{
						værdi *= 2;
						værdi += 2;
					}
					// A gap closes a character only when at least one dot or dash has been
					// accumulated, so consecutive gaps emit nothing extra.
					if (element.ErStregPause(tempo) & (værdi > 0))
					{
						oversat_tegn.Append(MorseTegn(værdi - 1));
						værdi = 0;
					}
					if (element.ErMellemrum(tempo))
					{
						oversat_tegn.Append(" ");
					}
					// Codes above 255 are treated as unreadable: a '?' is emitted and the code
					// restarts at 0.
					if (værdi > 255)
					{
						oversat_tegn.Append("?");
						værdi = 0;
					}
				}
			}
			// Replaces rather than appends, so ModtagetTekst holds only the text of this pass.
			modtagetTekst = oversat_tegn;
			OnNytekst(EventArgs.Empty);
			#endregion
			oversat_tegn = null;
		}

		/// <summary>
		/// Resets tempo, then walks the queue with a sliding window of three elements. A
		/// pulse-pause-pulse triple in which one pulse is more than twice as long as both
		/// neighbours sets tempo to 1.5 times the pause; dot 10, gap 10, dash 30 gives 15, and
		/// later triples overwrite earlier ones. The walk stops at the first element, once tempo is
		/// known, for which ErStregPause(tempo) holds, and returns how many elements were visited
		/// including it, or 0 if none qualifies.
		/// </summary>
		private int FindSidsteOrdMellemrum()
		{
			CwRxTegnElement em2, em1, e; em2 = null; em1 = null; e = null;
			int n = 0;
			int samlet_n = 0;
			tempo = 0;
			// Opdaterer tempo og n i forhold til bufferet.
			IEnumerator ie = cwRxBuffer.GetEnumerator();
			while (ie.MoveNext())
			{
				samlet_n++;
				em2 = em1;
				em1 = e;
				e = (CwRxTegnElement)ie.Current;
				if (em2 != null && em1 != null && e != null)
				{
					if (em2.ErPuls() && em1.ErPause() && e.ErPuls())
					{
						// Long first pulse: dash, gap, dot.
						if (em2.Længde > em1.Længde * 2 && em2.Længde > e.Længde * 2)
						{
							tempo = (uint)(em1.Længde * 1.5);
						}
						// Long last pulse: dot, gap, dash.
						if (em2.Længde * 2 < e.Længde && em1.Længde * 2 < e.Længde)
						{
							tempo = (uint)(em1.Længde * 1.5);
						}

					}
				}
				if (tempo > 0 && e.ErStregPause(tempo))
				{
					n = samlet_n;
					break;
				}
			}
			em2 = null;
			em1 = null;
			e = null;
			return n;
		}



		/// <summary>
		/// Codes below the length of morsetegn index it directly; larger ones go through the
		/// switch, e.g. five dots give 31, so tegn 30 returns "5". Codes not listed return a marker
		/// carrying the number, such as "(Nr: 34?)".
		/// </summary>
		private string MorseTegn(int tegn)
		{
			if (tegn < morsetegn.Length)
			{
				return morsetegn.Substring(tegn, 1);
			}
			else
			{
				switch (tegn)
				{
					case 30:
						return "5";
					case 31:
						return "4";
					case 32:
						return "<SN>";
					case 33:
						return "3";
					case 37:
						return "2";
					case 38:
						return "<AS>"; //Prosign
					case 40:
						return "<AR>";
					case 43:
						return "Å";
					case 45:
						return "1";
					case 46:
						return "6";
					case 47:
						// Emits a line break after the equals sign.
						return "=\n";
					case 48:
						return "/";
					case 51:
						return "<KA>"; //Prosign
					case 52:
						return "(";
					case 54:
						return "7";
					case 58:
						return "8";
					case 60:
						return "9";
					case 61:
						return "0";
					case 67:
						return "<SK>"; //Prosign
					case 74:
						return "?";
					case 83:
						return ".";
					case 95:
						return "-";
					case 113:
						return ",";
					case 118:
						return ":";
					default:
						return "(Nr: " + tegn.ToString() + "?)";
				}
			}
		}

		public int Bufferdel
		{
			get
			{
				return bufferdel;
			}
			set
			{
				bufferdel = value;
			}
		}

		public int AntalVisteSekunder
		{
			get
			{
				return antalVisteSekunder;
			}
			set
			{
				antalVisteSekunder = value;
			}
		}

		public int AntalKaldPrBuffer
		{
			get
			{
				return antalKaldPrBuffer;
			}
			set
			{
				antalKaldPrBuffer = value;
			}
		}

		public int AktueltBufferNummer
		{
			get
			{
				return aktueltBufferNummer;
			}
			set
			{
				aktueltBufferNummer = value;
			}
		}

		public int BufferSize
		{
			get
			{
				return bufferSize;
			}
			set
			{
				bufferSize = value;
			}
		}

		public int LydkortLevel
		{
			get
			{
				return lydkortLevel;
			}
			set
			{
				lydkortLevel = value;
			}
		}

		public int FoelsomhedValue
		{
			get
			{
				return foelsomhedValue;
			}
			set
			{
				foelsomhedValue = value;
			}
		}

		public int FoelsomhedMax
		{
			get
			{
				return foelsomhedMax;
			}
			set
			{
				foelsomhedMax = value;
			}
		}

		public int TraeghedValue
		{
			get
			{
				return traeghedValue;
			}
			set
			{
				traeghedValue = value;
			}
		}

		public int TraeghedMax
		{
			get
			{
				return traeghedMax;
			}
			set
			{
				traeghedMax = value;
			}
		}

		public int FilterLevel
		{
			get
			{
				return filterLevel;
			}
			set
			{
				filterLevel = value;
			}
		}

		public Point [] LydOn
		{
			get
			{
				return lydOn;
			}
		}

		public Point [] SignalOn
		{
			get
			{
				return signalOn;
			}
		}

		public int Reduktionsfaktor
		{
			get
			{
				return reduktionsfaktor;
			}
		}

		public Point [] TegnOn
		{
			get
			{
				return tegnOn;
			}
		}

		/// <summary>
		/// Reflects only the last decode pass; empty after a pass that found no tempo.
		/// </summary>
		public string ModtagetTekst
		{
			get
			{
				return modtagetTekst.ToString();
			}
		}

		/// <summary>
		/// Discards whatever is queued and enqueues a fixed sequence with dots of 10, dashes and
		/// letter gaps of 30 and word gaps of 70, then decodes it and raises Changed. The first
		/// dot, gap, dash triple sets tempo to 15.
		/// </summary>
		public void TestDetekterQueue()
		{
			cwRxBuffer.Clear();
			CwRxTegnElement nyt_element;
			bool puls = true;
			bool pause = false;
			uint prik = 10;
			uint streg = 30;
			uint ordmellemrum = 70;
			nyt_element = new CwRxTegnElement(prik, puls);
			cwRxBuffer.Enqueue(nyt_element);
			nyt_element = new CwRxTegnElement(prik, pause);
			cwRxBuffer.Enqueue(nyt_element);
			nyt_element = new CwRxTegnElement(streg, puls);
			cwRxBuffer.Enqueue(nyt_element);
			nyt_element = new CwRxTegnElement(streg, pause);
			cwRxBuffer.Enqueue(nyt_element);
			nyt_element = new CwRxTegnElement(streg, puls);
			cwRxBuffer.Enqueue(nyt_element);
			nyt_element = new CwRxTegnElement(prik, pause);
			cwRxBuffer.Enqueue(nyt_element);
			nyt_element = new CwRxTegnElement(prik, puls);
			cwRxBuffer.Enqueue(nyt_element);
			nyt_element = new CwRxTegnElement(prik, pause);
			cwRxBuffer.Enqueue(nyt_element);
			nyt_element = new CwRxTegnElement(prik, puls);
			cwRxBuffer.Enqueue(nyt_element);
			nyt_element = new CwRxTegnElement(prik, pause);
			cwRxBuffer.Enqueue(nyt_element);
			nyt_element = new CwRxTegnElement(prik, puls);
			cwRxBuffer.Enqueue(nyt_element);
			nyt_element = new CwRxTegnElement(ordmellemrum, pause);
			cwRxBuffer.Enqueue(nyt_element);
			nyt_element = new CwRxTegnElement(streg, puls);
			cwRxBuffer.Enqueue(nyt_element);
			nyt_element = new CwRxTegnElement(prik, pause);
			cwRxBuffer.Enqueue(nyt_element);
			nyt_element = new CwRxTegnElement(prik, puls);
			cwRxBuffer.Enqueue(nyt_element);
			nyt_element = new CwRxTegnElement(prik, pause);
			cwRxBuffer.Enqueue(nyt_element);
			nyt_element = new CwRxTegnElement(streg, puls);
			cwRxBuffer.Enqueue(nyt_element);
			nyt_element = new CwRxTegnElement(prik, pause);
			cwRxBuffer.Enqueue(nyt_element);
			nyt_element = new CwRxTegnElement(prik, puls);
			cwRxBuffer.Enqueue(nyt_element);
			nyt_element = new CwRxTegnElement(streg, pause);
			cwRxBuffer.Enqueue(nyt_element);
			nyt_element = new CwRxTegnElement(streg, puls);
			cwRxBuffer.Enqueue(nyt_element);
			nyt_element = new CwRxTegnElement(prik, pause);
			cwRxBuffer.Enqueue(nyt_element);
			nyt_element = new CwRxTegnElement(streg, puls);
			cwRxBuffer.Enqueue(nyt_element);
			nyt_element = new CwRxTegnElement(prik, pause);
			cwRxBuffer.Enqueue(nyt_element);
			nyt_element = new CwRxTegnElement(prik, puls);
			cwRxBuffer.Enqueue(nyt_element);
			nyt_element = new CwRxTegnElement(prik, pause);
			cwRxBuffer.Enqueue(nyt_element);
			nyt_element = new CwRxTegnElement(streg, puls);
			cwRxBuffer.Enqueue(nyt_element);
			nyt_element = new CwRxTegnElement(ordmellemrum, pause);
			cwRxBuffer.Enqueue(nyt_element);
			nyt_element = new CwRxTegnElement(streg, puls);
			cwRxBuffer.Enqueue(nyt_element);
			nyt_element = new CwRxTegnElement(streg, pause);
			cwRxBuffer.Enqueue(nyt_element);
			nyt_element = new CwRxTegnElement(prik, puls);
			cwRxBuffer.Enqueue(nyt_element);
			nyt_element = new CwRxTegnElement(streg, pause);
			cwRxBuffer.Enqueue(nyt_element);
			nyt_element = new CwRxTegnElement(prik, puls);
			cwRxBuffer.Enqueue(nyt_element);
			nyt_element = new CwRxTegnElement(prik, pause);
			cwRxBuffer.Enqueue(nyt_element);
			nyt_element = new CwRxTegnElement(prik, puls);
			cwRxBuffer.Enqueue(nyt_element);
			nyt_element = new CwRxTegnElement(prik, pause);
			cwRxBuffer.Enqueue(nyt_element);
			nyt_element = new CwRxTegnElement(prik, puls);
			cwRxBuffer.Enqueue(nyt_element);
			nyt_element = new CwRxTegnElement(streg, pause);
			cwRxBuffer.Enqueue(nyt_element);
			nyt_element = new CwRxTegnElement(streg, puls);
			cwRxBuffer.Enqueue(nyt_element);
			nyt_element = new CwRxTegnElement(ordmellemrum, pause);
			cwRxBuffer.Enqueue(nyt_element);
			DetekterMorse();
			OnChanged(EventArgs.Empty);
		}
	}
}
