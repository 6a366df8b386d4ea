/*
 * Builds a document of 40 typed lines, a 2 by 2 table and a formula, and lays out a printable copy
 * with PRINT.TeeKoopiaSäti in a 400 by 300 space. It reads PRINT's private row and page lists by
 * reflection and checks that every row lands on exactly one page, in order. It also checks that
 * the copy shares no element with the document. Finally it draws page 0 into a bitmap with
 * PrindiLeht and checks where the dark pixels fall.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using EvtaRix.dokument;
using EvtaRix.dokument.element;
using Xunit;

namespace EvtaRix.Tests
{
    public class PrintTest
    {
        [Fact]
        public void PikkDokumentJaotubLehtedeksIgaRidaÜksKord()
        {
            Raam cRaam = Apu.AlustaRaam();
            DokÜmbris d = Apu.Uus(cRaam);
            for (int i = 1; i <= 40; i++)
            {
                Apu.Kirjuta(d, "Rida " + i);
                Apu.Klahv(d, Keys.Enter);
            }
            d.LisaTabel(2, 2);
            // The three Down presses move the caret before LisaValem, and the formula is expected
            // on the last page below.
            Apu.Klahv(d, Keys.Down);
            Apu.Klahv(d, Keys.Down);
            Apu.Klahv(d, Keys.Down);
            d.LisaValem();
            Apu.Kirjuta(d.m_cValemBoks, "1+1");
            // OnGotFocus is protected, so Apu.Kutsu looks it up on Control rather than on
            // DokÜmbris.
            Apu.Kutsu(d, "OnGotFocus", typeof(Control), System.EventArgs.Empty);

            PRINT cPrint = new PRINT();
            Margins cVeerised = new Margins(20, 20, 30, 30);
            // The returned number is the index of the last page, so 4 pages give 3.
            int nViimane = cPrint.TeeKoopiaSäti(d.m_arrPARAGRAAF, 400, 300, cVeerised, 100);

            // Both lists are private to PRINT and are read by field name, so renaming a field
            // breaks these casts.
            List<List<RIDA>> arrLehed = (List<List<RIDA>>)typeof(PRINT).GetField("m_arrLEHT", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(cPrint);
            List<RIDA> arrRead = (List<RIDA>)typeof(PRINT).GetField("m_arrRIDA", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(cPrint);
            Assert.Equal(arrLehed.Count - 1, nViimane);
            // At least four pages must come out of the 40 lines, the table and the formula.
            Assert.True(nViimane >= 3);
            // Every row is on exactly one page, in order, and no page is taller than the space.
            Assert.Equal(arrRead, arrLehed.SelectMany(l => l));
            // A page holding a single row may be taller than 300, because that row has nowhere
            // else to go.
            Assert.All(arrLehed, l => Assert.True(l.Count == 1 || l.Sum(r => r.m_nKõrgus) <= 300));
            Assert.Contains(arrLehed[nViimane].SelectMany(r => r.m_arrELEMENT), e => e is ELVALEM);
            // The copy is printed, the document keeps its own elements.
            Assert.DoesNotContain(d.m_arrPARAGRAAF.SelectMany(p => p.m_arrELEMENT), e => arrRead.Any(r => r.m_arrELEMENT.Contains(e)));

            // A page is drawn inside the margins.
            Bitmap bm = new Bitmap(440, 360);
            // The bitmap is 440 by 360: the 400 by 300 space plus 20 left and right and 30 top and
            // bottom.
            using (Graphics g = Graphics.FromImage(bm))
            {
                g.Clear(Color.White);
                cPrint.PrindiLeht(g, 0, 400, 300);
            }
            bool bTekst = false, bVeeris = false;
            for (int x = 0; x < bm.Width; x++)
                for (int y = 0; y < bm.Height; y++)
                {
                    // A pixel with brightness under 0.5 counts as ink.
                    bool bTume = bm.GetPixel(x, y).GetBrightness() < 0.5f;
                    bTekst |= bTume;
                    // Only the left 20 columns and top 30 rows are checked as margin.
                    bVeeris |= bTume && (x < 20 || y < 30);
                }
            Assert.True(bTekst);
            Assert.False(bVeeris);
            cRaam.Dispose();
        }
    }
}
