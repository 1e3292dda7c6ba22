/*
 * A small dialog for the number of seconds to show. On Load it copies doc.AntalVisteSekunder into
 * the spinner, and only the OK click writes the spinner's value back. Annuller closes the dialog
 * without touching the document.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace CwRx
{
	/// <summary>
	/// Indstiller hvor mange sekunder billederne i Lydkort og Filter viser.
	/// </summary>
	public class FormIndstillinger : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label labelSekunder;
		private System.Windows.Forms.NumericUpDown numericSekunder;
		private System.Windows.Forms.Button buttonOK;
		private System.Windows.Forms.Button buttonAnnuller;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// Both handlers read and write this shared document instance, not a copy of its setting.
		/// </summary>
		private CwRxDoc doc = CwRxDoc.Instance();

		public FormIndstillinger()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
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
			this.labelSekunder = new System.Windows.Forms.Label();
			this.numericSekunder = new System.Windows.Forms.NumericUpDown();
			this.buttonOK = new System.Windows.Forms.Button();
			this.buttonAnnuller = new System.Windows.Forms.Button();
			((System.ComponentModel.ISupportInitialize)(this.numericSekunder)).BeginInit();
			this.SuspendLayout();
			// 
			// labelSekunder
			// 
			this.labelSekunder.Location = new System.Drawing.Point(8, 18);
			this.labelSekunder.Name = "labelSekunder";
			this.labelSekunder.Size = new System.Drawing.Size(120, 16);
			this.labelSekunder.TabIndex = 0;
			this.labelSekunder.Text = "Viste sekunder:";
			// 
			// numericSekunder
			// 
			this.numericSekunder.Location = new System.Drawing.Point(136, 16);
			this.numericSekunder.Maximum = new decimal(new int[] {
																	 3600,
																	 0,
																	 0,
																	 0});
			this.numericSekunder.Minimum = new decimal(new int[] {
																	 1,
																	 0,
																	 0,
																	 0});
			this.numericSekunder.Name = "numericSekunder";
			this.numericSekunder.Size = new System.Drawing.Size(64, 20);
			this.numericSekunder.TabIndex = 1;
			this.numericSekunder.Value = new decimal(new int[] {
																   1,
																   0,
																   0,
																   0});
			// 
			// buttonOK
			// 
			this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.buttonOK.Location = new System.Drawing.Point(64, 56);
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.Size = new System.Drawing.Size(64, 24);
			this.buttonOK.TabIndex = 2;
			this.buttonOK.Text = "OK";
			this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
			// 
			// buttonAnnuller
			// 
			this.buttonAnnuller.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonAnnuller.Location = new System.Drawing.Point(136, 56);
			this.buttonAnnuller.Name = "buttonAnnuller";
			this.buttonAnnuller.Size = new System.Drawing.Size(64, 24);
			this.buttonAnnuller.TabIndex = 3;
			this.buttonAnnuller.Text = "&Annuller";
			// 
			// FormIndstillinger
			// 
			this.AcceptButton = this.buttonOK;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.buttonAnnuller;
			this.ClientSize = new System.Drawing.Size(210, 90);
			this.Controls.Add(this.buttonAnnuller);
			this.Controls.Add(this.buttonOK);
			this.Controls.Add(this.numericSekunder);
			this.Controls.Add(this.labelSekunder);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FormIndstillinger";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Indstillinger";
			this.Load += new System.EventHandler(this.FormIndstillinger_Load);
			((System.ComponentModel.ISupportInitialize)(this.numericSekunder)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		private void FormIndstillinger_Load(object sender, System.EventArgs e)
		{
			// The spinner only accepts 1 to 3600, so a stored value outside that range makes this
			// assignment throw instead of being clamped.
			numericSekunder.Value = doc.AntalVisteSekunder;
		}

		/// <summary>
		/// Kun OK gemmer værdien; Annuller lader dokumentet være som det var.
		/// </summary>
		private void buttonOK_Click(object sender, System.EventArgs e)
		{
			// Pressing Enter also ends up here, because buttonOK is the form's AcceptButton.
			doc.AntalVisteSekunder = (int)numericSekunder.Value;
		}
	}
}
