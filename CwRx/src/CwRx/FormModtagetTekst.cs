using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace CwRx
{
	/// <summary>
	/// Viser den modtagne tekst, som den kommer fra dokumentet.
	/// </summary>
	public class FormModtagetTekst : System.Windows.Forms.Form
	{
		protected System.Windows.Forms.TextBox textBoxTekst;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		private CwRxDoc doc = CwRxDoc.Instance();

		public FormModtagetTekst()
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
				doc.Nytekst -= new NytekstEventHandler(doc_Nytekst);
				FormCwRx.sletTekst -= new FormCwRx.SletTekstEventHandler(FormCwRx_sletTekst);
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
			// FormModtagetTekst
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(392, 126);
			this.Controls.Add(this.textBoxTekst);
			this.Name = "FormModtagetTekst";
			this.ShowInTaskbar = false;
			this.Text = "Modtaget tekst";
			this.ResumeLayout(false);

		}
		#endregion

		private void doc_Nytekst(EventArgs e)
		{
			VisTekst(doc.ModtagetTekst);
		}

		/// <summary>
		/// Virtual, so a subclass can show the new text its own way.
		/// </summary>
		protected virtual void VisTekst(string tekst)
		{
			textBoxTekst.AppendText(tekst);
		}

		protected virtual void FormCwRx_sletTekst(EventArgs e)
		{
			textBoxTekst.Clear();
		}
	}
}
