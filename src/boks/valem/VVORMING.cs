/*
 * Pairs a formatting kind from the nested enum with an untyped value.
 */
namespace EvtaRix.boks.valem
{
    public class VVORMING
    {
        public VVORMING.VTÜÜP m_TÜÜP;
        public object m_oVäärtus;

        public enum VTÜÜP
        {
            /// <summary>
            /// Starting at 1 leaves a new instance's default 0 matching no member.
            /// </summary>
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
    }
}
