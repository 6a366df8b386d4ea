/*
 * Lets the user pick one symbol from a chosen font. The combo box lists every installed font
 * family, and each selection hands the family name to BoksSümbolid. OK closes the dialog only when
 * the box has a selected symbol, and the caller then reads the choice from BoksSümbolid.
 */
using System;
using System.Windows.Forms;

namespace EvtaRix.dialoog
{
    public class Sümbolid : Form
    {
        private System.ComponentModel.IContainer components = null;
        private Label Pealdis1;
        private ComboBox LiitBoksFont;
        private Button NuppOK;
        private Button NuppLoobu;
        public objekt.SümbolBoks BoksSümbolid;

        public Sümbolid()
        {
            InitializeComponent();
        }

        private void Sümbolid_Load(object sender, EventArgs e)
        {
            System.Drawing.Text.InstalledFontCollection collection = new System.Drawing.Text.InstalledFontCollection();
            foreach (System.Drawing.FontFamily fm in collection.Families)
            {
                LiitBoksFont.Items.Add(fm.Name);
            }
            // Assigning SelectedItem raises SelectedIndexChanged when the selection changes; the
            // call below also sets the font on the box directly.
            LiitBoksFont.SelectedItem = "Symbol";
            // välja vaikekirjatüüp
            BoksSümbolid.SätiKirjatüüp("Symbol");
        }

        private void LiitBoksFont_SelectedIndexChanged(object sender, EventArgs e)
        {
            BoksSümbolid.SätiKirjatüüp(LiitBoksFont.SelectedItem.ToString());
        }

        private void NuppOK_Click(object sender, EventArgs e)
        {
            // A value of -1 in m_nValitud means nothing is selected, and the dialog then stays
            // open. Because NuppOK is the AcceptButton, pressing Enter goes through the same
            // check.
            if (BoksSümbolid.m_nValitud == -1)
            {
                MessageBox.Show("Vali sümbol!");
                return;
            }
            this.DialogResult = DialogResult.OK;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.Pealdis1 = new Label();
            this.LiitBoksFont = new ComboBox();
            this.NuppOK = new Button();
            this.NuppLoobu = new Button();
            this.BoksSümbolid = new objekt.SümbolBoks();
            this.SuspendLayout();
            //
            // Pealdis1
            //
            this.Pealdis1.AutoSize = true;
            this.Pealdis1.Location = new System.Drawing.Point(12, 15);
            this.Pealdis1.Name = "Pealdis1";
            this.Pealdis1.Size = new System.Drawing.Size(31, 13);
            this.Pealdis1.TabIndex = 0;
            this.Pealdis1.Text = "Font:";
            //
            // LiitBoksFont
            //
            this.LiitBoksFont.DropDownStyle = ComboBoxStyle.DropDownList;
            this.LiitBoksFont.FormattingEnabled = true;
            this.LiitBoksFont.Location = new System.Drawing.Point(49, 12);
            this.LiitBoksFont.Name = "LiitBoksFont";
            this.LiitBoksFont.Size = new System.Drawing.Size(320, 21);
            this.LiitBoksFont.TabIndex = 1;
            this.LiitBoksFont.SelectedIndexChanged += new EventHandler(this.LiitBoksFont_SelectedIndexChanged);
            //
            // NuppOK
            //
            this.NuppOK.Location = new System.Drawing.Point(390, 330);
            this.NuppOK.Name = "NuppOK";
            this.NuppOK.Size = new System.Drawing.Size(75, 23);
            this.NuppOK.TabIndex = 3;
            this.NuppOK.Text = "OK";
            this.NuppOK.UseVisualStyleBackColor = true;
            this.NuppOK.Click += new EventHandler(this.NuppOK_Click);
            //
            // NuppLoobu
            //
            this.NuppLoobu.DialogResult = DialogResult.Cancel;
            this.NuppLoobu.Location = new System.Drawing.Point(471, 330);
            this.NuppLoobu.Name = "NuppLoobu";
            this.NuppLoobu.Size = new System.Drawing.Size(75, 23);
            this.NuppLoobu.TabIndex = 4;
            this.NuppLoobu.Text = "Loobu";
            this.NuppLoobu.UseVisualStyleBackColor = true;
            //
            // BoksSümbolid
            //
            this.BoksSümbolid.Location = new System.Drawing.Point(15, 39);
            this.BoksSümbolid.Name = "BoksSümbolid";
            this.BoksSümbolid.Size = new System.Drawing.Size(531, 258);
            this.BoksSümbolid.TabIndex = 2;
            //
            // Sümbolid
            //
            this.AcceptButton = this.NuppOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.NuppLoobu;
            this.ClientSize = new System.Drawing.Size(560, 365);
            this.Controls.Add(this.NuppLoobu);
            this.Controls.Add(this.NuppOK);
            this.Controls.Add(this.LiitBoksFont);
            this.Controls.Add(this.Pealdis1);
            this.Controls.Add(this.BoksSümbolid);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Sümbolid";
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Sümbol";
            this.Load += new EventHandler(this.Sümbolid_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
