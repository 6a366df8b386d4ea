/*
 * A colour picker for a drop-down: a 4 by 4 grid of sixteen fixed colours, plus a wide
 * "Kohandatud" box that opens the system ColorDialog. Selection and hover are indices: 0 to 15 are
 * grid boxes, 16 is the custom box and -1 means none. Each change to them redraws at once through
 * an off-screen bitmap. Click, Enter, Space and Escape go through VärvValitud, which raises
 * ValitudKlikkida when a colour results and then closes the parent drop-down. Losing focus raises
 * ValitudSulge.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace EvtaRix.objekt
{
    public class VärviValija : Control
    {
        /// <summary>
        /// Bounds of the custom-colour box, a full-width row under the grid.
        /// </summary>
        private Rectangle m_rKasutajaRuut;

        private int m_nVeerge;
        private int m_nRidu;
        private Size m_cBoksiSuurus;
        private int m_nÄäris;
        /// <summary>
        /// Selected index, numbered as in the overview; after construction only Escape sets it to
        /// -1.
        /// </summary>
        private int m_nValitud;
        /// <summary>
        /// Index under the pointer, with the same numbering; it becomes -1 when the pointer leaves
        /// the control.
        /// </summary>
        private int m_nHiirPeal;

        private Color[] m_arrPeamisedVärvid = new Color[]
            {
                Color.FromArgb(0, 0, 0),
		        Color.FromArgb(255, 255, 255),
		        Color.FromArgb(255, 0, 0),
		        Color.FromArgb(0, 255, 0),
		        Color.FromArgb(0, 0, 255),
		        Color.FromArgb(255, 255, 0),
		        Color.FromArgb(0, 255, 255),
		        Color.FromArgb(255, 0, 255),
		        Color.FromArgb(192, 192, 192),
		        Color.FromArgb(128, 128, 128),
		        Color.FromArgb(128, 0, 0),
		        Color.FromArgb(128, 128, 0),
		        Color.FromArgb(0, 128, 0),
		        Color.FromArgb(128, 0, 128),
		        Color.FromArgb(0, 128, 128),
		        Color.FromArgb(0, 0, 128)
            };

        /// <summary>
        /// Filled row by row, so index i sits at row i / 4 and column i % 4, matching
        /// m_arrPeamisedVärvid.
        /// </summary>
        private Rectangle[] m_arrPeamisedRuudud = new Rectangle[16];
        /// <summary>
        /// Starts as the colour passed in and keeps the last colour accepted in ColorDialog, which
        /// it also seeds.
        /// </summary>
        private Color m_clKasutajaVärv;

        /// <summary>
        /// Buffer sized once to the control; Värskenda paints into it through m_gGraafika and
        /// copies it to the screen.
        /// </summary>
        private Bitmap m_bmGraafika;
        private Graphics m_gGraafika;

        public event ValitudKlikkidaSündmus ValitudKlikkida;
        public event ValitudSulgeSündmus ValitudSulge;

        public VärviValija(Color cl)
        {
            m_nVeerge = 4;
            m_nRidu = 4;
            m_cBoksiSuurus = new Size(24, 24);
            m_nÄäris = 4;
            m_nValitud = -1;
            m_nHiirPeal = -1;

            m_clKasutajaVärv = cl;

            // Siin arvutame peamiste värvikuvade koordinaadid
            int nY = m_nÄäris;
            // With 24-pixel boxes and 4-pixel gaps, the boxes start at 4, 32, 60 and 88 on each
            // axis, and nY ends at 116.
            for (int i = 0; i < m_nRidu; i++)
            {
                int nX = m_nÄäris;
                for (int j = 0; j < m_nVeerge; j++)
                {
                    Rectangle rBoks = new Rectangle(nX, nY, m_cBoksiSuurus.Width, m_cBoksiSuurus.Height);

                    m_arrPeamisedRuudud[i * m_nVeerge + j] = rBoks;

                    nX += m_nÄäris + m_cBoksiSuurus.Width;
                }

                nY += m_nÄäris + m_cBoksiSuurus.Height;
            }

            // Siin leiame "Kohandatud" - nime all oleva nupu koordinaadid
            Rectangle rKasutja = new Rectangle(m_nÄäris, nY, 4 * m_cBoksiSuurus.Width + 3 * m_nÄäris, m_cBoksiSuurus.Height);
            // The custom box spans four boxes and three gaps: (4, 116, 108, 24).
            m_rKasutajaRuut = rKasutja;

            // Adding the box height and a bottom gap makes nY 144. With a width of 4*24+5*4 = 116,
            // the control is 116 by 144.
            nY += m_cBoksiSuurus.Height + m_nÄäris;

            // Siin seame kontrolli kõrguse
            Size = new Size(4 * m_cBoksiSuurus.Width + 5 * m_nÄäris, nY);

            // Siin loome oma graafilise puhvri kasutajaliidese kaardistamiseks
            m_bmGraafika = new Bitmap(Size.Width, Size.Height);
            m_gGraafika = Graphics.FromImage(m_bmGraafika);

            // Siin leiame värvi indeksi millele fookus algul on
            m_nValitud = m_arrPeamisedVärvid.Length;
            // Selection defaults to the custom box (16) and moves to a grid box only when that
            // box's RGB matches the colour passed in. ToWin32 drops alpha, so a translucent colour
            // still matches its opaque box.
            for (int i = 0; i < m_arrPeamisedVärvid.Length; i++)
            {
                if (ColorTranslator.ToWin32(m_arrPeamisedVärvid[i]) == ColorTranslator.ToWin32(cl))
                {
                    m_nValitud = i;
                }
            }


            Paint += new PaintEventHandler(VärviValija_Paint);
            MouseLeave += new EventHandler(VärviValija_MouseLeave);
            MouseMove += new MouseEventHandler(VärviValija_MouseMove);
            KeyDown += new KeyEventHandler(VärviValija_KeyDown);
            MouseUp += new MouseEventHandler(VärviValija_MouseUp);
            LostFocus += new EventHandler(VärviValija_LostFocus);
        }

        private void VärviValija_LostFocus(object sender, EventArgs e)
        {
            // Sisend kontrolli fookus kaotatakse nii meile on juba märgitud kadunud värviga kontekstmenüü objektil sulge
            if (ValitudSulge != null) ValitudSulge();
        }

        /// <summary>
        /// Boxes do not overlap, so at most one holds the point. A release in a gap or margin
        /// selects nothing and leaves the drop-down open.
        /// </summary>
        private void VärviValija_MouseUp(object sender, MouseEventArgs e)
        {
            // Täidame sobiva tegevuse kohta kus kasutaja klikkis jt järgnevates ridades peakorraldus if-lausena toimib
            for (int i = 0; i < m_arrPeamisedRuudud.Length; i++)
            {
                Rectangle r = m_arrPeamisedRuudud[i];
                if (r.Contains(e.Location))
                {
                    m_nValitud = i;
                    Värskenda();
                    VärvValitud();
                }
            }
            if (m_rKasutajaRuut.Contains(e.Location))
            {
                m_nValitud = m_arrPeamisedRuudud.Length;
                Värskenda();
                VärvValitud();
            }
        }

        private void VärviValija_KeyDown(object sender, KeyEventArgs e)
        {
            // With nothing selected, the first key only selects box 0.
            if (m_nValitud == -1)
            {
                m_nValitud = 0;
                Värskenda();
                return;
            }

            switch (e.KeyCode)
            {
                case Keys.Left:
                // Tab moves backwards like Left. Because IsInputKey strips Shift, Shift+Tab also
                // comes here.
                case Keys.Tab:
                    if (m_nValitud > 0)
                    {
                        m_nValitud--;
                        Värskenda();
                    }
                    break;

                case Keys.Right:
                    // Right can step from box 15 onto the custom box (16), but no further.
                    if (m_nValitud < m_arrPeamisedRuudud.Length)
                    {
                        m_nValitud++;
                        Värskenda();
                    }
                    break;

                case Keys.Up:
                    // Up moves one row, so from the custom box (16) it lands on box 12.
                    if (m_nValitud >= 4)
                    {
                        m_nValitud -= 4;
                        Värskenda();
                    }
                    break;

                case Keys.Down:
                    // Down is allowed up to index 12, so 12 reaches the custom box (16) while 13
                    // to 15 stay where they are.
                    if (m_nValitud <= m_arrPeamisedRuudud.Length - 4)
                    {
                        m_nValitud += 4;
                        Värskenda();
                    }
                    break;

                case Keys.Return:
                case Keys.Space:
                    VärvValitud();
                    break;

                case Keys.Escape:
                    // Clearing the selection makes VärvValitud raise no event and only close the
                    // drop-down.
                    m_nValitud = -1;
                    VärvValitud();
                    break;
            }
        }

        /// <summary>
        /// Returning true sends these keys to KeyDown instead of letting them serve dialog
        /// navigation; Return and Space follow the base rule.
        /// </summary>
        protected override bool IsInputKey(Keys keyData)
        {
            // Et nooleklahvide sisend tuleks sisendkasti sisestuse asemel kontrolli juurde
            keyData &= ~Keys.Shift;

            switch (keyData)
            {
                case Keys.Left:
                case Keys.Right:
                case Keys.Up:
                case Keys.Down:
                case Keys.Tab:
                case Keys.Escape:
                    return true;
            }

            return base.IsInputKey(keyData);
        }

        private void VärviValija_MouseMove(object sender, MouseEventArgs e)
        {
            // Pointer positions in the gaps between boxes leave m_nHiirPeal at its previous value;
            // only MouseLeave resets it.
            for (int i = 0; i < m_arrPeamisedRuudud.Length; i++)
            {
                Rectangle r = m_arrPeamisedRuudud[i];
                if (r.Contains(e.Location))
                {
                    m_nHiirPeal = i;
                    Värskenda();
                }
            }
            if (m_rKasutajaRuut.Contains(e.Location))
            {
                m_nHiirPeal = m_arrPeamisedRuudud.Length;
                Värskenda();
            }
        }

        private void VärviValija_MouseLeave(object sender, EventArgs e)
        {
            m_nHiirPeal = -1;
            Värskenda();
        }

        /// <summary>
        /// Paints straight to the screen instead of invalidating, so a change shows without waiting
        /// for a Paint message.
        /// </summary>
        private void Värskenda()
        {
            Joonista(m_gGraafika);

            // Joonistame ekraanile puhvri
            Graphics g = CreateGraphics();
            g.DrawImage(m_bmGraafika, new Point(0, 0));
            g.Dispose();
        }

        private void VärviValija_Paint(object sender, PaintEventArgs e)
        {
            // Repaints asked for by the system draw directly and skip the buffer.
            Joonista(e.Graphics);
        }

        private void Joonista(Graphics g)
        {
            // Täidame taustavärviga
            g.Clear(Color.FromArgb(192, 192, 192));

            // Joonista peamisi ruudud
            for (int i = 0; i < m_arrPeamisedRuudud.Length; i++)
            {
                Rectangle r = m_arrPeamisedRuudud[i];

                // Selection wins over hover, so a selected box keeps its etched border even under
                // the pointer.
                if (i == m_nValitud)
                {
                    ControlPaint.DrawBorder3D(g, r, Border3DStyle.Etched);
                }
                else if (m_nHiirPeal == i)
                {
                    ControlPaint.DrawBorder3D(g, r, Border3DStyle.Raised);
                }
                else
                {
                    ControlPaint.DrawBorder3D(g, r, Border3DStyle.Sunken);
                }

                Rectangle rSisu = r;
                rSisu.Inflate(-2, -2);
                g.FillRectangle(new SolidBrush(m_arrPeamisedVärvid[i]), rSisu);
            }

            // Joonistame kasutaja ruudu
            if (m_arrPeamisedRuudud.Length == m_nValitud)
            {
                ControlPaint.DrawBorder3D(g, m_rKasutajaRuut, Border3DStyle.Etched);
            }
            else if (m_nHiirPeal == m_arrPeamisedRuudud.Length)
            {
                ControlPaint.DrawBorder3D(g, m_rKasutajaRuut, Border3DStyle.Raised);
            }
            else
            {
                ControlPaint.DrawBorder3D(g, m_rKasutajaRuut, Border3DStyle.Sunken);
            }

            Rectangle rSisu2 = m_rKasutajaRuut;
            rSisu2.Inflate(-2, -2);
            g.FillRectangle(new SolidBrush(Color.FromArgb(255, 255, 255)), rSisu2);
            Font fnFont = SystemFonts.DialogFont;
            StringFormat sfFormaat = new StringFormat();
            sfFormaat.Alignment = StringAlignment.Center;
            sfFormaat.LineAlignment = StringAlignment.Center;
            g.DrawString("Kohandatud", fnFont, SystemBrushes.WindowText, rSisu2, sfFormaat);
        }

        /// <summary>
        /// Opens the modal ColorDialog seeded with m_clKasutajaVärv. Only on OK is the new colour
        /// kept and true returned.
        /// </summary>
        private bool KuvaKasutajaVärv()
        {
            // Siin kuvatakse operatsioonisüsteemi natiivne värvi valija
            ColorDialog cVäriValik = new ColorDialog();

            cVäriValik.Color = m_clKasutajaVärv;

            if (cVäriValik.ShowDialog() == DialogResult.OK)
            {
                m_clKasutajaVärv = cVäriValik.Color;
                return true;
            }

            return false;
        }

        private void VärvValitud()
        {
            if (m_nValitud != -1)
            {
                if (m_nValitud == m_arrPeamisedRuudud.Length)
                {
                    // A cancelled dialog raises no ValitudKlikkida.
                    if (KuvaKasutajaVärv())
                    {
                        Color cl = m_clKasutajaVärv;
                        
                        if (ValitudKlikkida != null) ValitudKlikkida(cl);
                    }
                }
                else
                {
                    Color cl = m_arrPeamisedVärvid[m_nValitud];
                    
                    if (ValitudKlikkida != null) ValitudKlikkida(cl);
                }
            }

            // The drop-down is closed on every path, including Escape and a cancelled dialog.
            ((ToolStripDropDown)Parent).Close();
        }
    }
}
