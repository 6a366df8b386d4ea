/*
 * Base data for character, tab and ¶ elements: measured size, position inside its row, ascent,
 * font, and the TPARAGRAAF that placed it.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Imaging;

namespace EvtaRix.boks.tekst
{
  public class TELEMENT
  {
    public Size  m_cSuurus;
    public Point m_ptPositsioon;
    public Int32 m_nTõus;
    public TKIRI m_KIRI;
    public TPARAGRAAF m_PARAGRAAF;

    public TELEMENT()
    {
      m_cSuurus = new Size();
      m_ptPositsioon = new Point();
      m_nTõus = 0;
      m_KIRI = new TKIRI();
      m_PARAGRAAF = null;
    }
  }
}
