/*
 * A formatting change: m_TÜÜP names one font attribute or the whole font, and m_oVäärtus holds the
 * new value as an object.
 */
using System.Windows.Forms;
using System.Drawing.Imaging;

namespace EvtaRix.boks.tekst
{
  public class TVORMING
  {
    public enum VTÜÜP
    {
      Kirjatüüp = 1,
      Suurus,
      Paks,
      Kaldkiri,
      Allakriipsutama,
      Läbikriipsutama,
      Ülaindeks,
      Alaindeks,
      Kirjavärv,
      Kiri
    }

    public VTÜÜP m_TÜÜP;
    public object m_oVäärtus;
  }
}
