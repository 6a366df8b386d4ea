/*
 * A Windows Forms panel for editing a text item's position, text, colour and font through the
 * JoonisÜmbris in m_cÜmbris. The X and Y boxes convert their text to integers and call
 * Koord1XMuutus and Koord1YMuutus. BoksTekst sends its raw text to TekstMuutus, and the colour
 * box's MuutusVärv event goes to VärvMuutus. The Kiri button opens a font dialog that starts from
 * the wrapper's current font. BoksLaius and BoksKõrgus are read-only, and no handler here is
 * attached to them. m_cÜmbris starts null, and every handler does nothing until the owner assigns
 * it.
 */
using System;
using System.Windows.Forms;
using EvtaRix.objekt;

namespace EvtaRix.boks.graafika
{
	public class PealdisCtrl : System.Windows.Forms.UserControl
	{
		public JoonisÜmbris     m_cÜmbris;

		private System.ComponentModel.IContainer components = null;

		private System.Windows.Forms.Label PealdisKirjavärv;
        public EvtaRix.objekt.VärviBoks BoksKirjaVärv;
		private System.Windows.Forms.GroupBox GruppKoord;
		private System.Windows.Forms.Label PealdisY;
        public EvtaRix.objekt.TekstiBoks BoksY;
        public EvtaRix.objekt.TekstiBoks BoksX;
		private System.Windows.Forms.Label PealdisX;
		private System.Windows.Forms.GroupBox GruppSuurus;
		private System.Windows.Forms.Label PealdisKõrgus;
        public EvtaRix.objekt.TekstiBoks BoksKõrgus;
        public EvtaRix.objekt.TekstiBoks BoksLaius;
		private System.Windows.Forms.Label PealdisLaius;
		private System.Windows.Forms.Button NuppKiri;
		private System.Windows.Forms.Label PealdisTekst;
        public EvtaRix.objekt.TekstiBoks BoksTekst;

		public PealdisCtrl()
		{
			// The InitializeComponent() call is required for Windows Forms designer support.
			InitializeComponent();

            m_cÜmbris = null;
		}

        ///////////////////////////////////////////////////////////////////

        void BoksX_EnterKlikkida(Object sender)
        {
            String sTekst = BoksX.Text;
            // Empty text is skipped quietly. Non-integer or out-of-range text, such as "abc" or
            // "99999999999", is caught and shows the message instead.
            if (m_cÜmbris != null && sTekst != "")
            {
                try
                {
                    int nArv = Convert.ToInt32(sTekst);
                    m_cÜmbris.Koord1XMuutus(nArv);
                }
                catch
                {
                    System.Windows.Forms.MessageBox.Show("Täisarv reguleerib.");
                }
            }
       }

        void BoksY_EnterKlikkida(Object sender)
        {
            String sTekst = BoksY.Text;
            if (m_cÜmbris != null && sTekst != "")
            {
                try
                {
                    int nArv = Convert.ToInt32(sTekst);
                    m_cÜmbris.Koord1YMuutus(nArv);
                }
                catch
                {
                    System.Windows.Forms.MessageBox.Show("Täisarv reguleerib.");
                }

            }
        }

        void BoksTekst_EnterKlikkida(Object sender)
        {
            String sTekst = BoksTekst.Text;
            // There is no empty-text check or parsing here, so whatever the box holds, including
            // multiline text, is forwarded as it is.
            if (m_cÜmbris != null)
            {
                m_cÜmbris.TekstMuutus(sTekst);
            }
        }

        void BoksKirjaVärv_MuutusVärv(System.Drawing.Color cl)
        {
            if(m_cÜmbris != null)
            {
                m_cÜmbris.VärvMuutus(cl);
            }
        }

        private void NuppKiri_Click(object sender, System.EventArgs e)
        {
            if(m_cÜmbris != null)
            {
                // If TooFont returns null, no dialog appears and nothing changes.
                System.Drawing.Font fnt = m_cÜmbris.TooFont();
                if(fnt != null)
                {
                    FontDialog fntD = new FontDialog();
                    // With ShowColor off, the dialog offers no colour choice; colour in this panel
                    // is changed only through BoksKirjaVärv.
                    fntD.ShowColor = false;
                    // Starting the dialog from the current font means that pressing OK without
                    // changes sends back an equal font.
                    fntD.Font = fnt;
                    // FontMuutus is called only on OK, and Cancel makes no call.
                    if(fntD.ShowDialog() == DialogResult.OK)
                    {
                        m_cÜmbris.FontMuutus(fntD.Font);
                    }
                }
            }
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

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.BoksKirjaVärv = new EvtaRix.objekt.VärviBoks();
			this.PealdisKirjavärv = new System.Windows.Forms.Label();
			this.GruppKoord = new System.Windows.Forms.GroupBox();
			this.BoksY = new EvtaRix.objekt.TekstiBoks();
			this.PealdisY = new System.Windows.Forms.Label();
			this.BoksX = new EvtaRix.objekt.TekstiBoks();
			this.PealdisX = new System.Windows.Forms.Label();
			this.GruppSuurus = new System.Windows.Forms.GroupBox();
			this.BoksKõrgus = new EvtaRix.objekt.TekstiBoks();
			this.PealdisKõrgus = new System.Windows.Forms.Label();
			this.BoksLaius = new EvtaRix.objekt.TekstiBoks();
			this.PealdisLaius = new System.Windows.Forms.Label();
			this.NuppKiri = new System.Windows.Forms.Button();
			this.PealdisTekst = new System.Windows.Forms.Label();
			this.BoksTekst = new EvtaRix.objekt.TekstiBoks();
			this.GruppKoord.SuspendLayout();
			this.GruppSuurus.SuspendLayout();
			this.SuspendLayout();
			// 
			// BoksKirjaVärv
			// 
			this.BoksKirjaVärv.Location = new System.Drawing.Point(165, 45);
			this.BoksKirjaVärv.Name = "BoksKirjaVärv";
			this.BoksKirjaVärv.Size = new System.Drawing.Size(50, 20);
			this.BoksKirjaVärv.TabIndex = 2;
			this.BoksKirjaVärv.MuutusVärv += new EvtaRix.objekt.MuutusVärvSündmus(this.BoksKirjaVärv_MuutusVärv);
			// 
			// PealdisKirjavärv
			// 
			this.PealdisKirjavärv.AutoSize = true;
			this.PealdisKirjavärv.Location = new System.Drawing.Point(108, 48);
			this.PealdisKirjavärv.Name = "PealdisKirjavärv";
			this.PealdisKirjavärv.Size = new System.Drawing.Size(51, 13);
			this.PealdisKirjavärv.TabIndex = 1;
			this.PealdisKirjavärv.Text = "Kirjavärv:";
			// 
			// GruppKoord
			// 
			this.GruppKoord.Controls.Add(this.BoksY);
			this.GruppKoord.Controls.Add(this.PealdisY);
			this.GruppKoord.Controls.Add(this.BoksX);
			this.GruppKoord.Controls.Add(this.PealdisX);
			this.GruppKoord.Location = new System.Drawing.Point(3, 3);
			this.GruppKoord.Name = "GruppKoord";
			this.GruppKoord.Size = new System.Drawing.Size(99, 72);
			this.GruppKoord.TabIndex = 0;
			this.GruppKoord.TabStop = false;
			this.GruppKoord.Text = "Koord";
			// 
			// BoksY
			// 
			this.BoksY.Location = new System.Drawing.Point(35, 42);
			this.BoksY.Name = "BoksY";
			this.BoksY.Size = new System.Drawing.Size(50, 20);
			this.BoksY.TabIndex = 3;
			this.BoksY.EnterKlikkida += new EvtaRix.objekt.EnterKlikkidaSündmus(this.BoksY_EnterKlikkida);
			// 
			// PealdisY
			// 
			this.PealdisY.AutoSize = true;
			this.PealdisY.Location = new System.Drawing.Point(6, 45);
			this.PealdisY.Name = "PealdisY";
			this.PealdisY.Size = new System.Drawing.Size(17, 13);
			this.PealdisY.TabIndex = 2;
			this.PealdisY.Text = "Y:";
			// 
			// BoksX
			// 
			this.BoksX.Location = new System.Drawing.Point(35, 16);
			this.BoksX.Name = "BoksX";
			this.BoksX.Size = new System.Drawing.Size(50, 20);
			this.BoksX.TabIndex = 1;
			this.BoksX.EnterKlikkida += new EvtaRix.objekt.EnterKlikkidaSündmus(this.BoksX_EnterKlikkida);
			// 
			// PealdisX
			// 
			this.PealdisX.AutoSize = true;
			this.PealdisX.Location = new System.Drawing.Point(6, 19);
			this.PealdisX.Name = "PealdisX";
			this.PealdisX.Size = new System.Drawing.Size(17, 13);
			this.PealdisX.TabIndex = 0;
			this.PealdisX.Text = "X:";
			// 
			// GruppSuurus
			// 
			this.GruppSuurus.Controls.Add(this.BoksKõrgus);
			this.GruppSuurus.Controls.Add(this.PealdisKõrgus);
			this.GruppSuurus.Controls.Add(this.BoksLaius);
			this.GruppSuurus.Controls.Add(this.PealdisLaius);
			this.GruppSuurus.Location = new System.Drawing.Point(221, 3);
			this.GruppSuurus.Name = "GruppSuurus";
			this.GruppSuurus.Size = new System.Drawing.Size(118, 72);
			this.GruppSuurus.TabIndex = 3;
			this.GruppSuurus.TabStop = false;
			this.GruppSuurus.Text = "Suurus";
			// 
			// BoksKõrgus
			// 
			this.BoksKõrgus.Location = new System.Drawing.Point(55, 42);
			this.BoksKõrgus.Name = "BoksKõrgus";
			this.BoksKõrgus.ReadOnly = true;
			this.BoksKõrgus.Size = new System.Drawing.Size(50, 20);
			this.BoksKõrgus.TabIndex = 3;
			// 
			// PealdisKõrgus
			// 
			this.PealdisKõrgus.AutoSize = true;
			this.PealdisKõrgus.Location = new System.Drawing.Point(6, 45);
			this.PealdisKõrgus.Name = "PealdisKõrgus";
			this.PealdisKõrgus.Size = new System.Drawing.Size(43, 13);
			this.PealdisKõrgus.TabIndex = 2;
			this.PealdisKõrgus.Text = "Kõrgus:";
			// 
			// BoksLaius
			// 
			this.BoksLaius.Location = new System.Drawing.Point(55, 16);
			this.BoksLaius.Name = "BoksLaius";
			this.BoksLaius.ReadOnly = true;
			this.BoksLaius.Size = new System.Drawing.Size(50, 20);
			this.BoksLaius.TabIndex = 1;
			// 
			// PealdisLaius
			// 
			this.PealdisLaius.AutoSize = true;
			this.PealdisLaius.Location = new System.Drawing.Point(6, 19);
			this.PealdisLaius.Name = "PealdisLaius";
			this.PealdisLaius.Size = new System.Drawing.Size(35, 13);
			this.PealdisLaius.TabIndex = 0;
			this.PealdisLaius.Text = "Laius:";
			// 
			// NuppKiri
			// 
			this.NuppKiri.Location = new System.Drawing.Point(345, 0);
			this.NuppKiri.Name = "NuppKiri";
			this.NuppKiri.Size = new System.Drawing.Size(75, 23);
			this.NuppKiri.TabIndex = 4;
			this.NuppKiri.Text = "Kiri";
			this.NuppKiri.UseVisualStyleBackColor = true;
			this.NuppKiri.Click += new System.EventHandler(this.NuppKiri_Click);
			// 
			// PealdisTekst
			// 
			this.PealdisTekst.AutoSize = true;
			this.PealdisTekst.Location = new System.Drawing.Point(383, 26);
			this.PealdisTekst.Name = "PealdisTekst";
			this.PealdisTekst.Size = new System.Drawing.Size(37, 13);
			this.PealdisTekst.TabIndex = 5;
			this.PealdisTekst.Text = "Tekst:";
			// 
			// BoksTekst
			// 
			this.BoksTekst.Location = new System.Drawing.Point(426, 3);
			this.BoksTekst.Multiline = true;
			this.BoksTekst.Name = "BoksTekst";
			this.BoksTekst.Size = new System.Drawing.Size(100, 72);
			this.BoksTekst.TabIndex = 6;
			this.BoksTekst.EnterKlikkida += new EvtaRix.objekt.EnterKlikkidaSündmus(this.BoksTekst_EnterKlikkida);
			// 
			// PealdisCtrl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.BoksTekst);
			this.Controls.Add(this.PealdisTekst);
			this.Controls.Add(this.NuppKiri);
			this.Controls.Add(this.GruppSuurus);
			this.Controls.Add(this.BoksKirjaVärv);
			this.Controls.Add(this.PealdisKirjavärv);
			this.Controls.Add(this.GruppKoord);
			this.Name = "PealdisCtrl";
			this.Size = new System.Drawing.Size(532, 84);
			this.GruppKoord.ResumeLayout(false);
			this.GruppKoord.PerformLayout();
			this.GruppSuurus.ResumeLayout(false);
			this.GruppSuurus.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
	}
}
