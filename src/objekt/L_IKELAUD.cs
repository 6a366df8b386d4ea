/*
 * Serializable holder pairing an integer type tag with a data string; it has no behavior.
 */
using System;

namespace EvtaRix.objekt
{
    [Serializable()]
    public class LÕIKELAUD
    {
        public int m_nTüüp;
        public string m_strAndmed;

        public LÕIKELAUD(int n, string str) {
            m_nTüüp = n;
            m_strAndmed = str;
        }
    }
}
