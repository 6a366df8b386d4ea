using System.Linq;
using System.Windows.Forms;
using EvtaRix.dokument;
using EvtaRix.dokument.element;
using Xunit;

namespace EvtaRix.Tests
{
    public class TabelTest
    {
        private static ELTABEL Tabel(DokÜmbris d)
        {
            return d.m_arrPARAGRAAF.SelectMany(p => p.m_arrELEMENT).OfType<ELTABEL>().FirstOrDefault();
        }

        [Fact]
        public void LisaTabelDialoogiKaudu()
        {
            Raam cRaam = Apu.AlustaRaam();
            DokÜmbris d = Apu.Uus(cRaam);
            bool bJäiLahti = false;
            Apu.Dialoogis<dialoog.LisaTabel>(f =>
            {
                // 0 columns is refused with the dialog's own message and the dialog stays.
                Apu.Juhtija<TextBox>(f, "BoksVeerge").Text = "0";
                Apu.Vajuta(f, "NuppOK");
                bJäiLahti = f.DialogResult == DialogResult.None;
                Apu.Juhtija<TextBox>(f, "BoksVeerge").Text = "4";
                Apu.Juhtija<TextBox>(f, "BoksRidu").Text = "2";
                Apu.Vajuta(f, "NuppOK");
            });
            Apu.Menüü(cRaam, "LISA", 2).PerformClick();

            Assert.True(bJäiLahti);
            Assert.Contains("Veergude arv 1 - 99!", Apu.Teated);
            ELTABEL t = Tabel(d);
            Assert.Equal(4, t.m_nVeerge);
            Assert.Equal(2, t.m_nRidu);

            // The caret is in the first cell, and typing goes there.
            Apu.Kirjuta(d, "x");
            Assert.Contains(t.m_arrLAHTER[0].m_arrPARAGRAAF[0].m_arrELEMENT, e => (e as ELMÄRK)?.m_sMärk == 'x');

            // Two lines of the cell numbered from 3, not continuing: the second one continues.
            Apu.Kirjuta(d, "\ny");
            Apu.Klahv(d, Keys.Shift | Keys.Up);
            Apu.NummerdaKolmest(cRaam);
            Assert.Equal(new[] { 3, 4 }, t.m_arrLAHTER[0].m_arrPARAGRAAF.Select(p => ((LDNUMBER)p.m_LOEND).m_nLoendiNumber));

            // A click in the cell right of the first line's end puts the caret at that end.
            System.Drawing.Rectangle r = t.m_arrLAHTER[0].m_arrPARAGRAAF[0].m_arrELEMENT.Last().m_rAsukoht;
            Control v = d.Controls.OfType<DokVaade>().First();
            Apu.Hiir(v, "OnMouseDown", r.Right + 20, r.Y + 2);
            Apu.Hiir(v, "OnMouseUp", r.Right + 20, r.Y + 2);
            Apu.Kirjuta(d, "w");
            Assert.Equal("xw", Lahter(t, 0, 0));
            cRaam.Dispose();
        }

        private static string Lahter(ELTABEL t, int nRida, int nVeerg)
        {
            TBLAHTER l = t.m_arrLAHTER[nRida * t.m_nVeerge + nVeerg];
            Assert.Equal(nRida, l.m_nRida);
            Assert.Equal(nVeerg, l.m_nVeerg);
            return string.Concat(l.m_arrPARAGRAAF[0].m_arrELEMENT.OfType<ELMÄRK>().Select(e => e.m_sMärk));
        }

        /// <summary>
        /// Puts the caret in a cell with a click on it.
        /// </summary>
        private static void Klikk(DokÜmbris d, ELTABEL t, int nRida, int nVeerg)
        {
            System.Drawing.Rectangle r = t.m_arrLAHTER[nRida * t.m_nVeerge + nVeerg].m_arrPARAGRAAF[0].m_arrELEMENT[0].m_rAsukoht;
            Control v = d.Controls.OfType<DokVaade>().First();
            Apu.Hiir(v, "OnMouseDown", r.X + 1, r.Y + 2);
            Apu.Hiir(v, "OnMouseUp", r.X + 1, r.Y + 2);
        }


        [Fact]
        public void RidadeJaVeergudeKäsud()
        {
            Raam cRaam = Apu.AlustaRaam();
            DokÜmbris d = Apu.Uus(cRaam);
            d.LisaTabel(2, 2);
            ELTABEL t = Tabel(d);
            Apu.Kirjuta(d, "a");
            Apu.Klahv(d, Keys.Tab);
            Apu.Kirjuta(d, "b");
            Apu.Klahv(d, Keys.Tab);
            Apu.Kirjuta(d, "c");

            // The caret is in the cell "c", row 1 column 0.
            Apu.Tööriist(cRaam, "Lisa rida");
            Assert.Equal(3, t.m_nRidu);
            Assert.Equal("c", Lahter(t, 2, 0));
            Assert.Equal("", Lahter(t, 1, 0));

            Klikk(d, t, 0, 1);
            Apu.Tööriist(cRaam, "Lisa veerg");
            Assert.Equal(3, t.m_nVeerge);
            Assert.Equal("a", Lahter(t, 0, 0));
            Assert.Equal("b", Lahter(t, 0, 2));

            Apu.Tööriist(cRaam, "Lisa uus rida");
            Assert.Equal(4, t.m_nRidu);
            Assert.Equal("c", Lahter(t, 2, 0));

            Klikk(d, t, 0, 0);
            Apu.Tööriist(cRaam, "Kustuta veerg");
            Assert.Equal(2, t.m_nVeerge);
            Assert.Equal("b", Lahter(t, 0, 1));

            Klikk(d, t, 2, 0);
            Apu.Tööriist(cRaam, "Kustuta rida");
            Assert.Equal(3, t.m_nRidu);
            Assert.Equal("", Lahter(t, 2, 0));
            Assert.True(d.OnTagasiVõtma());

            // A table with its last row deleted is gone.
            while (Tabel(d) != null)
            {
                d.m_nKursor = 1;
                d.m_nShiftKursor = 1;
                d.KustutaRida();
            }
            Assert.Equal("\n", Apu.Tekst(d));

            // Deleting a selection of a table and the text after it stops at the selection's end.
            Apu.Kirjuta(d, "a");
            d.LisaTabel(1, 1);
            d.m_nKursor = 3;
            d.m_nShiftKursor = 3;
            Apu.Kirjuta(d, "bc");
            d.m_nShiftKursor = 1;
            d.m_nKursor = 4;
            Apu.Klahv(d, Keys.Delete);
            Assert.Equal("ac\n", Apu.Tekst(d));
            cRaam.Dispose();
        }
    }
}
