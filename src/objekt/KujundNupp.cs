/*
 * One shape button of the KujundBoks grid: draws a 3D border chosen by selection and hover state,
 * then a shape bitmap picked by its name, with white treated as transparent. A mouse press clears
 * the selection of every button in the parent box and selects this one, and mouse movement
 * switches on the hover look. State changes only invalidate; all drawing happens in the Paint
 * handler.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Imaging;
using EvtaRix.Properties;

namespace EvtaRix.objekt
{
    public class KujundNupp: Control
    {
        // Kujundnupu nimi
        private string m_strNimi;

        // Muutuja kujundnuppu olek
        public bool m_bValitud;
        /// <summary>
        /// Set on every mouse move and cleared on leave; drives the raised border when the button
        /// is not selected.
        /// </summary>
        private bool m_bHiirPeal;

        // Muutuja kujundnubbu tooltip-ile.
        private ToolTip m_KohtSpikker = new ToolTip();


        public KujundNupp(string strKohtSpikker, string strNimi) {
            m_KohtSpikker.SetToolTip(this, strKohtSpikker);
            m_strNimi = strNimi;
            m_bValitud = false;
            m_bHiirPeal = false;
            // Keeps Tab from landing on a button, so keyboard focus stays on the box that handles
            // arrow keys.
            TabStop = false;

            this.Paint += new PaintEventHandler(KujundNupp_Paint);
            this.MouseMove += new MouseEventHandler(KujundNupp_MouseMove);
            this.MouseLeave += new EventHandler(KujundNupp_MouseLeave);
            this.MouseDown += new MouseEventHandler(KujundNupp_MouseDown);
        }

        void KujundNupp_MouseDown(object sender, MouseEventArgs e) {

            // Hangime kujundboksi ise, Kujundboksi klass on jäetud avalikuks just nende nuppude jaoks.
            KujundBoks oKujundboks = this.Parent.Parent as KujundBoks;
            // Focusing the box lets the arrow keys work right after a click.
            oKujundboks.Focus();
            // Clearing all flags before setting this one keeps at most one button selected.
            for (int i = 0; i < oKujundboks.m_arrNupud.Length; i++) {
                KujundNupp kujundNupp = oKujundboks.m_arrNupud[i];
                kujundNupp.m_bValitud = false;
                kujundNupp.Värskenda();
            }
            m_bValitud = true;
            Värskenda();
        }

        void KujundNupp_MouseLeave(object sender, EventArgs e) {
            m_bHiirPeal = false;
            Värskenda();
        }

        void KujundNupp_MouseMove(object sender, MouseEventArgs e) {
            m_bHiirPeal = true;
            Värskenda();
        }

        void KujundNupp_Paint(object sender, PaintEventArgs e) {
            Joonista(e.Graphics);
        }

        private void Joonista(Graphics g) {
            // Selection wins over hover: sunken if selected, raised if only hovered, etched
            // otherwise.
            if (m_bValitud) {
                ControlPaint.DrawBorder3D(g, this.ClientRectangle, Border3DStyle.Sunken);
            }
            else if (m_bHiirPeal) {
                ControlPaint.DrawBorder3D(g, this.ClientRectangle, Border3DStyle.Raised);
            }
            else {
                ControlPaint.DrawBorder3D(g, this.ClientRectangle, Border3DStyle.Etched);
            }

            Bitmap knupå = null;
            // The name must equal one of these strings exactly; otherwise knupå stays null and
            // DrawImage throws.
            if (m_strNimi == "JoonHorisontaal")
                knupå = Resources.vasaknool;
            else if (m_strNimi == "JoonVertikaal")
                knupå = Resources.ülesnool;
            else if (m_strNimi == "Ellips")
                knupå = Resources.ring;
            else if (m_strNimi == "Ruut")
                knupå = Resources.ruut;
            else if (m_strNimi == "Kolmnurk")
                knupå = Resources.kolmnurk;
            else if (m_strNimi == "Romb1")
                knupå = Resources.romb1;
            else if (m_strNimi == "Romb2")
                knupå = Resources.romb2;
            else if (m_strNimi == "Romb3")
                knupå = Resources.romb3;
            else if (m_strNimi == "ParemNool")
                knupå = Resources.paremsuund;
            else if (m_strNimi == "VasakNool")
                knupå = Resources.vasaksuund;
            else if (m_strNimi == "ÜlesNool")
                knupå = Resources.ülessuund;
            else if (m_strNimi == "AllaNool")
                knupå = Resources.allasuund;
            else if (m_strNimi == "Täht1")
                knupå = Resources.täht1;
            else if (m_strNimi == "Täht2")
                knupå = Resources.täht2;
            else if (m_strNimi == "Täht3")
                knupå = Resources.täht3;
                        
            ImageAttributes imageAttributes = new ImageAttributes();
            // Using the same low and high key means only pure white pixels become transparent.
            imageAttributes.SetColorKey(Color.FromArgb(255, 255, 255), Color.FromArgb(255, 255, 255));
            // Centers the bitmap and shifts it one pixel right and down while selected, so it
            // looks pressed; a 32-pixel image in a 46-pixel button starts at 7, or at 8 when
            // selected.
            g.DrawImage(knupå,
                        new Rectangle(
                            (m_bValitud ? 1 : 0) + (Width - knupå.Width) / 2, 
                            (m_bValitud ? 1 : 0) + (Height - knupå.Height) / 2, 
                            knupå.Width, 
                            knupå.Height),
                        0,
                        0, 
                        knupå.Width, 
                        knupå.Height, 
                        GraphicsUnit.Pixel, 
                        imageAttributes);
        }

        /// <summary>
        /// Only schedules a repaint through Invalidate; nothing is drawn until the next Paint.
        /// </summary>
        public void Värskenda() {
            this.Invalidate();
        }

    }
}
