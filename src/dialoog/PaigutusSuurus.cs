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

        /// <summary>
        /// Entering a size box records both sizes, so that typing in it keeps their proportion.
        /// </summary>
        private void BoksSuurus_Enter(object sender, EventArgs e)
        {
            int.TryParse(BoksLaius.Text, out m_nLaiusEnne);
            int.TryParse(BoksKõrgus.Text, out m_nKõrgusEnne);
        }

        private void BoksLaius_TextChanged(object sender, EventArgs e)
        {
            // Only a typed change in the focused box rescales the other side. A programmatic set,
            // such as the height written back here or a reset, changes nothing more.
            // This keeps the two handlers from bouncing each other.
            if (BoksLaius.Focused && BoksLaius.Text != "")
            {
                if (RuutLukusta.Checked)
                {
                    try
                    {
                        // The height keeps the proportion of the sizes held when the box was
                        // entered, not of the last keystroke. A zero width there throws and the
                        // catch drops the edit.
                        BoksKõrgus.Text = Convert.ToInt32((double)int.Parse(BoksLaius.Text) * m_nKõrgusEnne / m_nLaiusEnne).ToString();
                    }
                    catch
                    { }
                }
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
                        BoksLaius.Text = Convert.ToInt32((double)int.Parse(BoksKõrgus.Text) * m_nLaiusEnne / m_nKõrgusEnne).ToString();
                    }
                    catch
                    { }
                }
            }
        }
    }
}
