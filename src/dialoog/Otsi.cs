using System;
using System.Windows.Forms;

namespace EvtaRix.dialoog
{
    public partial class Otsi : Form
    {
        public event OtsiAsendaSündnus OtsiAsenda;

        public Otsi()
        {
            InitializeComponent();

            // Searching is disabled until the search box holds text.
            NuppOtsiJärgmist.Enabled = false;
        }

        private void BoksOtsi_TextChanged(object sender, EventArgs e)
        {
            if (BoksOtsi.Text != "")
            {
                NuppOtsiJärgmist.Enabled = true;
            }
            else
            {
                NuppOtsiJärgmist.Enabled = false;
            }
        }

        private void NuppOtsiJärgmist_Click(object sender, EventArgs e)
        {
            // The 1 and empty replacement string are passed as fixed values; the checkbox values
            // are the only options.
            if (OtsiAsenda != null)
                OtsiAsenda(1, BoksOtsi.Text, "", RuutTerveSõna.Checked, RuutSamasTähed.Checked);
        }

        private void Otsi_FormClosing(object sender, FormClosingEventArgs e)
        {
            // When the user closes it, closing is cancelled and the form hidden, so the same
            // instance and its typed text can be shown again.
            if (e.CloseReason != CloseReason.UserClosing)
                return;
            e.Cancel = true;
            Hide();
        }

        private void NuppLoobu_Click(object sender, EventArgs e)
        {
            Hide();
        }
    }
}
