/*
 * One laid-out row of a paragraph: its elements in order, the owning paragraph, and the tallest
 * height, largest ascent and summed width that ReastaRida fills in.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing.Imaging;

namespace EvtaRix.boks.tekst
{
  public class TRIDA
  {
    #region ANDMED
    public List<TELEMENT> m_arrELEMENT;
    public TPARAGRAAF m_PARAGRAAF;
    public Int32 m_nKõrgus;
    public Int32 m_nTõus;
    public Int32 m_nLaius;
    #endregion

    #region AVALIKUD
    public TRIDA()
    {
      m_arrELEMENT = new List<TELEMENT>();
      m_PARAGRAAF = null;
      m_nKõrgus = 0;
      m_nTõus = 0;
      m_nLaius = 0;
    }
    #endregion
  }
}
