/*
 * Holds three parts of a shape editor's interface. JKOOPIA stores a snapshot of shape elements, a
 * list of integer selections and a text label, copying elements in and out through each element's
 * Clone. JoonCtrl is a panel of input boxes for a line element; each box parses its text and
 * passes the value to the JoonisÜmbris held in m_cÜmbris. JoonisVaade is a drawing surface with no
 * state of its own: painting, mouse events and the right-click menu choices are all passed to its
 * parent, which must be a JoonisÜmbris. JoonCtrl does nothing with input until m_cÜmbris is set
 * from outside.
 */
using System;

using System.Collections.Generic;
using System.Linq;

using System.Windows.Forms;
using System.Drawing;

using EvtaRix.objekt;

namespace EvtaRix.boks.graafika
{
	/// <summary>
	/// One stored snapshot: a list of element copies, the selection integers that go with it, and a
	/// label string. LisaKoopia fills the snapshot and SätiKoopiast writes it back into lists the
	/// caller owns.
	/// </summary>
	public class JKOOPIA
	{
		/// <summary>
		/// Holds the copies produced by each element's Clone, not the caller's own objects, so
		/// later changes to the live list do not reach the snapshot through these references.
		/// </summary>
		private List<JELEMENT> m_arrELEMENT;
		/// <summary>
		/// Integers copied as they stand from the caller's selection list. No range check against
		/// m_arrELEMENT is made here.
		/// </summary>
		private List<int> m_arrValitud;
		/// <summary>
		/// Public and written by LisaKoopia each time it runs, so the last call sets the label.
		/// </summary>
		public string m_strTegevus;

		public JKOOPIA()
		{
			m_arrELEMENT = new List<JELEMENT>();
			m_arrValitud = new List<int>();
		}

		/// <summary>
		/// Copies another snapshot into this one through the three-argument overload. The lists of
		/// the two snapshots stay separate, and the elements are cloned again on the way in.
		/// </summary>
		public void LisaKoopia(JKOOPIA koopia)
		{
			LisaKoopia(koopia.m_strTegevus, koopia.m_arrELEMENT, koopia.m_arrValitud);
		}
		/// <summary>
		/// Restores the snapshot into the caller's lists in place: each list is cleared and then
		/// refilled, so code that keeps references to those lists sees the restored content.
		/// Elements are cloned again on every restore, so the snapshot can be restored more than
		/// once and each restore gives new objects.
		/// </summary>
		public void SätiKoopiast(List<JELEMENT> arrELEMENT, List<int> arrValitud)
		{
			arrValitud.Clear();
			// GetRange over the full count copies every selection value. Because the values are
			// ints, the caller's list does not share anything with m_arrValitud.
			arrValitud.AddRange(m_arrValitud.GetRange(0, m_arrValitud.Count));
			// The caller's elements are dropped before the loop, so the result holds only elements
			// that this snapshot knows how to copy.
			arrELEMENT.Clear();

			for (int i = 0; i < m_arrELEMENT.Count; ++i)
			{
				JELEMENT m_cÜksus = m_arrELEMENT[i];
				// The match is on the exact runtime type, not on inheritance. A subclass of a
				// listed type, or any type missing from this chain, matches no branch and is
				// skipped without error. For example, a stored list of [JELJOON, unlisted type]
				// restores as a single element.
				if (m_cÜksus.GetType() == typeof(JELJOON))
				{
					JELJOON joon1 = (JELJOON)((m_cÜksus as JELJOON).Clone());
					arrELEMENT.Add(joon1);
				}
				else if (m_cÜksus.GetType() == typeof(JELRING))
				{
					JELRING ring1 = (JELRING)((m_cÜksus as JELRING).Clone());
					arrELEMENT.Add(ring1);
				}
				else if (m_cÜksus.GetType() == typeof(JELRUUT))
				{
					JELRUUT ruut1 = (JELRUUT)((m_cÜksus as JELRUUT).Clone());
					arrELEMENT.Add(ruut1);
				}
				else if (m_cÜksus.GetType() == typeof(JELKOLMNURK))
				{
					JELKOLMNURK kolmnurk1 = (JELKOLMNURK)((m_cÜksus as JELKOLMNURK).Clone());
					arrELEMENT.Add(kolmnurk1);
				}
				else if (m_cÜksus.GetType() == typeof(JELPUNKT))
				{
					JELPUNKT punkt1 = (JELPUNKT)((m_cÜksus as JELPUNKT).Clone());
					arrELEMENT.Add(punkt1);
				}
				else if (m_cÜksus.GetType() == typeof(JELPEALDIS))
				{
					JELPEALDIS pealdis1 = (JELPEALDIS)((m_cÜksus as JELPEALDIS).Clone());
					arrELEMENT.Add(pealdis1);
				}
				else if (m_cÜksus.GetType() == typeof(JELRÖÖPKÜLIK))
				{
					JELRÖÖPKÜLIK rööpkülik1 = (JELRÖÖPKÜLIK)((m_cÜksus as JELRÖÖPKÜLIK).Clone());
					arrELEMENT.Add(rööpkülik1);
				}
				else if (m_cÜksus.GetType() == typeof(JELRISTKÜLIK))
				{
					JELRISTKÜLIK ristkülik1 = (JELRISTKÜLIK)((m_cÜksus as JELRISTKÜLIK).Clone());
					arrELEMENT.Add(ristkülik1);
				}
				else if (m_cÜksus.GetType() == typeof(JELROMB))
				{
					JELROMB romb1 = (JELROMB)((m_cÜksus as JELROMB).Clone());
					arrELEMENT.Add(romb1);
				}
				else if (m_cÜksus.GetType() == typeof(JELTRAPETS))
				{
					JELTRAPETS trapets1 = (JELTRAPETS)((m_cÜksus as JELTRAPETS).Clone());
					arrELEMENT.Add(trapets1);
				}
				else if (m_cÜksus.GetType() == typeof(JELPILT))
				{
					JELPILT pilt1 = (JELPILT)((m_cÜksus as JELPILT).Clone());
					arrELEMENT.Add(pilt1);
				}
			}
		}

		/// <summary>
		/// Appends to this snapshot and does not clear it first. Calling it twice adds both element
		/// sets and both selection lists, while the label keeps only the second value. Passing null
		/// for either list throws when its Count is read.
		/// </summary>
		public void LisaKoopia(string strTegevus, List<JELEMENT> arrELEMENT, List<int> arrValitud)
		{
			m_strTegevus = strTegevus;
			// The selection is copied in full before the elements, and it is taken from the
			// caller's list as it stands.
			m_arrValitud.AddRange(arrValitud.GetRange(0, arrValitud.Count));
			for (int i = 0; i < arrELEMENT.Count; ++i)
			{
				JELEMENT m_cÜksus = arrELEMENT[i];
				// Uses the same exact-type chain as SätiKoopiast, so only these eleven element
				// types are ever stored. Anything else in arrELEMENT is skipped without notice.
				if (m_cÜksus.GetType() == typeof(JELJOON))
				{
					JELJOON joon1 = (JELJOON)((m_cÜksus as JELJOON).Clone());
					m_arrELEMENT.Add(joon1);
				}
				else if (m_cÜksus.GetType() == typeof(JELRING))
				{
					JELRING ring1 = (JELRING)((m_cÜksus as JELRING).Clone());
					m_arrELEMENT.Add(ring1);
				}
				else if (m_cÜksus.GetType() == typeof(JELRUUT))
				{
					JELRUUT ruut1 = (JELRUUT)((m_cÜksus as JELRUUT).Clone());
					m_arrELEMENT.Add(ruut1);
				}
				else if (m_cÜksus.GetType() == typeof(JELKOLMNURK))
				{
					JELKOLMNURK kolmNurk1 = (JELKOLMNURK)((m_cÜksus as JELKOLMNURK).Clone());
					m_arrELEMENT.Add(kolmNurk1);
				}
				else if (m_cÜksus.GetType() == typeof(JELPUNKT))
				{
					JELPUNKT punkt1 = (JELPUNKT)((m_cÜksus as JELPUNKT).Clone());
					m_arrELEMENT.Add(punkt1);
				}
				else if (m_cÜksus.GetType() == typeof(JELPEALDIS))
				{
					JELPEALDIS pealdis1 = (JELPEALDIS)((m_cÜksus as JELPEALDIS).Clone());
					m_arrELEMENT.Add(pealdis1);
				}
				else if (m_cÜksus.GetType() == typeof(JELRÖÖPKÜLIK))
				{
					JELRÖÖPKÜLIK rööpkülik1 = (JELRÖÖPKÜLIK)((m_cÜksus as JELRÖÖPKÜLIK).Clone());
					m_arrELEMENT.Add(rööpkülik1);
				}
				else if (m_cÜksus.GetType() == typeof(JELRISTKÜLIK))
				{
					JELRISTKÜLIK ristkülik1 = (JELRISTKÜLIK)((m_cÜksus as JELRISTKÜLIK).Clone());
					m_arrELEMENT.Add(ristkülik1);
				}
				else if (m_cÜksus.GetType() == typeof(JELROMB))
				{
					JELROMB romb1 = (JELROMB)((m_cÜksus as JELROMB).Clone());
					m_arrELEMENT.Add(romb1);
				}
				else if (m_cÜksus.GetType() == typeof(JELTRAPETS))
				{
					JELTRAPETS trapets1 = (JELTRAPETS)((m_cÜksus as JELTRAPETS).Clone());
					m_arrELEMENT.Add(trapets1);
				}
				else if (m_cÜksus.GetType() == typeof(JELPILT))
				{
					JELPILT pilt1 = (JELPILT)((m_cÜksus as JELPILT).Clone());
					m_arrELEMENT.Add(pilt1);
				}
			}
		}
	}

    /// <summary>
    /// Property panel for a line: a start point, an end point, a thickness and a colour. Each box
    /// hands its value to m_cÜmbris when the box raises its EnterKlikkida or MuutusVärv event.
    /// </summary>
    public class JoonCtrl : UserControl
    {
        /// <summary>
        /// Set to null in the constructor. Every handler checks it first, so input is ignored until
        /// the owner assigns a JoonisÜmbris.
        /// </summary>
        public JoonisÜmbris m_cÜmbris;

        private System.ComponentModel.IContainer components = null;
        private GroupBox GruppKoord1;
        private Label PealdisY1;
        private Label PealdisX1;
        private GroupBox GruppKoord2;
        private Label PealdisY2;
        private Label PealdisX2;
        private Label PealdisJoonePaksus;
        private Label PealdisJooneVärv;
        public TekstiBoks BoksY1;
        public TekstiBoks BoksX1;
        public TekstiBoks BoksY2;
        public TekstiBoks BoksX2;
        public TekstiBoks BoksJoonePaksus;
        public VärviBoks BoksJooneVärv;

        public JoonCtrl()
        {
            // InitializeComponent also connects the box events to the handlers below, so it has to
            // run before the panel can react to input.
            InitializeComponent();

            m_cÜmbris = null;
        }

        // Koord1XMuutus
        private void BoksX1_EnterKlikkida(object sender)
        {
            // Empty text is ignored without a message. Otherwise the text must parse as an int:
            // "12" calls Koord1XMuutus(12), while "1.5" or "abc" shows the message box instead.
            string strVäärtus = BoksX1.Text;
            if (m_cÜmbris != null && strVäärtus != "")
            {
                try
                {
                    // The catch covers everything inside this try block, so an exception thrown by
                    // Koord1XMuutus itself also shows the same message.
                    int nArv = int.Parse(strVäärtus);
                    m_cÜmbris.Koord1XMuutus(nArv);
                }
                catch
                {
					MessageBox.Show("Täisarv reguleerib.");
                }
            }
        }

        // Koord1YMuutus
        private void BoksY1_EnterKlikkida(object sender)
        {
            // Same parse-and-forward steps as X1, applied to the start point's Y through
            // Koord1YMuutus.
            string strVäärtus = BoksY1.Text;
            if (m_cÜmbris != null && strVäärtus != "")
            {
                try
                {
                    int nArv = int.Parse(strVäärtus);
                    m_cÜmbris.Koord1YMuutus(nArv);
                }
                catch
                {
					MessageBox.Show("Täisarv reguleerib.");
                }
            }
        }

        // Koord2XMuutus
        private void BoksX2_EnterKlikkida(object sender)
        {
            // Same steps for the end point's X, calling Koord2XMuutus.
            string strVäärtus = BoksX2.Text;
            if (m_cÜmbris != null && strVäärtus != "")
            {
                try
                {
                    int nArv = int.Parse(strVäärtus);
                    m_cÜmbris.Koord2XMuutus(nArv);
                }
                catch
                {
					MessageBox.Show("Täisarv reguleerib.");
                }
            }
        }

        // Koord2YMuutus
        private void BoksY2_EnterKlikkida(object sender)
        {
            // Same steps for the end point's Y, calling Koord2YMuutus.
            string strVäärtus = BoksY2.Text;
            if (m_cÜmbris != null && strVäärtus != "")
            {
                try
                {
                    int nArv = int.Parse(strVäärtus);
                    m_cÜmbris.Koord2YMuutus(nArv);
                }
                catch
                {
					MessageBox.Show("Täisarv reguleerib.");
                }
            }
        }

        // JoonePaksusMuutus
        private void BoksJoonePaksus_EnterKlikkida(object sender)
        {
            // Thickness is parsed like the coordinates, but it also has to pass a range check
            // before it is forwarded.
            string strPaksus = BoksJoonePaksus.Text;
            if (m_cÜmbris != null && strPaksus != "")
            {
                try
                {
                    int nArv = int.Parse(strPaksus);
                    // The accepted range is 1 to 24 inclusive. An input of 0 or 25 parses
                    // correctly but gets the range message, and 24 is passed to JoonePaksusMuutus.
                    if(nArv > 0 && nArv < 25)
                        m_cÜmbris.JoonePaksusMuutus(nArv);
                    else
                        MessageBox.Show("Paksus 1 - 24.");
                }
                catch
                {
					MessageBox.Show("Täisarv reguleerib.");
                }
            }
        }

        // Värv
        private void BoksJooneVärv_MuutusVärv(Color cl)
        {
            // The colour is forwarded without any check once the owner is set.
            if (m_cÜmbris != null)
            {
                m_cÜmbris.VärvMuutus(cl);
            }
        }

        protected override void Dispose(bool disposing)
        {
            // Standard WinForms disposal. Components in the container are released only on an
            // explicit dispose, and the child controls are handled by the base class.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Lays out two grouped coordinate pairs on the left, with thickness and colour on the
        /// right. This is also the only place where the input events are attached to their
        /// handlers.
        /// </summary>
        private void InitializeComponent()
        {
            this.GruppKoord1 = new GroupBox();
            this.BoksY1 = new TekstiBoks();
            this.PealdisY1 = new Label();
            this.BoksX1 = new TekstiBoks();
            this.PealdisX1 = new Label();
            this.GruppKoord2 = new GroupBox();
            this.BoksY2 = new TekstiBoks();
            this.PealdisY2 = new Label();
            this.BoksX2 = new TekstiBoks();
            this.PealdisX2 = new Label();
            this.PealdisJoonePaksus = new Label();
            this.BoksJoonePaksus = new TekstiBoks();
            this.PealdisJooneVärv = new Label();
            this.BoksJooneVärv = new VärviBoks();
            this.GruppKoord1.SuspendLayout();
            this.GruppKoord2.SuspendLayout();
            this.SuspendLayout();
            // 
            // GruppKoord1
            // 
            this.GruppKoord1.Controls.Add(this.BoksY1);
            this.GruppKoord1.Controls.Add(this.PealdisY1);
            this.GruppKoord1.Controls.Add(this.BoksX1);
            this.GruppKoord1.Controls.Add(this.PealdisX1);
            this.GruppKoord1.Location = new Point(3, 3);
            this.GruppKoord1.Name = "GruppKoord1";
            this.GruppKoord1.Size = new Size(99, 72);
            this.GruppKoord1.TabIndex = 0;
            this.GruppKoord1.TabStop = false;
            this.GruppKoord1.Text = "Koord1";
            // 
            // BoksY1
            // 
            this.BoksY1.Location = new Point(35, 42);
            this.BoksY1.Name = "BoksY1";
            this.BoksY1.Size = new Size(50, 20);
            this.BoksY1.TabIndex = 3;
            this.BoksY1.EnterKlikkida += new EnterKlikkidaSündmus(this.BoksY1_EnterKlikkida);
            // 
            // PealdisY1
            // 
            this.PealdisY1.AutoSize = true;
            this.PealdisY1.Location = new Point(6, 45);
            this.PealdisY1.Name = "PealdisY1";
            this.PealdisY1.Size = new Size(23, 13);
            this.PealdisY1.TabIndex = 2;
            this.PealdisY1.Text = "Y1:";
            // 
            // BoksX1
            // 
            this.BoksX1.Location = new Point(35, 16);
            this.BoksX1.Name = "BoksX1";
            this.BoksX1.Size = new Size(50, 20);
            this.BoksX1.TabIndex = 1;
            this.BoksX1.EnterKlikkida += new EnterKlikkidaSündmus(this.BoksX1_EnterKlikkida);
            // 
            // PealdisX1
            // 
            this.PealdisX1.AutoSize = true;
            this.PealdisX1.Location = new Point(6, 19);
            this.PealdisX1.Name = "PealdisX1";
            this.PealdisX1.Size = new Size(23, 13);
            this.PealdisX1.TabIndex = 0;
            this.PealdisX1.Text = "X1:";
            // 
            // GruppKoord2
            // 
            this.GruppKoord2.Controls.Add(this.BoksY2);
            this.GruppKoord2.Controls.Add(this.PealdisY2);
            this.GruppKoord2.Controls.Add(this.BoksX2);
            this.GruppKoord2.Controls.Add(this.PealdisX2);
            this.GruppKoord2.Location = new Point(108, 3);
            this.GruppKoord2.Name = "GruppKoord2";
            this.GruppKoord2.Size = new Size(97, 72);
            this.GruppKoord2.TabIndex = 1;
            this.GruppKoord2.TabStop = false;
            this.GruppKoord2.Text = "Koord2";
            // 
            // BoksY2
            // 
            this.BoksY2.Location = new Point(35, 42);
            this.BoksY2.Name = "BoksY2";
            this.BoksY2.Size = new Size(50, 20);
            this.BoksY2.TabIndex = 3;
            this.BoksY2.EnterKlikkida += new EnterKlikkidaSündmus(this.BoksY2_EnterKlikkida);
            // 
            // PealdisY2
            // 
            this.PealdisY2.AutoSize = true;
            this.PealdisY2.Location = new Point(6, 45);
            this.PealdisY2.Name = "PealdisY2";
            this.PealdisY2.Size = new Size(23, 13);
            this.PealdisY2.TabIndex = 2;
            this.PealdisY2.Text = "Y2:";
            // 
            // BoksX2
            // 
            this.BoksX2.Location = new Point(35, 16);
            this.BoksX2.Name = "BoksX2";
            this.BoksX2.Size = new Size(50, 20);
            this.BoksX2.TabIndex = 1;
            this.BoksX2.EnterKlikkida += new EnterKlikkidaSündmus(this.BoksX2_EnterKlikkida);
            // 
            // PealdisX2
            // 
            this.PealdisX2.AutoSize = true;
            this.PealdisX2.Location = new Point(6, 19);
            this.PealdisX2.Name = "PealdisX2";
            this.PealdisX2.Size = new Size(23, 13);
            this.PealdisX2.TabIndex = 0;
            this.PealdisX2.Text = "X2:";
            // 
            // PealdisJoonePaksus
            // 
            this.PealdisJoonePaksus.AutoSize = true;
            this.PealdisJoonePaksus.Location = new Point(211, 22);
            this.PealdisJoonePaksus.Name = "PealdisJoonePaksus";
            this.PealdisJoonePaksus.Size = new Size(76, 13);
            this.PealdisJoonePaksus.TabIndex = 2;
            this.PealdisJoonePaksus.Text = "Joone paksus:";
            // 
            // BoksJoonePaksus
            // 
            this.BoksJoonePaksus.Location = new Point(293, 19);
            this.BoksJoonePaksus.Name = "BoksJoonePaksus";
            this.BoksJoonePaksus.Size = new Size(50, 20);
            this.BoksJoonePaksus.TabIndex = 3;
            this.BoksJoonePaksus.EnterKlikkida += new EnterKlikkidaSündmus(this.BoksJoonePaksus_EnterKlikkida);
            // 
            // PealdisJooneVärv
            // 
            this.PealdisJooneVärv.AutoSize = true;
            this.PealdisJooneVärv.Location = new Point(211, 48);
            this.PealdisJooneVärv.Name = "PealdisJooneVärv";
            this.PealdisJooneVärv.Size = new Size(63, 13);
            this.PealdisJooneVärv.TabIndex = 4;
            this.PealdisJooneVärv.Text = "Joone värv:";
            // 
            // BoksJooneVärv
            // 
            this.BoksJooneVärv.Location = new Point(293, 45);
            this.BoksJooneVärv.Name = "BoksJooneVärv";
            this.BoksJooneVärv.Size = new Size(50, 20);
            this.BoksJooneVärv.TabIndex = 5;
            this.BoksJooneVärv.MuutusVärv += new MuutusVärvSündmus(this.BoksJooneVärv_MuutusVärv);
            // 
            // JoonCtrl
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.BoksJooneVärv);
            this.Controls.Add(this.PealdisJooneVärv);
            this.Controls.Add(this.BoksJoonePaksus);
            this.Controls.Add(this.PealdisJoonePaksus);
            this.Controls.Add(this.GruppKoord2);
            this.Controls.Add(this.GruppKoord1);
            this.Name = "JoonCtrl";
            this.Size = new Size(352, 84);
            this.GruppKoord1.ResumeLayout(false);
            this.GruppKoord1.PerformLayout();
            this.GruppKoord2.ResumeLayout(false);
            this.GruppKoord2.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }

    /// <summary>
    /// Drawing surface that owns no data. It passes every paint, mouse action and menu choice to
    /// its parent, casting it with as JoonisÜmbris. If the parent is any other type, the cast gives
    /// null and each forwarded call throws.
    /// </summary>
    public class JoonisVaade : Control
    {
        // Main constructor
        public JoonisVaade()
        {
            // Keep the control out of the tab order
            TabStop = false;

            // Add some events to the control, so it can each have its own functions
            MouseUp += new MouseEventHandler(JoonisVaade_MouseUp);
            Paint += new PaintEventHandler(JoonisVaade_Paint);
            // Both press and release go through this class before reaching the parent, so capture
            // can be set and cleared around a drag.
            MouseDown += new MouseEventHandler(JoonisVaade_MouseDown);
            MouseMove += new MouseEventHandler(JoonisVaade_MouseMove);
        }

        // When mouse has the movement, then send the parameters to JoonisÜmbris function
        private void JoonisVaade_MouseMove(object sender, MouseEventArgs e)
        {
            (Parent as JoonisÜmbris).HiirLiiguta(e);
        }

        // When mouse is pressed, then send the parameters to JoonisÜmbris function
        void JoonisVaade_MouseDown(object sender, MouseEventArgs e)
        {
            // Focus goes to the parent, since this control is kept out of the tab order. Capture
            // makes the control keep receiving mouse events while the button is held, even when
            // the pointer leaves its bounds.
            Parent.Focus();
            Capture = true;
            (Parent as JoonisÜmbris).HiirAlla(e);
        }

        // When something that should be painted, then send Graphics object to JoonisÜmbris function
        private void JoonisVaade_Paint(object sender, PaintEventArgs e)
        {
            (Parent as JoonisÜmbris).Joonista(e.Graphics);
        }

        // When mouse is released, then send the parameters to JoonisÜmbris function
        void JoonisVaade_MouseUp(object sender, MouseEventArgs e)
        {
            // Capture is released before anything else, so the menu and the parent's handling run
            // with normal mouse routing.
            Capture = false;

            // Show the popup
            if(e.Button == System.Windows.Forms.MouseButtons.Right)
            {
                // Only the right button opens the menu, at the release point in this control's
                // coordinates. HiirÜles still runs for every button, including after the menu is
                // shown.
                KuvaMenüü(e.Location);
            }

            (Parent as JoonisÜmbris).HiirÜles(e);
        }

        // Popup menu
        private void KuvaMenüü(Point pt)
        {
            // Popup which allows to do different actions to that which is on the image
            ContextMenuStrip m_hEelVaade = new ContextMenuStrip();

            // popup's first selection
            ToolStripMenuItem m_hLõika = new ToolStripMenuItem("Lõik&a");
            // A new menu and new items are built on every right-click, so the shortcut keys listed
            // here belong only to this instance.
            m_hLõika.ShortcutKeys = Keys.X | Keys.Control;
            m_hEelVaade.Items.Add(m_hLõika);
            m_hLõika.Click += new EventHandler(LõikaÜksus_Click);

            // popup's second selection
            ToolStripMenuItem m_hKopeeri = new ToolStripMenuItem("&Kopeeri");
            m_hKopeeri.ShortcutKeys = Keys.Insert | Keys.Control;
            m_hEelVaade.Items.Add(m_hKopeeri);
            m_hKopeeri.Click += new EventHandler(KopeerÜksus_Click);

            // popup's third selection
            ToolStripMenuItem m_hKleebi = new ToolStripMenuItem("Kl&eebi");
            m_hKleebi.ShortcutKeys = Keys.Insert | Keys.Shift;
            m_hEelVaade.Items.Add(m_hKleebi);
            m_hKleebi.Click += new EventHandler(KleebiÜksus_Click);

            // popup's fourth selection
            ToolStripMenuItem m_hKustuta = new ToolStripMenuItem("K&ustuta");
            m_hEelVaade.Items.Add(m_hKustuta);
            m_hKustuta.Click += new EventHandler(KustutaÜksus_Click);

            // Separators divide the menu into three groups: editing actions, Select all, and the
            // Lisa submenu.
            m_hEelVaade.Items.Add(new ToolStripSeparator());

            // popup's fifth selection
            ToolStripMenuItem m_hValiKõik = new ToolStripMenuItem("&Vali kõik");
            m_hEelVaade.Items.Add(m_hValiKõik);
            m_hValiKõik.Click += new EventHandler(ValiKõikÜksus_Click);

            m_hEelVaade.Items.Add(new ToolStripSeparator());

            // popup's sixth selection
            ToolStripMenuItem m_hLisa = new ToolStripMenuItem("&Lisa");
            // Lisa has no Click handler of its own; it only opens the submenu of shape types
            // below.
            m_hEelVaade.Items.Add(m_hLisa);

            // popup's sub-selection of it's sixth selection
            ToolStripMenuItem m_hLisaJoon = new ToolStripMenuItem("&Joon");
            m_hLisa.DropDownItems.Add(m_hLisaJoon);
            m_hLisaJoon.Click += new EventHandler(LisaJoonÜksus_Click);

            // popup's sub-selection of it's sixth selection
            ToolStripMenuItem m_hLisaKolmnurk = new ToolStripMenuItem("&Kolmnurk");
            m_hLisa.DropDownItems.Add(m_hLisaKolmnurk);
            m_hLisaKolmnurk.Click += new EventHandler(LisaKolmnurkÜksus_Click);

            // popup's sub-selection of it's sixth selection
            ToolStripMenuItem m_hLisaPealdis = new ToolStripMenuItem("&Pealdis");
            m_hLisa.DropDownItems.Add(m_hLisaPealdis);
            m_hLisaPealdis.Click += new EventHandler(LisaPealdisÜksus_Click);

            // popup's sub-selection of it's sixth selection
            ToolStripMenuItem m_hLisaPilt = new ToolStripMenuItem("P&ilt");
            m_hLisa.DropDownItems.Add(m_hLisaPilt);
            m_hLisaPilt.Click += new EventHandler(LisaPiltÜksus_Click);

            // popup's sub-selection of it's sixth selection
            ToolStripMenuItem m_hLisaPunkt = new ToolStripMenuItem("Pu&nkt");
            m_hLisa.DropDownItems.Add(m_hLisaPunkt);
            m_hLisaPunkt.Click += new EventHandler(LisaPunktÜksus_Click);

            // popup's sub-selection of it's sixth selection
            ToolStripMenuItem m_hLisaRing = new ToolStripMenuItem("&Ring");
            m_hLisa.DropDownItems.Add(m_hLisaRing);
            m_hLisaRing.Click += new EventHandler(LisaRingÜksus_Click);

            // popup's sub-selection of it's sixth selection
            ToolStripMenuItem m_hLisaRistkülik = new ToolStripMenuItem("Ris&tkülik");
            m_hLisa.DropDownItems.Add(m_hLisaRistkülik);
            m_hLisaRistkülik.Click += new EventHandler(LisaRistkülikÜksus_Click);

            // popup's sub-selection of it's sixth selection
            ToolStripMenuItem m_hLisaRomb = new ToolStripMenuItem("Rom&b");
            m_hLisa.DropDownItems.Add(m_hLisaRomb);
            m_hLisaRomb.Click += new EventHandler(LisaRombÜksus_Click);

            // popup's sub-selection of it's sixth selection
            ToolStripMenuItem m_hLisaRuut = new ToolStripMenuItem("R&uut");
            m_hLisa.DropDownItems.Add(m_hLisaRuut);
            m_hLisaRuut.Click += new EventHandler(LisaRuutÜksus_Click);

            // popup's sub-selection of it's sixth selection
            ToolStripMenuItem m_hLisaRööpkülik = new ToolStripMenuItem("Rööpkü&lik");
            m_hLisa.DropDownItems.Add(m_hLisaRööpkülik);
            m_hLisaRööpkülik.Click += new EventHandler(LisaRööpkülikÜksus_Click);

            // popup's sub-selection of it's sixth selection
            ToolStripMenuItem m_hLisaTrapets = new ToolStripMenuItem("Tr&apets");
            m_hLisa.DropDownItems.Add(m_hLisaTrapets);
            m_hLisaTrapets.Click += new EventHandler(LisaTrapetsÜksus_Click);

            // The menu is shown before the Enabled flags are set, so the three parent queries
            // update items on a menu that is already open. Delete and Select all are never
            // disabled here.
            m_hEelVaade.Show(this, pt);

            // disable selections if there is nothing copy/cut/other actions about
            m_hLõika.Enabled = (Parent as JoonisÜmbris).OnLõika();
            m_hKopeeri.Enabled = (Parent as JoonisÜmbris).OnKopeeri();
            m_hKleebi.Enabled = (Parent as JoonisÜmbris).OnKleebi();
        }

        // Executes the action which is chosen from the popup
        private void ValiKõikÜksus_Click(object sender, EventArgs e)
        {
            (Parent as JoonisÜmbris).RedigeeriValiKõik();
        }
        /// <summary>
        /// Each handler below passes the click straight to the JoonisÜmbris method of the matching
        /// name, with no arguments and no check of its own.
        /// </summary>
        private void KustutaÜksus_Click(object sender, EventArgs e)
        {
            (Parent as JoonisÜmbris).RedigeeriKustuta();
        }
        private void KleebiÜksus_Click(object sender, EventArgs e)
        {
            (Parent as JoonisÜmbris).RedigeeriKleebi();
        }
        private void KopeerÜksus_Click(object sender, EventArgs e)
        {
            (Parent as JoonisÜmbris).RedigeeriKopeeri();
        }
        private void LõikaÜksus_Click(object sender, EventArgs e)
        {
            (Parent as JoonisÜmbris).RedigeeriLõika();
        }
        /// <summary>
        /// Each Lisa handler starts an insert of one shape type in the parent. Any position or size
        /// comes from the parent, since nothing about the click is passed along.
        /// </summary>
        private void LisaTrapetsÜksus_Click(object sender, EventArgs e)
        {
            (Parent as JoonisÜmbris).LisaTrapets();
        }
        private void LisaRööpkülikÜksus_Click(object sender, EventArgs e)
        {
            (Parent as JoonisÜmbris).LisaRööpkülik();
        }
        private void LisaRuutÜksus_Click(object sender, EventArgs e)
        {
            (Parent as JoonisÜmbris).LisaRuut();
        }
        private void LisaRombÜksus_Click(object sender, EventArgs e)
        {
            (Parent as JoonisÜmbris).LisaRomb();
        }
        private void LisaRistkülikÜksus_Click(object sender, EventArgs e)
        {
            (Parent as JoonisÜmbris).LisaRistkülik();
        }
        private void LisaRingÜksus_Click(object sender, EventArgs e)
        {
            (Parent as JoonisÜmbris).LisaRing();
        }
        private void LisaPunktÜksus_Click(object sender, EventArgs e)
        {
            (Parent as JoonisÜmbris).LisaPunkt();
        }
        private void LisaPiltÜksus_Click(object sender, EventArgs e)
        {
            (Parent as JoonisÜmbris).LisaPilt();
        }
        private void LisaPealdisÜksus_Click(object sender, EventArgs e)
        {
            (Parent as JoonisÜmbris).LisaPealdis();
        }
        private void LisaKolmnurkÜksus_Click(object sender, EventArgs e)
        {
            (Parent as JoonisÜmbris).LisaKolmnurk();
        }
        private void LisaJoonÜksus_Click(object sender, EventArgs e)
        {
            (Parent as JoonisÜmbris).LisaJoon();
        }
    }

}
