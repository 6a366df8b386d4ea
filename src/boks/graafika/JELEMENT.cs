/*
 * Base class for the graafika elements; holds only m_bKustuta, which starts false.
 */
namespace EvtaRix.boks.graafika
{
    public class JELEMENT
    {
        public bool m_bKustuta = false;
    }
}
