using System;
using System.ComponentModel;
using System.Text;
using System.Windows.Forms;
using MorseRx;

namespace CwRx
{
	/// <summary>
	/// Viser den modtagne tekst, hvor hvert færdigt ord står som sin oversættelse, hvis det har en.
	/// </summary>
	public class FormOversatTekst : System.Windows.Forms.Form
	{
		private System.Windows.Forms.TextBox textBoxTekst;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		private CwRxDoc doc = CwRxDoc.Instance();
		private StringBuilder oversatTekst = new StringBuilder();
		// Ordet er færdigt først når et mellemrum eller linjeskift kommer.
		private StringBuilder ufærdigtOrd = new StringBuilder();

		public FormOversatTekst()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			doc.Nytekst += new NytekstEventHandler(doc_Nytekst);
			FormCwRx.sletTekst += new FormCwRx.SletTekstEventHandler(FormCwRx_sletTekst);
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.textBoxTekst = new System.Windows.Forms.TextBox();
			this.SuspendLayout();
			// 
			// textBoxTekst
			// 
			this.textBoxTekst.Dock = System.Windows.Forms.DockStyle.Fill;
			this.textBoxTekst.Location = new System.Drawing.Point(0, 0);
			this.textBoxTekst.Multiline = true;
			this.textBoxTekst.Name = "textBoxTekst";
			this.textBoxTekst.ReadOnly = true;
			this.textBoxTekst.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.textBoxTekst.Size = new System.Drawing.Size(392, 126);
			this.textBoxTekst.TabIndex = 0;
			this.textBoxTekst.Text = "";
			// 
			// FormOversatTekst
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(392, 126);
			this.Controls.Add(this.textBoxTekst);
			this.Name = "FormOversatTekst";
			this.ShowInTaskbar = false;
			this.Text = "Oversat tekst";
			this.ResumeLayout(false);

		}
		#endregion

		private void doc_Nytekst(EventArgs e)
		{
			foreach (char tegn in doc.ModtagetTekst)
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

		private void FormCwRx_sletTekst(EventArgs e)
		{
			oversatTekst.Length = 0;
			ufærdigtOrd.Length = 0;
			textBoxTekst.Clear();
		}
	}
}
