/*
 * Lets the user edit a caller-supplied Hashtable of words and their texts through a sorted list
 * view. The caller sets CwTekst before the form loads. Load copies every entry into the list with
 * its key upper-cased, and the Opret, Ret and Slet buttons change only the list rows. The table is
 * rewritten in place only when Luk is clicked: it is cleared, refilled from the rows, and the form
 * closes with DialogResult.OK.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;

namespace CwRx
{
/// <summary>
/// Summary description for FormOversættelser.
/// </summary>
public class FormOversættelser : System.Windows.Forms.Form
{
    private System.Windows.Forms.TextBox textBoxOrd;
    private System.Windows.Forms.TextBox textBoxOversættelse;
    private System.Windows.Forms.ListView listViewOversættelser;
    private System.Windows.Forms.Button buttonOpret;
    private System.Windows.Forms.Button buttonRet;
    private System.Windows.Forms.Button buttonSlet;
    private System.Windows.Forms.Button buttonLuk;
    private System.Windows.Forms.ColumnHeader Ord;
    private System.Windows.Forms.ColumnHeader Oversættelse;

    //Det er indeholdet af denne hastable der ønskes redigeret
    private Hashtable cwTekst;

    /// <summary>
    /// The table is shared with the caller and changed in place. It must be set before Load,
    /// because filling the list enumerates it and a null value would throw.
    /// </summary>
    public Hashtable CwTekst
    {
        get
        {
            return cwTekst;
        }
        set
        {
            cwTekst = value;
        }
    }

    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.Container components = null;

    public FormOversættelser()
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
        System.Configuration.AppSettingsReader configurationAppSettings = new System.Configuration.AppSettingsReader();
        System.Resources.ResourceManager resources =
            new System.Resources.ResourceManager(typeof(FormOversættelser));
        this.textBoxOrd = new System.Windows.Forms.TextBox();
        this.textBoxOversættelse = new System.Windows.Forms.TextBox();
        this.listViewOversættelser = new System.Windows.Forms.ListView();
        this.Ord = new System.Windows.Forms.ColumnHeader();
        this.Oversættelse = new System.Windows.Forms.ColumnHeader();
        this.buttonOpret = new System.Windows.Forms.Button();
        this.buttonRet = new System.Windows.Forms.Button();
        this.buttonSlet = new System.Windows.Forms.Button();
        this.buttonLuk = new System.Windows.Forms.Button();
        this.SuspendLayout();
        //
        // textBoxOrd
        //
        this.textBoxOrd.Anchor =
            ((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left));
        this.textBoxOrd.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
        this.textBoxOrd.Location = new System.Drawing.Point(8, 392);
        this.textBoxOrd.Name = "textBoxOrd";
        this.textBoxOrd.Size = new System.Drawing.Size(64, 20);
        this.textBoxOrd.TabIndex = 1;
        this.textBoxOrd.Text = "";
        //
        // textBoxOversættelse
        //
        this.textBoxOversættelse.Anchor =
            ((System.Windows.Forms.AnchorStyles)
             ((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left
               | System.Windows.Forms.AnchorStyles.Right)));
        this.textBoxOversættelse.Location = new System.Drawing.Point(80, 392);
        this.textBoxOversættelse.Name = "textBoxOversættelse";
        this.textBoxOversættelse.Size = new System.Drawing.Size(224, 20);
        this.textBoxOversættelse.TabIndex = 2;
        this.textBoxOversættelse.Text = "";
        //
        // listViewOversættelser
        //
        this.listViewOversættelser.Anchor =
            ((System.Windows.Forms.AnchorStyles)
             ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom
               | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
        this.listViewOversættelser.Columns.AddRange(
            new System.Windows.Forms.ColumnHeader[] { this.Ord, this.Oversættelse });
        this.listViewOversættelser.FullRowSelect = true;
        this.listViewOversættelser.GridLines = true;
        this.listViewOversættelser.Location = new System.Drawing.Point(8, 8);
        this.listViewOversættelser.MultiSelect = false;
        this.listViewOversættelser.Name = "listViewOversættelser";
        this.listViewOversættelser.Size = new System.Drawing.Size(312, 376);
        this.listViewOversættelser.Sorting = System.Windows.Forms.SortOrder.Ascending;
        this.listViewOversættelser.TabIndex = 0;
        this.listViewOversættelser.View = System.Windows.Forms.View.Details;
        this.listViewOversættelser.SelectedIndexChanged +=
            new System.EventHandler(this.listViewOversættelser_SelectedIndexChanged);
        //
        // Ord
        //
        this.Ord.Text = "Ord";
        this.Ord.Width = ((int)(configurationAppSettings.GetValue("Ord.Width", typeof(int))));
        //
        // Oversættelse
        //
        this.Oversættelse.Text = "Oversættelse";
        this.Oversættelse.Width = ((int)(configurationAppSettings.GetValue("Oversættelse.Width", typeof(int))));
        //
        // buttonOpret
        //
        this.buttonOpret.Anchor =
            ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
        this.buttonOpret.ImeMode = System.Windows.Forms.ImeMode.NoControl;
        this.buttonOpret.Location = new System.Drawing.Point(336, 16);
        this.buttonOpret.Name = "buttonOpret";
        this.buttonOpret.Size = new System.Drawing.Size(56, 24);
        this.buttonOpret.TabIndex = 3;
        this.buttonOpret.Text = "&Opret";
        this.buttonOpret.Click += new System.EventHandler(this.buttonOpret_Click);
        //
        // buttonRet
        //
        this.buttonRet.Anchor =
            ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
        this.buttonRet.ImeMode = System.Windows.Forms.ImeMode.NoControl;
        this.buttonRet.Location = new System.Drawing.Point(336, 48);
        this.buttonRet.Name = "buttonRet";
        this.buttonRet.Size = new System.Drawing.Size(56, 24);
        this.buttonRet.TabIndex = 4;
        this.buttonRet.Text = "&Ret";
        this.buttonRet.Click += new System.EventHandler(this.buttonRet_Click);
        //
        // buttonSlet
        //
        this.buttonSlet.Anchor =
            ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
        this.buttonSlet.ImeMode = System.Windows.Forms.ImeMode.NoControl;
        this.buttonSlet.Location = new System.Drawing.Point(336, 80);
        this.buttonSlet.Name = "buttonSlet";
        this.buttonSlet.Size = new System.Drawing.Size(56, 24);
        this.buttonSlet.TabIndex = 5;
        this.buttonSlet.Text = "&Slet";
        this.buttonSlet.Click += new System.EventHandler(this.buttonSlet_Click);
        //
        // buttonLuk
        //
        this.buttonLuk.Anchor =
            ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
        this.buttonLuk.ImeMode = System.Windows.Forms.ImeMode.NoControl;
        this.buttonLuk.Location = new System.Drawing.Point(336, 388);
        this.buttonLuk.Name = "buttonLuk";
        this.buttonLuk.Size = new System.Drawing.Size(56, 24);
        this.buttonLuk.TabIndex = 6;
        this.buttonLuk.Text = "&Luk";
        this.buttonLuk.Click += new System.EventHandler(this.buttonLuk_Click);
        //
        // FormOversættelser
        //
        this.AcceptButton = this.buttonOpret;
        this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
        this.ClientSize = new System.Drawing.Size(400, 422);
        this.Controls.Add(this.buttonOpret);
        this.Controls.Add(this.listViewOversættelser);
        this.Controls.Add(this.textBoxOversættelse);
        this.Controls.Add(this.textBoxOrd);
        this.Controls.Add(this.buttonRet);
        this.Controls.Add(this.buttonSlet);
        this.Controls.Add(this.buttonLuk);
        this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
        this.MinimumSize = new System.Drawing.Size(304, 184);
        this.Name = "FormOversættelser";
        this.ShowInTaskbar = false;
        this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
        this.Text = "FormOversættelser";
        this.Load += new System.EventHandler(this.FormOversættelser_Load);
        this.ResumeLayout(false);
    }
    #endregion

    //*********************** STARTER ************************
    private void buttonLuk_Click(object sender, System.EventArgs e)
    {
        //Her skal værdierne overføres til hastable
        //put oversættelsestabellen ind i hastable
        ListViewTilHashTable();
        // Setting DialogResult before Close lets a caller using ShowDialog know that the table was
        // written back.
        this.DialogResult = DialogResult.OK;
        this.Close(); //Lukker ned
    }

    private void FormOversættelser_Load(object sender, System.EventArgs e)
    {
        UdfyldListViewOversættelser();
    }

    //****************** listViewOversættelser ***********************
    private void UdfyldListViewOversættelser()
    {
        IDictionaryEnumerator myEnumerator = cwTekst.GetEnumerator();

        listViewOversættelser.BeginUpdate();
        listViewOversættelser.Items.Clear();
        while (myEnumerator.MoveNext())
        {
            // Keys are upper-cased to match textBoxOrd, which forces upper case, so the duplicate
            // search in Opret compares like with like. After Luk, a key such as "sos" comes back
            // into the table as "SOS".
            string[] lvItem = new string[] { myEnumerator.Key.ToString().ToUpper(), myEnumerator.Value.ToString() };
            ListViewItem item = new ListViewItem(lvItem);
            listViewOversættelser.Items.Add(item);
        }
        listViewOversættelser.EndUpdate();
        listViewOversættelser.Update();
    }

    private void ListViewTilHashTable()
    {
        // Clearing first makes the list the only source, so rows removed with Slet also disappear
        // from the table.
        cwTekst.Clear();
        for (int i = 0; i < listViewOversættelser.Items.Count; i++)
        {
            // Hashtable.Add throws on a repeated key, and Ret can leave two rows with the same
            // word. This check keeps the first such row in the list's ascending order and drops
            // the rest.
            if (!(cwTekst.ContainsKey(listViewOversættelser.Items[i].SubItems[0].Text)))
            {
                cwTekst.Add(listViewOversættelser.Items[i].SubItems[0].Text,
                            listViewOversættelser.Items[i].SubItems[1].Text);
            }
        }
    }

    //********* behandling af knapperne ************************
    private void listViewOversættelser_SelectedIndexChanged(object sender, System.EventArgs e)
    {
        ListView.SelectedListViewItemCollection c = listViewOversættelser.SelectedItems;
        // When the selection is cleared, the text boxes keep their last values, so Opret or Ret
        // still sees them.
        if (c.Count > 0) //en linie er valgt
        {
            textBoxOrd.Text = c[0].SubItems[0].Text;
            textBoxOversættelse.Text = c[0].SubItems[1].Text;
        }
    }

    private void buttonOpret_Click(object sender, System.EventArgs e)
    {
        // Both fields must be non-empty; otherwise the click does nothing.
        if (textBoxOrd.TextLength > 0 && textBoxOversættelse.TextLength > 0)
        {
            string[] lvItem = new string[] { textBoxOrd.Text, textBoxOversættelse.Text };
            ListViewItem item = new ListViewItem(lvItem);
            // A word already in the list is not added again. The search throws on an empty list.
            if (listViewOversættelser.Items.Count == 0 ||
                listViewOversættelser.FindItemWithText(textBoxOrd.Text, false, 0, false) == null)
            {
                listViewOversættelser.Items.Add(item);
                // Fields are emptied and focus is returned only after a successful add, so a
                // rejected duplicate stays in the boxes for correction.
                textBoxOrd.Text = "";
                textBoxOversættelse.Text = "";
                textBoxOrd.Focus();
            }
        }
    }

    private void buttonRet_Click(object sender, System.EventArgs e)
    {
        //Er der valgt en linie?
        if (listViewOversættelser.SelectedItems.Count > 0)
        {
            // Editing is done as remove-then-add. With ascending sorting, the new row lands in its
            // sorted place, not where the old one was. Unlike Opret, the fields are not checked
            // for empty text or for a word already in the list.
            listViewOversættelser.SelectedItems[0].Remove(); //Fjerner den
            string[] lvItem = new string[] { textBoxOrd.Text, textBoxOversættelse.Text };
            ListViewItem item = new ListViewItem(lvItem);
            listViewOversættelser.Items.Add(item); //Nu med ny tekst
        }
    }

    private void buttonSlet_Click(object sender, System.EventArgs e)
    {
        if (listViewOversættelser.SelectedItems.Count > 0)
        {
            listViewOversættelser.SelectedItems[0].Remove(); //Fjerner den
        }
    }
}
}
