/*
 * Opens each in-place editor (text box, formula, drawing) from its menu or bar, edits through it,
 * closes it and checks that the work survives a save and reopen. Sulge closes an editor the same
 * way focus returning to the document does, and Element picks an item from a drop-down of the
 * Valem ja joonis bar. Shapes are added both from the bar buttons and from the LisaKujund dialog,
 * and each test compares the reopened document with the one it saved.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using EvtaRix.boks.graafika;
using EvtaRix.boks.tekst;
using EvtaRix.boks.valem;
using EvtaRix.dokument;
using EvtaRix.dokument.element;
using Xunit;

namespace EvtaRix.Tests
{
    /// <summary>
    /// The editors that a document opens in place for a text box, a formula and a drawing, and
    /// the shapes.
    /// </summary>
    public class ToimetiTest
    {

        /// <summary>
        /// An item of the Valemi element or Joonise element drop-down of the Valem ja joonis bar.
        /// </summary>
        private static void Element(Raam cRaam, string strNupp, string strElement)
        {
            // The button is found by its text, and the asserted Enabled state shows the matching
            // editor is active.
            ToolStripDropDownButton cNupp = Apu.Nupud(cRaam).OfType<ToolStripDropDownButton>().First(b => b.Text == strNupp);
            Assert.True(cNupp.Enabled);
            cNupp.DropDownItems.OfType<ToolStripItem>().First(i => i.Text == strElement).PerformClick();
        }

        private static void Sulge(DokÜmbris d)
        {
            // OnGotFocus on the document is what ends in-place editing, so the editor's content
            // goes back into the document.
            Apu.Kutsu(d, "OnGotFocus", typeof(Control), EventArgs.Empty);
        }

        [Fact]
        public void Tekstiboks()
        {
            Raam cRaam = Apu.AlustaRaam();
            DokÜmbris d = Apu.Uus(cRaam);
            Apu.Menüü(cRaam, "LISA", 3).PerformClick();
            Assert.True(d.m_cTekstiboks.Visible);
            Apu.Kirjuta(d.m_cTekstiboks, "Tere");
            // Shift+Home selects all of "Tere", so bold covers every letter.
            Apu.Klahv(d.m_cTekstiboks, Keys.Shift | Keys.Home);
            d.VormingPaks();
            // After an undo, a new edit leaves nothing to redo over it.
            d.TagasiVõtma();
            d.VormingPaks();
            // The second bold clears the redo left by the undo.
            Assert.False(d.m_cTekstiboks.OnUuestiTegema());
            Sulge(d);
            Assert.False(d.m_cTekstiboks.Visible);

            DokÜmbris d2 = Apu.SalvestaJaAva(cRaam, d);
            ELTBOKS cKast = (ELTBOKS)d2.m_arrPARAGRAAF[0].m_arrELEMENT[0];
            List<TELMÄRK> arr = cKast.m_arrTPARAGRAAF[0].m_arrELEMENT.OfType<TELMÄRK>().ToList();
            Assert.Equal("Tere", string.Concat(arr.Select(e => e.m_sMärk)));
            // Bold set in the editor is kept in each letter through the file.
            Assert.All(arr, e => Assert.True(e.m_KIRI.m_bPaks));
            cRaam.Dispose();
        }

        [Fact]
        public void ValemIgaElemendiga()
        {
            Raam cRaam = Apu.AlustaRaam();
            DokÜmbris d = Apu.Uus(cRaam);
            Apu.Menüü(cRaam, "LISA", 5).PerformClick();
            ValemÜmbris v = d.m_cValemBoks;
            // Deleting a fraction with its parts keeps the sign that follows the selection.
            Element(cRaam, "Valemi element", "Murd");
            // The 2 goes inside the new fraction; three Rights leave it, so the 3 is typed after
            // it.
            Apu.Kirjuta(v, "2");
            for (int i = 0; i < 3; i++)
                Apu.Klahv(v, Keys.Right);
            Apu.Kirjuta(v, "3");
            Apu.Klahv(v, Keys.Left);
            for (int i = 0; i < 4; i++)
                Apu.Klahv(v, Keys.Shift | Keys.Left);
            // Left steps back before the 3 and four Shift+Lefts select the fraction, so after
            // Delete the 3 is element 0.
            Apu.Klahv(v, Keys.Delete);
            Assert.Equal('3', ((VELMÄRK)v.m_arrELEMENT[0]).m_sMärk);
            foreach (string s in new[] { "Murd", "Ruutjuur", "Aste", "Juur", "Sulg" })
            {
                Element(cRaam, "Valemi element", s);
                Apu.Kirjuta(v, "2");
            }
            // The functions are added without typing anything after them.
            foreach (string s in new[] { "Abs", "Cos-1", "Sin-1", "Tan-1", "Cos", "Sin", "Tan", "Exp", "Log", "Ln" })
                Element(cRaam, "Valemi element", s);
            Apu.Oota(1300);
            Assert.True(v.OnTagasiVõtma());
            Sulge(d);

            DokÜmbris d2 = Apu.SalvestaJaAva(cRaam, d);
            ELVALEM cValem = (ELVALEM)d2.m_arrPARAGRAAF[0].m_arrELEMENT[0];
            string strSisu = cValem.TooSisu();
            // The reopened formula gives the same content text as the one saved.
            Assert.Equal(((ELVALEM)d.m_arrPARAGRAAF[0].m_arrELEMENT[0]).TooSisu(), strSisu);
            // Each kind is stored under its own type digit: Aste 3, Juur 4, Murd 5, Ruutjuur 6,
            // Sulg 7; the functions are written as their letters.
            foreach (string strTüüp in new[] { "3", "4", "5", "6", "7" })
                Assert.Contains(objekt.ERA.g_strVEL + strTüüp, strSisu);
            foreach (char c in "ACSTEL")
                Assert.Contains(objekt.ERA.g_strVEL + "1" + ((int)c).ToString("00000"), strSisu);
            cRaam.Dispose();
        }

        [Fact]
        public void JoonisIgaKujundiJaPaneeliga()
        {
            Raam cRaam = Apu.AlustaRaam();
            DokÜmbris d = Apu.Uus(cRaam);
            Apu.Menüü(cRaam, "LISA", 4).PerformClick();
            JoonisÜmbris j = d.m_cJoonisBoks;
            foreach (string s in new[] { "Joon", "Kolmnurk", "Punkt", "Ristkülik", "Romb", "Ruut", "Rööpkülik", "Trapets", "Ring" })
                Element(cRaam, "Joonise element", s);
            Assert.Equal(new[] { typeof(JELJOON), typeof(JELKOLMNURK), typeof(JELPUNKT), typeof(JELRISTKÜLIK), typeof(JELROMB), typeof(JELRUUT), typeof(JELRÖÖPKÜLIK), typeof(JELTRAPETS), typeof(JELRING) },
                j.m_arrELEMENT.Select(e => e.GetType()));

            // The ring is selected, and Raam shows its panel at the top of the window.
            RingCtrl cPaneel = cRaam.Controls.OfType<RingCtrl>().Single();
            Assert.True(cPaneel.Visible);
            cPaneel.BoksRaadius.Text = "x";
            Apu.Kutsu(cPaneel.BoksRaadius, "OnKeyDown", typeof(Control), new KeyEventArgs(Keys.Return));
            cPaneel.BoksRaadius.Text = "33";
            Apu.Kutsu(cPaneel.BoksRaadius, "OnKeyDown", typeof(Control), new KeyEventArgs(Keys.Return));
            // Contains only checks the message was shown at some point, so it does not say which
            // entry caused it.
            Assert.Contains("Täisarv reguleerib.", Apu.Teated);
            // The ring was the ninth shape added, so it sits at index 8 and takes the accepted 33.
            Assert.Equal(33, ((JELRING)j.m_arrELEMENT[8]).m_nRaadius);
            Sulge(d);
            // Closing the editor hides the panel too.
            Assert.False(cPaneel.Visible);

            DokÜmbris d2 = Apu.SalvestaJaAva(cRaam, d);
            ELJOONIS cJoonis = (ELJOONIS)d2.m_arrPARAGRAAF[0].m_arrELEMENT[0];
            Assert.Equal(j.m_arrELEMENT.Select(e => e.GetType()), cJoonis.m_arrELEMENT.Select(e => e.GetType()));
            Assert.Equal(33, ((JELRING)cJoonis.m_arrELEMENT[8]).m_nRaadius);
            cRaam.Dispose();
        }

        [Fact]
        public void KujundidRibaltJaDialoogist()
        {
            Raam cRaam = Apu.AlustaRaam();
            DokÜmbris d = Apu.Uus(cRaam);
            // The trailing space keeps out the "Kujundi lisamine" button, so only the one-shape
            // buttons are clicked; ToList copies the list before clicking.
            foreach (ToolStripItem cNupp in Apu.Nupud(cRaam).Where(i => i.ToolTipText != null && i.ToolTipText.StartsWith("Kujund ")).ToList())
                cNupp.PerformClick();
            List<ELKUJUND.KTÜÜP> arrTüübid = d.m_arrPARAGRAAF[0].m_arrELEMENT.OfType<ELKUJUND>().Select(k => k.m_TÜÜP).ToList();
            // Sorting both sides checks every KTÜÜP value was added once, whatever order the
            // buttons come in.
            Assert.Equal(Enum.GetValues(typeof(ELKUJUND.KTÜÜP)).Cast<ELKUJUND.KTÜÜP>().OrderBy(t => t), arrTüübid.OrderBy(t => t));

            Apu.Dialoogis<dialoog.LisaKujund>(f =>
            {
                // The first OK, with no shape picked, gives the "Kujund puudub!" message; picking
                // button 5 then lets the second OK add a shape.
                Apu.Vajuta(f, "NuppOK");
                objekt.KujundBoks b = Apu.Juhtija<objekt.KujundBoks>(f, "BoksKujund");
                b.m_arrNupud[5].m_bValitud = true;
                Apu.Vajuta(f, "NuppOK");
            });
            Apu.Teated.Clear();
            Apu.Nupud(cRaam).First(i => i.ToolTipText == "Kujundi lisamine").PerformClick();
            Assert.Equal(new[] { "Kujund puudub!" }, Apu.Teated);
            // The shape from the dialog is element 0, ahead of the bar's shapes, and it is Romb1.
            Assert.Equal(ELKUJUND.KTÜÜP.Romb1, ((ELKUJUND)d.m_arrPARAGRAAF[0].m_arrELEMENT[0]).m_TÜÜP);

            DokÜmbris d2 = Apu.SalvestaJaAva(cRaam, d);
            Assert.Equal(d.m_arrPARAGRAAF[0].m_arrELEMENT.OfType<ELKUJUND>().Select(k => k.m_TÜÜP), d2.m_arrPARAGRAAF[0].m_arrELEMENT.OfType<ELKUJUND>().Select(k => k.m_TÜÜP));
            cRaam.Dispose();
        }
    }
}
