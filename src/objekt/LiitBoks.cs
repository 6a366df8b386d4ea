/*
 * Toolbar version of the same behavior: a ToolStripComboBox that raises LiitKlikkida with the
 * selected item's text on a selection change while focused, or with the typed text on Enter.
 */
using System;
using System.Windows.Forms;

namespace EvtaRix.objekt
{
    public delegate void LiitKlikkidaSündmus(string strTekst);
    public class LiitBoks: ToolStripComboBox
    {
        public event LiitKlikkidaSündmus LiitKlikkida;

        public LiitBoks() {
            this.KeyDown += new KeyEventHandler(LiitBoks_KeyDown);
            this.SelectedIndexChanged += new EventHandler(LiitBoks_SelectedIndexChanged);
        }

        void LiitBoks_SelectedIndexChanged(object sender, EventArgs e) {
            if ((this.Focused) && (LiitKlikkida != null)) {
                LiitKlikkida(this.Items[this.SelectedIndex].ToString());
            }
        }

        void LiitBoks_KeyDown(object sender, KeyEventArgs e) {
            // Keys.Enter and Keys.Return have the same value, so this matches the Return check in
            // LiiBoksJuhtija.
            if (e.KeyCode == Keys.Enter) {
                if (LiitKlikkida != null) {
                    LiitKlikkida(this.Text);
                }
                e.Handled = true;
                // Suppressing the key press stops Enter from reaching the control's own key
                // handling.
                e.SuppressKeyPress = true;
            }
        }
    }
}
