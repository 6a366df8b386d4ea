/*
 * Measures a pilcrow glyph on a temporary device context to size an element, then paints it as a
 * filled rectangle. ArvutaSuurus must run before Joonista, since Joonista reads m_cSuurus, and
 * m_ptPositsioon must be set by then too.
 */
using System;
using System.Drawing;

namespace EvtaRix.boks.valem
{
  public class VELENTER : VELEMENT, ICloneable
  {

    /// <summary>
    /// Width comes from the font built with the true flag; height and ascent come from the false
    /// one. If bTühiRida is false, width becomes 2.
    /// </summary>
    public void ArvutaSuurus(int nSuum, bool bTühiRida)
    {

      // A 1x1 bitmap supplies a device context used only for measuring.
      Bitmap bmp = new Bitmap(1, 1);
      Graphics g = Graphics.FromImage(bmp);
      IntPtr pThDC = g.GetHdc();

      Size size;
      WIN32.TEXTMETRIC tm;

      System.Drawing.Font tFont = m_KIRI.TooKiri(nSuum, true);
      IntPtr hFont = tFont.ToHfont();
      IntPtr hOldThFont = WIN32.SelectObject(pThDC, hFont);

      size = new Size();
      WIN32.GetTextExtentPoint(pThDC, '¶'.ToString(), '¶'.ToString().Length, ref size);
      m_cSuurus.Width = size.Width;

      // The old font is selected back before DeleteObject, so a font is not deleted while still
      // selected.
      WIN32.SelectObject(pThDC, hOldThFont);
      WIN32.DeleteObject(hFont);
      tFont.Dispose();


      tFont = m_KIRI.TooKiri(nSuum, false);
      hFont = tFont.ToHfont();
      hOldThFont = WIN32.SelectObject(pThDC, hFont);

      size = new Size();
      WIN32.GetTextExtentPoint(pThDC, '¶'.ToString(), '¶'.ToString().Length, ref size);
      m_cSuurus.Height = size.Height;

      WIN32.GetTextMetrics(pThDC, out tm);
      m_nTõus = tm.tmAscent;

      WIN32.SelectObject(pThDC, hOldThFont);
      WIN32.DeleteObject(hFont);
      tFont.Dispose();

      g.ReleaseHdc();
      g.Dispose();
      bmp.Dispose();

      if(!bTühiRida)
      {
        m_cSuurus.Width = 2;
      }
    }

    #region ICloneable Members

    public object Clone()
    {
      // MemberwiseClone would share the VKIRI, so it is cloned separately.
      object oRet = this.MemberwiseClone();
      (oRet as VELENTER).m_KIRI = (VKIRI)m_KIRI.Clone();

      return oRet;
    }

    #endregion


    public void Joonista(IntPtr hDC, bool bValitud)
    {
      Point pt = m_ptPositsioon;
      if (bValitud)
      {
        WIN32.RECT rc = new WIN32.RECT(pt.X, pt.Y, pt.X + m_cSuurus.Width, pt.Y + m_cSuurus.Height);
        IntPtr pBrush = WIN32.CreateSolidBrush(ColorTranslator.ToWin32(SystemColors.Highlight));

        WIN32.FillRect(hDC, ref rc, pBrush);
        WIN32.DeleteObject(pBrush);
      }
      else
        if (m_cSuurus.Width != 2)
      {
        WIN32.RECT rc = new WIN32.RECT(pt.X, pt.Y, pt.X + m_cSuurus.Width, pt.Y + m_cSuurus.Height);
        IntPtr pBrush = WIN32.CreateSolidBrush(ColorTranslator.ToWin32(Color.FromArgb(124, 124, 124)));

        WIN32.FillRect(hDC, ref rc, pBrush);
        WIN32.DeleteObject(pBrush);
      }
    }
  }
  
}
