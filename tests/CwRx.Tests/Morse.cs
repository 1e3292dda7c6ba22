using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace CwRx.Tests
{
	/// <summary>
	/// Morse as the sound card gives it: a 700 Hz tone of amplitude 4000 at the document's sample
	/// rate, 15 words a minute, after a second of silence. A dot follows the text, so that its last
	/// letter ends its pause.
	/// </summary>
	public static class Morse
	{
		private static readonly Dictionary<char, string> koder = new Dictionary<char, string>
		{
			{ 'A', ".-" }, { 'B', "-..." }, { 'C', "-.-." }, { 'D', "-.." }, { 'E', "." }, { 'H', "...." },
			{ 'K', "-.-" }, { 'O', "---" }, { 'Q', "--.-" }, { 'T', "-" }, { 'Z', "--.." }, { '1', ".----" },
		};

		public static short [] Samples(string tekst)
		{
			int rate = CwRxDoc.Instance().SampleRate;
			int prik = rate * 12 / 150;
			List<short> samples = new List<short>();
			Stille(samples, rate);
			foreach (char bogstav in tekst + "E")
			{
				if (bogstav == ' ')
				{
					Stille(samples, 4 * prik);
					continue;
				}
				foreach (char element in koder[bogstav])
				{
					for (int i = 0; i < (element == '.' ? prik : 3 * prik); i++)
						samples.Add((short)(4000 * Math.Sin(2 * Math.PI * 700 * i / rate)));
					Stille(samples, prik);
				}
				Stille(samples, 2 * prik);
			}
			Stille(samples, rate);
			return samples.ToArray();
		}

		private static void Stille(List<short> samples, int antal)
		{
			samples.AddRange(new short[antal]);
		}

		/// <summary>
		/// Hands the samples to the document in parts of a tenth of a second, as capture does.
		/// </summary>
		public static void Aflever(short [] samples)
		{
			int del = CwRxDoc.Instance().SampleRate / 10;
			for (int start = 0; start + del <= samples.Length; start += del)
			{
				short [] buffer = new short[del];
				Array.Copy(samples, start, buffer, 0, del);
				CwRxDoc.Instance().AktuelBuffer = buffer;
			}
		}

		/// <summary>
		/// A WAV file of 16-bit mono PCM at the document's sample rate.
		/// </summary>
		public static void SkrivWav(string fil, short [] samples)
		{
			int rate = CwRxDoc.Instance().SampleRate;
			using (BinaryWriter w = new BinaryWriter(File.Create(fil)))
			{
				w.Write(Encoding.ASCII.GetBytes("RIFF"));
				w.Write(36 + samples.Length * 2);
				w.Write(Encoding.ASCII.GetBytes("WAVEfmt "));
				w.Write(16);
				w.Write((short)1);
				w.Write((short)1);
				w.Write(rate);
				w.Write(rate * 2);
				w.Write((short)2);
				w.Write((short)16);
				w.Write(Encoding.ASCII.GetBytes("data"));
				w.Write(samples.Length * 2);
				foreach (short s in samples)
					w.Write(s);
			}
		}
	}
}
