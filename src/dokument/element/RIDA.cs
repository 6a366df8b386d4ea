using System.Collections.Generic;

namespace EvtaRix.dokument.element
{
    /// <summary>
    /// One laid-out line of the document: the elements it holds, the paragraph it came from, its
    /// height, the heights of its text and of its objects, its ascent, and whether it is the
    /// paragraph's first line.
    /// </summary>
    public class RIDA
    {
        public List<ELEMENT> m_arrELEMENT;
        public PARAGRAAF m_PARAGRAAF;
        public int m_nKõrgus;
        public int m_nTekstiKõrgus;
        public int m_nObjektiKõrgus;
        public int m_nTõus;
        public bool m_bEsirida;

        public RIDA()
        {
            m_arrELEMENT = new List<ELEMENT>();
            m_PARAGRAAF = null;
            m_nKõrgus = 0;
            m_nTekstiKõrgus = 0;
            m_nObjektiKõrgus = 0;
            m_nTõus = 0;
            m_bEsirida = false;
        }
    }
}
