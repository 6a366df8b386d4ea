/*
 * Turns what the user types into edits on the drawing object in m_cÜmbris, for a shape set by one
 * X/Y pair, a line thickness, a Serv value and a line colour. The form wires each box's event to a
 * handler here. Each handler parses an int, checks its range where one applies, and calls one
 * change method on the shared object.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using EvtaRix.objekt;

namespace EvtaRix.boks.graafika
{
    public partial class RuutCtrl : UserControl
    {
        /// <summary>
        /// This stays null until outside code assigns it. Until then, confirming a box does nothing
        /// and shows no message.
        /// </summary>
        public JoonisÜmbris m_cÜmbris;

        public RuutCtrl()
        {
            InitializeComponent();
            m_cÜmbris = null;
        }

        //X:
        private void BoksX_EnterKlikkida(object sender)
        {
            String übtext = BoksX.Text;
            if (m_cÜmbris != null)
                if (übtext != "")
                    try
                    {
                        int i = int.Parse(übtext);
                        // This control has a single point, and it is sent through the Koord1
                        // methods.
                        m_cÜmbris.Koord1XMuutus(i);
                    }
                    catch
                    {
                        MessageBox.Show("Täisarv reguleerib.");
                    }
        }
        //Y:
        private void BoksY_EnterKlikkida(object sender)
        {
            String übtext = BoksY.Text;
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
        //Paksus:
        private void BoksJoonePaksus_EnterKlikkida(object sender)
        {
            String übtext = BoksJoonePaksus.Text;
            if (m_cÜmbris != null)
                if (übtext != "")
                    try
                    {
                        int i = int.Parse(übtext);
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
        //Serv:
        private void BoksServ_EnterKlikkida(object sender)
        {
            String übtext = BoksServ.Text;
            if (m_cÜmbris != null)
                if (übtext != "")
                    try
                    {
                        int i = int.Parse(übtext);
                        // The range includes both ends: 0 and 512 are forwarded, while -1 or 513
                        // only show the range message and leave Serv unchanged.
                        if (i >= 0 && i <= 512)
                            m_cÜmbris.ServMuutus(i);
                        else
                            MessageBox.Show("Serv 0 - 512.");
                    }
                    catch
                    {
                        MessageBox.Show("Täisarv reguleerib.");
                    }
        }
        //Värvid:
        private void BoksJooneVärv_MuutusVärv(Color cl)
        {
            if (m_cÜmbris != null)
                m_cÜmbris.VärvMuutus(cl);
        }
    }
}
