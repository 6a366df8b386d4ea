/*
 * A paragraph-level change: its kind, and its value as an object.
 */
using System.Windows.Forms;
using System.Drawing.Imaging;

namespace EvtaRix.boks.tekst
{
  public class TVORMPARAGRAAF
  {
    public enum PTÜÜP
    {
      Joondus = 1,
      Lõik
    }

    public PTÜÜP m_TÜÜP;
    public object m_oVäärtus;
  }
}
