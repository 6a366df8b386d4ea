/*
 * Rebuilds a paragraph's PRIDA rows inside a shared row list. ReastaRead drops every row whose
 * m_PARAGRAAF is this paragraph, has ReastaRida place all PELEMENT items on one new row, and
 * inserts the result where the old rows stood. ReastaRida sums the widths, takes the largest
 * height and m_nTõus, and writes each element's x position for the chosen alignment.
 */
using System.Collections.Generic;
using System.Drawing;

namespace EvtaRix.boks.pealdis
{
    public class PPARAGRAAF
    {
        public enum HoriJoondus { Vasak = 1, Keskel = 2, Parem = 3, };
        public List<PELEMENT> m_arrELEMENT;
        public HoriJoondus m_Joondus;

        public PPARAGRAAF()
        {
            m_arrELEMENT = new List<PELEMENT>();
            m_Joondus = HoriJoondus.Vasak;
        }

        public void ReastaRead(List<PRIDA> arrRIDA, int nLaius)
        {
            // Each pass removes the first matching row and restarts the scan. nKoht ends as the
            // index of the last removal, which for consecutive rows is where the block began. It
            // stays 0 when no row matches, so the new rows then go to the front.
            int nKoht = 0;
            while (true)
            {
                bool bLoobu = false;

                for (int no = 0; no < arrRIDA.Count; no++)
                {
                    if (arrRIDA[no].m_PARAGRAAF == this)
                    {
                        arrRIDA.RemoveAt(no);
                        nKoht = no;
                        bLoobu = true;

                        break;
                    }
                }

                if (bLoobu == false)
                {
                    break;
                }
            }

            List<PRIDA> arrUUSRIDA = new List<PRIDA>();

            // With no elements, e2 is -1, so the loops are skipped, but a single empty row of zero
            // height and width is still added.
            ReastaRida(0, m_arrELEMENT.Count - 1, arrUUSRIDA, nLaius);

            for (int no = 0; no < arrUUSRIDA.Count; no++)
            {
                arrRIDA.Insert(no + nKoht, arrUUSRIDA[no]);
            }
        }

        private void ReastaRida(int e1, int e2, List<PRIDA> arrUUSRIDA, int nLaius)
        {
            int rk = 0;
            int rl = 0;
            int nMaxTõus = 0;
            for (int no = e1; no <= e2; no++)
            {
                PELEMENT elm = m_arrELEMENT[no];
                if (rk < elm.m_cSuurus.Height)
                {
                    rk = elm.m_cSuurus.Height;
                }
                if (nMaxTõus < elm.m_nTõus)
                {
                    nMaxTõus = elm.m_nTõus;
                }
                rl += elm.m_cSuurus.Width;
            }

            int h = 0;
            switch (m_Joondus)
            {
                case HoriJoondus.Vasak: h = 0; break;
                // Example: nLaius 200 and a total width of 150 give an offset of 25 when centred
                // or 50 when right-aligned. A row at least as wide as nLaius keeps offset 0.
                case HoriJoondus.Keskel: if (nLaius > rl) h = (nLaius - rl) / 2; break;
                case HoriJoondus.Parem: if (nLaius > rl) h = nLaius - rl; break;
            }

            PRIDA rida = new PRIDA();
            rida.m_PARAGRAAF = this;
            rida.m_nKõrgus = rk;
            rida.m_nTõus = nMaxTõus;
            rida.m_nLaius = rl;

            int x = h;
            for (int no = e1; no <= e2; no++)
            {
                PELEMENT elm = m_arrELEMENT[no];

                elm.m_ptPositsioon = new Point(x, 0);

                rida.m_arrELEMENT.Add(elm);

                x += elm.m_cSuurus.Width;
            }

            arrUUSRIDA.Add(rida);
        }
    }
}
