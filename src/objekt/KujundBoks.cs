/*
 * Shape picker: lays fifteen shape buttons in a grid of six columns inside a KujundVaade child,
 * next to a disabled vertical scroll bar, and draws a 3D border around itself. Each Layout or
 * Resize rebuilds the buttons from the parallel tooltip and name arrays and fixes the control's
 * own size to fit the grid. The selection lives in the buttons' m_bValitud flags: a mouse click on
 * a button or an arrow key on this control moves it, and TooKujund reads it back as a shape name.
 * Küljenda must have run before a key is pressed or TooKujund is called, since both read every
 * slot of m_arrNupud.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Imaging;
using EvtaRix.Properties;

namespace EvtaRix.objekt
{
    public class KujundBoks : Control
    {
        /// esimene idx-muutuja seab kujundboks-i suuruse
        /// nupuSuurrus - kui teised idx-i muutujad loetakse seoses nupu suurrusega
        private Size m_cNuppSuurrus;

        /// esimene idx-muutuja seab nuppude vahele jäetava lagi 
        /// nuppVahe - kui teised idx-i muutujad loetakse arvestamata nuppude vahele jäetavat distantsi
        private int m_nNuppVahe;

        /// <summary>
        /// Holds the buttons; its bounds are inset by one pixel so the 3D border drawn by Joonista
        /// stays visible.
        /// </summary>
        private KujundVaade m_cVaade;
        /// <summary>
        /// Never enabled here; it only occupies the right-hand strip of the control.
        /// </summary>
        private VScrollBar m_cVertKerimisriba;

        // Staatilise massiivi korral peab väga ettevaatlik olema
        // 3 + 3 täiendatud massiiv pole võimalik
        private string[] m_arrKohtSpikker = {"Joon horisontaal",
                                             "Joon vertikaal",
                                             "Ellips",
                                             "Ruut",
                                             "Kolmnurk",
                                             "Romb1",
                                             "Romb2",
                                             "Romb3",
                                             "Parem nool",
                                             "Vasak nool",
                                             "Üles nool",
                                             "Alla nool",
                                             "Täht1",
                                             "Täht2",
                                             "Täht3"};
        
        // Kujundboks-i nupud
        public KujundNupp[] m_arrNupud = new KujundNupp[15];

        // Kujundnupu nimetused
        // Esimesed kuju-nimetused peavad olema samas järjekorras kupput_kohtspikrid
        // muusti muidu lähevad näitajad sassi
        
        private string[] m_arrNimed = {"JoonHorisontaal",
                                       "JoonVertikaal",
                                       "Ellips",
                                       "Ruut",
                                       "Kolmnurk",
                                       "Romb1",
                                       "Romb2",
                                       "Romb3",
                                       "ParemNool",
                                       "VasakNool",
                                       "ÜlesNool",
                                       "AllaNool",
                                       "Täht1",
                                       "Täht2",
                                       "Täht3"};

        public KujundBoks() {

            // With 46-pixel buttons and a 4-pixel gap, Küljenda sizes the control to 306 pixels
            // plus the scroll bar width across, and 156 pixels down.
            m_cNuppSuurrus = new Size(46, 46);

            m_nNuppVahe = 4;

            m_cVaade = new KujundVaade();
            this.Controls.Add(m_cVaade);

            m_cVertKerimisriba = new VScrollBar();
            m_cVertKerimisriba.Enabled = false;
            this.Controls.Add(m_cVertKerimisriba);

            this.Layout += new System.Windows.Forms.LayoutEventHandler(KujundBoks_Layout);
            this.Resize += new System.EventHandler(KujundBoks_Resize);
            this.Paint += new PaintEventHandler(KujundBoks_Paint);
            this.KeyDown += new KeyEventHandler(KujundBoks_KeyDown);
        }

        void KujundBoks_KeyDown(object sender, KeyEventArgs e) {
            // Starts from the first button whose flag is set; if none is set, the index falls back
            // to 0, so even a non-arrow key then selects the first button.
            int n_nuppnr = 0;
            for (int i = 0; i < m_arrNupud.Length; i++) {
                if (m_arrNupud[i].m_bValitud) {
                    n_nuppnr = i;
                    break;
                }
            }
            switch (e.KeyCode) {
                case Keys.Left: {
                        // Left and Right step one button and stop at the ends instead of wrapping.
                        if (n_nuppnr > 0)
                            n_nuppnr--;
                        break;
                    }
                case Keys.Right: {
                        if (n_nuppnr < m_arrKohtSpikker.Length - 1)
                            n_nuppnr++;
                        break;
                    }
                // Up and Down move a whole row of six, and a move that would leave the range 0 to
                // 14 is skipped: from index 10, Down stays at 10, while from 8 it reaches 14.
                case Keys.Up: {
                        if (n_nuppnr - 6 >= 0)
                            n_nuppnr = n_nuppnr - 6;
                        break;
                    }
                case Keys.Down:{
                        if (n_nuppnr + 6 <= m_arrKohtSpikker.Length - 1)
                            n_nuppnr = n_nuppnr + 6;                    
                        break;
                    }
            }
            // Clears every other flag so exactly one button ends up selected, then invalidates all
            // of them so both the old and new highlights repaint.
            for (int i = 0; i < m_arrNupud.Length; i++) {
                KujundNupp nupp = m_arrNupud[i];
                if (i == n_nuppnr) {
                    nupp.m_bValitud = true;
                }
                else {
                    nupp.m_bValitud = false;
                }
                nupp.Värskenda();
            }
        }

        protected override bool IsInputKey(Keys keyData) {
            // Shift is masked off so Shift plus an arrow is treated like the plain arrow.
            keyData &= ~Keys.Shift;
            switch (keyData) {
                case Keys.Left:
                case Keys.Right:
                case Keys.Up:
                case Keys.Down:
                    // Returning true keeps arrow keys from being used for focus navigation, so
                    // they reach KujundBoks_KeyDown.
                    return true;
            }
            return base.IsInputKey(keyData);
        }

        void KujundBoks_Paint(object sender, PaintEventArgs e) {
            Joonista(e.Graphics);
        }

        void KujundBoks_Resize(object sender, EventArgs e) {
            Küljenda();
        }

        void KujundBoks_Layout(object sender, LayoutEventArgs e) {
            Küljenda();
        }

        public void Küljenda() {
            // Küljendab kujundboks-i nupud
            this.Size = new Size(m_cNuppSuurrus.Width * 6 + m_nNuppVahe * 7 + 2 + SystemInformation.VerticalScrollBarWidth,
                                 m_cNuppSuurrus.Height * 3 + m_nNuppVahe * 4 + 2);
                                
            // Child bounds use the client size after the size change above: the view gets
            // everything except a 1-pixel frame and the scroll bar strip.
            Size size = this.ClientSize;
            m_cVaade.SetBounds(1, 1, size.Width - (SystemInformation.VerticalScrollBarWidth + 2), size.Height - 2);
            m_cVertKerimisriba.SetBounds(size.Width - (SystemInformation.VerticalScrollBarWidth + 1), 1,
                                        SystemInformation.VerticalScrollBarWidth, size.Height - 2);

            // Old buttons are removed and disposed, and fresh ones are created on each call; new
            // buttons start unselected, so a layout or resize does not keep the current selection.
            m_cVaade.Controls.Clear();
            for (int i = 0; i < m_arrNupud.Length; i++) {
                if (m_arrNupud[i] != null)
                    m_arrNupud[i].Dispose();
            }

            int y = m_nNuppVahe + 1;
            int nupuloend = 0;

            // Three rows of up to six slots; the counter stops at the 15 names, so the last row
            // holds only indices 12 to 14. The slot index is row times 6 plus column, e.g. row 1,
            // column 2 gives index 8, placed at x 105, y 55.
            for (int i = 0; i <= 2; i++) {
                int x = m_nNuppVahe + 1;
                for (int j = 0; j <= 5; j++) {
                    if (nupuloend > m_arrKohtSpikker.Length - 1)
                        break;
                    // A slot's tooltip and name come from the same index, so the two arrays must
                    // stay in the same order and length, and m_arrNupud must be at least as long.
                    KujundNupp nupp = new KujundNupp(m_arrKohtSpikker[i * (6) + j], m_arrNimed[i * 6 + j]);
                    m_arrNupud[i * 6 + j] = nupp;
                    nupp.SetBounds(x, y, m_cNuppSuurrus.Width, m_cNuppSuurrus.Height);
                    m_cVaade.Controls.Add(nupp);
                    x += m_cNuppSuurrus.Width + m_nNuppVahe;
                    nupuloend++;
                }
                x++;
                y += m_cNuppSuurrus.Height + m_nNuppVahe;
            }
            y++;
        }

        public void Joonista(Graphics g) {
            // Draws only the 3D border; the inner area is covered by the child view and the scroll
            // bar.
            ControlPaint.DrawBorder3D(g, this.ClientRectangle);
        }

        public string TooKujund() {
            string strKujuNimi = "";
            // Returns the m_arrNimed entry of the first selected button, which is the same name
            // that button uses to pick its image; returns an empty string when none is selected.
            for (int i = 0; i < m_arrNupud.Length; i++) {
                if (m_arrNupud[i].m_bValitud) {
                    return m_arrNimed[i].ToString();
                }
            }
            return strKujuNimi;
        }
    }
}
