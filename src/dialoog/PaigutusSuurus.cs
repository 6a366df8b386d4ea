using System;
using System.Windows.Forms;

namespace EvtaRix.dialoog
{
    public partial class PaigutusSuurus : Form
    {
        int m_nLaiusEnne;
        int m_nKõrgusEnne;
        public PaigutusSuurus()
        {
            InitializeComponent();
        }

        /// <summary>
        /// An in-line object takes no X/Y coordinates, so those boxes are disabled.
        /// </summary>
        private void ValikReale_CheckedChanged(object sender, EventArgs e)
        {
            BoksX.Enabled = false;
            BoksY.Enabled = false;
        }

        private void ValikEtte_CheckedChanged(object sender, EventArgs e)
        {
            BoksX.Enabled = true;
            BoksY.Enabled = true;
        }

        private void ValikTaha_CheckedChanged(object sender, EventArgs e)
        {
            BoksX.Enabled = true;
            BoksY.Enabled = true;
        }

        private void NuppOK_Click(object sender, EventArgs e)
        {
            try
            {
                // These parses run only to validate the input. Any non-integer, empty or
                // overflowing value falls to the catch, and the dialog stays open.
                int.Parse(BoksX.Text);
                int.Parse(BoksY.Text);
                if (int.Parse(BoksLaius.Text) < 6)
                {
                    MessageBox.Show("Laius peab vähemalt olema 6 pisklit!");
                    return;
                }
                if (int.Parse(BoksKõrgus.Text) < 6)
                {
                    MessageBox.Show("Kõrgus peab vähemalt olema 6 pisklit!");
                    return;
                }
            }
            catch
            {
                MessageBox.Show("Täisarv reguleerib!");
                return;
            }

            // OK closes only after all four fields parse and both sizes are at least 6.
            DialogResult = DialogResult.OK;
        }

        private void NuppLähtesta_Click(object sender, EventArgs e)
        {
            BoksLaius.Text = PealdisOrgLaius.Text;
            BoksKõrgus.Text = PealdisOrgKõrgus.Text;
        }

        private void PaigutusSuurus_Load(object sender, EventArgs e)
        {
            // A zero original size turns off reset, so the size fields are never filled with "0".
            if (PealdisOrgLaius.Text == "0" || PealdisOrgKõrgus.Text == "0")
            {
                PealdisOrgLaius.Text = "";
                PealdisOrgKõrgus.Text = "";
                GruppAlgsuurus.Enabled = false;
            }
        }

        private void BoksLaius_TextChanged(object sender, EventArgs e)
        {
            // Only a typed change in the focused box rescales the other side. A programmatic set,
            // such as the height written back here or a reset, just records the new base value.
            // This keeps the two handlers from bouncing each other.
            if (BoksLaius.Focused && BoksLaius.Text != "")
            {
                if (RuutLukusta.Checked)
                {
                    try
                    {
                        int nLaiusNüüd = int.Parse(BoksLaius.Text);
                        // Integer division happens before the float conversion, so the ratio is
                        // truncated to a whole percent. For example, width 100 to 150 gives 150,
                        // but 100 to 149 gives 149 and 100 to 101 gives 101. A zero previous width
                        // throws and the catch drops the edit.
                        float nProportsioon = 100 * nLaiusNüüd / m_nLaiusEnne;
                        int nKõrgusOld = int.Parse(BoksKõrgus.Text);
                        int nKõrgusUus = (int)(nProportsioon * nKõrgusOld / 100.0f);
                        // The new width becomes the base for the next keystroke, so every ratio is
                        // taken against the last typed value, not the original.
                        m_nLaiusEnne = int.Parse(BoksLaius.Text);
                        BoksKõrgus.Text = nKõrgusUus.ToString();
                    }
                    catch
                    { }
                }
            }
            else
            {
                try
                {
                    m_nLaiusEnne = int.Parse(BoksLaius.Text);
                }
                catch
                { }
            }
        }

        private void BoksKõrgus_TextChanged(object sender, EventArgs e)
        {
            if (BoksKõrgus.Focused && BoksKõrgus.Text != "")
            {
                if (RuutLukusta.Checked)
                {
                    try
                    {
                        int nKõrgusNüüd = int.Parse(BoksKõrgus.Text);
                        float nProportsioon = 100 * nKõrgusNüüd / m_nKõrgusEnne;
                        int nLaiusOld = int.Parse(BoksLaius.Text);
                        int nLaiusUus = (int)(nProportsioon * nLaiusOld / 100.0f);
                        m_nKõrgusEnne = int.Parse(BoksKõrgus.Text);
                        BoksLaius.Text = nLaiusUus.ToString();
                    }
                    catch
                    { }
                }
            }
            else
            {
                try
                {
                    m_nKõrgusEnne = int.Parse(BoksKõrgus.Text);
                }
                catch
                { }
            }
        }
    }
}
