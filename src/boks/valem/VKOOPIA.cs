/*
 * Keeps one snapshot of a formula's element list together with two cursor positions and an action
 * text. LisaKoopia fills the snapshot by adding the Clone result of each element. SätiKoopiast
 * rebuilds a caller's list from fresh Clone results, so neither side holds the stored instances
 * and one snapshot can be restored more than once. Only elements whose exact runtime type is one
 * of the seven listed classes are carried over; any other element is left out in both directions.
 */
using System.Collections.Generic;

namespace EvtaRix.boks.valem
{
    public class VKOOPIA
    {
        /// <summary>
        /// Owned by the snapshot; created once in the constructor and only ever added to by
        /// LisaKoopia.
        /// </summary>
        private List<VELEMENT> m_arrELEMENT;
        private int m_nKursor;
        /// <summary>
        /// Second cursor position, stored and handed back alongside m_nKursor through the ref
        /// parameters.
        /// </summary>
        private int m_nShiftKursor;
        public string m_strTegevus;

        public VKOOPIA()
        {
            this.m_arrELEMENT = new List<VELEMENT>();
        }

        public void LisaKoopia(VKOOPIA koopia)
        {
            // Copying from another snapshot goes through the cloning overload, so the two
            // snapshots end up with separate element objects.
            this.LisaKoopia(koopia.m_strTegevus, koopia.m_arrELEMENT, koopia.m_nKursor, koopia.m_nShiftKursor);
        }

        public void SätiKoopiast(List<VELEMENT> arrELEMENT, ref int nKursor, ref int nShiftKursor)
        {
            // The caller's list is emptied first, so its previous contents are discarded even when
            // the snapshot holds no elements.
            arrELEMENT.Clear();
            nKursor = m_nKursor;
            nShiftKursor = m_nShiftKursor;
            for (int nIndeks = 0; nIndeks < m_arrELEMENT.Count; nIndeks++)
            {
                VELEMENT vLINE = m_arrELEMENT[nIndeks];

                // Exact type comparison: a subclass of one of these types matches no branch and is
                // skipped.
                if (vLINE.GetType() == typeof(VELMÄRK))
                {
                    VELMÄRK ele = (VELMÄRK)((VELMÄRK)vLINE).Clone();
                    arrELEMENT.Add(ele);
                }
                else if (vLINE.GetType() == typeof(VELENTER))
                {
                    VELENTER ele = (VELENTER)((VELENTER)vLINE).Clone();
                    arrELEMENT.Add(ele);
                }
                else if (vLINE.GetType() == typeof(VELASTE))
                {
                    VELASTE ele = (VELASTE)((VELASTE)vLINE).Clone();
                    arrELEMENT.Add(ele);
                }
                else if (vLINE.GetType() == typeof(VELJUUR))
                {
                    VELJUUR ele = (VELJUUR)((VELJUUR)vLINE).Clone();
                    arrELEMENT.Add(ele);
                }
                else if (vLINE.GetType() == typeof(VELMURD))
                {
                    VELMURD ele = (VELMURD)((VELMURD)vLINE).Clone();
                    arrELEMENT.Add(ele);
                }
                else if (vLINE.GetType() == typeof(VELRUUTJUUR))
                {
                    VELRUUTJUUR ele = (VELRUUTJUUR)((VELRUUTJUUR)vLINE).Clone();
                    arrELEMENT.Add(ele);
                }
                else if (vLINE.GetType() == typeof(VELSULG))
                {
                    VELSULG ele = (VELSULG)((VELSULG)vLINE).Clone();
                    arrELEMENT.Add(ele);
                }
            }
        }

        public void LisaKoopia(string strTegevus, List<VELEMENT> arrELEMENT, int nKursor, int nShiftKursor)
        {
            m_strTegevus = strTegevus;
            this.m_nKursor = nKursor;
            this.m_nShiftKursor = nShiftKursor;
            // Elements are appended without clearing m_arrELEMENT, so a second call adds to the
            // earlier list while the action text and both cursors are overwritten.
            for (int nIndeks = 0; nIndeks < arrELEMENT.Count; nIndeks++)
            {
                VELEMENT vLINE = arrELEMENT[nIndeks];

                if (vLINE.GetType() == typeof(VELMÄRK))
                {
                    VELMÄRK ele = (VELMÄRK)((VELMÄRK)vLINE).Clone();
                    m_arrELEMENT.Add(ele);
                }
                else if (vLINE.GetType() == typeof(VELENTER))
                {
                    VELENTER ele = (VELENTER)((VELENTER)vLINE).Clone();
                    m_arrELEMENT.Add(ele);
                }
                else if (vLINE.GetType() == typeof(VELASTE))
                {
                    VELASTE ele = (VELASTE)((VELASTE)vLINE).Clone();
                    m_arrELEMENT.Add(ele);
                }
                else if (vLINE.GetType() == typeof(VELJUUR))
                {
                    VELJUUR ele = (VELJUUR)((VELJUUR)vLINE).Clone();
                    m_arrELEMENT.Add(ele);
                }
                else if (vLINE.GetType() == typeof(VELMURD))
                {
                    VELMURD ele = (VELMURD)((VELMURD)vLINE).Clone();
                    m_arrELEMENT.Add(ele);
                }
                else if (vLINE.GetType() == typeof(VELRUUTJUUR))
                {
                    VELRUUTJUUR ele = (VELRUUTJUUR)((VELRUUTJUUR)vLINE).Clone();
                    m_arrELEMENT.Add(ele);
                }
                else if (vLINE.GetType() == typeof(VELSULG))
                {
                    VELSULG ele = (VELSULG)((VELSULG)vLINE).Clone();
                    m_arrELEMENT.Add(ele);
                }
            }
        }
    }
}
