/*
 * A paragraph-end element that measures the pilcrow character for its size and draws nothing
 * except a selection highlight. ArvutaSuurus takes the width from the font TooKiri returns for
 * true, and the height and ascent from the font it returns for false. It does its measuring on a
 * throwaway device context, and it reads m_KIRI, so it has to run after the format is assigned, as
 * Säti does.
 */
using System;
using System.Drawing;

namespace EvtaRix.boks.pealdis
{
    public class PELENTER : PELEMENT
    {
        public void ArvutaSuurus(int nSuum)
        {
            // A 1x1 bitmap only supplies a device context for measuring; nothing is drawn on it.
            Bitmap bmGraafika = new Bitmap(1, 1);
            Graphics gGraafika = Graphics.FromImage(bmGraafika);
            IntPtr hDC = gGraafika.GetHdc();

            Font FH_S = this.m_KIRI.TooKiri(nSuum, true);
            IntPtr hFH_S = FH_S.ToHfont();
            IntPtr hVanaFH_S = WIN32.SelectObject(hDC, hFH_S);

            Size sSuurus = new Size();
            WIN32.GetTextExtentPoint(hDC, '¶'.ToString(), ('¶').ToString().Length, ref sSuurus);
            this.m_cSuurus.Width = sSuurus.Width;

            // Each font handle is deselected before it is deleted and the managed Font is
            // disposed, so each measurement releases the GDI objects it created.
            WIN32.SelectObject(hDC, hVanaFH_S);
            WIN32.DeleteObject(hFH_S);
            FH_S.Dispose();

            Font FM_S = this.m_KIRI.TooKiri(nSuum, false);
            IntPtr hFM_S = FM_S.ToHfont();
            IntPtr hVanaFM_S = WIN32.SelectObject(hDC, hFM_S);

            sSuurus = new Size();
            WIN32.GetTextExtentPoint(hDC, '¶'.ToString(), ('¶').ToString().Length, ref sSuurus);
            this.m_cSuurus.Height = sSuurus.Height;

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

        public void Joonista(Point ptNihe, IntPtr hDC, int nKõrgus, bool bValitud)
        {
            // Draws only when selected, filling the element width by the full row height with the
            // highlight colour; an unselected paragraph end leaves the background untouched.
            if (bValitud == true)
            {
                Point ptElemendiAlgus = new Point
                (
                    this.m_ptPositsioon.X + ptNihe.X,
                    this.m_ptPositsioon.Y + ptNihe.Y
                );

                WIN32.RECT rElement = new WIN32.RECT
                (
                    ptElemendiAlgus.X,
                    ptElemendiAlgus.Y,
                    ptElemendiAlgus.X + this.m_cSuurus.Width,
                    ptElemendiAlgus.Y + nKõrgus
                );

                IntPtr hTaust = WIN32.CreateSolidBrush(ColorTranslator.ToWin32(SystemColors.Highlight));
                WIN32.FillRect(hDC, ref rElement, hTaust);

                WIN32.DeleteObject(hTaust);
            }
        }
    }
}
