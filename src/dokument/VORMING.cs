/*
 * Pairs one kind of character formatting with a value stored untyped as object.
 */
namespace EvtaRix.dokument
{
    public class VORMING
    {
        /// <summary>
        /// Numbering starts at 1, so an unset m_TÜÜP is 0 and names no kind.
        /// </summary>
        public enum VTÜÜP
        {
            Kirjatüüp = 1,
            Suurus = 2,
            Paks = 3,
            Kaldkiri = 4,
            Allakriipsutama = 5,
            Läbikriipsutama = 6,
            Ülaindeks = 7,
            Alaindeks = 8,
            Kirjavärv = 9,
            Esiletõst = 10,
            Kiri = 11

        }
        public VTÜÜP m_TÜÜP;
        public object m_oVäärtus;
    }
}
