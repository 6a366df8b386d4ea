/*
 * One laid-out row: the PELEMENT items on it and its owning paragraph, which ReastaRead matches by
 * reference. It also records the largest height and m_nTõus of its items and their summed width.
 */
using System.Collections.Generic;

namespace EvtaRix.boks.pealdis
{
    public class PRIDA
    {
        public List<PELEMENT> m_arrELEMENT;
        public PPARAGRAAF m_PARAGRAAF;
        public int m_nKõrgus;
        public int m_nTõus;
        public int m_nLaius;

        public PRIDA()
        {
            m_arrELEMENT = new List<PELEMENT>();
            m_PARAGRAAF = null;
            m_nKõrgus = 0;
            m_nTõus = 0;
            m_nLaius = 0;
        }
    }
}
