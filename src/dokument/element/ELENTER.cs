/*
 * Measures and draws the paragraph mark '¶' at an element's position. ArvutaSuurus selects fonts
 * from m_KIRI into a device context borrowed from a 1x1 bitmap, then stores the glyph's width,
 * height, ascent and a second height. Joonista reads those values, so ArvutaSuurus must run first.
 * Joonista may fill a selection or highlight rectangle, and when marks are shown it draws the
 * glyph aligned to the line's baseline.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace EvtaRix.dokument.element
{
    public class ELENTER : ELEMENT
    {
        /// <summary>
        /// Glyph height measured with the first font. Joonista subtracts it from the stored height
        /// to lower the glyph for subscript text.
        /// </summary>
        private int m_nIndeksKõrgus;

        public void ArvutaSuurus(int nSuum)
        {
            // The 1x1 bitmap only supplies a device context for measuring; nothing is drawn into
            // it.
            var pjoonistuslõuend = new Bitmap(1, 1);
            var grafika = Graphics.FromImage(pjoonistuslõuend);
            IntPtr hDC = grafika.GetHdc();

            //suurenduseta fondi mõõdud
            Font font;
            font = m_KIRI.TooKiri(nSuum, true);

            IntPtr hfont = font.ToHfont();
            // The previous font is restored before DeleteObject, because a GDI object must not be
            // deleted while it is still selected into a DC.
            IntPtr oldFont = WIN32.SelectObject(hDC, hfont);

            var size = new Size();
            WIN32.TEXTMETRIC TM;
            WIN32.GetTextExtentPoint(hDC, '¶'.ToString(), '¶'.ToString().Length, ref size);
            SätiLaius(size.Width);

            m_nIndeksKõrgus = size.Height; // algindeksi korrigeerimiseks vajalik info
            WIN32.SelectObject(hDC, oldFont);
            WIN32.DeleteObject(hfont);
            font.Dispose();

            //suurendusega fondi mõõdud
            font = m_KIRI.TooKiri(nSuum, false);
            hfont = font.ToHfont();
            oldFont = WIN32.SelectObject(hDC, hfont);
            size = new Size();
            WIN32.GetTextExtentPoint(hDC, '¶'.ToString(), '¶'.ToString().Length, ref size);
            // Height and ascent come from the font requested with false, while the width came from
            // the one requested with true.
            SätiKõrgus(size.Height);


            WIN32.GetTextMetrics(hDC, out TM);
            m_nTõus = TM.tmAscent;
            WIN32.SelectObject(hDC, oldFont);
            WIN32.DeleteObject(hfont);
            font.Dispose();

            // The HDC has to be released before the Graphics object is disposed.
            grafika.ReleaseHdc();
            grafika.Dispose();
            pjoonistuslõuend.Dispose();
        }

        public void Joonista(Point ptNihe, IntPtr hDC, int nKõrgus, int nTekstKõrgus, bool bValitud, int nReaTõus,
            int nSuum, bool bKuvaMärgid)
        {
            if (bValitud)
            {
                var pt = new Point(TooX(nSuum) + ptNihe.X, TooY(nSuum) + ptNihe.Y);
                // Bottom-aligns the fill within a taller row: a row height of 30 and a text height
                // of 20 move the rectangle down 10.
                if (nKõrgus > nTekstKõrgus)
                {
                    pt.Y += nKõrgus - nTekstKõrgus;
                }
                var rc = new WIN32.RECT(pt.X, pt.Y, pt.X + TooLaius(nSuum),
                    pt.Y + nTekstKõrgus);
                // The selected state takes precedence over any highlight color.
                IntPtr newBrush = WIN32.CreateSolidBrush(ColorTranslator.ToWin32(SystemColors.Highlight));
                WIN32.FillRect(hDC, ref rc, newBrush);
                WIN32.DeleteObject(newBrush);
            }
            else if (m_nEsiletõst != 268435455)
            {
                var pt = new Point(TooX(nSuum) + ptNihe.X, TooY(nSuum) + ptNihe.Y);
                if (nKõrgus > nTekstKõrgus)
                {
                    pt.Y += nKõrgus - nTekstKõrgus;
                }
                var rc = new WIN32.RECT(pt.X, pt.Y, pt.X + TooLaius(nSuum),
                    pt.Y + nTekstKõrgus);
                IntPtr newBrush = WIN32.CreateSolidBrush(m_nEsiletõst);
                WIN32.FillRect(hDC, ref rc, newBrush);
                WIN32.DeleteObject(newBrush);
            }

            if (bKuvaMärgid)
            {
                var pt = new Point(TooX(nSuum) + ptNihe.X, TooY(nSuum) + ptNihe.Y);
                // Aligns the glyph to the line's baseline: a line ascent of 16 and an own ascent
                // of 12 shift the glyph down 4.
                pt.Y += nReaTõus - m_nTõus;
                if (nKõrgus > nTekstKõrgus)
                {
                    pt.Y += nKõrgus - nTekstKõrgus;
                }
                if (m_KIRI.m_bAlaindeks)
                {
                    // TooKõrgus ignores zoom for this type, so the shift is the stored height
                    // minus m_nIndeksKõrgus.
                    pt.Y += TooKõrgus(nSuum) - m_nIndeksKõrgus;
                }

                WIN32.SetTextColor(hDC, ColorTranslator.ToWin32(Color.FromArgb(0, 0, 0)));
                WIN32.SetBkMode(hDC, WIN32.BkMode.TRANSPARENT);
                Font font = m_KIRI.TooKiri(nSuum, true);
                IntPtr hfont = font.ToHfont();
                IntPtr oldFont = WIN32.SelectObject(hDC, hfont);
                WIN32.TextOut(hDC, pt.X, pt.Y, '¶'.ToString(), '¶'.ToString().Length);
                WIN32.SelectObject(hDC, oldFont);
                WIN32.DeleteObject(hfont);
                font.Dispose();
            }
        }
    }
}
