/*
 * Checks how the document view answers the mouse. Each test types or inserts content and then
 * calls the mouse handlers directly on the DokVaade control. The points come from an element's
 * m_rAsukoht, so the clicks follow the current layout. The tests then check the caret pair
 * m_nKursor and m_nShiftKursor, element sizes and positions at scale 100, or whether m_cValemBoks
 * is visible.
 */
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using EvtaRix.dokument;
using EvtaRix.dokument.element;
using Xunit;

namespace EvtaRix.Tests
{
    public class HiirTest
    {
        /// <summary>
        /// Mouse events go to the first DokVaade among the document's child controls, not to
        /// DokÜmbris itself.
        /// </summary>
        private static Control Vaade(DokÜmbris d)
        {
            return d.Controls.OfType<DokVaade>().First();
        }

        /// <summary>
        /// All content in these tests sits in the first paragraph, so n indexes its element list.
        /// </summary>
        private static ELEMENT El(DokÜmbris d, int n)
        {
            return d.m_arrPARAGRAAF[0].m_arrELEMENT[n];
        }

        [Fact]
        public void KlikkJaLohistamineValivadTeksti()
        {
            Raam cRaam = Apu.AlustaRaam();
            DokÜmbris d = Apu.Uus(cRaam);
            Apu.Kirjuta(d, "abcdef");
            Control v = Vaade(d);

            Rectangle rD = El(d, 3).m_rAsukoht;
            // A click just inside the left edge of "d", element 3, puts both ends of the selection
            // at 3, so nothing is selected.
            Apu.Hiir(v, "OnMouseDown", rD.X + 1, rD.Y + 2);
            Apu.Hiir(v, "OnMouseUp", rD.X + 1, rD.Y + 2);
            Assert.Equal(3, d.m_nKursor);
            Assert.Equal(3, d.m_nShiftKursor);
            // A click right of the line's end puts the caret at its end.
            Rectangle rF = El(d, 5).m_rAsukoht;
            Apu.Hiir(v, "OnMouseDown", rF.Right + 50, rF.Y + 2);
            Apu.Hiir(v, "OnMouseUp", rF.Right + 50, rF.Y + 2);
            // Six signs make the end index 6, which is after "f" and before the paragraph end.
            Assert.Equal(6, d.m_nKursor);

            Rectangle rA = El(d, 0).m_rAsukoht;
            // Press on "a", then drag to "d" and release there. The caret follows the release
            // point and m_nShiftKursor keeps the press point, so the selection runs from 0 to 3.
            Apu.Hiir(v, "OnMouseDown", rA.X + 1, rA.Y + 2);
            Apu.Hiir(v, "OnMouseMove", rD.X + 1, rD.Y + 2);
            Apu.Hiir(v, "OnMouseUp", rD.X + 1, rD.Y + 2);
            Assert.Equal(3, d.m_nKursor);
            Assert.Equal(0, d.m_nShiftKursor);

            // Only the selection is formatted: elements 0 to 2 get m_bPaks, but "d" at the caret
            // does not, so the range excludes its upper end.
            d.VormingPaks();
            Assert.True(El(d, 0).m_KIRI.m_bPaks && El(d, 2).m_KIRI.m_bPaks);
            Assert.False(El(d, 3).m_KIRI.m_bPaks);
            cRaam.Dispose();
        }

        [Fact]
        public void ObjektValitakseNingLohistajaMuudabSuurustJaKohta()
        {
            Raam cRaam = Apu.AlustaRaam();
            DokÜmbris d = Apu.Uus(cRaam);
            Apu.Kirjuta(d, "ab");
            d.LisaPilt(new Bitmap(60, 40));
            Control v = Vaade(d);
            ELPILT cPilt = (ELPILT)El(d, 2);
            Size cSuurus = cPilt.TooSuurus(100);

            // A click on the picture puts the caret before it, which selects it.
            Rectangle r = cPilt.m_rAsukoht;
            Apu.Hiir(v, "OnMouseDown", r.X + 20, r.Y + 20);
            Apu.Hiir(v, "OnMouseUp", r.X + 20, r.Y + 20);
            // The two typed signs come before the picture, so it sits at index 2.
            Assert.Equal(2, d.m_nKursor);
            Assert.Equal(2, d.m_nShiftKursor);

            // The bottom right handle grows it by the drag.
            Apu.Hiir(v, "OnMouseDown", r.Right - 2, r.Bottom - 2);
            Apu.Hiir(v, "OnMouseMove", r.Right + 18, r.Bottom + 8);
            Apu.Hiir(v, "OnMouseUp", r.Right + 18, r.Bottom + 8);
            Assert.Equal(new Size(cSuurus.Width + 20, cSuurus.Height + 10), cPilt.TooSuurus(100));
            Assert.True(d.OnTagasiVõtma());

            // A picture in front of the text moves with a drag inside it; a drag of a handle
            // past the opposite edge is refused.
            cPilt.m_MÄHKIMINE = OBJEKT.MÄHKIMINE.Ette;
            // The layout and the view are rebuilt after the wrap mode changes, so that m_rAsukoht
            // reflects the new mode before it is read.
            d.ReastaElemendid();
            d.Värskenda(true, true);
            r = cPilt.m_rAsukoht;
            Point pt = new Point(cPilt.TooX(100), cPilt.TooY(100));
            // The press is at (30,30) inside the picture and the release at (70,50). The expected
            // offset of 40 by 20 is the release point minus the press point, so the intermediate
            // move to (60,45) does not decide the result.
            Apu.Hiir(v, "OnMouseDown", r.X + 30, r.Y + 30);
            Apu.Hiir(v, "OnMouseMove", r.X + 60, r.Y + 45);
            Apu.Hiir(v, "OnMouseUp", r.X + 70, r.Y + 50);
            Assert.Equal(new Point(pt.X + 40, pt.Y + 20), new Point(cPilt.TooX(100), cPilt.TooY(100)));

            r = cPilt.m_rAsukoht;
            // Pressing 2 pixels inside the top-left corner grabs that handle. Releasing 50 pixels
            // beyond the bottom-right corner leaves the size at the earlier plus 20 by 10.
            Apu.Hiir(v, "OnMouseDown", r.X + 2, r.Y + 2);
            Apu.Hiir(v, "OnMouseUp", r.Right + 50, r.Bottom + 50);
            Assert.Equal(new Size(cSuurus.Width + 20, cSuurus.Height + 10), cPilt.TooSuurus(100));
            cRaam.Dispose();
        }

        [Fact]
        public void TopeltklikkAvabValemiJaKlikkMujalSulgeb()
        {
            Raam cRaam = Apu.AlustaRaam();
            DokÜmbris d = Apu.Uus(cRaam);
            Apu.Kirjuta(d, "a");
            // LisaValem puts the formula after "a" and shows m_cValemBoks at once.
            d.LisaValem();
            Assert.True(d.m_cValemBoks.Visible);
            Apu.Kirjuta(d.m_cValemBoks, "2");
            Control v = Vaade(d);

            // The click outside focuses the document, which closes the editor into the formula.
            Rectangle rA = El(d, 0).m_rAsukoht;
            Apu.Hiir(v, "OnMouseDown", rA.X + 1, rA.Y + 2);
            Apu.Hiir(v, "OnMouseUp", rA.X + 1, rA.Y + 2);
            // OnGotFocus is called directly on DokÜmbris after the click and stands for the focus
            // change.
            Apu.Kutsu(d, "OnGotFocus", typeof(Control), System.EventArgs.Empty);
            Assert.False(d.m_cValemBoks.Visible);
            ELVALEM cValem = (ELVALEM)El(d, 1);
            // The typed "2" must now be a VELMÄRK in the list of the formula at index 1, after
            // "a".
            Assert.Contains(cValem.m_arrELEMENT, e => e is boks.valem.VELMÄRK && ((boks.valem.VELMÄRK)e).m_sMärk == '2');

            Rectangle r = cValem.m_rAsukoht;
            Apu.Hiir(v, "OnMouseDown", r.X + 20, r.Y + 20);
            Apu.Hiir(v, "OnMouseUp", r.X + 20, r.Y + 20);
            // Down, up and then a double click with a count of 2, the order in which a real double
            // click arrives. The caret ends at 1, before the formula.
            Apu.Hiir(v, "OnMouseDoubleClick", r.X + 20, r.Y + 20, 2);
            Assert.True(d.m_cValemBoks.Visible);
            Assert.Equal(1, d.m_nKursor);
            cRaam.Dispose();
        }
    }
}
