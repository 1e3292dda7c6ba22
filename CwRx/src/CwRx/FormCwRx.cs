/*
 * Main window of the program: an MDI container that owns five child windows and the sound input
 * object, all held in static fields and created once. It feeds each new capture buffer from the
 * static SoundIn.NyBuffer event into the shared document through doc.HentNyBuffer, and shows the
 * document's tempo in the status bar whenever doc.Changed fires. Loading parents the children,
 * shows them, stacks them with the Standard layout and copies the capture buffer settings into the
 * document. Child windows are hidden rather than closed, so the same instances can be shown again.
 * Exiting unsubscribes from capture, stops it and drops soundIn, in that order.
 */
namespace CwRx
{
	using System;
	using System.Drawing;
	using System.Windows.Forms;
	using MorseRx;
	using Microsoft.DirectX.DirectSound;
	using Lydkort;


	public class FormCwRx : System.Windows.Forms.Form
	{		
		
		#region Globale variable, konstanter og metoder
		
		private System.Windows.Forms.MainMenu mainMenu1;
		private System.Windows.Forms.MenuItem mnuFiler;
		private System.Windows.Forms.MenuItem mnuVis;
		private System.Windows.Forms.MenuItem mnuFunktioner;
		private System.Windows.Forms.MenuItem mnuEdit;
		private System.Windows.Forms.MenuItem mnuHjælp;
		private System.Windows.Forms.MenuItem mnuFilerAfslut;
		private System.Windows.Forms.MenuItem mnuVisLydkort;
		private System.Windows.Forms.MenuItem mnuVisFilter;
		private System.Windows.Forms.MenuItem mnuVisModtagetTekst;
		private System.Windows.Forms.MenuItem mnuVisOversatTekst;
		private System.Windows.Forms.MenuItem mnuFunktionerOversættelser;
		private System.Windows.Forms.MenuItem mnuFunktionerIndstillinger;
		private System.Windows.Forms.MenuItem mnuHjælpOm;
		private System.Windows.Forms.MenuItem menuVindue;
		private System.Windows.Forms.MenuItem menuVindueArrangerAlle;
		private System.Windows.Forms.MenuItem menuVindueOpdelVandret;
		private System.Windows.Forms.MenuItem menuOpdelLodret;
		private System.Windows.Forms.StatusBar statusBar1;
		private System.Windows.Forms.MenuItem menuFunktionerStart;
		private System.Windows.Forms.MenuItem menuFunktionerStop;
		private System.Windows.Forms.MenuItem menuVindueStandard;
		private System.Windows.Forms.MenuItem mnuVisPulser;
		private System.Windows.Forms.MenuItem menuRedigerSletAlt;
		private System.Windows.Forms.StatusBarPanel statusBarPanelWpm;
		private System.Windows.Forms.MenuItem menuItemTestQueue;
		/// <summary>
		/// Static, so each of these objects exists once and lives as long as the type. The child
		/// forms are reused by Hide/Show for the whole run.
		/// </summary>
		private static CwRxTegn			cwTegn		= new CwRxTegn();
		private static SoundIn			soundIn		= new SoundIn();
		private static FormLydkort		frmLydkort	= new FormLydkort();
		private static FormFilter		frmFilter	= new FormFilter();
		private static FormModtagetTekst frmModtagetTekst	= new FormModtagetTekst();
		private static FormOversatTekst  frmOversatTekst	= new FormOversatTekst();
		private static FormPulser		frmPulser			= new FormPulser();

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		private CwRxTekst cwTekst = CwRxTekst.Instance();
		private CwRxDoc				doc = CwRxDoc.Instance();
		public delegate void SletTekstEventHandler(System.EventArgs e);
		/// <summary>
		/// Raised only by the "Slet alt" menu item. It is static, so subscribers can attach without
		/// a reference to this form; it is null while nobody has subscribed.
		/// </summary>
		static public event SletTekstEventHandler sletTekst;

		#endregion Globale variable og konstanter

		public FormCwRx()
		{
			InitializeComponent();

			doc.Changed += new ChangedEventHandler(doc_Changed);

			// NyBuffer is a static event, so it holds a reference to this form until it is
			// removed. Both exit paths remove it before soundIn is set to null, so no buffer is
			// handed on after that.
			Lydkort.SoundIn.NyBuffer += new Lydkort.SoundIn.NyBufferEventHandler(SoundIn_NyBuffer);
		}

		/// <summary>
		/// Uses the same steps as Afslut. When Application.Exit closes the form, this runs a second
		/// time: the -= has no effect and StopLyd returns at once because soundIn is already null.
		/// </summary>
		private void FormCwRx_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			Lydkort.SoundIn.NyBuffer -= new Lydkort.SoundIn.NyBufferEventHandler(SoundIn_NyBuffer);
			StopLyd();
			soundIn = null;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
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
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(FormCwRx));
			this.mainMenu1 = new System.Windows.Forms.MainMenu();
			this.mnuFiler = new System.Windows.Forms.MenuItem();
			this.mnuFilerAfslut = new System.Windows.Forms.MenuItem();
			this.mnuEdit = new System.Windows.Forms.MenuItem();
			this.menuRedigerSletAlt = new System.Windows.Forms.MenuItem();
			this.mnuVis = new System.Windows.Forms.MenuItem();
			this.mnuVisLydkort = new System.Windows.Forms.MenuItem();
			this.mnuVisFilter = new System.Windows.Forms.MenuItem();
			this.mnuVisModtagetTekst = new System.Windows.Forms.MenuItem();
			this.mnuVisOversatTekst = new System.Windows.Forms.MenuItem();
			this.mnuVisPulser = new System.Windows.Forms.MenuItem();
			this.mnuFunktioner = new System.Windows.Forms.MenuItem();
			this.mnuFunktionerOversættelser = new System.Windows.Forms.MenuItem();
			this.mnuFunktionerIndstillinger = new System.Windows.Forms.MenuItem();
			this.menuFunktionerStart = new System.Windows.Forms.MenuItem();
			this.menuFunktionerStop = new System.Windows.Forms.MenuItem();
			this.menuItemTestQueue = new System.Windows.Forms.MenuItem();
			this.menuVindue = new System.Windows.Forms.MenuItem();
			this.menuVindueArrangerAlle = new System.Windows.Forms.MenuItem();
			this.menuVindueOpdelVandret = new System.Windows.Forms.MenuItem();
			this.menuOpdelLodret = new System.Windows.Forms.MenuItem();
			this.menuVindueStandard = new System.Windows.Forms.MenuItem();
			this.mnuHjælp = new System.Windows.Forms.MenuItem();
			this.mnuHjælpOm = new System.Windows.Forms.MenuItem();
			this.statusBar1 = new System.Windows.Forms.StatusBar();
			this.statusBarPanelWpm = new System.Windows.Forms.StatusBarPanel();
			((System.ComponentModel.ISupportInitialize)(this.statusBarPanelWpm)).BeginInit();
			this.SuspendLayout();
			// 
			// mainMenu1
			// 
			this.mainMenu1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					  this.mnuFiler,
																					  this.mnuEdit,
																					  this.mnuVis,
																					  this.mnuFunktioner,
																					  this.menuVindue,
																					  this.mnuHjælp});
			// 
			// mnuFiler
			// 
			this.mnuFiler.Index = 0;
			this.mnuFiler.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					 this.mnuFilerAfslut});
			this.mnuFiler.Text = "&Filer";
			this.mnuFiler.Click += new System.EventHandler(this.mnuFiler_Click);
			// 
			// mnuFilerAfslut
			// 
			this.mnuFilerAfslut.Index = 0;
			this.mnuFilerAfslut.Shortcut = System.Windows.Forms.Shortcut.AltF4;
			this.mnuFilerAfslut.Text = "&Afslut";
			this.mnuFilerAfslut.Click += new System.EventHandler(this.mnuFilerAfslut_Click);
			// 
			// mnuEdit
			// 
			this.mnuEdit.Index = 1;
			this.mnuEdit.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					this.menuRedigerSletAlt});
			this.mnuEdit.Text = "&Rediger";
			// 
			// menuRedigerSletAlt
			// 
			this.menuRedigerSletAlt.Index = 0;
			this.menuRedigerSletAlt.Text = "&Slet alt";
			this.menuRedigerSletAlt.Click += new System.EventHandler(this.menuRedigerSletAlt_Click);
			// 
			// mnuVis
			// 
			this.mnuVis.Index = 2;
			this.mnuVis.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																				   this.mnuVisLydkort,
																				   this.mnuVisFilter,
																				   this.mnuVisModtagetTekst,
																				   this.mnuVisOversatTekst,
																				   this.mnuVisPulser});
			this.mnuVis.Text = "&Vis";
			// 
			// mnuVisLydkort
			// 
			this.mnuVisLydkort.Index = 0;
			this.mnuVisLydkort.Text = "&Lydkort";
			this.mnuVisLydkort.Click += new System.EventHandler(this.mnuVisLydkort_Click);
			// 
			// mnuVisFilter
			// 
			this.mnuVisFilter.Index = 1;
			this.mnuVisFilter.Text = "&Filter";
			this.mnuVisFilter.Click += new System.EventHandler(this.mnuVisFilter_Click);
			// 
			// mnuVisModtagetTekst
			// 
			this.mnuVisModtagetTekst.Index = 2;
			this.mnuVisModtagetTekst.Text = "&Modtaget tekst";
			this.mnuVisModtagetTekst.Click += new System.EventHandler(this.mnuVisModtagetTekst_Click);
			// 
			// mnuVisOversatTekst
			// 
			this.mnuVisOversatTekst.Index = 3;
			this.mnuVisOversatTekst.Text = "&Oversat Tekst";
			this.mnuVisOversatTekst.Click += new System.EventHandler(this.mnuVisOversatTekst_Click);
			// 
			// mnuVisPulser
			// 
			this.mnuVisPulser.Index = 4;
			this.mnuVisPulser.Text = "Pulser";
			this.mnuVisPulser.Click += new System.EventHandler(this.mnuVisPulser_Click);
			// 
			// mnuFunktioner
			// 
			this.mnuFunktioner.Index = 3;
			this.mnuFunktioner.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																						  this.mnuFunktionerOversættelser,
																						  this.mnuFunktionerIndstillinger,
																						  this.menuFunktionerStart,
																						  this.menuFunktionerStop,
																						  this.menuItemTestQueue});
			this.mnuFunktioner.Text = "Fun&ktioner";
			// 
			// mnuFunktionerOversættelser
			// 
			this.mnuFunktionerOversættelser.Index = 0;
			this.mnuFunktionerOversættelser.Text = "&Oversættelser...";
			this.mnuFunktionerOversættelser.Click += new System.EventHandler(this.mnuFunktionerOversættelser_Click);
			// 
			// mnuFunktionerIndstillinger
			// 
			this.mnuFunktionerIndstillinger.Index = 1;
			this.mnuFunktionerIndstillinger.Text = "&Indstillinger...";
			this.mnuFunktionerIndstillinger.Click += new System.EventHandler(this.mnuFunktionerIndstillinger_Click);
			// 
			// menuFunktionerStart
			// 
			this.menuFunktionerStart.Index = 2;
			this.menuFunktionerStart.Text = "&Start";
			this.menuFunktionerStart.Click += new System.EventHandler(this.menuFunktionerStart_Click);
			// 
			// menuFunktionerStop
			// 
			this.menuFunktionerStop.Index = 3;
			this.menuFunktionerStop.Text = "Sto&p";
			this.menuFunktionerStop.Click += new System.EventHandler(this.menuFunktionerStop_Click);
			// 
			// menuItemTestQueue
			// 
			this.menuItemTestQueue.Index = 4;
			this.menuItemTestQueue.Text = "Test detektering queue";
			this.menuItemTestQueue.Click += new System.EventHandler(this.menuItemTestQueue_Click);
			// 
			// menuVindue
			// 
			this.menuVindue.Index = 4;
			this.menuVindue.MdiList = true;
			this.menuVindue.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					   this.menuVindueArrangerAlle,
																					   this.menuVindueOpdelVandret,
																					   this.menuOpdelLodret,
																					   this.menuVindueStandard});
			this.menuVindue.Text = "&Vindue";
			// 
			// menuVindueArrangerAlle
			// 
			this.menuVindueArrangerAlle.Index = 0;
			this.menuVindueArrangerAlle.Text = "&Arranger alle";
			this.menuVindueArrangerAlle.Click += new System.EventHandler(this.menuVindueArrangerAlle_Click);
			// 
			// menuVindueOpdelVandret
			// 
			this.menuVindueOpdelVandret.Index = 1;
			this.menuVindueOpdelVandret.Text = "Opdel &vandret";
			this.menuVindueOpdelVandret.Click += new System.EventHandler(this.menuVindueOpdelVandret_Click);
			// 
			// menuOpdelLodret
			// 
			this.menuOpdelLodret.Index = 2;
			this.menuOpdelLodret.Text = "Opdel &lodret";
			this.menuOpdelLodret.Click += new System.EventHandler(this.menuOpdelLodret_Click);
			// 
			// menuVindueStandard
			// 
			this.menuVindueStandard.Index = 3;
			this.menuVindueStandard.Text = "Standard";
			this.menuVindueStandard.Click += new System.EventHandler(this.menuVindueStandard_Click);
			// 
			// mnuHjælp
			// 
			this.mnuHjælp.Index = 5;
			this.mnuHjælp.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					  this.mnuHjælpOm});
			this.mnuHjælp.Text = "&Hjælp";
			// 
			// mnuHjælpOm
			// 
			this.mnuHjælpOm.Index = 0;
			this.mnuHjælpOm.Text = "&Om CwRx...";
			this.mnuHjælpOm.Click += new System.EventHandler(this.mnuHjælpOm_Click);
			// 
			// statusBar1
			// 
			this.statusBar1.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.statusBar1.Location = new System.Drawing.Point(0, 310);
			this.statusBar1.Name = "statusBar1";
			this.statusBar1.Panels.AddRange(new System.Windows.Forms.StatusBarPanel[] {
																						  this.statusBarPanelWpm});
			this.statusBar1.ShowPanels = true;
			this.statusBar1.Size = new System.Drawing.Size(600, 24);
			this.statusBar1.TabIndex = 1;
			this.statusBar1.Text = "statusBar1";
			// 
			// statusBarPanelWpm
			// 
			this.statusBarPanelWpm.AutoSize = System.Windows.Forms.StatusBarPanelAutoSize.Spring;
			this.statusBarPanelWpm.Text = "WPM:";
			this.statusBarPanelWpm.Width = 584;
			// 
			// FormCwRx
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(600, 334);
			this.Controls.Add(this.statusBar1);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.IsMdiContainer = true;
			this.Menu = this.mainMenu1;
			this.Name = "FormCwRx";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "CwRx - N0CALL";
			this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
			this.Closing += new System.ComponentModel.CancelEventHandler(this.FormCwRx_Closing);
			this.Load += new System.EventHandler(this.frmCwRx_Load);
			((System.ComponentModel.ISupportInitialize)(this.statusBarPanelWpm)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		#region Opstart af applikationen
		/// <summary>
		/// Windows Forms needs a single-threaded apartment. Run blocks until the main window
		/// closes.
		/// </summary>
		[STAThread]
		static void Main() 
		{
			Application.Run(new FormCwRx());
		}

		private void frmCwRx_Load(object sender, System.EventArgs e)
		{
			// MdiParent is set before any Show, so the children open inside this window.
			frmLydkort.MdiParent			= this;
			frmFilter.MdiParent				= this;
			frmModtagetTekst.MdiParent		= this;
			frmOversatTekst.MdiParent		= this;
			frmPulser.MdiParent				= this;
			VisFormOversatTekst();
			VisFormModtagetTekst();
			VisFormFilter();
			VisFormLydkort();
			VisFormPulser();
			// Hooked after every child is shown, so each close box goes through barn_FormClosing.
			foreach (Form barn in this.MdiChildren)
				barn.FormClosing += new FormClosingEventHandler(barn_FormClosing);
			// Runs after the Show calls because the Standard layout positions only visible
			// children.
			menuVindueStandard_Click(this, System.EventArgs.Empty);

			doc.BufferSize				  = soundIn.BufferSize;
			doc.AntalKaldPrBuffer		  = soundIn.NumberOfNotifications;
			doc.AntalVisteSekunder		  = 10;
			doc.AktueltBufferNummer		  = 0;
		}
		#endregion Opstart af applikationen

		#region Vis/luk Forms
		private void VisFormLydkort()
		{
			frmLydkort.Show();
			mnuVisLydkort.Checked = true;
		}
		private void VisFormPulser()
		{
			frmPulser.Show();
			mnuVisPulser.Checked = true;
		}
		private void VisFormFilter()
		{
			frmFilter.Show();
			mnuVisFilter.Checked = true;
		}
		private void VisFormModtagetTekst()
		{
			frmModtagetTekst.Show();
			mnuVisModtagetTekst.Checked = true;
		}
		private void VisFormOversatTekst()
		{
			frmOversatTekst.Show();
			mnuVisOversatTekst.Checked = true;
		}
		/// <summary>
		/// A child window's close box hides it, as the view menu does, so that the same window can
		/// be shown again. When the main window closes, the children close with it.
		/// </summary>
		private void barn_FormClosing(object sender, FormClosingEventArgs e)
		{
			// Only a close box or similar user action is turned into a hide. Closes caused by the
			// MDI parent closing or by Application.Exit pass through, so the program can end.
			if (e.CloseReason != CloseReason.UserClosing)
				return;
			e.Cancel = true;
			((Form)sender).Hide();
			// The sender may be any child, so all five check marks are resynchronised from actual
			// visibility.
			mnuVisLydkort.Checked		= frmLydkort.Visible;
			mnuVisFilter.Checked		= frmFilter.Visible;
			mnuVisPulser.Checked		= frmPulser.Visible;
			mnuVisModtagetTekst.Checked	= frmModtagetTekst.Visible;
			mnuVisOversatTekst.Checked	= frmOversatTekst.Visible;
		}
		#endregion

		#region Menuhandlere, filer og vis
		private void mnuFilerAfslut_Click(object sender, System.EventArgs e)
		{
			Lydkort.SoundIn.NyBuffer -= new Lydkort.SoundIn.NyBufferEventHandler(SoundIn_NyBuffer);
			StopLyd();
			soundIn = null;
			Application.Exit();
		}
		/// <summary>
		/// Each Vis item's check mark mirrors its window's visibility. A click hides the window if
		/// it is checked, otherwise it shows the window and checks the item.
		/// </summary>
		private void mnuVisLydkort_Click(object sender, System.EventArgs e)
		{
			if (mnuVisLydkort.Checked)
			{
				frmLydkort.Hide();
				mnuVisLydkort.Checked = false;
				return;
			}
			VisFormLydkort();
		}
		/// <summary>
		/// Closes only the first child whose Name equals navn and reports whether one was found. It
		/// returns false when there are no children.
		/// </summary>
		private bool lukMdiVindue(string navn)
		{
			int antalMdiVinduer = this.MdiChildren.Length;
			Form aktivVindue;
			for (int i=0; i < antalMdiVinduer; i++)
			{
				aktivVindue = this.MdiChildren[i];
				if (aktivVindue.Name == navn)
				{
					aktivVindue.Close();
					return true;
				}
			}
			return false;
		}
		private void menuVindueArrangerAlle_Click(object sender, System.EventArgs e)
		{
			this.LayoutMdi(System.Windows.Forms.MdiLayout.Cascade);
		}
		private void menuVindueOpdelVandret_Click(object sender, System.EventArgs e)
		{
			this.LayoutMdi(System.Windows.Forms.MdiLayout.TileHorizontal);
		}
		private void mnuVisFilter_Click(object sender, System.EventArgs e)
		{
			if (mnuVisFilter.Checked)
			{
				frmFilter.Hide();
				mnuVisFilter.Checked = false;
				return;
			}
			VisFormFilter();
		}
		private void mnuVisModtagetTekst_Click(object sender, System.EventArgs e)
		{
			if (mnuVisModtagetTekst.Checked)
			{
				frmModtagetTekst.Hide();
				mnuVisModtagetTekst.Checked = false;
				return;
			}
			VisFormModtagetTekst();
		}
		private void mnuVisOversatTekst_Click(object sender, System.EventArgs e)
		{
			if (mnuVisOversatTekst.Checked)
			{
				frmOversatTekst.Hide();
				mnuVisOversatTekst.Checked = false;
				return;
			}
			VisFormOversatTekst();
		}
		private void mnuFunktionerOversættelser_Click(object sender, System.EventArgs e)
		{
			FormOversættelser f = new FormOversættelser();
			f.CwTekst = cwTekst.GetHashtable();
			// SetHashtable is called only when the dialog returns OK, so Cancel never writes the
			// table back.
			if (f.ShowDialog() == DialogResult.OK)
				cwTekst.SetHashtable(f.CwTekst);
		}

		private void mnuFunktionerIndstillinger_Click(object sender, System.EventArgs e)
		{
			FormIndstillinger f = new FormIndstillinger();
			f.ShowDialog();
		}

		private void menuOpdelLodret_Click(object sender, System.EventArgs e)
		{
			this.LayoutMdi(System.Windows.Forms.MdiLayout.TileVertical);
		}

		private void mnuHjælpOm_Click(object sender, System.EventArgs e)
		{
			Libraries.Forms.FormAbout f = new Libraries.Forms.FormAbout();
			f.ShowDialog();
		}

		private void mnuFiler_Click(object sender, System.EventArgs e)
		{
		
		}

		private void menuFunktionerStart_Click(object sender, System.EventArgs e)
		{
			soundIn.Start();
		}

		private void menuFunktionerStop_Click(object sender, System.EventArgs e)
		{
			soundIn.Stop();
		}

		/// <summary>
		/// soundIn is passed by ref, so HentNyBuffer receives the static field itself and may
		/// reassign it.
		/// </summary>
		private void SoundIn_NyBuffer(System.EventArgs e)
		{
			doc.HentNyBuffer(ref soundIn);
		}

		private void StopLyd()
		{
			// The null guard handles the second pass during exit, after soundIn has been cleared.
			if (soundIn == null)
				return;
			// Clearing NotificationEvent after Stop makes a later call skip this block. The next
			// check still stops capture if a buffer exists and capturing continues.
			if (soundIn.NotificationEvent != null)
			{
				soundIn.Stop();
				soundIn.NotificationEvent = null;
			}
			if (null != soundIn.LydkortBuffer && soundIn.IsCapturing())
				soundIn.Stop();
		}

		/// <summary>
		/// Stacks visible children full width from the top. Lydkort and Filter are 150 high and
		/// Pulser is 100, and hidden ones are skipped so later windows move up. Example with client
		/// height 600 and status bar 24: top reaches 400, ModtagetTekst gets (600-(400+24+13))/2 =
		/// 81, and OversatTekst gets 600-(481+24+13) = 82.
		/// </summary>
		private void menuVindueStandard_Click(object sender, System.EventArgs e)
		{
			int top = 0;
			if (frmLydkort.Visible)
			{
				frmLydkort.Top				= top;
				frmLydkort.Left				= 0;
				frmLydkort.Width			= this.ClientSize.Width;
				frmLydkort.Height			= 150;
				top							+= 150;
			}
			if (frmFilter.Visible)
			{
				frmFilter.Top				= top;
				frmFilter.Left				= 0;
				frmFilter.Width				= this.ClientSize.Width;
				frmFilter.Height			= 150;
				top							+= 150;
			}
			if (frmPulser.Visible)
			{
				frmPulser.Top				= top;
				frmPulser.Left				= 0;
				frmPulser.Width				= this.ClientSize.Width;
				frmPulser.Height			= 100;
				top							+= 100;
			}
			if (frmModtagetTekst.Visible)
			{
				frmModtagetTekst.Top	= top;
				frmModtagetTekst.Left	= 0;
				frmModtagetTekst.Width	= this.ClientSize.Width;
				// Half of what remains after the fixed windows, the status bar and a 13-pixel
				// margin. Integer division drops the odd pixel.
				frmModtagetTekst.Height	= (this.ClientRectangle.Height - (top + statusBar1.Height + 13)) / 2;
				top						+= frmModtagetTekst.Height;
			}
			if (frmOversatTekst.Visible)
			{
				frmOversatTekst.Top		= top;
				frmOversatTekst.Left	= 0;
				frmOversatTekst.Width	= this.ClientSize.Width;
				frmOversatTekst.Height	= (this.ClientRectangle.Height - (top + statusBar1.Height + 13));
			}
		}

		private void mnuVisPulser_Click(object sender, System.EventArgs e)
		{
			if (mnuVisPulser.Checked)
			{
				frmPulser.Hide();
				mnuVisPulser.Checked = false;
				return;
			}
			VisFormPulser();
		}

		private void menuRedigerSletAlt_Click(object sender, System.EventArgs e)
		{
			// Nothing happens when no subscriber exists.
			if (sletTekst != null)
				sletTekst(e);
		}

		private void menuItemTestQueue_Click(object sender, System.EventArgs e)
		{
			doc.TestDetekterQueue();
		}

		private void doc_Changed(EventArgs e)
		{
			// Panel 0 is statusBarPanelWpm. Its designer text "WPM:" is replaced on the first
			// change.
			statusBar1.Panels[0].Text = "Tempo: " + doc.Tempo;
		}
		#endregion

		#region Andre events og Panels
		#endregion
	}
}
