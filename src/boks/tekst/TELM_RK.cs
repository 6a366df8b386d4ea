/*
 * A single character element. It measures its glyph with GDI and draws it on the row baseline.
 * Sub- and superscript shrinking and selection colouring are handled here.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Imaging;

namespace EvtaRix.boks.tekst
{
  public class TELMÄRK : TELEMENT
  {
    #region ANDMED
    public Char  m_sMärk;     // 16-bitine sümbol
    /// <summary>
    /// Kept so layout can reset the width after the Rööp mode has widened a space.
    /// </summary>
    public int   m_nLaius;    // märgi algne laius
    /// <summary>
    /// Height of the glyph at index size, used to push subscripts down.
    /// </summary>
    public int   m_nIndeksKõrgus;
    #endregion

    #region AVALIKUD
    public TELMÄRK()
    {
      m_sMärk = ' ';
      m_nIndeksKõrgus = 0;
    }

    public void ArvutaSuurus(int nSuum)
    {
      Bitmap bmp = new System.Drawing.Bitmap(1, 1);
      Graphics g = Graphics.FromImage(bmp);
      IntPtr hDC = g.GetHdc();
      IntPtr hfFont, hfPrevFont;
      Font fNt;

      // laius
      fNt = m_KIRI.TooKiri(nSuum, true);
      hfFont = fNt.ToHfont();
      hfPrevFont = WIN32.SelectObject(hDC, hfFont);
      Size cParSuurus = new Size();
      WIN32.GetTextExtentPoint(hDC, m_sMärk.ToString(), m_sMärk.ToString().Length, ref cParSuurus);
      m_cSuurus.Width = cParSuurus.Width;
      // With sub- or superscript set, this font is at 60% size, so the width and this height are
      // those of the small glyph; otherwise they equal the full-size values.
      m_nIndeksKõrgus = (int)cParSuurus.Height;
      WIN32.SelectObject(hDC, hfPrevFont);
      WIN32.DeleteObject(hfFont);
      fNt.Dispose();

      // kõrgus
      fNt = m_KIRI.TooKiri(nSuum, false);
      hfFont = fNt.ToHfont();
      hfPrevFont = WIN32.SelectObject(hDC, hfFont);
      cParSuurus = new Size();
      WIN32.GetTextExtentPoint(hDC, m_sMärk.ToString(), m_sMärk.ToString().Length, ref cParSuurus);
      m_cSuurus.Height = cParSuurus.Height;
      WIN32.TEXTMETRIC tmTextMeetrika;
      WIN32.GetTextMetrics(hDC, out tmTextMeetrika);
      m_nTõus = tmTextMeetrika.tmAscent;
      WIN32.SelectObject(hDC, hfPrevFont);
      WIN32.DeleteObject(hfFont);
      fNt.Dispose();
      m_nLaius = m_cSuurus.Width;
      g.ReleaseHdc();
      g.Dispose();
      bmp.Dispose();
    }

    public void Joonista(Point ptNihe, IntPtr hDC, Int32 nReaTõus, Int32 nKõrgus, Boolean bValitud, Int32 nSuum)
    {
      Point ptPositsioon;
      IntPtr hBrush;
      IntPtr hfFont;
      IntPtr hfPrevFont;

      // TELMÄRK
      ptPositsioon = new Point(m_ptPositsioon.X + ptNihe.X, m_ptPositsioon.Y + ptNihe.Y);
      // Aligns baselines by moving the character down by the row ascent minus its own ascent, so
      // mixed font sizes share one baseline.
      ptPositsioon.Y += nReaTõus - m_nTõus;
      // A subscript drops by its full height minus its index height, e.g. 20 - 12 = 8 pixels. A
      // superscript is not shifted, so the small glyph sits near the top of the full-size cell.
      if (m_KIRI.m_bAlaindeks) ptPositsioon.Y += m_cSuurus.Height - m_nIndeksKõrgus;
      if (bValitud) // märk on valitud
      {
        // joonistame valikuvärvilise tausta
        Point ptElemendiPositsioon = new Point(m_ptPositsioon.X + ptNihe.X, m_ptPositsioon.Y + ptNihe.Y);
        // The highlight uses the unshifted element position and the row height, not the glyph
        // position, so it fills the whole row slot.
        WIN32.RECT rTaust = new WIN32.RECT(ptElemendiPositsioon.X, ptElemendiPositsioon.Y,
          ptElemendiPositsioon.X + m_cSuurus.Width, ptElemendiPositsioon.Y + nKõrgus);
        hBrush = WIN32.CreateSolidBrush(ColorTranslator.ToWin32(SystemColors.Highlight));
        WIN32.FillRect(hDC, ref rTaust, hBrush);
        WIN32.DeleteObject(hBrush);
        WIN32.SetTextColor(hDC, ColorTranslator.ToWin32(SystemColors.HighlightText));
      }
      else WIN32.SetTextColor(hDC, ColorTranslator.ToWin32(m_KIRI.m_clKirjavärv));
      // Transparent mode keeps TextOut from painting its own background over the highlight.
      WIN32.SetBkMode(hDC, WIN32.BkMode.TRANSPARENT);
      Font fNt = m_KIRI.TooKiri(nSuum, true);
      hfFont = fNt.ToHfont();
      hfPrevFont = WIN32.SelectObject(hDC, hfFont);
      WIN32.TextOut(hDC, ptPositsioon.X, ptPositsioon.Y, m_sMärk.ToString(), m_sMärk.ToString().Length);
      WIN32.SelectObject(hDC, hfPrevFont);
      WIN32.DeleteObject(hfFont);
      fNt.Dispose();
    }
    #endregion
  }
}
