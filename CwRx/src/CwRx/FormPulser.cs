/*
 * Plots the shared document's receive buffer as a row of vertical bars, red for pulses and blue
 * for the other elements, each as tall as its length divided by 10. The form subscribes to the
 * singleton document's Changed event when it is built and unsubscribes in Dispose. Each change
 * repaints the bars and moves the thin black label line to Tempo divided by 10, so the line sits
 * on the same vertical scale as the bars.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using MorseRx;

namespace CwRx
{
/// <summary>
/// Summary description for FormPulser.
/// </summary>
public class FormPulser : System.Windows.Forms.Form
{
    protected System.Windows.Forms.Label labelLinie;
    private CwRxDoc doc = CwRxDoc.Instance();

    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.Container components = null;

    public FormPulser()
    {
        //
        // Required for Windows Form Designer support
        //
        InitializeComponent();
        doc.Changed += new ChangedEventHandler(this.CwRxDoc_Changed);
    }

    protected virtual void CwRxDoc_Changed(System.EventArgs e)
    {
        this.Invalidate();
        labelLinie.Top = (int)doc.Tempo/10;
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
            // A new delegate with the same target and method removes the one added in the
            // constructor. Without this, the singleton would keep calling this disposed form.
            doc.Changed -= new ChangedEventHandler(this.CwRxDoc_Changed);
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
        System.Resources.ResourceManager resources =
            new System.Resources.ResourceManager(typeof(FormPulser));
        this.labelLinie = new System.Windows.Forms.Label();
        this.SuspendLayout();
        //
        // labelLinie
        //
        this.labelLinie.Anchor =
            ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
        this.labelLinie.BackColor = System.Drawing.SystemColors.ControlText;
        this.labelLinie.ImeMode = System.Windows.Forms.ImeMode.NoControl;
        this.labelLinie.Location = new System.Drawing.Point(0, 80);
        this.labelLinie.Name = "labelLinie";
        this.labelLinie.Size = new System.Drawing.Size(456, 2);
        this.labelLinie.TabIndex = 4;
        //
        // FormPulser
        //
        this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
        this.BackColor = System.Drawing.SystemColors.Window;
        this.ClientSize = new System.Drawing.Size(456, 262);
        this.Controls.Add(this.labelLinie);
        this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
        this.Name = "FormPulser";
        this.ShowInTaskbar = false;
        this.Text = "Pulser";
        this.TransparencyKey = System.Drawing.SystemColors.Window;
        this.Load += new System.EventHandler(this.FormPulser_Load);
        this.Paint += new System.Windows.Forms.PaintEventHandler(this.FormPulser_Paint);
        this.ResumeLayout(false);
    }
    #endregion

    //*********************** PULSER *************************
    private void FormPulser_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
    {
        Graphics g = e.Graphics;
        // Drawing starts 20 pixels in from the left edge; the label line is not shifted, since it
        // lives in form coordinates.
        g.TranslateTransform(20, 0.5F);
        g.Clear(Color.WhiteSmoke);

        // Width/200 is integer division before conversion to float, so a 456-pixel form gives 2,
        // and any form narrower than 200 gives 0, which is raised to 1.
        float scale = this.Width/200; //pt
        if (scale < 1)
            scale = 1;
        Pen pen_pb = new Pen(Color.Red, scale);
        Pen pen_pa = new Pen(Color.Blue, scale);
        Point a = new Point(); //tegnestartpoint
        a.Y = 0;
        Point b = new Point(); //tegneendepoint
        int n = 0;
        foreach(CwRxTegnElement el in doc.CwRxBuffer)
        {
            a.X = n;
            b.X = n;
            if (el.ErPuls())
            {
                // An element of length 350 becomes a 35-pixel bar hanging from the top edge.
                b.Y = (int)el.Længde/10;
                g.DrawLine(pen_pb, a, b);
                // Advancing by the pen width places the bars side by side: with width 2 they start
                // at x 0, 2, 4, plus the 20-pixel shift.
                n = n + (int)pen_pb.Width;
            }
            else
            {
                b.Y = (int)el.Længde/10;
                g.DrawLine(pen_pa, a, b);
                n = n + (int)pen_pa.Width;
            }
        }
        pen_pb.Dispose();
        pen_pa.Dispose();
    }

    private void FormPulser_Load(object sender, System.EventArgs e)
    {
    }
}
}
