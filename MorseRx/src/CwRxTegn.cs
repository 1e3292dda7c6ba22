/*
 * Maps Morse patterns, written as strings of '.' and '-', to the text they stand for. The
 * constructor fills a Hashtable once, and TegnTilBogstav then looks up one whole pattern at a
 * time. Results include letters, digits, punctuation and multi-letter prosign names such as "SK".
 */
using System.Collections;

namespace MorseRx
{
	public class CwRxTegn
	{
		/// <summary>
		/// Keys are pattern strings and values are the strings returned, stored as object.
		/// </summary>
		private Hashtable	cwTegn = new Hashtable();
		public CwRxTegn()
		{
			FyldCwRxTegn();
		}

		/// <summary>
		/// Oversætter et CW tegn til et bogstav
		/// </summary>
		public string TegnTilBogstav(string tegn)
		{
			// tegn must exactly match a pattern added in FyldCwRxTegn; for example ".-" gives "A".
			return cwTegn[tegn].ToString();
		}

		/// <summary>
		/// Opfylder hashtabellen med de tilgængelige tegn
		/// </summary>
		private void FyldCwRxTegn()
		{
			// Hashtable.Add throws ArgumentException on a duplicate key, so any new pattern must
			// differ from every existing one.
			cwTegn.Add(".-", "A");
			cwTegn.Add("-...", "B");
			cwTegn.Add("-.-.", "C");
			cwTegn.Add("-..", "D");
			cwTegn.Add(".", "E");
			cwTegn.Add("..-.", "F");
			cwTegn.Add("--.", "G");
			cwTegn.Add("....", "H");
			cwTegn.Add("..", "I");
			cwTegn.Add(".---", "J");
			cwTegn.Add("-.-", "K");
			cwTegn.Add(".-..", "L");
			cwTegn.Add("--", "M");
			cwTegn.Add("-.", "N");
			cwTegn.Add("---", "O");
			cwTegn.Add(".--.", "P");
			cwTegn.Add("--.-", "Q");
			cwTegn.Add(".-.", "R");
			cwTegn.Add("...", "S");
			cwTegn.Add("-", "T");
			cwTegn.Add("..-", "U");
			cwTegn.Add("...-", "V");
			cwTegn.Add(".--", "W");
			cwTegn.Add("-..-", "X");
			cwTegn.Add("-.--", "Y");
			cwTegn.Add("--..", "Z");
			cwTegn.Add(".-.-", "Æ");
			cwTegn.Add("---.", "Ø");
			cwTegn.Add(".--.-", "Å");
			cwTegn.Add("----", "CH");
			cwTegn.Add("..--", "Ü");
			cwTegn.Add("--.--", "Ñ");
			cwTegn.Add("..-..", "É");
			cwTegn.Add(".----", "1");
			cwTegn.Add("..---", "2");
			cwTegn.Add("...--", "3");
			cwTegn.Add("....-", "4");
			cwTegn.Add(".....", "5");
			cwTegn.Add("-....", "6");
			cwTegn.Add("--...", "7");
			cwTegn.Add("---..", "8");
			cwTegn.Add("----.", "9");
			cwTegn.Add("-----", "0");
			cwTegn.Add("-....-", "-");
			cwTegn.Add(".-.-.-", ".");
			cwTegn.Add("--..--", ",");
			cwTegn.Add("..--..", "?");
			cwTegn.Add("-.--.-", ")");
			cwTegn.Add(".-..-.", "\"");
			cwTegn.Add("..--.-", "_");
			cwTegn.Add(".--.-.", "@");
			cwTegn.Add("---...", ":");
			cwTegn.Add("-..-.", "/");
			cwTegn.Add(".----.", "'");
			cwTegn.Add("-.-.-.", ";");
			cwTegn.Add("...-..-", "$");
			cwTegn.Add("-.-.--", "!");
			cwTegn.Add("...-.-", "SK");
			cwTegn.Add(".-.-.", "AR");
			cwTegn.Add("-.--.", "KN");
			cwTegn.Add("-.-.-", "KA");
			// The value ends with a newline, so decoding this prosign breaks the output text onto
			// a new line.
			cwTegn.Add("-...-", "BT\n");
			cwTegn.Add(".-...", "AS");
			cwTegn.Add("........", "HH");
			cwTegn.Add("...-.", "SN");
		}
	}
}
