using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Text;
using System.Windows.Forms;

namespace EvtaRix.objekt
{
    /// <summary>
    /// Compact action list sized to its text, with a one-pixel drawn frame around an owner-drawn
    /// list box; rows up to the hovered one are drawn in red.
    /// </summary>
    public class TegevusValija : Control
    {
        private ListBox m_cLoendBoks;

        public event TäitaKlikkidaSündmus TäitaKlikkida;

        /// <summary>
        /// Only the first 17 actions (indexes 0 to 16) count towards the size, but every action is
        /// still added to the list, so rows past the seventeenth fall outside the visible area.
        /// </summary>
        public TegevusValija(string[] arrTegevused)
        {
            Font = new Font("Arial", 10);

            // A 1x1 bitmap gives a Graphics object for measuring text before the control has a
            // handle.
            Bitmap bmGraafika = new Bitmap(1, 1);
            Graphics g = Graphics.FromImage(bmGraafika);

            Font fnOndFont = Font;

            Size cLaius = new Size(0, 0);

            for (int i = 0; i < arrTegevused.Length; i++)
            {
                // Vältime liiga suurt kontekstmenüü kuvamist
                // Nii suur menüü nähtavasti ei mahu sõltuvalt lahutusvõimest vaatevälja
                if (i > 16) break;

                string sTegevus = arrTegevused[i];
                SizeF cLaiusSiin = g.MeasureString(sTegevus, fnOndFont);
                if (cLaius.Width < cLaiusSiin.Width)
                {
                    cLaius.Width = (int)cLaiusSiin.Width;
                }
                // Height is the sum of measured row heights, so it matches the per-row height
                // given in the measure-item handler.
                cLaius.Height += (int)cLaiusSiin.Height;
            }

            g.Dispose();
            bmGraafika.Dispose();

            // The extra 12 pixels of width leave room for drawing padding, and the 2 pixels of
            // height cover the one-pixel frame at top and bottom; the list box below is inset by 1
            // on every side to match.
            Size = new Size(cLaius.Width + 12, cLaius.Height + 2);

            m_cLoendBoks = new ListBox();
            m_cLoendBoks.SelectionMode = SelectionMode.One;
            m_cLoendBoks.BorderStyle = BorderStyle.None;
            // Without this the list box would shrink itself to whole rows and stop matching the
            // measured size.
            m_cLoendBoks.IntegralHeight = false;
            // Variable owner draw makes the list box ask for each row height through the
            // measure-item handler.
            m_cLoendBoks.DrawMode = DrawMode.OwnerDrawVariable;
            Controls.Add(m_cLoendBoks);
            m_cLoendBoks.SetBounds(1, 1, Size.Width - 2, Size.Height - 2);

            for (int i = 0; i < arrTegevused.Length; i++)
                m_cLoendBoks.Items.Add(arrTegevused[i]);

            Paint += new PaintEventHandler(TegevusValija_Paint);
            m_cLoendBoks.MouseMove += new MouseEventHandler(M_cLoendBoks_MouseMove);
            m_cLoendBoks.MouseDown += new MouseEventHandler(M_cLoendBoks_MouseDown);
            m_cLoendBoks.DrawItem += new DrawItemEventHandler(M_cLoendBoks_DrawItem);
            m_cLoendBoks.MeasureItem += new MeasureItemEventHandler(M_cLoendBoks_MeasureItem);
        }

        private void M_cLoendBoks_MeasureItem(object sender, MeasureItemEventArgs e)
        {
            // Arvutame listboksi iga rea kõrguse
            Bitmap bmGraafika = new Bitmap(1, 1);
            Graphics g = Graphics.FromImage(bmGraafika);
            Font fnOndFont = Font;
            SizeF cLaiusSiin = g.MeasureString(" ", fnOndFont);
            g.Dispose();
            bmGraafika.Dispose();

            // Every row gets the height of a single space in the control font, whatever its text.
            e.ItemHeight = (int)cLaiusSiin.Height;
        }

        private void M_cLoendBoks_DrawItem(object sender, DrawItemEventArgs e)
        {
            // Kuvame listboksi real näidatava tekst
            e.DrawBackground();
            e.DrawFocusRectangle();
            if (e.Index < 0) return;
            // Rows up to and including the hovered row get the highlight colour; SelectedIndex -1
            // leaves every row in the normal colour.
            if (e.Index <= m_cLoendBoks.SelectedIndex)
            {
                e.Graphics.DrawString((string)m_cLoendBoks.Items[e.Index], e.Font, new SolidBrush(Color.FromArgb(200, 0, 0)), e.Bounds);
            }
            else
            {
                e.Graphics.DrawString((string)m_cLoendBoks.Items[e.Index], e.Font, new SolidBrush(e.ForeColor), e.Bounds);
            }
        }

        /// <summary>
        /// Left click reports the row under the pointer and then closes the drop-down it sits in.
        /// </summary>
        private void M_cLoendBoks_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                // Leiame, millisel real hiirt klikiti
                int nIndeks = m_cLoendBoks.IndexFromPoint(e.Location);

                // Valime rea jaoks sobiva tegevuse
                if (TäitaKlikkida != null) TäitaKlikkida(nIndeks);

                // The drop-down is closed after the event, so handlers still run while it is open.
                ((ToolStripDropDown)Parent).Close();
            }
        }

        private void M_cLoendBoks_MouseMove(object sender, MouseEventArgs e)
        {
            // Leiame, millisel real hiirt liigutati
            int nIndeks = m_cLoendBoks.IndexFromPoint(e.Location);

            // Valime hiire alla jääva rea ja joonistame loendi uuesti,
            // et ka varasemad read värskendatud värviga kuvataks
            m_cLoendBoks.SelectedIndex = nIndeks;
            
            // A full redraw is needed because a hover change recolours every row above it, not
            // only the two rows whose selection changed.
            m_cLoendBoks.Invalidate();
        }

        private void TegevusValija_Paint(object sender, PaintEventArgs e)
        {
            Joonista(e.Graphics);
        }

        private void Joonista(Graphics g)
        {
            // Joonistame raami
            ControlPaint.DrawBorder(g, ClientRectangle, Color.FromArgb(124, 124, 124), ButtonBorderStyle.Solid);
        }
    }
}
