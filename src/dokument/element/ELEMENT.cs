/*
 * Holds an element's stored position and size and returns them scaled by a zoom percentage nSuum,
 * where 100 leaves them unchanged. Scaling is the integer expression value*nSuum/100, so results
 * truncate toward zero. Marker-like element types, and objects wrapped in line (Reale), skip zoom
 * by forcing nSuum to 100 before the multiply. The setters store raw values, so callers must pass
 * unzoomed coordinates and sizes.
 */
using System.Drawing;

namespace EvtaRix.dokument.element
{
    public class ELEMENT
    {
        /// <summary>
        /// Unscaled size, read only through the zoom-aware getters below.
        /// </summary>
        private Size m_cSuurus;
        private Point m_ptPositsioon;
        public int m_nTõus;
        public KIRI m_KIRI; // elemendi font
        public Rectangle m_rAsukoht;
        /// <summary>
        /// Background fill color. The default value is a sentinel that ELENTER.Joonista checks to
        /// skip filling; any other value goes to CreateSolidBrush as a Win32 color.
        /// </summary>
        public int m_nEsiletõst;
        public PARAGRAAF m_PARAGRAAF = null; // viit selle elemendi paragrahvi exemplarile
        public TBLAHTER m_TabelLahter = null; // viit selle elemendi tabelilahtri exemplarile

        public ELEMENT()
        {
            m_cSuurus = new Size();
            m_ptPositsioon = new Point();
            m_nTõus = 0;
            m_KIRI = new KIRI();
            m_rAsukoht = new Rectangle();
            m_nEsiletõst = 268435455; // transparentne
            m_PARAGRAAF = null;
            m_TabelLahter = null;
        }

        /// <summary>
        /// Returns the stored X scaled by zoom: X=250 at nSuum=150 gives 375, and X=10 at nSuum=33
        /// gives 3 after truncation.
        /// </summary>
        public int TooX(int nSuum)
        {
            if (GetType() == typeof (ELMÄRK) || GetType() == typeof (ELENTER) || GetType() == typeof (ELTAB) ||
                GetType() == typeof (ELTABEL))
            {
                nSuum = 100;
            }
            if (GetType() == typeof (ELJOONIS) || GetType() == typeof (ELPEALDIS) || GetType() == typeof (ELTBOKS) ||
                GetType() == typeof (ELVALEM) || GetType() == typeof(ELPILT))
            {
                // The cast requires each of these five types to derive from OBJEKT. Only the
                // in-line wrap mode makes the position ignore zoom.
                if (((OBJEKT) this).m_MÄHKIMINE == OBJEKT.MÄHKIMINE.Reale)
                {
                    nSuum = 100;
                }
            }

            return m_ptPositsioon.X*nSuum/100;
        }

        public int TooY(int nSuum)
        {
            if (GetType() == typeof (ELMÄRK) || GetType() == typeof (ELENTER) || GetType() == typeof (ELTAB) ||
                GetType() == typeof (ELTABEL))
            {
                nSuum = 100;
            }
            if (GetType() == typeof (ELJOONIS) || GetType() == typeof (ELPEALDIS) || GetType() == typeof (ELTBOKS) ||
                GetType() == typeof (ELVALEM) || GetType() == typeof(ELPILT))
            {
                if (((OBJEKT) this).m_MÄHKIMINE == OBJEKT.MÄHKIMINE.Reale)
                {
                    nSuum = 100;
                }
            }

            return m_ptPositsioon.Y*nSuum/100;
        }

        public void SätiX(int X)
        {
            m_ptPositsioon.X = X;
        }

        public void SätiY(int Y)
        {
            m_ptPositsioon.Y = Y;
        }

        /// <summary>
        /// Unlike TooX and TooY, the size getters do not check the wrap mode, so an in-line
        /// object's size still scales with zoom while its position does not.
        /// </summary>
        public Size TooSuurus(int nSuum)
        {
            if (GetType() == typeof (ELMÄRK) || GetType() == typeof (ELENTER) || GetType() == typeof (ELTAB) ||
                GetType() == typeof (ELTABEL))
            {
                nSuum = 100;
            }

            return new Size(m_cSuurus.Width*nSuum/100, m_cSuurus.Height*nSuum/100);
        }

        public int TooLaius(int nSuum)
        {
            if (GetType() == typeof (ELMÄRK) || GetType() == typeof (ELENTER) || GetType() == typeof (ELTAB) ||
                GetType() == typeof (ELTABEL))
            {
                nSuum = 100;
            }

            return m_cSuurus.Width*nSuum/100;
        }

        public int TooKõrgus(int nSuum)
        {
            if (GetType() == typeof (ELMÄRK) || GetType() == typeof (ELENTER) || GetType() == typeof (ELTAB) ||
                GetType() == typeof (ELTABEL))
            {
                nSuum = 100;
            }

            return m_cSuurus.Height*nSuum/100;
        }

        public void SätiLaius(int nLaius)
        {
            m_cSuurus.Width = nLaius;
        }

        public void SätiKõrgus(int nKõrgus)
        {
            m_cSuurus.Height = nKõrgus;
        }
    }
}
