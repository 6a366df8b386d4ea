/*
 * Edits a list dot mark held in m_TÄPP: a character, '*' by default, plus its KIRI font settings.
 * Each button opens a modal dialog, writes the result into m_TÄPP on OK, and refreshes the preview
 * with the current character and font.
 */
using System;
using System.Windows.Forms;

namespace EvtaRix.dialoog
{
    public class TäppCtrl : UserControl
    {
        public dokument.element.LDTÄPP m_TÄPP;

        private System.ComponentModel.IContainer components = null;
        private Button NuppSümbol;
        private Button NuppFont;
        private GroupBox GruppEelvaade;
        private objekt.LoendiEelvaade EelvaadeJuhtija;

        public TäppCtrl()
        {
            m_TÄPP = new dokument.element.LDTÄPP();
            m_TÄPP.m_KIRI = new dokument.element.KIRI();
            m_TÄPP.m_sTäpp = '*';

            // The preview update has to wait until InitializeComponent has run, because that is
            // where EelvaadeJuhtija is created.
            InitializeComponent();

            EelvaadeJuhtija.Muutus(m_TÄPP.m_sTäpp.ToString(), m_TÄPP.m_KIRI);
        }

        private void NuppFont_Click(object sender, EventArgs e)
        {
            ElementFont dlgFont = new ElementFont(m_TÄPP.m_KIRI.TooElementKiri());
            if (dlgFont.ShowDialog() == DialogResult.OK)
            {
                m_TÄPP.m_KIRI.Säti(dlgFont.UusKiri);
                EelvaadeJuhtija.Muutus(m_TÄPP.m_sTäpp.ToString(), m_TÄPP.m_KIRI);
            }
            // Dispose runs whether or not OK was pressed, since ShowDialog leaves the form
            // undisposed.
            dlgFont.Dispose();
        }

        private void NuppSümbol_Click(object sender, EventArgs e)
        {
            Sümbolid dlgSümbol = new Sümbolid();
            if (dlgSümbol.ShowDialog() == DialogResult.OK)
            {
                m_TÄPP.m_sTäpp = dlgSümbol.BoksSümbolid.Märk;
                // The character and the font it was picked from are stored together, so the mark
                // is shown in that same font.
                m_TÄPP.m_KIRI.m_strKirjatüüp = dlgSümbol.BoksSümbolid.Kirjatüüp;
                EelvaadeJuhtija.Muutus(m_TÄPP.m_sTäpp.ToString(), m_TÄPP.m_KIRI);
            }
            dlgSümbol.Dispose();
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
            this.NuppSümbol = new Button();
            this.NuppFont = new Button();
            this.GruppEelvaade = new GroupBox();
            this.EelvaadeJuhtija = new objekt.LoendiEelvaade();
            this.GruppEelvaade.SuspendLayout();
            this.SuspendLayout();
            //
            // NuppSümbol
            //
            this.NuppSümbol.Location = new System.Drawing.Point(3, 3);
            this.NuppSümbol.Name = "NuppSümbol";
            this.NuppSümbol.Size = new System.Drawing.Size(75, 23);
            this.NuppSümbol.TabIndex = 0;
            this.NuppSümbol.Text = "Sümbol...";
            this.NuppSümbol.UseVisualStyleBackColor = true;
            this.NuppSümbol.Click += new EventHandler(this.NuppSümbol_Click);
            //
            // NuppFont
            //
            this.NuppFont.Location = new System.Drawing.Point(84, 3);
            this.NuppFont.Name = "NuppFont";
            this.NuppFont.Size = new System.Drawing.Size(75, 23);
            this.NuppFont.TabIndex = 1;
            this.NuppFont.Text = "Font...";
            this.NuppFont.UseVisualStyleBackColor = true;
            this.NuppFont.Click += new EventHandler(this.NuppFont_Click);
            //
            // GruppEelvaade
            //
            this.GruppEelvaade.Controls.Add(this.EelvaadeJuhtija);
            this.GruppEelvaade.Location = new System.Drawing.Point(4, 32);
            this.GruppEelvaade.Name = "GruppEelvaade";
            this.GruppEelvaade.Size = new System.Drawing.Size(155, 140);
            this.GruppEelvaade.TabIndex = 2;
            this.GruppEelvaade.TabStop = false;
            this.GruppEelvaade.Text = "Eelvaade";
            //
            // EelvaadeJuhtija
            //
            this.EelvaadeJuhtija.Location = new System.Drawing.Point(6, 19);
            this.EelvaadeJuhtija.Name = "EelvaadeJuhtija";
            this.EelvaadeJuhtija.Size = new System.Drawing.Size(143, 115);
            this.EelvaadeJuhtija.TabIndex = 0;
            //
            // TäppCtrl
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.GruppEelvaade);
            this.Controls.Add(this.NuppFont);
            this.Controls.Add(this.NuppSümbol);
            this.Name = "TäppCtrl";
            this.Size = new System.Drawing.Size(168, 182);
            this.GruppEelvaade.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
