/*
 * ComboBox that raises LiitBoksKlikkida with a text: the selected item's text when the selection
 * changes while the box has focus, or the typed text when Return is pressed.
 */
using System;
using System.Windows.Forms;

namespace EvtaRix.objekt
{
    public delegate void LiitBoksKlikkidaSündmus(string strTekst);
    public class LiiBoksJuhtija : ComboBox
    {
        public event LiitBoksKlikkidaSündmus LiitBoksKlikkida;

        public LiiBoksJuhtija() {
            this.KeyDown += new KeyEventHandler(LiiBoksJuhtija_KeyDown);
            this.SelectedIndexChanged += new EventHandler(LiiBoksJuhtija_SelectedIndexChanged);
        }

        void LiiBoksJuhtija_SelectedIndexChanged(object sender, EventArgs e) {
            // The Focused check skips selection changes made by code while another control has
            // focus.
            if ((this.Focused) && (LiitBoksKlikkida != null)) {
                LiitBoksKlikkida(this.Items[this.SelectedIndex].ToString());
            }
        }

        void LiiBoksJuhtija_KeyDown(object sender, KeyEventArgs e) {
            if (e.KeyCode == Keys.Return) {
                if (LiitBoksKlikkida != null) {
                    LiitBoksKlikkida(this.Text);
                }
                e.Handled = true;
                // Marks Return as handled and suppresses its key press, so the box does not act on
                // it further.
                e.SuppressKeyPress = true;
            }
        }
    }
}
