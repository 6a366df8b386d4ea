/*
 * Asks for a column count and a row count, both starting at 3, and returns them through Veerge and
 * Ridu. OK checks columns first, then rows, and sets DialogResult only when both parse and are in
 * range, so the caller should read the properties after ShowDialog returns OK.
 */
using System;
using System.Windows.Forms;

namespace EvtaRix.dialoog
{
    public partial class LisaTabel : Form
    {
        private int m_nVeerge;
        private int m_nRidu;

        public LisaTabel()
        {
            InitializeComponent();

            m_nVeerge = 3;
            m_nRidu = 3;

            BoksVeerge.Text = "3";
            BoksRidu.Text = "3";
        }

        private void NuppOK_Click(object sender, EventArgs e)
        {
            string sTxt = BoksVeerge.Text;
            try
            {
                // int.Parse throws on text that is not an integer or does not fit in an int, such
                // as "abc", and the catch below reports it.
                m_nVeerge = int.Parse(sTxt);
                if (m_nVeerge < 1 || m_nVeerge > 99)
                {
                    System.Windows.Forms.MessageBox.Show("Veergude arv 1 - 99!");
                    BoksVeerge.Focus();
                    return;
                }
            }
            catch
            {
                System.Windows.Forms.MessageBox.Show("Täisarv reguleerib!");
                BoksVeerge.Focus();
                return;
            }

            sTxt = BoksRidu.Text;
            try
            {
                m_nRidu = int.Parse(sTxt);
                if (m_nRidu < 1 || m_nRidu > 999)
                {
                    System.Windows.Forms.MessageBox.Show("Ridade arv 1 - 999!");
                    BoksRidu.Focus();
                    return;
                }
            }
            catch
            {
                System.Windows.Forms.MessageBox.Show("Täisarv reguleerib!");
                BoksRidu.Focus();
                return;
            }

            // Setting DialogResult closes the modal dialog, while each earlier return keeps it
            // open with focus on the rejected box.
            DialogResult = System.Windows.Forms.DialogResult.OK;
        }

        public int Veerge
        {
            get { return m_nVeerge; }
        }

        public int Ridu
        {
            get { return m_nRidu; }
        }

    }
}
