/*
 * A tab element. It is measured from the tab character, and layout later replaces its width to
 * reach the next tab stop. It draws only a highlight when selected.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Imaging;

namespace EvtaRix.boks.tekst
{
  public class TELTAB : TELEMENT
  {
    #region SUHTLUS LIIDESE JAOTUSEGA
    #endregion

    #region AVALIKUD
    /// <summary>
    /// The width set here is only provisional: ReastaRead in TPARAGRAAF overwrites it with the
    /// distance to the next multiple of 17. Height and ascent come from the full-size font and
    /// still count toward the row height.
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
      WIN32.GetTextExtentPoint(hDC, '\t'.ToString(), '\t'.ToString().Length, ref cParSuurus);
      m_cSuurus.Width = cParSuurus.Width;
      WIN32.SelectObject(hDC, hfPrevFont);
      WIN32.DeleteObject(hfFont);
      fNt.Dispose();

      // kõrgus
      fNt = m_KIRI.TooKiri(nSuum, false);
      hfFont = fNt.ToHfont();
      hfPrevFont = WIN32.SelectObject(hDC, hfFont);
      cParSuurus = new Size();
      WIN32.GetTextExtentPoint(hDC, '\t'.ToString(), '\t'.ToString().Length, ref cParSuurus);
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
    /// Nothing is drawn for an unselected tab. The highlight covers its current width, which
    /// includes any space added by the Rööp mode.
    /// </summary>
    public void Joonista(Point ptNihe, IntPtr hDC, Int32 nKõrgus, Boolean bValitud)
    {
      if (bValitud) // TAB on valitud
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
