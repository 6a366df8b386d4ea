/*
 * Edits an LDNUMBER held in m_NUMBER and shows a live preview of it. Each control's change handler
 * writes its value into m_NUMBER, then passes m_NUMBER.TooTekst() and m_KIRI to the preview. The
 * caller can set m_NUMBER's fields and call Algväärtusta to load them, and should call Kontrolli
 * before using m_NUMBER.
 */
using System;
using System.Windows.Forms;
using EvtaRix.dokument.element;

namespace EvtaRix.dialoog
{
    public partial class NumberCtrl : UserControl
    {
        public LDNUMBER m_NUMBER;

        public NumberCtrl()
        {
            // These defaults are not copied into the controls here, so the text box and type list
            // stay empty until Algväärtusta runs.
            m_NUMBER = new LDNUMBER();
            m_NUMBER.m_bJätkaEelmisest = true;
            m_NUMBER.m_KIRI = new KIRI();
            m_NUMBER.m_nAlgusNumber = 1;
            m_NUMBER.m_TÜÜP = LDNUMBER.TÜÜP.NumberSuur;

            InitializeComponent();

            EelvaadeJuhtija.Muutus(m_NUMBER.TooTekst(), m_NUMBER.m_KIRI);
        }

        public void Algväärtusta()
        {
            BoksAlgusNumber.Text = m_NUMBER.m_nAlgusNumber.ToString();
            RuutJätkaEelmisest.Checked = m_NUMBER.m_bJätkaEelmisest;
            // Indexes must match the item order in LiitTüüp and the cases in
            // LiitTüüp_SelectedIndexChanged; setting a control may fire its handler, which writes
            // the same value back.
            switch (m_NUMBER.m_TÜÜP)
            {
                case LDNUMBER.TÜÜP.RoomaVäike:
                    LiitTüüp.SelectedIndex = 0;
                    break;
                case LDNUMBER.TÜÜP.RoomaSuur:
                    LiitTüüp.SelectedIndex = 1;
                    break;
                case LDNUMBER.TÜÜP.NumberVäike:
                    LiitTüüp.SelectedIndex = 2;
                    break;
                case LDNUMBER.TÜÜP.NumberSuur:
                    LiitTüüp.SelectedIndex = 3;
                    break;
                case LDNUMBER.TÜÜP.TähtVäike:
                    LiitTüüp.SelectedIndex = 4;
                    break;
                case LDNUMBER.TÜÜP.TähtSuur:
                    LiitTüüp.SelectedIndex = 5;
                    break;
            }
        }

        private void LiitTüüp_SelectedIndexChanged(object sender, EventArgs e)
        {
            // An index of -1 matches no case and leaves the type unchanged, but the preview is
            // still refreshed.
            switch (LiitTüüp.SelectedIndex)
            {
                case 0:
                    m_NUMBER.m_TÜÜP = LDNUMBER.TÜÜP.RoomaVäike;
                    break;
                case 1:
                    m_NUMBER.m_TÜÜP = LDNUMBER.TÜÜP.RoomaSuur;
                    break;
                case 2:
                    m_NUMBER.m_TÜÜP = LDNUMBER.TÜÜP.NumberVäike;
                    break;
                case 3:
                    m_NUMBER.m_TÜÜP = LDNUMBER.TÜÜP.NumberSuur;
                    break;
                case 4:
                    m_NUMBER.m_TÜÜP = LDNUMBER.TÜÜP.TähtVäike;
                    break;
                case 5:
                    m_NUMBER.m_TÜÜP = LDNUMBER.TÜÜP.TähtSuur;
                    break;
            }

            EelvaadeJuhtija.Muutus(m_NUMBER.TooTekst(), m_NUMBER.m_KIRI);
        }

        private void BoksAlgusNumber_TextChanged(object sender, EventArgs e)
        {
            try
            {
                // Text int.Parse rejects, such as an empty box or a lone "-", is ignored and keeps
                // the last good number; typing "12" sets 1, then 12.
                m_NUMBER.m_nAlgusNumber = int.Parse(BoksAlgusNumber.Text);

                EelvaadeJuhtija.Muutus(m_NUMBER.TooTekst(), m_NUMBER.m_KIRI);
            }
            catch
            {
            }
        }

        private void RuutJätkaEelmisest_CheckedChanged(object sender, EventArgs e)
        {
            m_NUMBER.m_bJätkaEelmisest = RuutJätkaEelmisest.Checked;

            EelvaadeJuhtija.Muutus(m_NUMBER.TooTekst(), m_NUMBER.m_KIRI);
        }

        private void NuppFont_Click(object sender, EventArgs e)
        {
            // On OK, Säti is called on the existing KIRI rather than assigning a new one.
            ElementFont O = new ElementFont(m_NUMBER.m_KIRI.TooElementKiri());

            if (O.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                m_NUMBER.m_KIRI.Säti(O.UusKiri);

                EelvaadeJuhtija.Muutus(m_NUMBER.TooTekst(), m_NUMBER.m_KIRI);
            }

            O.Dispose();
        }

        public bool Kontrolli()
        {
            try
            {
                // Parses again because typing skips bad text; only the format is checked, so "0"
                // or "-5" pass.
                m_NUMBER.m_nAlgusNumber = int.Parse(BoksAlgusNumber.Text);
            }
            catch
            {
                System.Windows.Forms.MessageBox.Show("Täisarv reguleerib!");
                BoksAlgusNumber.Focus();
                return false;
            }

            return true;
        }
    }
}
