/*
 * Turns what the user types into edits on the drawing object held in m_cÜmbris. The form wires
 * each text box's EnterKlikkida event and the colour box's MuutusVärv event to the handlers here.
 * Each coordinate handler parses its box as an int and passes it to the matching Koord1–Koord4 X
 * or Y method. The thickness handler adds a range check first, and the colour handler passes the
 * colour straight on. The handlers keep no state of their own, so any box can be confirmed in any
 * order, and each one changes a single value.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using EvtaRix.objekt;

namespace EvtaRix.boks.graafika
{
    public partial class RööpkülikCtrl : UserControl
    {
        /// <summary>
        /// Outside code has to set this before the boxes do anything. While it is null, every
        /// handler returns without a message and the typed value is ignored.
        /// </summary>
        public JoonisÜmbris m_cÜmbris;

        public RööpkülikCtrl()
        {
            InitializeComponent();
            m_cÜmbris = null;
        }

        //X1:
        private void BoksX1_EnterKlikkida(object sender)
        {
            // Every coordinate handler follows the same steps: read the box text, return quietly
            // if there is no target or the text is empty, then parse it and forward it.
            String übtext = BoksX1.Text;
            if (m_cÜmbris != null)
                if (übtext != "")
                    try
                    {
                        // int.Parse uses the current culture and accepts whitespace around the
                        // number, so " 12 " becomes 12. "12.5", "abc" or a value beyond the int
                        // range throws, and control jumps to the catch.
                        int i = int.Parse(übtext);
                        m_cÜmbris.Koord1XMuutus(i);
                    }
                    catch
                    {
                        // The catch has no filter and the forwarding call sits inside the try, so
                        // an exception thrown by the Koord method also ends here and shows this
                        // same message.
                        MessageBox.Show("Täisarv reguleerib.");
                    }
        }
        //Y1:
        private void BoksY1_EnterKlikkida(object sender)
        {
            String übtext = BoksY1.Text;
            if (m_cÜmbris != null)
                if (übtext != "")
                    try
                    {
                        int i = int.Parse(übtext);
                        m_cÜmbris.Koord1YMuutus(i);
                    }
                    catch
                    {
                        MessageBox.Show("Täisarv reguleerib.");
                    }
        }
        //X2:
        private void BoksX2_EnterKlikkida(object sender)
        {
            String übtext = BoksX2.Text;
            if (m_cÜmbris != null)
                if (übtext != "")
                    try
                    {
                        int i = int.Parse(übtext);
                        m_cÜmbris.Koord2XMuutus(i);
                    }
                    catch
                    {
                        MessageBox.Show("Täisarv reguleerib.");
                    }
        }
        //Y2:
        private void BoksY2_EnterKlikkida(object sender)
        {
            String übtext = BoksY2.Text;
            if (m_cÜmbris != null)
                if (übtext != "")
                    try
                    {
                        int i = int.Parse(übtext);
                        m_cÜmbris.Koord2YMuutus(i);
                    }
                    catch
                    {
                        MessageBox.Show("Täisarv reguleerib.");
                    }
        }
        //X3:
        private void BoksX3_EnterKlikkida(object sender)
        {
            String übtext = BoksX3.Text;
            if (m_cÜmbris != null)
                if (übtext != "")
                    try
                    {
                        int i = int.Parse(übtext);
                        m_cÜmbris.Koord3XMuutus(i);
                    }
                    catch
                    {
                        MessageBox.Show("Täisarv reguleerib.");
                    }
        }
        //Y3:
        private void BoksY3_EnterKlikkida(object sender)
        {
            String übtext = BoksY3.Text;
            if (m_cÜmbris != null)
                if (übtext != "")
                    try
                    {
                        int i = int.Parse(übtext);
                        m_cÜmbris.Koord3YMuutus(i);
                    }
                    catch
                    {
                        MessageBox.Show("Täisarv reguleerib.");
                    }
        }
        //X4:
        private void BoksX4_EnterKlikkida(object sender)
        {
            String übtext = BoksX4.Text;
            if (m_cÜmbris != null)
                if (übtext != "")
                    try
                    {
                        int i = int.Parse(übtext);
                        m_cÜmbris.Koord4XMuutus(i);
                    }
                    catch
                    {
                        MessageBox.Show("Täisarv reguleerib.");
                    }
        }
        //Y4:
        private void BoksY4_EnterKlikkida(object sender)
        {
            String übtext = BoksY4.Text;
            if (m_cÜmbris != null)
                if (übtext != "")
                    try
                    {
                        int i = int.Parse(übtext);
                        m_cÜmbris.Koord4YMuutus(i);
                    }
                    catch
                    {
                        MessageBox.Show("Täisarv reguleerib.");
                    }
        }
        //Paksus:
        private void BoksJoonePaksus_EnterKlikkida(object sender)
        {
            String übtext = BoksJoonePaksus.Text;
            if (m_cÜmbris != null)
                if (übtext != "")
                    try
                    {
                        int i = int.Parse(übtext);
                        // Only thicknesses from 1 to 24 are forwarded. With 24 the value is passed
                        // on, while 0 or 25 only shows the range message and leaves the current
                        // thickness as it was.
                        if (i > 0 && i < 25)
                            m_cÜmbris.JoonePaksusMuutus(i);
                        else
                            MessageBox.Show("Paksus 1 - 24.");
                    }
                    catch
                    {
                        MessageBox.Show("Täisarv reguleerib.");
                    }
        }
        //Värvid:
        private void BoksJooneVärv_MuutusVärv(Color cl)
        {
            // The colour comes straight from the colour box's event with no checking, so every
            // colour it raises is passed on.
            if (m_cÜmbris != null)
                m_cÜmbris.VärvMuutus(cl);
        }
    }
}
