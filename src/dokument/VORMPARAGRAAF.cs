/*
 * Pairs one kind of paragraph formatting with an untyped value.
 */
namespace EvtaRix.dokument
{
    public class VORMPARAGRAAF
    {
        public enum PTÜÜP
        {
            Joondus = 1,
            Lõik = 2,
            Loend = 3
        }

        public PTÜÜP m_TÜÜP;
        public object m_oVäärtus;
   }
}
