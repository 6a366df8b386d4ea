using System;
using System.Drawing;

namespace EvtaRix.dokument.element
{
    /// <summary>
    /// Tab element that the Tab key inserts. Its measured width is only provisional: PARAGRAAF
    /// sets the real width to the next tab stop while it lays the row out.
    /// </summary>
    public class ELTAB : ELEMENT
    {
        public void ArvutaSuurus(int nSuum)
        {
            Bitmap bmp = new Bitmap(1, 1);
            Graphics g = Graphics.FromImage(bmp);
            IntPtr hDC = g.GetHdc();

            // laius
            Font fNt = m_KIRI.TooKiri(nSuum, true);
            IntPtr hfFont = fNt.ToHfont();
            IntPtr hfPrevFont = WIN32.SelectObject(hDC, hfFont);
            Size cSuurus = new Size();
            WIN32.GetTextExtentPoint(hDC, '\t'.ToString(), 1, ref cSuurus);
            SätiLaius(cSuurus.Width);
            WIN32.SelectObject(hDC, hfPrevFont);
            WIN32.DeleteObject(hfFont);
            fNt.Dispose();

            // kõrgus
            fNt = m_KIRI.TooKiri(nSuum, false);
            hfFont = fNt.ToHfont();
            hfPrevFont = WIN32.SelectObject(hDC, hfFont);
            cSuurus = new Size();
            WIN32.GetTextExtentPoint(hDC, '\t'.ToString(), 1, ref cSuurus);
            SätiKõrgus(cSuurus.Height);
            WIN32.TEXTMETRIC tm;
            WIN32.GetTextMetrics(hDC, out tm);
            m_nTõus = tm.tmAscent;
            WIN32.SelectObject(hDC, hfPrevFont);
            WIN32.DeleteObject(hfFont);
            fNt.Dispose();

            g.ReleaseHdc();
            g.Dispose();
            bmp.Dispose();
        }

        /// <summary>
        /// The tab has no glyph: it draws the selection or highlight background over the text
        /// height at the bottom of the row and, when marks are shown, an arrow.
        /// </summary>
        public void Joonista(Point ptNihe, IntPtr hDC, int nKõrgus, int nTekstKõrgus, bool bValitud, bool bKuvaMärgid, IntPtr hAknaRegioon, int nSuum)
        {
            Point pt = new Point(TooX(nSuum) + ptNihe.X, TooY(nSuum) + ptNihe.Y);
            if (nKõrgus > nTekstKõrgus)
                pt.Y += nKõrgus - nTekstKõrgus;

            if (bValitud || m_nEsiletõst != 0x0FFFFFFF)
            {
                WIN32.RECT rTaust = new WIN32.RECT(pt.X, pt.Y, pt.X + TooLaius(nSuum), pt.Y + nTekstKõrgus);
                IntPtr hBrush = WIN32.CreateSolidBrush(bValitud ? ColorTranslator.ToWin32(SystemColors.Highlight) : m_nEsiletõst);
                WIN32.FillRect(hDC, ref rTaust, hBrush);
                WIN32.DeleteObject(hBrush);
            }

            if (bKuvaMärgid)
            {
                WIN32.SetTextColor(hDC, ColorTranslator.ToWin32(Color.FromArgb(0, 0, 0)));
                WIN32.SetBkMode(hDC, WIN32.BkMode.TRANSPARENT);
                Font font = m_KIRI.TooKiri(nSuum, true);
                IntPtr hFont = font.ToHfont();
                IntPtr hOldFont = WIN32.SelectObject(hDC, hFont);
                WIN32.TextOut(hDC, pt.X, pt.Y, '→'.ToString(), 1);
                WIN32.SelectObject(hDC, hOldFont);
                WIN32.DeleteObject(hFont);
                font.Dispose();
            }
        }
    }
}
