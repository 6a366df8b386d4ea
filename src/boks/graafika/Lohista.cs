/*
 * Holds a public bool and int, starting false and zero.
 */
namespace EvtaRix.boks.graafika
{
  public class Lohista
  {
    public bool m_bLohista;
    public int m_nLohiRuut;
    public Lohista()
    {
      m_bLohista = false;
      m_nLohiRuut = 0;
    }
  }
}
