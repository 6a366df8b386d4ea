using System;

namespace EvtaRix.objekt
{
    public class ELEMENTLÕIK
    {
        /// <summary>
        /// Values start at 1, so a fresh instance holds 0, which matches no named alignment.
        /// </summary>
        public enum JOONDUS { Vasak = 1, Keskel = 2, Parem = 3, Rööp = 4 };
        public JOONDUS m_JOONDUS;

        /// <summary>
        /// Left false by the constructor, so a new paragraph continues the current line until set.
        /// </summary>
        public bool m_bMurraRida;       // Kas enne seda lõiku peab alustama uut rida
        public Boolean m_bMurraVõimalik;   // Kas võib joondada?
        public dokument.element.LOEND m_LOEND;  // Kuuluvus loendisse või null

        // KONSTRUKTOR

        public ELEMENTLÕIK()
        {
            m_bMurraVõimalik = false;
            m_LOEND = null;
        }

    }
    
}
