/*
 * Runs object commands from the Töövahendid menu against a newly inserted formula, picture, shape
 * and ELPEALDIS. Each command is clicked by its text with Apu.Tööriist. When a command opens a
 * dialog, the test first registers a filler with Apu.Dialoogis, which sets the fields and presses
 * OK once the dialog shows. Afterwards the test checks the object's wrap mode, position, size,
 * bands or text at scale 100. Message boxes shown along the way are gathered in Apu.Teated and
 * checked there.
 */
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using EvtaRix.boks.pealdis;
using EvtaRix.dokument;
using EvtaRix.dokument.element;
using Xunit;

namespace EvtaRix.Tests
{
    /// <summary>
    /// The Töövahendid commands for the selected object, as Raam lists them.
    /// </summary>
    public class ObjektTest
    {

        [Fact]
        public void RehkendaLisabSammudKuni14()
        {
            Raam cRaam = Apu.AlustaRaam();
            DokÜmbris d = Apu.Uus(cRaam);
            d.LisaValem();
            Apu.Kirjuta(d.m_cValemBoks, "2+3*4");
            // Calling OnGotFocus closes the editor, which leaves the typed expression in the
            // ELVALEM at index 0.
            Apu.Kutsu(d, "OnGotFocus", typeof(Control), System.EventArgs.Empty);
            ELVALEM cValem = (ELVALEM)d.m_arrPARAGRAAF[0].m_arrELEMENT[0];
            // The block height before the command is kept so that its growth can be checked
            // afterwards.
            int nPlokk = cValem.m_cPlokk.Height;

            Apu.Tööriist(cRaam, "Rehkenda");

            // Flattens the formula: each VELMÄRK becomes its sign, each VELENTER becomes "|" and
            // anything else is dropped. The expression stays first, and the last step gives 14
            // because 3*4 is taken before the addition: 2+12=14.
            string s = string.Concat(cValem.m_arrELEMENT.Select(e => e is boks.valem.VELMÄRK ? ((boks.valem.VELMÄRK)e).m_sMärk.ToString() : e is boks.valem.VELENTER ? "|" : ""));
            Assert.StartsWith("2+3*4", s);
            // Values are written with ten decimals (FormaadiVäärtus).
            Assert.EndsWith("=14.0000000000|", s);
            // The steps are laid out below the formula and the object takes their size.
            Assert.True(cValem.m_cPlokk.Height > nPlokk);
            // The object's height must equal the new block height plus both band heights, so the
            // object itself is resized and not only the block.
            Assert.Equal(cValem.m_cPlokk.Height + cValem.m_SERV.TooKõrgus(100) + cValem.m_TÄIDIS.TooKõrgus(100), cValem.TooKõrgus(100));
            cRaam.Dispose();
        }

        [Fact]
        public void PildiPaigutusSuurusJaServ()
        {
            Raam cRaam = Apu.AlustaRaam();
            DokÜmbris d = Apu.Uus(cRaam);
            d.LisaPilt(new Bitmap(50, 30));
            ELPILT cPilt = (ELPILT)d.m_arrPARAGRAAF[0].m_arrELEMENT[0];
            // This is the width the object adds beyond the 50-pixel bitmap. Later sizes are
            // written with it, so the test holds whatever that margin is.
            int nÄäred = cPilt.TooLaius(100) - 50;

            Apu.Dialoogis<dialoog.PaigutusSuurus>(f =>
            {
                // The dialog opens showing the full width including that margin, with ValikReale
                // checked.
                Assert.Equal((50 + nÄäred).ToString(), f.PealdisOrgLaius.Text);
                Assert.True(f.ValikReale.Checked);
                // With the lock on, a width typed key by key keeps the proportion the dialog held.
                string strLaius = (2 * (50 + nÄäred)).ToString();
                Apu.Juhtija<TabControl>(f, "TabJuhtija").SelectedIndex = 2;
                f.BoksLaius.Focus();
                // Setting Text to each longer prefix stands for typing. With the lock on, a width
                // of 2(50+m) must bring a height of 2(30+m); for example, m=4 gives a width of 108
                // and a height of 68.
                for (int i = 1; i <= strLaius.Length; i++)
                    f.BoksLaius.Text = strLaius.Substring(0, i);
                Assert.Equal((2 * (30 + nÄäred)).ToString(), f.BoksKõrgus.Text);
                // A size that is not a number gets the dialog's own message.
                f.BoksLaius.Text = "x";
                Apu.Vajuta(f, "NuppOK");
                // After the dialog closes, the checks expect a width of 80 while the height stays
                // at 2(30+m).
                f.BoksLaius.Text = "80";
                f.ValikEtte.Checked = true;
                f.BoksX.Text = "30";
                f.BoksY.Text = "40";
                Apu.Vajuta(f, "NuppOK");
            });
            // The filler is registered before this click because the dialog is modal and the click
            // returns only after the filler has closed it.
            Apu.Tööriist(cRaam, "Paigutus ja suurus...");
            Assert.Contains("Täisarv reguleerib!", Apu.Teated);
            Assert.Equal(OBJEKT.MÄHKIMINE.Ette, cPilt.m_MÄHKIMINE);
            Assert.Equal(new Point(30, 40), new Point(cPilt.TooX(100), cPilt.TooY(100)));
            Assert.Equal(80, cPilt.TooLaius(100));
            Assert.Equal(2 * (30 + nÄäred), cPilt.TooKõrgus(100));

            // Wider bands make the object larger by as much, both ways.
            Size cEnne = cPilt.TooSuurus(100);
            Apu.Dialoogis<dialoog.ServTäidis>(f =>
            {
                // The border grows by 3 on every side, so the checks below expect the object to be
                // 6 wider and 6 higher.
                f.BoksServPaksus.Text = (cPilt.m_SERV.TooÄär(100) + 3).ToString();
                Apu.Vajuta(f, "OKNupp");
            });
            Apu.Tööriist(cRaam, "Serv ja täidis...");
            Assert.Equal(new Size(cEnne.Width + 6, cEnne.Height + 6), cPilt.TooSuurus(100));
            cRaam.Dispose();
        }

        [Fact]
        public void KujundiPaigutusJaOmadused()
        {
            Raam cRaam = Apu.AlustaRaam();
            DokÜmbris d = Apu.Uus(cRaam);
            d.LisaKujund(ELKUJUND.KTÜÜP.Ellips);
            ELKUJUND cKujund = (ELKUJUND)d.m_arrPARAGRAAF[0].m_arrELEMENT[0];

            // The shape gets the PaigutusSuurus2 dialog. Only the wrap mode and the width are set
            // here.
            Apu.Dialoogis<dialoog.PaigutusSuurus2>(f =>
            {
                f.ValikEtte.Checked = true;
                f.BoksLaius.Text = "120";
                Apu.Vajuta(f, "NuppOK");
            });
            Apu.Tööriist(cRaam, "Paigutus ja suurus...");
            Assert.Equal(ELKUJUND.MÄHKIMINE.Ette, cKujund.m_MÄHKIMINE);
            Assert.Equal(120, cKujund.TooLaius(100));

            Apu.Dialoogis<dialoog.KujundOmadused>(f =>
            {
                // The dialog opens showing the shape's m_nPaksus of 3.
                Assert.Equal("3", f.BoksPaksus.Text);
                f.BoksPaksus.Text = "7";
                f.BoksNurk.Text = "45";
                Apu.Vajuta(f, "NuppOK");
            });
            Apu.Tööriist(cRaam, "Omadused...");
            // BoksPaksus ends up in m_nPaksus and BoksNurk in m_fNurk.
            Assert.Equal(7, cKujund.m_nPaksus);
            Assert.Equal(45f, cKujund.m_fNurk);
            cRaam.Dispose();
        }

        [Fact]
        public void PealdiseJoondusTekstJaAutosuurus()
        {
            Raam cRaam = Apu.AlustaRaam();
            DokÜmbris d = Apu.Uus(cRaam);
            Apu.Dialoogis<dialoog.LisaPealdis>(f =>
            {
                Apu.Kirjuta(f.BoksTekst, "ab");
                Apu.Vajuta(f, "NuppOK");
            });
            Apu.Menüü(cRaam, "LISA", 6).PerformClick();
            ELPEALDIS cPealdis = (ELPEALDIS)d.m_arrPARAGRAAF[0].m_arrELEMENT[0];

            Apu.Dialoogis<dialoog.HoriJoondus>(f =>
            {
                // Combo index 1 must give HoriJoondus.Keskel for the first paragraph.
                Apu.Juhtija<ComboBox>(f, "LiitJoondus").SelectedIndex = 1;
                Apu.Vajuta(f, "NuppOK");
            });
            Apu.Tööriist(cRaam, "Horisontaal joondus...");
            Assert.Equal(PPARAGRAAF.HoriJoondus.Keskel, cPealdis.m_arrPPARAGRAAF[0].m_Joondus);

            // The width before the edit is kept so the longer text can be shown to widen the
            // object.
            int nLaius = cPealdis.TooLaius(100);
            Apu.Dialoogis<dialoog.LisaPealdis>(f =>
            {
                // End moves past the "ab" already in the box, so "cdef" is appended to give
                // "abcdef". This shows the dialog opens filled with the current text.
                Apu.Klahv(f.BoksTekst, Keys.End);
                Apu.Kirjuta(f.BoksTekst, "cdef");
                Apu.Vajuta(f, "NuppOK");
            });
            Apu.Tööriist(cRaam, "Muuda tekst...");
            Assert.Equal("abcdef", string.Concat(cPealdis.m_arrPPARAGRAAF[0].m_arrELEMENT.OfType<PELMÄRK>().Select(e => e.m_sMärk)));
            Assert.True(cPealdis.TooLaius(100) > nLaius);

            // The width is forced to 300 first, so Autosuurus must bring it back below that to fit
            // the text.
            cPealdis.SätiLaius(300);
            Apu.Tööriist(cRaam, "Autosuurus");
            Assert.True(cPealdis.TooLaius(100) < 300);
            cRaam.Dispose();
        }
    }
}
