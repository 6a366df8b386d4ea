using EvtaRix.dokument;
using Xunit;

namespace EvtaRix.Tests
{
    public class TagasiVõtmaTest
    {
        [Fact]
        public void TagasiJaUuestiMenüüst()
        {
            Raam cRaam = Apu.AlustaRaam();
            DokÜmbris d = Apu.Uus(cRaam);
            Assert.False(Apu.Menüü(cRaam, "REDIGEERI", 0).Enabled);

            Apu.Kirjuta(d, "x+1=5");
            Assert.Equal("x+1=5\n", Apu.Tekst(d));
            // The typing step ends when the keys have rested for a second.
            Apu.Oota(1300);

            Apu.Menüü(cRaam, "REDIGEERI", 0).PerformClick();
            Assert.Equal("\n", Apu.Tekst(d));
            Assert.False(Apu.Menüü(cRaam, "REDIGEERI", 0).Enabled);

            Apu.Menüü(cRaam, "REDIGEERI", 1).PerformClick();
            Assert.Equal("x+1=5\n", Apu.Tekst(d));
            Assert.Equal(5, d.m_nKursor);
            Assert.False(Apu.Menüü(cRaam, "REDIGEERI", 1).Enabled);
            cRaam.Dispose();
        }

        [Fact]
        public void LoendVõtabMituSammuJaUusMuudatusTühjendabUuestiTegemise()
        {
            Raam cRaam = Apu.AlustaRaam();
            DokÜmbris d = Apu.Uus(cRaam);
            // Each typing group ends when the keys rest for a second; the timer's call ends it here.
            Apu.Kirjuta(d, "ab");
            Apu.Kutsu(d, "LõpetaKirjutamine", null);
            Apu.Kirjuta(d, "c");
            Apu.Kutsu(d, "LõpetaKirjutamine", null);
            Apu.Kirjuta(d, "d");

            // The second entry of the Undo drop-down undoes the two newest steps.
            Apu.Kutsu(d, "CValijaTegevusTagasi_TäitaKlikkida", null, 1);
            Assert.Equal("ab\n", Apu.Tekst(d));

            // A new edit empties the redo history, so redo can't put the older state over it.
            Apu.Kirjuta(d, "z");
            Assert.False(d.OnUuestiTegema());
            d.UuestiTegema();
            Assert.Equal("abz\n", Apu.Tekst(d));
            cRaam.Dispose();
        }
    }
}
