using System;
using System.Windows.Forms;

namespace EvtaRix.dialoog
{
    //Teksti otsimise ja asendamise dialoog
    public partial class Asenda : Form
    {
        //Tegevus 1 otsib järgmist, 2 asendab praeguse, 3 asendab kõik
        public event OtsiAsendaSündnus OtsiAsenda;

        //Alusta
        public Asenda()
        {
            InitializeComponent();
            //Nupud mitte aktiivsed
            NuppOtsiJärgmist.Enabled = false;
            // The search box is empty at construction and TextChanged has not fired yet, so the
            // buttons have to be disabled here.
            NuppAsenda.Enabled = false;
            NuppAsendaKõik.Enabled = false;
        }

        //Siis kui otinguboksi teskt on muutunud
        private void BoksOtsi_TextChanged(object sender, EventArgs e)
        {
            //Kui pole tühi
            if(BoksOtsi.Text != "")
            {
                //Nupud on aktiivsed
                NuppOtsiJärgmist.Enabled = true;
                // Any non-empty search text enables all three buttons. The replacement text may
                // stay empty.
                NuppAsenda.Enabled = true;
                NuppAsendaKõik.Enabled = true;
            }
            else
            {
                //Muidu nupud mitte aktiivsed
                NuppOtsiJärgmist.Enabled = false;
                NuppAsenda.Enabled = false;
                NuppAsendaKõik.Enabled = false;
            }
        }

        //Nupp asenda
        private void NuppAsenda_Click(object sender, EventArgs e)
        {
            //Kui sündmusel on kuulaja
            if (OtsiAsenda != null)
            {
                //Sündmus asenda
                OtsiAsenda(2, BoksOtsi.Text, BoksAsendaMilleks.Text, RuutTerveSõna.Checked, RuutSamasTähed.Checked);
            }
        }

        //Nupp asenda kõik
        private void NuppAsendaKõik_Click(object sender, EventArgs e)
        {
            //Kui sündmusel on kuulaja
            if (OtsiAsenda != null)
            {
                //Sündmus asenda kõik
                OtsiAsenda(3, BoksOtsi.Text, BoksAsendaMilleks.Text, RuutTerveSõna.Checked, RuutSamasTähed.Checked);
            }
        }

        //Nupp järgmist
        private void NuppOtsiJärgmist_Click(object sender, EventArgs e)
        {
            //Kui sündmusel on kuulaja
            if (OtsiAsenda != null)
            {
                //Sündmus otsi järgmist
                OtsiAsenda(1, BoksOtsi.Text, "", RuutTerveSõna.Checked, RuutSamasTähed.Checked);
            }
        }

        //Suleb hoopis dialoogi
        private void Asenda_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (e.CloseReason != CloseReason.UserClosing) return;
            //Ei sulge, vaid peidab
            e.Cancel = true;
            // Cancelling the close and hiding keeps this instance alive, so it can be shown again
            // with its search text and options. This applies to the title-bar close button and
            // Alt+F4 as well.
            this.Hide();
        }

        //Loobu
        private void NuppLoobu_Click(object sender, EventArgs e)
        {
            // NuppLoobu is also the CancelButton, so Esc comes here too. It only hides the form.
            this.Hide();
        }
    }
}
