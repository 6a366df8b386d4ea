/*
 * A single-character element that measures and draws its character through GDI. ArvutaSuurus
 * records the width and a height from the font TooKiri returns for true, then the height and
 * ascent from the font it returns for false. Joonista draws the character with the font for true.
 * It shifts the character so its ascent lines up with the row's, and moves it further down for
 * subscript formatting.
 */
using System;
using System.Drawing;

namespace EvtaRix.boks.pealdis
{
    public class PELMÄRK : PELEMENT
    {
        public char m_sMärk;
        /// <summary>
        /// The character's height in the font for true; Joonista uses its difference from
        /// m_cSuurus.Height to lower subscript text.
        /// </summary>
        public int m_nIndeksKõrgus;

        public PELMÄRK()
        {
            // Defaults to a space until the caller sets the character.
            this.m_sMärk = ' ';
            this.m_nIndeksKõrgus = 0;
        }

        public void ArvutaSuurus(int nSuum)
        {
            Bitmap bmGraafika = new Bitmap(1, 1);
            Graphics gGraafika = Graphics.FromImage(bmGraafika);
            IntPtr hDC = gGraafika.GetHdc();

            Font FH_S = this.m_KIRI.TooKiri(nSuum, true);
            IntPtr hFH_S = FH_S.ToHfont();
            IntPtr hVanaFH_S = WIN32.SelectObject(hDC, hFH_S);

            Size cSuurus = new Size();
            WIN32.GetTextExtentPoint
            (
                hDC,
                this.m_sMärk.ToString(),
                (this.m_sMärk.ToString()).Length,
                ref cSuurus
            );
            this.m_cSuurus.Width = cSuurus.Width;
            this.m_nIndeksKõrgus = cSuurus.Height;

            WIN32.SelectObject(hDC, hVanaFH_S);
            WIN32.DeleteObject(hFH_S);
            FH_S.Dispose();

            Font FM_S = this.m_KIRI.TooKiri(nSuum, false);
            IntPtr hFM_S = FM_S.ToHfont();
            IntPtr hVanaFM_S = WIN32.SelectObject(hDC, hFM_S);

            cSuurus = new Size();
            WIN32.GetTextExtentPoint
            (
                hDC,
                this.m_sMärk.ToString(),
                (this.m_sMärk.ToString()).Length,
                ref cSuurus
            );
            this.m_cSuurus.Height = cSuurus.Height;

            WIN32.TEXTMETRIC tm;
            WIN32.GetTextMetrics(hDC, out tm);
            this.m_nTõus = tm.tmAscent;

            WIN32.SelectObject(hDC, hVanaFM_S);
            WIN32.DeleteObject(hFM_S);
            FM_S.Dispose();

            gGraafika.ReleaseHdc();
            gGraafika.Dispose();
            bmGraafika.Dispose();
        }

        public void Joonista
        (
            Point ptNihe,
            IntPtr hDC,
            int nReaTõus,
            int nKõrgus,
            bool bValitud,
            int nSuum
        )
        {
            Point ptElemendiAlgus = new Point
            (
                this.m_ptPositsioon.X + ptNihe.X,
                this.m_ptPositsioon.Y + ptNihe.Y
            );
            // Aligns baselines by moving the character down by the row ascent minus its own; e.g.
            // a row ascent of 16 and its own ascent of 12 draw it 4 pixels lower.
            ptElemendiAlgus.Y = ptElemendiAlgus.Y + (nReaTõus - this.m_nTõus);
            if(this.m_KIRI.m_bAlaindeks == true)
            {
                // Subscript text drops further by the height gap between the two fonts; e.g.
                // heights of 20 and 14 lower it 6 more pixels.
                ptElemendiAlgus.Y = ptElemendiAlgus.Y + (this.m_cSuurus.Height - this.m_nIndeksKõrgus);
            }

            if (bValitud == true)
            {
                // The highlight uses the unshifted position and the full row height, so selected
                // characters of mixed sizes form one even band.
                Point ptElemendiValitudAlgus = new Point
                (
                    this.m_ptPositsioon.X + ptNihe.X,
                    this.m_ptPositsioon.Y + ptNihe.Y
                );

                WIN32.RECT rElement = new WIN32.RECT
                (
                    ptElemendiValitudAlgus.X,
                    ptElemendiValitudAlgus.Y,
                    ptElemendiValitudAlgus.X + this.m_cSuurus.Width,
                    ptElemendiValitudAlgus.Y + nKõrgus
                );

                IntPtr hTaust = WIN32.CreateSolidBrush(ColorTranslator.ToWin32(SystemColors.Highlight));
                WIN32.FillRect(hDC, ref rElement, hTaust);

                WIN32.DeleteObject(hTaust);

                // Selected text switches to the system highlight text colour; otherwise the
                // format's own colour is used.
                WIN32.SetTextColor(hDC, ColorTranslator.ToWin32(SystemColors.HighlightText));
            }
            else
            {
                WIN32.SetTextColor(hDC, ColorTranslator.ToWin32(this.m_KIRI.m_clKirjavärv));
            }

            // Transparent background mode keeps the highlight or window fill visible behind the
            // glyph.
            WIN32.SetBkMode(hDC, WIN32.BkMode.TRANSPARENT);

            Font FM_S = this.m_KIRI.TooKiri(nSuum, true);
            IntPtr hFM_S = FM_S.ToHfont();
            IntPtr hVanaFM_S = WIN32.SelectObject(hDC, hFM_S);

            WIN32.TextOut
            (
                hDC,
                ptElemendiAlgus.X,
                ptElemendiAlgus.Y,
                this.m_sMärk.ToString(),
                (this.m_sMärk.ToString()).Length
            );

            // The font is deselected before it is deleted, so the DC never holds a deleted font.
            WIN32.SelectObject(hDC, hVanaFM_S);
            WIN32.DeleteObject(hFM_S);
            FM_S.Dispose();
        }
    }
}
