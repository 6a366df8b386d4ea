/*
 * Tests three kinds of element through the running main window: a tab typed from the keyboard, a
 * picture made from a bitmap, and an ELPEALDIS inserted through its dialog. Each test starts Raam
 * and opens a new document with Apu.Uus. It then builds the content and checks the element list
 * and its layout at scale 100. Finally it saves and reopens the document with Apu.SalvestaJaAva
 * and checks that the reopened copy matches.
 */
using System.Drawing;
using System.Windows.Forms;
using EvtaRix.boks.pealdis;
using EvtaRix.dokument;
using EvtaRix.dokument.element;
using Xunit;

namespace EvtaRix.Tests
{
    public class ElementTest
    {
        [Fact]
        public void TabNihutabTekstiJaJääbAlles()
        {
            Raam cRaam = Apu.AlustaRaam();
            DokÜmbris d = Apu.Uus(cRaam);
            Apu.Kirjuta(d, "ab");
            Apu.Klahv(d, Keys.Tab);
            Apu.Kirjuta(d, "c");
            // The closing \n is the paragraph end that a new document already holds, so the three
            // typed signs and the tab make five elements.
            Assert.Equal("ab\tc\n", Apu.Tekst(d));

            // The tab runs to the next stop, 17 pixels apart, and "c" starts there.
            ELEMENT[] arr = d.m_arrPARAGRAAF[0].m_arrELEMENT.ToArray();
            // Index 2 is the tab: its X plus its width must equal the X of "c", so nothing lies
            // between the tab and the sign after it.
            Assert.Equal(arr[2].TooX(100) + arr[2].TooLaius(100), arr[3].TooX(100));
            Assert.Equal(0, arr[3].TooX(100) % 17);

            DokÜmbris d2 = Apu.SalvestaJaAva(cRaam, d);
            Assert.Equal("ab\tc\n", Apu.Tekst(d2));
            cRaam.Dispose();
        }

        [Fact]
        public void PiltJääbAllesSalvestamiselJaKleepimisel()
        {
            Raam cRaam = Apu.AlustaRaam();
            DokÜmbris d = Apu.Uus(cRaam);
            // The left half is red and the right half is blue, so one pixel from each half, (2,2)
            // and (20,2), shows whether the image data survived and not just its size.
            Bitmap bm = new Bitmap(30, 20);
            using (Graphics g = Graphics.FromImage(bm))
            {
                g.Clear(Color.Red);
                g.FillRectangle(Brushes.Blue, 15, 0, 15, 20);
            }
            d.LisaPilt(bm);

            DokÜmbris d2 = Apu.SalvestaJaAva(cRaam, d);
            ELPILT cPilt = Assert.IsType<ELPILT>(d2.m_arrPARAGRAAF[0].m_arrELEMENT[0]);
            // The reopened picture must keep the size the source picture has at scale 100.
            Assert.Equal(((ELPILT)d.m_arrPARAGRAAF[0].m_arrELEMENT[0]).TooSuurus(100), cPilt.TooSuurus(100));
            Assert.Equal(Color.Red.ToArgb(), cPilt.m_bmKujutis.GetPixel(2, 2).ToArgb());
            Assert.Equal(Color.Blue.ToArgb(), cPilt.m_bmKujutis.GetPixel(20, 2).ToArgb());

            // Copy the picture and paste it after itself.
            Apu.Klahv(d2, Keys.Shift | Keys.Right);
            Apu.Menüü(cRaam, "REDIGEERI", 4).PerformClick();
            // End puts the caret after the picture and before the paragraph end, so the pasted
            // copy lands at index 1.
            Apu.Klahv(d2, Keys.End);
            Apu.Menüü(cRaam, "REDIGEERI", 5).PerformClick();
            Assert.Equal("[ELPILT][ELPILT]\n", Apu.Tekst(d2));
            ELPILT cKoopia = (ELPILT)d2.m_arrPARAGRAAF[0].m_arrELEMENT[1];
            // The copy's right half must still be blue, so pasting carries the bitmap contents as
            // well as the element.
            Assert.Equal(Color.Blue.ToArgb(), cKoopia.m_bmKujutis.GetPixel(20, 2).ToArgb());
            cRaam.Dispose();
        }

        [Fact]
        public void PealdisLisatakseDialoogistJaJääbAlles()
        {
            Raam cRaam = Apu.AlustaRaam();
            DokÜmbris d = Apu.Uus(cRaam);
            Apu.Dialoogis<dialoog.LisaPealdis>(f =>
            {
                // The text goes key by key into the dialog's text box, and AcceptButton is the
                // button that Enter would press.
                Apu.Kirjuta(f.BoksTekst, "Pealdis 1");
                ((Button)f.AcceptButton).PerformClick();
            });
            // LISA item 6 opens the LisaPealdis dialog, which the handler registered above fills
            // and accepts.
            Apu.Menüü(cRaam, "LISA", 6).PerformClick();

            ELPEALDIS cPealdis = Assert.IsType<ELPEALDIS>(d.m_arrPARAGRAAF[0].m_arrELEMENT[0]);
            Assert.Equal("Pealdis 1", Tekst(cPealdis));
            Assert.True(cPealdis.TooLaius(100) > 40);

            DokÜmbris d2 = Apu.SalvestaJaAva(cRaam, d);
            ELPEALDIS cUus = Assert.IsType<ELPEALDIS>(d2.m_arrPARAGRAAF[0].m_arrELEMENT[0]);
            Assert.Equal("Pealdis 1", Tekst(cUus));
            Assert.Equal(cPealdis.TooSuurus(100), cUus.TooSuurus(100));
            cRaam.Dispose();
        }

        /// <summary>
        /// Joins only the PELMÄRK signs of every PPARAGRAAF and skips any other element, so the
        /// result compares directly with the typed string.
        /// </summary>
        private static string Tekst(ELPEALDIS cPealdis)
        {
            string s = "";
            foreach (PPARAGRAAF p in cPealdis.m_arrPPARAGRAAF)
                foreach (PELEMENT e in p.m_arrELEMENT)
                    if (e is PELMÄRK)
                        s += (e as PELMÄRK).m_sMärk;
            return s;
        }
    }
}
