/*
 * Tests formatting through dialogs, the formatting tool bar, combo boxes, colour pickers, zoom,
 * tool bar visibility and the symbol dialog. Each test starts from Valitud, which opens a new
 * document, types a text and selects it with Shift+Home. The tests then read the first paragraph's
 * elements back through El. Tool bar items are found by tool tip text, and Kasti imitates typing
 * into a box and pressing Enter. Dialog handlers are given to Apu.Dialoogis before the menu click
 * that opens the dialog, and messages shown are collected in Apu.Teated.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using EvtaRix.dokument;
using EvtaRix.dokument.element;
using Xunit;

namespace EvtaRix.Tests
{
    public class VormingTest
    {
        /// <summary>
        /// Only paragraph 0 is read, so n counts elements of the first line.
        /// </summary>
        private static ELEMENT El(DokÜmbris d, int n)
        {
            return d.m_arrPARAGRAAF[0].m_arrELEMENT[n];
        }

        private static ToolStripItem Nupp(Raam cRaam, string strVihje)
        {
            // First throws if no item has this tool tip, which fails the test.
            return Apu.Nupud(cRaam).First(i => i.ToolTipText == strVihje);
        }

        /// <summary>
        /// Types into a tool bar box and presses Enter, as a user does.
        /// </summary>
        private static void Kasti(Raam cRaam, string strVihje, string strTekst)
        {
            ToolStripComboBox cKast = (ToolStripComboBox)Nupp(cRaam, strVihje);
            cKast.Text = strTekst;
            // OnKeyDown is protected, so it is looked up on ToolStripControlHost; the box acts
            // only on Enter.
            Apu.Kutsu(cKast, "OnKeyDown", typeof(ToolStripControlHost), new KeyEventArgs(Keys.Enter));
        }

        private static DokÜmbris Valitud(Raam cRaam, string s)
        {
            DokÜmbris d = Apu.Uus(cRaam);
            Apu.Kirjuta(d, s);
            // Shift+Home from the end of a one-line text selects all of it.
            Apu.Klahv(d, Keys.Shift | Keys.Home);
            return d;
        }

        [Fact]
        public void FontLõikJaLoendDialoogid()
        {
            Raam cRaam = Apu.AlustaRaam();
            DokÜmbris d = Valitud(cRaam, "ab");
            // The height before formatting is kept to compare after the size grows to 20.
            int nKõrgus = El(d, 0).TooKõrgus(100);
            // Clearing the messages leaves only this dialog's refusal to compare at the end.
            Apu.Teated.Clear();
            Apu.Dialoogis<dialoog.ElementFont>(f =>
            {
                ComboBox cSuurus = Apu.Juhtija<ComboBox>(f, "LiitSuurus");
                // A non-number size is refused with a message and the dialog stays open, so the
                // second try runs in the same handler.
                cSuurus.Text = "suur";
                Apu.Vajuta(f, "NuppOK");
                // The size is picked from the list.
                cSuurus.Focus();
                // The size is chosen as the list item "20" rather than typed.
                cSuurus.SelectedItem = "20";
                Apu.Juhtija<CheckBox>(f, "RuutAllakriipsutama").Checked = true;
                Apu.Vajuta(f, "NuppOK");
            });
            Apu.Menüü(cRaam, "VORMINDA", 0).PerformClick();
            Assert.Equal(new[] { "Täisarv reguleerib!" }, Apu.Teated);
            // Both selected elements, a and b, get the size and the underline.
            Assert.All(new[] { El(d, 0), El(d, 1) }, e => Assert.True(e.m_KIRI.m_nSuurus == 20 && e.m_KIRI.m_bAllakriipsutatud));
            Assert.True(El(d, 0).TooKõrgus(100) > nKõrgus);
            // A typed size is taken by OK.
            Apu.Dialoogis<dialoog.ElementFont>(f =>
            {
                Apu.Juhtija<ComboBox>(f, "LiitSuurus").Text = "22";
                Apu.Vajuta(f, "NuppOK");
            });
            Apu.Menüü(cRaam, "VORMINDA", 0).PerformClick();
            Assert.Equal(22, El(d, 0).m_KIRI.m_nSuurus);

            Apu.Dialoogis<dialoog.ElementParagraaf>(f =>
            {
                // Index 2 of LiitJoondus gives the Parem alignment, as asserted below.
                Apu.Juhtija<ComboBox>(f, "LiitJoondus").SelectedIndex = 2;
                Apu.Vajuta(f, "NuppOK");
            });
            Apu.Menüü(cRaam, "VORMINDA", 1).PerformClick();
            Assert.Equal(PARAGRAAF.HoriJoondus.Parem, d.m_arrPARAGRAAF[0].m_Joondus);
            // Right alignment in a wider line moves the first element past x 100.
            Assert.True(El(d, 0).TooX(100) > 100);

            // Two paragraphs numbered from 3, not continuing: the second one continues the first.
            Apu.Klahv(d, Keys.End);
            // The new line makes a second paragraph, and Shift+Up extends the selection over both.
            Apu.Kirjuta(d, "\ncd");
            Apu.Klahv(d, Keys.Shift | Keys.Up);
            Apu.NummerdaKolmest(cRaam);
            Assert.Equal(new[] { 3, 4 }, d.m_arrPARAGRAAF.Take(2).Select(p => ((LDNUMBER)p.m_LOEND).m_nLoendiNumber));

            ((ToolStripMenuItem)Apu.Menüü(cRaam, "LISA", 9).DropDownItems[0]).PerformClick();
            // The first entry of LISA item 9's submenu changes the numbered list to LDTÄPP.
            Assert.IsType<LDTÄPP>(d.m_arrPARAGRAAF[0].m_LOEND);
            cRaam.Dispose();
        }

        [Fact]
        public void VormingRiba()
        {
            Raam cRaam = Apu.AlustaRaam();
            DokÜmbris d = Valitud(cRaam, "ab");
            // Each button is clicked once with "ab" still selected, so every style and the list
            // apply to the selection.
            foreach (string s in new[] { "Paks kiri", "Kaldkiri", "Allakriisutatud kiri", "Läbikriisutatud kiri", "Ülaindeks kiri", "Keskele joondus", "Number loend" })
                Nupp(cRaam, s).PerformClick();
            KIRI k = El(d, 0).m_KIRI;
            Assert.True(k.m_bPaks && k.m_bKaldkiri && k.m_bAllakriipsutatud && k.m_bLäbikriipsutatud && k.m_bÜlaindeks);
            Assert.Equal(PARAGRAAF.HoriJoondus.Keskel, d.m_arrPARAGRAAF[0].m_Joondus);
            Assert.IsType<LDNUMBER>(d.m_arrPARAGRAAF[0].m_LOEND);

            Kasti(cRaam, "Fondi nimi", "DejaVu Serif");
            Kasti(cRaam, "Fondi suurus", "18");
            // Element 1 is checked to show the whole selection changed, not only its first mark.
            Assert.Equal("DejaVu Serif", El(d, 1).m_KIRI.m_strKirjatüüp);
            Assert.Equal(18, El(d, 1).m_KIRI.m_nSuurus);
            Nupp(cRaam, "Fondi suuruse suurendamine").PerformClick();
            // The increase button steps up from the typed size 18.
            Assert.True(El(d, 1).m_KIRI.m_nSuurus > 18);

            // The colour pickers drop down under their buttons; a chosen colour is applied.
            Nupp(cRaam, "Kirjavärv").PerformClick();
            // The picker's handler is called directly with red after the button opens it.
            Apu.Kutsu(d, "CValijaKirjavärv_ValitudKlikkida", null, Color.Red);
            Assert.Equal(Color.Red.ToArgb(), El(d, 0).m_KIRI.m_clKirjavärv.ToArgb());
            Nupp(cRaam, "Esiletõst").PerformClick();
            // Highlight is kept as a Win32 colour number, not a Color.
            Apu.Kutsu(d, "CValijaEsiletõst_TaustKlikkida", null, ColorTranslator.ToWin32(Color.Yellow));
            Assert.Equal(ColorTranslator.ToWin32(Color.Yellow), El(d, 1).m_nEsiletõst);
            cRaam.Dispose();
        }

        [Fact]
        public void VärvValitakseHiiregaJaProgrammJätkab()
        {
            Raam cRaam = Apu.AlustaRaam();
            DokÜmbris d = Valitud(cRaam, "ab");
            Apu.Dialoogis<dialoog.ElementFont>(f =>
            {
                // Every point is turned into screen coordinates, from the field's or the dialog's
                // client area, before Apu.Klikid clicks it.
                Control cBoks = Apu.Juhtija<Control>(f, "BoksKirjavärv");
                // The field opens the picker under it; its third box in the first row is red;
                // then the next click goes to the dialog, and OK.
                Apu.Klikid(new[]
                {
                    cBoks.PointToScreen(new Point(cBoks.Width - 5, cBoks.Height / 2)),
                    cBoks.PointToScreen(new Point(72, cBoks.Height + 16)),
                    f.PointToScreen(new Point(f.ClientSize.Width / 2, 5)),
                }, () => Apu.Vajuta(f, "NuppOK"));
            });
            Apu.Menüü(cRaam, "VORMINDA", 0).PerformClick();
            Assert.Equal(Color.Red.ToArgb(), El(d, 0).m_KIRI.m_clKirjavärv.ToArgb());
            cRaam.Dispose();
        }

        [Fact]
        public void SuumRibadJaSümbolid()
        {
            Raam cRaam = Apu.AlustaRaam();
            DokÜmbris d = Valitud(cRaam, "ab");
            // The width at 100% zoom is the base for both zoom checks.
            int nLaius = El(d, 0).m_rAsukoht.Width;

            Apu.Dialoogis<dialoog.Suumi>(f =>
            {
                Apu.Juhtija<TextBox>(f, "BoksSuum").Text = "200";
                Apu.Vajuta(f, "NuppOK");
            });
            Apu.Menüü(cRaam, "VAADE", 0).PerformClick();
            // At 200% the width is allowed 2 pixels either way for rounding.
            Assert.InRange(El(d, 0).m_rAsukoht.Width, 2 * nLaius - 2, 2 * nLaius + 2);

            Apu.Teated.Clear();
            // 1000% is outside the allowed range, so the zoom is refused with a message.
            Kasti(cRaam, "Suumimine", "1000%");
            Assert.Equal(new[] { "Suum 10 - 400!" }, Apu.Teated);
            Kasti(cRaam, "Suumimine", "100%");
            // Going back to 100% must give exactly the base width.
            Assert.Equal(nLaius, El(d, 0).m_rAsukoht.Width);

            ToolStripMenuItem cRibad = Apu.Menüü(cRaam, "VAADE", 1);
            // Owner is the formatting bar that holds the Paks kiri button.
            ToolStrip cVorming = Nupp(cRaam, "Paks kiri").Owner;
            ((ToolStripMenuItem)cRibad.DropDownItems[0]).PerformClick();
            Assert.False(cVorming.Visible);
            // The menu is read again to check that its first entry is no longer checked.
            Assert.False(((ToolStripMenuItem)Apu.Menüü(cRaam, "VAADE", 1).DropDownItems[0]).Checked);
            ((ToolStripMenuItem)cRibad.DropDownItems[0]).PerformClick();
            // A second click on the same entry shows the bar again.
            Assert.True(cVorming.Visible);

            // The π button shows the formatting marks.
            Nupp(cRaam, "Kuva sümbolid").PerformClick();
            Assert.True(((ToolStripButton)Nupp(cRaam, "Kuva sümbolid")).Checked);

            // End puts the caret after "ab", so the symbol becomes element 2.
            Apu.Klahv(d, Keys.End);
            Apu.Dialoogis<dialoog.Sümbolid>(f =>
            {
                // OK with no symbol chosen gives "Vali sümbol!" and keeps the dialog open.
                Apu.Vajuta(f, "NuppOK");
                // With 32-pixel cells, the click at 101, 133 is in column 3, row 4. With 16 cells
                // a row starting at code 32, that gives code 32 + 64 + 3 = 99, as asserted below.
                f.BoksSümbolid.HiirAlla(new MouseEventArgs(MouseButtons.Left, 1, 32 * 3 + 5, 32 * 4 + 5, 0));
                Apu.Vajuta(f, "NuppOK");
            });
            Apu.Teated.Clear();
            Apu.Menüü(cRaam, "LISA", 0).PerformClick();
            Assert.Equal(new[] { "Vali sümbol!" }, Apu.Teated);
            ELMÄRK m = (ELMÄRK)El(d, 2);
            Assert.Equal((char)(32 + 4 * 16 + 3), m.m_sMärk);
            // The inserted mark takes the Symbol font.
            Assert.Equal("Symbol", m.m_KIRI.m_strKirjatüüp);
            cRaam.Dispose();
        }
    }
}
