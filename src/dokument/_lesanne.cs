/*
 * A form that hosts one document control, sizes it to fill the client area on layout and resize,
 * and lets its close check cancel closing.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace EvtaRix.dokument
{
    public partial class Ülesanne : Form
    {
        #region Muutujad

        public DokÜmbris m_cÜmbris;
        public Raam m_cRaam;

        #endregion 

        #region Konstruktor

        public Ülesanne(Raam raam)
        {
            m_cRaam = raam;

			InitializeComponent();

			m_cÜmbris = new DokÜmbris(this, raam);
			Controls.Add(m_cÜmbris);
        }

        #endregion

        private void Ülesanne_Layout(object sender, LayoutEventArgs e)
        {
	        Küljenda();
        }

        private void Ülesanne_Resize(object sender, EventArgs e)
        {
            Küljenda();
        }

        private void Küljenda()
        {
            Size cSuurus = ClientSize;
            // The ?. skips sizing while m_cÜmbris is still unassigned.
            m_cÜmbris?.SetBounds(0, 0, cSuurus.Width, cSuurus.Height);
        }

        private void Ülesanne_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Sulge returns true on Cancel or when saving left the document marked modified,
            // keeping the form open.
            e.Cancel = m_cÜmbris.Sulge();
        }

	}
}
