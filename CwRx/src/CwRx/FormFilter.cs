using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;

namespace CwRx
{
	/// <summary>
	/// Summary description for FormFilter.
	/// </summary>
	public class FormFilter : FormLydkort
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		/// <summary>
		/// Same singleton as the base class's private field.
		/// </summary>
		private CwRxDoc doc = CwRxDoc.Instance();
		public FormFilter()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			this.Label1 = "Træghed:" ;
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
			((System.ComponentModel.ISupportInitialize)(this.trackBar1)).BeginInit();
			this.SuspendLayout();
			// 
			// picLydkort
			// 
			this.picLydkort.Name = "picLydkort";
			// 
			// trackBar1
			// 
			this.trackBar1.Minimum = 1;
			this.trackBar1.Name = "trackBar1";
			this.trackBar1.ValueChanged += new System.EventHandler(this.trackBar1_ValueChanged);
			this.trackBar1.Scroll += new System.EventHandler(this.trackBar1_Scroll_1);
			// 
			// labelLinie
			// 
			this.labelLinie.Location = new System.Drawing.Point(64, 64);
			this.labelLinie.Name = "labelLinie";
			this.labelLinie.Click += new System.EventHandler(this.labelLinie_Click);
			// 
			// FormFilter
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(264, 118);
			this.Name = "FormFilter";
			this.Text = "Filter";
			this.Load += new System.EventHandler(this.FormFilter_Load);
			((System.ComponentModel.ISupportInitialize)(this.trackBar1)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Replaces the base Load handler, which would set the sound card's level and sensitivity
		/// from this form's line and slider.
		/// </summary>
		protected override void FormLydkort_Load(object sender, System.EventArgs e)
		{
		}

		private void FormFilter_Load(object sender, System.EventArgs e)
		{
			doc.TraeghedValue = trackBar1.Value;	
		}

		/// <summary>
		/// Replaces the base handler, so here the slider sets sluggishness instead of sensitivity.
		/// </summary>
		protected override void trackBar1_Scroll(object sender, System.EventArgs e)
		{
			doc.TraeghedValue = trackBar1.Value;
		}

		protected override void VisGrafik()
		{
			Point[] tegn = doc.TegnOn;
			Point[] signal = doc.SignalOn;
			if (signal == null)
				return;
			Graphics g = picLydkort.CreateGraphics();
			int w = signal.Length * doc.AntalKaldPrBuffer * doc.AntalVisteSekunder;
			float scaleW, scaleH;
			// Height covers 1.2 times TraeghedMax, leaving room above the largest value.
			float hFactor = 1.2f;
			scaleW = (float) picLydkort.Width / w;
			scaleH = (float) picLydkort.Height / (doc.TraeghedMax*hFactor);
			g.ScaleTransform(scaleW,scaleH);
			float max = doc.TraeghedMax*hFactor;
			// Origin moves to the bottom edge. The cleared slot spans y from -max to 0.
			g.TranslateTransform(0f,max);
			Pen greenPen = new Pen(Color.Green,1f);
			SolidBrush whiteBrush = new SolidBrush(Color.WhiteSmoke);
			SolidBrush blackBrush = new SolidBrush(Color.Black);
			g.TranslateTransform(signal.Length * doc.AktueltBufferNummer,0);
			g.FillRectangle(whiteBrush,0,-max,signal.Length,max);
			g.DrawLines(greenPen,signal);	
			int tykkelse =1;
			int hojde = doc.TraeghedMax/4;
			// Each point with a non-zero Y gets a bar of height TraeghedMax/4 at its own index.
			for (int n=0;n<tegn.Length;n++)
			{
				if (tegn[n].Y != 0)
					g.FillRectangle(blackBrush,n,-hojde,tykkelse,hojde);
			}
			greenPen.Dispose();
			whiteBrush.Dispose();
			blackBrush.Dispose();
			g.Dispose();
			signal = null;
			tegn = null;
		}

		protected override void labelLinieTop(MouseEventArgs e)
		{
			labelLinie.Top = e.Y;
			setTraeghedLevel();
		}
		private void setTraeghedLevel()
		{
			// Fraction of the height above the line, times TraeghedMax. At Top 30 of 120 with
			// TraeghedMax 50 this gives 12.5, and the value stored is the part below, 50 - 12 = 38,
			// as the slider and ValueChanged have it.
			float fejl = (float) labelLinie.Top / picLydkort.ClientSize.Height;
			fejl	= doc.TraeghedMax * fejl;
			doc.TraeghedValue = doc.TraeghedMax - (int) fejl;
			// Setting Value outside Minimum to Maximum throws, so out-of-range results leave the
			// slider alone.
			if (fejl >= trackBar1.Minimum && fejl < trackBar1.Maximum)
			{
				// This raises ValueChanged, which moves the line again from the document value.
				trackBar1.Value = doc.TraeghedMax -(int)fejl;
			}
		}

		private void trackBar1_ValueChanged(object sender, System.EventArgs e)
		{
			// Top is Height times (1 - TraeghedValue / TraeghedMax). Half of TraeghedMax puts the
			// line at half the height, and larger values put it higher.
			labelLinie.Top = (int) (picLydkort.ClientSize.Height - picLydkort.ClientSize.Height / ((float)doc.TraeghedMax / doc.TraeghedValue));
		}

		private void trackBar1_Scroll_1(object sender, System.EventArgs e)
		{
		
		}

		private void labelLinie_Click(object sender, System.EventArgs e)
		{
		
		}
	}
}
