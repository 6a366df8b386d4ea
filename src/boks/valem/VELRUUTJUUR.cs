/*
 * Models a square-root node in an editable formula tree: m_arrELEMENT1 holds the radicand as a row
 * of child elements, which are characters, an end marker or nested nodes of the same families.
 * Most methods walk that list in order and dispatch on each child's exact runtime type, recursing
 * into nested nodes with a shared ref counter, so every element gets a pre-order index that
 * cursor, selection, insertion and deletion all agree on. Layout must run ArvutaTekstigaSuurus
 * before Reasta and Reasta before Joonista, because each reads the sizes, baselines or positions
 * the previous step stored. TooSisu/SätiSisust and PaneRehkendusse/LisaRehkendus are matching
 * pairs that write the tree as text and rebuild it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using EvtaRix.dokument.element;
using EvtaRix.objekt;
using System.Windows.Forms;

namespace EvtaRix.boks.valem
{
    /// <summary>
    /// Stores geometry in inherited fields: m_cSuurus is the whole node including room for the
    /// radical sign, m_cSuurus1 is the radicand row alone, m_nBaasJoon is set to the full height,
    /// and m_ptPositsioon is the top-left corner that the parent assigns before calling Reasta.
    /// </summary>
    public class VELRUUTJUUR : VELEMENT, ICloneable
    {
        #region Muutujad

        /// <summary>
        /// Radicand children in display order. The constructor and LisaRehkendus both leave a
        /// VELENTER as the last entry, and KustutaElement refuses to remove the last entry, so the
        /// edit methods can rely on the list never being empty.
        /// </summary>
        public List<VELEMENT> m_arrELEMENT1;

        #endregion


        #region Meetodid

        #region Klass

        /// <summary>
        /// Starts with a single VELENTER so the radicand has a place for the cursor from the start;
        /// it is sized immediately with the flag true, the same value ArvutaTekstigaSuurus passes
        /// while the enter is the only child.
        /// </summary>
        public VELRUUTJUUR(int nSuum) // Constructor
        {
            this.m_arrELEMENT1 = new List<VELEMENT>();
            VELENTER velEnter = new VELENTER();
            velEnter.ArvutaSuurus(nSuum, true);
            this.m_arrELEMENT1.Add(velEnter);
        }

        #endregion

        #region ICloneable

        public object Clone()
        {
            // MemberwiseClone copies field references, so without the list rebuilt below the
            // original and the clone would share and edit the same children; any other
            // reference-typed fields stay shared between the two.
            VELRUUTJUUR velRuutjuur = MemberwiseClone() as VELRUUTJUUR; // Shallow Copy

            // Deep Copy

            // Muutujad *
            velRuutjuur.m_arrELEMENT1 = new List<VELEMENT>();
            // Each child is cloned through its own Clone, chosen by exact runtime type; nested
            // VELRUUTJUUR children recurse here, so the whole subtree is copied. A child whose
            // runtime type is none of the seven listed is not added to the copy.
            for (int i1 = 0; i1 < this.m_arrELEMENT1.Count; i1++)
            {
                VELEMENT _tElementObject = this.m_arrELEMENT1[i1];
                if (_tElementObject.GetType() == typeof(VELMÄRK))
                {
                    VELMÄRK velMärk = (VELMÄRK)((_tElementObject as VELMÄRK).Clone());
                    velRuutjuur.m_arrELEMENT1.Add(velMärk);
                }
                else if (_tElementObject.GetType() == typeof(VELENTER))
                {
                    VELENTER velEnter = (VELENTER)((_tElementObject as VELENTER).Clone());
                    velRuutjuur.m_arrELEMENT1.Add(velEnter);
                }
                else if (_tElementObject.GetType() == typeof(VELASTE))
                {
                    VELASTE velAste = (VELASTE)((_tElementObject as VELASTE).Clone());
                    velRuutjuur.m_arrELEMENT1.Add(velAste);
                }
                else if (_tElementObject.GetType() == typeof(VELJUUR))
                {
                    VELJUUR velJuur = (VELJUUR)((_tElementObject as VELJUUR).Clone());
                    velRuutjuur.m_arrELEMENT1.Add(velJuur);
                }
                else if (_tElementObject.GetType() == typeof(VELMURD))
                {
                    VELMURD velMurd = (VELMURD)((_tElementObject as VELMURD).Clone());
                    velRuutjuur.m_arrELEMENT1.Add(velMurd);
                }
                else if (_tElementObject.GetType() == typeof(VELRUUTJUUR))
                {
                    VELRUUTJUUR velRuutjuur1 = (VELRUUTJUUR)((_tElementObject as VELRUUTJUUR).Clone());
                    velRuutjuur.m_arrELEMENT1.Add(velRuutjuur1);
                }
                else if (_tElementObject.GetType() == typeof(VELSULG))
                {
                    VELSULG velSulg = (VELSULG)((_tElementObject as VELSULG).Clone());
                    velRuutjuur.m_arrELEMENT1.Add(velSulg);
                }
            }
            // *

            return velRuutjuur;
        }

        #endregion
        
        #region Valem

        /// <summary>
        /// Computes m_cSuurus, m_cSuurus1 and m_nBaasJoon for this node and, as a side effect, the
        /// sizes of every child. It runs three passes over the children: the first sizes them all,
        /// the second takes the largest baseline among direct VELMURD children, and the third
        /// re-sizes the composite children, giving each fraction that shared baseline, then sums
        /// widths and takes the tallest height. bArvutaTekstiSuurus controls whether VELMÄRK glyphs
        /// are re-measured; nested nodes receive the same flag.
        /// </summary>
        public void ArvutaTekstigaSuurus(int nSuum, bool bArvutaTekstiSuurus)
        {
            Size nSuurus = new Size(0, 0);

            VELEMENT _tElementObject;
            // First pass: the width and height summed here are thrown away at the reset below, but
            // the pass is needed because it leaves each child, and above all each fraction, with
            // its own size and baseline before they are compared.
            for (int i1 = 0; i1 < this.m_arrELEMENT1.Count; i1++)
            {
                _tElementObject = this.m_arrELEMENT1[i1];

                if (_tElementObject.GetType() == typeof(VELMÄRK))
                {
                    VELMÄRK velMärk = _tElementObject as VELMÄRK;

                    // Characters are only re-measured when asked; otherwise their stored m_cSuurus
                    // is reused, so a caller that changed zoom or font must pass true.
                    if (bArvutaTekstiSuurus == true)
                        velMärk.ArvutaSuurus(nSuum);

                    nSuurus.Width += velMärk.m_cSuurus.Width;
                    if (nSuurus.Height < velMärk.m_cSuurus.Height)
                        nSuurus.Height = velMärk.m_cSuurus.Height;
                }
                else if (_tElementObject.GetType() == typeof(VELENTER))
                {
                    VELENTER velEnter = _tElementObject as VELENTER;

                    // The enter is always re-sized, told whether it is the only child, so an empty
                    // radicand still gets a usable box.
                    velEnter.ArvutaSuurus(nSuum, (this.m_arrELEMENT1.Count == 1)); // Läheb raamimesse

                    nSuurus.Width += velEnter.m_cSuurus.Width;
                    if (nSuurus.Height < velEnter.m_cSuurus.Height)
                        nSuurus.Height = velEnter.m_cSuurus.Height;
                }
                else if (_tElementObject.GetType() == typeof(VELASTE))
                {
                    VELASTE velAste = _tElementObject as VELASTE;

                    velAste.ArvutaTekstigaSuurus(nSuum, bArvutaTekstiSuurus);

                    nSuurus.Width += velAste.m_cSuurus.Width;
                    if (nSuurus.Height < velAste.m_cSuurus.Height)
                        nSuurus.Height = velAste.m_cSuurus.Height;
                }
                else if (_tElementObject.GetType() == typeof(VELJUUR))
                {
                    VELJUUR velJuur = _tElementObject as VELJUUR;

                    velJuur.ArvutaTekstigaSuurus(nSuum, bArvutaTekstiSuurus);

                    nSuurus.Width += velJuur.m_cSuurus.Width;
                    if (nSuurus.Height < velJuur.m_cSuurus.Height)
                        nSuurus.Height = velJuur.m_cSuurus.Height;
                }
                else if (_tElementObject.GetType() == typeof(VELMURD))
                {
                    VELMURD velMurd = _tElementObject as VELMURD;

                    // A baseline argument of 0 is passed here so the fraction computes its own
                    // m_nBaasJoon, which the second pass then reads.
                    velMurd.ArvutaTekstigaSuurus(nSuum, 0, bArvutaTekstiSuurus);

                    nSuurus.Width += velMurd.m_cSuurus.Width;
                    if (nSuurus.Height < velMurd.m_cSuurus.Height)
                        nSuurus.Height = velMurd.m_cSuurus.Height;
                }
                else if (_tElementObject.GetType() == typeof(VELRUUTJUUR))
                {
                    VELRUUTJUUR velRuutjuur = _tElementObject as VELRUUTJUUR;

                    velRuutjuur.ArvutaTekstigaSuurus(nSuum, bArvutaTekstiSuurus);

                    nSuurus.Width += velRuutjuur.m_cSuurus.Width;
                    if (nSuurus.Height < velRuutjuur.m_cSuurus.Height)
                        nSuurus.Height = velRuutjuur.m_cSuurus.Height;
                }
                else if (_tElementObject.GetType() == typeof(VELSULG))
                {
                    VELSULG velSulg = _tElementObject as VELSULG;

                    velSulg.ArvutaTekstigaSuurus(nSuum, bArvutaTekstiSuurus);

                    nSuurus.Width += velSulg.m_cSuurus.Width;
                    if (nSuurus.Height < velSulg.m_cSuurus.Height)
                        nSuurus.Height = velSulg.m_cSuurus.Height;
                }
            }



            // Second pass: nBaasJoon ends as the largest m_nBaasJoon among direct VELMURD
            // children, or 0 when there are none; for example fractions with baselines 14 and 20
            // give 20.
            int nBaasJoon = 0;
            for (int i1 = 0; i1 < this.m_arrELEMENT1.Count; i1++)
            {
                _tElementObject = this.m_arrELEMENT1[i1];

                if (_tElementObject.GetType() == typeof(VELMURD))
                {
                    VELMURD velMurd = _tElementObject as VELMURD;

                    if (nBaasJoon < velMurd.m_nBaasJoon)
                        nBaasJoon = velMurd.m_nBaasJoon;
                }
            }
            // Third pass: sums restart from zero so only this pass's sizes count toward the final
            // result.
            nSuurus = new Size(0, 0);
            for (int i1 = 0; i1 < this.m_arrELEMENT1.Count; i1++)
            {
                _tElementObject = this.m_arrELEMENT1[i1];

                // Characters and the enter keep the sizes from the first pass, so no measuring is
                // repeated for them.
                if (_tElementObject.GetType() == typeof(VELMÄRK))
                {
                    VELMÄRK velMärk = _tElementObject as VELMÄRK;

                    nSuurus.Width += velMärk.m_cSuurus.Width;
                    if (nSuurus.Height < velMärk.m_cSuurus.Height)
                        nSuurus.Height = velMärk.m_cSuurus.Height;
                }
                else if (_tElementObject.GetType() == typeof(VELENTER))
                {
                    VELENTER velEnter = _tElementObject as VELENTER;

                    nSuurus.Width += velEnter.m_cSuurus.Width;
                    if (nSuurus.Height < velEnter.m_cSuurus.Height)
                        nSuurus.Height = velEnter.m_cSuurus.Height;
                }
                else if (_tElementObject.GetType() == typeof(VELASTE))
                {
                    VELASTE velAste = _tElementObject as VELASTE;

                    // Composite children are sized again so their final sizes are consistent with
                    // the values used in this pass.
                    velAste.ArvutaTekstigaSuurus(nSuum, bArvutaTekstiSuurus);

                    nSuurus.Width += velAste.m_cSuurus.Width;
                    if (nSuurus.Height < velAste.m_cSuurus.Height)
                        nSuurus.Height = velAste.m_cSuurus.Height;
                }
                else if (_tElementObject.GetType() == typeof(VELJUUR))
                {
                    VELJUUR velJuur = _tElementObject as VELJUUR;

                    velJuur.ArvutaTekstigaSuurus(nSuum, bArvutaTekstiSuurus);

                    nSuurus.Width += velJuur.m_cSuurus.Width;
                    if (nSuurus.Height < velJuur.m_cSuurus.Height)
                        nSuurus.Height = velJuur.m_cSuurus.Height;
                }
                else if (_tElementObject.GetType() == typeof(VELMURD))
                {
                    VELMURD velMurd = _tElementObject as VELMURD;

                    // Each fraction is re-sized with the shared nBaasJoon, so all fractions in
                    // this row line up on one baseline.
                    velMurd.ArvutaTekstigaSuurus(nSuum, nBaasJoon, bArvutaTekstiSuurus);

                    nSuurus.Width += velMurd.m_cSuurus.Width;
                    if (nSuurus.Height < velMurd.m_cSuurus.Height)
                        nSuurus.Height = velMurd.m_cSuurus.Height;
                }
                else if (_tElementObject.GetType() == typeof(VELRUUTJUUR))
                {
                    VELRUUTJUUR velRuutjuur = _tElementObject as VELRUUTJUUR;

                    velRuutjuur.ArvutaTekstigaSuurus(nSuum, bArvutaTekstiSuurus);

                    nSuurus.Width += velRuutjuur.m_cSuurus.Width;
                    if (nSuurus.Height < velRuutjuur.m_cSuurus.Height)
                        nSuurus.Height = velRuutjuur.m_cSuurus.Height;
                }
                else if (_tElementObject.GetType() == typeof(VELSULG))
                {
                    VELSULG velSulg = _tElementObject as VELSULG;

                    velSulg.ArvutaTekstigaSuurus(nSuum, bArvutaTekstiSuurus);

                    nSuurus.Width += velSulg.m_cSuurus.Width;
                    if (nSuurus.Height < velSulg.m_cSuurus.Height)
                        nSuurus.Height = velSulg.m_cSuurus.Height;
                }
            }

            // Adds 10 percent of the zoom to the width for the radical sign and 4 percent to the
            // height for the overbar, with integer division. With nSuum 100 and children 20x18 and
            // 30x25 the row is 50x25 and the node 60x29; with nSuum 55 the extras are 5 and 2.
            this.m_cSuurus.Width = nSuurus.Width;
            this.m_cSuurus.Width += (10 * nSuum) / 100; // ruutjuure puhvervahemik 10
            this.m_cSuurus.Height = nSuurus.Height;
            this.m_cSuurus.Height += (4 * nSuum) / 100; // ruutjuure puhvervahemik 4
            // The baseline is the full height, so a parent aligns this node by its bottom edge.
            this.m_nBaasJoon = this.m_cSuurus.Height;

            // The bare row size is kept apart from the padded size because Reasta uses its height
            // as the default baseline inside the radical.
            this.m_cSuurus1 = nSuurus;
        }

        /// <summary>
        /// Positions every child inside the radical, using sizes from ArvutaTekstigaSuurus and the
        /// position a parent already gave this node. Children are laid left to right from just past
        /// the radical sign and just below the overbar; composite children get their own position
        /// set first and are then laid out recursively through their Reasta.
        /// </summary>
        public void Reasta(int nSuum)
        {
            int nX = this.m_ptPositsioon.X;
            int nY = this.m_ptPositsioon.Y;
            // Default baseline is the row height, which puts each child's bottom on the bottom of
            // the row.
            int nBaasJoon = this.m_cSuurus1.Height;

            int nValemiBaasKõrgus = 0;
            int n1 = 1;
            // Looks for the tallest fraction baseline among direct children; a fraction aligns on
            // its bar instead of its bottom, so its presence changes the alignment rule for the
            // whole row.
            for (int i1 = 0; i1 < this.m_arrELEMENT1.Count; i1++)
            {
                VELEMENT velElement = this.m_arrELEMENT1[i1];

                if (velElement.GetType() == typeof(VELMURD))
                {
                    if (nValemiBaasKõrgus < velElement.m_nBaasJoon)
                        nValemiBaasKõrgus = velElement.m_nBaasJoon;
                }
            }
            // In fraction mode the row baseline becomes the fraction baseline and n1 is 2, so
            // other children are centred on that line by subtracting half their height (or half
            // their baseline) instead of all of it.
            if (nValemiBaasKõrgus != 0)
            {
                nBaasJoon = nValemiBaasKõrgus;
                n1 = 2;
            }

            // The 10 and 4 percent offsets match the padding added in ArvutaTekstigaSuurus,
            // keeping children clear of the sign drawn by Joonista; with nSuum 100 and position
            // (0,0) layout starts at (10,4).
            int nDx = nX + (10 * nSuum) / 100; // ruutjuure puhvervahemik 10
            int nDy = nY + (4 * nSuum) / 100; // ruutjuure puhvervahemik 4
            for (int i1 = 0; i1 < this.m_arrELEMENT1.Count; i1++)
            {
                VELEMENT velElement = this.m_arrELEMENT1[i1];

                if (velElement.GetType() == typeof(VELMÄRK))
                {
                    VELMÄRK velMärk = velElement as VELMÄRK;

                    velMärk.m_ptPositsioon.X = nDx;
                    // Without fractions the five operator characters are centred vertically in the
                    // row rather than resting on its bottom.
                    if (n1 == 1 && (velMärk.m_sMärk == '+' ||
                        velMärk.m_sMärk == '-' ||
                        velMärk.m_sMärk == '*' ||
                        velMärk.m_sMärk == '/' ||
                        velMärk.m_sMärk == '='))
                    {
                        // Example: nDy 4, baseline 25, a '+' 18 high gives Y = 4 + (25 - 18) / 2 =
                        // 7.
                        velMärk.m_ptPositsioon.Y = nDy + (nBaasJoon - velMärk.m_cSuurus.Height) / 2;
                    }
                    else
                    {
                        // Example: nDy 4, baseline 25, a character 18 high gives Y = 4 + 25 - 18 =
                        // 11 with n1 1; with fraction baseline 20 and n1 2 it gives Y = 4 + 20 - 9
                        // = 15, centring the character on the fraction line.
                        velMärk.m_ptPositsioon.Y = nDy + (nBaasJoon - velMärk.m_cSuurus.Height / n1);
                    }
                    nDx += velMärk.m_cSuurus.Width;
                }
                else if (velElement.GetType() == typeof(VELENTER))
                {
                    VELENTER velEnter = velElement as VELENTER;

                    velEnter.m_ptPositsioon.X = nDx;
                    // The enter follows the same rule as ordinary characters so the cursor stays
                    // on the row's line.
                    velEnter.m_ptPositsioon.Y = nDy + (nBaasJoon - velEnter.m_cSuurus.Height / n1);
                    nDx += velEnter.m_cSuurus.Width;
                }
                else if (velElement.GetType() == typeof(VELASTE))
                {
                    VELASTE velAste = velElement as VELASTE;

                    velAste.m_ptPositsioon.X = nDx;
                    // Composite children are aligned by their own baseline, halved in fraction
                    // mode; the position must be set before the child's Reasta runs because that
                    // call lays out the child's contents relative to it.
                    velAste.m_ptPositsioon.Y = nDy + (nBaasJoon - (velAste.m_nBaasJoon / n1));
                    velAste.Reasta(nSuum);
                    nDx += velAste.m_cSuurus.Width;
                }
                else if (velElement.GetType() == typeof(VELJUUR))
                {
                    VELJUUR velJuur = velElement as VELJUUR;

                    velJuur.m_ptPositsioon.X = nDx;
                    velJuur.m_ptPositsioon.Y = nDy + (nBaasJoon - (velJuur.m_nBaasJoon / n1));
                    velJuur.Reasta(nSuum);
                    nDx += velJuur.m_cSuurus.Width;
                }
                else if (velElement.GetType() == typeof(VELMURD))
                {
                    VELMURD velMurd = velElement as VELMURD;

                    velMurd.m_ptPositsioon.X = nDx;
                    // Fractions always subtract their full baseline so their bars sit exactly on
                    // the shared fraction baseline, whatever n1 is.
                    velMurd.m_ptPositsioon.Y = nDy + (nBaasJoon - velMurd.m_nBaasJoon);
                    velMurd.Reasta(nSuum);
                    nDx += velMurd.m_cSuurus.Width;
                }
                else if (velElement.GetType() == typeof(VELRUUTJUUR))
                {
                    VELRUUTJUUR velRuutjuur = velElement as VELRUUTJUUR;

                    velRuutjuur.m_ptPositsioon.X = nDx;
                    velRuutjuur.m_ptPositsioon.Y = nDy + (nBaasJoon - (velRuutjuur.m_nBaasJoon / n1));
                    velRuutjuur.Reasta(nSuum);
                    nDx += velRuutjuur.m_cSuurus.Width;
                }
                else if (velElement.GetType() == typeof(VELSULG))
                {
                    VELSULG velSulg = velElement as VELSULG;

                    velSulg.m_ptPositsioon.X = nDx;
                    velSulg.m_ptPositsioon.Y = nDy + (nBaasJoon - (velSulg.m_nBaasJoon / n1));
                    velSulg.Reasta(nSuum);
                    nDx += velSulg.m_cSuurus.Width;
                }
            }
        }

        #endregion
        #region Joonistamine

        /// <summary>
        /// Draws the radical sign and overbar, then each child, and advances nElemendiLoendur
        /// through this subtree in the same pre-order used by the edit methods. An element is shown
        /// selected when its index lies in the half-open range n1 to n2, and a cursor bar is drawn
        /// at the left edge of the element whose index equals nKursor. Characters and the enter are
        /// drawn here; composite children draw themselves through their own Joonista.
        /// </summary>
        public void Joonista(IntPtr hDC, ref int nElemendiLoendur, int nSuum, int n1, int n2, int nKursor, IntPtr hAknaRegioon)
        {
            // The sign occupies a box as wide as the 10 percent padding and as tall as the whole
            // node, starting at the node's top-left corner.
            Rectangle cjuur = new Rectangle(new Point(this.m_ptPositsioon.X, this.m_ptPositsioon.Y), new Size((10 * nSuum) / 100, this.m_cSuurus.Height));
            // Stroke thickness is 2 percent of the zoom; below a zoom of 50 it is 0, the loop
            // below runs no times, and no sign or bar is drawn.
            int nPaksus = (2 * nSuum) / 100;

            // A GDI pen is created for the sign and selected into the device context; the old pen
            // is kept so it can be restored before this pen is deleted, since GDI objects must be
            // deselected before DeleteObject.
            IntPtr hPen = WIN32.CreatePen(WIN32.PenStyle.PS_SOLID, 1, (uint)ColorTranslator.ToWin32(Color.FromArgb(0, 0, 200)));
            IntPtr hOldPen = WIN32.SelectObject(hDC, hPen);

            // Each pass draws one-pixel lines shifted by i, which together form a stroke nPaksus
            // pixels thick.
            for (int i = 0; i < nPaksus; i++)
            {
                // The sign is a short tick at mid-height to 4 percent, a stroke down to the bottom
                // at 6 percent and a stroke up to the top at 8 percent. With nSuum 100 and X 0:
                // tick 0 to 4, then (6 + i, bottom), then (8 + i, top).
                WIN32.MoveToEx(hDC, cjuur.Left, cjuur.Top + cjuur.Height / 2 + i, IntPtr.Zero);
                WIN32.LineTo(hDC, cjuur.Left + (4 * nSuum) / 100, cjuur.Top + cjuur.Height / 2 + i);
                WIN32.LineTo(hDC, cjuur.Left + (6 * nSuum) / 100 + i, cjuur.Bottom);
                WIN32.LineTo(hDC, cjuur.Left + (8 * nSuum) / 100 + i, cjuur.Top);

                // The overbar starts where the rising stroke ends and runs to the node's right
                // edge, so it spans the full padded width above the radicand.
                WIN32.MoveToEx(hDC, cjuur.Left + (8 * nSuum) / 100 + i, cjuur.Top + i, IntPtr.Zero);
                WIN32.LineTo(hDC, this.m_ptPositsioon.X + this.m_cSuurus.Width, cjuur.Top + i);
            }

            // Restores the previous pen and frees the one created above.
            WIN32.SelectObject(hDC, hOldPen);
            WIN32.DeleteObject(hPen);

            for (int i = 0; i < this.m_arrELEMENT1.Count; i++)
            {
                VELEMENT velElement = this.m_arrELEMENT1[i];
                bool lValitud = false;
                // The selection test uses the counter before it is incremented for this child, so
                // the element's own index decides whether it is highlighted.
                if (nElemendiLoendur >= n1 && nElemendiLoendur < n2)
                    lValitud = true;

                if (velElement.GetType() == typeof(VELMÄRK))
                {
                    VELMÄRK velMärk = velElement as VELMÄRK;
                    velMärk.Joonista(hDC, lValitud, nSuum, hAknaRegioon);
                }
                else if (velElement.GetType() == typeof(VELENTER))
                {
                    VELENTER velEnter = velElement as VELENTER;
                    velEnter.Joonista(hDC, lValitud);
                }

                // The cursor is two adjacent one-pixel vertical lines at the element's left edge,
                // as tall as the element, so it appears before the element it indexes.
                if (nElemendiLoendur == nKursor)
                {
                    Point ptKursor = new Point(velElement.m_ptPositsioon.X, velElement.m_ptPositsioon.Y);

                    // The cursor pen is created, selected, restored and deleted within this block,
                    // so no pen outlives the draw.
                    IntPtr hKursorPen = WIN32.CreatePen(WIN32.PenStyle.PS_SOLID, 1, (uint)ColorTranslator.ToWin32(Color.FromArgb(32, 32, 32)));
                    IntPtr hKursorOldPen = WIN32.SelectObject(hDC, hKursorPen);

                    WIN32.MoveToEx(hDC, ptKursor.X, ptKursor.Y, IntPtr.Zero);
                    WIN32.LineTo(hDC, ptKursor.X, ptKursor.Y + velElement.m_cSuurus.Height);
                    WIN32.MoveToEx(hDC, ptKursor.X + 1, ptKursor.Y, IntPtr.Zero);
                    WIN32.LineTo(hDC, ptKursor.X + 1, ptKursor.Y + velElement.m_cSuurus.Height);

                    WIN32.SelectObject(hDC, hKursorOldPen);
                    WIN32.DeleteObject(hKursorPen);
                }

                // Incrementing before recursing gives a composite child its own index and its
                // descendants the indices right after it; every walker in this class keeps that
                // order.
                nElemendiLoendur++;

                if (velElement.GetType() == typeof(VELASTE))
                {
                    VELASTE velAste = velElement as VELASTE;
                    velAste.Joonista(hDC, ref nElemendiLoendur, nSuum, n1, n2, nKursor, hAknaRegioon);
                }
                else if (velElement.GetType() == typeof(VELJUUR))
                {
                    VELJUUR velJuur = velElement as VELJUUR;
                    velJuur.Joonista(hDC, ref nElemendiLoendur, nSuum, n1, n2, nKursor, hAknaRegioon);
                }
                else if (velElement.GetType() == typeof(VELMURD))
                {
                    VELMURD velMurd = velElement as VELMURD;
                    velMurd.Joonista(hDC, ref nElemendiLoendur, nSuum, n1, n2, nKursor, hAknaRegioon);
                }
                else if (velElement.GetType() == typeof(VELRUUTJUUR))
                {
                    VELRUUTJUUR velRuutjuur = velElement as VELRUUTJUUR;
                    velRuutjuur.Joonista(hDC, ref nElemendiLoendur, nSuum, n1, n2, nKursor, hAknaRegioon);
                }
                else if (velElement.GetType() == typeof(VELSULG))
                {
                    VELSULG velSulg = velElement as VELSULG;
                    velSulg.Joonista(hDC, ref nElemendiLoendur, nSuum, n1, n2, nKursor, hAknaRegioon);
                }
            }
        }

        #endregion
        #region Redigeerimine

        /// <summary>
        /// Inserts UusElement before the element whose pre-order index equals nKursor, searching
        /// this row and then the subtrees of composite children. It returns true once inserted so
        /// callers stop walking; false means the cursor lies beyond this subtree and
        /// nElemendiLoendur has advanced past all of it.
        /// </summary>
        public bool LisaElement(VELEMENT UusElement, ref int nElemendiLoendur, int nSuum, ref int nKursor, ref int nShiftKursor)
        {
            for (int i1 = 0; i1 < this.m_arrELEMENT1.Count; i1++)
            {
                VELEMENT velElement = this.m_arrELEMENT1[i1];

                if (nElemendiLoendur == nKursor)
                {
                    // The new element takes a copy of the formatting of the element it is inserted
                    // before, so typed text matches its surroundings.
                    UusElement.m_KIRI = (VKIRI)velElement.m_KIRI.Clone();

                    if (UusElement.GetType() == typeof(VELMÄRK))
                    {
                        VELMÄRK velMärk = UusElement as VELMÄRK;
                        velMärk.ArvutaSuurus(nSuum);
                    }
                    else if (UusElement.GetType() == typeof(VELENTER))
                    {
                        VELENTER velEnter = UusElement as VELENTER;
                        // The enter's flag is computed before the insert, so it reflects whether
                        // the list had one element at that moment.
                        velEnter.ArvutaSuurus(nSuum, (this.m_arrELEMENT1.Count == 1));
                    }

                    // Inserting at i1 puts the new element in front of the cursor element; because
                    // the list ends with an enter, a cursor on that enter appends to the end of
                    // the radicand.
                    this.m_arrELEMENT1.Insert(i1, UusElement);
                    // The cursor moves up by one so it still indexes the same element it did
                    // before, now one place later; setting nShiftKursor equal collapses any
                    // selection.
                    nKursor++;
                    nShiftKursor = nKursor;
                    return true;
                }

                // Counted before recursing so the counter keeps the same numbering Joonista uses.
                nElemendiLoendur++;
                if (velElement.GetType() == typeof(VELASTE))
                {
                    VELASTE velAste = velElement as VELASTE;
                    if (velAste.LisaElement(UusElement, ref nElemendiLoendur, nSuum, ref nKursor, ref nShiftKursor))
                        return true;
                }
                else if (velElement.GetType() == typeof(VELJUUR))
                {
                    VELJUUR velJuur = velElement as VELJUUR;
                    if (velJuur.LisaElement(UusElement, ref nElemendiLoendur, nSuum, ref nKursor, ref nShiftKursor))
                        return true;
                }
                else if (velElement.GetType() == typeof(VELMURD))
                {
                    VELMURD velMurd = velElement as VELMURD;
                    if (velMurd.LisaElement(UusElement, ref nElemendiLoendur, nSuum, ref nKursor, ref nShiftKursor))
                        return true;
                }
                else if (velElement.GetType() == typeof(VELRUUTJUUR))
                {
                    VELRUUTJUUR velRuutjuur = velElement as VELRUUTJUUR;
                    if (velRuutjuur.LisaElement(UusElement, ref nElemendiLoendur, nSuum, ref nKursor, ref nShiftKursor))
                        return true;
                }
                else  if (velElement.GetType() == typeof(VELSULG))
                {
                    VELSULG velSulg = velElement as VELSULG;
                    if (velSulg.LisaElement(UusElement, ref nElemendiLoendur, nSuum, ref nKursor, ref nShiftKursor))
                        return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Adds the number of elements in this node's subtree, descendants included, to
        /// nElemendiLoendur; this node itself is counted by its parent. Composite children are
        /// counted after their contents here, which changes only the order of additions, not the
        /// total.
        /// </summary>
        public void TooMaksKursor(ref int nElemendiLoendur)
        {
            for (int i1 = 0; i1 < this.m_arrELEMENT1.Count; i1++)
            {
                VELEMENT velElement = this.m_arrELEMENT1[i1];

                if (velElement.GetType() == typeof(VELASTE))
                {
                    VELASTE velAste = velElement as VELASTE;
                    velAste.TooMaksKursor(ref nElemendiLoendur);
                }
                else if (velElement.GetType() == typeof(VELJUUR))
                {
                    VELJUUR velJuur = velElement as VELJUUR;
                    velJuur.TooMaksKursor(ref nElemendiLoendur);
                }
                else if (velElement.GetType() == typeof(VELMURD))
                {
                    VELMURD velMurd = velElement as VELMURD;
                    velMurd.TooMaksKursor(ref nElemendiLoendur);
                }
                else if (velElement.GetType() == typeof(VELRUUTJUUR))
                {
                    VELRUUTJUUR velRuutjuur = velElement as VELRUUTJUUR;
                    velRuutjuur.TooMaksKursor(ref nElemendiLoendur);
                }
                else if (velElement.GetType() == typeof(VELSULG))
                {
                    VELSULG velSulg = velElement as VELSULG;
                    velSulg.TooMaksKursor(ref nElemendiLoendur);
                }

                nElemendiLoendur++;
            }
        }

        /// <summary>
        /// Hit test: sets nKursor to the index of the first character or enter, in pre-order, whose
        /// rectangle contains ptPunkt. Composite nodes are not hit themselves; a point inside one
        /// can only land on one of its leaves through recursion. Returns false with the counter
        /// past this subtree when nothing is hit.
        /// </summary>
        public bool TooKursorPunktist(ref int nElemendiLoendur, Point ptPunkt, ref int nKursor)
        {
            for (int i1 = 0; i1 < this.m_arrELEMENT1.Count; i1++)
            {
                VELEMENT velElement = this.m_arrELEMENT1[i1];

                if (velElement.GetType() == typeof(VELMÄRK) ||
                    velElement.GetType() == typeof(VELENTER))
                {
                    // The rectangle comes from the position and size set by layout;
                    // Rectangle.Contains counts the left and top edges but not the right and
                    // bottom ones.
                    Rectangle crTmp = new Rectangle(velElement.m_ptPositsioon, velElement.m_cSuurus);
                    if (crTmp.Contains(ptPunkt))
                    {
                        nKursor = nElemendiLoendur;
                        return true;
                    }
                }

                nElemendiLoendur++;

                if (velElement.GetType() == typeof(VELASTE))
                {
                    VELASTE velAste = velElement as VELASTE;
                    if (velAste.TooKursorPunktist(ref nElemendiLoendur, ptPunkt, ref nKursor))
                        return true;
                }
                else if (velElement.GetType() == typeof(VELJUUR))
                {
                    VELJUUR velJuur = velElement as VELJUUR;
                    if (velJuur.TooKursorPunktist(ref nElemendiLoendur, ptPunkt, ref nKursor))
                        return true;
                }
                else if (velElement.GetType() == typeof(VELMURD))
                {
                    VELMURD velMurd = velElement as VELMURD;
                    if (velMurd.TooKursorPunktist(ref nElemendiLoendur, ptPunkt, ref nKursor))
                        return true;
                }
                else if (velElement.GetType() == typeof(VELRUUTJUUR))
                {
                    VELRUUTJUUR velRuutjuur = velElement as VELRUUTJUUR;
                    if (velRuutjuur.TooKursorPunktist(ref nElemendiLoendur, ptPunkt, ref nKursor))
                        return true;
                }
                else if (velElement.GetType() == typeof(VELSULG))
                {
                    VELSULG velSulg = velElement as VELSULG;
                    if (velSulg.TooKursorPunktist(ref nElemendiLoendur, ptPunkt, ref nKursor))
                        return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Removes the element at index nKursor from whichever row holds it, including a whole
        /// composite subtree when the cursor is on a composite node. It changes no sizes or
        /// positions, so a caller must run layout again before drawing.
        /// </summary>
        public bool KustutaElement(ref int nElemendiLoendur, int nKursor)
        {
            for (int i1 = 0; i1 < this.m_arrELEMENT1.Count; i1++)
            {
                VELEMENT velElement = this.m_arrELEMENT1[i1];

                // The last entry of each row is never removed, which keeps the trailing enter and
                // so keeps every row non-empty; a cursor on it just lets the walk continue and end
                // with false.
                if (nElemendiLoendur == nKursor && i1 != (this.m_arrELEMENT1.Count - 1))
                {
                    this.m_arrELEMENT1.RemoveAt(i1);
                    return true;
                }

                nElemendiLoendur++;

                if (velElement.GetType() == typeof(VELASTE))
                {
                    VELASTE velAste = velElement as VELASTE;
                    if (velAste.KustutaElement(ref nElemendiLoendur, nKursor))
                        return true;
                }
                else if (velElement.GetType() == typeof(VELJUUR))
                {
                    VELJUUR velJuur = velElement as VELJUUR;
                    if (velJuur.KustutaElement(ref nElemendiLoendur, nKursor))
                        return true;
                }
                else if (velElement.GetType() == typeof(VELMURD))
                {
                    VELMURD velMurd = velElement as VELMURD;
                    if (velMurd.KustutaElement(ref nElemendiLoendur, nKursor))
                        return true;
                }
                else if (velElement.GetType() == typeof(VELRUUTJUUR))
                {
                    VELRUUTJUUR velRuutjuur = velElement as VELRUUTJUUR;
                    if (velRuutjuur.KustutaElement(ref nElemendiLoendur, nKursor))
                        return true;
                }
                else if (velElement.GetType() == typeof(VELSULG))
                {
                    VELSULG velSulg = velElement as VELSULG;
                    if (velSulg.KustutaElement(ref nElemendiLoendur, nKursor))
                        return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Finds the element at index nKursor and returns the element itself, not a copy, so
        /// changes the caller makes through ValituElement affect the tree.
        /// </summary>
        public bool TooElement(ref int nElemendiLoendur, int nKursor, ref VELEMENT ValituElement)
        {
            for (int i1 = 0; i1 < this.m_arrELEMENT1.Count; i1++)
            {
                VELEMENT velElement = this.m_arrELEMENT1[i1];

                if (nElemendiLoendur == nKursor)
                {
                    ValituElement = velElement;
                    return true;
                }

                nElemendiLoendur++;

                if (velElement.GetType() == typeof(VELASTE))
                {
                    VELASTE velAste = velElement as VELASTE;
                    if (velAste.TooElement(ref nElemendiLoendur, nKursor, ref ValituElement))
                        return true;
                }
                else if (velElement.GetType() == typeof(VELJUUR))
                {
                    VELJUUR velJuur = velElement as VELJUUR;
                    if (velJuur.TooElement(ref nElemendiLoendur, nKursor, ref ValituElement))
                        return true;
                }
                else if (velElement.GetType() == typeof(VELMURD))
                {
                    VELMURD velMurd = velElement as VELMURD;
                    if (velMurd.TooElement(ref nElemendiLoendur, nKursor, ref ValituElement))
                        return true;
                }
                else if (velElement.GetType() == typeof(VELRUUTJUUR))
                {
                    VELRUUTJUUR velRuutjuur = velElement as VELRUUTJUUR;
                    if (velRuutjuur.TooElement(ref nElemendiLoendur, nKursor, ref ValituElement))
                        return true;
                }
                else if (velElement.GetType() == typeof(VELSULG))
                {
                    VELSULG velSulg = velElement as VELSULG;
                    if (velSulg.TooElement(ref nElemendiLoendur, nKursor, ref ValituElement))
                        return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Applies one formatting change to the m_KIRI of every element whose pre-order index lies
        /// in the half-open range n1 to n2, composite nodes included, and recurses into all
        /// composite children. The value arrives as an object and is turned into text, then parsed
        /// for the chosen property.
        /// </summary>
        public void VormindaElement(ref int nElemendiLoendur, int n1, int n2, VVORMING vorming)
        {
            for (int i1 = 0; i1 < this.m_arrELEMENT1.Count; i1++)
            {
                VELEMENT velElement = this.m_arrELEMENT1[i1];

                if (nElemendiLoendur >= n1 && nElemendiLoendur < n2)
                {
                    // int.Parse and bool.Parse throw a FormatException if the value's text does
                    // not fit, so the caller must supply a value matching the property type.
                    switch (vorming.m_TÜÜP)
                    {
                        case VVORMING.VTÜÜP.Kirjatüüp:
                            velElement.m_KIRI.m_strKirjatüüp = vorming.m_oVäärtus.ToString();
                            break;
                        case VVORMING.VTÜÜP.Suurus:
                            velElement.m_KIRI.m_nSuurus = int.Parse(vorming.m_oVäärtus.ToString());
                            break;
                        case VVORMING.VTÜÜP.Paks:
                            velElement.m_KIRI.m_bPaks = bool.Parse(vorming.m_oVäärtus.ToString());
                            break;
                        case VVORMING.VTÜÜP.Kaldkiri:
                            velElement.m_KIRI.m_bKaldkiri = bool.Parse(vorming.m_oVäärtus.ToString());
                            break;
                        case VVORMING.VTÜÜP.Allakriipsutama:
                            velElement.m_KIRI.m_bAllakriipsutatud = bool.Parse(vorming.m_oVäärtus.ToString());
                            break;
                        case VVORMING.VTÜÜP.Läbikriipsutama:
                            velElement.m_KIRI.m_bLäbikriipsutatud = bool.Parse(vorming.m_oVäärtus.ToString());
                            break;
                        case VVORMING.VTÜÜP.Ülaindeks:
                            velElement.m_KIRI.m_bÜlaindeks = bool.Parse(vorming.m_oVäärtus.ToString());
                            // Superscript and subscript exclude each other: turning one on turns
                            // the other off, while turning one off leaves the other unchanged.
                            if (velElement.m_KIRI.m_bÜlaindeks == true)
                                velElement.m_KIRI.m_bAlaindeks = false;
                            break;
                        case VVORMING.VTÜÜP.Alaindeks:
                            velElement.m_KIRI.m_bAlaindeks = bool.Parse(vorming.m_oVäärtus.ToString());
                            if (velElement.m_KIRI.m_bAlaindeks == true)
                                velElement.m_KIRI.m_bÜlaindeks = false;
                            break;
                        case VVORMING.VTÜÜP.Kirjavärv:
                            // The value is a Win32 colour integer and ColorTranslator.FromWin32
                            // turns it back into a Color.
                            velElement.m_KIRI.m_clKirjavärv = ColorTranslator.FromWin32(int.Parse(vorming.m_oVäärtus.ToString()));
                            break;
                        case VVORMING.VTÜÜP.Kiri:
                            // With the as cast, a value of any other type than ELEMENTKIRI is
                            // passed to Säti as null.
                            velElement.m_KIRI.Säti(vorming.m_oVäärtus as ELEMENTKIRI);
                            break;
                    }
                }

                nElemendiLoendur++;

                if (velElement.GetType() == typeof(VELASTE))
                {
                    VELASTE velAste = velElement as VELASTE;
                    velAste.VormindaElement(ref nElemendiLoendur, n1, n2, vorming);
                }
                else if (velElement.GetType() == typeof(VELJUUR))
                {
                    VELJUUR velJuur = velElement as VELJUUR;
                    velJuur.VormindaElement(ref nElemendiLoendur, n1, n2, vorming);
                }
                else if (velElement.GetType() == typeof(VELMURD))
                {
                    VELMURD velMurd = velElement as VELMURD;
                    velMurd.VormindaElement(ref nElemendiLoendur, n1, n2, vorming);
                }
                else if (velElement.GetType() == typeof(VELRUUTJUUR))
                {
                    VELRUUTJUUR velRuutjuur = velElement as VELRUUTJUUR;
                    velRuutjuur.VormindaElement(ref nElemendiLoendur, n1, n2, vorming);
                }
                else if (velElement.GetType() == typeof(VELSULG))
                {
                    VELSULG velSulg = velElement as VELSULG;
                    velSulg.VormindaElement(ref nElemendiLoendur, n1, n2, vorming);
                }
            }
        }

        /// <summary>
        /// Inserts each character of strSümbolid as a new VELMÄRK before the element at index
        /// nKursor, using the same search and return rules as LisaElement. arrKirjatüübid gives a
        /// font name per character, so it needs at least as many entries as strSümbolid has
        /// characters. An empty strSümbolid still returns true once the cursor is found, with
        /// nothing inserted.
        /// </summary>
        public bool LisaSümbolid(string strSümbolid, string[] arrKirjatüübid, ref int nElemendiLoendur, int nSuum, ref int nKursor, ref int nShiftKursor)
        {
            for (int i1 = 0; i1 < this.m_arrELEMENT1.Count; i1++)
            {
                VELEMENT velElement = this.m_arrELEMENT1[i1];

                if (nElemendiLoendur == nKursor)
                {
                    // Example: "ab" typed with nKursor 7 inserts two characters in order and
                    // leaves nKursor at 9, still indexing the element that was at 7.
                    for (int i2 = 0; i2 < strSümbolid.Length; i2++)
                    {
                        VELMÄRK velMärk = new VELMÄRK();
                        // velElement is still the original cursor element, so every new character
                        // copies that element's formatting, and only the font name is replaced per
                        // character.
                        velMärk.m_KIRI = (VKIRI)velElement.m_KIRI.Clone();
                        velMärk.m_KIRI.m_strKirjatüüp = arrKirjatüübid[i2];
                        velMärk.m_sMärk = strSümbolid[i2];
                        velMärk.ArvutaSuurus(nSuum);
                        // Inserting at i1 + i2 places each character after the one before it,
                        // keeping the string's order in front of the cursor element.
                        this.m_arrELEMENT1.Insert(i1 + i2, velMärk);
                        nKursor++;
                        nShiftKursor = nKursor;
                    }
                    
                    return true;
                }

                nElemendiLoendur++;

                if (velElement.GetType() == typeof(VELASTE))
                {
                    VELASTE velAste = velElement as VELASTE;
                    if (velAste.LisaSümbolid(strSümbolid, arrKirjatüübid, ref nElemendiLoendur, nSuum, ref nKursor, ref nShiftKursor))
                        return true;
                }
                else if (velElement.GetType() == typeof(VELJUUR))
                {
                    VELJUUR velJuur = velElement as VELJUUR;
                    if (velJuur.LisaSümbolid(strSümbolid, arrKirjatüübid, ref nElemendiLoendur, nSuum, ref nKursor, ref nShiftKursor))
                        return true;
                }
                else if (velElement.GetType() == typeof(VELMURD))
                {
                    VELMURD velMurd = velElement as VELMURD;
                    if (velMurd.LisaSümbolid(strSümbolid, arrKirjatüübid, ref nElemendiLoendur, nSuum, ref nKursor, ref nShiftKursor))
                        return true;
                }
                else if (velElement.GetType() == typeof(VELRUUTJUUR))
                {
                    VELRUUTJUUR velRuutjuur = velElement as VELRUUTJUUR;
                    if (velRuutjuur.LisaSümbolid(strSümbolid, arrKirjatüübid, ref nElemendiLoendur, nSuum, ref nKursor, ref nShiftKursor))
                        return true;
                }
                else if (velElement.GetType() == typeof(VELSULG))
                {
                    VELSULG velSulg = velElement as VELSULG;
                    if (velSulg.LisaSümbolid(strSümbolid, arrKirjatüübid, ref nElemendiLoendur, nSuum, ref nKursor, ref nShiftKursor))
                        return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Serialises this node and its subtree into the save format read back by SätiSisust.
        /// nElementIndeks numbers nodes across the whole document; this node takes the current
        /// value as a five-digit header and later nodes get the next values, so a node's opening
        /// and closing markers can be matched by header.
        /// </summary>
        public string TooSisu(ref int nElementIndeks)
        {
            string strSisu;
            // Pads the index to five digits; for example 42 becomes "00042".
            string strPäis = new string('0', 5 - nElementIndeks.ToString().Length) + nElementIndeks.ToString();
            nElementIndeks++;

            // Output starts with the header, then the opening marker and the header again;
            // SätiSisust reads the first copy to learn which header to search for.
            strSisu = strPäis;
            strSisu += ERA.g_strEL1a;
            strSisu += strPäis;
            for (int i1 = 0; i1 < this.m_arrELEMENT1.Count; i1++)
            {
                VELEMENT velElement = this.m_arrELEMENT1[i1];

                // Each child is written as the element marker, a type digit (1 character, 2 enter,
                // 3 VELASTE, 4 VELJUUR, 5 VELMURD, 6 VELRUUTJUUR, 7 VELSULG), its formatting text
                // from TooSõne and the end marker g_strVV; SätiSisust uses the same digits.
                if (velElement.GetType() == typeof(VELMÄRK))
                {
                    VELMÄRK velMärk = velElement as VELMÄRK;

                    strSisu += ERA.g_strVEL;
                    strSisu += "1";
                    // The character is stored as its numeric code padded to five digits, so 'x'
                    // (code 120) is written as "00120"; SätiSisust reads exactly five digits back.
                    int nValem = (velElement as VELMÄRK).m_sMärk;
                    string strValem = new string('0', 5 - nValem.ToString().Length) + nValem.ToString();
                    strSisu += strValem;
                    strSisu += velMärk.m_KIRI.TooSõne();
                    strSisu += ERA.g_strVV;
                }
                else if (velElement.GetType() == typeof(VELENTER))
                {
                    VELENTER velEnter = velElement as VELENTER;

                    strSisu += ERA.g_strVEL;
                    strSisu += "2";
                    strSisu += velEnter.m_KIRI.TooSõne();
                    strSisu += ERA.g_strVV;
                }
                else if (velElement.GetType() == typeof(VELASTE))
                {
                    VELASTE velAste = velElement as VELASTE;

                    strSisu += ERA.g_strVEL;
                    strSisu += "3";
                    strSisu += velAste.m_KIRI.TooSõne();
                    strSisu += ERA.g_strVV;

                    // Composite children write their own block right after their element entry,
                    // which is where SätiSisust expects it.
                    strSisu += velAste.TooSisu(ref nElementIndeks);
                }
                else if (velElement.GetType() == typeof(VELJUUR))
                {
                    VELJUUR velJuur = velElement as VELJUUR;

                    strSisu += ERA.g_strVEL;
                    strSisu += "4";
                    strSisu += velJuur.m_KIRI.TooSõne();
                    strSisu += ERA.g_strVV;

                    strSisu += velJuur.TooSisu(ref nElementIndeks);
                }
                else if (velElement.GetType() == typeof(VELMURD))
                {
                    VELMURD velMurd = velElement as VELMURD;

                    strSisu += ERA.g_strVEL;
                    strSisu += "5";
                    strSisu += velMurd.m_KIRI.TooSõne();
                    strSisu += ERA.g_strVV;

                    strSisu += velMurd.TooSisu(ref nElementIndeks);
                }
                else if (velElement.GetType() == typeof(VELRUUTJUUR))
                {
                    VELRUUTJUUR velMurd = velElement as VELRUUTJUUR;

                    strSisu += ERA.g_strVEL;
                    strSisu += "6";
                    strSisu += velMurd.m_KIRI.TooSõne();
                    strSisu += ERA.g_strVV;

                    strSisu += velMurd.TooSisu(ref nElementIndeks);
                }
                else if (velElement.GetType() == typeof(VELSULG))
                {

                    VELSULG velSulg = velElement as VELSULG;

                    strSisu += ERA.g_strVEL;
                    strSisu += "7";
                    strSisu += velSulg.m_KIRI.TooSõne();
                    strSisu += ERA.g_strVV;

                    strSisu += velSulg.TooSisu(ref nElementIndeks);
                }
            }
            // The closing marker carries the same header, so a reader can find the end of this
            // node even with nested blocks inside it.
            strSisu += ERA.g_strEL1l;
            strSisu += strPäis;

            return strSisu;
        }

        /// <summary>
        /// Rebuilds m_arrELEMENT1 from text written by TooSisu, starting at nIndeks and leaving
        /// nIndeks at the first character of the closing header so the caller's scan can continue
        /// from there. Nested nodes read their own blocks through recursive calls that move the
        /// shared index past them. Elements made here get formatting from the text but no size;
        /// characters are only measured when ArvutaTekstigaSuurus runs with bArvutaTekstiSuurus
        /// true.
        /// </summary>
        public void SätiSisust(string strElemendid, ref int nIndeks, int nSuum)
        {
            // Steps past the one character before the header; for nested nodes nIndeks arrives on
            // the g_strVV character of their element entry.
            nIndeks++; // / lähedal
            // The header is the five-digit node index TooSisu wrote first; only markers followed
            // by this same header open or close this node.
            string strPäis = strElemendid.Substring(nIndeks, 5);
            nIndeks += 5;
            // Existing children, including the constructor's enter, are discarded; the trailing
            // enter is restored only if the text contains one.
            this.m_arrELEMENT1.Clear();

            // n1 stays 0 until the opening marker is seen, so nothing before it is read as an
            // element.
            int n1 = 0;
            for (int i1 = nIndeks; i1 < strElemendid.Length; i1++)
            {
                // Only the first character of each marker is compared, and the five characters
                // right after it must equal the header.
                if (strElemendid[i1] == ERA.g_strEL1a[0] && strElemendid.Substring(i1 + 1, 5) == strPäis)
                {
                    n1 = 1;
                }
                else if (strElemendid[i1] == ERA.g_strEL1l[0] && strElemendid.Substring(i1 + 1, 5) == strPäis)
                {
                    // Returning with nIndeks on the header's first character hands control back to
                    // the caller's loop; if no closing marker is found the loop ends and nIndeks
                    // keeps its value from the header read.
                    i1++;
                    nIndeks = i1;
                    return;
                }

                if (n1 == 1 && strElemendid[i1] == ERA.g_strVEL[0])
                {
                    if (strElemendid[i1 + 1] == '1') // velMärk
                    {
                        VELMÄRK velMärk = new VELMÄRK();
                        // Five digits after the type digit give the character code, the inverse of
                        // what TooSisu wrote.
                        velMärk.m_sMärk = (char)(int.Parse(strElemendid.Substring(i1 + 2, 5)));

                        // Formatting text runs from after the code up to the next g_strVV
                        // character; for other types it starts right after the type digit.
                        int n2 = strElemendid.IndexOf(ERA.g_strVV[0], i1);
                        string strElement = strElemendid.Substring(i1 + 7, n2 - (i1 + 7));
                        velMärk.m_KIRI = new VKIRI();
                        velMärk.m_KIRI.SätiSõnest(strElement);

                        this.m_arrELEMENT1.Add(velMärk);
                    }
                    else if (strElemendid[i1 + 1] == '2') // velEnter
                    {
                        VELENTER velEnter = new VELENTER();

                        int n2 = strElemendid.IndexOf(ERA.g_strVV[0], i1);
                        string strElement = strElemendid.Substring(i1 + 2, n2 - (i1 + 2));
                        velEnter.m_KIRI = new VKIRI();
                        velEnter.m_KIRI.SätiSõnest(strElement);

                        this.m_arrELEMENT1.Add(velEnter);
                    }
                    else if (strElemendid[i1 + 1] == '3') // velAste
                    {
                        VELASTE velAste = new VELASTE(nSuum);

                        int n2 = strElemendid.IndexOf(ERA.g_strVV[0], i1);
                        string strElement = strElemendid.Substring(i1 + 2, n2 - (i1 + 2));
                        velAste.m_KIRI = new VKIRI();
                        velAste.m_KIRI.SätiSõnest(strElement);

                        // The scan index is moved to the g_strVV ending this entry and handed to
                        // the child by ref, so after the child reads its nested block the loop
                        // resumes past it.
                        i1 = n2;
                        velAste.SätiSisust(strElemendid, ref i1, nSuum);

                        this.m_arrELEMENT1.Add(velAste);
                    }
                    else if (strElemendid[i1 + 1] == '4') // velJuur
                    {
                        VELJUUR velJuur = new VELJUUR(nSuum);

                        int n2 = strElemendid.IndexOf(ERA.g_strVV[0], i1);
                        string strElement = strElemendid.Substring(i1 + 2, n2 - (i1 + 2));
                        velJuur.m_KIRI = new VKIRI();
                        velJuur.m_KIRI.SätiSõnest(strElement);

                        i1 = n2;
                        velJuur.SätiSisust(strElemendid, ref i1, nSuum);

                        this.m_arrELEMENT1.Add(velJuur);
                    }
                    else if (strElemendid[i1 + 1] == '5') // velMurd
                    {
                        VELMURD velMurd = new VELMURD(nSuum);

                        int n2 = strElemendid.IndexOf(ERA.g_strVV[0], i1);
                        string strElement = strElemendid.Substring(i1 + 2, n2 - (i1 + 2));
                        velMurd.m_KIRI = new VKIRI();
                        velMurd.m_KIRI.SätiSõnest(strElement);

                        i1 = n2;
                        velMurd.SätiSisust(strElemendid, ref i1, nSuum);

                        this.m_arrELEMENT1.Add(velMurd);
                    }
                    else if (strElemendid[i1 + 1] == '6') // velRuutjuur
                    {
                        VELRUUTJUUR velMurd = new VELRUUTJUUR(nSuum);

                        int n2 = strElemendid.IndexOf(ERA.g_strVV[0], i1);
                        string strElement = strElemendid.Substring(i1 + 2, n2 - (i1 + 2));
                        velMurd.m_KIRI = new VKIRI();
                        velMurd.m_KIRI.SätiSõnest(strElement);

                        i1 = n2;
                        velMurd.SätiSisust(strElemendid, ref i1, nSuum);

                        this.m_arrELEMENT1.Add(velMurd);
                    }
                    else if (strElemendid[i1 + 1] == '7') // velSulg
                    {
                        VELSULG velSulg = new VELSULG(nSuum);

                        int n2 = strElemendid.IndexOf(ERA.g_strVV[0], i1);
                        string strElement = strElemendid.Substring(i1 + 2, n2 - (i1 + 2));
                        velSulg.m_KIRI = new VKIRI();
                        velSulg.m_KIRI.SätiSõnest(strElement);

                        i1 = n2;
                        velSulg.SätiSisust(strElemendid, ref i1, nSuum);

                        this.m_arrELEMENT1.Add(velSulg);
                    }
                }
            }
        }

        /// <summary>
        /// Appends to strLõikelaud the characters of every VELMÄRK whose pre-order index lies in
        /// the half-open range n1 to n2, in pre-order and from nested nodes too. Only characters
        /// are copied; enters, nesting and formatting are not, so a copied root or fraction yields
        /// just the flat text of its contents.
        /// </summary>
        public void RedigeeriKopeeri(ref int nElemendiLoendur, int n1, int n2, ref string strLõikelaud)
        {
            for (int i1 = 0; i1 < this.m_arrELEMENT1.Count; i1++)
            {
                VELEMENT velElement = this.m_arrELEMENT1[i1];

                if (nElemendiLoendur >= n1 && nElemendiLoendur < n2)
                {
                    if (velElement.GetType() == typeof(VELMÄRK))
                    {
                        VELMÄRK velMärk = velElement as VELMÄRK;
                        strLõikelaud += velMärk.m_sMärk.ToString();
                    }
                }

                nElemendiLoendur++;

                if (velElement.GetType() == typeof(VELASTE))
                {
                    VELASTE velAste = velElement as VELASTE;
                    velAste.RedigeeriKopeeri(ref nElemendiLoendur, n1, n2, ref strLõikelaud);
                }
                else if (velElement.GetType() == typeof(VELJUUR))
                {
                    VELJUUR velJuur = velElement as VELJUUR;
                    velJuur.RedigeeriKopeeri(ref nElemendiLoendur, n1, n2, ref strLõikelaud);
                }
                else if (velElement.GetType() == typeof(VELMURD))
                {
                    VELMURD velMurd = velElement as VELMURD;
                    velMurd.RedigeeriKopeeri(ref nElemendiLoendur, n1, n2, ref strLõikelaud);
                }
                else if (velElement.GetType() == typeof(VELRUUTJUUR))
                {
                    VELRUUTJUUR velMurd = velElement as VELRUUTJUUR;
                    velMurd.RedigeeriKopeeri(ref nElemendiLoendur, n1, n2, ref strLõikelaud);
                }
                else if (velElement.GetType() == typeof(VELSULG))
                {
                    VELSULG velSulg = velElement as VELSULG;
                    velSulg.RedigeeriKopeeri(ref nElemendiLoendur, n1, n2, ref strLõikelaud);
                }
            }
        }

        #endregion
        #region Rehkendamine

        /// <summary>
        /// Writes this node into the calculation string as begin markers, the radicand's tokens and
        /// an end marker, each carrying a five-digit tag from loendurid.m_nRuutjuurLoendur.
        /// Operators become operator tokens, recognised function names become a function token with
        /// a three-digit code, other characters are written as themselves and composite children
        /// write their own parts. LisaRehkendus reverses this format.
        /// </summary>
        public void PaneRehkendusse(ref string strRehkendus, LOENDURID loendurid)
        {
            // The tag is the counter padded to five digits, for example 3 becomes "00003"; it is
            // used at both ends of this node.
            string strLange = new string('0', 5 - loendurid.m_nRuutjuurLoendur.ToString().Length) + loendurid.m_nRuutjuurLoendur.ToString();
            // loendurid is shared by every node in one conversion, so each square root gets a
            // distinct tag and LisaRehkendus can find its matching end marker by searching for tag
            // text.
            loendurid.m_nRuutjuurLoendur++;

            // Two opening markers are written; LisaRehkendus recognises the node by the first and
            // locates the radicand start with the second.
            strRehkendus += ERA.g_strRUUTJUUR + strLange; // Meta
            strRehkendus += ERA.g_strRUUTJUUR1 + strLange;

            for (int i1 = 0; i1 < this.m_arrELEMENT1.Count; i1++)
            {
                VELEMENT velElement = this.m_arrELEMENT1[i1];

                if (velElement.GetType() == typeof(VELMÄRK))
                {
                    VELMÄRK velMärk = velElement as VELMÄRK;

                    // The five operator characters map to their own tokens, so they are never read
                    // as function-name letters.
                    if (velMärk.m_sMärk == '*')
                        strRehkendus += ERA.g_strKORDA; // Märk */+-=
                    else if (velMärk.m_sMärk == '/')
                        strRehkendus += ERA.g_strJAGADA; // Märk */+-=
                    else if (velMärk.m_sMärk == '+')
                        strRehkendus += ERA.g_strLIITA; // Märk */+-=
                    else if (velMärk.m_sMärk == '-')
                        strRehkendus += ERA.g_strLAHUTADA; // Märk */+-=
                    else if (velMärk.m_sMärk == '=')
                        strRehkendus += ERA.g_strVÕRDUB; // Märk */+-=
                    else
                    {
                        // Function names are matched longest first: four letters, then three, then
                        // two, so "cosr" is not read as "cos" followed by 'r'.
                        List<VELEMENT> _tElementList = this.m_arrELEMENT1;

                        bool lTäpselt = false;
                        // The test requires an element after the four letters; the trailing enter
                        // always provides one, so a name at the very end of the radicand still
                        // matches. Example: c, o, s, r, enter has Count 5 and i1 0, and 4 >= 4
                        // passes.
                        if (_tElementList.Count - 1 >= i1 + 4)
                        {
                            if (_tElementList[i1].GetType() == typeof(VELMÄRK) && 
                                _tElementList[i1 + 1].GetType() == typeof(VELMÄRK) &&
                                _tElementList[i1 + 2].GetType() == typeof(VELMÄRK) && 
                                _tElementList[i1 + 3].GetType() == typeof(VELMÄRK))
                            {
                                string strFunktsioon = 
                                    ((_tElementList[i1]) as VELMÄRK).m_sMärk.ToString() +
                                    ((_tElementList[i1 + 1]) as VELMÄRK).m_sMärk.ToString() +
                                    ((_tElementList[i1 + 2]) as VELMÄRK).m_sMärk.ToString() +
                                    ((_tElementList[i1 + 3]) as VELMÄRK).m_sMärk.ToString();
                                // Matching ignores case, and the three-digit codes written here
                                // must agree with the switch in LisaRehkendus, which turns each
                                // code back into lower-case letters.
                                if (strFunktsioon.Equals("COSR", StringComparison.OrdinalIgnoreCase))
                                {
                                    strRehkendus += ERA.g_strFUNKTSIOON + "002";
                                    lTäpselt = true;
                                }
                                else if (strFunktsioon.Equals("SINR", StringComparison.OrdinalIgnoreCase))
                                {
                                    strRehkendus += ERA.g_strFUNKTSIOON + "003";
                                    lTäpselt = true;
                                }
                                else if (strFunktsioon.Equals("TANR", StringComparison.OrdinalIgnoreCase))
                                {
                                    strRehkendus += ERA.g_strFUNKTSIOON + "004";
                                    lTäpselt = true;
                                }
                            }

                            // Skips the other three letters of the name; the loop's own increment
                            // moves past the first.
                            if (lTäpselt == true)
                                i1 += 3;
                        }
                        if (lTäpselt == false && _tElementList.Count - 1 >= i1 + 3)
                        {
                            if (_tElementList[i1].GetType() == typeof(VELMÄRK) && 
                                _tElementList[i1 + 1].GetType() == typeof(VELMÄRK) &&
                                _tElementList[i1 + 2].GetType() == typeof(VELMÄRK))
                            {
                                string strFunktsioon =
                                    ((_tElementList[i1]) as VELMÄRK).m_sMärk.ToString() +
                                    ((_tElementList[i1 + 1]) as VELMÄRK).m_sMärk.ToString() +
                                    ((_tElementList[i1 + 2]) as VELMÄRK).m_sMärk.ToString();
                                if (strFunktsioon.Equals("ABS", StringComparison.OrdinalIgnoreCase))
                                {
                                    strRehkendus += ERA.g_strFUNKTSIOON + "001";
                                    lTäpselt = true;
                                }
                                else if (strFunktsioon.Equals("COS", StringComparison.OrdinalIgnoreCase))
                                {
                                    strRehkendus += ERA.g_strFUNKTSIOON + "005";
                                    lTäpselt = true;
                                }
                                else if (strFunktsioon.Equals("SIN", StringComparison.OrdinalIgnoreCase))
                                {
                                    strRehkendus += ERA.g_strFUNKTSIOON + "006";
                                    lTäpselt = true;
                                }
                                else if (strFunktsioon.Equals("TAN", StringComparison.OrdinalIgnoreCase))
                                {
                                    strRehkendus += ERA.g_strFUNKTSIOON + "007";
                                    lTäpselt = true;
                                }
                                else if (strFunktsioon.Equals("EXP", StringComparison.OrdinalIgnoreCase))
                                {
                                    strRehkendus += ERA.g_strFUNKTSIOON + "008";
                                    lTäpselt = true;
                                }
                                else if (strFunktsioon.Equals("LOG", StringComparison.OrdinalIgnoreCase))
                                {
                                    strRehkendus += ERA.g_strFUNKTSIOON + "009";
                                    lTäpselt = true;
                                }
                            }

                            if (lTäpselt == true)
                                i1 += 2;
                        }
                        // The two-letter check only runs when neither longer name matched.
                        if (lTäpselt == false && _tElementList.Count - 1 >= i1 + 2)
                        {
                            if (_tElementList[i1].GetType() == typeof(VELMÄRK) && 
                                _tElementList[i1 + 1].GetType() == typeof(VELMÄRK))
                            {
                                string strFunktsioon =
                                    ((_tElementList[i1]) as VELMÄRK).m_sMärk.ToString() +
                                    ((_tElementList[i1 + 1]) as VELMÄRK).m_sMärk.ToString();
                                if (strFunktsioon.Equals("LN", StringComparison.OrdinalIgnoreCase))
                                {
                                    strRehkendus += ERA.g_strFUNKTSIOON + "010";
                                    lTäpselt = true;
                                }
                            }

                            if (lTäpselt == true)
                                i1++;
                        }
                        // A character that starts no known name is written as itself.
                        if (lTäpselt == false)
                        {
                            strRehkendus += (velMärk.m_sMärk).ToString();
                        }
                    }
                }
                else if (velElement.GetType() == typeof(VELENTER))
                {
                    // Enter
                }
                else if (velElement.GetType() == typeof(VELASTE))
                {
                    // Composite children write their own markers into the same string with the
                    // same shared counters; the enter contributes nothing.
                    VELASTE velAste = velElement as VELASTE;
                    velAste.PaneRehkendusse(ref strRehkendus, loendurid);
                }
                else if (velElement.GetType() == typeof(VELJUUR))
                {
                    VELJUUR velJuur = velElement as VELJUUR;
                    velJuur.PaneRehkendusse(ref strRehkendus, loendurid);
                }
                else if (velElement.GetType() == typeof(VELMURD))
                {
                    VELMURD velMurd = velElement as VELMURD;
                    velMurd.PaneRehkendusse(ref strRehkendus, loendurid);
                }
                else if (velElement.GetType() == typeof(VELRUUTJUUR))
                {
                    VELRUUTJUUR velRuutjuur = velElement as VELRUUTJUUR;
                    velRuutjuur.PaneRehkendusse(ref strRehkendus, loendurid);
                }
                else if (velElement.GetType() == typeof(VELSULG))
                {
                    VELSULG velSulg = velElement as VELSULG;
                    velSulg.PaneRehkendusse(ref strRehkendus, loendurid);
                }
            }

            // The closing marker carries the same tag as the opening ones, which is what
            // LisaRehkendus searches for.
            strRehkendus += ERA.g_strRUUTJUUR2 + strLange; // Meta
        }

        /// <summary>
        /// Rebuilds the radicand from the inside of a square root in the calculation string:
        /// operator tokens and plain characters become VELMÄRK entries, function tokens expand into
        /// their name's letters, and tagged structures become nested nodes parsed recursively from
        /// the text between their markers. New elements get default formatting and no size, and an
        /// enter is appended at the end.
        /// </summary>
        public void LisaRehkendus(string strRehkendus, int nSuum)
        {
            this.m_arrELEMENT1.Clear();

            List<VELEMENT> _tElementList = this.m_arrELEMENT1;
            for (int i1 = 0; i1 < strRehkendus.Length; i1++)
            {
                // Operator tokens are two characters long; i1 is bumped once more here so the loop
                // skips both.
                if (i1 + 2 < strRehkendus.Length && strRehkendus.Substring(i1, 2) == ERA.g_strKORDA) // '*'
                {
                    VELMÄRK velMärk = new VELMÄRK();
                    velMärk.m_sMärk = '*';
                    velMärk.m_KIRI = new VKIRI();
                    _tElementList.Add(velMärk);
                    i1++;
                }
                else if (i1 + 2 < strRehkendus.Length && strRehkendus.Substring(i1, 2) == ERA.g_strJAGADA) // '/'
                {
                    VELMÄRK velMärk = new VELMÄRK();
                    velMärk.m_sMärk = '/';
                    velMärk.m_KIRI = new VKIRI();
                    _tElementList.Add(velMärk);
                    i1++;
                }
                else if (i1 + 2 < strRehkendus.Length && strRehkendus.Substring(i1, 2) == ERA.g_strLIITA) // '+'
                {
                    VELMÄRK velMärk = new VELMÄRK();
                    velMärk.m_sMärk = '+';
                    velMärk.m_KIRI = new VKIRI();
                    _tElementList.Add(velMärk);
                    i1++;
                }
                else if (i1 + 2 < strRehkendus.Length && strRehkendus.Substring(i1, 2) == ERA.g_strLAHUTADA) // '-'
                {
                    VELMÄRK velMärk = new VELMÄRK();
                    velMärk.m_sMärk = '-';
                    velMärk.m_KIRI = new VKIRI();
                    _tElementList.Add(velMärk);
                    i1++;
                }
                else if (i1 + 2 < strRehkendus.Length && strRehkendus.Substring(i1, 2) == ERA.g_strVÕRDUB) // '='
                {
                    VELMÄRK velMärk = new VELMÄRK();
                    velMärk.m_sMärk = '=';
                    velMärk.m_KIRI = new VKIRI();
                    _tElementList.Add(velMärk);
                    i1++;
                }
                else
                {
                    // Any character of code 32 or above is a plain character; structural tokens
                    // must begin with a character below 32, otherwise they would be taken as plain
                    // text here.
                    if (strRehkendus[i1] >= 32)
                    {
                        VELMÄRK velMärk = new VELMÄRK();
                        velMärk.m_sMärk = strRehkendus[i1];
                        velMärk.m_KIRI = new VKIRI();
                        _tElementList.Add(velMärk);
                    }
                    else if (i1 + 2 < strRehkendus.Length && strRehkendus.Substring(i1, 2) == ERA.g_strFUNKTSIOON)
                    {
                        // The function code is the three digits after the two-character token;
                        // codes 1 to 10 map to the same names PaneRehkendusse encodes, and any
                        // other code yields an empty name, so nothing is added.
                        int nIndeks = int.Parse(strRehkendus.Substring(i1 + 2, 3));
                        string strFunktsioon = "";
                        switch (nIndeks)
                        {
                            case 1:
                                {
                                    strFunktsioon = "abs";
                                    break;
                                }
                            case 2:
                                {
                                    strFunktsioon = "cosr";
                                    break;
                                }
                            case 3:
                                {
                                    strFunktsioon = "sinr";
                                    break;
                                }
                            case 4:
                                {
                                    strFunktsioon = "tanr";
                                    break;
                                }
                            case 5:
                                {
                                    strFunktsioon = "cos";
                                    break;
                                }
                            case 6:
                                {
                                    strFunktsioon = "sin";
                                    break;
                                }
                            case 7:
                                {
                                    strFunktsioon = "tan";
                                    break;
                                }
                            case 8:
                                {
                                    strFunktsioon = "exp";
                                    break;
                                }
                            case 9:
                                {
                                    strFunktsioon = "log";
                                    break;
                                }
                            case 10:
                                {
                                    strFunktsioon = "ln";
                                    break;
                                }
                        }
                        // Each letter becomes its own VELMÄRK in lower case, whatever case the
                        // user first typed.
                        for (int i2 = 0; i2 < strFunktsioon.Length; i2++)
                        {
                            VELMÄRK velMärk = new VELMÄRK();
                            velMärk.m_sMärk = strFunktsioon[i2];
                            velMärk.m_KIRI = new VKIRI();
                            _tElementList.Add(velMärk);
                        }
                        // Skips the three digits and the token's second character; with the loop's
                        // increment, 5 characters are consumed in total.
                        i1 += 4;
                    }
                    else if (i1 + 2 < strRehkendus.Length && strRehkendus.Substring(i1, 2) == ERA.g_strVSULG)
                    {
                        // The tag after the opening parenthesis token finds its matching closing
                        // token; the inner text starts at i1 + 7, past the two-character token and
                        // five-digit tag.
                        string strLange = strRehkendus.Substring(i1 + 2, 5);
                        int n1 = strRehkendus.IndexOf(ERA.g_strPSULG + strLange);
                        string strValem1 = strRehkendus.Substring(i1 + 7, n1 - (i1 + 7));

                        VELSULG velSulg = new VELSULG(nSuum);
                        velSulg.m_KIRI = new VKIRI();
                        velSulg.LisaRehkendus(strValem1, nSuum);
                        _tElementList.Add(velSulg);

                        // Moves to the last character of the closing token and tag, so the loop's
                        // increment resumes right after them.
                        i1 = n1 + 6;
                    }
                    else if (i1 + 2 < strRehkendus.Length && strRehkendus.Substring(i1, 2) == ERA.g_strRUUTJUUR) // '√'
                    {
                        string strLange = strRehkendus.Substring(i1 + 2, 5);
                        // The tag links the root's markers; both searches start at the beginning
                        // of the string, so they depend on the tag being unique within it.
                        int n1 = strRehkendus.IndexOf(ERA.g_strRUUTJUUR1 + strLange);
                        int n2 = strRehkendus.IndexOf(ERA.g_strRUUTJUUR2 + strLange);
                        // The radicand is the text between the end of the second opening marker
                        // with its tag (n1 + 7) and the start of the closing marker.
                        string strValem1 = strRehkendus.Substring(n1 + 7, n2 - (n1 + 7));

                        VELRUUTJUUR velRuutjuur = new VELRUUTJUUR(nSuum);
                        velRuutjuur.m_KIRI = new VKIRI();
                        velRuutjuur.LisaRehkendus(strValem1, nSuum);
                        _tElementList.Add(velRuutjuur);

                        i1 = n2 + 6;
                    }
                    else if (i1 + 2 < strRehkendus.Length && strRehkendus.Substring(i1, 2) == ERA.g_strJUUR)
                    {
                        string strLange = strRehkendus.Substring(i1 + 2, 5);
                        // A VELJUUR carries two sub-formulas, each between its own pair of tagged
                        // markers, and both are handed to the new child.
                        int n1 = strRehkendus.IndexOf(ERA.g_strJUUR1 + strLange);
                        int n2 = strRehkendus.IndexOf(ERA.g_strJUUR2 + strLange);
                        int n3 = strRehkendus.IndexOf(ERA.g_strJUUR3 + strLange);
                        int n4 = strRehkendus.IndexOf(ERA.g_strJUUR4 + strLange);
                        string strValem1 = strRehkendus.Substring(n1 + 7, n2 - (n1 + 7));
                        string strValem2 = strRehkendus.Substring(n3 + 7, n4 - (n3 + 7));

                        VELJUUR velJuur = new VELJUUR(nSuum);
                        velJuur.m_KIRI = new VKIRI();
                        velJuur.LisaRehkendus(strValem1, strValem2, nSuum);
                        _tElementList.Add(velJuur);

                        i1 = n4 + 6;
                    }
                    else if (i1 + 2 < strRehkendus.Length && strRehkendus.Substring(i1, 2) == ERA.g_strASTE)
                    {
                        // VELASTE parts are found the same way: two sub-formulas, each between a
                        // pair of tagged markers.
                        string strLange = strRehkendus.Substring(i1 + 2, 5);
                        int n1 = strRehkendus.IndexOf(ERA.g_strASTE1 + strLange);
                        int n2 = strRehkendus.IndexOf(ERA.g_strASTE2 + strLange);
                        int n3 = strRehkendus.IndexOf(ERA.g_strASTE3 + strLange);
                        int n4 = strRehkendus.IndexOf(ERA.g_strASTE4 + strLange);
                        string strValem1 = strRehkendus.Substring(n1 + 7, n2 - (n1 + 7));
                        string strValem2 = strRehkendus.Substring(n3 + 7, n4 - (n3 + 7));
                        
                        VELASTE velAste = new VELASTE(nSuum);
                        velAste.m_KIRI = new VKIRI();
                        velAste.LisaRehkendus(strValem1, strValem2, nSuum);
                        _tElementList.Add(velAste);

                        i1 = n4 + 6;
                    }
                    else if (i1 + 2 < strRehkendus.Length && strRehkendus.Substring(i1, 2) == ERA.g_strMURD)
                    {
                        // VELMURD parts are found the same way, and i1 again jumps to the end of
                        // the last marker's tag.
                        string strLange = strRehkendus.Substring(i1 + 2, 5);
                        int n1 = strRehkendus.IndexOf(ERA.g_strMURD1 + strLange);
                        int n2 = strRehkendus.IndexOf(ERA.g_strMURD2 + strLange);
                        int n3 = strRehkendus.IndexOf(ERA.g_strMURD3 + strLange);
                        int n4 = strRehkendus.IndexOf(ERA.g_strMURD4 + strLange);
                        string strValem1 = strRehkendus.Substring(n1 + 7, n2 - (n1 + 7));
                        string strValem2 = strRehkendus.Substring(n3 + 7, n4 - (n3 + 7));

                        VELMURD velMurd = new VELMURD(nSuum);
                        velMurd.m_KIRI = new VKIRI();
                        velMurd.LisaRehkendus(strValem1, strValem2, nSuum);
                        _tElementList.Add(velMurd);

                        i1 = n4 + 6;
                    }
                }
            }

            // The trailing enter restores the rule that every row ends with a VELENTER, which the
            // edit and layout methods rely on.
            VELENTER velEnter = new VELENTER();
            velEnter.m_KIRI = new VKIRI();
            _tElementList.Add(velEnter);
        }

        #endregion

        #endregion
    }
}
