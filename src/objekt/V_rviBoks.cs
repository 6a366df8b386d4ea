/*
 * Draws a colour swatch with a drop-down button, and a mouse press opens a VärviValija picker
 * below it in a ToolStripDropDown. The picker reports back through two events. A chosen colour is
 * stored, repainted and raised again as MuutusVärv. When the picker loses focus, the
 * pressed-button look is cleared. SätiVärv sets the colour from code without raising MuutusVärv.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace EvtaRix.objekt
{
    public class VärviBoks : Control
    {
        /// <summary>
        /// Set on mouse press and cleared only when the picker reports closing; it alone picks the
        /// pushed or normal button style.
        /// </summary>
        private bool m_bHiirAlla;
        private Color m_clVärv;

        public event MuutusVärvSündmus MuutusVärv;

        public VärviBoks()
        {
            MouseDown += new MouseEventHandler(VärviBoks_MouseDown);
            Paint += new PaintEventHandler(VärviBoks_Paint);
            LostFocus += new EventHandler(VärviBoks_LostFocus);
            GotFocus += new EventHandler(VärviBoks_GotFocus);
        }

        private void VärviBoks_GotFocus(object sender, EventArgs e)
        {
            Värskenda();
        }

        private void VärviBoks_LostFocus(object sender, EventArgs e)
        {
            Värskenda();
        }

        private void VärviBoks_Paint(object sender, PaintEventArgs e)
        {
            Joonista(e.Graphics);
        }

        private void Joonista(Graphics g)
        {
            // Siin joonistame tekstikasti ümber raami
            g.FillRectangle(SystemBrushes.Window, ClientRectangle);
            ControlPaint.DrawBorder(g, ClientRectangle, Color.FromArgb(164, 164, 164), ButtonBorderStyle.Solid);

            // Siin joonistame nupu värviboksi paremale poole
            if (m_bHiirAlla)
            {
                // The button is a square as wide as the control is tall, inset by one pixel. For a
                // 100x20 control it starts at x 79, y 1, and is 20 wide and 18 high.
                ControlPaint.DrawComboButton(g, new Rectangle(ClientSize.Width - (ClientSize.Height + 1), 1, ClientSize.Height, ClientSize.Height - 2), ButtonState.Pushed);
            }
            else
            {
                ControlPaint.DrawComboButton(g, new Rectangle(ClientSize.Width - (ClientSize.Height + 1), 1, ClientSize.Height, ClientSize.Height - 2), ButtonState.Normal);
            }

            // Siin joonistame tavalist moodi moodne värviboks
            Rectangle rKast = new Rectangle(2, 2, ClientSize.Width - (ClientSize.Height + 4), ClientSize.Height - 4);
            // The swatch fills the space left of the button, which for 100x20 is (2, 2, 76, 16).
            g.FillRectangle(new SolidBrush(m_clVärv), rKast);
            if (Focused)
            {
                // Inflating by one pixel draws the focus cue just outside the swatch.
                rKast.Inflate(1, 1);
                ControlPaint.DrawFocusRectangle(g, rKast);
            }
        }

        public void SätiVärv(Color cl)
        {
            m_clVärv = cl;
            Värskenda();
        }

        private void VärviBoks_MouseDown(object sender, MouseEventArgs e)
        {
            Focus();

            // Maha tõmmatud kontekstmenüüs kuv
            m_bHiirAlla = true;
            Värskenda();

            // Every press builds a new picker and drop-down, seeded with the current colour so
            // that the matching box starts selected.
            VärviValija cValija = new VärviValija(m_clVärv);
            cValija.ValitudKlikkida += new ValitudKlikkidaSündmus(CValija_ValitudKlikkida);
            cValija.ValitudSulge += new ValitudSulgeSündmus(CValija_ValitudSulge);

            // Maha tõmmatud kontekstmenüü ja meie tegelik kuv
            ToolStripDropDown cDialoog = new ToolStripDropDown();
            cDialoog.Margin = Padding.Empty;
            cDialoog.Padding = Padding.Empty;

            // Kuvame koordinaatsüsteem, et seada kontekstmenüü tekstikasti alla
            ToolStripControlHost cKuv = new ToolStripControlHost(cValija);
            cKuv.Margin = Padding.Empty;
            cKuv.Padding = Padding.Empty;

            cDialoog.Items.Add(cKuv);
            // Showing at (0, ClientSize.Height) relative to this control puts the drop-down right
            // below it.
            cDialoog.Show(this, new Point(0, ClientSize.Height));

            // Viime fookuse kuvale
            cValija.Focus();
        }

        private void CValija_ValitudSulge()
        {
            m_bHiirAlla = false;
            Värskenda();
        }

        private void CValija_ValitudKlikkida(Color cl)
        {
            // Focus comes back here because the picker held it while the drop-down was open.
            Focus();

            m_clVärv = cl;
            Värskenda();
            VärvMuutus(cl);
        }

        private void Värskenda()
        {
            Invalidate(); // Nii saab ["invalideerib"] Windowsi süsteem järgmisel Paint sündmustel muudatuste väljasaatmise
        }

        private void VärvMuutus(Color cl)
        {
            if (MuutusVärv != null) MuutusVärv(cl);
        }

        public Color Värv
        {
            get { return m_clVärv; }
        }
    }
}
