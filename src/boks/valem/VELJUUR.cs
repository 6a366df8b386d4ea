/*
 * Keeps two ordered lists of formula elements and lays them out as one block. The second list sits
 * at the block's top-left corner, and the first list sits below and to the right of it under a
 * drawn tick-and-overbar stroke. Every operation walks the first list, then the second, passing
 * one running counter by ref into nested containers, so every element has a single flat position
 * that cursor, selection, insert, delete, copy and formatting all share. ArvutaTekstigaSuurus must
 * run before Reasta, and Reasta before Joonista, because each reads the sizes or positions the one
 * before it stored. TooSisu/SätiSisust and PaneRehkendusse/LisaRehkendus are paired writers and
 * readers of two text forms, and each reader rebuilds the lists from scratch.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

namespace EvtaRix.boks.valem
{
    /// <summary>
    /// Each list is kept with a trailing entry: the constructor and LisaRehkendus append a VELENTER
    /// to each list, and KustutaElement never removes a list's last element. Children are
    /// dispatched by exact runtime type (GetType() == typeof), so an element of any other type,
    /// including one derived from a handled type, is skipped by cloning, sizing, layout and both
    /// serializers. It still takes one counter position in every traversal.
    /// </summary>
    public class VELJUUR : VELEMENT, ICloneable
    {
        /// <summary>
        /// Placed below and to the right of m_arrELEMENT2, under the overbar. Because every
        /// traversal visits it first, its elements and their nested children take the lowest
        /// counter positions in the block.
        /// </summary>
        public List<VELEMENT> m_arrELEMENT1;
        /// <summary>
        /// Placed at the block's own m_ptPositsioon with no offset. In every traversal its
        /// positions follow all of m_arrELEMENT1 and everything nested inside it.
        /// </summary>
        public List<VELEMENT> m_arrELEMENT2;

        /// <summary>
        /// Starts each list with one VELENTER sized with the flag true, the same value
        /// ArvutaTekstigaSuurus passes when a list holds a single element. The placeholders
        /// therefore have sizes before the first layout pass, but the block's own m_cSuurus,
        /// m_cSuurus1 and m_cSuurus2 are not computed here.
        /// </summary>
        public VELJUUR(int nSuum)
        {
            m_arrELEMENT1 = new List<VELEMENT>();
            VELENTER velEnter11 = new VELENTER();
            velEnter11.ArvutaSuurus(nSuum, true);
            m_arrELEMENT1.Add(velEnter11);

            m_arrELEMENT2 = new List<VELEMENT>();
            VELENTER velEnter12 = new VELENTER();
            velEnter12.ArvutaSuurus(nSuum, true);
            m_arrELEMENT2.Add(velEnter12);
        }

        #region ICloneable Members

        /// <summary>
        /// Deep-copies both lists by calling Clone on each child of a handled type, so structural
        /// edits to the copy's lists never reach the original. Fields other than the two lists come
        /// from MemberwiseClone, which copies reference fields as references. Children of any other
        /// type are left out, so the copy can hold fewer elements than the source and its counter
        /// positions would then differ.
        /// </summary>
        public object Clone()
        {
            VELJUUR o = this.MemberwiseClone() as VELJUUR;

            // A fresh list is needed here because after MemberwiseClone o.m_arrELEMENT1 still
            // refers to this instance's list; adding to it would change the original.
            o.m_arrELEMENT1 = new List<VELEMENT>();
            for (int i = 0; i < this.m_arrELEMENT1.Count; i++)
            {
                VELEMENT velement = this.m_arrELEMENT1[i];
                // Exact type comparison selects which Clone to call; each child's own Clone is
                // responsible for copying whatever it nests.
                if (velement.GetType() == typeof(VELMÄRK))
                {
                    VELMÄRK velmärk = (velement as VELMÄRK).Clone() as VELMÄRK;
                    o.m_arrELEMENT1.Add(velmärk);
                }
                else if (velement.GetType() == typeof(VELENTER))
                {
                    VELENTER velenter = (velement as VELENTER).Clone() as VELENTER;
                    o.m_arrELEMENT1.Add(velenter);
                }
                else if (velement.GetType() == typeof(VELASTE))
                {
                    VELASTE velaste = (velement as VELASTE).Clone() as VELASTE;
                    o.m_arrELEMENT1.Add(velaste);
                }
                else if (velement.GetType() == typeof(VELJUUR))
                {
                    // A nested block of this class is copied by this same method, so nesting of
                    // any depth is copied level by level.
                    VELJUUR veljuur = (velement as VELJUUR).Clone() as VELJUUR;
                    o.m_arrELEMENT1.Add(veljuur);
                }
                else if (velement.GetType() == typeof(VELMURD))
                {
                    VELMURD velmurd = (velement as VELMURD).Clone() as VELMURD;
                    o.m_arrELEMENT1.Add(velmurd);
                }
                else if (velement.GetType() == typeof(VELRUUTJUUR))
                {
                    VELRUUTJUUR velruutjuur = (velement as VELRUUTJUUR).Clone() as VELRUUTJUUR;
                    o.m_arrELEMENT1.Add(velruutjuur);
                }
                else if (velement.GetType() == typeof(VELSULG))
                {
                    VELSULG velsulg = (velement as VELSULG).Clone() as VELSULG;
                    o.m_arrELEMENT1.Add(velsulg);
                }
            }

            // The second list is copied the same way. Element order is preserved, so for handled
            // types each copied element keeps the counter position it had in the source.
            o.m_arrELEMENT2 = new List<VELEMENT>();
            for (int i = 0; i < this.m_arrELEMENT2.Count; i++)
            {
                VELEMENT velement = this.m_arrELEMENT2[i];
                if (velement.GetType() == typeof(VELMÄRK))
                {
                    VELMÄRK velmärk = (velement as VELMÄRK).Clone() as VELMÄRK;
                    o.m_arrELEMENT2.Add(velmärk);
                }
                else if (velement.GetType() == typeof(VELENTER))
                {
                    VELENTER velenter = (velement as VELENTER).Clone() as VELENTER;
                    o.m_arrELEMENT2.Add(velenter);
                }
                else if (velement.GetType() == typeof(VELASTE))
                {
                    VELASTE velaste = (velement as VELASTE).Clone() as VELASTE;
                    o.m_arrELEMENT2.Add(velaste);
                }
                else if (velement.GetType() == typeof(VELJUUR))
                {
                    VELJUUR veljuur = (velement as VELJUUR).Clone() as VELJUUR;
                    o.m_arrELEMENT2.Add(veljuur);
                }
                else if (velement.GetType() == typeof(VELMURD))
                {
                    VELMURD velmurd = (velement as VELMURD).Clone() as VELMURD;
                    o.m_arrELEMENT2.Add(velmurd);
                }
                else if (velement.GetType() == typeof(VELRUUTJUUR))
                {
                    VELRUUTJUUR velruutjuur = (velement as VELRUUTJUUR).Clone() as VELRUUTJUUR;
                    o.m_arrELEMENT2.Add(velruutjuur);
                }
                else if (velement.GetType() == typeof(VELSULG))
                {
                    VELSULG velsulg = (velement as VELSULG).Clone() as VELSULG;
                    o.m_arrELEMENT2.Add(velsulg);
                }
            }

            return o;
        }
        #endregion

        /// <summary>
        /// Computes this block's size in two rounds per list. The first round sizes every child,
        /// giving fractions a baseline argument of 0, and sums widths. The second round finds the
        /// largest fraction baseline in the list, sizes the fractions again against it so they
        /// share one line, and sums again; only the second round's totals are kept.
        /// bArvutaTekstiSuurus decides whether marks measure their text again and is forwarded to
        /// nested containers.
        /// </summary>
        public void ArvutaTekstigaSuurus(int nSuum, bool bArvutaTekstiSuurus)
        {
            // Children sit side by side on one row, so width is the sum of child widths and height
            // is the tallest child. Example: children of 8×16, 12×20 and 8×16 give 28×20.
            Size cSuurus1 = new Size(0, 0);
            for (int i = 0; i < m_arrELEMENT1.Count; i++)
            {
                VELEMENT velement = m_arrELEMENT1[i];
                if (velement.GetType() == typeof(VELMÄRK))
                {
                    VELMÄRK velMärk = velement as VELMÄRK;
                    if (bArvutaTekstiSuurus)
                    {
                        // Without the flag a mark keeps the m_cSuurus it already had, so marks
                        // whose text or formatting changed need a call with the flag true before
                        // their sizes are current.
                        velMärk.ArvutaSuurus(nSuum);
                    }

                    cSuurus1.Width += velMärk.m_cSuurus.Width;
                    if (cSuurus1.Height < velMärk.m_cSuurus.Height)
                    {
                        cSuurus1.Height = velMärk.m_cSuurus.Height;
                    }
                }
                else if (velement.GetType() == typeof(VELENTER))
                {
                    VELENTER velEnter = velement as VELENTER;
                    // The second argument is true only when this VELENTER is the list's sole
                    // element; the constructor passes true for the same case.
                    velEnter.ArvutaSuurus(nSuum, m_arrELEMENT1.Count == 1);

                    cSuurus1.Width += velEnter.m_cSuurus.Width;
                    if (cSuurus1.Height < velEnter.m_cSuurus.Height)
                    {
                        cSuurus1.Height = velEnter.m_cSuurus.Height;
                    }
                }
                else if (velement.GetType() == typeof(VELASTE))
                {
                    VELASTE velAste = velement as VELASTE;
                    // Nested containers receive the same nSuum and flag, so one call re-measures
                    // the whole subtree below this block.
                    velAste.ArvutaTekstigaSuurus(nSuum, bArvutaTekstiSuurus);

                    cSuurus1.Width += velAste.m_cSuurus.Width;
                    if (cSuurus1.Height < velAste.m_cSuurus.Height)
                    {
                        cSuurus1.Height = velAste.m_cSuurus.Height;
                    }
                }
                else if (velement.GetType() == typeof(VELJUUR))
                {
                    VELJUUR velJuur = velement as VELJUUR;
                    // A nested block of this class runs this same two-round sizing on its own two
                    // lists and ends with its m_nBaasJoon equal to its full height.
                    velJuur.ArvutaTekstigaSuurus(nSuum, bArvutaTekstiSuurus);

                    cSuurus1.Width += velJuur.m_cSuurus.Width;
                    if (cSuurus1.Height < velJuur.m_cSuurus.Height)
                    {
                        cSuurus1.Height = velJuur.m_cSuurus.Height;
                    }
                }
                else if (velement.GetType() == typeof(VELMURD))
                {
                    VELMURD velMurd = velement as VELMURD;
                    // The fraction is first sized with a baseline argument of 0; the m_nBaasJoon
                    // values read by the baseline scan below are the ones held after this call.
                    velMurd.ArvutaTekstigaSuurus(nSuum, 0, bArvutaTekstiSuurus);

                    cSuurus1.Width += velMurd.m_cSuurus.Width;
                    if (cSuurus1.Height < velMurd.m_cSuurus.Height)
                    {
                        cSuurus1.Height = velMurd.m_cSuurus.Height;
                    }
                }
                else if (velement.GetType() == typeof(VELRUUTJUUR))
                {
                    VELRUUTJUUR velRuutjuur = velement as VELRUUTJUUR;
                    velRuutjuur.ArvutaTekstigaSuurus(nSuum, bArvutaTekstiSuurus);

                    cSuurus1.Width += velRuutjuur.m_cSuurus.Width;
                    if (cSuurus1.Height < velRuutjuur.m_cSuurus.Height)
                    {
                        cSuurus1.Height = velRuutjuur.m_cSuurus.Height;
                    }
                }
                else if (velement.GetType() == typeof(VELSULG))
                {
                    VELSULG velSulg = velement as VELSULG;
                    velSulg.ArvutaTekstigaSuurus(nSuum, bArvutaTekstiSuurus);

                    cSuurus1.Width += velSulg.m_cSuurus.Width;
                    if (cSuurus1.Height < velSulg.m_cSuurus.Height)
                    {
                        cSuurus1.Height = velSulg.m_cSuurus.Height;
                    }
                }
            }

            // First round for the second list, by the same rules. Its totals are kept apart from
            // the first list's because the two lists are placed in different rows and never share
            // a baseline.
            Size cSuurus2 = new Size(0, 0);
            for (int i = 0; i < m_arrELEMENT2.Count; i++)
            {
                VELEMENT velement = m_arrELEMENT2[i];
                if (velement.GetType() == typeof(VELMÄRK))
                {
                    VELMÄRK velMärk = velement as VELMÄRK;
                    if (bArvutaTekstiSuurus)
                    {
                        velMärk.ArvutaSuurus(nSuum);
                    }

                    cSuurus2.Width += velMärk.m_cSuurus.Width;
                    if (cSuurus2.Height < velMärk.m_cSuurus.Height)
                    {
                        cSuurus2.Height = velMärk.m_cSuurus.Height;
                    }
                }
                else if (velement.GetType() == typeof(VELENTER))
                {
                    VELENTER velEnter = velement as VELENTER;
                    // Same single-element test as in the first list, but against m_arrELEMENT2's
                    // count.
                    velEnter.ArvutaSuurus(nSuum, m_arrELEMENT2.Count == 1);

                    cSuurus2.Width += velEnter.m_cSuurus.Width;
                    if (cSuurus2.Height < velEnter.m_cSuurus.Height)
                    {
                        cSuurus2.Height = velEnter.m_cSuurus.Height;
                    }
                }
                else if (velement.GetType() == typeof(VELASTE))
                {
                    VELASTE velAste = velement as VELASTE;
                    velAste.ArvutaTekstigaSuurus(nSuum, bArvutaTekstiSuurus);

                    cSuurus2.Width += velAste.m_cSuurus.Width;
                    if (cSuurus2.Height < velAste.m_cSuurus.Height)
                    {
                        cSuurus2.Height = velAste.m_cSuurus.Height;
                    }
                }
                else if (velement.GetType() == typeof(VELJUUR))
                {
                    VELJUUR velJuur = velement as VELJUUR;
                    velJuur.ArvutaTekstigaSuurus(nSuum, bArvutaTekstiSuurus);

                    cSuurus2.Width += velJuur.m_cSuurus.Width;
                    if (cSuurus2.Height < velJuur.m_cSuurus.Height)
                    {
                        cSuurus2.Height = velJuur.m_cSuurus.Height;
                    }
                }
                else if (velement.GetType() == typeof(VELMURD))
                {
                    VELMURD velMurd = velement as VELMURD;
                    velMurd.ArvutaTekstigaSuurus(nSuum, 0, bArvutaTekstiSuurus);

                    cSuurus2.Width += velMurd.m_cSuurus.Width;
                    if (cSuurus2.Height < velMurd.m_cSuurus.Height)
                    {
                        cSuurus2.Height = velMurd.m_cSuurus.Height;
                    }
                }
                else if (velement.GetType() == typeof(VELRUUTJUUR))
                {
                    VELRUUTJUUR velRuutjuur = velement as VELRUUTJUUR;
                    velRuutjuur.ArvutaTekstigaSuurus(nSuum, bArvutaTekstiSuurus);

                    cSuurus2.Width += velRuutjuur.m_cSuurus.Width;
                    if (cSuurus2.Height < velRuutjuur.m_cSuurus.Height)
                    {
                        cSuurus2.Height = velRuutjuur.m_cSuurus.Height;
                    }
                }
                else if (velement.GetType() == typeof(VELSULG))
                {
                    VELSULG velSulg = velement as VELSULG;
                    velSulg.ArvutaTekstigaSuurus(nSuum, bArvutaTekstiSuurus);

                    cSuurus2.Width += velSulg.m_cSuurus.Width;
                    if (cSuurus2.Height < velSulg.m_cSuurus.Height)
                    {
                        cSuurus2.Height = velSulg.m_cSuurus.Height;
                    }
                }
            }

            // Largest m_nBaasJoon among the first list's fractions. It stays 0 when the list has
            // no fraction or every fraction's baseline is 0 or below. Example: fractions with
            // baselines 18 and 25 give 25, and both are sized again with 25.
            int nBaasJoon = 0;
            for (int i = 0; i < m_arrELEMENT1.Count; i++)
            {
                VELEMENT velement = m_arrELEMENT1[i];
                if (velement.GetType() == typeof(VELMURD))
                {
                    VELMURD velMurd = velement as VELMURD;
                    if (nBaasJoon < velMurd.m_nBaasJoon)
                    {
                        nBaasJoon = velMurd.m_nBaasJoon;
                    }
                }
            }

            // Totals restart from zero so only the second round counts; the first-round sums
            // computed above are discarded.
            cSuurus1 = new Size(0, 0);
            for (int i = 0; i < m_arrELEMENT1.Count; i++)
            {
                VELEMENT velement = m_arrELEMENT1[i];
                // In this round marks and VELENTER entries are not measured again; their
                // first-round sizes are summed as they are.
                if (velement.GetType() == typeof(VELMÄRK))
                {
                    VELMÄRK velMärk = velement as VELMÄRK;

                    cSuurus1.Width += velMärk.m_cSuurus.Width;
                    if (cSuurus1.Height < velMärk.m_cSuurus.Height)
                    {
                        cSuurus1.Height = velMärk.m_cSuurus.Height;
                    }
                }
                else if (velement.GetType() == typeof(VELENTER))
                {
                    VELENTER velEnter = velement as VELENTER;

                    cSuurus1.Width += velEnter.m_cSuurus.Width;
                    if (cSuurus1.Height < velEnter.m_cSuurus.Height)
                    {
                        cSuurus1.Height = velEnter.m_cSuurus.Height;
                    }
                }
                else if (velement.GetType() == typeof(VELASTE))
                {
                    VELASTE velAste = velement as VELASTE;
                    // Nested containers are sized a second time with the same arguments, so their
                    // totals here match the state after both rounds.
                    velAste.ArvutaTekstigaSuurus(nSuum, bArvutaTekstiSuurus);

                    cSuurus1.Width += velAste.m_cSuurus.Width;
                    if (cSuurus1.Height < velAste.m_cSuurus.Height)
                    {
                        cSuurus1.Height = velAste.m_cSuurus.Height;
                    }
                }
                else if (velement.GetType() == typeof(VELJUUR))
                {
                    VELJUUR velJuur = velement as VELJUUR;
                    velJuur.ArvutaTekstigaSuurus(nSuum, bArvutaTekstiSuurus);

                    cSuurus1.Width += velJuur.m_cSuurus.Width;
                    if (cSuurus1.Height < velJuur.m_cSuurus.Height)
                    {
                        cSuurus1.Height = velJuur.m_cSuurus.Height;
                    }
                }
                else if (velement.GetType() == typeof(VELMURD))
                {
                    VELMURD velMurd = velement as VELMURD;
                    // The shared baseline goes to every fraction in this list, which lines their
                    // baselines up on one level.
                    velMurd.ArvutaTekstigaSuurus(nSuum, nBaasJoon, bArvutaTekstiSuurus);

                    cSuurus1.Width += velMurd.m_cSuurus.Width;
                    if (cSuurus1.Height < velMurd.m_cSuurus.Height)
                    {
                        cSuurus1.Height = velMurd.m_cSuurus.Height;
                    }
                }
                else if (velement.GetType() == typeof(VELRUUTJUUR))
                {
                    VELRUUTJUUR velRuutjuur = velement as VELRUUTJUUR;
                    velRuutjuur.ArvutaTekstigaSuurus(nSuum, bArvutaTekstiSuurus);

                    cSuurus1.Width += velRuutjuur.m_cSuurus.Width;
                    if (cSuurus1.Height < velRuutjuur.m_cSuurus.Height)
                    {
                        cSuurus1.Height = velRuutjuur.m_cSuurus.Height;
                    }
                }
                else if (velement.GetType() == typeof(VELSULG))
                {
                    VELSULG velSulg = velement as VELSULG;
                    velSulg.ArvutaTekstigaSuurus(nSuum, bArvutaTekstiSuurus);

                    cSuurus1.Width += velSulg.m_cSuurus.Width;
                    if (cSuurus1.Height < velSulg.m_cSuurus.Height)
                    {
                        cSuurus1.Height = velSulg.m_cSuurus.Height;
                    }
                }
            }

            // The second list gets its own shared baseline, independent of the first list's value.
            nBaasJoon = 0;
            for (int i = 0; i < m_arrELEMENT2.Count; i++)
            {
                VELEMENT velement = m_arrELEMENT2[i];
                if (velement.GetType() == typeof(VELMURD))
                {
                    VELMURD velMurd = velement as VELMURD;
                    if (nBaasJoon < velMurd.m_nBaasJoon)
                    {
                        nBaasJoon = velMurd.m_nBaasJoon;
                    }
                }
            }

            // Second-round totals for the second list, summed the same way; these become
            // m_cSuurus2.
            cSuurus2 = new Size(0, 0);
            for (int i = 0; i < m_arrELEMENT2.Count; i++)
            {
                VELEMENT velement = m_arrELEMENT2[i];
                if (velement.GetType() == typeof(VELMÄRK))
                {
                    VELMÄRK velMärk = velement as VELMÄRK;

                    cSuurus2.Width += velMärk.m_cSuurus.Width;
                    if (cSuurus2.Height < velMärk.m_cSuurus.Height)
                    {
                        cSuurus2.Height = velMärk.m_cSuurus.Height;
                    }
                }
                else if (velement.GetType() == typeof(VELENTER))
                {
                    VELENTER velEnter = velement as VELENTER;

                    cSuurus2.Width += velEnter.m_cSuurus.Width;
                    if (cSuurus2.Height < velEnter.m_cSuurus.Height)
                    {
                        cSuurus2.Height = velEnter.m_cSuurus.Height;
                    }
                }
                else if (velement.GetType() == typeof(VELASTE))
                {
                    VELASTE velAste = velement as VELASTE;
                    velAste.ArvutaTekstigaSuurus(nSuum, bArvutaTekstiSuurus);

                    cSuurus2.Width += velAste.m_cSuurus.Width;
                    if (cSuurus2.Height < velAste.m_cSuurus.Height)
                    {
                        cSuurus2.Height = velAste.m_cSuurus.Height;
                    }
                }
                else if (velement.GetType() == typeof(VELJUUR))
                {
                    VELJUUR velJuur = velement as VELJUUR;
                    velJuur.ArvutaTekstigaSuurus(nSuum, bArvutaTekstiSuurus);

                    cSuurus2.Width += velJuur.m_cSuurus.Width;
                    if (cSuurus2.Height < velJuur.m_cSuurus.Height)
                    {
                        cSuurus2.Height = velJuur.m_cSuurus.Height;
                    }
                }
                else if (velement.GetType() == typeof(VELMURD))
                {
                    VELMURD velMurd = velement as VELMURD;
                    // Fractions in the second list are aligned on the second list's largest
                    // baseline only.
                    velMurd.ArvutaTekstigaSuurus(nSuum, nBaasJoon, bArvutaTekstiSuurus);

                    cSuurus2.Width += velMurd.m_cSuurus.Width;
                    if (cSuurus2.Height < velMurd.m_cSuurus.Height)
                    {
                        cSuurus2.Height = velMurd.m_cSuurus.Height;
                    }
                }
                else if (velement.GetType() == typeof(VELRUUTJUUR))
                {
                    VELRUUTJUUR velRuutjuur = velement as VELRUUTJUUR;
                    velRuutjuur.ArvutaTekstigaSuurus(nSuum, bArvutaTekstiSuurus);

                    cSuurus2.Width += velRuutjuur.m_cSuurus.Width;
                    if (cSuurus2.Height < velRuutjuur.m_cSuurus.Height)
                    {
                        cSuurus2.Height = velRuutjuur.m_cSuurus.Height;
                    }
                }
                else if (velement.GetType() == typeof(VELSULG))
                {
                    VELSULG velSulg = velement as VELSULG;
                    velSulg.ArvutaTekstigaSuurus(nSuum, bArvutaTekstiSuurus);

                    cSuurus2.Width += velSulg.m_cSuurus.Width;
                    if (cSuurus2.Height < velSulg.m_cSuurus.Height)
                    {
                        cSuurus2.Height = velSulg.m_cSuurus.Height;
                    }
                }
            }

            // Block width puts both lists side by side plus a gap of 10 percent of nSuum (integer
            // division) for the stroke. Height stacks them plus 4 percent of nSuum. Example: list
            // sizes 30×20 and 10×12 at nSuum 100 give 30 + 10 + 10 = 50 by 20 + 12 + 4 = 36. At
            // nSuum 150 the additions are 15 and 6.
            m_cSuurus.Width = cSuurus1.Width;
            m_cSuurus.Width += cSuurus2.Width;
            m_cSuurus.Width += 10 * nSuum / 100;

            m_cSuurus.Height = cSuurus1.Height;
            m_cSuurus.Height += cSuurus2.Height;
            m_cSuurus.Height += 4 * nSuum / 100;

            // The baseline is the full height, so a parent aligning children on m_nBaasJoon sets
            // this block's bottom edge on its line.
            m_nBaasJoon = m_cSuurus.Height;

            // Both list sizes are stored for Reasta and Joonista, which take the first list's
            // offset and the stroke's strip from them.
            m_cSuurus1 = cSuurus1;
            m_cSuurus2 = cSuurus2;
        }

        /// <summary>
        /// Places every child of both lists from m_ptPositsioon and the sizes stored by
        /// ArvutaTekstigaSuurus, then lets each nested container place its own children. The caller
        /// has to set this block's m_ptPositsioon first. Elements go left to right, each moving x
        /// on by its width with no spacing.
        /// </summary>
        public void Reasta(int nSuum)
        {
            int nX1 = m_ptPositsioon.X;
            int nY1 = m_ptPositsioon.Y;

            // Row reference: nTemp1 is a height and nTemp2 divides each element's height. With no
            // fraction, y = top + (rowHeight − h), so elements stand on the row's bottom. With a
            // fraction of positive baseline, nTemp1 becomes that baseline and nTemp2 becomes 2, so
            // each element is centred on it: y = top + baseline − h / 2.
            int nTemp1 = m_cSuurus1.Height;
            int nBaasJoon1 = 0;
            int nTemp2 = 1;
            for (int i = 0; i < m_arrELEMENT1.Count; i++)
            {
                VELEMENT velement = m_arrELEMENT1[i];
                // Only fractions with a baseline above zero switch the rule; if none do,
                // nBaasJoon1 stays 0 and the row-bottom rule applies.
                if (velement.GetType() == typeof(VELMURD) && nBaasJoon1 < velement.m_nBaasJoon)
                {
                    nBaasJoon1 = velement.m_nBaasJoon;
                }
            }
            if (nBaasJoon1 != 0)
            {
                nTemp1 = nBaasJoon1;
                nTemp2 = 2;
            }

            // The first list starts right of the second list plus the stroke gap, and below it
            // plus 4 percent of nSuum, matching the extra width and height added in
            // ArvutaTekstigaSuurus. Example: position (100, 50), second list 10×12 and nSuum 100
            // give a start of (120, 66).
            int nX2 = nX1 + m_cSuurus2.Width + 10 * nSuum / 100;
            int nY2 = nY1 + m_cSuurus2.Height + 4 * nSuum / 100;
            for (int i = 0; i < m_arrELEMENT1.Count; i++)
            {
                VELEMENT velement = m_arrELEMENT1[i];
                if (velement.GetType() == typeof(VELMÄRK))
                {
                    VELMÄRK velMärk = velement as VELMÄRK;
                    velMärk.m_ptPositsioon.X = nX2;

                    // The five operator characters are centred in the row instead of standing on
                    // its bottom, but only when the list has no fraction. Example: row height 20
                    // and an operator 10 high give an offset of (20 − 10) / 2 = 5, while a 16-high
                    // letter sits at 20 − 16 = 4.
                    if (nTemp2 == 1 &&
                        (velMärk.m_sMärk == '+' ||
                        velMärk.m_sMärk == '-' ||
                        velMärk.m_sMärk == '*' ||
                        velMärk.m_sMärk == '/' ||
                        velMärk.m_sMärk == '='))
                    {
                        velMärk.m_ptPositsioon.Y = nY2 + (nTemp1 - velMärk.m_cSuurus.Height) / 2;
                    }
                    else
                    {
                        // Non-operators in a list without fractions go to the row bottom (nTemp2
                        // is 1). When a fraction is present, every mark is centred on the shared
                        // baseline: baseline 25 and height 10 give 25 − 5 = 20.
                        velMärk.m_ptPositsioon.Y = nY2 + (nTemp1 - velMärk.m_cSuurus.Height / nTemp2);
                    }

                    // The next element starts at this one's right edge.
                    nX2 += velMärk.m_cSuurus.Width;
                }
                else if (velement.GetType() == typeof(VELENTER))
                {
                    VELENTER velEnter = velement as VELENTER;
                    velEnter.m_ptPositsioon.X = nX2;
                    // A VELENTER is aligned by its height with the same rule as a mark that is not
                    // an operator.
                    velEnter.m_ptPositsioon.Y = nY2 + (nTemp1 - velEnter.m_cSuurus.Height / nTemp2);

                    nX2 += velEnter.m_cSuurus.Width;
                }
                else if (velement.GetType() == typeof(VELASTE))
                {
                    VELASTE velAste = velement as VELASTE;
                    velAste.m_ptPositsioon.X = nX2;
                    // Containers are aligned by their own m_nBaasJoon rather than their height.
                    // Their Reasta must come after the assignment because it lays their children
                    // out from the new m_ptPositsioon.
                    velAste.m_ptPositsioon.Y = nY2 + (nTemp1 - velAste.m_nBaasJoon / nTemp2);
                    velAste.Reasta(nSuum);

                    nX2 += velAste.m_cSuurus.Width;
                }
                else if (velement.GetType() == typeof(VELJUUR))
                {
                    VELJUUR velJuur = velement as VELJUUR;
                    velJuur.m_ptPositsioon.X = nX2;
                    velJuur.m_ptPositsioon.Y = nY2 + (nTemp1 - velJuur.m_nBaasJoon / nTemp2);
                    // A nested block of this class has m_nBaasJoon equal to its full height.
                    // Without a fraction it therefore stands on the row bottom: y = top +
                    // rowHeight − fullHeight. With a fraction it is centred on the fraction
                    // baseline.
                    velJuur.Reasta(nSuum);

                    nX2 += velJuur.m_cSuurus.Width;
                }
                else if (velement.GetType() == typeof(VELMURD))
                {
                    VELMURD velMurd = velement as VELMURD;
                    velMurd.m_ptPositsioon.X = nX2;
                    // A fraction is never halved. Its baseline is set exactly at nTemp1, which is
                    // the shared largest baseline, so the baselines of all fractions in the list
                    // coincide.
                    velMurd.m_ptPositsioon.Y = nY2 + (nTemp1 - velMurd.m_nBaasJoon);
                    velMurd.Reasta(nSuum);

                    nX2 += velMurd.m_cSuurus.Width;
                }
                else if (velement.GetType() == typeof(VELRUUTJUUR))
                {
                    VELRUUTJUUR velRuutjuur = velement as VELRUUTJUUR;
                    velRuutjuur.m_ptPositsioon.X = nX2;
                    velRuutjuur.m_ptPositsioon.Y = nY2 + (nTemp1 - velRuutjuur.m_nBaasJoon / nTemp2);
                    velRuutjuur.Reasta(nSuum);

                    nX2 += velRuutjuur.m_cSuurus.Width;
                }
                else if (velement.GetType() == typeof(VELSULG))
                {
                    VELSULG velSulg = velement as VELSULG;
                    velSulg.m_ptPositsioon.X = nX2;
                    velSulg.m_ptPositsioon.Y = nY2 + (nTemp1 - velSulg.m_nBaasJoon / nTemp2);
                    velSulg.Reasta(nSuum);

                    nX2 += velSulg.m_cSuurus.Width;
                }
            }

            // The second list gets its own row reference from m_cSuurus2 and its own fractions;
            // nothing from the first list carries over.
            nTemp1 = m_cSuurus2.Height;
            int nBaasJoon2 = 0;
            nTemp2 = 1;
            for (int i = 0; i < m_arrELEMENT2.Count; i++)
            {
                VELEMENT velement = m_arrELEMENT2[i];
                if (velement.GetType() == typeof(VELMURD) && nBaasJoon2 < velement.m_nBaasJoon)
                {
                    nBaasJoon2 = velement.m_nBaasJoon;
                }
            }
            if (nBaasJoon2 != 0)
            {
                nTemp1 = nBaasJoon2;
                nTemp2 = 2;
            }

            // The second list is anchored at the block's top-left corner, unlike the first, which
            // was offset by the second list's size plus the gaps.
            nX2 = nX1;
            nY2 = nY1;
            for (int i = 0; i < m_arrELEMENT2.Count; i++)
            {
                VELEMENT velement = m_arrELEMENT2[i];
                if (velement.GetType() == typeof(VELMÄRK))
                {
                    VELMÄRK velMärk = velement as VELMÄRK;
                    velMärk.m_ptPositsioon.X = nX2;

                    if (nTemp2 == 1 &&
                        (velMärk.m_sMärk == '+' ||
                        velMärk.m_sMärk == '-' ||
                        velMärk.m_sMärk == '*' ||
                        velMärk.m_sMärk == '/' ||
                        velMärk.m_sMärk == '='))
                    {
                        velMärk.m_ptPositsioon.Y = nY2 + (nTemp1 - velMärk.m_cSuurus.Height) / 2;
                    }
                    else
                    {
                        velMärk.m_ptPositsioon.Y = nY2 + (nTemp1 - velMärk.m_cSuurus.Height / nTemp2);
                    }

                    nX2 += velMärk.m_cSuurus.Width;
                }
                else if (velement.GetType() == typeof(VELENTER))
                {
                    VELENTER velEnter = velement as VELENTER;
                    velEnter.m_ptPositsioon.X = nX2;
                    velEnter.m_ptPositsioon.Y = nY2 + (nTemp1 - velEnter.m_cSuurus.Height / nTemp2);

                    nX2 += velEnter.m_cSuurus.Width;
                }
                else if (velement.GetType() == typeof(VELASTE))
                {
                    VELASTE velAste = velement as VELASTE;
                    velAste.m_ptPositsioon.X = nX2;
                    velAste.m_ptPositsioon.Y = nY2 + (nTemp1 - velAste.m_nBaasJoon / nTemp2);
                    velAste.Reasta(nSuum);

                    nX2 += velAste.m_cSuurus.Width;
                }
                else if (velement.GetType() == typeof(VELJUUR))
                {
                    VELJUUR velJuur = velement as VELJUUR;
                    velJuur.m_ptPositsioon.X = nX2;
                    velJuur.m_ptPositsioon.Y = nY2 + (nTemp1 - velJuur.m_nBaasJoon / nTemp2);
                    velJuur.Reasta(nSuum);

                    nX2 += velJuur.m_cSuurus.Width;
                }
                else if (velement.GetType() == typeof(VELMURD))
                {
                    VELMURD velMurd = velement as VELMURD;
                    velMurd.m_ptPositsioon.X = nX2;
                    velMurd.m_ptPositsioon.Y = nY2 + (nTemp1 - velMurd.m_nBaasJoon);
                    velMurd.Reasta(nSuum);

                    nX2 += velMurd.m_cSuurus.Width;
                }
                else if (velement.GetType() == typeof(VELRUUTJUUR))
                {
                    VELRUUTJUUR velRuutjuur = velement as VELRUUTJUUR;
                    velRuutjuur.m_ptPositsioon.X = nX2;
                    velRuutjuur.m_ptPositsioon.Y = nY2 + (nTemp1 - velRuutjuur.m_nBaasJoon / nTemp2);
                    velRuutjuur.Reasta(nSuum);

                    nX2 += velRuutjuur.m_cSuurus.Width;
                }
                else if (velement.GetType() == typeof(VELSULG))
                {
                    VELSULG velSulg = velement as VELSULG;
                    velSulg.m_ptPositsioon.X = nX2;
                    velSulg.m_ptPositsioon.Y = nY2 + (nTemp1 - velSulg.m_nBaasJoon / nTemp2);
                    velSulg.Reasta(nSuum);

                    nX2 += velSulg.m_cSuurus.Width;
                }
            }
        }

        /// <summary>
        /// Draws the stroke, then each list's children in traversal order. Elements whose counter
        /// position lies in [n1, n2) are drawn marked, and the caret is drawn at position nKursor.
        /// nElemendiLoendur advances once per element and passes on to nested containers so their
        /// children continue the same numbering.
        /// </summary>
        public void Joonista(IntPtr hDC, ref int nElemendiLoendur, int nSuum, int n1, int n2,
        int nKursor, IntPtr hAknaRegioon)
        {
            // The stroke's strip is as wide as the gap (10 percent of nSuum) and sits just right
            // of the second list. It is as tall as the whole block, so its top is the block's top,
            // above the first list.
            Rectangle rcJuur = new Rectangle(new Point(
                m_ptPositsioon.X + m_cSuurus2.Width,
                m_ptPositsioon.Y), new Size(10 * nSuum / 100, m_cSuurus.Height));

            // Stroke thickness in pixels: the shape is drawn this many times, shifted one pixel
            // each time. Integer division makes it 0 for nSuum below 50, in which case no stroke
            // is drawn at all; nSuum 100 gives 2.
            int nPikkusEsimene = 2 * nSuum / 100;

            // Solid one-pixel pen in RGB(0, 0, 200), converted to a Win32 colour value for the
            // GDI-style call.
            IntPtr hPEN1 = WIN32.CreatePen(WIN32.PenStyle.PS_SOLID, 1,
                (uint)System.Drawing.ColorTranslator.ToWin32(System.Drawing.Color.FromArgb(0, 0, 200)));

            IntPtr hOld1 = WIN32.SelectObject(hDC, hPEN1);
            // Each pass draws a short horizontal stroke from the strip's left at mid-height to 4
            // percent of nSuum. It then draws down to the bottom at 6 percent, up to the top at 8
            // percent, and the overbar along the top. Offset i shifts the two slanted strokes
            // right and the first stroke and overbar down, which thickens them.
            for (int i = 0; i < nPikkusEsimene; i++)
            {
                WIN32.MoveToEx(hDC, rcJuur.Left, rcJuur.Top + rcJuur.Height / 2 + i, IntPtr.Zero);
                WIN32.LineTo(hDC, rcJuur.Left + 4 * nSuum / 100, rcJuur.Top + rcJuur.Height / 2 + i);
                WIN32.LineTo(hDC, rcJuur.Left + 6 * nSuum / 100 + i, rcJuur.Bottom);
                WIN32.LineTo(hDC, rcJuur.Left + 8 * nSuum / 100 + i, rcJuur.Top);
                WIN32.MoveToEx(hDC, rcJuur.Left + 8 * nSuum / 100 + i, rcJuur.Top + i, IntPtr.Zero);
                // The overbar ends at m_ptPositsioon.X + m_cSuurus.Width, the block's right edge,
                // so it spans the whole first list.
                WIN32.LineTo(hDC, m_ptPositsioon.X + m_cSuurus.Width, rcJuur.Top + i);
            }
            // The previous pen is selected back before DeleteObject, so the created pen is not
            // deleted while it is still selected into the device context.
            WIN32.SelectObject(hDC, hOld1);
            WIN32.DeleteObject(hPEN1);

            // The first list's children are drawn after the stroke, so where they overlap it they
            // are painted over it.
            for (int i = 0; i < m_arrELEMENT1.Count; i++)
            {
                VELEMENT velement = m_arrELEMENT1[i];

                // Selection is half-open: positions n1 through n2 − 1 are marked. Example: n1 2
                // and n2 5 mark positions 2, 3 and 4; equal n1 and n2 mark nothing.
                bool bMarkeeri = false;
                if (nElemendiLoendur >= n1 && nElemendiLoendur < n2)
                {
                    bMarkeeri = true;
                }

                // Only marks and VELENTER draw here. Containers draw through their own Joonista
                // after the counter moves on, and no marked flag is given for a container's own
                // position.
                if (velement.GetType() == typeof(VELMÄRK))
                {
                    (velement as VELMÄRK).Joonista(hDC, bMarkeeri, nSuum, hAknaRegioon);
                }
                else if (velement.GetType() == typeof(VELENTER))
                {
                    (velement as VELENTER).Joonista(hDC, bMarkeeri);
                }

                // The caret is a two-pixel-wide vertical bar at the element's left edge, as tall
                // as the element, so it shows the cursor just before the element at position
                // nKursor. Containers get a caret too when they hold that position.
                if (nElemendiLoendur == nKursor)
                {
                    Point cPunkt = new Point(velement.m_ptPositsioon.X, velement.m_ptPositsioon.Y);

                    // Each caret draw creates and releases its own dark grey pen.
                    IntPtr hPEN = WIN32.CreatePen(WIN32.PenStyle.PS_SOLID, 1, (uint)ColorTranslator.ToWin32(Color.FromArgb(32, 32, 32)));
                    IntPtr hOld = WIN32.SelectObject(hDC, hPEN);

                    WIN32.MoveToEx(hDC, cPunkt.X, cPunkt.Y, IntPtr.Zero);
                    WIN32.LineTo(hDC, cPunkt.X, cPunkt.Y + velement.m_cSuurus.Height);

                    WIN32.MoveToEx(hDC, cPunkt.X + 1, cPunkt.Y, IntPtr.Zero);
                    WIN32.LineTo(hDC, cPunkt.X + 1, cPunkt.Y + velement.m_cSuurus.Height);

                    WIN32.SelectObject(hDC, hOld);
                    WIN32.DeleteObject(hPEN);
                }

                // The increment comes before the recursion: a container owns the current position
                // and its children start at the next. Example: a container at position 4 with
                // three children gives them positions 5, 6 and 7.
                nElemendiLoendur++;
                if (velement.GetType() == typeof(VELASTE))
                {
                    (velement as VELASTE).Joonista(hDC, ref nElemendiLoendur,
                        nSuum, n1, n2, nKursor, hAknaRegioon);
                }
                else if (velement.GetType() == typeof(VELJUUR))
                {
                    (velement as VELJUUR).Joonista(hDC, ref nElemendiLoendur,
                        nSuum, n1, n2, nKursor, hAknaRegioon);
                }
                else if (velement.GetType() == typeof(VELMURD))
                {
                    (velement as VELMURD).Joonista(hDC, ref nElemendiLoendur,
                        nSuum, n1, n2, nKursor, hAknaRegioon);
                }
                else if (velement.GetType() == typeof(VELRUUTJUUR))
                {
                    (velement as VELRUUTJUUR).Joonista(hDC, ref nElemendiLoendur,
                        nSuum, n1, n2, nKursor, hAknaRegioon);
                }
                else if (velement.GetType() == typeof(VELSULG))
                {
                    (velement as VELSULG).Joonista(hDC, ref nElemendiLoendur,
                        nSuum, n1, n2, nKursor, hAknaRegioon);
                }
            }

            // The second list continues the numbering after the first list and all of its nested
            // children.
            for (int i = 0; i < m_arrELEMENT2.Count; i++)
            {
                VELEMENT velement = m_arrELEMENT2[i];

                bool bMarkeeri = false;
                if (nElemendiLoendur >= n1 && nElemendiLoendur < n2)
                {
                    bMarkeeri = true;
                }

                if (velement.GetType() == typeof(VELMÄRK))
                {
                    (velement as VELMÄRK).Joonista(hDC, bMarkeeri, nSuum, hAknaRegioon);
                }
                else if (velement.GetType() == typeof(VELENTER))
                {
                    (velement as VELENTER).Joonista(hDC, bMarkeeri);
                }

                if (nElemendiLoendur == nKursor)
                {
                    Point cPunkt = new Point(velement.m_ptPositsioon.X, velement.m_ptPositsioon.Y);

                    IntPtr hPEN = WIN32.CreatePen(WIN32.PenStyle.PS_SOLID, 1, (uint)ColorTranslator.ToWin32(Color.FromArgb(32, 32, 32)));
                    IntPtr hOld = WIN32.SelectObject(hDC, hPEN);

                    WIN32.MoveToEx(hDC, cPunkt.X, cPunkt.Y, IntPtr.Zero);
                    WIN32.LineTo(hDC, cPunkt.X, cPunkt.Y + velement.m_cSuurus.Height);

                    WIN32.MoveToEx(hDC, cPunkt.X + 1, cPunkt.Y, IntPtr.Zero);
                    WIN32.LineTo(hDC, cPunkt.X + 1, cPunkt.Y + velement.m_cSuurus.Height);

                    WIN32.SelectObject(hDC, hOld);
                    WIN32.DeleteObject(hPEN);
                }

                nElemendiLoendur++;
                if (velement.GetType() == typeof(VELASTE))
                {
                    (velement as VELASTE).Joonista(hDC, ref nElemendiLoendur,
                        nSuum, n1, n2, nKursor, hAknaRegioon);
                }
                else if (velement.GetType() == typeof(VELJUUR))
                {
                    (velement as VELJUUR).Joonista(hDC, ref nElemendiLoendur,
                        nSuum, n1, n2, nKursor, hAknaRegioon);
                }
                else if (velement.GetType() == typeof(VELMURD))
                {
                    (velement as VELMURD).Joonista(hDC, ref nElemendiLoendur,
                        nSuum, n1, n2, nKursor, hAknaRegioon);
                }
                else if (velement.GetType() == typeof(VELRUUTJUUR))
                {
                    (velement as VELRUUTJUUR).Joonista(hDC, ref nElemendiLoendur,
                        nSuum, n1, n2, nKursor, hAknaRegioon);
                }
                else if (velement.GetType() == typeof(VELSULG))
                {
                    (velement as VELSULG).Joonista(hDC, ref nElemendiLoendur,
                        nSuum, n1, n2, nKursor, hAknaRegioon);
                }
            }
        }

        /// <summary>
        /// Inserts UusElement before the element at counter position nKursor, searching both lists
        /// and nested containers depth-first. It returns true once inserted and false if no element
        /// holds that position. On success nKursor rises by one, so it stays on the element that
        /// was pushed right, and nShiftKursor is set to the same value, which collapses any
        /// selection.
        /// </summary>
        public bool LisaElement(VELEMENT UusElement, ref int nElemendiLoendur,
        int nSuum, ref int nKursor, ref int nShiftKursor)
        {
            for (int i = 0; i < m_arrELEMENT1.Count; i++)
            {
                VELEMENT velement = m_arrELEMENT1[i];
                if (nElemendiLoendur == nKursor)
                {
                    // The new element takes a clone of the formatting of the element it is
                    // inserted before.
                    UusElement.m_KIRI = velement.m_KIRI.Clone() as VKIRI;

                    // Only marks and VELENTER entries are measured here; other inserted kinds keep
                    // whatever size they had until the next ArvutaTekstigaSuurus. The Count == 1
                    // test runs before the insert, so it is true when the list held only the
                    // element being pushed right.
                    if (UusElement.GetType() == typeof(VELMÄRK))
                    {
                        (UusElement as VELMÄRK).ArvutaSuurus(nSuum);
                    }
                    else if (UusElement.GetType() == typeof(VELENTER))
                    {
                        (UusElement as VELENTER).ArvutaSuurus(nSuum, m_arrELEMENT1.Count == 1);
                    }

                    // Insert at i puts the new element at the cursor's index and moves the cursor
                    // element to i + 1.
                    m_arrELEMENT1.Insert(i, UusElement);
                    nKursor += 1;
                    nShiftKursor = nKursor;

                    return true;
                }
                // The counter moves on before descending, so a container's children start one past
                // the container's own position, matching Joonista's numbering.
                nElemendiLoendur++;

                if (velement.GetType() == typeof(VELASTE))
                {
                    // A true result from a nested call ends the whole search at once; later
                    // counter values are never computed.
                    if ((velement as VELASTE).LisaElement(UusElement, ref nElemendiLoendur,
                        nSuum, ref nKursor, ref nShiftKursor))
                    {
                        return true;
                    }
                }
                else if (velement.GetType() == typeof(VELJUUR))
                {
                    if ((velement as VELJUUR).LisaElement(UusElement, ref nElemendiLoendur,
                        nSuum, ref nKursor, ref nShiftKursor))
                    {
                        return true;
                    }
                }
                else if (velement.GetType() == typeof(VELMURD))
                {
                    if ((velement as VELMURD).LisaElement(UusElement, ref nElemendiLoendur,
                        nSuum, ref nKursor, ref nShiftKursor))
                    {
                        return true;
                    }
                }
                else if (velement.GetType() == typeof(VELRUUTJUUR))
                {
                    if ((velement as VELRUUTJUUR).LisaElement(UusElement, ref nElemendiLoendur,
                        nSuum, ref nKursor, ref nShiftKursor))
                    {
                        return true;
                    }
                }
                else if (velement.GetType() == typeof(VELSULG))
                {
                    if ((velement as VELSULG).LisaElement(UusElement, ref nElemendiLoendur,
                        nSuum, ref nKursor, ref nShiftKursor))
                    {
                        return true;
                    }
                }
            }

            for (int i = 0; i < m_arrELEMENT2.Count; i++)
            {
                VELEMENT velement = m_arrELEMENT2[i];
                if (nElemendiLoendur == nKursor)
                {
                    UusElement.m_KIRI = velement.m_KIRI.Clone() as VKIRI;

                    if (UusElement.GetType() == typeof(VELMÄRK))
                    {
                        (UusElement as VELMÄRK).ArvutaSuurus(nSuum);
                    }
                    else if (UusElement.GetType() == typeof(VELENTER))
                    {
                        (UusElement as VELENTER).ArvutaSuurus(nSuum, m_arrELEMENT2.Count == 1);
                    }

                    // Same insertion for the second list; its Count == 1 test reads m_arrELEMENT2.
                    m_arrELEMENT2.Insert(i, UusElement);
                    nKursor += 1;
                    nShiftKursor = nKursor;

                    return true;
                }
                nElemendiLoendur++;

                if (velement.GetType() == typeof(VELASTE))
                {
                    if ((velement as VELASTE).LisaElement(UusElement, ref nElemendiLoendur,
                        nSuum, ref nKursor, ref nShiftKursor))
                    {
                        return true;
                    }
                }
                else if (velement.GetType() == typeof(VELJUUR))
                {
                    if ((velement as VELJUUR).LisaElement(UusElement, ref nElemendiLoendur,
                        nSuum, ref nKursor, ref nShiftKursor))
                    {
                        return true;
                    }
                }
                else if (velement.GetType() == typeof(VELMURD))
                {
                    if ((velement as VELMURD).LisaElement(UusElement, ref nElemendiLoendur,
                        nSuum, ref nKursor, ref nShiftKursor))
                    {
                        return true;
                    }
                }
                else if (velement.GetType() == typeof(VELRUUTJUUR))
                {
                    if ((velement as VELRUUTJUUR).LisaElement(UusElement, ref nElemendiLoendur,
                        nSuum, ref nKursor, ref nShiftKursor))
                    {
                        return true;
                    }
                }
                else if (velement.GetType() == typeof(VELSULG))
                {
                    if ((velement as VELSULG).LisaElement(UusElement, ref nElemendiLoendur,
                        nSuum, ref nKursor, ref nShiftKursor))
                    {
                        return true;
                    }
                }
            }

            // False means nKursor is not a position in this block; nElemendiLoendur now holds one
            // past this block's last position, and the caller goes on from there.
            return false;
        }

        /// <summary>
        /// Advances nElemendiLoendur by the number of positions in this block: one per element in
        /// either list plus, recursively, the positions inside nested containers. Example: a first
        /// list of [x, VELENTER] and a second list of [VELENTER] add 3.
        /// </summary>
        public void TooMaksKursor(ref int nElemendiLoendur)
        {
            for (int i = 0; i < m_arrELEMENT1.Count; i++)
            {
                VELEMENT velement = m_arrELEMENT1[i];
                if (velement.GetType() == typeof(VELASTE))
                {
                    (velement as VELASTE).TooMaksKursor(ref nElemendiLoendur);
                }
                else if (velement.GetType() == typeof(VELJUUR))
                {
                    (velement as VELJUUR).TooMaksKursor(ref nElemendiLoendur);
                }
                else if (velement.GetType() == typeof(VELMURD))
                {
                    (velement as VELMURD).TooMaksKursor(ref nElemendiLoendur);
                }
                else if (velement.GetType() == typeof(VELRUUTJUUR))
                {
                    (velement as VELRUUTJUUR).TooMaksKursor(ref nElemendiLoendur);
                }
                else if (velement.GetType() == typeof(VELSULG))
                {
                    (velement as VELSULG).TooMaksKursor(ref nElemendiLoendur);
                }
                // Here the increment follows the recursion, unlike the other traversals; the total
                // added is the same either way.
                nElemendiLoendur++;
            }

            for (int i = 0; i < m_arrELEMENT2.Count; i++)
            {
                VELEMENT velement = m_arrELEMENT2[i];
                if (velement.GetType() == typeof(VELASTE))
                {
                    (velement as VELASTE).TooMaksKursor(ref nElemendiLoendur);
                }
                else if (velement.GetType() == typeof(VELJUUR))
                {
                    (velement as VELJUUR).TooMaksKursor(ref nElemendiLoendur);
                }
                else if (velement.GetType() == typeof(VELMURD))
                {
                    (velement as VELMURD).TooMaksKursor(ref nElemendiLoendur);
                }
                else if (velement.GetType() == typeof(VELRUUTJUUR))
                {
                    (velement as VELRUUTJUUR).TooMaksKursor(ref nElemendiLoendur);
                }
                else if (velement.GetType() == typeof(VELSULG))
                {
                    (velement as VELSULG).TooMaksKursor(ref nElemendiLoendur);
                }
                nElemendiLoendur++;
            }
        }

        /// <summary>
        /// Hit-tests ptPunkt against the boxes of marks and VELENTER entries only, in traversal
        /// order. On the first hit it stores that element's position in nKursor and returns true.
        /// Containers are not tested as boxes themselves, so a point on the stroke or a container's
        /// own decoration finds nothing unless a child's box holds it.
        /// </summary>
        public bool TooKursorPunktist(ref int nElemendiLoendur, Point ptPunkt, ref int nKursor)
        {
            for (int i = 0; i < m_arrELEMENT1.Count; i++)
            {
                VELEMENT velement = m_arrELEMENT1[i];
                if (velement.GetType() == typeof(VELMÄRK) || velement.GetType() == typeof(VELENTER))
                {
                    // Rectangle.Contains includes the left and top edges but not the right and
                    // bottom ones, so a point on a border shared by two neighbours goes to the
                    // right-hand one. Example: a box at x 10 with width 8 contains x 10 to 17, not
                    // 18.
                    Rectangle cKast = new Rectangle(velement.m_ptPositsioon, velement.m_cSuurus);
                    if (cKast.Contains(ptPunkt))
                    {
                        // The element's own position is stored, and Joonista draws the caret at
                        // that element's left edge. A click anywhere inside a box therefore puts
                        // the cursor before that element.
                        nKursor = nElemendiLoendur;
                        return true;
                    }
                }
                // Counted after the test, so a hit reports the element's own position; counted
                // before the recursion, so children continue from the next position.
                nElemendiLoendur++;

                if (velement.GetType() == typeof(VELASTE))
                {
                    if ((velement as VELASTE).TooKursorPunktist(ref nElemendiLoendur, ptPunkt, ref nKursor))
                    {
                        return true;
                    }
                }
                else if (velement.GetType() == typeof(VELJUUR))
                {
                    if ((velement as VELJUUR).TooKursorPunktist(ref nElemendiLoendur, ptPunkt, ref nKursor))
                    {
                        return true;
                    }
                }
                else if (velement.GetType() == typeof(VELMURD))
                {
                    if ((velement as VELMURD).TooKursorPunktist(ref nElemendiLoendur, ptPunkt, ref nKursor))
                    {
                        return true;
                    }
                }
                else if (velement.GetType() == typeof(VELRUUTJUUR))
                {
                    if ((velement as VELRUUTJUUR).TooKursorPunktist(ref nElemendiLoendur, ptPunkt, ref nKursor))
                    {
                        return true;
                    }
                }
                else if (velement.GetType() == typeof(VELSULG))
                {
                    if ((velement as VELSULG).TooKursorPunktist(ref nElemendiLoendur, ptPunkt, ref nKursor))
                    {
                        return true;
                    }
                }
            }

            // The second list is tested only if no box in the first list or its nested children
            // held the point.
            for (int i = 0; i < m_arrELEMENT2.Count; i++)
            {
                VELEMENT velement = m_arrELEMENT2[i];
                if (velement.GetType() == typeof(VELMÄRK) || velement.GetType() == typeof(VELENTER))
                {
                    Rectangle cKast = new Rectangle(velement.m_ptPositsioon, velement.m_cSuurus);
                    if (cKast.Contains(ptPunkt))
                    {
                        nKursor = nElemendiLoendur;
                        return true;
                    }
                }
                nElemendiLoendur++;

                if (velement.GetType() == typeof(VELASTE))
                {
                    if ((velement as VELASTE).TooKursorPunktist(ref nElemendiLoendur, ptPunkt, ref nKursor))
                    {
                        return true;
                    }
                }
                else if (velement.GetType() == typeof(VELJUUR))
                {
                    if ((velement as VELJUUR).TooKursorPunktist(ref nElemendiLoendur, ptPunkt, ref nKursor))
                    {
                        return true;
                    }
                }
                else if (velement.GetType() == typeof(VELMURD))
                {
                    if ((velement as VELMURD).TooKursorPunktist(ref nElemendiLoendur, ptPunkt, ref nKursor))
                    {
                        return true;
                    }
                }
                else if (velement.GetType() == typeof(VELRUUTJUUR))
                {
                    if ((velement as VELRUUTJUUR).TooKursorPunktist(ref nElemendiLoendur, ptPunkt, ref nKursor))
                    {
                        return true;
                    }
                }
                else if (velement.GetType() == typeof(VELSULG))
                {
                    if ((velement as VELSULG).TooKursorPunktist(ref nElemendiLoendur, ptPunkt, ref nKursor))
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Removes the element at position nKursor and returns true, unless that element is the
        /// last one of its list, which is kept. In that case the search carries on past it and ends
        /// with false, since later positions cannot equal nKursor.
        /// </summary>
        public bool KustutaElement(ref int nElemendiLoendur, int nKursor)
        {
            for (int i = 0; i < m_arrELEMENT1.Count; i++)
            {
                VELEMENT velement = m_arrELEMENT1[i];
                if (nElemendiLoendur == nKursor)
                {
                    // The last slot is protected, so this method can never empty a list. Example:
                    // in [a, b, VELENTER], a and b can be removed but the VELENTER cannot.
                    if (i != m_arrELEMENT1.Count - 1)
                    {
                        // The element goes together with everything nested in it. nKursor is
                        // passed by value and is not changed, so afterwards it names whatever
                        // element slid into this slot.
                        m_arrELEMENT1.RemoveAt(i);

                        return true;
                    }
                }
                // The counter moves on even when the protected last element matched, so no later
                // element can match the same position.
                nElemendiLoendur++;

                if (velement.GetType() == typeof(VELASTE))
                {
                    if ((velement as VELASTE).KustutaElement(ref nElemendiLoendur, nKursor))
                    {
                        return true;
                    }
                }
                else if (velement.GetType() == typeof(VELJUUR))
                {
                    if ((velement as VELJUUR).KustutaElement(ref nElemendiLoendur, nKursor))
                    {
                        return true;
                    }
                }
                else if (velement.GetType() == typeof(VELMURD))
                {
                    if ((velement as VELMURD).KustutaElement(ref nElemendiLoendur, nKursor))
                    {
                        return true;
                    }
                }
                else if (velement.GetType() == typeof(VELRUUTJUUR))
                {
                    if ((velement as VELRUUTJUUR).KustutaElement(ref nElemendiLoendur, nKursor))
                    {
                        return true;
                    }
                }
                else if (velement.GetType() == typeof(VELSULG))
                {
                    if ((velement as VELSULG).KustutaElement(ref nElemendiLoendur, nKursor))
                    {
                        return true;
                    }
                }
            }

            // The second list gets the same protection for its last entry.
            for (int i = 0; i < m_arrELEMENT2.Count; i++)
            {
                VELEMENT velement = m_arrELEMENT2[i];
                if (nElemendiLoendur == nKursor)
                {
                    if (i != m_arrELEMENT2.Count - 1)
                    {
                        m_arrELEMENT2.RemoveAt(i);

                        return true;
                    }
                }
                nElemendiLoendur++;

                if (velement.GetType() == typeof(VELASTE))
                {
                    if ((velement as VELASTE).KustutaElement(ref nElemendiLoendur, nKursor))
                    {
                        return true;
                    }
                }
                else if (velement.GetType() == typeof(VELJUUR))
                {
                    if ((velement as VELJUUR).KustutaElement(ref nElemendiLoendur, nKursor))
                    {
                        return true;
                    }
                }
                else if (velement.GetType() == typeof(VELMURD))
                {
                    if ((velement as VELMURD).KustutaElement(ref nElemendiLoendur, nKursor))
                    {
                        return true;
                    }
                }
                else if (velement.GetType() == typeof(VELRUUTJUUR))
                {
                    if ((velement as VELRUUTJUUR).KustutaElement(ref nElemendiLoendur, nKursor))
                    {
                        return true;
                    }
                }
                else if (velement.GetType() == typeof(VELSULG))
                {
                    if ((velement as VELSULG).KustutaElement(ref nElemendiLoendur, nKursor))
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Finds the element at position nKursor and returns it through ValituElement. That element
        /// can be a container, because a container's own position comes before its children's.
        /// </summary>
        public bool TooElement(ref int nElemendiLoendur, int nKursor, ref VELEMENT ValituElement)
        {
            for (int i = 0; i < m_arrELEMENT1.Count; i++)
            {
                VELEMENT velement = m_arrELEMENT1[i];
                // A container is checked at its own position before the recursion looks at its
                // children, so nKursor equal to that position returns the container itself.
                if (nElemendiLoendur == nKursor)
                {
                    ValituElement = velement;
                    return true;
                }
                nElemendiLoendur++;

                if (velement.GetType() == typeof(VELASTE))
                {
                    if ((velement as VELASTE).TooElement(ref nElemendiLoendur, nKursor, ref ValituElement))
                    {
                        return true;
                    }
                }
                else if (velement.GetType() == typeof(VELJUUR))
                {
                    if ((velement as VELJUUR).TooElement(ref nElemendiLoendur, nKursor, ref ValituElement))
                    {
                        return true;
                    }
                }
                else if (velement.GetType() == typeof(VELMURD))
                {
                    if ((velement as VELMURD).TooElement(ref nElemendiLoendur, nKursor, ref ValituElement))
                    {
                        return true;
                    }
                }
                else if (velement.GetType() == typeof(VELRUUTJUUR))
                {
                    if ((velement as VELRUUTJUUR).TooElement(ref nElemendiLoendur, nKursor, ref ValituElement))
                    {
                        return true;
                    }
                }
                else if (velement.GetType() == typeof(VELSULG))
                {
                    if ((velement as VELSULG).TooElement(ref nElemendiLoendur, nKursor, ref ValituElement))
                    {
                        return true;
                    }
                }
            }

            for (int i = 0; i < m_arrELEMENT2.Count; i++)
            {
                VELEMENT velement = m_arrELEMENT2[i];
                if (nElemendiLoendur == nKursor)
                {
                    ValituElement = velement;
                    return true;
                }
                nElemendiLoendur++;

                if (velement.GetType() == typeof(VELASTE))
                {
                    if ((velement as VELASTE).TooElement(ref nElemendiLoendur, nKursor, ref ValituElement))
                    {
                        return true;
                    }
                }
                else if (velement.GetType() == typeof(VELJUUR))
                {
                    if ((velement as VELJUUR).TooElement(ref nElemendiLoendur, nKursor, ref ValituElement))
                    {
                        return true;
                    }
                }
                else if (velement.GetType() == typeof(VELMURD))
                {
                    if ((velement as VELMURD).TooElement(ref nElemendiLoendur, nKursor, ref ValituElement))
                    {
                        return true;
                    }
                }
                else if (velement.GetType() == typeof(VELRUUTJUUR))
                {
                    if ((velement as VELRUUTJUUR).TooElement(ref nElemendiLoendur, nKursor, ref ValituElement))
                    {
                        return true;
                    }
                }
                else if (velement.GetType() == typeof(VELSULG))
                {
                    if ((velement as VELSULG).TooElement(ref nElemendiLoendur, nKursor, ref ValituElement))
                    {
                        return true;
                    }
                }
            }

            // When false, ValituElement is left as the caller passed it, and nElemendiLoendur is
            // one past this block's last position.
            return false;
        }

        /// <summary>
        /// Applies one formatting change to the m_KIRI of every element at positions in [n1, n2),
        /// containers included, then recurses so nested children in range change as well. The value
        /// is taken from vorming.m_oVäärtus.ToString() and parsed according to the kind. Text that
        /// does not parse makes int.Parse or bool.Parse throw a FormatException partway through the
        /// range.
        /// </summary>
        public void VormindaElement(ref int nElemendiLoendur, int n1, int n2, VVORMING vorming)
        {
            for (int i = 0; i < m_arrELEMENT1.Count; i++)
            {
                VELEMENT velement = m_arrELEMENT1[i];
                if (nElemendiLoendur >= n1 && nElemendiLoendur < n2)
                {
                    // Kinds not listed in the switch leave the element unchanged; the counter
                    // still advances.
                    switch (vorming.m_TÜÜP)
                    {
                        case VVORMING.VTÜÜP.Kirjatüüp:
                            // The font name is stored as the value's text with no check.
                            velement.m_KIRI.m_strKirjatüüp = vorming.m_oVäärtus.ToString();
                            break;
                        case VVORMING.VTÜÜP.Suurus:
                            // The size comes from the value's text, so a boxed int and a digit
                            // string work the same way.
                            velement.m_KIRI.m_nSuurus = int.Parse(vorming.m_oVäärtus.ToString());
                            break;
                        case VVORMING.VTÜÜP.Paks:
                            // bool.Parse accepts "True" or "False" in any letter case, which is
                            // the text a boxed bool gives.
                            velement.m_KIRI.m_bPaks = bool.Parse(vorming.m_oVäärtus.ToString());
                            break;
                        case VVORMING.VTÜÜP.Kaldkiri:
                            velement.m_KIRI.m_bKaldkiri = bool.Parse(vorming.m_oVäärtus.ToString());
                            break;
                        case VVORMING.VTÜÜP.Allakriipsutama:
                            velement.m_KIRI.m_bAllakriipsutatud = bool.Parse(vorming.m_oVäärtus.ToString());
                            break;
                        case VVORMING.VTÜÜP.Läbikriipsutama:
                            velement.m_KIRI.m_bLäbikriipsutatud = bool.Parse(vorming.m_oVäärtus.ToString());
                            break;
                        case VVORMING.VTÜÜP.Ülaindeks:
                            velement.m_KIRI.m_bÜlaindeks = bool.Parse(vorming.m_oVäärtus.ToString());
                            // Setting one of the two index flags on clears the other, so this
                            // method never leaves both set; setting a flag off leaves the other
                            // flag as it is.
                            if (velement.m_KIRI.m_bÜlaindeks)
                            {
                                velement.m_KIRI.m_bAlaindeks = false;
                            }
                            break;
                        case VVORMING.VTÜÜP.Alaindeks:
                            velement.m_KIRI.m_bAlaindeks = bool.Parse(vorming.m_oVäärtus.ToString());
                            if (velement.m_KIRI.m_bAlaindeks)
                            {
                                velement.m_KIRI.m_bÜlaindeks = false;
                            }
                            break;
                        case VVORMING.VTÜÜP.Kirjavärv:
                            // The parsed integer is read by ColorTranslator.FromWin32 as a Win32
                            // colour value with red in the low byte, then green, then blue.
                            // Example: 255 gives pure red.
                            velement.m_KIRI.m_clKirjavärv = ColorTranslator.FromWin32(int.Parse(vorming.m_oVäärtus.ToString()));
                            break;
                        case VVORMING.VTÜÜP.Kiri:
                            // The as cast gives null when m_oVäärtus has any other type, and that
                            // null is what Säti receives.
                            velement.m_KIRI.Säti(vorming.m_oVäärtus as EvtaRix.objekt.ELEMENTKIRI);
                            break;
                    }
                }
                nElemendiLoendur++;

                if (velement.GetType() == typeof(VELASTE))
                {
                    (velement as VELASTE).VormindaElement(ref nElemendiLoendur, n1, n2, vorming);
                }
                else if (velement.GetType() == typeof(VELJUUR))
                {
                    (velement as VELJUUR).VormindaElement(ref nElemendiLoendur, n1, n2, vorming);
                }
                else if (velement.GetType() == typeof(VELMURD))
                {
                    (velement as VELMURD).VormindaElement(ref nElemendiLoendur, n1, n2, vorming);
                }
                else if (velement.GetType() == typeof(VELRUUTJUUR))
                {
                    (velement as VELRUUTJUUR).VormindaElement(ref nElemendiLoendur, n1, n2, vorming);
                }
                else if (velement.GetType() == typeof(VELSULG))
                {
                    (velement as VELSULG).VormindaElement(ref nElemendiLoendur, n1, n2, vorming);
                }
            }

            // The second list uses the same rules, with positions continuing after the first list.
            for (int i = 0; i < m_arrELEMENT2.Count; i++)
            {
                VELEMENT velement = m_arrELEMENT2[i];
                if (nElemendiLoendur >= n1 && nElemendiLoendur < n2)
                {
                    switch (vorming.m_TÜÜP)
                    {
                        case VVORMING.VTÜÜP.Kirjatüüp:
                            velement.m_KIRI.m_strKirjatüüp = vorming.m_oVäärtus.ToString();
                            break;
                        case VVORMING.VTÜÜP.Suurus:
                            velement.m_KIRI.m_nSuurus = int.Parse(vorming.m_oVäärtus.ToString());
                            break;
                        case VVORMING.VTÜÜP.Paks:
                            velement.m_KIRI.m_bPaks = bool.Parse(vorming.m_oVäärtus.ToString());
                            break;
                        case VVORMING.VTÜÜP.Kaldkiri:
                            velement.m_KIRI.m_bKaldkiri = bool.Parse(vorming.m_oVäärtus.ToString());
                            break;
                        case VVORMING.VTÜÜP.Allakriipsutama:
                            velement.m_KIRI.m_bAllakriipsutatud = bool.Parse(vorming.m_oVäärtus.ToString());
                            break;
                        case VVORMING.VTÜÜP.Läbikriipsutama:
                            velement.m_KIRI.m_bLäbikriipsutatud = bool.Parse(vorming.m_oVäärtus.ToString());
                            break;
                        case VVORMING.VTÜÜP.Ülaindeks:
                            velement.m_KIRI.m_bÜlaindeks = bool.Parse(vorming.m_oVäärtus.ToString());
                            if (velement.m_KIRI.m_bÜlaindeks)
                            {
                                velement.m_KIRI.m_bAlaindeks = false;
                            }
                            break;
                        case VVORMING.VTÜÜP.Alaindeks:
                            velement.m_KIRI.m_bAlaindeks = bool.Parse(vorming.m_oVäärtus.ToString());
                            if (velement.m_KIRI.m_bAlaindeks)
                            {
                                velement.m_KIRI.m_bÜlaindeks = false;
                            }
                            break;
                        case VVORMING.VTÜÜP.Kirjavärv:
                            velement.m_KIRI.m_clKirjavärv = ColorTranslator.FromWin32(int.Parse(vorming.m_oVäärtus.ToString()));
                            break;
                        case VVORMING.VTÜÜP.Kiri:
                            velement.m_KIRI.Säti(vorming.m_oVäärtus as EvtaRix.objekt.ELEMENTKIRI);
                            break;
                    }
                }
                nElemendiLoendur++;

                if (velement.GetType() == typeof(VELASTE))
                {
                    (velement as VELASTE).VormindaElement(ref nElemendiLoendur, n1, n2, vorming);
                }
                else if (velement.GetType() == typeof(VELJUUR))
                {
                    (velement as VELJUUR).VormindaElement(ref nElemendiLoendur, n1, n2, vorming);
                }
                else if (velement.GetType() == typeof(VELMURD))
                {
                    (velement as VELMURD).VormindaElement(ref nElemendiLoendur, n1, n2, vorming);
                }
                else if (velement.GetType() == typeof(VELRUUTJUUR))
                {
                    (velement as VELRUUTJUUR).VormindaElement(ref nElemendiLoendur, n1, n2, vorming);
                }
                else if (velement.GetType() == typeof(VELSULG))
                {
                    (velement as VELSULG).VormindaElement(ref nElemendiLoendur, n1, n2, vorming);
                }
            }
        }

        /// <summary>
        /// Inserts one new mark per character of strSümbolid before the element at position
        /// nKursor, keeping the characters' order, and returns true; false means no element holds
        /// that position. arrKirjatüübid is read in parallel with the string and must have at least
        /// as many entries as the string has characters, or an IndexOutOfRangeException is thrown.
        /// </summary>
        public bool LisaSümbolid(string strSümbolid, string[] arrKirjatüübid,
            ref int nElemendiLoendur, int nSuum, ref int nKursor, ref int nShiftKursor)
        {
            for (int i = 0; i < m_arrELEMENT1.Count; i++)
            {
                VELEMENT velement = m_arrELEMENT1[i];
                if (nElemendiLoendur == nKursor)
                {
                    // Inserting at i + k keeps the string's order ahead of the cursor element.
                    // Example: "ab" at index 2 puts a at 2 and b at 3, and moves the cursor
                    // element to 4. An empty string inserts nothing and still returns true with
                    // nKursor unchanged.
                    for (int k = 0; k < strSümbolid.Length; k++)
                    {
                        VELMÄRK velmärk = new VELMÄRK();
                        velmärk.m_KIRI = velement.m_KIRI.Clone() as VKIRI;
                        // The font name is replaced per character after the clone, so characters
                        // can use different fonts while taking every other setting from the cursor
                        // element.
                        velmärk.m_KIRI.m_strKirjatüüp = arrKirjatüübid[k];
                        velmärk.m_sMärk = strSümbolid[k];
                        // Each mark is measured at once so it has a size before the next layout
                        // pass.
                        velmärk.ArvutaSuurus(nSuum);

                        m_arrELEMENT1.Insert(i + k, velmärk);
                        // nKursor rises once per character and nShiftKursor follows it. After the
                        // loop both name the original cursor element, now at the old position plus
                        // the string's length.
                        nKursor++;
                        nShiftKursor = nKursor;
                    }

                    return true;
                }
                nElemendiLoendur++;

                if (velement.GetType() == typeof(VELASTE))
                {
                    if ((velement as VELASTE).LisaSümbolid(strSümbolid, arrKirjatüübid,
                            ref nElemendiLoendur, nSuum, ref nKursor, ref nShiftKursor))
                    {
                        return true;
                    }
                }
                else if (velement.GetType() == typeof(VELJUUR))
                {
                    if ((velement as VELJUUR).LisaSümbolid(strSümbolid, arrKirjatüübid,
                            ref nElemendiLoendur, nSuum, ref nKursor, ref nShiftKursor))
                    {
                        return true;
                    }
                }
                else if (velement.GetType() == typeof(VELMURD))
                {
                    if ((velement as VELMURD).LisaSümbolid(strSümbolid, arrKirjatüübid,
                            ref nElemendiLoendur, nSuum, ref nKursor, ref nShiftKursor))
                    {
                        return true;
                    }
                }
                else if (velement.GetType() == typeof(VELRUUTJUUR))
                {
                    if ((velement as VELRUUTJUUR).LisaSümbolid(strSümbolid, arrKirjatüübid,
                            ref nElemendiLoendur, nSuum, ref nKursor, ref nShiftKursor))
                    {
                        return true;
                    }
                }
                else if (velement.GetType() == typeof(VELSULG))
                {
                    if ((velement as VELSULG).LisaSümbolid(strSümbolid, arrKirjatüübid,
                            ref nElemendiLoendur, nSuum, ref nKursor, ref nShiftKursor))
                    {
                        return true;
                    }
                }
            }

            // The second list is searched only when the cursor position lies beyond the first list
            // and its nested children.
            for (int i = 0; i < m_arrELEMENT2.Count; i++)
            {
                VELEMENT velement = m_arrELEMENT2[i];
                if (nElemendiLoendur == nKursor)
                {
                    for (int k = 0; k < strSümbolid.Length; k++)
                    {
                        VELMÄRK velmärk = new VELMÄRK();
                        velmärk.m_KIRI = velement.m_KIRI.Clone() as VKIRI;
                        velmärk.m_KIRI.m_strKirjatüüp = arrKirjatüübid[k];
                        velmärk.m_sMärk = strSümbolid[k];
                        velmärk.ArvutaSuurus(nSuum);

                        m_arrELEMENT2.Insert(i + k, velmärk);
                        nKursor++;
                        nShiftKursor = nKursor;
                    }

                    return true;
                }
                nElemendiLoendur++;

                if (velement.GetType() == typeof(VELASTE))
                {
                    if ((velement as VELASTE).LisaSümbolid(strSümbolid, arrKirjatüübid,
                            ref nElemendiLoendur, nSuum, ref nKursor, ref nShiftKursor))
                    {
                        return true;
                    }
                }
                else if (velement.GetType() == typeof(VELJUUR))
                {
                    if ((velement as VELJUUR).LisaSümbolid(strSümbolid, arrKirjatüübid,
                            ref nElemendiLoendur, nSuum, ref nKursor, ref nShiftKursor))
                    {
                        return true;
                    }
                }
                else if (velement.GetType() == typeof(VELMURD))
                {
                    if ((velement as VELMURD).LisaSümbolid(strSümbolid, arrKirjatüübid,
                            ref nElemendiLoendur, nSuum, ref nKursor, ref nShiftKursor))
                    {
                        return true;
                    }
                }
                else if (velement.GetType() == typeof(VELRUUTJUUR))
                {
                    if ((velement as VELRUUTJUUR).LisaSümbolid(strSümbolid, arrKirjatüübid,
                            ref nElemendiLoendur, nSuum, ref nKursor, ref nShiftKursor))
                    {
                        return true;
                    }
                }
                else if (velement.GetType() == typeof(VELSULG))
                {
                    if ((velement as VELSULG).LisaSümbolid(strSümbolid, arrKirjatüübid,
                            ref nElemendiLoendur, nSuum, ref nKursor, ref nShiftKursor))
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Writes this block as text: a zero-padded five-digit index from nElementIndeks, then the
        /// first list between an opening and a closing marker, each followed by the index, then the
        /// second list the same way. Each child is written as the VEL marker, a type digit, its
        /// data and formatting text, and the VV marker; containers then append their own TooSisu.
        /// SätiSisust reads this layout back.
        /// </summary>
        public string TooSisu(ref int nElementIndeks)
        {
            // Padding to five digits: 7 becomes "00007" and 1234 becomes "01234". A value of
            // 100000 or more makes the pad count negative, and the string constructor throws
            // ArgumentOutOfRangeException.
            string strElementIndeksString = new string('0', 5 - nElementIndeks.ToString().Length) + nElementIndeks.ToString();
            // The counter is increased before any child is written, so nested blocks of this class
            // take higher indices. SätiSisust depends on each block's markers carrying its own
            // index to tell them apart from nested ones.
            nElementIndeks++;

            string strValem = strElementIndeksString;
            strValem += EvtaRix.objekt.ERA.g_strEL1a;
            strValem += strElementIndeksString;
            for (int i = 0; i < m_arrELEMENT1.Count; i++)
            {
                VELEMENT velement = m_arrELEMENT1[i];

                // Type digits written here are 1 for a mark, 2 for VELENTER, 3 for VELASTE, 4 for
                // VELJUUR, 5 for VELMURD, 6 for VELRUUTJUUR and 7 for VELSULG; SätiSisust branches
                // on the same digits.
                if (velement.GetType() == typeof(VELMÄRK))
                {
                    VELMÄRK velmärk = velement as VELMÄRK;

                    strValem += EvtaRix.objekt.ERA.g_strVEL;
                    strValem += "1";
                    // The character is written as its numeric code padded to five digits; a char
                    // is at most 65535, so five digits always fit. Example: '+' is 43 and is
                    // written as "00043".
                    int nVelmärk = (velement as VELMÄRK).m_sMärk;
                    string strVelmärk = new string('0', 5 - nVelmärk.ToString().Length) + nVelmärk.ToString();
                    strValem += strVelmärk;
                    strValem += velmärk.m_KIRI.TooSõne();
                    // VV ends the entry; SätiSisust finds the end of the formatting text by
                    // searching for VV's first character.
                    strValem += EvtaRix.objekt.ERA.g_strVV;
                }
                else if (velement.GetType() == typeof(VELENTER))
                {
                    VELENTER velEnter = velement as VELENTER;

                    strValem += EvtaRix.objekt.ERA.g_strVEL;
                    strValem += "2";
                    strValem += velEnter.m_KIRI.TooSõne();
                    strValem += EvtaRix.objekt.ERA.g_strVV;
                }
                else if (velement.GetType() == typeof(VELASTE))
                {
                    VELASTE velAste = velement as VELASTE;

                    strValem += EvtaRix.objekt.ERA.g_strVEL;
                    strValem += "3";
                    strValem += velAste.m_KIRI.TooSõne();
                    strValem += EvtaRix.objekt.ERA.g_strVV;
                    // The container's own formatting comes first and is closed by VV. The
                    // container's nested TooSisu output follows directly and begins with that
                    // container's index.
                    strValem += velAste.TooSisu(ref nElementIndeks);
                }
                else if (velement.GetType() == typeof(VELJUUR))
                {
                    VELJUUR velJuur = velement as VELJUUR;

                    strValem += EvtaRix.objekt.ERA.g_strVEL;
                    strValem += "4";
                    strValem += velJuur.m_KIRI.TooSõne();
                    strValem += EvtaRix.objekt.ERA.g_strVV;
                    strValem += velJuur.TooSisu(ref nElementIndeks);
                }
                else if (velement.GetType() == typeof(VELMURD))
                {
                    VELMURD velMurd = velement as VELMURD;

                    strValem += EvtaRix.objekt.ERA.g_strVEL;
                    strValem += "5";
                    strValem += velMurd.m_KIRI.TooSõne();
                    strValem += EvtaRix.objekt.ERA.g_strVV;
                    strValem += velMurd.TooSisu(ref nElementIndeks);
                }
                else if (velement.GetType() == typeof(VELRUUTJUUR))
                {
                    VELRUUTJUUR velRuutjuur = velement as VELRUUTJUUR;

                    strValem += EvtaRix.objekt.ERA.g_strVEL;
                    strValem += "6";
                    strValem += velRuutjuur.m_KIRI.TooSõne();
                    strValem += EvtaRix.objekt.ERA.g_strVV;
                    strValem += velRuutjuur.TooSisu(ref nElementIndeks);
                }
                else if (velement.GetType() == typeof(VELSULG))
                {
                    VELSULG velSulg = velement as VELSULG;

                    strValem += EvtaRix.objekt.ERA.g_strVEL;
                    strValem += "7";
                    strValem += velSulg.m_KIRI.TooSõne();
                    strValem += EvtaRix.objekt.ERA.g_strVV;
                    strValem += velSulg.TooSisu(ref nElementIndeks);
                }
            }
            // The closing marker with this block's index ends the first list.
            strValem += EvtaRix.objekt.ERA.g_strEL1l;
            strValem += strElementIndeksString;

            // The second list opens with the same index, so both halves of one block share it.
            strValem += EvtaRix.objekt.ERA.g_strEL2a;
            strValem += strElementIndeksString;
            for (int i = 0; i < m_arrELEMENT2.Count; i++)
            {
                VELEMENT velement = m_arrELEMENT2[i];

                if (velement.GetType() == typeof(VELMÄRK))
                {
                    VELMÄRK velmärk = velement as VELMÄRK;

                    strValem += EvtaRix.objekt.ERA.g_strVEL;
                    strValem += "1";
                    int nVelmärk = (velement as VELMÄRK).m_sMärk;
                    string strVelmärk = new string('0', 5 - nVelmärk.ToString().Length) + nVelmärk.ToString();
                    strValem += strVelmärk;
                    strValem += velmärk.m_KIRI.TooSõne();
                    strValem += EvtaRix.objekt.ERA.g_strVV;
                }
                else if (velement.GetType() == typeof(VELENTER))
                {
                    VELENTER velEnter = velement as VELENTER;

                    strValem += EvtaRix.objekt.ERA.g_strVEL;
                    strValem += "2";
                    strValem += velEnter.m_KIRI.TooSõne();
                    strValem += EvtaRix.objekt.ERA.g_strVV;
                }
                else if (velement.GetType() == typeof(VELASTE))
                {
                    VELASTE velAste = velement as VELASTE;

                    strValem += EvtaRix.objekt.ERA.g_strVEL;
                    strValem += "3";
                    strValem += velAste.m_KIRI.TooSõne();
                    strValem += EvtaRix.objekt.ERA.g_strVV;
                    strValem += velAste.TooSisu(ref nElementIndeks);
                }
                else if (velement.GetType() == typeof(VELJUUR))
                {
                    VELJUUR velJuur = velement as VELJUUR;

                    strValem += EvtaRix.objekt.ERA.g_strVEL;
                    strValem += "4";
                    strValem += velJuur.m_KIRI.TooSõne();
                    strValem += EvtaRix.objekt.ERA.g_strVV;
                    strValem += velJuur.TooSisu(ref nElementIndeks);
                }
                else if (velement.GetType() == typeof(VELMURD))
                {
                    VELMURD velMurd = velement as VELMURD;

                    strValem += EvtaRix.objekt.ERA.g_strVEL;
                    strValem += "5";
                    strValem += velMurd.m_KIRI.TooSõne();
                    strValem += EvtaRix.objekt.ERA.g_strVV;
                    strValem += velMurd.TooSisu(ref nElementIndeks);
                }
                else if (velement.GetType() == typeof(VELRUUTJUUR))
                {
                    VELRUUTJUUR velRuutjuur = velement as VELRUUTJUUR;

                    strValem += EvtaRix.objekt.ERA.g_strVEL;
                    strValem += "6";
                    strValem += velRuutjuur.m_KIRI.TooSõne();
                    strValem += EvtaRix.objekt.ERA.g_strVV;
                    strValem += velRuutjuur.TooSisu(ref nElementIndeks);
                }
                else if (velement.GetType() == typeof(VELSULG))
                {
                    VELSULG velSulg = velement as VELSULG;

                    strValem += EvtaRix.objekt.ERA.g_strVEL;
                    strValem += "7";
                    strValem += velSulg.m_KIRI.TooSõne();
                    strValem += EvtaRix.objekt.ERA.g_strVV;
                    strValem += velSulg.TooSisu(ref nElementIndeks);
                }
            }
            strValem += EvtaRix.objekt.ERA.g_strEL2l;
            // The whole block, nested blocks included, is returned as one string, which a parent
            // appends right after this block's own entry.
            strValem += strElementIndeksString;

            return strValem;
        }

        /// <summary>
        /// Rebuilds both lists from text written by TooSisu, starting at nIndeks, which on entry
        /// points one character before this block's five-digit index; when called from here that
        /// character is the VV of the parent's entry. Both lists are cleared first, so the
        /// constructor's VELENTER entries are replaced by whatever the text holds. Sizes of the new
        /// elements are not computed here.
        /// </summary>
        public void SätiSisust(string strElemendid, ref int nIndeks, int nSuum)
        {
            nIndeks++;
            // The five characters after the skipped one are this block's index, which every
            // opening and closing marker of this block must carry.
            string strElementIndeksString = strElemendid.Substring(nIndeks, 5);

            // The index is skipped, so the scan starts right after it.
            nIndeks += 5;
            m_arrELEMENT1.Clear();
            m_arrELEMENT2.Clear();
            // bEL records which list receives parsed elements: 1 for the first, 2 for the second,
            // and 0 before the first opening marker or between the two lists.
            int bEL = 0;
            for (int i = nIndeks; i < strElemendid.Length; i++)
            {
                // Only the first character of each marker is compared, and the five characters
                // after it must equal this block's index. Markers of nested blocks carry their own
                // indices and so do not switch lists here.
                if (strElemendid[i] == EvtaRix.objekt.ERA.g_strEL1a[0] &&
                    strElemendid.Substring(i + 1, 5) == strElementIndeksString)
                {
                    bEL = 1;
                }
                else if (strElemendid[i] == EvtaRix.objekt.ERA.g_strEL1l[0] &&
                    strElemendid.Substring(i + 1, 5) == strElementIndeksString)
                {
                    bEL = 0;
                }
                else if (strElemendid[i] == EvtaRix.objekt.ERA.g_strEL2a[0] &&
                    strElemendid.Substring(i + 1, 5) == strElementIndeksString)
                {
                    bEL = 2;
                }
                else if (strElemendid[i] == EvtaRix.objekt.ERA.g_strEL2l[0] &&
                    strElemendid.Substring(i + 1, 5) == strElementIndeksString)
                {
                    // On the closing marker of the second list the scan stops, with nIndeks on the
                    // character after the marker's first character. If that marker never appears,
                    // the loop runs to the end of the text and nIndeks keeps the value it had
                    // before the loop.
                    i++;
                    nIndeks = i;

                    return;
                }

                if (bEL == 1)
                {
                    if (strElemendid[i] == EvtaRix.objekt.ERA.g_strVEL[0])
                    {
                        // The digit after the VEL character selects the element kind, with the
                        // same digits that TooSisu writes.
                        if (strElemendid[i + 1] == '1')
                        {
                            VELMÄRK velmärk = new VELMÄRK();
                            // The five digits from i + 2 give the character code, and int.Parse
                            // throws if they are not digits. Example: "00043" gives '+'.
                            velmärk.m_sMärk = (char)int.Parse(strElemendid.Substring(i + 2, 5));

                            // The formatting text runs up to the next VV character found from i.
                            // For marks it starts at i + 7, after the type digit and five code
                            // digits; for the other kinds it starts at i + 2.
                            int nLõpp = strElemendid.IndexOf(EvtaRix.objekt.ERA.g_strVV[0], i);
                            string strKIRI = strElemendid.Substring(i + 7, nLõpp - (i + 7));
                            velmärk.m_KIRI = new VKIRI();
                            velmärk.m_KIRI.SätiSõnest(strKIRI);

                            // The new mark keeps its default size until a sizing pass measures it
                            // with the text flag true.
                            m_arrELEMENT1.Add(velmärk);
                        }
                        else if (strElemendid[i + 1] == '2')
                        {
                            VELENTER velEnter = new VELENTER();

                            int nLõpp = strElemendid.IndexOf(EvtaRix.objekt.ERA.g_strVV[0], i);
                            string strKIRI = strElemendid.Substring(i + 2, nLõpp - (i + 2));
                            velEnter.m_KIRI = new VKIRI();
                            velEnter.m_KIRI.SätiSõnest(strKIRI);

                            m_arrELEMENT1.Add(velEnter);
                        }
                        else if (strElemendid[i + 1] == '3')
                        {
                            // Containers are built with nSuum before their own SätiSisust clears
                            // and refills their content.
                            VELASTE velAste = new VELASTE(nSuum);

                            int nLõpp = strElemendid.IndexOf(EvtaRix.objekt.ERA.g_strVV[0], i);
                            string strKIRI = strElemendid.Substring(i + 2, nLõpp - (i + 2));
                            velAste.m_KIRI = new VKIRI();
                            velAste.m_KIRI.SätiSõnest(strKIRI);

                            // Parsing of the nested block starts at the VV character, which the
                            // nested SätiSisust skips before it reads that block's index. i comes
                            // back inside the nested block's closing index, and this loop
                            // continues from there.
                            i = nLõpp;
                            velAste.SätiSisust(strElemendid, ref i, nSuum);

                            m_arrELEMENT1.Add(velAste);
                        }
                        else if (strElemendid[i + 1] == '4')
                        {
                            // VELJUUR's constructor gives the nested block a VELENTER in each
                            // list, which the nested SätiSisust clears before filling them.
                            VELJUUR velJuur = new VELJUUR(nSuum);

                            int nLõpp = strElemendid.IndexOf(EvtaRix.objekt.ERA.g_strVV[0], i);
                            string strKIRI = strElemendid.Substring(i + 2, nLõpp - (i + 2));
                            velJuur.m_KIRI = new VKIRI();
                            velJuur.m_KIRI.SätiSõnest(strKIRI);

                            i = nLõpp;
                            velJuur.SätiSisust(strElemendid, ref i, nSuum);

                            m_arrELEMENT1.Add(velJuur);
                        }
                        else if (strElemendid[i + 1] == '5')
                        {
                            VELMURD velMurd = new VELMURD(nSuum);

                            int nLõpp = strElemendid.IndexOf(EvtaRix.objekt.ERA.g_strVV[0], i);
                            string strKIRI = strElemendid.Substring(i + 2, nLõpp - (i + 2));
                            velMurd.m_KIRI = new VKIRI();
                            velMurd.m_KIRI.SätiSõnest(strKIRI);

                            i = nLõpp;
                            velMurd.SätiSisust(strElemendid, ref i, nSuum);

                            m_arrELEMENT1.Add(velMurd);
                        }
                        else if (strElemendid[i + 1] == '6')
                        {
                            VELRUUTJUUR velRuutjuur = new VELRUUTJUUR(nSuum);

                            int nLõpp = strElemendid.IndexOf(EvtaRix.objekt.ERA.g_strVV[0], i);
                            string strKIRI = strElemendid.Substring(i + 2, nLõpp - (i + 2));
                            velRuutjuur.m_KIRI = new VKIRI();
                            velRuutjuur.m_KIRI.SätiSõnest(strKIRI);

                            i = nLõpp;
                            velRuutjuur.SätiSisust(strElemendid, ref i, nSuum);

                            m_arrELEMENT1.Add(velRuutjuur);
                        }
                        else if (strElemendid[i + 1] == '7')
                        {
                            VELSULG velSulg = new VELSULG(nSuum);

                            int nLõpp = strElemendid.IndexOf(EvtaRix.objekt.ERA.g_strVV[0], i);
                            string strKIRI = strElemendid.Substring(i + 2, nLõpp - (i + 2));
                            velSulg.m_KIRI = new VKIRI();
                            velSulg.m_KIRI.SätiSõnest(strKIRI);

                            i = nLõpp;
                            velSulg.SätiSisust(strElemendid, ref i, nSuum);

                            m_arrELEMENT1.Add(velSulg);
                        }
                    }
                }

                // Entries after the second list's opening marker go to m_arrELEMENT2 with the same
                // per-type rules.
                if (bEL == 2)
                {
                    if (strElemendid[i] == EvtaRix.objekt.ERA.g_strVEL[0])
                    {
                        if (strElemendid[i + 1] == '1')
                        {
                            VELMÄRK velmärk = new VELMÄRK();
                            velmärk.m_sMärk = (char)int.Parse(strElemendid.Substring(i + 2, 5));

                            int nLõpp = strElemendid.IndexOf(EvtaRix.objekt.ERA.g_strVV[0], i);
                            string strKIRI = strElemendid.Substring(i + 7, nLõpp - (i + 7));
                            velmärk.m_KIRI = new VKIRI();
                            velmärk.m_KIRI.SätiSõnest(strKIRI);

                            m_arrELEMENT2.Add(velmärk);
                        }
                        else if (strElemendid[i + 1] == '2')
                        {
                            VELENTER velEnter = new VELENTER();

                            int nLõpp = strElemendid.IndexOf(EvtaRix.objekt.ERA.g_strVV[0], i);
                            string strKIRI = strElemendid.Substring(i + 2, nLõpp - (i + 2));
                            velEnter.m_KIRI = new VKIRI();
                            velEnter.m_KIRI.SätiSõnest(strKIRI);

                            m_arrELEMENT2.Add(velEnter);
                        }
                        else if (strElemendid[i + 1] == '3')
                        {
                            VELASTE velAste = new VELASTE(nSuum);

                            int nLõpp = strElemendid.IndexOf(EvtaRix.objekt.ERA.g_strVV[0], i);
                            string strKIRI = strElemendid.Substring(i + 2, nLõpp - (i + 2));
                            velAste.m_KIRI = new VKIRI();
                            velAste.m_KIRI.SätiSõnest(strKIRI);

                            i = nLõpp;
                            velAste.SätiSisust(strElemendid, ref i, nSuum);

                            m_arrELEMENT2.Add(velAste);
                        }
                        else if (strElemendid[i + 1] == '4')
                        {
                            VELJUUR velJuur = new VELJUUR(nSuum);

                            int nLõpp = strElemendid.IndexOf(EvtaRix.objekt.ERA.g_strVV[0], i);
                            string strKIRI = strElemendid.Substring(i + 2, nLõpp - (i + 2));
                            velJuur.m_KIRI = new VKIRI();
                            velJuur.m_KIRI.SätiSõnest(strKIRI);

                            i = nLõpp;
                            velJuur.SätiSisust(strElemendid, ref i, nSuum);

                            m_arrELEMENT2.Add(velJuur);
                        }
                        else if (strElemendid[i + 1] == '5')
                        {
                            VELMURD velMurd = new VELMURD(nSuum);

                            int nLõpp = strElemendid.IndexOf(EvtaRix.objekt.ERA.g_strVV[0], i);
                            string strKIRI = strElemendid.Substring(i + 2, nLõpp - (i + 2));
                            velMurd.m_KIRI = new VKIRI();
                            velMurd.m_KIRI.SätiSõnest(strKIRI);

                            i = nLõpp;
                            velMurd.SätiSisust(strElemendid, ref i, nSuum);

                            m_arrELEMENT2.Add(velMurd);
                        }
                        else if (strElemendid[i + 1] == '6')
                        {
                            VELRUUTJUUR velRuutjuur = new VELRUUTJUUR(nSuum);

                            int nLõpp = strElemendid.IndexOf(EvtaRix.objekt.ERA.g_strVV[0], i);
                            string strKIRI = strElemendid.Substring(i + 2, nLõpp - (i + 2));
                            velRuutjuur.m_KIRI = new VKIRI();
                            velRuutjuur.m_KIRI.SätiSõnest(strKIRI);

                            i = nLõpp;
                            velRuutjuur.SätiSisust(strElemendid, ref i, nSuum);

                            m_arrELEMENT2.Add(velRuutjuur);
                        }
                        else if (strElemendid[i + 1] == '7')
                        {
                            VELSULG velSulg = new VELSULG(nSuum);

                            int nLõpp = strElemendid.IndexOf(EvtaRix.objekt.ERA.g_strVV[0], i);
                            string strKIRI = strElemendid.Substring(i + 2, nLõpp - (i + 2));
                            velSulg.m_KIRI = new VKIRI();
                            velSulg.m_KIRI.SätiSõnest(strKIRI);

                            i = nLõpp;
                            velSulg.SätiSisust(strElemendid, ref i, nSuum);

                            m_arrELEMENT2.Add(velSulg);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Appends to strLõikelaud the characters of the marks at positions in [n1, n2), descending
        /// into containers so marks inside them are included too. Containers themselves and
        /// VELENTER entries add nothing, so the copied text has no structure. Example: selecting a,
        /// + and b in the first list appends "a+b".
        /// </summary>
        public void RedigeeriKopeeri(ref int nElemendiLoendur, int n1, int n2, ref string strLõikelaud)
        {
            for (int i = 0; i < m_arrELEMENT1.Count; i++)
            {
                VELEMENT velement = m_arrELEMENT1[i];
                if (nElemendiLoendur >= n1 && nElemendiLoendur < n2)
                {
                    if (velement.GetType() == typeof(VELMÄRK))
                    {
                        // m_sMärk is a char, so += appends the character itself, not its numeric
                        // code.
                        strLõikelaud += (velement as VELMÄRK).m_sMärk;
                    }
                }
                nElemendiLoendur++;

                if (velement.GetType() == typeof(VELASTE))
                {
                    (velement as VELASTE).RedigeeriKopeeri(ref nElemendiLoendur, n1, n2, ref strLõikelaud);
                }
                else if (velement.GetType() == typeof(VELJUUR))
                {
                    (velement as VELJUUR).RedigeeriKopeeri(ref nElemendiLoendur, n1, n2, ref strLõikelaud);
                }
                else if (velement.GetType() == typeof(VELMURD))
                {
                    (velement as VELMURD).RedigeeriKopeeri(ref nElemendiLoendur, n1, n2, ref strLõikelaud);
                }
                else if (velement.GetType() == typeof(VELRUUTJUUR))
                {
                    (velement as VELRUUTJUUR).RedigeeriKopeeri(ref nElemendiLoendur, n1, n2, ref strLõikelaud);
                }
                else if (velement.GetType() == typeof(VELSULG))
                {
                    (velement as VELSULG).RedigeeriKopeeri(ref nElemendiLoendur, n1, n2, ref strLõikelaud);
                }
            }

            // The second list's marks follow the first list's in the copied text.
            for (int i = 0; i < m_arrELEMENT2.Count; i++)
            {
                VELEMENT velement = m_arrELEMENT2[i];
                if (nElemendiLoendur >= n1 && nElemendiLoendur < n2)
                {
                    if (velement.GetType() == typeof(VELMÄRK))
                    {
                        strLõikelaud += (velement as VELMÄRK).m_sMärk;
                    }
                }
                nElemendiLoendur++;

                if (velement.GetType() == typeof(VELASTE))
                {
                    (velement as VELASTE).RedigeeriKopeeri(ref nElemendiLoendur, n1, n2, ref strLõikelaud);
                }
                else if (velement.GetType() == typeof(VELJUUR))
                {
                    (velement as VELJUUR).RedigeeriKopeeri(ref nElemendiLoendur, n1, n2, ref strLõikelaud);
                }
                else if (velement.GetType() == typeof(VELMURD))
                {
                    (velement as VELMURD).RedigeeriKopeeri(ref nElemendiLoendur, n1, n2, ref strLõikelaud);
                }
                else if (velement.GetType() == typeof(VELRUUTJUUR))
                {
                    (velement as VELRUUTJUUR).RedigeeriKopeeri(ref nElemendiLoendur, n1, n2, ref strLõikelaud);
                }
                else if (velement.GetType() == typeof(VELSULG))
                {
                    (velement as VELSULG).RedigeeriKopeeri(ref nElemendiLoendur, n1, n2, ref strLõikelaud);
                }
            }
        }

        /// <summary>
        /// Appends this block to strRehkendus in the calculation-text form: an opening marker, then
        /// the first list between JUUR1 and JUUR2 markers, then the second list between JUUR3 and
        /// JUUR4 markers, each marker followed by the same index. Operators become marker strings,
        /// known function names become a function marker with a three-digit code, other marks are
        /// written as their characters, and VELENTER adds nothing.
        /// </summary>
        public void PaneRehkendusse(ref string strRehkendus, EvtaRix.dokument.element.LOENDURID loendurid)
        {
            // The index is read from loendurid.m_nJuurLoendur and increased before the children
            // are written, so nested blocks of this class get later numbers. LisaRehkendus finds
            // each block's markers by index alone. Example: a counter of 3 writes "00003" here and
            // leaves 4 for the next such block.
            string strINDEKSSTRING = new string('0', 5 - loendurid.m_nJuurLoendur.ToString().Length) + loendurid.m_nJuurLoendur.ToString();
            loendurid.m_nJuurLoendur++;

            // The opening marker and the first list's marker both carry the same index.
            strRehkendus += EvtaRix.objekt.ERA.g_strJUUR + strINDEKSSTRING;

            strRehkendus += EvtaRix.objekt.ERA.g_strJUUR1 + strINDEKSSTRING;

            for (int i = 0; i < m_arrELEMENT1.Count; i++)
            {
                VELEMENT velement = m_arrELEMENT1[i];
                if (velement.GetType() == typeof(VELMÄRK))
                {
                    VELMÄRK velMärk = velement as VELMÄRK;
                    // The five operator characters are replaced by their own marker strings
                    // instead of being written literally.
                    if (velMärk.m_sMärk == '*')
                    {
                        strRehkendus += EvtaRix.objekt.ERA.g_strKORDA;
                    }
                    else if (velMärk.m_sMärk == '/')
                    {
                        strRehkendus += EvtaRix.objekt.ERA.g_strJAGADA;
                    }
                    else if (velMärk.m_sMärk == '+')
                    {
                        strRehkendus += EvtaRix.objekt.ERA.g_strLIITA;
                    }
                    else if (velMärk.m_sMärk == '-')
                    {
                        strRehkendus += EvtaRix.objekt.ERA.g_strLAHUTADA;
                    }
                    else if (velMärk.m_sMärk == '=')
                    {
                        strRehkendus += EvtaRix.objekt.ERA.g_strVÕRDUB;
                    }
                    else
                    {
                        // Longest match first: four-letter names are tried before three- and
                        // two-letter ones, so a run like "cosr" is not read as "cos" followed by
                        // r. All name matching ignores letter case.
                        List<VELEMENT> arrELEMENT = m_arrELEMENT1;

                        bool bFunktsioon = false;
                        // This test needs index i + 4 to exist, one element past the four letters.
                        // The three-letter test below likewise needs i + 3 and the two-letter test
                        // i + 2. Example: s, i, n, x, VELENTER (5 elements) at i 0 passes the
                        // four-letter length test, fails on "sinx", then matches "sin".
                        if (arrELEMENT.Count - 1 >= i + 4)
                        {
                            if (arrELEMENT[i].GetType() == typeof(VELMÄRK) &&
                                arrELEMENT[i + 1].GetType() == typeof(VELMÄRK) &&
                                arrELEMENT[i + 2].GetType() == typeof(VELMÄRK) &&
                                arrELEMENT[i + 3].GetType() == typeof(VELMÄRK))
                            {
                                string strFunktsioon = (arrELEMENT[i] as VELMÄRK).m_sMärk.ToString() +
                                    (arrELEMENT[i + 1] as VELMÄRK).m_sMärk.ToString() +
                                    (arrELEMENT[i + 2] as VELMÄRK).m_sMärk.ToString() +
                                    (arrELEMENT[i + 3] as VELMÄRK).m_sMärk.ToString();
                                if (strFunktsioon.Equals("COSR", StringComparison.OrdinalIgnoreCase))
                                {
                                    // The code always has three digits, so LisaRehkendus reads a
                                    // fixed width after the marker; its switch maps the same
                                    // numbers back to lower-case names.
                                    strRehkendus += EvtaRix.objekt.ERA.g_strFUNKTSIOON + "002";
                                    bFunktsioon = true;
                                }
                                else if (strFunktsioon.Equals("SINR", StringComparison.OrdinalIgnoreCase))
                                {
                                    strRehkendus += EvtaRix.objekt.ERA.g_strFUNKTSIOON + "003";
                                    bFunktsioon = true;
                                }
                                else if (strFunktsioon.Equals("TANR", StringComparison.OrdinalIgnoreCase))
                                {
                                    strRehkendus += EvtaRix.objekt.ERA.g_strFUNKTSIOON + "004";
                                    bFunktsioon = true;
                                }
                            }
                            if (bFunktsioon)
                            {
                                // Skips the rest of the name: i moves to the last letter, and the
                                // loop's own i++ steps past it. Example: a four-letter match at 0
                                // leaves i at 3, and the next iteration reads element 4.
                                i += 3;
                            }
                        }

                        // Tried only when no four-letter name matched, with the length test using
                        // the same i.
                        if (!bFunktsioon && arrELEMENT.Count - 1 >= i + 3)
                        {
                            if (arrELEMENT[i].GetType() == typeof(VELMÄRK) &&
                                arrELEMENT[i + 1].GetType() == typeof(VELMÄRK) &&
                                arrELEMENT[i + 2].GetType() == typeof(VELMÄRK))
                            {
                                string strFunktsioon = (arrELEMENT[i] as VELMÄRK).m_sMärk.ToString() +
                                    (arrELEMENT[i + 1] as VELMÄRK).m_sMärk.ToString() +
                                    (arrELEMENT[i + 2] as VELMÄRK).m_sMärk.ToString();

                                if (strFunktsioon.Equals("ABS", StringComparison.OrdinalIgnoreCase))
                                {
                                    strRehkendus += EvtaRix.objekt.ERA.g_strFUNKTSIOON + "001";
                                    bFunktsioon = true;
                                }
                                else if (strFunktsioon.Equals("COS", StringComparison.OrdinalIgnoreCase))
                                {
                                    strRehkendus += EvtaRix.objekt.ERA.g_strFUNKTSIOON + "005";
                                    bFunktsioon = true;
                                }
                                else if (strFunktsioon.Equals("SIN", StringComparison.OrdinalIgnoreCase))
                                {
                                    strRehkendus += EvtaRix.objekt.ERA.g_strFUNKTSIOON + "006";
                                    bFunktsioon = true;
                                }
                                else if (strFunktsioon.Equals("TAN", StringComparison.OrdinalIgnoreCase))
                                {
                                    strRehkendus += EvtaRix.objekt.ERA.g_strFUNKTSIOON + "007";
                                    bFunktsioon = true;
                                }
                                else if (strFunktsioon.Equals("EXP", StringComparison.OrdinalIgnoreCase))
                                {
                                    strRehkendus += EvtaRix.objekt.ERA.g_strFUNKTSIOON + "008";
                                    bFunktsioon = true;
                                }
                                else if (strFunktsioon.Equals("LOG", StringComparison.OrdinalIgnoreCase))
                                {
                                    strRehkendus += EvtaRix.objekt.ERA.g_strFUNKTSIOON + "009";
                                    bFunktsioon = true;
                                }
                            }
                            if (bFunktsioon)
                            {
                                // In the earlier example, "sin" at 0 writes code 006 and sets i to
                                // 2, so the loop resumes at x.
                                i += 2;
                            }
                        }

                        // Only "ln" is recognised among two-letter names.
                        if (!bFunktsioon && arrELEMENT.Count - 1 >= i + 2)
                        {
                            if (arrELEMENT[i].GetType() == typeof(VELMÄRK) &&
                                arrELEMENT[i + 1].GetType() == typeof(VELMÄRK))
                            {
                                string strFunktsioon = (arrELEMENT[i] as VELMÄRK).m_sMärk.ToString() +
                                    (arrELEMENT[i + 1] as VELMÄRK).m_sMärk.ToString();

                                if (strFunktsioon.Equals("LN", StringComparison.OrdinalIgnoreCase))
                                {
                                    strRehkendus += EvtaRix.objekt.ERA.g_strFUNKTSIOON + "010";
                                    bFunktsioon = true;
                                }
                            }
                            if (bFunktsioon)
                            {
                                i++;
                            }
                        }

                        if (!bFunktsioon)
                        {
                            // Any other character, including digits and letters that start no
                            // known name, is written as it is.
                            strRehkendus += velMärk.m_sMärk;
                        }
                    }
                }
                else if (velement.GetType() == typeof(VELENTER))
                {
                }
                else if (velement.GetType() == typeof(VELASTE))
                {
                    (velement as VELASTE).PaneRehkendusse(ref strRehkendus, loendurid);
                }
                else if (velement.GetType() == typeof(VELJUUR))
                {
                    (velement as VELJUUR).PaneRehkendusse(ref strRehkendus, loendurid);
                }
                else if (velement.GetType() == typeof(VELMURD))
                {
                    (velement as VELMURD).PaneRehkendusse(ref strRehkendus, loendurid);
                }
                else if (velement.GetType() == typeof(VELRUUTJUUR))
                {
                    (velement as VELRUUTJUUR).PaneRehkendusse(ref strRehkendus, loendurid);
                }
                else if (velement.GetType() == typeof(VELSULG))
                {
                    (velement as VELSULG).PaneRehkendusse(ref strRehkendus, loendurid);
                }
            }

            // The first list is closed before the second opens, so its content can be cut out
            // between the JUUR1 and JUUR2 markers.
            strRehkendus += EvtaRix.objekt.ERA.g_strJUUR2 + strINDEKSSTRING;

            strRehkendus += EvtaRix.objekt.ERA.g_strJUUR3 + strINDEKSSTRING;

            // The second list is scanned with its own length checks, so a function name is never
            // matched across the boundary between the two lists.
            for (int i = 0; i < m_arrELEMENT2.Count; i++)
            {
                VELEMENT velement = m_arrELEMENT2[i];
                if (velement.GetType() == typeof(VELMÄRK))
                {
                    VELMÄRK velMärk = velement as VELMÄRK;
                    if (velMärk.m_sMärk == '*')
                    {
                        strRehkendus += EvtaRix.objekt.ERA.g_strKORDA;
                    }
                    else if (velMärk.m_sMärk == '/')
                    {
                        strRehkendus += EvtaRix.objekt.ERA.g_strJAGADA;
                    }
                    else if (velMärk.m_sMärk == '+')
                    {
                        strRehkendus += EvtaRix.objekt.ERA.g_strLIITA;
                    }
                    else if (velMärk.m_sMärk == '-')
                    {
                        strRehkendus += EvtaRix.objekt.ERA.g_strLAHUTADA;
                    }
                    else if (velMärk.m_sMärk == '=')
                    {
                        strRehkendus += EvtaRix.objekt.ERA.g_strVÕRDUB;
                    }
                    else
                    {
                        List<VELEMENT> arrELEMENT = m_arrELEMENT2;

                        bool bFunktsioon = false;
                        if (arrELEMENT.Count - 1 >= i + 4)
                        {
                            if (arrELEMENT[i].GetType() == typeof(VELMÄRK) &&
                                arrELEMENT[i + 1].GetType() == typeof(VELMÄRK) &&
                                arrELEMENT[i + 2].GetType() == typeof(VELMÄRK) &&
                                arrELEMENT[i + 3].GetType() == typeof(VELMÄRK))
                            {
                                string strFunktsioon = (arrELEMENT[i] as VELMÄRK).m_sMärk.ToString() +
                                    (arrELEMENT[i + 1] as VELMÄRK).m_sMärk.ToString() +
                                    (arrELEMENT[i + 2] as VELMÄRK).m_sMärk.ToString() +
                                    (arrELEMENT[i + 3] as VELMÄRK).m_sMärk.ToString();
                                if (strFunktsioon.Equals("COSR", StringComparison.OrdinalIgnoreCase))
                                {
                                    strRehkendus += EvtaRix.objekt.ERA.g_strFUNKTSIOON + "002";
                                    bFunktsioon = true;
                                }
                                else if (strFunktsioon.Equals("SINR", StringComparison.OrdinalIgnoreCase))
                                {
                                    strRehkendus += EvtaRix.objekt.ERA.g_strFUNKTSIOON + "003";
                                    bFunktsioon = true;
                                }
                                else if (strFunktsioon.Equals("TANR", StringComparison.OrdinalIgnoreCase))
                                {
                                    strRehkendus += EvtaRix.objekt.ERA.g_strFUNKTSIOON + "004";
                                    bFunktsioon = true;
                                }
                            }
                            if (bFunktsioon)
                            {
                                i += 3;
                            }
                        }

                        if (!bFunktsioon && arrELEMENT.Count - 1 >= i + 3)
                        {
                            if (arrELEMENT[i].GetType() == typeof(VELMÄRK) &&
                                arrELEMENT[i + 1].GetType() == typeof(VELMÄRK) &&
                                arrELEMENT[i + 2].GetType() == typeof(VELMÄRK))
                            {
                                string strFunktsioon = (arrELEMENT[i] as VELMÄRK).m_sMärk.ToString() +
                                    (arrELEMENT[i + 1] as VELMÄRK).m_sMärk.ToString() +
                                    (arrELEMENT[i + 2] as VELMÄRK).m_sMärk.ToString();

                                if (strFunktsioon.Equals("ABS", StringComparison.OrdinalIgnoreCase))
                                {
                                    strRehkendus += EvtaRix.objekt.ERA.g_strFUNKTSIOON + "001";
                                    bFunktsioon = true;
                                }
                                else if (strFunktsioon.Equals("COS", StringComparison.OrdinalIgnoreCase))
                                {
                                    strRehkendus += EvtaRix.objekt.ERA.g_strFUNKTSIOON + "005";
                                    bFunktsioon = true;
                                }
                                else if (strFunktsioon.Equals("SIN", StringComparison.OrdinalIgnoreCase))
                                {
                                    strRehkendus += EvtaRix.objekt.ERA.g_strFUNKTSIOON + "006";
                                    bFunktsioon = true;
                                }
                                else if (strFunktsioon.Equals("TAN", StringComparison.OrdinalIgnoreCase))
                                {
                                    strRehkendus += EvtaRix.objekt.ERA.g_strFUNKTSIOON + "007";
                                    bFunktsioon = true;
                                }
                                else if (strFunktsioon.Equals("EXP", StringComparison.OrdinalIgnoreCase))
                                {
                                    strRehkendus += EvtaRix.objekt.ERA.g_strFUNKTSIOON + "008";
                                    bFunktsioon = true;
                                }
                                else if (strFunktsioon.Equals("LOG", StringComparison.OrdinalIgnoreCase))
                                {
                                    strRehkendus += EvtaRix.objekt.ERA.g_strFUNKTSIOON + "009";
                                    bFunktsioon = true;
                                }
                            }
                            if (bFunktsioon)
                            {
                                i += 2;
                            }
                        }

                        if (!bFunktsioon && arrELEMENT.Count - 1 >= i + 2)
                        {
                            if (arrELEMENT[i].GetType() == typeof(VELMÄRK) &&
                                arrELEMENT[i + 1].GetType() == typeof(VELMÄRK))
                            {
                                string strFunktsioon = (arrELEMENT[i] as VELMÄRK).m_sMärk.ToString() +
                                    (arrELEMENT[i + 1] as VELMÄRK).m_sMärk.ToString();

                                if (strFunktsioon.Equals("LN", StringComparison.OrdinalIgnoreCase))
                                {
                                    strRehkendus += EvtaRix.objekt.ERA.g_strFUNKTSIOON + "010";
                                    bFunktsioon = true;
                                }
                            }
                            if (bFunktsioon)
                            {
                                i++;
                            }
                        }

                        if (!bFunktsioon)
                        {
                            strRehkendus += velMärk.m_sMärk;
                        }
                    }
                }
                else if (velement.GetType() == typeof(VELENTER))
                {
                }
                else if (velement.GetType() == typeof(VELASTE))
                {
                    (velement as VELASTE).PaneRehkendusse(ref strRehkendus, loendurid);
                }
                else if (velement.GetType() == typeof(VELJUUR))
                {
                    (velement as VELJUUR).PaneRehkendusse(ref strRehkendus, loendurid);
                }
                else if (velement.GetType() == typeof(VELMURD))
                {
                    (velement as VELMURD).PaneRehkendusse(ref strRehkendus, loendurid);
                }
                else if (velement.GetType() == typeof(VELRUUTJUUR))
                {
                    (velement as VELRUUTJUUR).PaneRehkendusse(ref strRehkendus, loendurid);
                }
                else if (velement.GetType() == typeof(VELSULG))
                {
                    (velement as VELSULG).PaneRehkendusse(ref strRehkendus, loendurid);
                }
            }

            // The final marker ends the block; when the block is nested, LisaRehkendus resumes
            // right after it.
            strRehkendus += EvtaRix.objekt.ERA.g_strJUUR4 + strINDEKSSTRING;
        }

        /// <summary>
        /// Rebuilds both lists from two calculation-text strings, one per list: the parts
        /// PaneRehkendusse writes between its first and second markers and between its third and
        /// fourth. Each list is cleared, filled from its string, and given a new trailing VELENTER,
        /// which restores the entry the constructor provides. New marks get a fresh VKIRI, and
        /// their sizes are not computed here.
        /// </summary>
        public void LisaRehkendus(string strRehkendus1, string strRehkendus2, int nSuum)
        {
            m_arrELEMENT1.Clear();
            m_arrELEMENT2.Clear();

            string strRehkendus = strRehkendus1;
            // arrELEMENT is switched to m_arrELEMENT2 after the first string, so the same loop
            // body fills either list.
            List<VELEMENT> arrELEMENT = m_arrELEMENT1;
            for (int i = 0; i < strRehkendus.Length; i++)
            {
                // Operator markers are two characters long. The i + 2 < Length test needs at least
                // one more character after the marker, so a marker in the last two positions of
                // the string is not matched here. On a match, i++ and the loop's i++ together skip
                // both characters.
                if (i + 2 < strRehkendus.Length && strRehkendus.Substring(i, 2) == EvtaRix.objekt.ERA.g_strKORDA)
                {
                    VELMÄRK velMärk = new VELMÄRK();
                    velMärk.m_sMärk = '*';
                    // Marks built from calculation text get default formatting, because this text
                    // form does not carry formatting.
                    velMärk.m_KIRI = new VKIRI();

                    arrELEMENT.Add(velMärk);
                    i++;
                }
                else if (i + 2 < strRehkendus.Length && strRehkendus.Substring(i, 2) == EvtaRix.objekt.ERA.g_strJAGADA)
                {
                    VELMÄRK velMärk = new VELMÄRK();
                    velMärk.m_sMärk = '/';
                    velMärk.m_KIRI = new VKIRI();

                    arrELEMENT.Add(velMärk);
                    i++;
                }
                else if (i + 2 < strRehkendus.Length && strRehkendus.Substring(i, 2) == EvtaRix.objekt.ERA.g_strLIITA)
                {
                    VELMÄRK velMärk = new VELMÄRK();
                    velMärk.m_sMärk = '+';
                    velMärk.m_KIRI = new VKIRI();

                    arrELEMENT.Add(velMärk);
                    i++;
                }
                else if (i + 2 < strRehkendus.Length && strRehkendus.Substring(i, 2) == EvtaRix.objekt.ERA.g_strLAHUTADA)
                {
                    VELMÄRK velMärk = new VELMÄRK();
                    velMärk.m_sMärk = '-';
                    velMärk.m_KIRI = new VKIRI();

                    arrELEMENT.Add(velMärk);
                    i++;
                }
                else if (i + 2 < strRehkendus.Length && strRehkendus.Substring(i, 2) == EvtaRix.objekt.ERA.g_strVÕRDUB)
                {
                    VELMÄRK velMärk = new VELMÄRK();
                    velMärk.m_sMärk = '=';
                    velMärk.m_KIRI = new VKIRI();

                    arrELEMENT.Add(velMärk);
                    i++;
                }
                else if (strRehkendus[i] >= ' ')
                {
                    VELMÄRK velMärk = new VELMÄRK();
                    velMärk.m_sMärk = strRehkendus[i];
                    velMärk.m_KIRI = new VKIRI();

                    arrELEMENT.Add(velMärk);
                }
                else if (i + 2 < strRehkendus.Length && strRehkendus.Substring(i, 2) == EvtaRix.objekt.ERA.g_strFUNKTSIOON)
                {
                    // The three digits after the two-character marker give the function number. A
                    // number outside 1 to 10 leaves the name empty and adds no marks, and
                    // non-digits make int.Parse throw. i += 4 plus the loop's i++ skips all five
                    // characters.
                    int nFunktsioon = int.Parse(strRehkendus.Substring(i + 2, 3));
                    string strFunktsioon = "";
                    switch (nFunktsioon)
                    {
                        case 1:
                            strFunktsioon = "abs";
                            break;
                        case 2:
                            strFunktsioon = "cosr";
                            break;
                        case 3:
                            strFunktsioon = "sinr";
                            break;
                        case 4:
                            strFunktsioon = "tanr";
                            break;
                        case 5:
                            strFunktsioon = "cos";
                            break;
                        case 6:
                            strFunktsioon = "sin";
                            break;
                        case 7:
                            strFunktsioon = "tan";
                            break;
                        case 8:
                            strFunktsioon = "exp";
                            break;
                        case 9:
                            strFunktsioon = "log";
                            break;
                        case 10:
                            strFunktsioon = "ln";
                            break;
                    }
                    // The name is added as separate lower-case marks, the same shape
                    // PaneRehkendusse matches, so it is recognised again on the next round trip.
                    for (int k = 0; k < strFunktsioon.Length; k++)
                    {
                        VELMÄRK velMärk = new VELMÄRK();
                        velMärk.m_sMärk = strFunktsioon[k];
                        velMärk.m_KIRI = new VKIRI();

                        arrELEMENT.Add(velMärk);
                    }

                    i += 4;
                }
                else if (i + 2 < strRehkendus.Length && strRehkendus.Substring(i, 2) == EvtaRix.objekt.ERA.g_strVSULG)
                {
                    // The closing marker plus the same five-digit index is searched from the start
                    // of the string. The content lies between i + 7 (two marker characters and
                    // five digits) and that position. If it is missing, IndexOf gives -1 and
                    // Substring throws ArgumentOutOfRangeException.
                    int nLõpp = strRehkendus.IndexOf(EvtaRix.objekt.ERA.g_strPSULG + strRehkendus.Substring(i + 2, 5));
                    string strSisu = strRehkendus.Substring(i + 7, nLõpp - (i + 7));

                    VELSULG velSulg = new VELSULG(nSuum);
                    velSulg.m_KIRI = new VKIRI();
                    velSulg.LisaRehkendus(strSisu, nSuum);

                    arrELEMENT.Add(velSulg);
                    // i set to the closing position + 6, followed by the loop's i++, lands just
                    // past the seven-character closing marker. Example: a closing marker at 30
                    // resumes the scan at 37.
                    i = nLõpp + 6;
                }
                else if (i + 2 < strRehkendus.Length && strRehkendus.Substring(i, 2) == EvtaRix.objekt.ERA.g_strRUUTJUUR)
                {
                    // A single-content block: its content lies between the end of the first marker
                    // carrying this index and the start of the second.
                    string strINDEKSSTRING = strRehkendus.Substring(i + 2, 5);
                    int nRUUTJUUR1 = strRehkendus.IndexOf(EvtaRix.objekt.ERA.g_strRUUTJUUR1 + strINDEKSSTRING);
                    int nRUUTJUUR2 = strRehkendus.IndexOf(EvtaRix.objekt.ERA.g_strRUUTJUUR2 + strINDEKSSTRING);
                    string strSisu = strRehkendus.Substring(nRUUTJUUR1 + 7, nRUUTJUUR2 - (nRUUTJUUR1 + 7));

                    VELRUUTJUUR velRuutjuur = new VELRUUTJUUR(nSuum);
                    velRuutjuur.m_KIRI = new VKIRI();
                    velRuutjuur.LisaRehkendus(strSisu, nSuum);

                    arrELEMENT.Add(velRuutjuur);
                    i = nRUUTJUUR2 + 6;
                }
                else if (i + 2 < strRehkendus.Length && strRehkendus.Substring(i, 2) == EvtaRix.objekt.ERA.g_strJUUR)
                {
                    // A nested block of this class: the four markers carrying its index bound its
                    // two contents, which go to a new VELJUUR through this same method. Example:
                    // JUUR1 at 20 and JUUR2 at 40 give a first content from 27 to 39.
                    string strINDEKSSTRING = strRehkendus.Substring(i + 2, 5);
                    int nJUUR1 = strRehkendus.IndexOf(EvtaRix.objekt.ERA.g_strJUUR1 + strINDEKSSTRING);
                    int nJUUR2 = strRehkendus.IndexOf(EvtaRix.objekt.ERA.g_strJUUR2 + strINDEKSSTRING);
                    int nJUUR3 = strRehkendus.IndexOf(EvtaRix.objekt.ERA.g_strJUUR3 + strINDEKSSTRING);
                    int nJUUR4 = strRehkendus.IndexOf(EvtaRix.objekt.ERA.g_strJUUR4 + strINDEKSSTRING);
                    string strSisu1 = strRehkendus.Substring(nJUUR1 + 7, nJUUR2 - (nJUUR1 + 7));
                    string strSisu2 = strRehkendus.Substring(nJUUR3 + 7, nJUUR4 - (nJUUR3 + 7));

                    VELJUUR velJuur = new VELJUUR(nSuum);
                    velJuur.m_KIRI = new VKIRI();
                    velJuur.LisaRehkendus(strSisu1, strSisu2, nSuum);

                    arrELEMENT.Add(velJuur);
                    // The scan resumes after the fourth marker; the recursive call has already
                    // built everything between the markers.
                    i = nJUUR4 + 6;
                }
                else if (i + 2 < strRehkendus.Length && strRehkendus.Substring(i, 2) == EvtaRix.objekt.ERA.g_strASTE)
                {
                    // The same two-content layout with the ASTE markers, handed to a new VELASTE.
                    string strINDEKSSTRING = strRehkendus.Substring(i + 2, 5);
                    int nASTE1 = strRehkendus.IndexOf(EvtaRix.objekt.ERA.g_strASTE1 + strINDEKSSTRING);
                    int nASTE2 = strRehkendus.IndexOf(EvtaRix.objekt.ERA.g_strASTE2 + strINDEKSSTRING);
                    int nASTE3 = strRehkendus.IndexOf(EvtaRix.objekt.ERA.g_strASTE3 + strINDEKSSTRING);
                    int nASTE4 = strRehkendus.IndexOf(EvtaRix.objekt.ERA.g_strASTE4 + strINDEKSSTRING);
                    string strSisu1 = strRehkendus.Substring(nASTE1 + 7, nASTE2 - (nASTE1 + 7));
                    string strSisu2 = strRehkendus.Substring(nASTE3 + 7, nASTE4 - (nASTE3 + 7));

                    VELASTE velAste = new VELASTE(nSuum);
                    velAste.m_KIRI = new VKIRI();
                    velAste.LisaRehkendus(strSisu1, strSisu2, nSuum);

                    arrELEMENT.Add(velAste);
                    i = nASTE4 + 6;
                }
                else if (i + 2 < strRehkendus.Length && strRehkendus.Substring(i, 2) == EvtaRix.objekt.ERA.g_strMURD)
                {
                    // The same two-content layout with the MURD markers, handed to a new VELMURD.
                    string strINDEKSSTRING = strRehkendus.Substring(i + 2, 5);
                    int nMURD1 = strRehkendus.IndexOf(EvtaRix.objekt.ERA.g_strMURD1 + strINDEKSSTRING);
                    int nMURD2 = strRehkendus.IndexOf(EvtaRix.objekt.ERA.g_strMURD2 + strINDEKSSTRING);
                    int nMURD3 = strRehkendus.IndexOf(EvtaRix.objekt.ERA.g_strMURD3 + strINDEKSSTRING);
                    int nMURD4 = strRehkendus.IndexOf(EvtaRix.objekt.ERA.g_strMURD4 + strINDEKSSTRING);
                    string strSisu1 = strRehkendus.Substring(nMURD1 + 7, nMURD2 - (nMURD1 + 7));
                    string strSisu2 = strRehkendus.Substring(nMURD3 + 7, nMURD4 - (nMURD3 + 7));

                    VELMURD velMurd = new VELMURD(nSuum);
                    velMurd.m_KIRI = new VKIRI();
                    velMurd.LisaRehkendus(strSisu1, strSisu2, nSuum);

                    arrELEMENT.Add(velMurd);
                    i = nMURD4 + 6;
                }
            }

            // A trailing VELENTER is added after parsing, so the list ends with the entry that
            // KustutaElement keeps.
            VELENTER velEnter = new VELENTER();
            velEnter.m_KIRI = new VKIRI();
            arrELEMENT.Add(velEnter);

            strRehkendus = strRehkendus2;
            arrELEMENT = m_arrELEMENT2;
            // The second string is parsed with identical rules into m_arrELEMENT2.
            for (int i = 0; i < strRehkendus.Length; i++)
            {
                if (i + 2 < strRehkendus.Length && strRehkendus.Substring(i, 2) == EvtaRix.objekt.ERA.g_strKORDA)
                {
                    VELMÄRK velMärk = new VELMÄRK();
                    velMärk.m_sMärk = '*';
                    velMärk.m_KIRI = new VKIRI();

                    arrELEMENT.Add(velMärk);
                    i++;
                }
                else if (i + 2 < strRehkendus.Length && strRehkendus.Substring(i, 2) == EvtaRix.objekt.ERA.g_strJAGADA)
                {
                    VELMÄRK velMärk = new VELMÄRK();
                    velMärk.m_sMärk = '/';
                    velMärk.m_KIRI = new VKIRI();

                    arrELEMENT.Add(velMärk);
                    i++;
                }
                else if (i + 2 < strRehkendus.Length && strRehkendus.Substring(i, 2) == EvtaRix.objekt.ERA.g_strLIITA)
                {
                    VELMÄRK velMärk = new VELMÄRK();
                    velMärk.m_sMärk = '+';
                    velMärk.m_KIRI = new VKIRI();

                    arrELEMENT.Add(velMärk);
                    i++;
                }
                else if (i + 2 < strRehkendus.Length && strRehkendus.Substring(i, 2) == EvtaRix.objekt.ERA.g_strLAHUTADA)
                {
                    VELMÄRK velMärk = new VELMÄRK();
                    velMärk.m_sMärk = '-';
                    velMärk.m_KIRI = new VKIRI();

                    arrELEMENT.Add(velMärk);
                    i++;
                }
                else if (i + 2 < strRehkendus.Length && strRehkendus.Substring(i, 2) == EvtaRix.objekt.ERA.g_strVÕRDUB)
                {
                    VELMÄRK velMärk = new VELMÄRK();
                    velMärk.m_sMärk = '=';
                    velMärk.m_KIRI = new VKIRI();

                    arrELEMENT.Add(velMärk);
                    i++;
                }
                else if (strRehkendus[i] >= ' ')
                {
                    VELMÄRK velMärk = new VELMÄRK();
                    velMärk.m_sMärk = strRehkendus[i];
                    velMärk.m_KIRI = new VKIRI();

                    arrELEMENT.Add(velMärk);
                }
                else if (i + 2 < strRehkendus.Length && strRehkendus.Substring(i, 2) == EvtaRix.objekt.ERA.g_strFUNKTSIOON)
                {
                    int nFunktsioon = int.Parse(strRehkendus.Substring(i + 2, 3));
                    string strFunktsioon = "";
                    switch (nFunktsioon)
                    {
                        case 1:
                            strFunktsioon = "abs";
                            break;
                        case 2:
                            strFunktsioon = "cosr";
                            break;
                        case 3:
                            strFunktsioon = "sinr";
                            break;
                        case 4:
                            strFunktsioon = "tanr";
                            break;
                        case 5:
                            strFunktsioon = "cos";
                            break;
                        case 6:
                            strFunktsioon = "sin";
                            break;
                        case 7:
                            strFunktsioon = "tan";
                            break;
                        case 8:
                            strFunktsioon = "exp";
                            break;
                        case 9:
                            strFunktsioon = "log";
                            break;
                        case 10:
                            strFunktsioon = "ln";
                            break;
                    }
                    for (int k = 0; k < strFunktsioon.Length; k++)
                    {
                        VELMÄRK velMärk = new VELMÄRK();
                        velMärk.m_sMärk = strFunktsioon[k];
                        velMärk.m_KIRI = new VKIRI();

                        arrELEMENT.Add(velMärk);
                    }

                    i += 4;
                }
                else if (i + 2 < strRehkendus.Length && strRehkendus.Substring(i, 2) == EvtaRix.objekt.ERA.g_strVSULG)
                {
                    int nLõpp = strRehkendus.IndexOf(EvtaRix.objekt.ERA.g_strPSULG + strRehkendus.Substring(i + 2, 5));
                    string strSisu = strRehkendus.Substring(i + 7, nLõpp - (i + 7));

                    VELSULG velSulg = new VELSULG(nSuum);
                    velSulg.m_KIRI = new VKIRI();
                    velSulg.LisaRehkendus(strSisu, nSuum);

                    arrELEMENT.Add(velSulg);
                    i = nLõpp + 6;
                }
                else if (i + 2 < strRehkendus.Length && strRehkendus.Substring(i, 2) == EvtaRix.objekt.ERA.g_strRUUTJUUR)
                {
                    string strINDEKSSTRING = strRehkendus.Substring(i + 2, 5);
                    int nRUUTJUUR1 = strRehkendus.IndexOf(EvtaRix.objekt.ERA.g_strRUUTJUUR1 + strINDEKSSTRING);
                    int nRUUTJUUR2 = strRehkendus.IndexOf(EvtaRix.objekt.ERA.g_strRUUTJUUR2 + strINDEKSSTRING);
                    string strSisu = strRehkendus.Substring(nRUUTJUUR1 + 7, nRUUTJUUR2 - (nRUUTJUUR1 + 7));

                    VELRUUTJUUR velRuutjuur = new VELRUUTJUUR(nSuum);
                    velRuutjuur.m_KIRI = new VKIRI();
                    velRuutjuur.LisaRehkendus(strSisu, nSuum);

                    arrELEMENT.Add(velRuutjuur);
                    i = nRUUTJUUR2 + 6;
                }
                else if (i + 2 < strRehkendus.Length && strRehkendus.Substring(i, 2) == EvtaRix.objekt.ERA.g_strJUUR)
                {
                    string strINDEKSSTRING = strRehkendus.Substring(i + 2, 5);
                    int nJUUR1 = strRehkendus.IndexOf(EvtaRix.objekt.ERA.g_strJUUR1 + strINDEKSSTRING);
                    int nJUUR2 = strRehkendus.IndexOf(EvtaRix.objekt.ERA.g_strJUUR2 + strINDEKSSTRING);
                    int nJUUR3 = strRehkendus.IndexOf(EvtaRix.objekt.ERA.g_strJUUR3 + strINDEKSSTRING);
                    int nJUUR4 = strRehkendus.IndexOf(EvtaRix.objekt.ERA.g_strJUUR4 + strINDEKSSTRING);
                    string strSisu1 = strRehkendus.Substring(nJUUR1 + 7, nJUUR2 - (nJUUR1 + 7));
                    string strSisu2 = strRehkendus.Substring(nJUUR3 + 7, nJUUR4 - (nJUUR3 + 7));

                    VELJUUR velJuur = new VELJUUR(nSuum);
                    velJuur.m_KIRI = new VKIRI();
                    velJuur.LisaRehkendus(strSisu1, strSisu2, nSuum);

                    arrELEMENT.Add(velJuur);
                    i = nJUUR4 + 6;
                }
                else if (i + 2 < strRehkendus.Length && strRehkendus.Substring(i, 2) == EvtaRix.objekt.ERA.g_strASTE)
                {
                    // The ASTE branch for the second list reads its index the same way as the
                    // first list's branch does.
                    string strINDEKSSTRING1 = strRehkendus.Substring(i + 2, 5);
                    int nASTE1 = strRehkendus.IndexOf(EvtaRix.objekt.ERA.g_strASTE1 + strINDEKSSTRING1);
                    int nASTE2 = strRehkendus.IndexOf(EvtaRix.objekt.ERA.g_strASTE2 + strINDEKSSTRING1);
                    int nASTE3 = strRehkendus.IndexOf(EvtaRix.objekt.ERA.g_strASTE3 + strINDEKSSTRING1);
                    int nASTE4 = strRehkendus.IndexOf(EvtaRix.objekt.ERA.g_strASTE4 + strINDEKSSTRING1);
                    string strSisu1 = strRehkendus.Substring(nASTE1 + 7, nASTE2 - (nASTE1 + 7));
                    string strSisu2 = strRehkendus.Substring(nASTE3 + 7, nASTE4 - (nASTE3 + 7));

                    VELASTE velAste = new VELASTE(nSuum);
                    velAste.m_KIRI = new VKIRI();
                    velAste.LisaRehkendus(strSisu1, strSisu2, nSuum);

                    arrELEMENT.Add(velAste);
                    i = nASTE4 + 6;
                }
                else if (i + 2 < strRehkendus.Length && strRehkendus.Substring(i, 2) == EvtaRix.objekt.ERA.g_strMURD)
                {
                    string strINDEKSSTRING = strRehkendus.Substring(i + 2, 5);
                    int nMURD1 = strRehkendus.IndexOf(EvtaRix.objekt.ERA.g_strMURD1 + strINDEKSSTRING);
                    int nMURD2 = strRehkendus.IndexOf(EvtaRix.objekt.ERA.g_strMURD2 + strINDEKSSTRING);
                    int nMURD3 = strRehkendus.IndexOf(EvtaRix.objekt.ERA.g_strMURD3 + strINDEKSSTRING);
                    int nMURD4 = strRehkendus.IndexOf(EvtaRix.objekt.ERA.g_strMURD4 + strINDEKSSTRING);
                    string strSisu1 = strRehkendus.Substring(nMURD1 + 7, nMURD2 - (nMURD1 + 7));
                    string strSisu2 = strRehkendus.Substring(nMURD3 + 7, nMURD4 - (nMURD3 + 7));

                    VELMURD velMurd = new VELMURD(nSuum);
                    velMurd.m_KIRI = new VKIRI();
                    velMurd.LisaRehkendus(strSisu1, strSisu2, nSuum);

                    arrELEMENT.Add(velMurd);
                    i = nMURD4 + 6;
                }
            }

            // The second list gets its own trailing VELENTER; the variable is reused, but it holds
            // a new instance.
            velEnter = new VELENTER();
            velEnter.m_KIRI = new VKIRI();
            arrELEMENT.Add(velEnter);
        }
    }
}
