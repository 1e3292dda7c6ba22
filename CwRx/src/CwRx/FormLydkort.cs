/*
 * Shows live sound-card data and lets the user set two values on the shared CwRxDoc instance.
 * Dragging the one-pixel line over the picture sets LydkortLevel, the vertical slider sets
 * FoelsomhedValue, and Load pushes both starting values once. Each doc Changed event redraws the
 * current buffer's slice of the picture. Subclasses override labelLinieTop, trackBar1_Scroll,
 * FormLydkort_Load and VisGrafik to reuse the line, slider and picture for another value.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace CwRx
{
	/// <summary>
	/// Summary description for FormLydkort.
	/// </summary>
	public class FormLydkort : System.Windows.Forms.Form
	{
		protected System.Windows.Forms.PictureBox picLydkort;
		protected System.Windows.Forms.TrackBar trackBar1;
		private System.Windows.Forms.Label label1;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		protected System.Windows.Forms.Label labelLinie;
		private CwRxDoc doc = CwRxDoc.Instance();

		public FormLydkort()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			// The handler is removed again in Dispose, so the shared doc stops calling back into a
			// closed form.
			doc.Changed += new ChangedEventHandler(doc_Changed);
			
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
				// A new delegate for the same target and method compares equal, so this removes
				// the handler added in the constructor.
				doc.Changed -= new ChangedEventHandler(doc_Changed);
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
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(FormLydkort));
			this.picLydkort = new System.Windows.Forms.PictureBox();
			this.trackBar1 = new System.Windows.Forms.TrackBar();
			this.label1 = new System.Windows.Forms.Label();
			this.labelLinie = new System.Windows.Forms.Label();
			((System.ComponentModel.ISupportInitialize)(this.trackBar1)).BeginInit();
			this.SuspendLayout();
			// 
			// picLydkort
			// 
			this.picLydkort.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.picLydkort.BackColor = System.Drawing.SystemColors.ControlLightLight;
			this.picLydkort.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.picLydkort.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.picLydkort.Location = new System.Drawing.Point(64, 0);
			this.picLydkort.Name = "picLydkort";
			this.picLydkort.Size = new System.Drawing.Size(200, 120);
			this.picLydkort.TabIndex = 0;
			this.picLydkort.TabStop = false;
			this.picLydkort.Click += new System.EventHandler(this.picLydkort_Click);
			this.picLydkort.MouseMove += new System.Windows.Forms.MouseEventHandler(this.picLydkort_MouseMove);
			this.picLydkort.MouseDown += new System.Windows.Forms.MouseEventHandler(this.picLydkort_MouseDown);
			// 
			// trackBar1
			// 
			this.trackBar1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left)));
			this.trackBar1.CausesValidation = false;
			this.trackBar1.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.trackBar1.Location = new System.Drawing.Point(8, 16);
			this.trackBar1.Maximum = 50;
			this.trackBar1.Name = "trackBar1";
			this.trackBar1.Orientation = System.Windows.Forms.Orientation.Vertical;
			this.trackBar1.Size = new System.Drawing.Size(45, 104);
			this.trackBar1.TabIndex = 1;
			this.trackBar1.TickFrequency = 5;
			this.trackBar1.TickStyle = System.Windows.Forms.TickStyle.Both;
			this.trackBar1.Value = 25;
			this.trackBar1.Scroll += new System.EventHandler(this.trackBar1_Scroll);
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.label1.Location = new System.Drawing.Point(0, 0);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(63, 16);
			this.label1.TabIndex = 2;
			this.label1.Text = "Følsomhed:";
			// 
			// labelLinie
			// 
			this.labelLinie.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
			this.labelLinie.BackColor = System.Drawing.SystemColors.ControlText;
			this.labelLinie.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.labelLinie.Location = new System.Drawing.Point(64, 25);
			this.labelLinie.Name = "labelLinie";
			this.labelLinie.Size = new System.Drawing.Size(200, 1);
			this.labelLinie.TabIndex = 3;
			this.labelLinie.Click += new System.EventHandler(this.labelLinie_Click);
			this.labelLinie.MouseMove += new System.Windows.Forms.MouseEventHandler(this.labelLinie_MouseMove);
			this.labelLinie.MouseDown += new System.Windows.Forms.MouseEventHandler(this.labelLinie_MouseDown);
			// 
			// FormLydkort
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.BackColor = System.Drawing.SystemColors.Control;
			this.ClientSize = new System.Drawing.Size(264, 118);
			this.Controls.Add(this.labelLinie);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.trackBar1);
			this.Controls.Add(this.picLydkort);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MinimumSize = new System.Drawing.Size(272, 152);
			this.Name = "FormLydkort";
			this.ShowInTaskbar = false;
			this.Text = "Lydkort";
			this.Load += new System.EventHandler(this.FormLydkort_Load);
			this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.picLydkort_MouseMove);
			((System.ComponentModel.ISupportInitialize)(this.trackBar1)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Virtual, so a subclass can send the slider to another value instead of FoelsomhedValue.
		/// </summary>
		protected virtual void trackBar1_Scroll(object sender, System.EventArgs e)
		{
			setFoelsomhed();
		}

		private void picLydkort_Click(object sender, System.EventArgs e)
		{
			
		}
		public void DrawLinePoint(PaintEventArgs e)
		{
			// Create pen.
			Pen myPen = new Pen(Color.Black, 3);
			// Create points that define line.
			Point point1 = new Point(100, 100); 
			Point point2 = new Point(500, 100); 
			 // Draw line to screen.
			e.Graphics.DrawLine(myPen, point1, point2);
		}

		private void picLydkort_MouseDown(object sender, MouseEventArgs e)
		{
			labelLinie_Move(e);
		}

		private void picLydkort_MouseMove(object sender, MouseEventArgs e)
		{
			switch (e.Button) 
			{
				case MouseButtons.Left ://venstre musknap nedtrykket
					labelLinie_Move(e);
					break;
				case MouseButtons.None:
					break;
			}
		}

		private void labelLinie_Move(MouseEventArgs e)
		{
			labelLinieTop(e);
		}

		/// <summary>
		/// The label reports the mouse relative to itself, so its Top is added to give the
		/// position in the picture, which sits at the top of the form.
		/// </summary>
		private void labelLinie_MouseDown(object sender, MouseEventArgs e)
		{
			labelLinieTop(new MouseEventArgs(e.Button, e.Clicks, e.X, labelLinie.Top + e.Y, e.Delta));
		}

		private void labelLinie_MouseMove(object sender, MouseEventArgs e)
		{
			switch (e.Button) 
			{
				case MouseButtons.Left ://venstre musknap nedtrykket
					// Same conversion as in labelLinie_MouseDown, but only while the left button
					// is held.
					labelLinieTop(new MouseEventArgs(e.Button, e.Clicks, e.X, labelLinie.Top + e.Y, e.Delta));
					break;
				case MouseButtons.None:
					break;
			}
		}
		/// <summary>
		/// Every mouse path ends here with a Y in picture coordinates; a subclass replaces the
		/// level it sets.
		/// </summary>
		protected virtual void labelLinieTop(MouseEventArgs e)
		{
			labelLinie.Top = e.Y;
			setLydkortLevel();
		}

		private void setLydkortLevel()
		{
			// Only the distance from the vertical middle counts, so both halves give the same
			// level: with height 120, mid is 60, and Top 30 or Top 90 both give pixel 30.
			int mid = picLydkort.ClientSize.Height / 2;
			int pixel;
			if (labelLinie.Top > mid)
			{
				pixel = labelLinie.Top - mid;
			}
			else
			{
				pixel = mid - labelLinie.Top;
			}
			// The level grows linearly with that distance, from zero at the middle.
			doc.LydkortLevel = doc.LydkortMaxVolume / picLydkort.ClientSize.Height * pixel;
		}
		private void setFoelsomhed()
		{
			doc.FoelsomhedValue = trackBar1.Value;
		}

		public string Label1
		{
			set {label1.Text = value;}
		}
		/// <summary>
		/// Virtual, so that a subclass's line and slider don't set the sound card's level and
		/// sensitivity.
		/// </summary>
		protected virtual void FormLydkort_Load(object sender, System.EventArgs e)
		{
			setLydkortLevel();
			setFoelsomhed();
		}
		
		protected virtual void VisGrafik()
		{
			Point[] vektor = doc.AktuelVektor;
			Point[] on = doc.LydOn;
			if (vektor == null)
				return;
			Graphics g = picLydkort.CreateGraphics();
			// The x scale fits vektor.Length * AntalKaldPrBuffer * AntalVisteSekunder units across
			// the picture, and the y scale fits LydkortMaxVolume across its height.
			int w = vektor.Length * doc.AntalKaldPrBuffer * doc.AntalVisteSekunder;
			float scaleW = (float) picLydkort.Width / w;
			float scaleH = (float) picLydkort.Height / doc.LydkortMaxVolume;
			g.ScaleTransform(scaleW,scaleH);
			float max = doc.LydkortMaxVolume;
			float mid = max / 2f;
			// Moves zero to the vertical middle, so the signal is drawn around the centre of the
			// picture.
			g.TranslateTransform(0f,mid);
			Pen redPen = new Pen(Color.Red,1f);
			Pen bluePen = new Pen(Color.Blue,3f);
			SolidBrush whiteBrush = new SolidBrush(Color.WhiteSmoke);
			// Shifts right by one buffer width per AktueltBufferNummer, so each call clears and
			// draws only its own slot.
			g.TranslateTransform(vektor.Length * doc.AktueltBufferNummer ,0);
			g.FillRectangle(whiteBrush,0,-mid,vektor.Length,max);
			// A blue baseline at y 2, with the LydOn points drawn in blue over the red signal.
			g.DrawLine(bluePen,0,2,vektor.Length,2);
			g.DrawLines(redPen,vektor);			
			g.DrawLines(bluePen,on);			
			redPen.Dispose();
			bluePen.Dispose();
			whiteBrush.Dispose();
			g.Dispose();
			vektor = null;
			on = null;
		}

		private void labelLinie_Click(object sender, System.EventArgs e)
		{
		
		}
		private void doc_Changed(EventArgs e)
		{
			VisGrafik();
		}
	}
}
