/*
 * Base layout record for a formula element: two int metrics, a size, a position, two extra sizes
 * and a VKIRI. The constructor zeroes the values and creates a fresh VKIRI.
 */
using System.Drawing;

namespace EvtaRix.boks.valem
{
  public class VELEMENT
  {
    public Size m_cSuurus;
    public Point m_ptPositsioon;
    public int m_nTõus;
    public VKIRI m_KIRI;
    public int m_nBaasJoon;
    public Size m_cSuurus1;
    public Size m_cSuurus2;


    public VELEMENT()
    {
      m_cSuurus = new Size();
      m_ptPositsioon = new Point();
      m_nTõus = new int();
      m_KIRI = new VKIRI();
      m_nBaasJoon = 0;
      m_cSuurus1 = new Size();
      m_cSuurus2 = new Size();
    }

  }


}
