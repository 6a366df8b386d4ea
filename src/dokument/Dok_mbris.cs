/*
 * Hosts a document editor made of a drawing view, two scrollbars and three hidden editing boxes
 * for text, drawings and formulas. It keeps the document as paragraphs and rows, along with cursor
 * positions, zoom and undo/redo lists. Key events go to LisaMärk and KlahvAlla, and scroll, wheel
 * and focus events redraw through Värskenda. Typing is grouped into one undo step:
 * AlustaKirjutamist takes a "minus" copy on the first keystroke, and the timer takes the matching
 * "plus" copy once more than a second passes with no keystroke. When focus returns from an editing
 * box, the box content is written back into the element at m_nBoksIndeks, bracketed by the same
 * pair of copies.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using EvtaRix.boks.graafika;
using EvtaRix.boks.tekst;
using EvtaRix.boks.valem;
using EvtaRix.dialoog;
using EvtaRix.dokument.element;

namespace EvtaRix.dokument
{
    public partial class DokÜmbris : Control
    {
        private DokVaade m_cVaade;
        private HScrollBar m_cHoriKerimisriba;
        private VScrollBar m_cVertKerimisriba;
        private Otsi RaamOtsi = new Otsi();
        private Asenda RaamAsenda = new Asenda();
        /// <summary>
        /// Public, so other code can read or move the cursor and its Shift position directly.
        /// Replace-all also resumes its search from m_nShiftKursor.
        /// </summary>
        public int m_nKursor = 0;
        public int m_nShiftKursor = 0;
        private bool m_bInsertSees = false;
        /// <summary>
        /// LooEnter adds the same element object to both a paragraph and a row, so these two lists
        /// share elements rather than holding separate copies.
        /// </summary>
        public List<PARAGRAAF> m_arrPARAGRAAF;
        private List<RIDA> m_arrRIDA;
        /// <summary>
        /// Zoom value passed to element sizing (ArvutaSuurus) and to Säti when edited content is
        /// written back; it starts at 100.
        /// </summary>
        private int m_nSuum = 100;
        private bool m_bKuvaMärgid = false;
        public string m_strFailinimi = "";
        /// <summary>
        /// Off-screen drawing surface. It starts at 1x1 so that Küljenda always has a bitmap and
        /// graphics object to dispose before it makes ones sized to the view.
        /// </summary>
        private Bitmap m_bmGraafika;
        private Graphics m_gGraafika;
        /// <summary>
        /// Undo and redo are each kept as a pair of lists, "minus" and "plus", matching the
        /// KoopiaMiinus/KoopiaPluss calls that bracket each edit.
        /// </summary>
        private List<KOOPIA> m_arrTAGASIVÕTMAmiinus;
        private List<KOOPIA> m_arrTAGASIVÕTMApluss;
        private List<KOOPIA> m_arrUUESTITEGEMAmiinus;
        private List<KOOPIA> m_arrUUESTITEGEMApluss;
        private int m_nMaksKoopia = 99;
        /// <summary>
        /// Timer, last keystroke time and typing flag together decide when a typing burst ends and
        /// its undo copy is closed.
        /// </summary>
        private Timer m_tAegur = null;
        private DateTime m_dtAlgusAeg;
        private bool m_bKirjuta = false;
        public TBoksÜmbris m_cTekstiboks = null;
        public JoonisÜmbris m_cJoonisBoks = null;
        public ValemÜmbris m_cValemBoks = null;
        /// <summary>
        /// Index into m_arrKOIKELEMENDID of the element being edited in one of the boxes. The
        /// *Fookusest methods write the box content back to this element.
        /// </summary>
        private int m_nBoksIndeks = 0;
        private List<ELEMENT> m_arrKOIKELEMENDID;
        private int m_nLohistaIndeks = 0;
        private Rectangle m_rLohistaRuut = new Rectangle();
        private Point m_ptLohistaPunkt = new Point();
        private Rectangle m_rUusLohistaRuut = new Rectangle();
        private int m_mLohistaElement = 0;
        /// <summary>
        /// Set by every search. Replace (mode 2) only acts when the last search found something.
        /// </summary>
        private bool m_bOtsitavLeitud = false;
        private bool m_bLohistaTabel = false;
        private int m_nLohiVeerg = 0;
        private ELEMENT m_LohiTabel = null;
        private int m_nXalgul = 0;
        private bool m_bKoopiaMiinusSees = false;
        private int m_nMaksKursor = 0;
        private Ülesanne m_cÜlesanne;
        private Raam m_cRaam;
        private bool m_bMuudetud = false;

        #region Konstruktor

        public DokÜmbris(Ülesanne cÜlesanne, Raam cRaam)
        {
            m_cÜlesanne = cÜlesanne;
            m_cRaam = cRaam;
            RaamOtsi = new Otsi();
            RaamAsenda = new Asenda();
            m_nKursor = 0;
            m_nShiftKursor = 0;
            m_bInsertSees = false;
            m_arrPARAGRAAF = new List<PARAGRAAF>();
            m_arrRIDA = new List<RIDA>();
            m_nSuum = 100;
            m_arrKOIKELEMENDID = new List<ELEMENT>();
            m_nBoksIndeks = 0;
            m_nLohistaIndeks = 0;
            m_bKuvaMärgid = false;
            m_bOtsitavLeitud = false;
            m_bLohistaTabel = false;
            m_LohiTabel = null;
            m_bKoopiaMiinusSees = false;
            m_nMaksKursor = 0;
            m_bMuudetud = false;
            m_strFailinimi = "";
            MuudaTiitel();
            m_bmGraafika = new Bitmap(1, 1);
            m_gGraafika = Graphics.FromImage(m_bmGraafika);

            // Tühi fail sisaldaks vähemalt Enter märgi
            LooEnter();

            // Võta lapsaknaks töövaate klass
            m_cVaade = new DokVaade();

            // Võta lapsaknaks horisontaalne kerimisriba
            m_cHoriKerimisriba = new HScrollBar();

            // Võta lapsaknaks vertikaalne kerimisriba
            m_cVertKerimisriba = new VScrollBar();

            // Võta lapsaknaks tekstiboks
            m_cTekstiboks = new TBoksÜmbris();

            // Võta lapsaknaks joonisboks
            m_cJoonisBoks = new JoonisÜmbris();

            // Võta lapsaknaks valemboks
            m_cValemBoks = new ValemÜmbris();

            m_arrTAGASIVÕTMAmiinus = new List<KOOPIA>();
            m_arrTAGASIVÕTMApluss = new List<KOOPIA>();
            m_arrUUESTITEGEMAmiinus = new List<KOOPIA>();
            m_arrUUESTITEGEMApluss = new List<KOOPIA>();
            m_nMaksKoopia = 99;

            // Paigutame lapsaknad
            Controls.Add(m_cVaade);
            // The view and both scrollbars are direct children; Küljenda places them.
            Controls.Add(m_cHoriKerimisriba);
            Controls.Add(m_cVertKerimisriba);
            // The editing boxes are children of the view, so they are positioned in view
            // coordinates and stay hidden until an element is edited.
            m_cVaade.Controls.Add(m_cTekstiboks);
            m_cVaade.Controls.Add(m_cJoonisBoks);
            m_cVaade.Controls.Add(m_cValemBoks);
            m_cTekstiboks.Visible = false;
            m_cJoonisBoks.Visible = false;
            m_cValemBoks.Visible = false;

            // Võta lapsaknaks ajajaoks tähtede kirjutamiseks
            m_dtAlgusAeg = DateTime.Now;
            m_bKirjuta = false;
            // A Windows Forms timer raises Tick on the UI thread, so the tick handler can touch
            // document state without locking.
            m_tAegur = new Timer();
            m_tAegur.Start();
            m_tAegur.Tick += M_tAegur_Tick;

            // Seosta sündmustega
            Layout += DokÜmbris_Layout;
            Resize += DokÜmbris_Resize;
            KeyDown += DokÜmbris_KeyDown;
            KeyPress += DokÜmbris_KeyPress;
            GotFocus += DokÜmbris_GotFocus;
            LostFocus += DokÜmbris_LostFocus;
            MouseWheel += DokÜmbris_MouseWheel;
            m_cHoriKerimisriba.Scroll += M_cHoriKerimisriba_Scroll;
            m_cVertKerimisriba.Scroll += M_cVertKerimisriba_Scroll;
            // Both dialogs report through one event carrying a mode code, which
            // RaamAsenda_OtsiAsenda splits.
            RaamOtsi.OtsiAsenda += RaamOtsi_OtsiAsenda;
            RaamAsenda.OtsiAsenda += RaamAsenda_OtsiAsenda;
        }

        #endregion

        #region Dialoogi sündmused

        /// <summary>
        /// Mode 1 finds the next match, mode 2 replaces the current match, and mode 3 replaces all
        /// matches. After a single replace, the elements are reflowed and redrawn, and a new search
        /// runs at once. That way the next Replace acts on a fresh match, and m_bOtsitavLeitud
        /// turns false when no match is left.
        /// </summary>
        private void RaamAsenda_OtsiAsenda(int n, string strOtsi, string strAsenda, bool bTerveSõna, bool bSamadTähed)
        {
            if (n == 1) // Otsi järgmist
            {
                m_bOtsitavLeitud = Otsi(strOtsi, bTerveSõna, bSamadTähed, true);
            }
            // Asenda
            else if (n == 2)
            {
                // Kui leidis otsitava
                if (m_bOtsitavLeitud)
                {
                    // Asenda tekst
                    LisaTekst(strOtsi, strAsenda);
                    ReastaElemendid();
                    Värskenda(true, true, false, false, true);

                    // Otsi järgmist
                    m_bOtsitavLeitud = Otsi(strOtsi, bTerveSõna, bSamadTähed, true);
                }
                else
                {
                    MessageBox.Show("Midagi ei leidnud!");
                }
            }
            // Asenda kõik
            else if (n == 3)
            {
                // Loedur
                int nloedur = 0;
                // Search start position. It advances after each replacement so the loop moves
                // through the document rather than matching the same spot again.
                int nAlgus = 0;

                // Otsi kuni kõik vasted asendatakse
                while (OtsiKorra(ref nAlgus, strOtsi, bTerveSõna, bSamadTähed))
                {
                    // Suurenda loendurit
                    nloedur++;

                    // Asenda tekst
                    LisaTekst(strOtsi, strAsenda);
                    // Resumes from where LisaTekst left m_nShiftKursor. For example, with three
                    // matches the loop body runs three times and the message reports 3.
                    nAlgus = m_nShiftKursor;
                }


                // Kui leidis otsitava
                if (nloedur == 0)
                {
                    MessageBox.Show("Midagi ei leidnud!");
                }
                else
                {
                    // During replace-all, redraw happens once after the loop rather than after
                    // each replacement.
                    Värskenda(true, true, true, false, true);
                    MessageBox.Show("Asendatud märke: " + nloedur.ToString() + "!");
                }
            }
        }

        private void RaamOtsi_OtsiAsenda(int n, string strOtsi, string strAsenda, bool bTerveSõna, bool bSamadTähed)
        {
            m_bOtsitavLeitud = Otsi(strOtsi, bTerveSõna, bSamadTähed, true);
        }

        #endregion

        #region Dokumendi sündmused

        /// <summary>
        /// Runs on every timer tick but only acts while a typing burst is open. Example: last key
        /// at 10.0 s and a tick at 11.05 s gives an elapsed time of 1.05 s, which is over 1, so the
        /// burst is closed with its "plus" copy.
        /// </summary>
        private void M_tAegur_Tick(object sender, EventArgs e)
        {
            // Kui kasutaja kirjutab
            if (m_bKirjuta)
            {
                
                // Vaatame, kui kaua pole klahvide all käidud
                TimeSpan ts2 = new TimeSpan(m_dtAlgusAeg.Ticks);
                TimeSpan ts3 = new TimeSpan(DateTime.Now.Ticks);
                TimeSpan tsElapsed = ts3.Subtract(ts2);

                // Kui 1,00 sekundit pole klahvide all käidud - paneme järgmise kirjutamise koopia
                if (tsElapsed.TotalSeconds > 1)
                {
                    LõpetaKirjutamine();
                }
            }
        }

        /// <summary>
        /// Every keystroke moves the start time forward, which keeps the burst open. Only the first
        /// keystroke of a burst takes the "minus" copy, so a whole typed word undoes in one step.
        /// </summary>
        private void AlustaKirjutamist()
        {
            // Salvestame taimeri väärtuse
            m_dtAlgusAeg = DateTime.Now;

            // Kui eelmine kirjutamise seanss oli lõpetatud - võta koopiaks
            if (m_bKirjuta == false)
            {
                // Tee tagasivõtmise koopia
                KoopiaMiinus("Kirjutamine");

                // Alusta kirjutamist
                m_bKirjuta = true;
            }
        }

        private void LõpetaKirjutamine()
        {
            // The flag check lets the timer and other callers call this freely. A "plus" copy is
            // taken only when a "minus" copy opened the burst.
            if (m_bKirjuta)
            {
                m_bKirjuta = false;
                KoopiaPluss("Kirjutamine");
            }
        }

        /// <summary>
        /// Kui lahkutakse valemiboksist teeme koopia
        /// </summary>
        public void ValemFookusest()
        {
            // The visibility check means repeated focus events with the box already hidden take no
            // copies. If the element at m_nBoksIndeks is not a formula, nothing is written back,
            // but the copy pair is still taken.
            if (m_cValemBoks.Visible)
            {
                // Koopia
                KoopiaMiinus("Sisestamine");

                // Sätime valemi
                if (m_arrKOIKELEMENDID[m_nBoksIndeks].GetType() == typeof(ELVALEM))
                {
                    (m_arrKOIKELEMENDID[m_nBoksIndeks] as ELVALEM).Säti(m_cValemBoks.m_arrELEMENT, m_nSuum);
                }

                // The box is hidden before focus moves back, so the next GotFocus finds it
                // invisible and does not commit it again.
                m_cValemBoks.Visible = false;
                Focus();
                Värskenda(true, true, true, false, true);

                // Koopia
                KoopiaPluss("Sisestamine");
            }
        }

        /// <summary>
        /// Kui lahkutakse joonisboksist teeme koopia
        /// </summary>
        public void JoonisFookusest()
        {
            // Same pattern as ValemFookusest, for the drawing box and ELJOONIS elements.
            if (m_cJoonisBoks.Visible)
            {
                // Koopia
                KoopiaMiinus("Sisestamine");

                // Sätime joonise
                if (m_arrKOIKELEMENDID[m_nBoksIndeks].GetType() == typeof(ELJOONIS))
                {
                    (m_arrKOIKELEMENDID[m_nBoksIndeks] as ELJOONIS).Säti(m_cJoonisBoks.m_arrELEMENT, m_nSuum);
                }

                m_cJoonisBoks.Hide();
                Focus();
                Värskenda(true, true, true, false, true);

                // Koopia
                KoopiaPluss("Sisestamine");
            }
        }

        /// <summary>
        /// Kui lahkutakse tekstiboksist teeme koopia
        /// </summary>
        public void TektiboksFookusest()
        {
            // Same pattern for the text box, writing its paragraphs back into an ELTBOKS element.
            if (m_cTekstiboks.Visible)
            {
                // Koopia
                KoopiaMiinus("Sisestamine");

                // Sätime teksti
                if (m_arrKOIKELEMENDID[m_nBoksIndeks].GetType() == typeof(ELTBOKS))
                {
                    (m_arrKOIKELEMENDID[m_nBoksIndeks] as ELTBOKS).Säti(m_cTekstiboks.m_arrTPARAGRAAF, m_nSuum);
                }

                m_cTekstiboks.Visible = false;
                Focus();
                Värskenda(true, true, true, false, true);

                // Koopia
                KoopiaPluss("Sisestamine");
            }
        }

        /// <summary>
        /// Arrow keys, Tab and Escape are claimed as input keys so KeyDown receives them instead of
        /// the form using them for focus moves. Shift is masked off so Shift+arrow is claimed as
        /// well.
        /// </summary>
        protected override bool IsInputKey(Keys keyData)
        {
            // Ignore the Shift modifier
            switch (keyData & ~Keys.Shift)
            {
                case Keys.Left:
                case Keys.Right:
                case Keys.Up:
                case Keys.Down:
                case Keys.Tab:
                case Keys.Escape:
                    return true;
                default:
                    return base.IsInputKey(keyData & ~Keys.Shift);
            }
        }

        private void M_cVertKerimisriba_Scroll(object sender, ScrollEventArgs e)
        {
            Värskenda(false, false, true, false, false);
        }

        private void M_cHoriKerimisriba_Scroll(object sender, ScrollEventArgs e)
        {
            Värskenda(false, false, true, false, false);
        }

        private void DokÜmbris_MouseWheel(object sender, MouseEventArgs e)
        {
            // A positive delta scrolls up 5 units and any other delta scrolls down 5, clamped to
            // the scrollbar range. Example: Value 3 with Minimum 0 gives 3-5 < 0, so Value is set
            // to 0.
            if (e.Delta > 0)
            {
                if (m_cVertKerimisriba.Value - 5 >= m_cVertKerimisriba.Minimum)
                {
                    m_cVertKerimisriba.Value -= 5;
                }
                else
                {
                    m_cVertKerimisriba.Value = m_cVertKerimisriba.Minimum;
                }
            }
            else
            {
                if (m_cVertKerimisriba.Value + 5 <= m_cVertKerimisriba.Maximum)
                {
                    m_cVertKerimisriba.Value += 5;
                }
                else
                {
                    m_cVertKerimisriba.Value = m_cVertKerimisriba.Maximum;
                }
            }
            Värskenda(false, false, true, false, false);
        }

        private void DokÜmbris_LostFocus(object sender, EventArgs e)
        {
            Värskenda(false, false, true, false, false);
        }

        private void DokÜmbris_GotFocus(object sender, EventArgs e)
        {
            // Regaining focus is also the signal that editing in a box has ended. The three calls
            // below each act only if their own box is still visible.
            Värskenda(false, false, true, false, false);

            // Avastame dokumendi peamenüü
            ((FindForm() as Ülesanne).ParentForm as Raam).PeidaRiistaRiba();

            // Kui lahkutakse tekstiboksist teeme koopia
            TektiboksFookusest();

            // Kui lahkutakse joonisboksist teeme koopia
            JoonisFookusest();

            // Kui lahkutakse valemiboksist teeme koopia
            ValemFookusest();
        }

        private void DokÜmbris_KeyPress(object sender, KeyPressEventArgs e)
        {
            LisaMärk(e.KeyChar);
        }

        private void DokÜmbris_KeyDown(object sender, KeyEventArgs e)
        {
            KlahvAlla(e.KeyCode, e.Shift, e.Control);
        }

        private void DokÜmbris_Resize(object sender, EventArgs e)
        {
            // Both Resize and Layout re-run the same layout, so size changes from either source
            // rebuild the drawing bitmap.
            Küljenda();
        }

        private void DokÜmbris_Layout(object sender, LayoutEventArgs e)
        {
            Küljenda();
        }

        #endregion

        #region Küljendamine
        private void Küljenda()
        {
            // The view takes the client area minus the scrollbar thickness. The horizontal bar
            // sits along the bottom and the vertical bar along the right, which leaves the
            // bottom-right corner empty.
            int v1 = SystemInformation.HorizontalScrollBarHeight;
            int v2 = SystemInformation.VerticalScrollBarWidth;
            Size cSize = ClientSize;
            m_cVaade.SetBounds(0, 0, cSize.Width - v2, cSize.Height - v1);
            m_cHoriKerimisriba.SetBounds(0, cSize.Height - v1, cSize.Width - v2, v1);
            m_cVertKerimisriba.SetBounds(cSize.Width - v2, 0, v2, cSize.Height - v1);

            // Teeme uuesti graafika
            if (m_cVaade.ClientSize.Width > 0)
            {
                if (m_cVaade.ClientSize.Height > 0)
                {
                    m_bmGraafika.Dispose();
                    m_bmGraafika = new Bitmap(m_cVaade.ClientSize.Width, m_cVaade.ClientSize.Height);
                    m_gGraafika.Dispose();
                    m_gGraafika = Graphics.FromImage(m_bmGraafika);
                }
            }
        }
        #endregion

        /// <summary>
        /// Builds the minimal document: one paragraph holding a single Enter element, and one row
        /// that points to that paragraph and holds the same element. The element is sized at the
        /// current zoom before being added.
        /// </summary>
        private void LooEnter()
        {
            ELENTER cElEnter = new ELENTER();
            cElEnter.ArvutaSuurus(m_nSuum);

            // Loo paragraahf
            PARAGRAAF cPar = new PARAGRAAF();
            cPar.m_arrELEMENT.Add(cElEnter);
            m_arrPARAGRAAF.Add(cPar);

            // Loo rida
            RIDA cRid = new RIDA();
            cRid.m_PARAGRAAF = cPar;
            cRid.m_arrELEMENT.Add(cElEnter);
            m_arrRIDA.Add(cRid);
            // Lays out rows for the new paragraph starting at row 0, so the single Enter element
            // gets its row placement.
            cPar.ReastaRead(m_arrRIDA, 0, m_nSuum, m_arrPARAGRAAF, null);
        }
    }
}
