/*
 * Tests the main Raam form. A new document opens as the active MDI child, an Ülesanne whose
 * DokÜmbris holds only a newline. The five visible tool bars in the top ToolStripPanel stay inside
 * it without overlapping, and still do after one is hidden from the Vaade menu. The Abi menu shows
 * a dialog whose Pealdis1 starts with the program name, and its help entry is checked through a
 * log file written into a temporary folder. Each test disposes its Raam at the end.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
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
            // No child window exists until Apu.Uus is called.
            Assert.Null(cRaam.ActiveMdiChild);

            DokÜmbris d = Apu.Uus(cRaam);

            Ülesanne cAken = Assert.IsType<Ülesanne>(cRaam.ActiveMdiChild);
            Assert.Same(cAken, d.FindForm());
            // An empty document reads back as a single newline.
            Assert.Equal("\n", Apu.Tekst(d));
            cRaam.Dispose();
        }

        [Fact]
        public void TööriistaribadEiKattu()
        {
            Raam cRaam = Apu.AlustaRaam();
            ToolStripPanel cPaneel = cRaam.Controls.OfType<ToolStripPanel>().First(p => p.Dock == DockStyle.Top);
            // The check is a lambda so the same rules run before and after a bar is hidden. Hidden
            // strips are filtered out, so they are neither bounded nor tested for overlap.
            Action kontrolli = () =>
            {
                ToolStrip[] arrRibad = cPaneel.Controls.OfType<ToolStrip>().Where(t => t.Visible).ToArray();
                foreach (ToolStrip t in arrRibad)
                {
                    Assert.True(cPaneel.ClientRectangle.Contains(t.Bounds), t.Bounds + " outside " + cPaneel.ClientRectangle);
                    Assert.DoesNotContain(arrRibad, u => u != t && u.Bounds.IntersectsWith(t.Bounds));
                }
            };
            Assert.Equal(5, cPaneel.Controls.OfType<ToolStrip>().Count(t => t.Visible));
            kontrolli();

            // Vaade → Tööriistaribad → Lisa hides that bar alone.
            ToolStripMenuItem cRibad = Apu.Menüü(cRaam, "VAADE", 1);
            // Index 2 of the tool bar submenu is the Lisa entry named in the comment above.
            cRibad.DropDownItems[2].PerformClick();
            // DoEvents lets the panel lay out the remaining bars before their bounds are read.
            Application.DoEvents();
            Assert.Equal(4, cPaneel.Controls.OfType<ToolStrip>().Count(t => t.Visible));
            kontrolli();
            cRaam.Dispose();
        }

        [Fact]
        public void AbiMenüü()
        {
            Raam cRaam = Apu.AlustaRaam();
            string strTekst = null;
            // The handler is given before the menu click that opens the dialog; it copies the
            // label text and closes with NuppOK.
            Apu.Dialoogis<dialoog.Midagi>(f =>
            {
                strTekst = Apu.Juhtija<Label>(f, "Pealdis1").Text;
                Apu.Vajuta(f, "NuppOK");
            });
            Apu.Menüü(cRaam, "ABI", 2).PerformClick();
            Assert.StartsWith("EvtaRix", strTekst);

            // Abi → Abi starts the browser with the help address; the stand-in records it.
            string strKaust = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            Directory.CreateDirectory(strKaust);
            // The stubs folder is four levels above the test binaries and is put first on PATH, so
            // an executable there is found before any other.
            string strStubs = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../stubs"));
            Environment.SetEnvironmentVariable("PATH", strStubs + Path.PathSeparator + Environment.GetEnvironmentVariable("PATH"));
            string strVanaTmp = Environment.GetEnvironmentVariable("TMPDIR");
            // TMPDIR is pointed at the new folder and restored before the assertion, so a failing
            // read doesn't leave it changed.
            Environment.SetEnvironmentVariable("TMPDIR", strKaust);
            Apu.Menüü(cRaam, "ABI", 0).PerformClick();
            string strLogi = Path.Combine(strKaust, "iexplore.log");
            // Polls up to 50 times at 100 ms, about five seconds, for the launched process to
            // write the log.
            for (int i = 0; i < 50 && !File.Exists(strLogi); i++)
                Apu.Oota(100);
            Environment.SetEnvironmentVariable("TMPDIR", strVanaTmp);
            Assert.Equal("http://abi.example/help/mfulesanne", File.ReadAllText(strLogi).Trim());
            Directory.Delete(strKaust, true);
            cRaam.Dispose();
        }
    }
}
