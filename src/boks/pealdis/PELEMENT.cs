/*
 * Shared base data for one element: its measured size, position, ascent, and a format object
 * created fresh for each element.
 */
using System.Drawing;

namespace EvtaRix.boks.pealdis
{
    public class PELEMENT
    {
        public Size m_cSuurus;
        public Point m_ptPositsioon;
        public int m_nTõus;
        public PKIRI m_KIRI;

        public PELEMENT()
        {
            this.m_cSuurus = new Size();
            this.m_ptPositsioon = new Point();
            this.m_nTõus = 0;
            this.m_KIRI = new PKIRI();
        }
    }
}
