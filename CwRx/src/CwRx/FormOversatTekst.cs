using System;
using System.Text;
using MorseRx;

namespace CwRx
{
	/// <summary>
	/// Viser den modtagne tekst, hvor hvert færdigt ord står som sin oversættelse, hvis det har en.
	/// </summary>
	public class FormOversatTekst : FormModtagetTekst
	{
		private StringBuilder oversatTekst = new StringBuilder();
		// Ordet er færdigt først når et mellemrum eller linjeskift kommer.
		private StringBuilder ufærdigtOrd = new StringBuilder();

		public FormOversatTekst()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.SuspendLayout();
			// 
			// FormOversatTekst
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(392, 126);
			this.Name = "FormOversatTekst";
			this.Text = "Oversat tekst";
			this.ResumeLayout(false);

		}
		#endregion

		protected override void VisTekst(string tekst)
		{
			foreach (char tegn in tekst)
			{
				if (tegn == ' ' || tegn == '\n')
				{
					string oversat = CwRxTekst.Instance().Oversæt(ufærdigtOrd.ToString());
					oversatTekst.Append(oversat.Length > 0 ? oversat : ufærdigtOrd.ToString());
					oversatTekst.Append(tegn);
					ufærdigtOrd.Length = 0;
				}
				else
				{
					ufærdigtOrd.Append(tegn);
				}
			}
			textBoxTekst.Text = oversatTekst.ToString() + ufærdigtOrd.ToString();
			textBoxTekst.SelectionStart = textBoxTekst.TextLength;
			textBoxTekst.ScrollToCaret();
		}

		protected override void FormCwRx_sletTekst(EventArgs e)
		{
			oversatTekst.Length = 0;
			ufærdigtOrd.Length = 0;
			base.FormCwRx_sletTekst(e);
		}
	}
}
