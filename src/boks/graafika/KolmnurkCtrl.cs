/*
 * A Windows Forms panel of text boxes for three X/Y point pairs, a line-thickness box and a colour
 * box, whose edits go to the JoonisÜmbris held in m_cÜmbris. Each TekstiBoks raises EnterKlikkida
 * and the VärviBoks raises MuutusVärv; InitializeComponent wires these to the handlers below. A
 * handler reads its box, converts the text where needed and calls the matching method on
 * m_cÜmbris. m_cÜmbris starts null and must be set by the owner; until then every handler returns
 * without doing anything. Bad input shows a message box instead of throwing to the caller.
 */
using System;
using System.Windows.Forms;
using EvtaRix.objekt;

namespace EvtaRix.boks.graafika
{
	public class KolmnurkCtrl : System.Windows.Forms.UserControl
	{
		/// <summary>
		/// Target of every change made in this panel; each handler checks it for null before using
		/// it.
		/// </summary>
		public JoonisÜmbris     m_cÜmbris;

		private System.ComponentModel.IContainer components = null;

		private System.Windows.Forms.Label PealdisJooneVärv;
		private System.Windows.Forms.Label PealdisJoonePaksus;
		private System.Windows.Forms.GroupBox GruppKoord2;
        /// <summary>
        /// The input boxes are public while the labels and groups are private, so code outside the
        /// control can reach only the boxes.
        /// </summary>
        public EvtaRix.objekt.VärviBoks BoksJooneVärv;
		private System.Windows.Forms.GroupBox GruppKoord1;
		private System.Windows.Forms.Label PealdisY2;
        public EvtaRix.objekt.TekstiBoks BoksY2;
        public EvtaRix.objekt.TekstiBoks BoksX2;
		private System.Windows.Forms.Label PealdisX2;

        public EvtaRix.objekt.TekstiBoks BoksJoonePaksus;
		private System.Windows.Forms.Label PealdisY1;
        public EvtaRix.objekt.TekstiBoks BoksY1;
        public EvtaRix.objekt.TekstiBoks BoksX1;
		private System.Windows.Forms.Label PealdisX1;
		private System.Windows.Forms.GroupBox GruppKoord3;
		private System.Windows.Forms.Label PealdisY3;
        public EvtaRix.objekt.TekstiBoks BoksY3;
        public EvtaRix.objekt.TekstiBoks BoksX3;
		private System.Windows.Forms.Label PealdisX3;

		public KolmnurkCtrl()
		{
			// The InitializeComponent() call is required for Windows Forms designer support.
			InitializeComponent();

            // The owner has to assign this after construction, otherwise every handler below does
            // nothing.
            m_cÜmbris = null;
		}

        ////////////////////////////////////////////////////////////////////

        void BoksX1_EnterKlikkida(Object sender)
        {
            String sTekst = BoksX1.Text;
            // Empty text is skipped without any message, so an empty box sends nothing.
            if (m_cÜmbris != null && sTekst != "")
            {
                try
                {
                    // Convert.ToInt32 allows surrounding spaces and a sign, so " -5 " gives -5. It
                    // throws on "12a" or on values beyond Int32 such as "3000000000". The bare
                    // catch also traps any exception thrown inside Koord1XMuutus, and all of these
                    // show the same message.
                    int nArv = Convert.ToInt32(sTekst);
                    m_cÜmbris.Koord1XMuutus(nArv);
                }
                catch
                {
                    System.Windows.Forms.MessageBox.Show("Täisarv reguleerib.");
                }

            }


        }

        /// <summary>
        /// Same steps as the X1 handler, but the value goes to Koord1YMuutus.
        /// </summary>
        void BoksY1_EnterKlikkida(Object sender)
        {
            String sTekst = BoksY1.Text;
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

         /// <summary>
         /// The Koord2 boxes follow the same pattern and call Koord2XMuutus and Koord2YMuutus.
         /// </summary>
         void BoksX2_EnterKlikkida(Object sender)
        {
            String sTekst = BoksX2.Text;
            if (m_cÜmbris != null && sTekst != "")
            {
                try
                {
                    int nArv = Convert.ToInt32(sTekst);
                    m_cÜmbris.Koord2XMuutus(nArv);
                }
                catch
                {
                    System.Windows.Forms.MessageBox.Show("Täisarv reguleerib.");
                }

            }


        }

        void BoksY2_EnterKlikkida(Object sender)
        {
            String sTekst = BoksY2.Text;
            if (m_cÜmbris != null && sTekst != "")
            {
                try
                {
                    int nArv = Convert.ToInt32(sTekst);
                    m_cÜmbris.Koord2YMuutus(nArv);
                }
                catch
                {
                    System.Windows.Forms.MessageBox.Show("Täisarv reguleerib.");
                }

            }


        }

        /// <summary>
        /// The Koord3 boxes follow the same pattern and call Koord3XMuutus and Koord3YMuutus.
        /// </summary>
        void BoksX3_EnterKlikkida(Object sender)
        {
            String sTekst = BoksX3.Text;
            if (m_cÜmbris != null && sTekst != "")
            {
                try
                {
                    int nArv = Convert.ToInt32(sTekst);
                    m_cÜmbris.Koord3XMuutus(nArv);
                }
                catch
                {
                    System.Windows.Forms.MessageBox.Show("Täisarv reguleerib.");
                }

            }


        }

        void BoksY3_EnterKlikkida(Object sender)
        {
            String sTekst = BoksY3.Text;
            if (m_cÜmbris != null && sTekst != "")
            {
                try
                {
                    int nArv = Convert.ToInt32(sTekst);
                    m_cÜmbris.Koord3YMuutus(nArv);
                }
                catch
                {
                    System.Windows.Forms.MessageBox.Show("Täisarv reguleerib.");
                }

            }


        }

        void BoksJoonePaksus_EnterKlikkida(Object sender)
        {
            String sTekst = BoksJoonePaksus.Text;
            if (m_cÜmbris != null && sTekst != "")
            {
                try
                {
                    int nArv = Convert.ToInt32(sTekst);
                    // Only 1 to 24 is passed on. For example, 0 or 25 show the range message and
                    // make no call, while 24 goes through.
                    if(nArv > 0 && nArv < 25)
                    {
                        m_cÜmbris.JoonePaksusMuutus(nArv);
                    }
                    else
                    {
                        MessageBox.Show("Paksus 1 - 24.");
                    }
                }
                catch
                {
                    // This is reached for text that is not an integer, so in that case the range
                    // message above is never shown.
                    System.Windows.Forms.MessageBox.Show("Täisarv reguleerib.");
                }

            }


        }


        /// <summary>
        /// No parsing is needed because the event delivers a Color directly; the only guard is the
        /// null check.
        /// </summary>
        void BoksJooneVärv_MuutusVärv(System.Drawing.Color cl)
        {
            if(m_cÜmbris != null)
            {
                m_cÜmbris.VärvMuutus(cl);
            }        
        }

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if( components != null )
					components.Dispose();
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
			this.BoksJooneVärv = new EvtaRix.objekt.VärviBoks();
			this.PealdisJooneVärv = new System.Windows.Forms.Label();
			this.BoksJoonePaksus = new EvtaRix.objekt.TekstiBoks();
			this.PealdisJoonePaksus = new System.Windows.Forms.Label();
			this.GruppKoord2 = new System.Windows.Forms.GroupBox();
			this.BoksY2 = new EvtaRix.objekt.TekstiBoks();
			this.PealdisY2 = new System.Windows.Forms.Label();
			this.BoksX2 = new EvtaRix.objekt.TekstiBoks();
			this.PealdisX2 = new System.Windows.Forms.Label();
			this.GruppKoord1 = new System.Windows.Forms.GroupBox();
			this.BoksY1 = new EvtaRix.objekt.TekstiBoks();
			this.PealdisY1 = new System.Windows.Forms.Label();
			this.BoksX1 = new EvtaRix.objekt.TekstiBoks();
			this.PealdisX1 = new System.Windows.Forms.Label();
			this.GruppKoord3 = new System.Windows.Forms.GroupBox();
			this.BoksY3 = new EvtaRix.objekt.TekstiBoks();
			this.PealdisY3 = new System.Windows.Forms.Label();
			this.BoksX3 = new EvtaRix.objekt.TekstiBoks();
			this.PealdisX3 = new System.Windows.Forms.Label();
			this.GruppKoord2.SuspendLayout();
			this.GruppKoord1.SuspendLayout();
			this.GruppKoord3.SuspendLayout();
			this.SuspendLayout();
			// 
			// BoksJooneVärv
			// 
			this.BoksJooneVärv.Location = new System.Drawing.Point(401, 45);
			this.BoksJooneVärv.Name = "BoksJooneVärv";
			this.BoksJooneVärv.Size = new System.Drawing.Size(50, 20);
			this.BoksJooneVärv.TabIndex = 6;
			this.BoksJooneVärv.MuutusVärv += new EvtaRix.objekt.MuutusVärvSündmus(this.BoksJooneVärv_MuutusVärv);
			// 
			// PealdisJooneVärv
			// 
			this.PealdisJooneVärv.AutoSize = true;
			this.PealdisJooneVärv.Location = new System.Drawing.Point(319, 48);
			this.PealdisJooneVärv.Name = "PealdisJooneVärv";
			this.PealdisJooneVärv.Size = new System.Drawing.Size(63, 13);
			this.PealdisJooneVärv.TabIndex = 5;
			this.PealdisJooneVärv.Text = "Joone värv:";
			// 
			// BoksJoonePaksus
			// 
			this.BoksJoonePaksus.Location = new System.Drawing.Point(401, 19);
			this.BoksJoonePaksus.Name = "BoksJoonePaksus";
			this.BoksJoonePaksus.Size = new System.Drawing.Size(50, 20);
			this.BoksJoonePaksus.TabIndex = 4;
			this.BoksJoonePaksus.EnterKlikkida += new EvtaRix.objekt.EnterKlikkidaSündmus(this.BoksJoonePaksus_EnterKlikkida);
			// 
			// PealdisJoonePaksus
			// 
			this.PealdisJoonePaksus.AutoSize = true;
			this.PealdisJoonePaksus.Location = new System.Drawing.Point(319, 22);
			this.PealdisJoonePaksus.Name = "PealdisJoonePaksus";
			this.PealdisJoonePaksus.Size = new System.Drawing.Size(76, 13);
			this.PealdisJoonePaksus.TabIndex = 3;
			this.PealdisJoonePaksus.Text = "Joone paksus:";
			// 
			// GruppKoord2
			// 
			this.GruppKoord2.Controls.Add(this.BoksY2);
			this.GruppKoord2.Controls.Add(this.PealdisY2);
			this.GruppKoord2.Controls.Add(this.BoksX2);
			this.GruppKoord2.Controls.Add(this.PealdisX2);
			this.GruppKoord2.Location = new System.Drawing.Point(108, 3);
			this.GruppKoord2.Name = "GruppKoord2";
			this.GruppKoord2.Size = new System.Drawing.Size(97, 72);
			this.GruppKoord2.TabIndex = 1;
			this.GruppKoord2.TabStop = false;
			this.GruppKoord2.Text = "Koord2";
			// 
			// BoksY2
			// 
			this.BoksY2.Location = new System.Drawing.Point(35, 42);
			this.BoksY2.Name = "BoksY2";
			this.BoksY2.Size = new System.Drawing.Size(50, 20);
			this.BoksY2.TabIndex = 3;
			this.BoksY2.EnterKlikkida += new EvtaRix.objekt.EnterKlikkidaSündmus(this.BoksY2_EnterKlikkida);
			// 
			// PealdisY2
			// 
			this.PealdisY2.AutoSize = true;
			this.PealdisY2.Location = new System.Drawing.Point(6, 45);
			this.PealdisY2.Name = "PealdisY2";
			this.PealdisY2.Size = new System.Drawing.Size(23, 13);
			this.PealdisY2.TabIndex = 2;
			this.PealdisY2.Text = "Y2:";
			// 
			// BoksX2
			// 
			this.BoksX2.Location = new System.Drawing.Point(35, 16);
			this.BoksX2.Name = "BoksX2";
			this.BoksX2.Size = new System.Drawing.Size(50, 20);
			this.BoksX2.TabIndex = 1;
			this.BoksX2.EnterKlikkida += new EvtaRix.objekt.EnterKlikkidaSündmus(this.BoksX2_EnterKlikkida);
			// 
			// PealdisX2
			// 
			this.PealdisX2.AutoSize = true;
			this.PealdisX2.Location = new System.Drawing.Point(6, 19);
			this.PealdisX2.Name = "PealdisX2";
			this.PealdisX2.Size = new System.Drawing.Size(23, 13);
			this.PealdisX2.TabIndex = 0;
			this.PealdisX2.Text = "X2:";
			// 
			// GruppKoord1
			// 
			this.GruppKoord1.Controls.Add(this.BoksY1);
			this.GruppKoord1.Controls.Add(this.PealdisY1);
			this.GruppKoord1.Controls.Add(this.BoksX1);
			this.GruppKoord1.Controls.Add(this.PealdisX1);
			this.GruppKoord1.Location = new System.Drawing.Point(3, 3);
			this.GruppKoord1.Name = "GruppKoord1";
			this.GruppKoord1.Size = new System.Drawing.Size(99, 72);
			this.GruppKoord1.TabIndex = 0;
			this.GruppKoord1.TabStop = false;
			this.GruppKoord1.Text = "Koord1";
			// 
			// BoksY1
			// 
			this.BoksY1.Location = new System.Drawing.Point(35, 42);
			this.BoksY1.Name = "BoksY1";
			this.BoksY1.Size = new System.Drawing.Size(50, 20);
			this.BoksY1.TabIndex = 3;
			this.BoksY1.EnterKlikkida += new EvtaRix.objekt.EnterKlikkidaSündmus(this.BoksY1_EnterKlikkida);
			// 
			// PealdisY1
			// 
			this.PealdisY1.AutoSize = true;
			this.PealdisY1.Location = new System.Drawing.Point(6, 45);
			this.PealdisY1.Name = "PealdisY1";
			this.PealdisY1.Size = new System.Drawing.Size(23, 13);
			this.PealdisY1.TabIndex = 2;
			this.PealdisY1.Text = "Y1:";
			// 
			// BoksX1
			// 
			this.BoksX1.Location = new System.Drawing.Point(35, 16);
			this.BoksX1.Name = "BoksX1";
			this.BoksX1.Size = new System.Drawing.Size(50, 20);
			this.BoksX1.TabIndex = 1;
			this.BoksX1.EnterKlikkida += new EvtaRix.objekt.EnterKlikkidaSündmus(this.BoksX1_EnterKlikkida);
			// 
			// PealdisX1
			// 
			this.PealdisX1.AutoSize = true;
			this.PealdisX1.Location = new System.Drawing.Point(6, 19);
			this.PealdisX1.Name = "PealdisX1";
			this.PealdisX1.Size = new System.Drawing.Size(23, 13);
			this.PealdisX1.TabIndex = 0;
			this.PealdisX1.Text = "X1:";
			// 
			// GruppKoord3
			// 
			this.GruppKoord3.Controls.Add(this.BoksY3);
			this.GruppKoord3.Controls.Add(this.PealdisY3);
			this.GruppKoord3.Controls.Add(this.BoksX3);
			this.GruppKoord3.Controls.Add(this.PealdisX3);
			this.GruppKoord3.Location = new System.Drawing.Point(211, 3);
			this.GruppKoord3.Name = "GruppKoord3";
			this.GruppKoord3.Size = new System.Drawing.Size(97, 72);
			this.GruppKoord3.TabIndex = 2;
			this.GruppKoord3.TabStop = false;
			this.GruppKoord3.Text = "Koord3";
			// 
			// BoksY3
			// 
			this.BoksY3.Location = new System.Drawing.Point(35, 42);
			this.BoksY3.Name = "BoksY3";
			this.BoksY3.Size = new System.Drawing.Size(50, 20);
			this.BoksY3.TabIndex = 3;
			this.BoksY3.EnterKlikkida += new EvtaRix.objekt.EnterKlikkidaSündmus(this.BoksY3_EnterKlikkida);
			// 
			// PealdisY3
			// 
			this.PealdisY3.AutoSize = true;
			this.PealdisY3.Location = new System.Drawing.Point(6, 45);
			this.PealdisY3.Name = "PealdisY3";
			this.PealdisY3.Size = new System.Drawing.Size(23, 13);
			this.PealdisY3.TabIndex = 2;
			this.PealdisY3.Text = "Y3:";
			// 
			// BoksX3
			// 
			this.BoksX3.Location = new System.Drawing.Point(35, 16);
			this.BoksX3.Name = "BoksX3";
			this.BoksX3.Size = new System.Drawing.Size(50, 20);
			this.BoksX3.TabIndex = 1;
			this.BoksX3.EnterKlikkida += new EvtaRix.objekt.EnterKlikkidaSündmus(this.BoksX3_EnterKlikkida);
			// 
			// PealdisX3
			// 
			this.PealdisX3.AutoSize = true;
			this.PealdisX3.Location = new System.Drawing.Point(6, 19);
			this.PealdisX3.Name = "PealdisX3";
			this.PealdisX3.Size = new System.Drawing.Size(23, 13);
			this.PealdisX3.TabIndex = 0;
			this.PealdisX3.Text = "X3:";
			// 
			// KolmnurkCtrl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.GruppKoord3);
			this.Controls.Add(this.BoksJooneVärv);
			this.Controls.Add(this.PealdisJooneVärv);
			this.Controls.Add(this.BoksJoonePaksus);
			this.Controls.Add(this.PealdisJoonePaksus);
			this.Controls.Add(this.GruppKoord2);
			this.Controls.Add(this.GruppKoord1);
			this.Name = "KolmnurkCtrl";
			this.Size = new System.Drawing.Size(455, 84);
			this.GruppKoord2.ResumeLayout(false);
			this.GruppKoord2.PerformLayout();
			this.GruppKoord1.ResumeLayout(false);
			this.GruppKoord1.PerformLayout();
			this.GruppKoord3.ResumeLayout(false);
			this.GruppKoord3.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
	}
}
