/*
 * Turns the current sample buffer into four point series for drawing, one point per block of
 * reduktionsfaktor samples, and into Morse elements. Each block's peak gives the sound level,
 * which moves the signal level one step up or down. Once the signal level passes traeghedValue the
 * block counts as on. Runs of equal state become CwRxTegnElement entries in cwRxBuffer, and
 * DetekterMorse decodes that queue. SignalNiveau and the open element carry over from one buffer
 * to the next.
 */
using System;
using System.Drawing;
using MorseRx;

namespace CwRx
{
	public partial class CwRxDoc
	{
		/// <summary>
		/// Bygger vektorerne for den aktuelle buffer med ét punkt pr. reduktionsfaktor samples, fører
		/// tegnelementerne videre i cwRxBuffer og dekoder køen bagefter.
		/// </summary>
		private void OpbygVektor()
		{
			short [] buffer = AktuelBuffer;
			// Samples after the last whole block are skipped; for example 4410 samples with a
			// factor of 100 give 44 points and leave 10 samples unused.
			int antalPunkter = buffer.Length / reduktionsfaktor;
			vektor1 = new Point[antalPunkter];
			lydOn = new Point[antalPunkter];
			signalOn = new Point[antalPunkter];
			tegnOn = new Point[antalPunkter];
			for (int n = 0; n < antalPunkter; n++)
			{
				#region Lydniveau: største absolutte sample i blokken
				int maks = 0;
				int y = 0;
				for (int i = n * reduktionsfaktor; i < (n + 1) * reduktionsfaktor; i++)
				{
					if (Math.Abs((int)buffer[i]) > maks)
					{
						maks = Math.Abs((int)buffer[i]);
						// y keeps the sign of the peak sample, so vektor1 follows the waveform; it
						// stays 0 when the whole block is silent.
						y = buffer[i];
					}
				}
				// Følsomheden forstærker; midt på skalaen (25 af 50) er niveauet uændret.
				LydNiveau = maks * 2 * foelsomhedValue / foelsomhedMax;
				vektor1[n] = new Point(n, y * 2 * foelsomhedValue / foelsomhedMax);
				bool lyd = LydNiveau > lydkortLevel;
				lydOn[n] = new Point(n, lyd ? lydMinimum : 0);
				#endregion

				#region Træghed: signalniveauet stiger et trin med lyd og falder et trin uden
				if (lyd && SignalNiveau < traeghedMax)
					SignalNiveau++;
				if (!lyd && SignalNiveau > 0)
					SignalNiveau--;
				signalOn[n] = new Point(n, -SignalNiveau);
				bool tegn = SignalNiveau > traeghedValue;
				tegnOn[n] = new Point(n, tegn ? 1 : 0);
				#endregion

				#region Tegnelementer: hver række punkter med samme tilstand er ét element
				// An element is queued only when the state flips, so the last run stays open in
				// cwPrikEllerStreg until a later buffer changes state.
				if (tegn != cwPrikEllerStreg.Lyd)
				{
					cwRxBuffer.Enqueue(cwPrikEllerStreg);
					cwPrikEllerStreg = new CwRxTegnElement(0, tegn);
				}
				cwPrikEllerStreg.Længde++;
				#endregion
			}
			DetekterMorse();
		}
	}
}
