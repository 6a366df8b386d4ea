/*
 * A text box that turns the Enter key into an EnterKlikkida event, which carries the box itself.
 */
using System.Windows.Forms;

namespace EvtaRix.objekt
{
    public class TekstiBoks : TextBox
    {
        public TekstiBoks()
        {
            KeyDown += new KeyEventHandler(TekstiBoks_KeyDown);
        }

        public event EnterKlikkidaSündmus EnterKlikkida;

        private void TekstiBoks_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                if (EnterKlikkida != null) EnterKlikkida(this);

                // Marking Enter as handled and suppressed stops it from reaching the TextBox as a
                // KeyPress.
                e.Handled = true;
                e.SuppressKeyPress = true;
            }
        }
    }
}
