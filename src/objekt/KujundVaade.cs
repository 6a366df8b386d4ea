/*
 * Plain container that paints its client area with the window background brush and takes no Tab
 * focus; KujundBoks places its buttons on it.
 */
using System.Windows.Forms;
using System.Drawing;

namespace EvtaRix.objekt
{
    public class KujundVaade: Control
    {
        public KujundVaade() {
            TabStop = false;
            this.Paint += new PaintEventHandler(KujundVaade_Paint);
        }

        void KujundVaade_Paint(object sender, PaintEventArgs e) {
            Joonista(e.Graphics);
        }

        private void Joonista(Graphics g) {
            g.FillRectangle(SystemBrushes.Window, this.ClientRectangle);
        }

    }
}
