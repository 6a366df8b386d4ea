/*
 * xUnit tests that drive document windows through their menus, keys and dialogs, and check the
 * document text, formatting and element lists that result. Each test starts its own frame, opens
 * one or more document windows in it, and disposes the frame at the end. They cover saving and
 * reopening every element kind, closing changed windows, clipboard moves between windows, and find
 * and replace across plain text and table cells.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using EvtaRix.dokument;
using EvtaRix.dokument.element;
using Xunit;

namespace EvtaRix.Tests
{
    public class FailTest
    {
        /// <summary>
        /// Points the document at strFail, fires the FAIL menu item at index 3, and returns what
        /// was written, so two saves can be compared character by character.
        /// </summary>
        private static string Salvesta(Raam cRaam, DokÜmbris d, string strFail)
        {
            d.m_strFailinimi = strFail;
            Apu.Menüü(cRaam, "FAIL", 3).PerformClick();
            return File.ReadAllText(strFail);
        }

        [Fact]
        public void KõikElemendidJäävadAllesSalvestamiselJaAvamisel()
        {
            Raam cRaam = Apu.AlustaRaam();
            DokÜmbris d = Apu.Uus(cRaam);
            Apu.Kirjuta(d, "ab");
            // Shift+Left selects only "b", so element 1 becomes bold and element 0 stays plain, as
            // checked after reopening.
            Apu.Klahv(d, Keys.Shift | Keys.Left);
            d.VormingPaks();
            Apu.Klahv(d, Keys.End);
            // The newline starts paragraph 1, and the bullet format goes on it, which is why
            // paragraph 1 must have a list after opening.
            Apu.Kirjuta(d, "\nloend");
            d.VormingTäpp();
            Apu.Kirjuta(d, "\n");
            d.LisaKujund(ELKUJUND.KTÜÜP.Ellips);
            d.LisaTekstiboks();
            Apu.Kirjuta(d.m_cTekstiboks, "kast");
            d.LisaJoonis();
            d.m_cJoonisBoks.LisaRing();
            d.LisaValem();
            Apu.Kirjuta(d.m_cValemBoks, "1+2");
            Apu.Kutsu(d, "OnGotFocus", typeof(Control), EventArgs.Empty);
            d.LisaTabel(2, 1);
            Apu.Kirjuta(d, "t");

            // A fresh name in the temp folder keeps runs from sharing a file.
            string strFail = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".mfu");
            string strSisu = Salvesta(cRaam, d, strFail);
            // After saving, the window caption is the bare file name.
            Assert.Equal(Path.GetFileName(strFail), d.FindForm().Text);

            DokÜmbris d2 = Apu.Uus(cRaam);
            d2.AvaFail(strFail);
            Assert.Equal(Path.GetFileName(strFail), d2.FindForm().Text);
            Assert.Equal(Apu.Tekst(d), Apu.Tekst(d2));
            // Each non-text element shows in the text as a bracketed type name, so every kind
            // inserted above must be among them.
            foreach (string strTüüp in new[] { "[ELKUJUND]", "[ELTBOKS]", "[ELJOONIS]", "[ELVALEM]", "[ELTABEL]" })
                Assert.Contains(strTüüp, Apu.Tekst(d2));
            Assert.NotNull(d2.m_arrPARAGRAAF[1].m_LOEND);
            Assert.True(((ELMÄRK)d2.m_arrPARAGRAAF[0].m_arrELEMENT[1]).m_KIRI.m_bPaks);
            Assert.False(((ELMÄRK)d2.m_arrPARAGRAAF[0].m_arrELEMENT[0]).m_KIRI.m_bPaks);
            // Saving what was opened writes the same file again.
            Assert.Equal(strSisu, Salvesta(cRaam, d2, strFail));
            File.Delete(strFail);

            // The table as the 99998th element: its cells' elements go on from 00000 after 99999
            // and are read back.
            ELTABEL t = d.m_arrPARAGRAAF.SelectMany(p => p.m_arrELEMENT).OfType<ELTABEL>().First();
            string strTabel = t.TooSisu();
            int nIndeks = 99999;
            t.Salvesta(ref strTabel, ref nIndeks, "99998");
            ELTABEL t2 = new ELTABEL(1, 1, 500, 100);
            t2.Ava(strTabel, t2.SätiSisust(strTabel), 100, "99998");
            // LisaTabel(2, 1) gave two cells: the first holds the typed 't', and the second holds
            // only its paragraph end.
            Assert.Equal(2, t2.m_arrLAHTER.Count);
            Assert.Equal('t', ((ELMÄRK)t2.m_arrLAHTER[0].m_arrPARAGRAAF[0].m_arrELEMENT[0]).m_sMärk);
            Assert.IsType<ELENTER>(t2.m_arrLAHTER[1].m_arrPARAGRAAF[0].m_arrELEMENT[0]);
            cRaam.Dispose();
        }

        [Fact]
        public void MuudetudAknaSulgemineKüsibJaLoobuJätabLahti()
        {
            Raam cRaam = Apu.AlustaRaam();
            DokÜmbris d = Apu.Uus(cRaam);
            Apu.Uus(cRaam);
            Assert.Equal(2, cRaam.MdiChildren.Length);

            // An unchanged window closes without a question.
            cRaam.MdiChildren[1].Close();
            Assert.Single(cRaam.MdiChildren);

            Apu.Kirjuta(d, "x");
            // The recorded messages are cleared so that only the question raised by closing is
            // compared.
            Apu.Teated.Clear();
            d.FindForm().Close();
            Assert.Equal(new[] { "Dokumenti on muudetud, kas salvetame?" }, Apu.Teated);
            // The changed window is still open after the question.
            Assert.Single(cRaam.MdiChildren);

            // Välju closes the program, after the same question for the changed window.
            d.Salvesta(Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".mfu"));
            File.Delete(d.m_strFailinimi);
            Apu.Menüü(cRaam, "FAIL", 11).PerformClick();
            // Clicking FAIL item 11 disposes the whole frame.
            Assert.True(cRaam.IsDisposed);
        }

        [Fact]
        public void LõikaKopeeriKleebiTeiseAknasse()
        {
            Raam cRaam = Apu.AlustaRaam();
            DokÜmbris d = Apu.Uus(cRaam);
            Apu.Kirjuta(d, "ab");
            Apu.Klahv(d, Keys.Shift | Keys.Left);
            // Only "b" is made italic, so the paste check can tell whether formatting travelled.
            d.VormingKaldkiri();
            Apu.Klahv(d, Keys.End);
            d.LisaKujund(ELKUJUND.KTÜÜP.Ruut);
            // With nothing selected, REDIGEERI item 4 is disabled.
            Assert.False(Apu.Menüü(cRaam, "REDIGEERI", 4).Enabled);

            // Item 8 makes a selection, which enables item 4.
            Apu.Menüü(cRaam, "REDIGEERI", 8).PerformClick();
            Assert.True(Apu.Menüü(cRaam, "REDIGEERI", 4).Enabled);
            Apu.Menüü(cRaam, "REDIGEERI", 4).PerformClick();

            DokÜmbris d2 = Apu.Uus(cRaam);
            Assert.True(Apu.Menüü(cRaam, "REDIGEERI", 5).Enabled);
            Apu.Menüü(cRaam, "REDIGEERI", 5).PerformClick();
            // The pasted content is both letters, the square shape and the paragraph end.
            Assert.Equal("ab[ELKUJUND]\n", Apu.Tekst(d2));
            // Pasted text takes the formatting of the place it goes to, as the code means.
            Assert.False(d2.m_arrPARAGRAAF[0].m_arrELEMENT[1].m_KIRI.m_bKaldkiri);
            Assert.Equal(ELKUJUND.KTÜÜP.Ruut, ((ELKUJUND)d2.m_arrPARAGRAAF[0].m_arrELEMENT[2]).m_TÜÜP);

            // Cut in the second window takes the text out.
            Apu.Menüü(cRaam, "REDIGEERI", 8).PerformClick();
            // Item 8 selects everything again and item 3 cuts it, leaving only the final paragraph
            // end.
            Apu.Menüü(cRaam, "REDIGEERI", 3).PerformClick();
            Assert.Equal("\n", Apu.Tekst(d2));

            // Text from another program ends its lines with \r\n, and each ends a paragraph.
            Clipboard.SetText("x\r\ny");
            Apu.Menüü(cRaam, "REDIGEERI", 5).PerformClick();
            Assert.Equal("x\ny\n", Apu.Tekst(d2));
            cRaam.Dispose();
        }

        [Fact]
        public void OtsiJaAsenda()
        {
            Raam cRaam = Apu.AlustaRaam();
            DokÜmbris d = Apu.Uus(cRaam);
            Apu.Kirjuta(d, "kass ja kass ");
            d.LisaTabel(1, 1);
            Apu.Kirjuta(d, "kass");
            d.m_nKursor = 0;
            // Both cursors at 0 leave no selection, so the search starts at the document start.
            d.m_nShiftKursor = 0;

            Apu.Menüü(cRaam, "REDIGEERI", 10).PerformClick();
            Form cOtsi = Application.OpenForms.OfType<dialoog.Otsi>().Single(f => f.Visible);
            Apu.Juhtija<TextBox>(cOtsi, "BoksOtsi").Text = "kass";
            Apu.Vajuta(cOtsi, "NuppOtsiJärgmist");
            // From position 0 the first match found is the second "kass", spanning 8 to 12, not
            // the one at 0.
            Assert.Equal(new[] { 8, 12 }, new[] { Math.Min(d.m_nKursor, d.m_nShiftKursor), Math.Max(d.m_nKursor, d.m_nShiftKursor) });
            // The next match is in the table cell, after the table's own position.
            Apu.Vajuta(cOtsi, "NuppOtsiJärgmist");
            Assert.Equal(new[] { 14, 18 }, new[] { Math.Min(d.m_nKursor, d.m_nShiftKursor), Math.Max(d.m_nKursor, d.m_nShiftKursor) });
            Apu.Vajuta(cOtsi, "NuppLoobu");

            Apu.Menüü(cRaam, "REDIGEERI", 11).PerformClick();
            Form cAsenda = Application.OpenForms.OfType<dialoog.Asenda>().Single(f => f.Visible);
            // Opening the replace dialog hides the find dialog.
            Assert.False(cOtsi.Visible);
            Apu.Juhtija<TextBox>(cAsenda, "BoksOtsi").Text = "kass";
            Apu.Juhtija<TextBox>(cAsenda, "BoksAsendaMilleks").Text = "koer";
            Apu.Vajuta(cAsenda, "NuppAsendaKõik");
            // Replace-all changes the words in the paragraph and the word in the table cell alike.
            Assert.StartsWith("koer ja koer [ELTABEL]", Apu.Tekst(d));
            ELTABEL t = (ELTABEL)d.m_arrPARAGRAAF[0].m_arrELEMENT.Single(e => e is ELTABEL);
            Assert.Equal("koer", string.Concat(t.m_arrLAHTER[0].m_arrPARAGRAAF[0].m_arrELEMENT.OfType<ELMÄRK>().Select(e => e.m_sMärk)));

            Apu.Teated.Clear();
            Apu.Vajuta(cAsenda, "NuppAsendaKõik");
            // A second replace-all finds no "kass" left and shows only this message.
            Assert.Equal(new[] { "Midagi ei leidnud!" }, Apu.Teated);
            Apu.Vajuta(cAsenda, "NuppLoobu");

            // A shape before the text takes one place in the search, as in the document.
            d.m_nKursor = 0;
            d.m_nShiftKursor = 0;
            d.LisaKujund(ELKUJUND.KTÜÜP.Ruut);
            Apu.Menüü(cRaam, "REDIGEERI", 10).PerformClick();
            Apu.Juhtija<TextBox>(cOtsi, "BoksOtsi").Text = "ja";
            Apu.Vajuta(cOtsi, "NuppOtsiJärgmist");
            // In "koer ja koer", "ja" spans 5 to 7, and the shape at position 0 shifts it to 6 to
            // 8.
            Assert.Equal(new[] { 6, 8 }, new[] { Math.Min(d.m_nKursor, d.m_nShiftKursor), Math.Max(d.m_nKursor, d.m_nShiftKursor) });
            cRaam.Dispose();
        }
    }
}
