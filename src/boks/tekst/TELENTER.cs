/*
 * An element measured as the ¶ sign in its font; it draws nothing except a highlight when
 * selected.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Imaging;

namespace EvtaRix.boks.tekst
{
  public class TELENTER : TELEMENT
  {
    #region SUHTLUS LIIDESE JAOTUSEGA
    #endregion

    #region AVALIKUD
    /// <summary>
    /// Width comes from the font as shrunk for super- or subscript, height and ascent from the
    /// full-size font, as TELMÄRK does. A 1x1 bitmap supplies a device context, so GDI can measure
    /// without a window.
    /// </summary>
    public void ArvutaSuurus(int nSuum)
    {
      Bitmap bmp = new System.Drawing.Bitmap(1, 1);
      Graphics g = Graphics.FromImage(bmp);
      IntPtr hDC = g.GetHdc();
      Font fNt;
      IntPtr hfFont, hfPrevFont;

      // laius
      fNt = m_KIRI.TooKiri(nSuum, true);
      hfFont = fNt.ToHfont();
      hfPrevFont = WIN32.SelectObject(hDC, hfFont);
      Size cParSuurus = new Size();
      WIN32.TEXTMETRIC tmTextMeetrika;
      WIN32.GetTextExtentPoint(hDC, '¶'.ToString(), '¶'.ToString().Length, ref cParSuurus);
      m_cSuurus.Width = cParSuurus.Width;
      // The previous font is put back before the created one is deleted, because a GDI font must
      // not be deleted while still selected into a device context.
      WIN32.SelectObject(hDC, hfPrevFont);
      WIN32.DeleteObject(hfFont);
      fNt.Dispose();

      // kõrgus
      fNt = m_KIRI.TooKiri(nSuum, false);
      hfFont = fNt.ToHfont();
      hfPrevFont = WIN32.SelectObject(hDC, hfFont);
      cParSuurus = new Size();
      WIN32.GetTextExtentPoint(hDC, '¶'.ToString(), '¶'.ToString().Length, ref cParSuurus);
      m_cSuurus.Height = cParSuurus.Height;
      WIN32.GetTextMetrics(hDC, out tmTextMeetrika);
      m_nTõus = tmTextMeetrika.tmAscent;
      WIN32.SelectObject(hDC, hfPrevFont);
      WIN32.DeleteObject(hfFont);
      fNt.Dispose();
      g.ReleaseHdc();
      g.Dispose();
      bmp.Dispose();
    }

    /// <summary>
    /// The highlight spans the element width and the full row height nKõrgus from the row top, so
    /// it lines up with the highlight of selected characters.
    /// </summary>
    public void Joonista(Point ptNihe, IntPtr hDC, Int32 nKõrgus, Boolean bValitud)
    {
      if (bValitud) // ENTER on valitud
      {
        // joonistame valikuvärvilise tausta
        Point ptPositsioon = new Point(m_ptPositsioon.X + ptNihe.X, m_ptPositsioon.Y + ptNihe.Y);
        WIN32.RECT rTaust = new WIN32.RECT(ptPositsioon.X, ptPositsioon.Y,
          ptPositsioon.X + m_cSuurus.Width, ptPositsioon.Y + nKõrgus);
        IntPtr hBrush;
        hBrush = WIN32.CreateSolidBrush(ColorTranslator.ToWin32(SystemColors.Highlight));
        WIN32.FillRect(hDC, ref rTaust, hBrush);
        WIN32.DeleteObject(hBrush);
      }
    }
    #endregion
  }
}
