using EvtaRix.dokument;
using Xunit;

namespace EvtaRix.Tests
{
    public class RaamTest
    {
        [Fact]
        public void FailUusAvabDokumendiAkna()
        {
            Raam cRaam = Apu.AlustaRaam();
            Assert.Null(cRaam.ActiveMdiChild);

            DokÜmbris d = Apu.Uus(cRaam);

            Ülesanne cAken = Assert.IsType<Ülesanne>(cRaam.ActiveMdiChild);
            Assert.Same(cAken, d.FindForm());
            Assert.Equal("\n", Apu.Tekst(d));
            cRaam.Dispose();
        }
    }
}
