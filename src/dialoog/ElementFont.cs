using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Text;
using EvtaRix.objekt;

namespace EvtaRix.dialoog
{
    //Elemendi kirjatüübi ja kirjasuuruse dialoog
    public partial class ElementFont : Form
    {
        //Kiri
        private ELEMENTKIRI m_KIRI;

        //Seade
        public ElementFont(ELEMENTKIRI kiri)
        {
            //Kiri
            m_KIRI = kiri;

            // m_KIRI is assigned before the controls exist. Setting Checked or Text below fires
            // the change handlers, and those write into m_KIRI and refresh the preview.
            InitializeComponent();

            //Installeritud kirjatüübiperekonnad
            InstalledFontCollection fondieKollektsioon = new InstalledFontCollection();
            
            //Installeritud fondid
            FontFamily[] fondid = fondieKollektsioon.Families;

            //Läbi kõikide
            foreach (FontFamily font in fondid)
            {
                //Lisan boksi fondinime
                LiitKirjatüüp.Items.Add(font.Name);
            }

            //Kirjatüüp valitud
            LiitKirjatüüp.Text = m_KIRI.m_strKirjatüüp;

            //Kui paks ja kaldu
            if(m_KIRI.m_bPaks && m_KIRI.m_bKaldkiri)
            {
                LiitKirjalaad.SelectedIndex = 3;
            }
            else if(m_KIRI.m_bPaks && !m_KIRI.m_bKaldkiri)
            {
                //Kui paks
                LiitKirjalaad.SelectedIndex = 1;
            }
            else if(!m_KIRI.m_bPaks && m_KIRI.m_bKaldkiri)
            {
                //Kui kaldu
                LiitKirjalaad.SelectedIndex = 2;
            }
            else if(!m_KIRI.m_bPaks && !m_KIRI.m_bKaldkiri)
            {
                //Muidu regulaarne
                LiitKirjalaad.SelectedIndex = 0;
            }
            
            //Kirjasuurus valitud
            LiitSuurus.Text = m_KIRI.m_nSuurus.ToString();

            //Ruudud check või uncheckida
            RuutAllakriipsutama.Checked = m_KIRI.m_bAllakriipsutatud;
            // Order matters. Checking Ülaindeks fires its handler, which clears m_bAlaindeks
            // before the next line reads it. If both flags come in set, superscript wins.
            RuutLäbikriipsutama.Checked = m_KIRI.m_bLäbikriipsutatud;
            RuutÜlaindeks.Checked = m_KIRI.m_bÜlaindeks;
            RuutAlaindeks.Checked = m_KIRI.m_bAlaindeks;
            
            //Värvi reguleerimine
            BoksKirjavärv.SätiVärv(m_KIRI.m_clKirjavärv);
        }

        //Tagastab uue kirja
        public ELEMENTKIRI UusKiri
        {
            get
            {
                // Returns m_KIRI. Every handler updates it as soon as a control changes, not only
                // when OK is pressed.
                return m_KIRI;
            }
        }

        //Allakriips märgistuse muutus
        private void RuutAllakriipsutama_CheckedChanged(object sender, EventArgs e)
        {
            m_KIRI.m_bAllakriipsutatud = RuutAllakriipsutama.Checked;
            EelvaadeMuutus();
        }

        //Läbikriips märgistuse muutus
        private void RuutLäbikriipsutama_CheckedChanged(object sender, EventArgs e)
        {
            m_KIRI.m_bLäbikriipsutatud = RuutLäbikriipsutama.Checked;
            EelvaadeMuutus();
        }

        //Ülaindeks märgistuse muutus
        private void RuutÜlaindeks_CheckedChanged(object sender, EventArgs e)
        {
            m_KIRI.m_bÜlaindeks = RuutÜlaindeks.Checked;

            //Ei saa samaaegselt olla ka alaindeks
            if(m_KIRI.m_bÜlaindeks)
            {
                // Superscript and subscript exclude each other in m_KIRI. The other checkbox
                // is cleared as well.
                m_KIRI.m_bAlaindeks = false;
                RuutAlaindeks.Checked = false;
            }

            EelvaadeMuutus();
        }

        //Alaindeks märgistuse muutus
        private void RuutAlaindeks_CheckedChanged(object sender, EventArgs e)
        {
            m_KIRI.m_bAlaindeks = RuutAlaindeks.Checked;
            if(m_KIRI.m_bAlaindeks)
            {
                //Ei saa samaaegselt olla ka ülaindeks
                m_KIRI.m_bÜlaindeks = false;
                RuutÜlaindeks.Checked = false;
            }
            EelvaadeMuutus();
        }

        //Eelvaate muutused
        private void EelvaadeMuutus()
        {
            // Assigning the whole object is what pushes the current settings to the preview.
            BoksEelvaade.UusKiri = m_KIRI;
        }

        //Fondi nime muutus
        private void LiitKirjatüüp_LiitBoksKlikkida(string strVäärtus)
        {
            m_KIRI.m_strKirjatüüp = strVäärtus;
            EelvaadeMuutus();
        }

        //Kirjalaad r/p/k/p+k
        private void LiitKirjalaad_LiitBoksKlikkida(string strVäärtus)
        {
            //Regulaarne
            if(strVäärtus.Equals("Regulaarne", StringComparison.OrdinalIgnoreCase))
            {
                m_KIRI.m_bPaks = false;
                m_KIRI.m_bKaldkiri = false;
            }
            else if(strVäärtus.Equals("Paks", StringComparison.OrdinalIgnoreCase))
            {
                //Paks
                m_KIRI.m_bPaks = true;
                m_KIRI.m_bKaldkiri = false;
            }
            else if(strVäärtus.Equals("Kaldkiri", StringComparison.OrdinalIgnoreCase))
            {
                //Kaldkiri
                m_KIRI.m_bPaks = false;
                m_KIRI.m_bKaldkiri = true;
            }
            else if(strVäärtus.Equals("Paks kaldkiri", StringComparison.OrdinalIgnoreCase))
            {
                //Paks kaldkiri
                m_KIRI.m_bPaks = true;
                m_KIRI.m_bKaldkiri = true;
            }

            // Text matching none of the four names leaves both flags as they were. The preview is
            // still refreshed.
            EelvaadeMuutus();
        }

        //Kirjasuurus
        private void LiitSuurus_LiitBoksKlikkida(string strVäärtus)
        {
            // Non-numeric or out-of-range input keeps the previous size. For example, "0", "1201"
            // or "abc" all leave m_nSuurus unchanged, but the preview is still refreshed.
            try
            {
                //Teisendan täisarvuks
                int nVäärtus = int.Parse(strVäärtus);

                //Sobivas vahemikus
                if (nVäärtus >= 1 && nVäärtus <= 1200)
                {
                    m_KIRI.m_nSuurus = nVäärtus;
                }
            }
            catch { }

            EelvaadeMuutus();
        }

        //OK
        private void NuppOK_Click(object sender, EventArgs e)
        {
            //Viimane kontroll suuruse osas, kas täisarv
            try
            {
                //Teisendan täisarvuks
                int nVäärtus = int.Parse(LiitSuurus.Text);

                //Kontrollin et pole liiga suur või väike
                if (nVäärtus < 1 || nVäärtus > 1200)
                {
                    //Annan teada
                    MessageBox.Show("Kirjasuurus 1 - 1200!");
                    // The size box is editable, so its text is checked again here. It must be a
                    // whole number from 1 to 1200. Returning without setting DialogResult keeps
                    // the dialog open.
                    LiitSuurus.Focus();
                    return;
                }
            }
            catch
            {
                //Annan teada
                MessageBox.Show("Täisarv reguleerib!");
                LiitSuurus.Focus();
                return;
            }
            
            //Kas valitud element on regulaarne, paks, kaldkiri, paks kaldkiri
            if (LiitKirjalaad.Text.Equals("Regulaarne", StringComparison.OrdinalIgnoreCase)
                ||
                LiitKirjalaad.Text.Equals("Paks", StringComparison.OrdinalIgnoreCase)
                ||
                LiitKirjalaad.Text.Equals("Kaldkiri", StringComparison.OrdinalIgnoreCase)
                || 
                LiitKirjalaad.Text.Equals("Paks kaldkiri", StringComparison.OrdinalIgnoreCase))
            {
                //Näen OK
                
            }
            else
            {
                //Tean et pole ok
                MessageBox.Show("Kirjalaad ebakorrektne!");
                // The style text must be one of the four item names, compared case-insensitively.
                // Anything else keeps the dialog open.
                LiitKirjalaad.Focus();
                return;
            }

            // OK takes what the boxes show, also a name or size typed without Enter.
            LiitKirjatüüp_LiitBoksKlikkida(LiitKirjatüüp.Text);
            LiitKirjalaad_LiitBoksKlikkida(LiitKirjalaad.Text);
            LiitSuurus_LiitBoksKlikkida(LiitSuurus.Text);

            //OK
            this.DialogResult = DialogResult.OK;
        }

        //Värv valitud
        private void BoksKirjavärv_MuutusVärv(Color cl)
        {
            m_KIRI.m_clKirjavärv = cl;
        }
    }
}
