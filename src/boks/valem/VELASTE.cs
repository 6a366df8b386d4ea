/*
 * Holds an element made of two child lists and handles its sizing, layout, drawing, editing,
 * saving and conversion to a calculation string. The second list is laid out raised and to the
 * right of the first. Each list normally ends with a VELENTER: the constructor and LisaRehkendus
 * add one, and KustutaElement never removes a list's last element. The editing, drawing and
 * formatting walks share one ref counter in the same order: list 1 then list 2, each element
 * taking the next number, with a container's children numbered right after it.
 * ArvutaTekstigaSuurus must run before Reasta, which reads the list sizes it stores; Joonista and
 * hit-testing read the positions Reasta sets.
 */
using EvtaRix.objekt;
using System;
using System.Collections.Generic;
using System.Drawing;

namespace EvtaRix.boks.valem
{
    //ASTME ELEMENT
    /*******************************************************************/
    /*******************************************************************/
    public class VELASTE : VELEMENT, ICloneable
    {
        /// <summary>
        /// First child list, laid out as the lower part: it starts at this element's left edge and
        /// is pushed down by half the height of list 2. Every walk visits it before m_arrELEMENT2,
        /// so its elements and all their nested children take the lower cursor numbers.
        /// </summary>
        public List<VELEMENT> m_arrELEMENT1;
        /// <summary>
        /// Second child list, laid out as the raised part: it starts at this element's top edge,
        /// directly after the width of list 1. Its cursor numbers continue after the last number
        /// used inside list 1.
        /// </summary>
        public List<VELEMENT> m_arrELEMENT2;

        //--------------------------------------------
        //Konstruktor
        //--------------------------------------------
        public VELASTE(int nSuum)
        {
            // Each list starts with a single VELENTER. It is sized with true as the second
            // argument, the same value ArvutaTekstigaSuurus passes when a VELENTER is the only
            // element of its list. This element gives the cursor a position inside an otherwise
            // empty list, and gives LisaElement and LisaSümbolid an element to insert before.
            m_arrELEMENT1 = new List<VELEMENT>();
            VELENTER element = new VELENTER();
            element.ArvutaSuurus(nSuum, true);
            m_arrELEMENT1.Add(element);
            m_arrELEMENT2 = new List<VELEMENT>();
            VELENTER element2 = new VELENTER();
            element2.ArvutaSuurus(nSuum, true);
            m_arrELEMENT2.Add(element2);
        }
        //--------------------------------------------
        //Clone
        //--------------------------------------------
        public object Clone()
        {
            // MemberwiseClone makes a shallow copy, so the copy would share both lists with the
            // original; each list is therefore replaced below with a new list of cloned children.
            // Any other reference-type field of the object stays pointing at the same instance as
            // in the original.
            VELASTE velaste = base.MemberwiseClone() as VELASTE;
            //Element1
            velaste.m_arrELEMENT1 = new List<VELEMENT>();
            // Children are matched by exact runtime type. An element whose type is none of the
            // seven listed, including a subclass of one of them, is left out of the copy. The
            // order of the remaining children is kept, so cursor numbers in the clone match the
            // original's.
            for (int i = 0; i < m_arrELEMENT1.Count; i++)
            {
                VELEMENT element = m_arrELEMENT1[i];
                if (element.GetType() == typeof(VELMÄRK))
                {
                    VELMÄRK märk = (element as VELMÄRK).Clone() as VELMÄRK;
                    velaste.m_arrELEMENT1.Add(märk);
                }
                else if (element.GetType() == typeof(VELENTER))
                {
                    VELENTER enter = (element as VELENTER).Clone() as VELENTER;
                    velaste.m_arrELEMENT1.Add(enter);
                }
                else if (element.GetType() == typeof(VELASTE))
                {
                    // A nested VELASTE is copied through this same Clone, so the copy is deep to
                    // any depth of nesting. The other container types are copied by their own
                    // Clone methods.
                    VELASTE asteluss = (element as VELASTE).Clone() as VELASTE;
                    velaste.m_arrELEMENT1.Add(asteluss);
                }
                else if (element.GetType() == typeof(VELJUUR))
                {
                    VELJUUR juur = (element as VELJUUR).Clone() as VELJUUR;
                    velaste.m_arrELEMENT1.Add(juur);
                }
                else if (element.GetType() == typeof(VELMURD))
                {
                    VELMURD murd = (element as VELMURD).Clone() as VELMURD;
                    velaste.m_arrELEMENT1.Add(murd);
                }
                else if (element.GetType() == typeof(VELRUUTJUUR))
                {
                    VELRUUTJUUR ruutjuur = (element as VELRUUTJUUR).Clone() as VELRUUTJUUR;
                    velaste.m_arrELEMENT1.Add(ruutjuur);
                }
                else if (element.GetType() == typeof(VELSULG))
                {
                    VELSULG sulg = (element as VELSULG).Clone() as VELSULG;
                    velaste.m_arrELEMENT1.Add(sulg);
                }
            }
            //Element2
            velaste.m_arrELEMENT2 = new List<VELEMENT>();
            // List 2 is rebuilt the same way, in the same order and with the same exact-type rule,
            // into a fresh list owned only by the copy.
            for (int i = 0; i < m_arrELEMENT2.Count; i++)
            {
                VELEMENT element = m_arrELEMENT2[i];
                if (element.GetType() == typeof(VELMÄRK))
                {
                    VELMÄRK märk = (element as VELMÄRK).Clone() as VELMÄRK;
                    velaste.m_arrELEMENT2.Add(märk);
                }
                else if (element.GetType() == typeof(VELENTER))
                {
                    VELENTER enter = (element as VELENTER).Clone() as VELENTER;
                    velaste.m_arrELEMENT2.Add(enter);
                }
                else if (element.GetType() == typeof(VELASTE))
                {
                    VELASTE asteluss = (element as VELASTE).Clone() as VELASTE;
                    velaste.m_arrELEMENT2.Add(asteluss);
                }
                else if (element.GetType() == typeof(VELJUUR))
                {
                    VELJUUR juur = (element as VELJUUR).Clone() as VELJUUR;
                    velaste.m_arrELEMENT2.Add(juur);
                }
                else if (element.GetType() == typeof(VELMURD))
                {
                    VELMURD murd = (element as VELMURD).Clone() as VELMURD;
                    velaste.m_arrELEMENT2.Add(murd);
                }
                else if (element.GetType() == typeof(VELRUUTJUUR))
                {
                    VELRUUTJUUR ruutjuur = (element as VELRUUTJUUR).Clone() as VELRUUTJUUR;
                    velaste.m_arrELEMENT2.Add(ruutjuur);
                }
                else if (element.GetType() == typeof(VELSULG))
                {
                    VELSULG sulg = (element as VELSULG).Clone() as VELSULG;
                    velaste.m_arrELEMENT2.Add(sulg);
                }
            }
            //
            return velaste;
        }
        //--------------------------------------------
        //Arvutab suuruse
        //--------------------------------------------
        public void ArvutaTekstigaSuurus(int nSuum, bool bArvutaTekstiSuurus)
        {
            //Element1
            Size elSuurus1 = new Size(0, 0);

            // First pass over list 1: every child computes its own size. The list's width is the
            // sum of the child widths and its height is the largest child height. Fractions
            // receive 0 as their alignment value here, because the largest fraction baseline in
            // the list is only known once every fraction has been sized once.
            for (int i = 0; i < m_arrELEMENT1.Count; i++)
            {
                VELEMENT element = m_arrELEMENT1[i];
                if (element.GetType() == typeof(VELMÄRK))
                {
                    VELMÄRK märk = element as VELMÄRK;
                    // Character sizes are recomputed only when the caller asks for text sizes.
                    // Otherwise the size stored by an earlier call is reused, which keeps repeated
                    // layout cheap when only positions changed.
                    if (bArvutaTekstiSuurus)
                    {
                        märk.ArvutaSuurus(nSuum);
                    }
                    //
                    elSuurus1.Width += märk.m_cSuurus.Width;
                    // Height keeps the maximum and width keeps the running sum. Example: a 10x20
                    // character followed by a 30x26 fraction gives a list of 40x26.
                    if (elSuurus1.Height < märk.m_cSuurus.Height)
                        elSuurus1.Height = märk.m_cSuurus.Height;
                }
                else if (element.GetType() == typeof(VELENTER))
                {
                    VELENTER enter = element as VELENTER;
                    // A VELENTER is resized on every call, whatever bArvutaTekstiSuurus says. The
                    // second argument is true only when it is the sole element of list 1, that is,
                    // when the list has no other content.
                    enter.ArvutaSuurus(nSuum, m_arrELEMENT1.Count == 1);
                    //
                    elSuurus1.Width += enter.m_cSuurus.Width;
                    if (elSuurus1.Height < enter.m_cSuurus.Height)
                        elSuurus1.Height = enter.m_cSuurus.Height;
                }
                else if (element.GetType() == typeof(VELASTE))
                {
                    VELASTE asteluss = element as VELASTE;
                    // Containers recurse with the same zoom and flag, so a single call on the
                    // outermost element sizes the whole tree below it.
                    asteluss.ArvutaTekstigaSuurus(nSuum, bArvutaTekstiSuurus);
                    //
                    elSuurus1.Width += asteluss.m_cSuurus.Width;
                    if (elSuurus1.Height < asteluss.m_cSuurus.Height)
                        elSuurus1.Height = asteluss.m_cSuurus.Height;
                }
                else if (element.GetType() == typeof(VELJUUR))
                {
                    VELJUUR juur = element as VELJUUR;
                    juur.ArvutaTekstigaSuurus(nSuum, bArvutaTekstiSuurus);
                    //
                    elSuurus1.Width += juur.m_cSuurus.Width;
                    if (elSuurus1.Height < juur.m_cSuurus.Height)
                        elSuurus1.Height = juur.m_cSuurus.Height;
                }
                else if (element.GetType() == typeof(VELMURD))
                {
                    VELMURD murd = element as VELMURD;
                    // In this first pass a fraction gets 0 as the shared value. The m_nBaasJoon it
                    // computes now is what the second stage below compares across fractions.
                    murd.ArvutaTekstigaSuurus(nSuum, 0, bArvutaTekstiSuurus);
                    //
                    elSuurus1.Width += murd.m_cSuurus.Width;
                    if (elSuurus1.Height < murd.m_cSuurus.Height)
                        elSuurus1.Height = murd.m_cSuurus.Height;
                }
                else if (element.GetType() == typeof(VELRUUTJUUR))
                {
                    VELRUUTJUUR ruutjuur = element as VELRUUTJUUR;
                    ruutjuur.ArvutaTekstigaSuurus(nSuum, bArvutaTekstiSuurus);
                    //
                    elSuurus1.Width += ruutjuur.m_cSuurus.Width;
                    if (elSuurus1.Height < ruutjuur.m_cSuurus.Height)
                        elSuurus1.Height = ruutjuur.m_cSuurus.Height;
                }
                else if (element.GetType() == typeof(VELSULG))
                {
                    VELSULG sulg = element as VELSULG;
                    sulg.ArvutaTekstigaSuurus(nSuum, bArvutaTekstiSuurus);
                    //
                    elSuurus1.Width += sulg.m_cSuurus.Width;
                    if (elSuurus1.Height < sulg.m_cSuurus.Height)
                        elSuurus1.Height = sulg.m_cSuurus.Height;
                }
            }

            //Element2
            Size elSuurus2 = new Size(0, 0);

            // First pass over list 2, the same as for list 1 but summed into elSuurus2. A VELENTER
            // here is flagged by whether it is the sole element of list 2.
            for (int i = 0; i < m_arrELEMENT2.Count; i++)
            {
                VELEMENT element = m_arrELEMENT2[i];
                if (element.GetType() == typeof(VELMÄRK))
                {
                    VELMÄRK märk = element as VELMÄRK;
                    if (bArvutaTekstiSuurus)
                    {
                        märk.ArvutaSuurus(nSuum);
                    }
                    //
                    elSuurus2.Width += märk.m_cSuurus.Width;
                    if (elSuurus2.Height < märk.m_cSuurus.Height)
                        elSuurus2.Height = märk.m_cSuurus.Height;
                }
                else if (element.GetType() == typeof(VELENTER))
                {
                    VELENTER enter = element as VELENTER;
                    // The flag depends on list 2's own count, so an empty list 2 beside a filled
                    // list 1 still gets true for its VELENTER.
                    enter.ArvutaSuurus(nSuum, m_arrELEMENT2.Count == 1);
                    //
                    elSuurus2.Width += enter.m_cSuurus.Width;
                    if (elSuurus2.Height < enter.m_cSuurus.Height)
                        elSuurus2.Height = enter.m_cSuurus.Height;
                }
                else if (element.GetType() == typeof(VELASTE))
                {
                    VELASTE asteluss = element as VELASTE;
                    asteluss.ArvutaTekstigaSuurus(nSuum, bArvutaTekstiSuurus);
                    //
                    elSuurus2.Width += asteluss.m_cSuurus.Width;
                    if (elSuurus2.Height < asteluss.m_cSuurus.Height)
                        elSuurus2.Height = asteluss.m_cSuurus.Height;
                }
                else if (element.GetType() == typeof(VELJUUR))
                {
                    VELJUUR juur = element as VELJUUR;
                    juur.ArvutaTekstigaSuurus(nSuum, bArvutaTekstiSuurus);
                    //
                    elSuurus2.Width += juur.m_cSuurus.Width;
                    if (elSuurus2.Height < juur.m_cSuurus.Height)
                        elSuurus2.Height = juur.m_cSuurus.Height;
                }
                else if (element.GetType() == typeof(VELMURD))
                {
                    VELMURD murd = element as VELMURD;
                    murd.ArvutaTekstigaSuurus(nSuum, 0, bArvutaTekstiSuurus);
                    //
                    elSuurus2.Width += murd.m_cSuurus.Width;
                    if (elSuurus2.Height < murd.m_cSuurus.Height)
                        elSuurus2.Height = murd.m_cSuurus.Height;
                }
                else if (element.GetType() == typeof(VELRUUTJUUR))
                {
                    VELRUUTJUUR ruutjuur = element as VELRUUTJUUR;
                    ruutjuur.ArvutaTekstigaSuurus(nSuum, bArvutaTekstiSuurus);
                    //
                    elSuurus2.Width += ruutjuur.m_cSuurus.Width;
                    if (elSuurus2.Height < ruutjuur.m_cSuurus.Height)
                        elSuurus2.Height = ruutjuur.m_cSuurus.Height;
                }
                else if (element.GetType() == typeof(VELSULG))
                {
                    VELSULG sulg = element as VELSULG;
                    sulg.ArvutaTekstigaSuurus(nSuum, bArvutaTekstiSuurus);
                    //
                    elSuurus2.Width += sulg.m_cSuurus.Width;
                    if (elSuurus2.Height < sulg.m_cSuurus.Height)
                        elSuurus2.Height = sulg.m_cSuurus.Height;
                }
            }

            //
            // Murdujoone kohale tehtud ümberarvutused
            //

            int nBaasJoon = 0;
            // Second stage for list 1: the largest m_nBaasJoon among its VELMURD children, taken
            // from the sizes just computed, becomes a shared value. When list 1 holds no VELMURD
            // it stays 0, the same value the first pass used.
            for (int i = 0; i < m_arrELEMENT1.Count; i++)
            {
                VELEMENT element = m_arrELEMENT1[i];
                if (element.GetType() == typeof(VELMURD))
                {
                    VELMURD murd = element as VELMURD;
                    if (nBaasJoon < murd.m_nBaasJoon)
                        nBaasJoon = murd.m_nBaasJoon;
                }
            }

            // The total for list 1 is rebuilt from zero, because fractions resized with the shared
            // value can change width and height. Example: fractions whose baselines came out as 18
            // and 24 are both resized with 24.
            elSuurus1 = new Size(0, 0);

            for (int i = 0; i < m_arrELEMENT1.Count; i++)
            {
                VELEMENT element = m_arrELEMENT1[i];
                // Characters and VELENTER elements are not resized in this stage; the sizes from
                // the first pass are only summed again.
                if (element.GetType() == typeof(VELMÄRK))
                {
                    VELMÄRK märk = element as VELMÄRK;
                    //
                    elSuurus1.Width += märk.m_cSuurus.Width;
                    if (elSuurus1.Height < märk.m_cSuurus.Height)
                        elSuurus1.Height = märk.m_cSuurus.Height;
                }
                else if (element.GetType() == typeof(VELENTER))
                {
                    VELENTER enter = element as VELENTER;
                    //
                    elSuurus1.Width += enter.m_cSuurus.Width;
                    if (elSuurus1.Height < enter.m_cSuurus.Height)
                        elSuurus1.Height = enter.m_cSuurus.Height;
                }
                else if (element.GetType() == typeof(VELASTE))
                {
                    VELASTE asteluss = element as VELASTE;
                    // Containers other than fractions are sized again with the same arguments as
                    // in the first pass, and their new sizes are summed.
                    asteluss.ArvutaTekstigaSuurus(nSuum, bArvutaTekstiSuurus);
                    //
                    elSuurus1.Width += asteluss.m_cSuurus.Width;
                    if (elSuurus1.Height < asteluss.m_cSuurus.Height)
                        elSuurus1.Height = asteluss.m_cSuurus.Height;
                }
                else if (element.GetType() == typeof(VELJUUR))
                {
                    VELJUUR juur = element as VELJUUR;
                    juur.ArvutaTekstigaSuurus(nSuum, bArvutaTekstiSuurus);
                    //
                    elSuurus1.Width += juur.m_cSuurus.Width;
                    if (elSuurus1.Height < juur.m_cSuurus.Height)
                        elSuurus1.Height = juur.m_cSuurus.Height;
                }
                else if (element.GetType() == typeof(VELMURD))
                {
                    VELMURD murd = element as VELMURD;
                    // Only here does a fraction receive the nonzero shared value, which it uses
                    // when computing its own size and baseline.
                    murd.ArvutaTekstigaSuurus(nSuum, nBaasJoon, bArvutaTekstiSuurus);
                    //
                    elSuurus1.Width += murd.m_cSuurus.Width;
                    if (elSuurus1.Height < murd.m_cSuurus.Height)
                        elSuurus1.Height = murd.m_cSuurus.Height;
                }
                else if (element.GetType() == typeof(VELRUUTJUUR))
                {
                    VELRUUTJUUR ruutjuur = element as VELRUUTJUUR;
                    ruutjuur.ArvutaTekstigaSuurus(nSuum, bArvutaTekstiSuurus);
                    //
                    elSuurus1.Width += ruutjuur.m_cSuurus.Width;
                    if (elSuurus1.Height < ruutjuur.m_cSuurus.Height)
                        elSuurus1.Height = ruutjuur.m_cSuurus.Height;
                }
                else if (element.GetType() == typeof(VELSULG))
                {
                    VELSULG sulg = element as VELSULG;
                    sulg.ArvutaTekstigaSuurus(nSuum, bArvutaTekstiSuurus);
                    //
                    elSuurus1.Width += sulg.m_cSuurus.Width;
                    if (elSuurus1.Height < sulg.m_cSuurus.Height)
                        elSuurus1.Height = sulg.m_cSuurus.Height;
                }
            }

            // The same two-stage pass is repeated for list 2 with its own maximum, independent of
            // the value found in list 1.
            nBaasJoon = 0;
            for (int i = 0; i < m_arrELEMENT2.Count; i++)
            {
                VELEMENT element = m_arrELEMENT2[i];
                if (element.GetType() == typeof(VELMURD))
                {
                    VELMURD murd = element as VELMURD;
                    if (nBaasJoon < murd.m_nBaasJoon)
                        nBaasJoon = murd.m_nBaasJoon;
                }
            }

            elSuurus2 = new Size(0, 0);

            for (int i = 0; i < m_arrELEMENT2.Count; i++)
            {
                VELEMENT element = m_arrELEMENT2[i];
                if (element.GetType() == typeof(VELMÄRK))
                {
                    VELMÄRK märk = element as VELMÄRK;
                    //
                    elSuurus2.Width += märk.m_cSuurus.Width;
                    if (elSuurus2.Height < märk.m_cSuurus.Height)
                        elSuurus2.Height = märk.m_cSuurus.Height;
                }
                else if (element.GetType() == typeof(VELENTER))
                {
                    VELENTER enter = element as VELENTER;
                    //
                    elSuurus2.Width += enter.m_cSuurus.Width;
                    if (elSuurus2.Height < enter.m_cSuurus.Height)
                        elSuurus2.Height = enter.m_cSuurus.Height;
                }
                else if (element.GetType() == typeof(VELASTE))
                {
                    VELASTE asteluss = element as VELASTE;
                    asteluss.ArvutaTekstigaSuurus(nSuum, bArvutaTekstiSuurus);
                    //
                    elSuurus2.Width += asteluss.m_cSuurus.Width;
                    if (elSuurus2.Height < asteluss.m_cSuurus.Height)
                        elSuurus2.Height = asteluss.m_cSuurus.Height;
                }
                else if (element.GetType() == typeof(VELJUUR))
                {
                    VELJUUR juur = element as VELJUUR;
                    juur.ArvutaTekstigaSuurus(nSuum, bArvutaTekstiSuurus);
                    //
                    elSuurus2.Width += juur.m_cSuurus.Width;
                    if (elSuurus2.Height < juur.m_cSuurus.Height)
                        elSuurus2.Height = juur.m_cSuurus.Height;
                }
                else if (element.GetType() == typeof(VELMURD))
                {
                    VELMURD murd = element as VELMURD;
                    murd.ArvutaTekstigaSuurus(nSuum, nBaasJoon, bArvutaTekstiSuurus);
                    //
                    elSuurus2.Width += murd.m_cSuurus.Width;
                    if (elSuurus2.Height < murd.m_cSuurus.Height)
                        elSuurus2.Height = murd.m_cSuurus.Height;
                }
                else if (element.GetType() == typeof(VELRUUTJUUR))
                {
                    VELRUUTJUUR ruutjuur = element as VELRUUTJUUR;
                    ruutjuur.ArvutaTekstigaSuurus(nSuum, bArvutaTekstiSuurus);
                    //
                    elSuurus2.Width += ruutjuur.m_cSuurus.Width;
                    if (elSuurus2.Height < ruutjuur.m_cSuurus.Height)
                        elSuurus2.Height = ruutjuur.m_cSuurus.Height;
                }
                else if (element.GetType() == typeof(VELSULG))
                {
                    VELSULG sulg = element as VELSULG;
                    sulg.ArvutaTekstigaSuurus(nSuum, bArvutaTekstiSuurus);
                    //
                    elSuurus2.Width += sulg.m_cSuurus.Width;
                    if (elSuurus2.Height < sulg.m_cSuurus.Height)
                        elSuurus2.Height = sulg.m_cSuurus.Height;
                }
            }

            //
            // Summeerimised
            //

            m_cSuurus.Width = elSuurus1.Width;
            // The combined width is list 1's width plus list 2's width, because list 2 sits beside
            // list 1 rather than above it.
            m_cSuurus.Width += elSuurus2.Width;

            // The height is list 1's height plus half of list 2's height, using integer division,
            // because Reasta shifts list 1 down by that half. Example: list 1 at 18x20 and list 2
            // at 8x14 give 26 wide and 20 + 7 = 27 high.
            m_cSuurus.Height = elSuurus1.Height;
            m_cSuurus.Height += (elSuurus2.Height / 2);

            // The baseline is set to the full height, which is the bottom edge of list 1. A parent
            // reads m_nBaasJoon to line this element up with its own neighbours, so changing it
            // moves the element vertically inside its parent.
            m_nBaasJoon = m_cSuurus.Height;

            //

            m_cSuurus1 = elSuurus1;
            // Both list sizes are kept for Reasta, which needs list 1's height and width and list
            // 2's height without measuring again. They are only valid after this method has run.
            m_cSuurus2 = elSuurus2;
        }
        //--------------------------------------------
        //Paigutab elemendi
        //--------------------------------------------
        public void Reasta(int nSuum)
        {
            // Places every child at absolute coordinates derived from this element's own position,
            // which the parent must set first. List 1 starts at x, lowered by half of list 2's
            // height, and list 2 starts at x plus list 1's width, at the top. Nested containers
            // are placed by recursing after their own position has been set.
            int x = m_ptPositsioon.X;
            int y = m_ptPositsioon.Y;

            // nPikkus is the line height that children align to, and nReastamine is the divisor
            // applied to their heights or baselines. By default children are bottom-aligned to
            // list 1's height, using their full heights.
            int nPikkus = m_cSuurus1.Height;
            int nReastamine = 1;

            //
            // Murdujoone kohale tehtud ümberarvutused
            //

            int nBaasJoon = 0;
            // If list 1 holds a VELMURD with a nonzero baseline, the largest such baseline becomes
            // the line, and children are then centred on it by halving their heights or baselines.
            for (int i = 0; i < m_arrELEMENT1.Count; i++)
            {
                VELEMENT element = m_arrELEMENT1[i];
                if (element.GetType() == typeof(VELMURD))
                {
                    if (nBaasJoon < element.m_nBaasJoon)
                        nBaasJoon = element.m_nBaasJoon;
                }
            }
            if (nBaasJoon != 0)
            {
                nPikkus = nBaasJoon;
                nReastamine = 2;
            }

            int ixs = x;
            // iys is the top of list 1. Example: y = 100 with a list 2 height of 14 gives iys =
            // 107, so list 1 sits 7 pixels lower than list 2.
            int iys = y + m_cSuurus2.Height / 2;
            for (int i = 0; i < m_arrELEMENT1.Count; i++)
            {
                VELEMENT element = m_arrELEMENT1[i];
                if (element.GetType() == typeof(VELMÄRK))
                {
                    VELMÄRK märk = element as VELMÄRK;
                    märk.m_ptPositsioon.X = ixs;
                    // Without a fraction in the list, the five operator characters + - * / = are
                    // centred in the line and any other character is bottom-aligned. Example with
                    // iys 107 and a line of 20: a '+' 16 high goes to 107 + 2 = 109, and a digit
                    // 20 high goes to 107. With a fraction, every character is centred on the
                    // fraction line instead: a 20-high character with a line of 18 goes to 107 +
                    // 18 - 10 = 115.
                    if (nReastamine == 1)
                    {
                        if ((märk.m_sMärk == '+') || (märk.m_sMärk == '-') ||
                             (märk.m_sMärk == '*') || (märk.m_sMärk == '/') ||
                             (märk.m_sMärk == '='))
                            märk.m_ptPositsioon.Y = iys + (nPikkus - märk.m_cSuurus.Height) / 2;
                        else
                            märk.m_ptPositsioon.Y = iys + (nPikkus - (märk.m_cSuurus.Height / nReastamine));
                    }
                    else
                        märk.m_ptPositsioon.Y = iys + (nPikkus - (märk.m_cSuurus.Height / nReastamine));
                    // The next child starts where this one ends. The widths come from the last
                    // ArvutaTekstigaSuurus, so positions are stale if sizes changed since then.
                    ixs += märk.m_cSuurus.Width;
                }
                else if (element.GetType() == typeof(VELENTER))
                {
                    VELENTER enter = element as VELENTER;
                    enter.m_ptPositsioon.X = ixs;
                    // A VELENTER is aligned by its height like an ordinary character, without the
                    // operator centring.
                    enter.m_ptPositsioon.Y = iys + (nPikkus - (enter.m_cSuurus.Height / nReastamine));
                    ixs += enter.m_cSuurus.Width;
                }
                else if (element.GetType() == typeof(VELASTE))
                {
                    VELASTE asteluss = element as VELASTE;
                    asteluss.m_ptPositsioon.X = ixs;
                    // A nested container is aligned by its baseline rather than its height. Its
                    // own Reasta runs only after its position is set, because it lays out its
                    // children starting from that position.
                    asteluss.m_ptPositsioon.Y = iys + (nPikkus - (asteluss.m_nBaasJoon / nReastamine));
                    asteluss.Reasta(nSuum);
                    ixs += asteluss.m_cSuurus.Width;
                }
                else if (element.GetType() == typeof(VELJUUR))
                {
                    VELJUUR juur = element as VELJUUR;
                    juur.m_ptPositsioon.X = ixs;
                    juur.m_ptPositsioon.Y = iys + (nPikkus - (juur.m_nBaasJoon / nReastamine));
                    juur.Reasta(nSuum);
                    ixs += juur.m_cSuurus.Width;
                }
                else if (element.GetType() == typeof(VELMURD))
                {
                    VELMURD murd = element as VELMURD;
                    murd.m_ptPositsioon.X = ixs;
                    // A fraction's baseline is never halved: the fraction is placed so its
                    // baseline meets the line. With a line of 18 and a fraction baseline of 18 it
                    // starts at iys itself; a shorter fraction with baseline 12 starts 6 lower.
                    murd.m_ptPositsioon.Y = iys + (nPikkus - (murd.m_nBaasJoon));
                    murd.Reasta(nSuum);
                    ixs += murd.m_cSuurus.Width;
                }
                else if (element.GetType() == typeof(VELRUUTJUUR))
                {
                    VELRUUTJUUR ruutjuur = element as VELRUUTJUUR;
                    ruutjuur.m_ptPositsioon.X = ixs;
                    ruutjuur.m_ptPositsioon.Y = iys + (nPikkus - (ruutjuur.m_nBaasJoon / nReastamine));
                    ruutjuur.Reasta(nSuum);
                    ixs += ruutjuur.m_cSuurus.Width;
                }
                else if (element.GetType() == typeof(VELSULG))
                {
                    VELSULG sulg = element as VELSULG;
                    sulg.m_ptPositsioon.X = ixs;
                    sulg.m_ptPositsioon.Y = iys + (nPikkus - (sulg.m_nBaasJoon / nReastamine));
                    sulg.Reasta(nSuum);
                    ixs += sulg.m_cSuurus.Width;
                }
            }

            //
            // Murdujoone kohale tehtud ümberarvutused
            //

            nPikkus = m_cSuurus2.Height;
            // List 2 is aligned the same way, against its own height or its own largest fraction
            // baseline. The values used for list 1 are reset first.
            nReastamine = 1;

            nBaasJoon = 0;
            // Only fractions inside list 2 are considered here; a fraction in list 1 does not
            // affect list 2's alignment.
            for (int i = 0; i < m_arrELEMENT2.Count; i++)
            {
                VELEMENT element = m_arrELEMENT2[i];
                if (element.GetType() == typeof(VELMURD))
                {
                    if (nBaasJoon < element.m_nBaasJoon)
                        nBaasJoon = element.m_nBaasJoon;
                }
            }
            if (nBaasJoon != 0)
            {
                nPikkus = nBaasJoon;
                nReastamine = 2;
            }

            // List 2 starts right after list 1 and at this element's top edge, which makes it
            // stand higher than list 1 by half of its own height.
            ixs = x + m_cSuurus1.Width;
            iys = y;
            for (int i = 0; i < m_arrELEMENT2.Count; i++)
            {
                VELEMENT element = m_arrELEMENT2[i];
                if (element.GetType() == typeof(VELMÄRK))
                {
                    VELMÄRK märk = element as VELMÄRK;
                    märk.m_ptPositsioon.X = ixs;
                    if (nReastamine == 1)
                    {
                        // The operator centring rule applies in list 2 as well, against list 2's
                        // height when it holds no fraction.
                        if ((märk.m_sMärk == '+') || (märk.m_sMärk == '-') ||
                            (märk.m_sMärk == '*') || (märk.m_sMärk == '/') ||
                            (märk.m_sMärk == '='))
                            märk.m_ptPositsioon.Y = iys + (nPikkus - märk.m_cSuurus.Height) / 2;
                        else
                            märk.m_ptPositsioon.Y = iys + (nPikkus - (märk.m_cSuurus.Height / nReastamine));
                    }
                    else
                        märk.m_ptPositsioon.Y = iys + (nPikkus - (märk.m_cSuurus.Height / nReastamine));
                    ixs += märk.m_cSuurus.Width;
                }
                else if (element.GetType() == typeof(VELENTER))
                {
                    VELENTER enter = element as VELENTER;
                    enter.m_ptPositsioon.X = ixs;
                    enter.m_ptPositsioon.Y = iys + (nPikkus - (enter.m_cSuurus.Height / nReastamine));
                    ixs += enter.m_cSuurus.Width;
                }
                else if (element.GetType() == typeof(VELASTE))
                {
                    VELASTE asteluss = element as VELASTE;
                    asteluss.m_ptPositsioon.X = ixs;
                    asteluss.m_ptPositsioon.Y = iys + (nPikkus - (asteluss.m_nBaasJoon / nReastamine));
                    asteluss.Reasta(nSuum);
                    ixs += asteluss.m_cSuurus.Width;
                }
                else if (element.GetType() == typeof(VELJUUR))
                {
                    VELJUUR juur = element as VELJUUR;
                    juur.m_ptPositsioon.X = ixs;
                    juur.m_ptPositsioon.Y = iys + (nPikkus - (juur.m_nBaasJoon / nReastamine));
                    juur.Reasta(nSuum);
                    ixs += juur.m_cSuurus.Width;
                }
                else if (element.GetType() == typeof(VELMURD))
                {
                    VELMURD murd = element as VELMURD;
                    murd.m_ptPositsioon.X = ixs;
                    // As in list 1, a fraction is placed by its unhalved baseline so that all
                    // fractions in list 2 share one line.
                    murd.m_ptPositsioon.Y = iys + (nPikkus - (murd.m_nBaasJoon));
                    murd.Reasta(nSuum);
                    ixs += murd.m_cSuurus.Width;
                }
                else if (element.GetType() == typeof(VELRUUTJUUR))
                {
                    VELRUUTJUUR ruutjuur = element as VELRUUTJUUR;
                    ruutjuur.m_ptPositsioon.X = ixs;
                    ruutjuur.m_ptPositsioon.Y = iys + (nPikkus - (ruutjuur.m_nBaasJoon / nReastamine));
                    ruutjuur.Reasta(nSuum);
                    ixs += ruutjuur.m_cSuurus.Width;
                }
                else if (element.GetType() == typeof(VELSULG))
                {
                    VELSULG sulg = element as VELSULG;
                    sulg.m_ptPositsioon.X = ixs;
                    sulg.m_ptPositsioon.Y = iys + (nPikkus - (sulg.m_nBaasJoon / nReastamine));
                    sulg.Reasta(nSuum);
                    ixs += sulg.m_cSuurus.Width;
                }
            }
        }
        //--------------------------------------------
        //Joonistab elemendi
        //--------------------------------------------
        public void Joonista(IntPtr hDC, ref int nElemendiLoendur, int nSuum, int n1, int n2, int nKursor, IntPtr hAknaRegioon)
        {
            //Element1
            for (int i = 0; i < m_arrELEMENT1.Count; i++)
            {
                // Draws the characters and VELENTER elements of both lists and the cursor.
                // Elements are numbered with the shared counter exactly as LisaElement and the
                // other cursor methods number them, so n1, n2 and nKursor refer to the same
                // elements in every walk. For a container, only its own Joonista is called, after
                // the counter has moved past the container.
                VELEMENT element = m_arrELEMENT1[i];

                // An element is highlighted when its number lies in the half-open range from n1 up
                // to, but not including, n2. With n1 = 3 and n2 = 5, elements 3 and 4 are marked;
                // with n1 equal to n2, none are.
                bool bMärgista = false;
                if ((nElemendiLoendur >= n1) && (nElemendiLoendur < n2))
                    bMärgista = true;

                // Only these two types are drawn directly here. Their Joonista calls receive the
                // highlight flag and, for characters, the zoom and the window region handle.
                if (element.GetType() == typeof(VELMÄRK))
                {
                    (element as VELMÄRK).Joonista(hDC, bMärgista, nSuum, hAknaRegioon);
                }
                else if (element.GetType() == typeof(VELENTER))
                {
                    (element as VELENTER).Joonista(hDC, bMärgista);
                }

                //Kursor
                if (nElemendiLoendur == nKursor)
                {
                    // The cursor is a two-pixel-wide vertical bar at the left edge of the element
                    // whose number equals nKursor. It is as tall as that element and drawn in dark
                    // grey RGB(32, 32, 32). It is drawn for any element type, containers included,
                    // using their stored position and height.
                    Point ptKursor = new Point(element.m_ptPositsioon.X, element.m_ptPositsioon.Y);
                    // The pen is selected into the device context and the previous object is put
                    // back before the pen is deleted, because a GDI pen should not be deleted
                    // while it is still selected into a DC.
                    IntPtr hPen1 = WIN32.CreatePen(WIN32.PenStyle.PS_SOLID, 1, (uint)System.Drawing.ColorTranslator.ToWin32(Color.FromArgb(32, 32, 32)));
                    IntPtr oHPen1 = WIN32.SelectObject(hDC, hPen1);
                    WIN32.MoveToEx(hDC, ptKursor.X, ptKursor.Y, IntPtr.Zero);
                    WIN32.LineTo(hDC, ptKursor.X, ptKursor.Y + element.m_cSuurus.Height);
                    WIN32.MoveToEx(hDC, ptKursor.X + 1, ptKursor.Y, IntPtr.Zero);
                    WIN32.LineTo(hDC, ptKursor.X + 1, ptKursor.Y + element.m_cSuurus.Height);
                    WIN32.SelectObject(hDC, oHPen1);
                    WIN32.DeleteObject(hPen1);
                }

                // The counter moves past this element before a container numbers its children, so
                // a container's first child gets the container's number plus one.
                nElemendiLoendur++;
                if (element.GetType() == typeof(VELASTE))
                {
                    (element as VELASTE).Joonista(hDC, ref nElemendiLoendur, nSuum, n1, n2, nKursor, hAknaRegioon);
                }
                else if (element.GetType() == typeof(VELJUUR))
                {
                    (element as VELJUUR).Joonista(hDC, ref nElemendiLoendur, nSuum, n1, n2, nKursor, hAknaRegioon);
                }
                else if (element.GetType() == typeof(VELMURD))
                {
                    (element as VELMURD).Joonista(hDC, ref nElemendiLoendur, nSuum, n1, n2, nKursor, hAknaRegioon);
                }
                else if (element.GetType() == typeof(VELRUUTJUUR))
                {
                    (element as VELRUUTJUUR).Joonista(hDC, ref nElemendiLoendur, nSuum, n1, n2, nKursor, hAknaRegioon);
                }
                else if (element.GetType() == typeof(VELSULG))
                {
                    (element as VELSULG).Joonista(hDC, ref nElemendiLoendur, nSuum, n1, n2, nKursor, hAknaRegioon);
                }
            }

            //Element2
            for (int i = 0; i < m_arrELEMENT2.Count; i++)
            {
                // List 2 is drawn the same way, continuing the same count, so its elements are
                // numbered after everything in list 1.
                VELEMENT element = m_arrELEMENT2[i];

                bool bMärgista = false;
                if ((nElemendiLoendur >= n1) && (nElemendiLoendur < n2))
                    bMärgista = true;

                if (element.GetType() == typeof(VELMÄRK))
                {
                    (element as VELMÄRK).Joonista(hDC, bMärgista, nSuum, hAknaRegioon);
                }
                else if (element.GetType() == typeof(VELENTER))
                {
                    (element as VELENTER).Joonista(hDC, bMärgista);
                }

                //Kursor
                if (nElemendiLoendur == nKursor)
                {
                    Point ptKursor = new Point(element.m_ptPositsioon.X, element.m_ptPositsioon.Y);
                    IntPtr hPen1 = WIN32.CreatePen(WIN32.PenStyle.PS_SOLID, 1, (uint)System.Drawing.ColorTranslator.ToWin32(Color.FromArgb(32, 32, 32)));
                    IntPtr oHPen1 = WIN32.SelectObject(hDC, hPen1);
                    WIN32.MoveToEx(hDC, ptKursor.X, ptKursor.Y, IntPtr.Zero);
                    WIN32.LineTo(hDC, ptKursor.X, ptKursor.Y + element.m_cSuurus.Height);
                    WIN32.MoveToEx(hDC, ptKursor.X + 1, ptKursor.Y, IntPtr.Zero);
                    WIN32.LineTo(hDC, ptKursor.X + 1, ptKursor.Y + element.m_cSuurus.Height);
                    WIN32.SelectObject(hDC, oHPen1);
                    WIN32.DeleteObject(hPen1);
                }

                nElemendiLoendur++;
                if (element.GetType() == typeof(VELASTE))
                {
                    (element as VELASTE).Joonista(hDC, ref nElemendiLoendur, nSuum, n1, n2, nKursor, hAknaRegioon);
                }
                else if (element.GetType() == typeof(VELJUUR))
                {
                    (element as VELJUUR).Joonista(hDC, ref nElemendiLoendur, nSuum, n1, n2, nKursor, hAknaRegioon);
                }
                else if (element.GetType() == typeof(VELMURD))
                {
                    (element as VELMURD).Joonista(hDC, ref nElemendiLoendur, nSuum, n1, n2, nKursor, hAknaRegioon);
                }
                else if (element.GetType() == typeof(VELRUUTJUUR))
                {
                    (element as VELRUUTJUUR).Joonista(hDC, ref nElemendiLoendur, nSuum, n1, n2, nKursor, hAknaRegioon);
                }
                else if (element.GetType() == typeof(VELSULG))
                {
                    (element as VELSULG).Joonista(hDC, ref nElemendiLoendur, nSuum, n1, n2, nKursor, hAknaRegioon);
                }
            }
        }
        //--------------------------------------------
        //Lisab elemendi
        //--------------------------------------------
        public bool LisaElement(VELEMENT UusElement, ref int nElemendiLoendur, int nSuum, ref int nKursor, ref int nShiftKursor)
        {
            //Element1
            for (int i = 0; i < m_arrELEMENT1.Count; i++)
            {
                // Finds the element whose number equals nKursor and inserts UusElement directly
                // before it in the same list. The search stops at the first hit, in list 1 then
                // list 2, and each container's own number is checked before its children are
                // searched. If nothing in this subtree has that number, the method returns false
                // with the counter advanced past every element of the subtree.
                VELEMENT element = m_arrELEMENT1[i];

                if (nElemendiLoendur == nKursor)
                {
                    // The new element takes a clone of the font settings of the element it is
                    // inserted before, so typed input continues in the surrounding format.
                    UusElement.m_KIRI = element.m_KIRI.Clone() as VKIRI;
                    // Only characters and VELENTER elements are sized here. Any other inserted
                    // type keeps whatever size it had until the next ArvutaTekstigaSuurus.
                    if (UusElement.GetType() == typeof(VELMÄRK))
                    {
                        VELMÄRK märk = UusElement as VELMÄRK;
                        märk.ArvutaSuurus(nSuum);
                    }
                    else if (UusElement.GetType() == typeof(VELENTER))
                    {
                        VELENTER enter = UusElement as VELENTER;
                        // Count is read before the insert, so true means the list held only one
                        // element before UusElement was added.
                        enter.ArvutaSuurus(nSuum, m_arrELEMENT1.Count == 1);
                    }

                    // Inserting at i puts the new element in front of the element under the
                    // cursor, which then takes the next number.
                    m_arrELEMENT1.Insert(i, UusElement);
                    // The cursor moves forward by one so it stays on the element it pointed at,
                    // which now has a number one higher. nShiftKursor is set to the same value, so
                    // both cursor values agree after an insert. Example: with the cursor at 4, the
                    // new element becomes 4, the old one 5, and both values become 5.
                    nKursor++;
                    nShiftKursor = nKursor;
                    return true;
                }

                // The cursor is not on this element, so it is counted and, if it is a container,
                // its children are searched before the next sibling.
                nElemendiLoendur++;
                if (element.GetType() == typeof(VELASTE))
                {
                    if ((element as VELASTE).LisaElement(UusElement, ref nElemendiLoendur, nSuum, ref nKursor, ref nShiftKursor) == true)
                        return true;
                }
                else if (element.GetType() == typeof(VELJUUR))
                {
                    if ((element as VELJUUR).LisaElement(UusElement, ref nElemendiLoendur, nSuum, ref nKursor, ref nShiftKursor) == true)
                        return true;
                }
                else if (element.GetType() == typeof(VELMURD))
                {
                    if ((element as VELMURD).LisaElement(UusElement, ref nElemendiLoendur, nSuum, ref nKursor, ref nShiftKursor) == true)
                        return true;
                }
                else if (element.GetType() == typeof(VELRUUTJUUR))
                {
                    if ((element as VELRUUTJUUR).LisaElement(UusElement, ref nElemendiLoendur, nSuum, ref nKursor, ref nShiftKursor) == true)
                        return true;
                }
                else if (element.GetType() == typeof(VELSULG))
                {
                    if ((element as VELSULG).LisaElement(UusElement, ref nElemendiLoendur, nSuum, ref nKursor, ref nShiftKursor) == true)
                        return true;
                }
            }

            //Element2
            for (int i = 0; i < m_arrELEMENT2.Count; i++)
            {
                // List 2 is searched the same way only if list 1 and all its subtrees did not hold
                // the cursor number.
                VELEMENT element = m_arrELEMENT2[i];

                if (nElemendiLoendur == nKursor)
                {
                    UusElement.m_KIRI = element.m_KIRI.Clone() as VKIRI;
                    if (UusElement.GetType() == typeof(VELMÄRK))
                    {
                        VELMÄRK märk = UusElement as VELMÄRK;
                        märk.ArvutaSuurus(nSuum);
                    }
                    else if (UusElement.GetType() == typeof(VELENTER))
                    {
                        VELENTER enter = UusElement as VELENTER;
                        // As in list 1, the flag reflects list 2's count before the insert.
                        enter.ArvutaSuurus(nSuum, m_arrELEMENT2.Count == 1);
                    }

                    m_arrELEMENT2.Insert(i, UusElement);
                    nKursor++;
                    nShiftKursor = nKursor;
                    return true;
                }

                nElemendiLoendur++;
                if (element.GetType() == typeof(VELASTE))
                {
                    if ((element as VELASTE).LisaElement(UusElement, ref nElemendiLoendur, nSuum, ref nKursor, ref nShiftKursor) == true)
                        return true;
                }
                else if (element.GetType() == typeof(VELJUUR))
                {
                    if ((element as VELJUUR).LisaElement(UusElement, ref nElemendiLoendur, nSuum, ref nKursor, ref nShiftKursor) == true)
                        return true;
                }
                else if (element.GetType() == typeof(VELMURD))
                {
                    if ((element as VELMURD).LisaElement(UusElement, ref nElemendiLoendur, nSuum, ref nKursor, ref nShiftKursor) == true)
                        return true;
                }
                else if (element.GetType() == typeof(VELRUUTJUUR))
                {
                    if ((element as VELRUUTJUUR).LisaElement(UusElement, ref nElemendiLoendur, nSuum, ref nKursor, ref nShiftKursor) == true)
                        return true;
                }
                else if (element.GetType() == typeof(VELSULG))
                {
                    if ((element as VELSULG).LisaElement(UusElement, ref nElemendiLoendur, nSuum, ref nKursor, ref nShiftKursor) == true)
                        return true;
                }
            }

            // False tells the caller that the cursor lies beyond this subtree. The counter now
            // equals the number after its last element, ready for the caller's next sibling.
            return false;
        }
        //--------------------------------------------
        //Lisab sümbolid
        //--------------------------------------------
        public bool LisaSümbolid(string strSümbolid, string[] arrKirjatüübid, ref int nElemendiLoendur, int nSuum, ref int nKursor, ref int nShiftKursor)
        {
            //Element1
            for (int i = 0; i < m_arrELEMENT1.Count; i++)
            {
                // Works like LisaElement but inserts one new VELMÄRK for each character of
                // strSümbolid, all before the element at the cursor and in string order.
                VELEMENT element = m_arrELEMENT1[i];

                if (nElemendiLoendur == nKursor)
                {
                    // arrKirjatüübid must have at least as many entries as strSümbolid has
                    // characters, because entry j sets the typeface of character j. An empty
                    // strSümbolid inserts nothing and leaves the cursor unchanged, but still
                    // returns true.
                    for (int j = 0; j < strSümbolid.Length; j++)
                    {
                        VELMÄRK UusMärk = new VELMÄRK();
                        // Each new character gets a clone of the cursor element's font settings,
                        // with only the typeface replaced, and is sized at the given zoom.
                        UusMärk.m_KIRI = element.m_KIRI.Clone() as VKIRI;
                        UusMärk.m_KIRI.m_strKirjatüüp = arrKirjatüübid[j];
                        UusMärk.m_sMärk = strSümbolid[j];
                        UusMärk.ArvutaSuurus(nSuum);
                        //
                        m_arrELEMENT1.Insert(i + j, UusMärk as VELEMENT);
                        // Inserting at i + j keeps the characters in order ahead of the cursor
                        // element, and the cursor advances once per character. Example: with the
                        // cursor at 4, "ab" puts a at 4 and b at 5, and the cursor ends at 6 on
                        // the original element.
                        nKursor++;
                        nShiftKursor = nKursor;
                    }
                    //
                    return true;
                }

                // A container that does not hold the cursor still advances the counter by its
                // whole subtree before the next sibling is checked.
                nElemendiLoendur++;
                if (element.GetType() == typeof(VELASTE))
                {
                    if ((element as VELASTE).LisaSümbolid(strSümbolid, arrKirjatüübid, ref nElemendiLoendur, nSuum, ref nKursor, ref nShiftKursor) == true)
                        return true;
                }
                else if (element.GetType() == typeof(VELJUUR))
                {
                    if ((element as VELJUUR).LisaSümbolid(strSümbolid, arrKirjatüübid, ref nElemendiLoendur, nSuum, ref nKursor, ref nShiftKursor) == true)
                        return true;
                }
                else if (element.GetType() == typeof(VELMURD))
                {
                    if ((element as VELMURD).LisaSümbolid(strSümbolid, arrKirjatüübid, ref nElemendiLoendur, nSuum, ref nKursor, ref nShiftKursor) == true)
                        return true;
                }
                else if (element.GetType() == typeof(VELRUUTJUUR))
                {
                    if ((element as VELRUUTJUUR).LisaSümbolid(strSümbolid, arrKirjatüübid, ref nElemendiLoendur, nSuum, ref nKursor, ref nShiftKursor) == true)
                        return true;
                }
                else if (element.GetType() == typeof(VELSULG))
                {
                    if ((element as VELSULG).LisaSümbolid(strSümbolid, arrKirjatüübid, ref nElemendiLoendur, nSuum, ref nKursor, ref nShiftKursor) == true)
                        return true;
                }
            }

            //Element2
            for (int i = 0; i < m_arrELEMENT2.Count; i++)
            {
                VELEMENT element = m_arrELEMENT2[i];

                if (nElemendiLoendur == nKursor)
                {
                    // List 2 receives inserted characters by the same rule, with the same
                    // per-character typefaces.
                    for (int j = 0; j < strSümbolid.Length; j++)
                    {
                        VELMÄRK UusMärk = new VELMÄRK();
                        UusMärk.m_KIRI = element.m_KIRI.Clone() as VKIRI;
                        UusMärk.m_KIRI.m_strKirjatüüp = arrKirjatüübid[j];
                        UusMärk.m_sMärk = strSümbolid[j];
                        UusMärk.ArvutaSuurus(nSuum);
                        //
                        m_arrELEMENT2.Insert(i + j, UusMärk as VELEMENT);
                        nKursor++;
                        nShiftKursor = nKursor;
                    }
                    //
                    return true;
                }

                nElemendiLoendur++;
                if (element.GetType() == typeof(VELASTE))
                {
                    if ((element as VELASTE).LisaSümbolid(strSümbolid, arrKirjatüübid, ref nElemendiLoendur, nSuum, ref nKursor, ref nShiftKursor) == true)
                        return true;
                }
                else if (element.GetType() == typeof(VELJUUR))
                {
                    if ((element as VELJUUR).LisaSümbolid(strSümbolid, arrKirjatüübid, ref nElemendiLoendur, nSuum, ref nKursor, ref nShiftKursor) == true)
                        return true;
                }
                else if (element.GetType() == typeof(VELMURD))
                {
                    if ((element as VELMURD).LisaSümbolid(strSümbolid, arrKirjatüübid, ref nElemendiLoendur, nSuum, ref nKursor, ref nShiftKursor) == true)
                        return true;
                }
                else if (element.GetType() == typeof(VELRUUTJUUR))
                {
                    if ((element as VELRUUTJUUR).LisaSümbolid(strSümbolid, arrKirjatüübid, ref nElemendiLoendur, nSuum, ref nKursor, ref nShiftKursor) == true)
                        return true;
                }
                else if (element.GetType() == typeof(VELSULG))
                {
                    if ((element as VELSULG).LisaSümbolid(strSümbolid, arrKirjatüübid, ref nElemendiLoendur, nSuum, ref nKursor, ref nShiftKursor) == true)
                        return true;
                }
            }

            return false;
        }
        //--------------------------------------------
        //Loendab kursori maksimumi
        //--------------------------------------------
        public void TooMaksKursor(ref int nElemendiLoendur)
        {
            //Element1
            for (int i = 0; i < m_arrELEMENT1.Count; i++)
            {
                // Adds the number of elements in both lists, nested children included, to the
                // counter. Here a container's children are counted before the container itself,
                // unlike in the other walks, but the total is the same. Example: list 1 holding a
                // character and a VELENTER and list 2 holding one VELENTER add 3.
                VELEMENT element = m_arrELEMENT1[i];

                if (element.GetType() == typeof(VELASTE))
                {
                    (element as VELASTE).TooMaksKursor(ref nElemendiLoendur);
                }
                else if (element.GetType() == typeof(VELJUUR))
                {
                    (element as VELJUUR).TooMaksKursor(ref nElemendiLoendur);
                }
                else if (element.GetType() == typeof(VELMURD))
                {
                    (element as VELMURD).TooMaksKursor(ref nElemendiLoendur);
                }
                else if (element.GetType() == typeof(VELRUUTJUUR))
                {
                    (element as VELRUUTJUUR).TooMaksKursor(ref nElemendiLoendur);
                }
                else if (element.GetType() == typeof(VELSULG))
                {
                    (element as VELSULG).TooMaksKursor(ref nElemendiLoendur);
                }
                //
                nElemendiLoendur++;
            }

            //Element2
            for (int i = 0; i < m_arrELEMENT2.Count; i++)
            {
                // List 2 is counted the same way, so the final value is one past the highest
                // number any walk assigns within this element.
                VELEMENT element = m_arrELEMENT2[i];

                if (element.GetType() == typeof(VELASTE))
                {
                    (element as VELASTE).TooMaksKursor(ref nElemendiLoendur);
                }
                else if (element.GetType() == typeof(VELJUUR))
                {
                    (element as VELJUUR).TooMaksKursor(ref nElemendiLoendur);
                }
                else if (element.GetType() == typeof(VELMURD))
                {
                    (element as VELMURD).TooMaksKursor(ref nElemendiLoendur);
                }
                else if (element.GetType() == typeof(VELRUUTJUUR))
                {
                    (element as VELRUUTJUUR).TooMaksKursor(ref nElemendiLoendur);
                }
                else if (element.GetType() == typeof(VELSULG))
                {
                    (element as VELSULG).TooMaksKursor(ref nElemendiLoendur);
                }
                //
                nElemendiLoendur++;
            }
        }
        //--------------------------------------------
        //Tooks kursori
        //--------------------------------------------
        public bool TooKursorPunktist(ref int nElemendiLoendur, Point ptPunkt, ref int nKursor)
        {
            //Element1
            for (int i = 0; i < m_arrELEMENT1.Count; i++)
            {
                // Maps a point to a cursor number: the first character or VELENTER, in walk order,
                // whose rectangle built from its stored position and size contains ptPunkt.
                // Rectangle.Contains includes the left and top edges and excludes the right and
                // bottom ones, so a point on the border between two neighbours belongs to the
                // right-hand one.
                VELEMENT element = m_arrELEMENT1[i];

                // Containers are not hit-tested as a whole; only their children are, through the
                // recursion below. A point over a container's drawing that lies outside all of its
                // children finds nothing at that level.
                if ((element.GetType() == typeof(VELMÄRK)) ||
                    (element.GetType() == typeof(VELENTER)))
                {
                    // Positions come from the last Reasta, so the result is only meaningful after
                    // layout has run.
                    Rectangle rcEls = new Rectangle(element.m_ptPositsioon, element.m_cSuurus);
                    if (rcEls.Contains(ptPunkt) == true)
                    {
                        nKursor = nElemendiLoendur;
                        return true;
                    }
                }

                //
                nElemendiLoendur++;

                // The counter is advanced before descending, so a hit inside a container yields
                // the same number that LisaElement and Joonista use for that child.
                if (element.GetType() == typeof(VELASTE))
                {
                    if ((element as VELASTE).TooKursorPunktist(ref nElemendiLoendur, ptPunkt, ref nKursor) == true)
                        return true;
                }
                else if (element.GetType() == typeof(VELJUUR))
                {
                    if ((element as VELJUUR).TooKursorPunktist(ref nElemendiLoendur, ptPunkt, ref nKursor) == true)
                        return true;
                }
                else if (element.GetType() == typeof(VELMURD))
                {
                    if ((element as VELMURD).TooKursorPunktist(ref nElemendiLoendur, ptPunkt, ref nKursor) == true)
                        return true;
                }
                else if (element.GetType() == typeof(VELRUUTJUUR))
                {
                    if ((element as VELRUUTJUUR).TooKursorPunktist(ref nElemendiLoendur, ptPunkt, ref nKursor) == true)
                        return true;
                }
                else if (element.GetType() == typeof(VELSULG))
                {
                    if ((element as VELSULG).TooKursorPunktist(ref nElemendiLoendur, ptPunkt, ref nKursor) == true)
                        return true;
                }
            }

            //Element2
            for (int i = 0; i < m_arrELEMENT2.Count; i++)
            {
                VELEMENT element = m_arrELEMENT2[i];

                // List 2 is tested the same way, continuing the count from the end of list 1.
                if ((element.GetType() == typeof(VELMÄRK)) ||
                    (element.GetType() == typeof(VELENTER)))
                {
                    Rectangle rcEls = new Rectangle(element.m_ptPositsioon, element.m_cSuurus);
                    if (rcEls.Contains(ptPunkt) == true)
                    {
                        nKursor = nElemendiLoendur;
                        return true;
                    }
                }

                //
                nElemendiLoendur++;

                if (element.GetType() == typeof(VELASTE))
                {
                    if ((element as VELASTE).TooKursorPunktist(ref nElemendiLoendur, ptPunkt, ref nKursor) == true)
                        return true;
                }
                else if (element.GetType() == typeof(VELJUUR))
                {
                    if ((element as VELJUUR).TooKursorPunktist(ref nElemendiLoendur, ptPunkt, ref nKursor) == true)
                        return true;
                }
                else if (element.GetType() == typeof(VELMURD))
                {
                    if ((element as VELMURD).TooKursorPunktist(ref nElemendiLoendur, ptPunkt, ref nKursor) == true)
                        return true;
                }
                else if (element.GetType() == typeof(VELRUUTJUUR))
                {
                    if ((element as VELRUUTJUUR).TooKursorPunktist(ref nElemendiLoendur, ptPunkt, ref nKursor) == true)
                        return true;
                }
                else if (element.GetType() == typeof(VELSULG))
                {
                    if ((element as VELSULG).TooKursorPunktist(ref nElemendiLoendur, ptPunkt, ref nKursor) == true)
                        return true;
                }
            }

            // False means no character or VELENTER in this subtree contains the point; nKursor is
            // left unchanged in that case.
            return false;
        }
        //--------------------------------------------
        //Kustutab elemendi
        //--------------------------------------------
        public bool KustutaElement(ref int nElemendiLoendur, int nKursor)
        {
            //Element1
            for (int i = 0; i < m_arrELEMENT1.Count; i++)
            {
                // Removes the element numbered nKursor unless it is the last element of its list,
                // which keeps each list ending with its closing element, normally the VELENTER.
                // When the cursor is on that last element, the walk goes on and, with no later
                // match, returns false.
                VELEMENT element = m_arrELEMENT1[i];
                if ((nElemendiLoendur == (nKursor)) && (i != (m_arrELEMENT1.Count - 1)))
                {
                    // Removing a container drops its whole subtree at once, so every later number
                    // falls by one plus the number of elements in that subtree.
                    m_arrELEMENT1.RemoveAt(i);
                    return true;
                }
                // Counting before descending keeps the numbering identical to LisaElement and
                // Joonista, so the same cursor value addresses the same element.
                nElemendiLoendur++;

                if (element.GetType() == typeof(VELASTE))
                {
                    if ((element as VELASTE).KustutaElement(ref nElemendiLoendur, nKursor) == true)
                        return true;
                }
                else if (element.GetType() == typeof(VELJUUR))
                {
                    if ((element as VELJUUR).KustutaElement(ref nElemendiLoendur, nKursor) == true)
                        return true;
                }
                else if (element.GetType() == typeof(VELMURD))
                {
                    if ((element as VELMURD).KustutaElement(ref nElemendiLoendur, nKursor) == true)
                        return true;
                }
                else if (element.GetType() == typeof(VELRUUTJUUR))
                {
                    if ((element as VELRUUTJUUR).KustutaElement(ref nElemendiLoendur, nKursor) == true)
                        return true;
                }
                else if (element.GetType() == typeof(VELSULG))
                {
                    if ((element as VELSULG).KustutaElement(ref nElemendiLoendur, nKursor) == true)
                        return true;
                }
            }

            //Element2
            for (int i = 0; i < m_arrELEMENT2.Count; i++)
            {
                // List 2 follows the same rule, and its last element is likewise never removed.
                VELEMENT element = m_arrELEMENT2[i];
                if ((nElemendiLoendur == (nKursor)) && (i != (m_arrELEMENT2.Count - 1)))
                {
                    m_arrELEMENT2.RemoveAt(i);
                    return true;
                }
                nElemendiLoendur++;

                if (element.GetType() == typeof(VELASTE))
                {
                    if ((element as VELASTE).KustutaElement(ref nElemendiLoendur, nKursor) == true)
                        return true;
                }
                else if (element.GetType() == typeof(VELJUUR))
                {
                    if ((element as VELJUUR).KustutaElement(ref nElemendiLoendur, nKursor) == true)
                        return true;
                }
                else if (element.GetType() == typeof(VELMURD))
                {
                    if ((element as VELMURD).KustutaElement(ref nElemendiLoendur, nKursor) == true)
                        return true;
                }
                else if (element.GetType() == typeof(VELRUUTJUUR))
                {
                    if ((element as VELRUUTJUUR).KustutaElement(ref nElemendiLoendur, nKursor) == true)
                        return true;
                }
                else if (element.GetType() == typeof(VELSULG))
                {
                    if ((element as VELSULG).KustutaElement(ref nElemendiLoendur, nKursor) == true)
                        return true;
                }
            }

            return false;
        }
        //--------------------------------------------
        //Tooks elemendi
        //--------------------------------------------
        public bool TooElement(ref int nElemendiLoendur, int nKursor, ref VELEMENT ValituElement)
        {
            //Element1
            for (int i = 0; i < m_arrELEMENT1.Count; i++)
            {
                // Returns, through ValituElement, the element numbered nKursor itself rather than
                // a copy, so changes to it change the tree. The result may be a container as well
                // as a character. ValituElement is left untouched when nothing matches.
                VELEMENT element = m_arrELEMENT1[i];
                if (nElemendiLoendur == nKursor)
                {
                    ValituElement = element;
                    return true;
                }
                // The same pre-order numbering as the other walks: the element itself first, then
                // the children of a container.
                nElemendiLoendur++;

                if (element.GetType() == typeof(VELASTE))
                {
                    if ((element as VELASTE).TooElement(ref nElemendiLoendur, nKursor, ref ValituElement) == true)
                        return true;
                }
                else if (element.GetType() == typeof(VELJUUR))
                {
                    if ((element as VELJUUR).TooElement(ref nElemendiLoendur, nKursor, ref ValituElement) == true)
                        return true;
                }
                else if (element.GetType() == typeof(VELMURD))
                {
                    if ((element as VELMURD).TooElement(ref nElemendiLoendur, nKursor, ref ValituElement) == true)
                        return true;
                }
                else if (element.GetType() == typeof(VELRUUTJUUR))
                {
                    if ((element as VELRUUTJUUR).TooElement(ref nElemendiLoendur, nKursor, ref ValituElement) == true)
                        return true;
                }
                else if (element.GetType() == typeof(VELSULG))
                {
                    if ((element as VELSULG).TooElement(ref nElemendiLoendur, nKursor, ref ValituElement) == true)
                        return true;
                }
            }

            //Element2
            for (int i = 0; i < m_arrELEMENT2.Count; i++)
            {
                VELEMENT element = m_arrELEMENT2[i];
                if (nElemendiLoendur == nKursor)
                {
                    ValituElement = element;
                    return true;
                }
                nElemendiLoendur++;

                if (element.GetType() == typeof(VELASTE))
                {
                    if ((element as VELASTE).TooElement(ref nElemendiLoendur, nKursor, ref ValituElement) == true)
                        return true;
                }
                else if (element.GetType() == typeof(VELJUUR))
                {
                    if ((element as VELJUUR).TooElement(ref nElemendiLoendur, nKursor, ref ValituElement) == true)
                        return true;
                }
                else if (element.GetType() == typeof(VELMURD))
                {
                    if ((element as VELMURD).TooElement(ref nElemendiLoendur, nKursor, ref ValituElement) == true)
                        return true;
                }
                else if (element.GetType() == typeof(VELRUUTJUUR))
                {
                    if ((element as VELRUUTJUUR).TooElement(ref nElemendiLoendur, nKursor, ref ValituElement) == true)
                        return true;
                }
                else if (element.GetType() == typeof(VELSULG))
                {
                    if ((element as VELSULG).TooElement(ref nElemendiLoendur, nKursor, ref ValituElement) == true)
                        return true;
                }
            }

            return false;
        }
        //--------------------------------------------
        //Vormindab elementi
        //--------------------------------------------
        public void VormindaElement(ref int nElemendiLoendur, int n1, int n2, VVORMING vorming)
        {
            //Element1
            for (int i = 0; i < m_arrELEMENT1.Count; i++)
            {
                // Applies one formatting change to every element numbered from n1 up to, but not
                // including, n2, containers included, and then visits the children. Children are
                // formatted only if their own numbers fall in the range. Nothing is resized here.
                VELEMENT element = m_arrELEMENT1[i];

                //
                if ((nElemendiLoendur >= n1) && (nElemendiLoendur < n2))
                {
                    // m_oVäärtus is converted to text and parsed for the numeric and yes/no
                    // fields. A value whose text is not a valid int or bool makes int.Parse or
                    // bool.Parse throw, and elements visited before it stay changed.
                    switch (vorming.m_TÜÜP)
                    {
                        case VVORMING.VTÜÜP.Kirjatüüp:
                            element.m_KIRI.m_strKirjatüüp = vorming.m_oVäärtus.ToString();
                            break;
                        case VVORMING.VTÜÜP.Suurus:
                            // The size field receives the parsed integer as is; no range is
                            // enforced here.
                            element.m_KIRI.m_nSuurus = int.Parse(vorming.m_oVäärtus.ToString());
                            break;
                        case VVORMING.VTÜÜP.Paks:
                            element.m_KIRI.m_bPaks = bool.Parse(vorming.m_oVäärtus.ToString());
                            break;
                        case VVORMING.VTÜÜP.Kaldkiri:
                            element.m_KIRI.m_bKaldkiri = bool.Parse(vorming.m_oVäärtus.ToString());
                            break;
                        case VVORMING.VTÜÜP.Allakriipsutama:
                            element.m_KIRI.m_bAllakriipsutatud = bool.Parse(vorming.m_oVäärtus.ToString());
                            break;
                        case VVORMING.VTÜÜP.Läbikriipsutama:
                            element.m_KIRI.m_bLäbikriipsutatud = bool.Parse(vorming.m_oVäärtus.ToString());
                            break;
                        // Superscript and subscript exclude each other: switching one on switches
                        // the other off, while switching one off leaves the other as it was.
                        case VVORMING.VTÜÜP.Ülaindeks:
                            element.m_KIRI.m_bÜlaindeks = bool.Parse(vorming.m_oVäärtus.ToString());
                            if (element.m_KIRI.m_bÜlaindeks == true)
                                element.m_KIRI.m_bAlaindeks = false;
                            break;
                        case VVORMING.VTÜÜP.Alaindeks:
                            element.m_KIRI.m_bAlaindeks = bool.Parse(vorming.m_oVäärtus.ToString());
                            if (element.m_KIRI.m_bAlaindeks == true)
                                element.m_KIRI.m_bÜlaindeks = false;
                            break;
                        case VVORMING.VTÜÜP.Kirjavärv:
                            // The number is read as a Win32 colour value laid out as 0x00BBGGRR,
                            // so 255 gives red and 16711680 gives blue.
                            element.m_KIRI.m_clKirjavärv = System.Drawing.ColorTranslator.FromWin32(int.Parse(vorming.m_oVäärtus.ToString()));
                            break;
                        case VVORMING.VTÜÜP.Kiri:
                            // Only a value of type ELEMENTKIRI is passed on; any other type
                            // reaches Säti as null through the as cast.
                            element.m_KIRI.Säti(vorming.m_oVäärtus as ELEMENTKIRI);
                            break;
                    }
                }
                //
                nElemendiLoendur++;
                // The counter is advanced before the recursion, so the range test inside a
                // container uses the children's own numbers.
                if (element.GetType() == typeof(VELASTE))
                {
                    (element as VELASTE).VormindaElement(ref nElemendiLoendur, n1, n2, vorming);
                }
                else if (element.GetType() == typeof(VELJUUR))
                {
                    (element as VELJUUR).VormindaElement(ref nElemendiLoendur, n1, n2, vorming);
                }
                else if (element.GetType() == typeof(VELMURD))
                {
                    (element as VELMURD).VormindaElement(ref nElemendiLoendur, n1, n2, vorming);
                }
                else if (element.GetType() == typeof(VELRUUTJUUR))
                {
                    (element as VELRUUTJUUR).VormindaElement(ref nElemendiLoendur, n1, n2, vorming);
                }
                else if (element.GetType() == typeof(VELSULG))
                {
                    (element as VELSULG).VormindaElement(ref nElemendiLoendur, n1, n2, vorming);
                }
            }

            //Element2
            for (int i = 0; i < m_arrELEMENT2.Count; i++)
            {
                // List 2 elements are formatted by the same rules and range, continuing the count
                // from list 1.
                VELEMENT element = m_arrELEMENT2[i];

                if ((nElemendiLoendur >= n1) && (nElemendiLoendur < n2))
                {
                    switch (vorming.m_TÜÜP)
                    {
                        case VVORMING.VTÜÜP.Kirjatüüp:
                            element.m_KIRI.m_strKirjatüüp = vorming.m_oVäärtus.ToString();
                            break;
                        case VVORMING.VTÜÜP.Suurus:
                            element.m_KIRI.m_nSuurus = int.Parse(vorming.m_oVäärtus.ToString());
                            break;
                        case VVORMING.VTÜÜP.Paks:
                            element.m_KIRI.m_bPaks = bool.Parse(vorming.m_oVäärtus.ToString());
                            break;
                        case VVORMING.VTÜÜP.Kaldkiri:
                            element.m_KIRI.m_bKaldkiri = bool.Parse(vorming.m_oVäärtus.ToString());
                            break;
                        case VVORMING.VTÜÜP.Allakriipsutama:
                            element.m_KIRI.m_bAllakriipsutatud = bool.Parse(vorming.m_oVäärtus.ToString());
                            break;
                        case VVORMING.VTÜÜP.Läbikriipsutama:
                            element.m_KIRI.m_bLäbikriipsutatud = bool.Parse(vorming.m_oVäärtus.ToString());
                            break;
                        case VVORMING.VTÜÜP.Ülaindeks:
                            element.m_KIRI.m_bÜlaindeks = bool.Parse(vorming.m_oVäärtus.ToString());
                            if (element.m_KIRI.m_bÜlaindeks == true)
                                element.m_KIRI.m_bAlaindeks = false;
                            break;
                        case VVORMING.VTÜÜP.Alaindeks:
                            element.m_KIRI.m_bAlaindeks = bool.Parse(vorming.m_oVäärtus.ToString());
                            if (element.m_KIRI.m_bAlaindeks == true)
                                element.m_KIRI.m_bÜlaindeks = false;
                            break;
                        case VVORMING.VTÜÜP.Kirjavärv:
                            element.m_KIRI.m_clKirjavärv = System.Drawing.ColorTranslator.FromWin32(int.Parse(vorming.m_oVäärtus.ToString()));
                            break;
                        case VVORMING.VTÜÜP.Kiri:
                            element.m_KIRI.Säti(vorming.m_oVäärtus as ELEMENTKIRI);
                            break;
                    }
                }
                //
                nElemendiLoendur++;
                if (element.GetType() == typeof(VELASTE))
                {
                    (element as VELASTE).VormindaElement(ref nElemendiLoendur, n1, n2, vorming);
                }
                else if (element.GetType() == typeof(VELJUUR))
                {
                    (element as VELJUUR).VormindaElement(ref nElemendiLoendur, n1, n2, vorming);
                }
                else if (element.GetType() == typeof(VELMURD))
                {
                    (element as VELMURD).VormindaElement(ref nElemendiLoendur, n1, n2, vorming);
                }
                else if (element.GetType() == typeof(VELRUUTJUUR))
                {
                    (element as VELRUUTJUUR).VormindaElement(ref nElemendiLoendur, n1, n2, vorming);
                }
                else if (element.GetType() == typeof(VELSULG))
                {
                    (element as VELSULG).VormindaElement(ref nElemendiLoendur, n1, n2, vorming);
                }
            }
        }
        //--------------------------------------------
        //Tagastab sisu
        //--------------------------------------------
        public string TooSisu(ref int nElementIndeks)
        {
            // Serializes both lists into text that SätiSisust reads back. nElementIndeks is a
            // counter shared across the whole document: this element takes its current value,
            // written as five digits with leading zeros (7 becomes "00007"), and nested containers
            // take later values, so each container's markers carry a distinct index. A value of
            // six or more digits makes the padding count negative, and the string constructor
            // throws.
            string strIndeks = new string('0', 5 - nElementIndeks.ToString().Length) + nElementIndeks.ToString();
            nElementIndeks++;
            // The output begins with the bare index. SätiSisust reads these five characters first
            // to learn which list markers belong to this element.
            string strTagastus = strIndeks;

            // Each list is wrapped in an opening and a closing marker, each followed by the index:
            // EL1a, list 1, EL1l, then EL2a, list 2, EL2l.
            strTagastus += ERA.g_strEL1a;
            strTagastus += strIndeks;

            //Element1
            for (int i = 0; i < m_arrELEMENT1.Count; i++)
            {
                VELEMENT element = m_arrELEMENT1[i];

                // Each child becomes one record: ERA.g_strVEL, a type digit (1 VELMÄRK, 2
                // VELENTER, 3 VELASTE, 4 VELJUUR, 5 VELMURD, 6 VELRUUTJUUR, 7 VELSULG), the text
                // from m_KIRI.TooSõne, and ERA.g_strVV as terminator.
                if (element.GetType() == typeof(VELMÄRK))
                {
                    VELMÄRK märk = element as VELMÄRK;
                    //
                    strTagastus += ERA.g_strVEL;
                    strTagastus += "1";

                    // A character record also carries its UTF-16 code as five zero-padded digits
                    // before the font text. Every char value up to 65535 fits, so 'A' is written
                    // as 00065.
                    int nMärk = (element as VELMÄRK).m_sMärk;
                    string strMärk = new string('0', 5 - nMärk.ToString().Length) + nMärk.ToString();
                    strTagastus += strMärk;

                    //KIRI
                    strTagastus += märk.m_KIRI.TooSõne();

                    //
                    strTagastus += ERA.g_strVV;
                }
                else if (element.GetType() == typeof(VELENTER))
                {
                    // A VELENTER record has no payload beyond its font text, yet it is still
                    // written, so the loaded list regains its closing element.
                    VELENTER enter = element as VELENTER;

                    strTagastus += ERA.g_strVEL;
                    strTagastus += "2";

                    //KIRI
                    strTagastus += enter.m_KIRI.TooSõne();

                    strTagastus += ERA.g_strVV;
                }
                else if (element.GetType() == typeof(VELASTE))
                {
                    VELASTE asteluss = element as VELASTE;

                    strTagastus += ERA.g_strVEL;
                    strTagastus += "3";

                    //KIRI
                    strTagastus += asteluss.m_KIRI.TooSõne();

                    // A container's own content follows right after its record terminator, which
                    // is exactly where SätiSisust expects the nested element's leading index.
                    strTagastus += ERA.g_strVV;
                    strTagastus += asteluss.TooSisu(ref nElementIndeks);
                }
                else if (element.GetType() == typeof(VELJUUR))
                {
                    VELJUUR juur = element as VELJUUR;

                    strTagastus += ERA.g_strVEL;
                    strTagastus += "4";

                    //KIRI
                    strTagastus += juur.m_KIRI.TooSõne();

                    strTagastus += ERA.g_strVV;
                    strTagastus += juur.TooSisu(ref nElementIndeks);
                }
                else if (element.GetType() == typeof(VELMURD))
                {
                    VELMURD murd = element as VELMURD;

                    strTagastus += ERA.g_strVEL;
                    strTagastus += "5";

                    //KIRI
                    strTagastus += murd.m_KIRI.TooSõne();

                    strTagastus += ERA.g_strVV;
                    strTagastus += murd.TooSisu(ref nElementIndeks);
                }
                else if (element.GetType() == typeof(VELRUUTJUUR))
                {
                    VELRUUTJUUR ruutjuur = element as VELRUUTJUUR;

                    strTagastus += ERA.g_strVEL;
                    strTagastus += "6";

                    //KIRI
                    strTagastus += ruutjuur.m_KIRI.TooSõne();

                    strTagastus += ERA.g_strVV;
                    strTagastus += ruutjuur.TooSisu(ref nElementIndeks);
                }
                else if (element.GetType() == typeof(VELSULG))
                {
                    VELSULG sulg = element as VELSULG;

                    strTagastus += ERA.g_strVEL;
                    strTagastus += "7";

                    //KIRI
                    strTagastus += sulg.m_KIRI.TooSõne();

                    strTagastus += ERA.g_strVV;
                    strTagastus += sulg.TooSisu(ref nElementIndeks);
                }
            }

            strTagastus += ERA.g_strEL1l;
            strTagastus += strIndeks;

            // List 1 is closed before list 2 is opened, and both markers repeat this element's
            // index.
            strTagastus += ERA.g_strEL2a;
            strTagastus += strIndeks;

            //Element2
            for (int i = 0; i < m_arrELEMENT2.Count; i++)
            {
                VELEMENT element = m_arrELEMENT2[i];

                if (element.GetType() == typeof(VELMÄRK))
                {
                    VELMÄRK märk = element as VELMÄRK;
                    //
                    strTagastus += ERA.g_strVEL;
                    strTagastus += "1";

                    // Same character encoding as in list 1.
                    int nMärk = (element as VELMÄRK).m_sMärk;
                    string strMärk = new string('0', 5 - nMärk.ToString().Length) + nMärk.ToString();
                    strTagastus += strMärk;

                    //KIRI
                    strTagastus += märk.m_KIRI.TooSõne();

                    //
                    strTagastus += ERA.g_strVV;
                }
                else if (element.GetType() == typeof(VELENTER))
                {
                    VELENTER enter = element as VELENTER;

                    strTagastus += ERA.g_strVEL;
                    strTagastus += "2";

                    //KIRI
                    strTagastus += enter.m_KIRI.TooSõne();

                    strTagastus += ERA.g_strVV;
                }
                else if (element.GetType() == typeof(VELASTE))
                {
                    VELASTE asteluss = element as VELASTE;

                    strTagastus += ERA.g_strVEL;
                    strTagastus += "3";

                    //KIRI
                    strTagastus += asteluss.m_KIRI.TooSõne();

                    strTagastus += ERA.g_strVV;
                    strTagastus += asteluss.TooSisu(ref nElementIndeks);
                }
                else if (element.GetType() == typeof(VELJUUR))
                {
                    VELJUUR juur = element as VELJUUR;

                    strTagastus += ERA.g_strVEL;
                    strTagastus += "4";

                    //KIRI
                    strTagastus += juur.m_KIRI.TooSõne();

                    strTagastus += ERA.g_strVV;
                    strTagastus += juur.TooSisu(ref nElementIndeks);
                }
                else if (element.GetType() == typeof(VELMURD))
                {
                    VELMURD murd = element as VELMURD;

                    strTagastus += ERA.g_strVEL;
                    strTagastus += "5";

                    //KIRI
                    strTagastus += murd.m_KIRI.TooSõne();

                    strTagastus += ERA.g_strVV;
                    strTagastus += murd.TooSisu(ref nElementIndeks);
                }
                else if (element.GetType() == typeof(VELRUUTJUUR))
                {
                    VELRUUTJUUR ruutjuur = element as VELRUUTJUUR;

                    strTagastus += ERA.g_strVEL;
                    strTagastus += "6";

                    //KIRI
                    strTagastus += ruutjuur.m_KIRI.TooSõne();

                    strTagastus += ERA.g_strVV;
                    strTagastus += ruutjuur.TooSisu(ref nElementIndeks);
                }
                else if (element.GetType() == typeof(VELSULG))
                {
                    VELSULG sulg = element as VELSULG;

                    strTagastus += ERA.g_strVEL;
                    strTagastus += "7";

                    //KIRI
                    strTagastus += sulg.m_KIRI.TooSõne();

                    strTagastus += ERA.g_strVV;
                    strTagastus += sulg.TooSisu(ref nElementIndeks);
                }
            }

            // The closing marker with this index is what ends the nested SätiSisust call that
            // reads this element back.
            strTagastus += ERA.g_strEL2l;
            strTagastus += strIndeks;
            return strTagastus;
        }
        //--------------------------------------------
        //Seab sisu
        //--------------------------------------------
        public void SätiSisust(string strElemendid, ref int nIndeks, int nSuum)
        {
            // Reads what TooSisu wrote, starting with nIndeks on the terminator that ended this
            // element's own record. Stepping over it lands on the five-digit index, which is kept
            // to recognise this element's list markers among those of nested elements.
            nIndeks++;
            string strVasak = strElemendid.Substring(nIndeks, 5);
            nIndeks += 5;

            //Element1
            m_arrELEMENT1.Clear();
            //Element2
            m_arrELEMENT2.Clear();
            // Both lists were emptied just above, dropping the VELENTERs the constructor added,
            // because the text holds each list's own VELENTER as a record. nElement tells which
            // list records go to: 0 outside either list, 1 inside list 1, 2 inside list 2.
            int nElement = 0;

            for (int i = nIndeks; i < strElemendid.Length; i++)
            {
                // A marker is recognised by its first character followed by this element's index.
                // Markers of nested elements carry other indexes and are ignored here, because
                // those elements are read by their own recursive calls.
                if ((strElemendid[i] == ERA.g_strEL1a[0]) && (strElemendid.Substring(i + 1, 5) == strVasak))
                {
                    nElement = 1;
                }
                else if ((strElemendid[i] == ERA.g_strEL1l[0]) && (strElemendid.Substring(i + 1, 5) == strVasak))
                {
                    // Closing list 1 returns to state 0, so characters between the two lists are
                    // not turned into elements.
                    nElement = 0;
                }
                else if ((strElemendid[i] == ERA.g_strEL2a[0]) && (strElemendid.Substring(i + 1, 5) == strVasak))
                {
                    nElement = 2;
                }
                else if ((strElemendid[i] == ERA.g_strEL2l[0]) && (strElemendid.Substring(i + 1, 5) == strVasak))
                {
                    // The closing marker of list 2 ends this element. nIndeks is left just after
                    // the marker's first character, on the index digits, which the caller's scan
                    // then steps over.
                    i++;
                    nIndeks = i;
                    return;
                }

                //
                //Element1
                //
                if (nElement == 1)
                {
                    // Inside list 1, a record starts at a VEL character, and the character after
                    // it is the type digit written by TooSisu.
                    if (strElemendid[i] == ERA.g_strVEL[0])
                    {
                        if (strElemendid[i + 1] == '1')
                        {
                            VELMÄRK UusElement = new VELMÄRK();

                            // The five digits after the type digit are the character code, so the
                            // font text starts at i + 7. Example: a record whose code digits are
                            // 00065 yields 'A'.
                            UusElement.m_sMärk = (char)int.Parse(strElemendid.Substring(i + 2, 5));

                            //KIRI
                            int nKiriLõppIndeks = strElemendid.IndexOf(ERA.g_strVV[0], i);
                            // The first VV character after the record start ends the font text, so
                            // the text TooSõne produces must not contain that character.
                            string strKiriSisu = strElemendid.Substring(i + 7, nKiriLõppIndeks - (i + 7));
                            UusElement.m_KIRI = new VKIRI();
                            UusElement.m_KIRI.SätiSõnest(strKiriSisu);

                            // i is not moved past a character or VELENTER record; the scan steps
                            // over the record's remaining characters one at a time.
                            m_arrELEMENT1.Add(UusElement as VELEMENT);
                        }
                        else if (strElemendid[i + 1] == '2')
                        {
                            VELENTER UusElement = new VELENTER();

                            //KIRI
                            int nKiriLõppIndeks = strElemendid.IndexOf(ERA.g_strVV[0], i);
                            // Records without a character code start their font text right after
                            // the type digit, at i + 2.
                            string strKiriSisu = strElemendid.Substring(i + 2, nKiriLõppIndeks - (i + 2));
                            UusElement.m_KIRI = new VKIRI();
                            UusElement.m_KIRI.SätiSõnest(strKiriSisu);

                            m_arrELEMENT1.Add(UusElement as VELEMENT);
                        }
                        else if (strElemendid[i + 1] == '3')
                        {
                            // Containers are created with the zoom so their starting lists are
                            // valid objects; their own SätiSisust then clears and refills them.
                            VELASTE UusElement = new VELASTE(nSuum);

                            //KIRI
                            int nKiriLõppIndeks = strElemendid.IndexOf(ERA.g_strVV[0], i);
                            string strKiriSisu = strElemendid.Substring(i + 2, nKiriLõppIndeks - (i + 2));
                            UusElement.m_KIRI = new VKIRI();
                            UusElement.m_KIRI.SätiSõnest(strKiriSisu);

                            // i is moved to the terminator so the nested call starts there. When
                            // it returns, i points into the nested element's closing index, past
                            // all of its content, so the parent does not read nested records as
                            // its own.
                            i = nKiriLõppIndeks;
                            UusElement.SätiSisust(strElemendid, ref i, nSuum);

                            m_arrELEMENT1.Add(UusElement as VELEMENT);
                        }
                        else if (strElemendid[i + 1] == '4')
                        {
                            VELJUUR UusElement = new VELJUUR(nSuum);

                            //KIRI
                            int nKiriLõppIndeks = strElemendid.IndexOf(ERA.g_strVV[0], i);
                            string strKiriSisu = strElemendid.Substring(i + 2, nKiriLõppIndeks - (i + 2));
                            UusElement.m_KIRI = new VKIRI();
                            UusElement.m_KIRI.SätiSõnest(strKiriSisu);

                            i = nKiriLõppIndeks;
                            UusElement.SätiSisust(strElemendid, ref i, nSuum);

                            m_arrELEMENT1.Add(UusElement as VELEMENT);
                        }
                        else if (strElemendid[i + 1] == '5')
                        {
                            // A fraction is read the same way through its own SätiSisust, which
                            // consumes everything up to its closing marker.
                            VELMURD UusElement = new VELMURD(nSuum);

                            //KIRI
                            int nKiriLõppIndeks = strElemendid.IndexOf(ERA.g_strVV[0], i);
                            string strKiriSisu = strElemendid.Substring(i + 2, nKiriLõppIndeks - (i + 2));
                            UusElement.m_KIRI = new VKIRI();
                            UusElement.m_KIRI.SätiSõnest(strKiriSisu);

                            i = nKiriLõppIndeks;
                            UusElement.SätiSisust(strElemendid, ref i, nSuum);

                            m_arrELEMENT1.Add(UusElement as VELEMENT);
                        }
                        else if (strElemendid[i + 1] == '6')
                        {
                            VELRUUTJUUR UusElement = new VELRUUTJUUR(nSuum);

                            //KIRI
                            int nKiriLõppIndeks = strElemendid.IndexOf(ERA.g_strVV[0], i);
                            string strKiriSisu = strElemendid.Substring(i + 2, nKiriLõppIndeks - (i + 2));
                            UusElement.m_KIRI = new VKIRI();
                            UusElement.m_KIRI.SätiSõnest(strKiriSisu);

                            i = nKiriLõppIndeks;
                            UusElement.SätiSisust(strElemendid, ref i, nSuum);

                            m_arrELEMENT1.Add(UusElement as VELEMENT);
                        }
                        else if (strElemendid[i + 1] == '7')
                        {
                            VELSULG UusElement = new VELSULG(nSuum);

                            //KIRI
                            int nKiriLõppIndeks = strElemendid.IndexOf(ERA.g_strVV[0], i);
                            string strKiriSisu = strElemendid.Substring(i + 2, nKiriLõppIndeks - (i + 2));
                            UusElement.m_KIRI = new VKIRI();
                            UusElement.m_KIRI.SätiSõnest(strKiriSisu);

                            i = nKiriLõppIndeks;
                            UusElement.SätiSisust(strElemendid, ref i, nSuum);

                            m_arrELEMENT1.Add(UusElement as VELEMENT);
                        }
                    }
                }

                //
                //Element2
                //
                else if (nElement == 2)
                {
                    // List 2 records are read exactly like those of list 1, into m_arrELEMENT2.
                    if (strElemendid[i] == ERA.g_strVEL[0])
                    {
                        if (strElemendid[i + 1] == '1')
                        {
                            VELMÄRK UusElement = new VELMÄRK();

                            // Same five-digit character code and i + 7 font start as in list 1.
                            UusElement.m_sMärk = (char)int.Parse(strElemendid.Substring(i + 2, 5));

                            //KIRI
                            int nKiriLõppIndeks = strElemendid.IndexOf(ERA.g_strVV[0], i);
                            string strKiriSisu = strElemendid.Substring(i + 7, nKiriLõppIndeks - (i + 7));
                            UusElement.m_KIRI = new VKIRI();
                            UusElement.m_KIRI.SätiSõnest(strKiriSisu);

                            m_arrELEMENT2.Add(UusElement as VELEMENT);
                        }
                        else if (strElemendid[i + 1] == '2')
                        {
                            VELENTER UusElement = new VELENTER();

                            //KIRI
                            int nKiriLõppIndeks = strElemendid.IndexOf(ERA.g_strVV[0], i);
                            string strKiriSisu = strElemendid.Substring(i + 2, nKiriLõppIndeks - (i + 2));
                            UusElement.m_KIRI = new VKIRI();
                            UusElement.m_KIRI.SätiSõnest(strKiriSisu);

                            m_arrELEMENT2.Add(UusElement as VELEMENT);
                        }
                        else if (strElemendid[i + 1] == '3')
                        {
                            // A nested VELASTE inside list 2 reads itself through this same
                            // method, with its own index and markers.
                            VELASTE UusElement = new VELASTE(nSuum);

                            //KIRI
                            int nKiriLõppIndeks = strElemendid.IndexOf(ERA.g_strVV[0], i);
                            string strKiriSisu = strElemendid.Substring(i + 2, nKiriLõppIndeks - (i + 2));
                            UusElement.m_KIRI = new VKIRI();
                            UusElement.m_KIRI.SätiSõnest(strKiriSisu);

                            i = nKiriLõppIndeks;
                            UusElement.SätiSisust(strElemendid, ref i, nSuum);

                            m_arrELEMENT2.Add(UusElement as VELEMENT);
                        }
                        else if (strElemendid[i + 1] == '4')
                        {
                            VELJUUR UusElement = new VELJUUR(nSuum);

                            //KIRI
                            int nKiriLõppIndeks = strElemendid.IndexOf(ERA.g_strVV[0], i);
                            string strKiriSisu = strElemendid.Substring(i + 2, nKiriLõppIndeks - (i + 2));
                            UusElement.m_KIRI = new VKIRI();
                            UusElement.m_KIRI.SätiSõnest(strKiriSisu);

                            i = nKiriLõppIndeks;
                            UusElement.SätiSisust(strElemendid, ref i, nSuum);

                            m_arrELEMENT2.Add(UusElement as VELEMENT);
                        }
                        else if (strElemendid[i + 1] == '5')
                        {
                            VELMURD UusElement = new VELMURD(nSuum);

                            //KIRI
                            int nKiriLõppIndeks = strElemendid.IndexOf(ERA.g_strVV[0], i);
                            string strKiriSisu = strElemendid.Substring(i + 2, nKiriLõppIndeks - (i + 2));
                            UusElement.m_KIRI = new VKIRI();
                            UusElement.m_KIRI.SätiSõnest(strKiriSisu);

                            i = nKiriLõppIndeks;
                            UusElement.SätiSisust(strElemendid, ref i, nSuum);

                            m_arrELEMENT2.Add(UusElement as VELEMENT);
                        }
                        else if (strElemendid[i + 1] == '6')
                        {
                            VELRUUTJUUR UusElement = new VELRUUTJUUR(nSuum);

                            //KIRI
                            int nKiriLõppIndeks = strElemendid.IndexOf(ERA.g_strVV[0], i);
                            string strKiriSisu = strElemendid.Substring(i + 2, nKiriLõppIndeks - (i + 2));
                            UusElement.m_KIRI = new VKIRI();
                            UusElement.m_KIRI.SätiSõnest(strKiriSisu);

                            i = nKiriLõppIndeks;
                            UusElement.SätiSisust(strElemendid, ref i, nSuum);

                            m_arrELEMENT2.Add(UusElement as VELEMENT);
                        }
                        else if (strElemendid[i + 1] == '7')
                        {
                            VELSULG UusElement = new VELSULG(nSuum);

                            //KIRI
                            int nKiriLõppIndeks = strElemendid.IndexOf(ERA.g_strVV[0], i);
                            string strKiriSisu = strElemendid.Substring(i + 2, nKiriLõppIndeks - (i + 2));
                            UusElement.m_KIRI = new VKIRI();
                            UusElement.m_KIRI.SätiSõnest(strKiriSisu);

                            i = nKiriLõppIndeks;
                            UusElement.SätiSisust(strElemendid, ref i, nSuum);

                            m_arrELEMENT2.Add(UusElement as VELEMENT);
                        }
                    }
                }
            }
        }
        //--------------------------------------------
        //Kopeerib lõikelauale
        //--------------------------------------------
        public void RedigeeriKopeeri(ref int nElemendiLoendur, int n1, int n2, ref string strLõikelaud)
        {
            //Element1
            for (int i = 0; i < m_arrELEMENT1.Count; i++)
            {
                // Appends to strLõikelaud the characters numbered from n1 up to, but not
                // including, n2, in walk order, so a selection that spans nested elements comes
                // out as their characters run together. VELENTER elements and containers add
                // nothing themselves; containers contribute only through their children. Example:
                // selecting a, then a VELASTE whose list 1 holds 2, then b gives "a2b".
                VELEMENT element = m_arrELEMENT1[i];

                //
                if ((nElemendiLoendur >= n1) && (nElemendiLoendur < n2))
                {
                    if (element.GetType() == typeof(VELMÄRK))
                    {
                        strLõikelaud += (element as VELMÄRK).m_sMärk.ToString();
                    }
                }
                //
                nElemendiLoendur++;
                // The counter is advanced before descending, so the range test inside a container
                // uses the same numbers as Joonista's highlight.
                if (element.GetType() == typeof(VELASTE))
                {
                    (element as VELASTE).RedigeeriKopeeri(ref nElemendiLoendur, n1, n2, ref strLõikelaud);
                }
                else if (element.GetType() == typeof(VELJUUR))
                {
                    (element as VELJUUR).RedigeeriKopeeri(ref nElemendiLoendur, n1, n2, ref strLõikelaud);
                }
                else if (element.GetType() == typeof(VELMURD))
                {
                    (element as VELMURD).RedigeeriKopeeri(ref nElemendiLoendur, n1, n2, ref strLõikelaud);
                }
                else if (element.GetType() == typeof(VELRUUTJUUR))
                {
                    (element as VELRUUTJUUR).RedigeeriKopeeri(ref nElemendiLoendur, n1, n2, ref strLõikelaud);
                }
                else if (element.GetType() == typeof(VELSULG))
                {
                    (element as VELSULG).RedigeeriKopeeri(ref nElemendiLoendur, n1, n2, ref strLõikelaud);
                }
            }

            //Element2
            for (int i = 0; i < m_arrELEMENT2.Count; i++)
            {
                // List 2 adds its characters after all of list 1's, matching the order on screen
                // from left to right.
                VELEMENT element = m_arrELEMENT2[i];

                //
                if ((nElemendiLoendur >= n1) && (nElemendiLoendur < n2))
                {
                    if (element.GetType() == typeof(VELMÄRK))
                    {
                        strLõikelaud += (element as VELMÄRK).m_sMärk.ToString();
                    }
                }
                //
                nElemendiLoendur++;
                if (element.GetType() == typeof(VELASTE))
                {
                    (element as VELASTE).RedigeeriKopeeri(ref nElemendiLoendur, n1, n2, ref strLõikelaud);
                }
                else if (element.GetType() == typeof(VELJUUR))
                {
                    (element as VELJUUR).RedigeeriKopeeri(ref nElemendiLoendur, n1, n2, ref strLõikelaud);
                }
                else if (element.GetType() == typeof(VELMURD))
                {
                    (element as VELMURD).RedigeeriKopeeri(ref nElemendiLoendur, n1, n2, ref strLõikelaud);
                }
                else if (element.GetType() == typeof(VELRUUTJUUR))
                {
                    (element as VELRUUTJUUR).RedigeeriKopeeri(ref nElemendiLoendur, n1, n2, ref strLõikelaud);
                }
                else if (element.GetType() == typeof(VELSULG))
                {
                    (element as VELSULG).RedigeeriKopeeri(ref nElemendiLoendur, n1, n2, ref strLõikelaud);
                }
            }
        }
        //--------------------------------------------
        //Paneb rehkendusse
        //--------------------------------------------
        public void PaneRehkendusse(ref string strRehkendus, dokument.element.LOENDURID loendurid)
        {
            // Writes this element into a calculation string: ASTE and ASTE1, each followed by the
            // index, then list 1, then ASTE2 and ASTE3 with the index, then list 2, then ASTE4
            // with the index. The index comes from the shared loendurid counter and is taken
            // before the children are visited, so nested elements get higher, distinct indexes.
            // LisaRehkendus finds each marker by searching for the marker plus this index.
            string strAsjaIndeks = new string('0', 5 - loendurid.m_nAsteLoendur.ToString().Length) + loendurid.m_nAsteLoendur.ToString();
            loendurid.m_nAsteLoendur++;

            strRehkendus += ERA.g_strASTE;
            strRehkendus += strAsjaIndeks;
            strRehkendus += ERA.g_strASTE1;
            strRehkendus += strAsjaIndeks;

            //
            //Element1
            //
            for (int i = 0; i < m_arrELEMENT1.Count; i++)
            {
                VELEMENT element = m_arrELEMENT1[i];
                if (element.GetType() == typeof(VELMÄRK))
                {
                    VELMÄRK märk = element as VELMÄRK;
                    // The five operator characters are written as their ERA tokens rather than as
                    // themselves. Any other character is either the start of a function name or
                    // written as a plain character.
                    if (märk.m_sMärk == '*')
                    {
                        strRehkendus += ERA.g_strKORDA;
                    }
                    else if (märk.m_sMärk == '/')
                    {
                        strRehkendus += ERA.g_strJAGADA;
                    }
                    else if (märk.m_sMärk == '+')
                    {
                        strRehkendus += ERA.g_strLIITA;
                    }
                    else if (märk.m_sMärk == '-')
                    {
                        strRehkendus += ERA.g_strLAHUTADA;
                    }
                    else if (märk.m_sMärk == '=')
                    {
                        strRehkendus += ERA.g_strVÕRDUB;
                    }
                    else
                    {
                        // Function names are looked up over consecutive characters of this list,
                        // longest first: four-letter names, then three-letter, then two-letter, so
                        // cosr is never read as cos followed by r. Matching ignores letter case,
                        // so "Sin" and "SIN" both match.
                        List<VELEMENT> arrELEMENT = m_arrELEMENT1;
                        bool bExFunc = false;

                        //
                        //Rehkenduse funktsioon algab korraga 4 sümboliga :-/
                        //
                        if ((arrELEMENT.Count - 1) >= (i + 4))
                        {
                            // The length test requires an element after the four letters. The
                            // list's trailing VELENTER counts as one, so a name ending just before
                            // it still matches.
                            if ((arrELEMENT[i].GetType() == typeof(VELMÄRK)) &&
                                (arrELEMENT[i + 1].GetType() == typeof(VELMÄRK)) &&
                                (arrELEMENT[i + 2].GetType() == typeof(VELMÄRK)) &&
                                (arrELEMENT[i + 3].GetType() == typeof(VELMÄRK)))
                            {
                                // Matches here and below emit FUNKTSIOON plus a fixed three-digit
                                // code: 001 abs, 002 cosr, 003 sinr, 004 tanr, 005 cos, 006 sin,
                                // 007 tan, 008 exp, 009 log, 010 ln. LisaRehkendus reads back the
                                // same table.
                                string strComp = (arrELEMENT[i] as VELMÄRK).m_sMärk.ToString() +
                                                  (arrELEMENT[i + 1] as VELMÄRK).m_sMärk.ToString() +
                                                  (arrELEMENT[i + 2] as VELMÄRK).m_sMärk.ToString() +
                                                  (arrELEMENT[i + 3] as VELMÄRK).m_sMärk.ToString();
                                if (strComp.Equals("COSR", System.StringComparison.OrdinalIgnoreCase) == true)
                                {
                                    strRehkendus += ERA.g_strFUNKTSIOON + "002";
                                    bExFunc = true;
                                }
                                else if (strComp.Equals("SINR", System.StringComparison.OrdinalIgnoreCase) == true)
                                {
                                    strRehkendus += ERA.g_strFUNKTSIOON + "003";
                                    bExFunc = true;
                                }
                                else if (strComp.Equals("TANR", System.StringComparison.OrdinalIgnoreCase) == true)
                                {
                                    strRehkendus += ERA.g_strFUNKTSIOON + "004";
                                    bExFunc = true;
                                }
                            }
                            if (bExFunc == true)
                            {
                                // Skipping three more indexes, plus the loop's own step, moves
                                // past all four letters. Example: at i = 0 for s, i, n, r, the
                                // next element read is at i = 4.
                                i += 3;
                            }
                        }
                        // Three-letter names are tried only when no four-letter name matched at
                        // this position, and this test likewise needs an element after the three
                        // letters.
                        if ((bExFunc == false) && ((arrELEMENT.Count - 1) >= (i + 3)))
                        {
                            if ((arrELEMENT[i].GetType() == typeof(VELMÄRK)) &&
                                    (arrELEMENT[i + 1].GetType() == typeof(VELMÄRK)) &&
                                    (arrELEMENT[i + 2].GetType() == typeof(VELMÄRK)))
                            {
                                string strComp = (arrELEMENT[i] as VELMÄRK).m_sMärk.ToString() +
                                                  (arrELEMENT[i + 1] as VELMÄRK).m_sMärk.ToString() +
                                                  (arrELEMENT[i + 2] as VELMÄRK).m_sMärk.ToString();

                                if (strComp.Equals("ABS", System.StringComparison.OrdinalIgnoreCase) == true)
                                {
                                    strRehkendus += ERA.g_strFUNKTSIOON + "001";
                                    bExFunc = true;
                                }
                                else if (strComp.Equals("COS", System.StringComparison.OrdinalIgnoreCase) == true)
                                {
                                    strRehkendus += ERA.g_strFUNKTSIOON + "005";
                                    bExFunc = true;
                                }
                                else if (strComp.Equals("SIN", System.StringComparison.OrdinalIgnoreCase) == true)
                                {
                                    strRehkendus += ERA.g_strFUNKTSIOON + "006";
                                    bExFunc = true;
                                }
                                else if (strComp.Equals("TAN", System.StringComparison.OrdinalIgnoreCase) == true)
                                {
                                    strRehkendus += ERA.g_strFUNKTSIOON + "007";
                                    bExFunc = true;
                                }
                                else if (strComp.Equals("EXP", System.StringComparison.OrdinalIgnoreCase) == true)
                                {
                                    strRehkendus += ERA.g_strFUNKTSIOON + "008";
                                    bExFunc = true;
                                }
                                else if (strComp.Equals("LOG", System.StringComparison.OrdinalIgnoreCase) == true)
                                {
                                    strRehkendus += ERA.g_strFUNKTSIOON + "009";
                                    bExFunc = true;
                                }
                            }
                            if (bExFunc == true)
                            {
                                // Example: a list s, i, n, x, VELENTER at i = 0 fails the
                                // four-letter test on "sinx", matches sin, and continues at i = 3,
                                // where x is written as a plain character.
                                i += 2;
                            }
                        }
                        // The two-letter ln is tried last, only when no longer name matched.
                        if ((bExFunc == false) && ((arrELEMENT.Count - 1) >= (i + 2)))
                        {
                            if ((arrELEMENT[i].GetType() == typeof(VELMÄRK)) &&
                                (arrELEMENT[i + 1].GetType() == typeof(VELMÄRK)))
                            {
                                string strComp = (arrELEMENT[i] as VELMÄRK).m_sMärk.ToString() +
                                                  (arrELEMENT[i + 1] as VELMÄRK).m_sMärk.ToString();
                                if (strComp.Equals("LN", System.StringComparison.OrdinalIgnoreCase) == true)
                                {
                                    strRehkendus += ERA.g_strFUNKTSIOON + "010";
                                    bExFunc = true;
                                }
                            }
                            if (bExFunc == true)
                            {
                                i += 1;
                            }
                        }

                        //Kui ei olnud funktsioon siis lisame tavalise sümboli
                        if (bExFunc == false)
                        {
                            // A character that starts no function name is written as itself, so
                            // digits, letters and other symbols pass through unchanged.
                            strRehkendus += märk.m_sMärk.ToString();
                        }
                    }
                }
                else if (element.GetType() == typeof(VELENTER))
                {
                    //NOP
                }
                else if (element.GetType() == typeof(VELASTE))
                {
                    (element as VELASTE).PaneRehkendusse(ref strRehkendus, loendurid);
                }
                else if (element.GetType() == typeof(VELJUUR))
                {
                    (element as VELJUUR).PaneRehkendusse(ref strRehkendus, loendurid);
                }
                else if (element.GetType() == typeof(VELMURD))
                {
                    (element as VELMURD).PaneRehkendusse(ref strRehkendus, loendurid);
                }
                else if (element.GetType() == typeof(VELRUUTJUUR))
                {
                    (element as VELRUUTJUUR).PaneRehkendusse(ref strRehkendus, loendurid);
                }
                else if (element.GetType() == typeof(VELSULG))
                {
                    (element as VELSULG).PaneRehkendusse(ref strRehkendus, loendurid);
                }
            }

            // The separator between the two lists repeats the index twice, once after each of its
            // two markers.
            strRehkendus += ERA.g_strASTE2;
            strRehkendus += strAsjaIndeks;
            strRehkendus += ERA.g_strASTE3;
            strRehkendus += strAsjaIndeks;

            //
            //Element2
            //
            for (int i = 0; i < m_arrELEMENT2.Count; i++)
            {
                // List 2 is written with the same operator and function rules, and its nested
                // elements keep taking indexes from the same shared counter.
                VELEMENT element = m_arrELEMENT2[i];
                if (element.GetType() == typeof(VELMÄRK))
                {
                    VELMÄRK märk = element as VELMÄRK;
                    if (märk.m_sMärk == '*')
                    {
                        strRehkendus += ERA.g_strKORDA;
                    }
                    else if (märk.m_sMärk == '/')
                    {
                        strRehkendus += ERA.g_strJAGADA;
                    }
                    else if (märk.m_sMärk == '+')
                    {
                        strRehkendus += ERA.g_strLIITA;
                    }
                    else if (märk.m_sMärk == '-')
                    {
                        strRehkendus += ERA.g_strLAHUTADA;
                    }
                    else if (märk.m_sMärk == '=')
                    {
                        strRehkendus += ERA.g_strVÕRDUB;
                    }
                    else
                    {
                        // The lookahead reads list 2 here, so a function name cannot be split
                        // across the two lists.
                        List<VELEMENT> arrELEMENT = m_arrELEMENT2;
                        bool bExFunc = false;

                        //
                        //Rehkenduse funktsioon algab korraga 4 sümboliga :-/
                        //
                        if ((arrELEMENT.Count - 1) >= (i + 4))
                        {
                            if ((arrELEMENT[i].GetType() == typeof(VELMÄRK)) &&
                                (arrELEMENT[i + 1].GetType() == typeof(VELMÄRK)) &&
                                (arrELEMENT[i + 2].GetType() == typeof(VELMÄRK)) &&
                                (arrELEMENT[i + 3].GetType() == typeof(VELMÄRK)))
                            {
                                string strComp = (arrELEMENT[i] as VELMÄRK).m_sMärk.ToString() +
                                                  (arrELEMENT[i + 1] as VELMÄRK).m_sMärk.ToString() +
                                                  (arrELEMENT[i + 2] as VELMÄRK).m_sMärk.ToString() +
                                                  (arrELEMENT[i + 3] as VELMÄRK).m_sMärk.ToString();
                                if (strComp.Equals("COSR", System.StringComparison.OrdinalIgnoreCase) == true)
                                {
                                    strRehkendus += ERA.g_strFUNKTSIOON + "002";
                                    bExFunc = true;
                                }
                                else if (strComp.Equals("SINR", System.StringComparison.OrdinalIgnoreCase) == true)
                                {
                                    strRehkendus += ERA.g_strFUNKTSIOON + "003";
                                    bExFunc = true;
                                }
                                else if (strComp.Equals("TANR", System.StringComparison.OrdinalIgnoreCase) == true)
                                {
                                    strRehkendus += ERA.g_strFUNKTSIOON + "004";
                                    bExFunc = true;
                                }
                            }
                            if (bExFunc == true)
                            {
                                i += 3;
                            }
                        }
                        if ((bExFunc == false) && ((arrELEMENT.Count - 1) >= (i + 3)))
                        {
                            if ((arrELEMENT[i].GetType() == typeof(VELMÄRK)) &&
                                    (arrELEMENT[i + 1].GetType() == typeof(VELMÄRK)) &&
                                    (arrELEMENT[i + 2].GetType() == typeof(VELMÄRK)))
                            {
                                string strComp = (arrELEMENT[i] as VELMÄRK).m_sMärk.ToString() +
                                                  (arrELEMENT[i + 1] as VELMÄRK).m_sMärk.ToString() +
                                                  (arrELEMENT[i + 2] as VELMÄRK).m_sMärk.ToString();

                                if (strComp.Equals("ABS", System.StringComparison.OrdinalIgnoreCase) == true)
                                {
                                    strRehkendus += ERA.g_strFUNKTSIOON + "001";
                                    bExFunc = true;
                                }
                                else if (strComp.Equals("COS", System.StringComparison.OrdinalIgnoreCase) == true)
                                {
                                    strRehkendus += ERA.g_strFUNKTSIOON + "005";
                                    bExFunc = true;
                                }
                                else if (strComp.Equals("SIN", System.StringComparison.OrdinalIgnoreCase) == true)
                                {
                                    strRehkendus += ERA.g_strFUNKTSIOON + "006";
                                    bExFunc = true;
                                }
                                else if (strComp.Equals("TAN", System.StringComparison.OrdinalIgnoreCase) == true)
                                {
                                    strRehkendus += ERA.g_strFUNKTSIOON + "007";
                                    bExFunc = true;
                                }
                                else if (strComp.Equals("EXP", System.StringComparison.OrdinalIgnoreCase) == true)
                                {
                                    strRehkendus += ERA.g_strFUNKTSIOON + "008";
                                    bExFunc = true;
                                }
                                else if (strComp.Equals("LOG", System.StringComparison.OrdinalIgnoreCase) == true)
                                {
                                    strRehkendus += ERA.g_strFUNKTSIOON + "009";
                                    bExFunc = true;
                                }
                            }
                            if (bExFunc == true)
                            {
                                i += 2;
                            }
                        }
                        if ((bExFunc == false) && ((arrELEMENT.Count - 1) >= (i + 2)))
                        {
                            if ((arrELEMENT[i].GetType() == typeof(VELMÄRK)) &&
                                (arrELEMENT[i + 1].GetType() == typeof(VELMÄRK)))
                            {
                                string strComp = (arrELEMENT[i] as VELMÄRK).m_sMärk.ToString() +
                                                  (arrELEMENT[i + 1] as VELMÄRK).m_sMärk.ToString();
                                if (strComp.Equals("LN", System.StringComparison.OrdinalIgnoreCase) == true)
                                {
                                    strRehkendus += ERA.g_strFUNKTSIOON + "010";
                                    bExFunc = true;
                                }
                            }
                            if (bExFunc == true)
                            {
                                i += 1;
                            }
                        }

                        //Kui ei olnud funktsioon siis lisame tavalise sümboli
                        if (bExFunc == false)
                        {
                            strRehkendus += märk.m_sMärk.ToString();
                        }
                    }
                }
                else if (element.GetType() == typeof(VELENTER))
                {
                    //NOP
                }
                else if (element.GetType() == typeof(VELASTE))
                {
                    (element as VELASTE).PaneRehkendusse(ref strRehkendus, loendurid);
                }
                else if (element.GetType() == typeof(VELJUUR))
                {
                    (element as VELJUUR).PaneRehkendusse(ref strRehkendus, loendurid);
                }
                else if (element.GetType() == typeof(VELMURD))
                {
                    (element as VELMURD).PaneRehkendusse(ref strRehkendus, loendurid);
                }
                else if (element.GetType() == typeof(VELRUUTJUUR))
                {
                    (element as VELRUUTJUUR).PaneRehkendusse(ref strRehkendus, loendurid);
                }
                else if (element.GetType() == typeof(VELSULG))
                {
                    (element as VELSULG).PaneRehkendusse(ref strRehkendus, loendurid);
                }
            }

            // The final marker closes this element. Its index lets LisaRehkendus tell it apart
            // from the closing markers of nested elements.
            strRehkendus += ERA.g_strASTE4;
            strRehkendus += strAsjaIndeks;
        }
        //--------------------------------------------
        //Lisab rehkenduse
        //--------------------------------------------
        public void LisaRehkendus(string strRehkendus1, string strRehkendus2, int nSuum)
        {
            //Puhastame
            m_arrELEMENT1.Clear();
            // Rebuilds both lists from two strings, one per list, in the token format
            // PaneRehkendusse writes, replacing the current content. New elements get fresh
            // default VKIRI font settings, and no sizes are computed here.
            m_arrELEMENT2.Clear();

            string str = strRehkendus1;
            // arrEls points at the list being filled, so the same parsing shape serves both
            // strings.
            List<VELEMENT> arrEls = m_arrELEMENT1;

            //Element1
            for (int nIndeks = 0; nIndeks < str.Length; nIndeks++)
            {
                //
                // Tehtemärgid
                //
                if (((nIndeks + 2) < str.Length) && (str.Substring(nIndeks, 2) == ERA.g_strKORDA))
                {
                    // A two-character operator token becomes the matching operator character. The
                    // extra increment skips the token's second character.
                    VELMÄRK element = new VELMÄRK();
                    element.m_sMärk = '*';
                    element.m_KIRI = new VKIRI();
                    arrEls.Add(element as VELEMENT);
                    nIndeks++;
                }
                else if (((nIndeks + 2) < str.Length) && (str.Substring(nIndeks, 2) == ERA.g_strJAGADA))
                {
                    VELMÄRK element = new VELMÄRK();
                    element.m_sMärk = '/';
                    element.m_KIRI = new VKIRI();
                    arrEls.Add(element as VELEMENT);
                    nIndeks++;
                }
                else if (((nIndeks + 2) < str.Length) && (str.Substring(nIndeks, 2) == ERA.g_strLIITA))
                {
                    VELMÄRK element = new VELMÄRK();
                    element.m_sMärk = '+';
                    element.m_KIRI = new VKIRI();
                    arrEls.Add(element as VELEMENT);
                    nIndeks++;
                }
                else if (((nIndeks + 2) < str.Length) && (str.Substring(nIndeks, 2) == ERA.g_strLAHUTADA))
                {
                    VELMÄRK element = new VELMÄRK();
                    element.m_sMärk = '-';
                    element.m_KIRI = new VKIRI();
                    arrEls.Add(element as VELEMENT);
                    nIndeks++;
                }
                else if (((nIndeks + 2) < str.Length) && (str.Substring(nIndeks, 2) == ERA.g_strVÕRDUB))
                {
                    VELMÄRK element = new VELMÄRK();
                    element.m_sMärk = '=';
                    element.m_KIRI = new VKIRI();
                    arrEls.Add(element as VELEMENT);
                    nIndeks++;
                }
                //
                // Asja märgid
                //
                else if (str[nIndeks] >= ' ')
                {
                    // Any character from space upward is taken literally. The structural tokens
                    // tested after this branch are therefore reached only when the current
                    // character is below space.
                    VELMÄRK element = new VELMÄRK();
                    element.m_sMärk = str[nIndeks];
                    element.m_KIRI = new VKIRI();
                    arrEls.Add(element as VELEMENT);
                }
                //
                // Funktsioon
                //
                else if (((nIndeks + 2) < str.Length) && (str.Substring(nIndeks, 2) == ERA.g_strFUNKTSIOON))
                {
                    // The function token is followed by a three-digit code. Codes 1 to 10 expand
                    // back into the lowercase letters of the name, one character element each, and
                    // any other code adds nothing.
                    int nFunktsioon = int.Parse(str.Substring(nIndeks + 2, 3));
                    string Marki = "";
                    switch (nFunktsioon)
                    {
                        case 1:
                            Marki = "abs";
                            break;
                        case 2:
                            Marki = "cosr";
                            break;
                        case 3:
                            Marki = "sinr";
                            break;
                        case 4:
                            Marki = "tanr";
                            break;
                        case 5:
                            Marki = "cos";
                            break;
                        case 6:
                            Marki = "sin";
                            break;
                        case 7:
                            Marki = "tan";
                            break;
                        case 8:
                            Marki = "exp";
                            break;
                        case 9:
                            Marki = "log";
                            break;
                        case 10:
                            Marki = "ln";
                            break;
                    }
                    for (int i = 0; i < Marki.Length; i++)
                    {
                        VELMÄRK element = new VELMÄRK();
                        element.m_sMärk = Marki[i];
                        element.m_KIRI = new VKIRI();
                        arrEls.Add(element as VELEMENT);
                    }
                    // Adding 4, plus the loop step, skips the two-character token and its three
                    // digits: five characters in all.
                    nIndeks += 4;
                }
                //
                //Astesulg
                //
                else if (((nIndeks + 2) < str.Length) && (str.Substring(nIndeks, 2) == ERA.g_strVSULG))
                {
                    //Leiame sulu lõpu
                    int nLõppIndeks = str.IndexOf(ERA.g_strPSULG + str.Substring(nIndeks + 2, 5));
                    // A VELSULG spans from its opening token and five-digit index to its closing
                    // token with the same index, found by IndexOf, so nested brackets with other
                    // indexes stay inside strSisu. The content starts 7 characters after the
                    // opening, past the token and its index.
                    string strSisu = str.Substring(nIndeks + 7, nLõppIndeks - (nIndeks + 7));
                    //
                    VELSULG element = new VELSULG(nSuum);
                    element.m_KIRI = new VKIRI();
                    // The bracket's content is parsed recursively by VELSULG's own LisaRehkendus.
                    element.LisaRehkendus(strSisu, nSuum);
                    arrEls.Add(element as VELEMENT);

                    // Setting nIndeks to the closing position plus 6, with the loop step, resumes
                    // right after the closing token and its index, 7 characters in all.
                    nIndeks = nLõppIndeks + 6;
                }
                //
                //Ruutjuur
                //
                else if (((nIndeks + 2) < str.Length) && (str.Substring(nIndeks, 2) == ERA.g_strRUUTJUUR))
                {
                    //Võtame indeksi
                    string strIndeks = str.Substring(nIndeks + 2, 5);
                    // A square root has two markers, RUUTJUUR1 and RUUTJUUR2, each followed by the
                    // index. The text between them becomes the child's single content string.
                    int nEsimene = str.IndexOf(ERA.g_strRUUTJUUR1 + strIndeks);
                    int nTeine = str.IndexOf(ERA.g_strRUUTJUUR2 + strIndeks);
                    //
                    string strSisu = str.Substring(nEsimene + 7, nTeine - (nEsimene + 7));
                    VELRUUTJUUR element = new VELRUUTJUUR(nSuum);
                    element.m_KIRI = new VKIRI();
                    element.LisaRehkendus(strSisu, nSuum);
                    arrEls.Add(element as VELEMENT);

                    // Parsing resumes after the second root marker and its index.
                    nIndeks = nTeine + 6;
                }
                //
                // Juur
                //
                else if (((nIndeks + 2) < str.Length) && (str.Substring(nIndeks, 2) == ERA.g_strJUUR))
                {
                    //Võtame indeksi
                    string strIndeks = str.Substring(nIndeks + 2, 5);
                    // Root, power and fraction elements each carry four indexed markers. The text
                    // between the first and second becomes their first content string, and the
                    // text between the third and fourth their second, matching the marker order
                    // PaneRehkendusse writes for VELASTE.
                    int nEsimene = str.IndexOf(ERA.g_strJUUR1 + strIndeks);
                    int nTeine = str.IndexOf(ERA.g_strJUUR2 + strIndeks);
                    int nKolmas = str.IndexOf(ERA.g_strJUUR3 + strIndeks);
                    int nNeljas = str.IndexOf(ERA.g_strJUUR4 + strIndeks);
                    //
                    string strSisuEsimene = str.Substring(nEsimene + 7, nTeine - (nEsimene + 7));
                    string strSisuTeine = str.Substring(nKolmas + 7, nNeljas - (nKolmas + 7));
                    //
                    VELJUUR element = new VELJUUR(nSuum);
                    element.m_KIRI = new VKIRI();
                    // VELJUUR receives both content strings and parses them itself.
                    element.LisaRehkendus(strSisuEsimene, strSisuTeine, nSuum);
                    arrEls.Add(element as VELEMENT);

                    // Parsing resumes after the fourth marker and its index, skipping everything
                    // the nested element consumed.
                    nIndeks = nNeljas + 6;
                }
                //
                //Asteluss
                //
                else if (((nIndeks + 2) < str.Length) && (str.Substring(nIndeks, 2) == ERA.g_strASTE))
                {
                    //Võtame indeksi
                    string strIndeks = str.Substring(nIndeks + 2, 5);
                    // A nested power is located by its own index, so the markers of the current
                    // element, which carry a different index, are not confused with it.
                    int nEsimene = str.IndexOf(ERA.g_strASTE1 + strIndeks);
                    int nTeine = str.IndexOf(ERA.g_strASTE2 + strIndeks);
                    int nKolmas = str.IndexOf(ERA.g_strASTE3 + strIndeks);
                    int nNeljas = str.IndexOf(ERA.g_strASTE4 + strIndeks);
                    //
                    string strSisuEsimene = str.Substring(nEsimene + 7, nTeine - (nEsimene + 7));
                    string strSisuTeine = str.Substring(nKolmas + 7, nNeljas - (nKolmas + 7));
                    //
                    VELASTE element = new VELASTE(nSuum);
                    element.m_KIRI = new VKIRI();
                    // A nested VELASTE parses its two contents with this same method, each ending
                    // with its own new VELENTER.
                    element.LisaRehkendus(strSisuEsimene, strSisuTeine, nSuum);
                    arrEls.Add(element as VELEMENT);

                    nIndeks = nNeljas + 6;
                }
                //
                //Murd
                //
                else if (((nIndeks + 2) < str.Length) && (str.Substring(nIndeks, 2) == ERA.g_strMURD))
                {
                    //Võtame indeksi
                    string strIndeks = str.Substring(nIndeks + 2, 5);
                    // Fractions use the same four-marker layout; the numerator and denominator
                    // strings go to VELMURD's LisaRehkendus.
                    int nEsimene = str.IndexOf(ERA.g_strMURD1 + strIndeks);
                    int nTeine = str.IndexOf(ERA.g_strMURD2 + strIndeks);
                    int nKolmas = str.IndexOf(ERA.g_strMURD3 + strIndeks);
                    int nNeljas = str.IndexOf(ERA.g_strMURD4 + strIndeks);
                    //
                    string strSisuEsimene = str.Substring(nEsimene + 7, nTeine - (nEsimene + 7));
                    string strSisuTeine = str.Substring(nKolmas + 7, nNeljas - (nKolmas + 7));
                    //
                    VELMURD element = new VELMURD(nSuum);
                    element.m_KIRI = new VKIRI();
                    element.LisaRehkendus(strSisuEsimene, strSisuTeine, nSuum);
                    arrEls.Add(element as VELEMENT);

                    nIndeks = nNeljas + 6;
                }
            }
            // A new VELENTER always closes list 1, whatever the string held, restoring the shape
            // the constructor gives each list.
            VELENTER enter_1 = new VELENTER();
            enter_1.m_KIRI = new VKIRI();
            arrEls.Add(enter_1 as VELEMENT);

            //
            //Element2
            //
            str = strRehkendus2;
            // The second string fills list 2 by identical rules; an empty string leaves list 2
            // holding only its closing VELENTER.
            arrEls = m_arrELEMENT2;

            for (int nIndeks = 0; nIndeks < str.Length; nIndeks++)
            {
                //
                // Tehtemärgid
                //
                if (((nIndeks + 2) < str.Length) && (str.Substring(nIndeks, 2) == ERA.g_strKORDA))
                {
                    VELMÄRK element = new VELMÄRK();
                    element.m_sMärk = '*';
                    element.m_KIRI = new VKIRI();
                    arrEls.Add(element as VELEMENT);
                    nIndeks++;
                }
                else if (((nIndeks + 2) < str.Length) && (str.Substring(nIndeks, 2) == ERA.g_strJAGADA))
                {
                    VELMÄRK element = new VELMÄRK();
                    element.m_sMärk = '/';
                    element.m_KIRI = new VKIRI();
                    arrEls.Add(element as VELEMENT);
                    nIndeks++;
                }
                else if (((nIndeks + 2) < str.Length) && (str.Substring(nIndeks, 2) == ERA.g_strLIITA))
                {
                    VELMÄRK element = new VELMÄRK();
                    element.m_sMärk = '+';
                    element.m_KIRI = new VKIRI();
                    arrEls.Add(element as VELEMENT);
                    nIndeks++;
                }
                else if (((nIndeks + 2) < str.Length) && (str.Substring(nIndeks, 2) == ERA.g_strLAHUTADA))
                {
                    VELMÄRK element = new VELMÄRK();
                    element.m_sMärk = '-';
                    element.m_KIRI = new VKIRI();
                    arrEls.Add(element as VELEMENT);
                    nIndeks++;
                }
                else if (((nIndeks + 2) < str.Length) && (str.Substring(nIndeks, 2) == ERA.g_strVÕRDUB))
                {
                    VELMÄRK element = new VELMÄRK();
                    element.m_sMärk = '=';
                    element.m_KIRI = new VKIRI();
                    arrEls.Add(element as VELEMENT);
                    nIndeks++;
                }
                //
                // Asja märgid
                //
                else if (str[nIndeks] >= ' ')
                {
                    // The same literal rule as in list 1: characters from space upward become
                    // character elements.
                    VELMÄRK element = new VELMÄRK();
                    element.m_sMärk = str[nIndeks];
                    element.m_KIRI = new VKIRI();
                    arrEls.Add(element as VELEMENT);
                }
                //
                // Funktsioon
                //
                else if (((nIndeks + 2) < str.Length) && (str.Substring(nIndeks, 2) == ERA.g_strFUNKTSIOON))
                {
                    // The function codes expand through the same table as in list 1.
                    int nFunktsioon = int.Parse(str.Substring(nIndeks + 2, 3));
                    string Marki = "";
                    switch (nFunktsioon)
                    {
                        case 1:
                            Marki = "abs";
                            break;
                        case 2:
                            Marki = "cosr";
                            break;
                        case 3:
                            Marki = "sinr";
                            break;
                        case 4:
                            Marki = "tanr";
                            break;
                        case 5:
                            Marki = "cos";
                            break;
                        case 6:
                            Marki = "sin";
                            break;
                        case 7:
                            Marki = "tan";
                            break;
                        case 8:
                            Marki = "exp";
                            break;
                        case 9:
                            Marki = "log";
                            break;
                        case 10:
                            Marki = "ln";
                            break;
                    }
                    for (int i = 0; i < Marki.Length; i++)
                    {
                        VELMÄRK element = new VELMÄRK();
                        element.m_sMärk = Marki[i];
                        element.m_KIRI = new VKIRI();
                        arrEls.Add(element as VELEMENT);
                    }
                    nIndeks += 4;
                }
                //
                //Astesulg
                //
                else if (((nIndeks + 2) < str.Length) && (str.Substring(nIndeks, 2) == ERA.g_strVSULG))
                {
                    //Leiame sulu lõpu
                    int nLõppIndeks = str.IndexOf(ERA.g_strPSULG + str.Substring(nIndeks + 2, 5));
                    // Bracket content in list 2 is located by its closing token and index, as in
                    // list 1.
                    string strSisu = str.Substring(nIndeks + 7, nLõppIndeks - (nIndeks + 7));
                    //
                    VELSULG element = new VELSULG(nSuum);
                    element.m_KIRI = new VKIRI();
                    element.LisaRehkendus(strSisu, nSuum);
                    arrEls.Add(element as VELEMENT);

                    nIndeks = nLõppIndeks + 6;
                }
                //
                //Ruutjuur
                //
                else if (((nIndeks + 2) < str.Length) && (str.Substring(nIndeks, 2) == ERA.g_strRUUTJUUR))
                {
                    //Võtame indeksi
                    string strIndeks = str.Substring(nIndeks + 2, 5);
                    int nEsimene = str.IndexOf(ERA.g_strRUUTJUUR1 + strIndeks);
                    int nTeine = str.IndexOf(ERA.g_strRUUTJUUR2 + strIndeks);
                    //
                    string strSisu = str.Substring(nEsimene + 7, nTeine - (nEsimene + 7));
                    VELRUUTJUUR element = new VELRUUTJUUR(nSuum);
                    element.m_KIRI = new VKIRI();
                    element.LisaRehkendus(strSisu, nSuum);
                    arrEls.Add(element as VELEMENT);

                    nIndeks = nTeine + 6;
                }
                //
                // Juur
                //
                else if (((nIndeks + 2) < str.Length) && (str.Substring(nIndeks, 2) == ERA.g_strJUUR))
                {
                    //Võtame indeksi
                    string strIndeks = str.Substring(nIndeks + 2, 5);
                    int nEsimene = str.IndexOf(ERA.g_strJUUR1 + strIndeks);
                    int nTeine = str.IndexOf(ERA.g_strJUUR2 + strIndeks);
                    int nKolmas = str.IndexOf(ERA.g_strJUUR3 + strIndeks);
                    int nNeljas = str.IndexOf(ERA.g_strJUUR4 + strIndeks);
                    //
                    string strSisuEsimene = str.Substring(nEsimene + 7, nTeine - (nEsimene + 7));
                    string strSisuTeine = str.Substring(nKolmas + 7, nNeljas - (nKolmas + 7));
                    //
                    VELJUUR element = new VELJUUR(nSuum);
                    element.m_KIRI = new VKIRI();
                    element.LisaRehkendus(strSisuEsimene, strSisuTeine, nSuum);
                    arrEls.Add(element as VELEMENT);

                    nIndeks = nNeljas + 6;
                }
                //
                //Asteluss
                //
                else if (((nIndeks + 2) < str.Length) && (str.Substring(nIndeks, 2) == ERA.g_strASTE))
                {
                    //Võtame indeksi
                    string strIndeks = str.Substring(nIndeks + 2, 5);
                    // Nested powers in list 2 are found by their own index markers, as in list 1.
                    int nEsimene = str.IndexOf(ERA.g_strASTE1 + strIndeks);
                    int nTeine = str.IndexOf(ERA.g_strASTE2 + strIndeks);
                    int nKolmas = str.IndexOf(ERA.g_strASTE3 + strIndeks);
                    int nNeljas = str.IndexOf(ERA.g_strASTE4 + strIndeks);
                    //
                    string strSisuEsimene = str.Substring(nEsimene + 7, nTeine - (nEsimene + 7));
                    string strSisuTeine = str.Substring(nKolmas + 7, nNeljas - (nKolmas + 7));
                    //
                    VELASTE element = new VELASTE(nSuum);
                    element.m_KIRI = new VKIRI();
                    element.LisaRehkendus(strSisuEsimene, strSisuTeine, nSuum);
                    arrEls.Add(element as VELEMENT);

                    nIndeks = nNeljas + 6;
                }
                //
                //Murd
                //
                else if (((nIndeks + 2) < str.Length) && (str.Substring(nIndeks, 2) == ERA.g_strMURD))
                {
                    //Võtame indeksi
                    string strIndeks = str.Substring(nIndeks + 2, 5);
                    int nEsimene = str.IndexOf(ERA.g_strMURD1 + strIndeks);
                    int nTeine = str.IndexOf(ERA.g_strMURD2 + strIndeks);
                    int nKolmas = str.IndexOf(ERA.g_strMURD3 + strIndeks);
                    int nNeljas = str.IndexOf(ERA.g_strMURD4 + strIndeks);
                    //
                    string strSisuEsimene = str.Substring(nEsimene + 7, nTeine - (nEsimene + 7));
                    string strSisuTeine = str.Substring(nKolmas + 7, nNeljas - (nKolmas + 7));
                    //
                    VELMURD element = new VELMURD(nSuum);
                    element.m_KIRI = new VKIRI();
                    element.LisaRehkendus(strSisuEsimene, strSisuTeine, nSuum);
                    arrEls.Add(element as VELEMENT);

                    nIndeks = nNeljas + 6;
                }
            }
            // List 2 also ends with its own new VELENTER, so both lists again meet the shape the
            // editing methods rely on.
            VELENTER enter_2 = new VELENTER();
            enter_2.m_KIRI = new VKIRI();
            arrEls.Add(enter_2 as VELEMENT);
        }
    }
    /*******************************************************************/
    /*******************************************************************/
}
