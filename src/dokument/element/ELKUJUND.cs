/*
 * Holds a drawable shape (lines, ellipse, rectangle, polygons, arrows, stars) with its colours,
 * kind, stroke width and rotation. Joonista draws the shape with GDI+ into an off-screen bitmap,
 * rotates that bitmap about its centre, and copies it with GDI into the caller's device context.
 * While it draws, the clip is the window region intersected with the element's rectangle.
 * JoonistaLohistajad separately draws a hatched selection frame with grab handles. TooSisu and
 * SätiSisust turn the element into one separator-delimited text record and back, so their field
 * order must stay in step.
 */
using System.Drawing;

using EvtaRix.objekt;

namespace EvtaRix.dokument.element
{
    /// <summary>
    /// The inherited members used here (SätiX, SätiY, SätiLaius, SätiKõrgus, TooX, TooY, TooLaius,
    /// TooKõrgus, m_rAsukoht and m_nTõus) come from ELEMENT; the Too* getters take a zoom
    /// percentage, and serialisation calls them with 100.
    /// </summary>
    public class ELKUJUND : ELEMENT, System.ICloneable
    {
        // Omadused

        public Color m_clJoon;         // Väline (joone) värv
        /// <summary>
        /// Fill colour kept as a Win32 integer rather than a Color; ColorTranslator.FromWin32
        /// converts it at draw time, and the saved record holds this raw number.
        /// </summary>
        public int m_nTagaplaan;		// Sisemise tagaplaani värv
        /// <summary>
        /// Chooses the switch branch in Joonista; a value with no branch leaves the bitmap plain
        /// white.
        /// </summary>
        public KTÜÜP m_TÜÜP;          // Kujundi tüüp, Joon*, Ellips, Ruut, Romb*, Nool*, Täht* (*mitu varianti)
        public MÄHKIMINE m_MÄHKIMINE;     // Kujundi taha või ette mähkimise omadus
        /// <summary>
        /// Serves both as pen width and as the inset that keeps strokes inside the bitmap: half of
        /// it for ellipse and rectangle, the full value for polygon vertices.
        /// </summary>
        public int m_nPaksus;         // Joone paksus
        /// <summary>
        /// Degrees passed to Graphics.RotateTransform; rotation happens about the bitmap centre
        /// inside a bitmap of unchanged size.
        /// </summary>
        public float m_fNurk;		    // Kujundi kaldenurk


        // Baasklassi redefinitsioon
        public ELKUJUND()
        {
            m_clJoon = Color.FromArgb(0, 0, 0);
            // ToWin32 drops the alpha channel and packs red, green and blue into an int, the form
            // m_nTagaplaan keeps.
            m_nTagaplaan = ColorTranslator.ToWin32(Color.FromArgb(196, 196, 196)); // Värvatud taustaga kujund
            m_TÜÜP = KTÜÜP.JoonHorisontaal;
            m_MÄHKIMINE = MÄHKIMINE.Taha;
            // With 3, the default ellipse and rectangle are inset by 1 pixel (3 / 2) on each side.
            m_nPaksus = 3;      // Vaikevalikuna 3 loogilist punkti
            m_fNurk = 0f;			// Vaikimisi kaldenurk on 0 kraadi
        }


        // Arvuta kujundi suurus
        public void ArvutaSuurus(int nLaius, int nKõrgus)
        {
            // Width and height come straight from the arguments with no measuring, unlike
            // ELMÄRK.ArvutaSuurus, which measures text with the font.
            SätiLaius(nLaius);
            SätiKõrgus(nKõrgus);
            // ELMÄRK takes its m_nTõus from the font's tmAscent, while a shape always reports 0.
            m_nTõus = 0;  // Kujundis puudub teksti mõiste ja asetundlikkus
        }


        // Joonista kujund
        public void Joonista(System.IntPtr hDC, int nSuum, System.IntPtr hAknaRegioon)
        {
            // ptNihe is m_rAsukoht.Location minus the zoomed X/Y, and the full overload adds
            // TooX/TooY back, so the shape's top-left lands on m_rAsukoht.Location. Example:
            // Location (120,40), TooX 20, TooY 10 gives (100,30), then (120,40) again.
            Point ptNihe = m_rAsukoht.Location;
            ptNihe.Offset(-TooX(nSuum), -TooY(nSuum));

            // Row height 0 and bValitud false, so this path never applies the selection inversion.
            Joonista(ptNihe, hDC, 0, false, nSuum, hAknaRegioon);
        }


        // Joonista kujund
        public void Joonista(Point ptNihe, System.IntPtr hDC, int nReaKõrgus, bool bValitud, int nSuum, System.IntPtr hAknaRegioon)
        {
            // Adding the zoomed element position to the incoming base offset gives the
            // device-space top-left that every later step uses.
            ptNihe.Offset(TooX(nSuum), TooY(nSuum));

            // Tee ala taustvärvi
            System.IntPtr hTagaplaanPintsel = WIN32.CreateSolidBrush(ColorTranslator.ToWin32(SystemColors.Window));
            // Paints the whole element rectangle in the system window colour first; the brush is
            // deleted right after FillRect.
            WIN32.RECT re = new WIN32.RECT(new Rectangle(ptNihe, new Size(TooLaius(nSuum), TooKõrgus(nSuum))));
            WIN32.FillRect(hDC, ref re, hTagaplaanPintsel);
            WIN32.DeleteObject(hTagaplaanPintsel);

            // Nihuta koordinaatide alguspunkt objekti asukohta
            WIN32.SetWindowOrgEx(hDC, -ptNihe.X, -ptNihe.Y, System.IntPtr.Zero);

            // Joonistamisala määratakse objekti piirides
            System.IntPtr hLõikeRegioon = WIN32.CreateRectRgn(ptNihe.X, ptNihe.Y, ptNihe.X + TooLaius(nSuum), ptNihe.Y + TooKõrgus(nSuum));
            // Regions are in device units and ignore the window origin set just above, which is
            // why the clip rectangle is built from ptNihe rather than 0,0. This empty region only
            // receives the CombineRgn result.
            System.IntPtr hLõigatudRegioon = WIN32.CreateRectRgn(0, 0, 0, 0);

            // The clip becomes the window region intersected with the element rectangle, so
            // drawing stays inside both.
            WIN32.CombineRgn(hLõigatudRegioon, hAknaRegioon, hLõikeRegioon, (int)WIN32.CombineRgnStyles.RGN_AND);
            // Selecting a region makes GDI take a copy as the clip, which is why both regions can
            // be deleted at the end.
            WIN32.SelectObject(hDC, hLõigatudRegioon);

            // Kujundi joonistamine
            Bitmap bmpPööratav = new Bitmap(TooLaius(nSuum), TooKõrgus(nSuum));
            // The shape is drawn onto an opaque white bitmap sized to the zoomed element. Because
            // the later copy uses SRCCOPY, this white replaces the window-colour fill inside the
            // rectangle.
            Graphics gr = Graphics.FromImage(bmpPööratav);
            gr.Clear(Color.White);

            // Despite its name, sOsaLaius carries both width and height of the zoomed element and
            // drives every vertex coordinate below.
            Size sOsaLaius = new Size(TooLaius(nSuum), TooKõrgus(nSuum));

            // Each branch except the two lines follows one pattern: build the geometry, fill it
            // with m_nTagaplaan unless that equals 0x0FFFFFFF, then outline it with m_clJoon at
            // m_nPaksus width.
            switch (m_TÜÜP)
            {
                case KTÜÜP.JoonHorisontaal:
                    {
                        // Full-width line at half height with no inset; a 200x20 element draws
                        // from (0,10) to (200,10).
                        gr.DrawLine(new Pen(m_clJoon, (float)m_nPaksus),
                            new Point(0, sOsaLaius.Height / 2), new Point(sOsaLaius.Width, sOsaLaius.Height / 2));
                    }
                    break;
                case KTÜÜP.JoonVertikaal:
                    {
                        // Full-height line at half width; a 20x200 element draws from (10,0) to
                        // (10,200).
                        gr.DrawLine(new Pen(m_clJoon, (float)m_nPaksus),
                            new Point(sOsaLaius.Width / 2, 0), new Point(sOsaLaius.Width / 2, sOsaLaius.Height));
                    }
                    break;
                case KTÜÜP.Ellips:
                    {
                        if (m_nTagaplaan != 0x0FFFFFFF) // Erinevalt muust ei ole #00ffffff läbipaistev
                        {
                            // The rectangle is inset by half the pen width so a stroke centred on
                            // the outline stays inside the bitmap; a 100x50 element with m_nPaksus
                            // 3 gives (1,1,97,47).
                            gr.FillEllipse(new SolidBrush(ColorTranslator.FromWin32(m_nTagaplaan)),
                                new Rectangle(m_nPaksus / 2, m_nPaksus / 2, sOsaLaius.Width - m_nPaksus, sOsaLaius.Height - m_nPaksus));
                        }
                        gr.DrawEllipse(new Pen(m_clJoon, (float)m_nPaksus),
                            new Rectangle(m_nPaksus / 2, m_nPaksus / 2, sOsaLaius.Width - m_nPaksus, sOsaLaius.Height - m_nPaksus));
                    }
                    break;
                case KTÜÜP.Ruut:
                    {
                        if (m_nTagaplaan != 0x0FFFFFFF) // Erinevalt muust ei ole #00ffffff läbipaistev
                        {
                            // Same half-width inset as the ellipse, so fill and outline share one
                            // rectangle.
                            gr.FillRectangle(new SolidBrush(ColorTranslator.FromWin32(m_nTagaplaan)),
                                new Rectangle(m_nPaksus / 2, m_nPaksus / 2, sOsaLaius.Width - m_nPaksus, sOsaLaius.Height - m_nPaksus));
                        }
                        gr.DrawRectangle(new Pen(m_clJoon, (float)m_nPaksus),
                            new Rectangle(m_nPaksus / 2, m_nPaksus / 2, sOsaLaius.Width - m_nPaksus, sOsaLaius.Height - m_nPaksus));
                    }
                    break;
                case KTÜÜP.Kolmnurk:
                    {
                        // Apex at top centre, base corners inset by the full pen width; for 90x60
                        // with width 3 the points are (45,3), (3,57) and (87,57).
                        Point[] aPunktid = new Point[3]
                        {
                            new Point(sOsaLaius.Width / 2, m_nPaksus),
                            new Point(m_nPaksus, sOsaLaius.Height - m_nPaksus),
                            new Point(sOsaLaius.Width - m_nPaksus, sOsaLaius.Height - m_nPaksus)
                        };

                        if (m_nTagaplaan != 0x0FFFFFFF) // Erinevalt muust ei ole #00ffffff läbipaistev
                        {
                            gr.FillPolygon(new SolidBrush(ColorTranslator.FromWin32(m_nTagaplaan)), aPunktid);
                        }
                        gr.DrawPolygon(new Pen(m_clJoon, (float)m_nPaksus), aPunktid);
                    }
                    break;
                case KTÜÜP.Romb1:
                    {
                        // Diamond whose vertices sit at the midpoints of each side, moved inward
                        // by m_nPaksus; integer division puts the centre half a pixel left or up
                        // for odd sizes.
                        Point[] aPunktid = new Point[4]
                        {
                            new Point(sOsaLaius.Width / 2, m_nPaksus),
                            new Point(sOsaLaius.Width - m_nPaksus, sOsaLaius.Height / 2),
                            new Point(sOsaLaius.Width / 2, sOsaLaius.Height - m_nPaksus),
                            new Point(m_nPaksus, sOsaLaius.Height / 2)
                        };

                        if (m_nTagaplaan != 0x0FFFFFFF) // Erinevalt muust ei ole #00ffffff läbipaistev
                        {
                            gr.FillPolygon(new SolidBrush(ColorTranslator.FromWin32(m_nTagaplaan)), aPunktid);
                        }
                        gr.DrawPolygon(new Pen(m_clJoon, (float)m_nPaksus), aPunktid);
                    }
                    break;
                case KTÜÜP.Romb2:
                    {
                        // Pentagon with a top apex, side points at half height and a flat base
                        // between one and two thirds of the width. 2 * (W / 3) divides first, so
                        // for W = 100 the base runs from 33 to 66.
                        Point[] aPunktid = new Point[5]
                        {
                            new Point(sOsaLaius.Width / 2, m_nPaksus),
                            new Point(sOsaLaius.Width - m_nPaksus, sOsaLaius.Height / 2),
                            new Point(2 * (sOsaLaius.Width / 3), sOsaLaius.Height - m_nPaksus),
                            new Point(sOsaLaius.Width / 3, sOsaLaius.Height - m_nPaksus),
                            new Point(m_nPaksus, sOsaLaius.Height / 2)
                        };

                        if (m_nTagaplaan != 0x0FFFFFFF) // Erinevalt muust ei ole #00ffffff läbipaistev
                        {
                            gr.FillPolygon(new SolidBrush(ColorTranslator.FromWin32(m_nTagaplaan)), aPunktid);
                        }
                        gr.DrawPolygon(new Pen(m_clJoon, (float)m_nPaksus), aPunktid);
                    }
                    break;
                case KTÜÜP.Romb3:
                    {
                        // Octagon cut at thirds on every side; a 90x90 element with width 3 has
                        // its top edge from x 30 to 60 at y 3 and its right edge at x 87 from y 30
                        // to 60.
                        Point[] aPunktid = new Point[8]
                        {
                            new Point(sOsaLaius.Width / 3, m_nPaksus),
                            new Point(2 * (sOsaLaius.Width / 3), m_nPaksus),
                            new Point(sOsaLaius.Width - m_nPaksus, sOsaLaius.Height / 3),
                            new Point(sOsaLaius.Width - m_nPaksus, 2 * (sOsaLaius.Height / 3)),
                            new Point(2 * (sOsaLaius.Width / 3), sOsaLaius.Height - m_nPaksus),
                            new Point(sOsaLaius.Width / 3, sOsaLaius.Height - m_nPaksus),
                            new Point(m_nPaksus, 2 * (sOsaLaius.Height / 3)),
                            new Point(m_nPaksus, sOsaLaius.Height / 3)
                        };

                        if (m_nTagaplaan != 0x0FFFFFFF) // Erinevalt muust ei ole #00ffffff läbipaistev
                        {
                            gr.FillPolygon(new SolidBrush(ColorTranslator.FromWin32(m_nTagaplaan)), aPunktid);
                        }
                        gr.DrawPolygon(new Pen(m_clJoon, (float)m_nPaksus), aPunktid);
                    }
                    break;
                case KTÜÜP.ParemNool:
                    {
                        // Right arrow: the shaft spans the middle third of the height from the
                        // left edge to half width, then the head runs to the tip at the right
                        // edge's mid-height. For 90x60 with width 3 the shaft covers y 20 to 40
                        // and the tip is (87,30).
                        Point[] aPunktid = new Point[7]
                        {
                            new Point(m_nPaksus, sOsaLaius.Height / 3),
                            new Point(sOsaLaius.Width / 2, sOsaLaius.Height / 3),
                            new Point(sOsaLaius.Width / 2, m_nPaksus),
                            new Point(sOsaLaius.Width - m_nPaksus, sOsaLaius.Height / 2),
                            new Point(sOsaLaius.Width / 2, sOsaLaius.Height - m_nPaksus),
                            new Point(sOsaLaius.Width / 2, 2 * (sOsaLaius.Height / 3)),
                            new Point(m_nPaksus, 2 * (sOsaLaius.Height / 3))
                        };

                        if (m_nTagaplaan != 0x0FFFFFFF) // Erinevalt muust ei ole #00ffffff läbipaistev
                        {
                            gr.FillPolygon(new SolidBrush(ColorTranslator.FromWin32(m_nTagaplaan)), aPunktid);
                        }
                        gr.DrawPolygon(new Pen(m_clJoon, (float)m_nPaksus), aPunktid);
                    }
                    break;
                case KTÜÜP.VasakNool:
                    {
                        // Left arrow: tip at the left mid-height, head reaching to half width,
                        // shaft in the middle third of the height out to the right edge.
                        Point[] aPunktid = new Point[8]
                        {
                            new Point(m_nPaksus, sOsaLaius.Height / 2),
                            new Point(sOsaLaius.Width / 2, m_nPaksus),
                            new Point(sOsaLaius.Width / 2, sOsaLaius.Height / 3),
                            new Point(sOsaLaius.Width - m_nPaksus, sOsaLaius.Height / 3),
                            new Point(sOsaLaius.Width - m_nPaksus, 2 * (sOsaLaius.Height / 3)),
                            new Point(sOsaLaius.Width / 2, 2 * (sOsaLaius.Height / 3)),
                            new Point(sOsaLaius.Width / 2, sOsaLaius.Height - m_nPaksus),
                            new Point(m_nPaksus, sOsaLaius.Height / 2)
                        };

                        if (m_nTagaplaan != 0x0FFFFFFF) // Erinevalt muust ei ole #00ffffff läbipaistev
                        {
                            gr.FillPolygon(new SolidBrush(ColorTranslator.FromWin32(m_nTagaplaan)), aPunktid);
                        }
                        gr.DrawPolygon(new Pen(m_clJoon, (float)m_nPaksus), aPunktid);
                    }
                    break;
                case KTÜÜP.ÜlesNool:
                    {
                        // Up arrow: head fills the top half from the apex to half height, and the
                        // shaft spans the middle third of the width down to the bottom inset.
                        Point[] aPunktid = new Point[7]
                        {
                            new Point(sOsaLaius.Width / 2, m_nPaksus),
                            new Point(sOsaLaius.Width - m_nPaksus, sOsaLaius.Height / 2),
                            new Point(2 * (sOsaLaius.Width / 3), sOsaLaius.Height / 2),
                            new Point(2 * (sOsaLaius.Width / 3), sOsaLaius.Height - m_nPaksus),
                            new Point(sOsaLaius.Width / 3, sOsaLaius.Height - m_nPaksus),
                            new Point(sOsaLaius.Width / 3, sOsaLaius.Height / 2),
                            new Point(m_nPaksus, sOsaLaius.Height / 2)
                        };

                        if (m_nTagaplaan != 0x0FFFFFFF) // Erinevalt muust ei ole #00ffffff läbipaistev
                        {
                            gr.FillPolygon(new SolidBrush(ColorTranslator.FromWin32(m_nTagaplaan)), aPunktid);
                        }
                        gr.DrawPolygon(new Pen(m_clJoon, (float)m_nPaksus), aPunktid);
                    }
                    break;
                case KTÜÜP.AllaNool:
                    {
                        // Down arrow: shaft in the middle third of the width from the top inset to
                        // half height, then the head narrows to the tip at the bottom centre.
                        Point[] aPunktid = new Point[7]
                        {
                            new Point(sOsaLaius.Width / 3, m_nPaksus),
                            new Point(2 * (sOsaLaius.Width / 3), m_nPaksus),
                            new Point(2 * (sOsaLaius.Width / 3), sOsaLaius.Height / 2),
                            new Point(sOsaLaius.Width - m_nPaksus, sOsaLaius.Height / 2),
                            new Point(sOsaLaius.Width / 2, sOsaLaius.Height - m_nPaksus),
                            new Point(m_nPaksus, sOsaLaius.Height / 2),
                            new Point(sOsaLaius.Width / 3, sOsaLaius.Height / 2)
                        };

                        if (m_nTagaplaan != 0x0FFFFFFF) // Erinevalt muust ei ole #00ffffff läbipaistev
                        {
                            gr.FillPolygon(new SolidBrush(ColorTranslator.FromWin32(m_nTagaplaan)), aPunktid);
                        }
                        gr.DrawPolygon(new Pen(m_clJoon, (float)m_nPaksus), aPunktid);
                    }
                    break;
                case KTÜÜP.Täht1:
                    {
                        // Eight-point star: outer points at the top, right, bottom and left
                        // centres, inner points at the corners of the thirds grid. W / 3 + W / 3 /
                        // 2 is one and a half thirds; for W = 100 it is 33 + 16 = 49.
                        Point[] aPunktid = new Point[8]
                        {
                            new Point(sOsaLaius.Width / 3 + sOsaLaius.Width / 3/2, m_nPaksus),
                            new Point(2 * (sOsaLaius.Width / 3), sOsaLaius.Height / 3),
                            new Point(sOsaLaius.Width - m_nPaksus, sOsaLaius.Height / 3 + sOsaLaius.Height / 3/2),
                            new Point(2 * (sOsaLaius.Width / 3), 2 * (sOsaLaius.Height / 3)),
                            new Point(sOsaLaius.Width / 3 + sOsaLaius.Width / 3/2, sOsaLaius.Height - m_nPaksus),
                            new Point(sOsaLaius.Width / 3, 2 * (sOsaLaius.Height / 3)),
                            new Point(m_nPaksus, sOsaLaius.Height / 3 + sOsaLaius.Height / 3/2),
                            new Point(sOsaLaius.Width / 3, sOsaLaius.Height / 3)
                        };

                        if (m_nTagaplaan != 0x0FFFFFFF) // Erinevalt muust ei ole #00ffffff läbipaistev
                        {
                            gr.FillPolygon(new SolidBrush(ColorTranslator.FromWin32(m_nTagaplaan)), aPunktid);
                        }
                        gr.DrawPolygon(new Pen(m_clJoon, (float)m_nPaksus), aPunktid);
                    }
                    break;
                case KTÜÜP.Täht2:
                    {
                        // Ten vertices: top point, side points at one third height, two bottom
                        // corners and a notch between them at (int)(2.5 * (H / 3)); for H = 90 the
                        // notch sits at y 75.
                        Point[] aPunktid = new Point[10]
                        {
                            new Point(sOsaLaius.Width / 3 + sOsaLaius.Width / 3/2, m_nPaksus),
                            new Point(2 * (sOsaLaius.Width / 3), sOsaLaius.Height / 3),
                            new Point(sOsaLaius.Width - m_nPaksus, sOsaLaius.Height / 3),
                            new Point(2 * (sOsaLaius.Width / 3), 2 * (sOsaLaius.Height / 3)),
                            new Point(sOsaLaius.Width - m_nPaksus, sOsaLaius.Height - m_nPaksus),
                            new Point(sOsaLaius.Width / 3 + sOsaLaius.Width / 3 /2, (int)(2.5 * (sOsaLaius.Height / 3))),
                            new Point(m_nPaksus, sOsaLaius.Height - m_nPaksus),
                            new Point(sOsaLaius.Width / 3, 2 * (sOsaLaius.Height / 3)),
                            new Point(m_nPaksus, sOsaLaius.Height / 3),
                            new Point(sOsaLaius.Width / 3, sOsaLaius.Height / 3)
                        };

                        if (m_nTagaplaan != 0x0FFFFFFF) // Erinevalt muust ei ole #00ffffff läbipaistev
                        {
                            gr.FillPolygon(new SolidBrush(ColorTranslator.FromWin32(m_nTagaplaan)), aPunktid);
                        }
                        gr.DrawPolygon(new Pen(m_clJoon, (float)m_nPaksus), aPunktid);
                    }
                    break;
                case KTÜÜP.Täht3:
                    {
                        // Twelve vertices on a grid of width thirds and height quarters; for H =
                        // 100 the rows are at 25, 50 and 75, with top and bottom points at the
                        // width centre.
                        Point[] aPunktid = new Point[12]
                        {
                            new Point(sOsaLaius.Width / 3 + sOsaLaius.Width / 3/2, m_nPaksus),
                            new Point(2 * (sOsaLaius.Width / 3), sOsaLaius.Height / 4),
                            new Point(sOsaLaius.Width - m_nPaksus, sOsaLaius.Height / 4),
                            new Point(2 * (sOsaLaius.Width / 3), 2 * (sOsaLaius.Height / 4)),
                            new Point(sOsaLaius.Width - m_nPaksus, 3 * (sOsaLaius.Height / 4)),
                            new Point(2 * (sOsaLaius.Width / 3),  3 * (sOsaLaius.Height / 4)),
                            new Point(sOsaLaius.Width / 3 + sOsaLaius.Width / 3 /2, sOsaLaius.Height - m_nPaksus),
                            new Point(sOsaLaius.Width / 3,  3 * (sOsaLaius.Height / 4)),
                            new Point(m_nPaksus, 3 * (sOsaLaius.Height / 4)),
                            new Point(sOsaLaius.Width / 3, 2 * (sOsaLaius.Height / 4)),
                            new Point(m_nPaksus, sOsaLaius.Height / 4),
                            new Point(sOsaLaius.Width / 3, sOsaLaius.Height / 4)
                        };

                        if (m_nTagaplaan != 0x0FFFFFFF) // Erinevalt muust ei ole #00ffffff läbipaistev
                        {
                            gr.FillPolygon(new SolidBrush(ColorTranslator.FromWin32(m_nTagaplaan)), aPunktid);
                        }
                        gr.DrawPolygon(new Pen(m_clJoon, (float)m_nPaksus), aPunktid);
                    }
                    break;
            }
            // Drawing on bmpPööratav is finished; its Graphics is released before the bitmap is
            // rotated.
            gr.Dispose();

            // Returns a new bitmap of the same size; at 0 degrees it is a plain copy.
            Bitmap bmpPöördega = PööraKujutis(bmpPööratav, m_fNurk);

            // Pööratud pildi kandmine seadme kontekstile
            System.IntPtr hPrintDC = WIN32.CreateCompatibleDC(hDC);
            // GetHbitmap creates a separate GDI bitmap owned by the caller. It is selected into a
            // memory DC as the BitBlt source, then deselected before deletion, because GDI cannot
            // delete a selected bitmap.
            System.IntPtr hbmpPöördega = bmpPöördega.GetHbitmap();
            System.IntPtr hbmOld = WIN32.SelectObject(hPrintDC, hbmpPöördega);
            // Destination 0,0 is logical and the shifted window origin maps it to ptNihe, so the
            // bitmap covers the element rectangle; the clip trims whatever lies outside the window
            // region.
            WIN32.BitBlt(hDC, 0, 0, bmpPöördega.Width, bmpPöördega.Height, hPrintDC, 0, 0, WIN32.TernaryRasterOperations.SRCCOPY);
            WIN32.SelectObject(hPrintDC, hbmOld);
            WIN32.DeleteObject(hbmpPöördega);
            WIN32.DeleteDC(hPrintDC);

            // Both managed bitmaps are disposed only after the GDI copy has finished.
            bmpPööratav.Dispose();
            bmpPöördega.Dispose();

            // Valitud objektide puhul ala pöördvärvimine eesmaale joonistamise lõpus
            if (bValitud)
            {
                // PATINVERT XORs the element rectangle with the brush currently selected in hDC,
                // still relative to the shifted origin; drawing over it again with the same brush
                // restores the pixels.
                WIN32.PatBlt(hDC, 0, 0, TooLaius(nSuum), TooKõrgus(nSuum), WIN32.TernaryRasterOperations.PATINVERT);
            }


            // Lähtesuuruste taastamine GDI objektis
            WIN32.SetWindowOrgEx(hDC, 0, 0, System.IntPtr.Zero);
            // The clip is cleared and then hAknaRegioon is selected again, so later drawing is
            // clipped to the window region alone; the origin goes back to 0,0, not to a saved
            // value.
            WIN32.SelectClipRgn(hDC, System.IntPtr.Zero);
            WIN32.SelectObject(hDC, hAknaRegioon);
            // Both regions can be deleted because the DC keeps its own copy of the clip.
            WIN32.DeleteObject(hLõikeRegioon);
            WIN32.DeleteObject(hLõigatudRegioon);
        }


        // Vormeli valitavate aktiivsete kohtade joonistus
        public void JoonistaLohistajad(System.IntPtr hDC, Rectangle rRuut, System.IntPtr hAknaRegioon)
        {
            // Joon oma objekti piiridele
            System.IntPtr hJoonePlakk = WIN32.CreatePen(WIN32.PenStyle.PS_SOLID, 1, (uint)ColorTranslator.ToWin32(Color.FromArgb(32, 32, 32)));
            // The previous pen is kept so it can be restored before the hatch pen is deleted.
            System.IntPtr hEelmineJoonePlakk = WIN32.SelectObject(hDC, hJoonePlakk);

            // Joonistamisala määratakse objekti piiride järgi
            System.IntPtr hLõikeRegioon = WIN32.CreateRectRgn(rRuut.Left + 8, rRuut.Top + 8 , rRuut.Right - 8, rRuut.Bottom - 8);
            // The 8-pixel-inset rectangle is XORed with the window region; where the window region
            // covers rRuut, this cuts the inset out of it.
            System.IntPtr hLõikeRegioon2 = WIN32.CreateRectRgn(0, 0, 0, 0);
            WIN32.CombineRgn(hLõikeRegioon2, hLõikeRegioon, hAknaRegioon, (int)WIN32.CombineRgnStyles.RGN_XOR);
            System.IntPtr hLoigatudRegioon = WIN32.CreateRectRgn(rRuut.Left, rRuut.Top, rRuut.Right, rRuut.Bottom);
            System.IntPtr hLoigatudRegioon2 = WIN32.CreateRectRgn(0, 0, 0, 0);
            // Intersecting with rRuut leaves an 8-pixel band along the inside of rRuut as the
            // clip, so hatching shows only on the frame; for rRuut (0,0,100,40) everything except
            // (8,8)-(92,32).
            WIN32.CombineRgn(hLoigatudRegioon2, hLoigatudRegioon, hLõikeRegioon2, (int)WIN32.CombineRgnStyles.RGN_AND);
            WIN32.SelectObject(hDC, hLoigatudRegioon2);

            // Each pass draws a 45-degree diagonal, 4 pixels apart, from (Left,Y) up to
            // (Right,Y-Width). Y runs past Bottom by Width so the lower right is covered too; for
            // a 100x40 box Y goes from 0 to 140, and the last line runs from (0,140) to (100,40).
            for (int Y = rRuut.Top; Y <= rRuut.Bottom + rRuut.Width; Y += 4)
            {
                WIN32.MoveToEx(hDC, rRuut.Left, Y, System.IntPtr.Zero);
                WIN32.LineTo(hDC, rRuut.Right, Y - rRuut.Width);
            }
            // Putting hAknaRegioon back replaces the band clip before the four regions are
            // deleted.
            WIN32.SelectObject(hDC, hAknaRegioon);
            WIN32.DeleteObject(hLõikeRegioon);
            WIN32.DeleteObject(hLõikeRegioon2);
            WIN32.DeleteObject(hLoigatudRegioon);
            WIN32.DeleteObject(hLoigatudRegioon2);

            // The hatch pen is deselected before deletion, returning the DC to the pen it had.
            WIN32.SelectObject(hDC, hEelmineJoonePlakk);
            WIN32.DeleteObject(hJoonePlakk);

            // Joonista nurga kohad
            if (rRuut.Width > 32)
            {
                // Boxes wider than 32 pixels get four corner handles plus top and bottom centre
                // handles, each 8x8. (Width - 8) / 2 centres a handle, so width 100 places it at
                // Left + 46.
                Rectangle rNihutatav1 = new Rectangle(rRuut.Left, rRuut.Top, 8, 8);
                JoonistaValitudRuut(hDC, rNihutatav1);
                Rectangle rNihutatav2 = new Rectangle(rRuut.Left + (rRuut.Width - 8) / 2, rRuut.Top, 8, 8);
                JoonistaValitudRuut(hDC, rNihutatav2);
                Rectangle rNihutatav3 = new Rectangle(rRuut.Right - 8, rRuut.Top, 8, 8);
                JoonistaValitudRuut(hDC, rNihutatav3);
                Rectangle rNihutatav4 = new Rectangle(rRuut.Right - 8, rRuut.Bottom - 8, 8, 8);
                JoonistaValitudRuut(hDC, rNihutatav4);
                Rectangle rNihutatav5 = new Rectangle(rRuut.Left + (rRuut.Width - 8) / 2, rRuut.Bottom - 8, 8, 8);
                JoonistaValitudRuut(hDC, rNihutatav5);
                Rectangle rNihutatav6 = new Rectangle(rRuut.Left, rRuut.Bottom - 8, 8, 8);
                JoonistaValitudRuut(hDC, rNihutatav6);
            }
            else
            {
                // At 32 pixels wide or less, only the four corner handles are drawn.
                Rectangle rNihutatav1 = new Rectangle(rRuut.Left, rRuut.Top, 8, 8);
                JoonistaValitudRuut(hDC, rNihutatav1);
                Rectangle rNihutatav2 = new Rectangle(rRuut.Right - 8, rRuut.Top, 8, 8);
                JoonistaValitudRuut(hDC, rNihutatav2);
                Rectangle rNihutatav3 = new Rectangle(rRuut.Right - 8, rRuut.Bottom - 8, 8, 8);
                JoonistaValitudRuut(hDC, rNihutatav3);
                Rectangle rNihutatav4 = new Rectangle(rRuut.Left, rRuut.Bottom - 8, 8, 8);
                JoonistaValitudRuut(hDC, rNihutatav4);
            }

            // Height is tested on its own, so a box gets 4, 6 or 8 handles: 8 only when both sides
            // exceed 32.
            if (rRuut.Height > 32)
            {
                Rectangle rNihutatav7 = new Rectangle(rRuut.Right - 8, rRuut.Top + (rRuut.Height - 8) / 2, 8, 8);
                JoonistaValitudRuut(hDC, rNihutatav7);
                Rectangle rNihutatav8 = new Rectangle(rRuut.Left, rRuut.Top + (rRuut.Height - 8) / 2, 8, 8);
                JoonistaValitudRuut(hDC, rNihutatav8);
            }
        }


        // Hall ruut
        private void JoonistaValitudRuut(System.IntPtr hDC, Rectangle rRuut)
        {
            // Ruudu piirjoon
            System.IntPtr hJoonePlakk = WIN32.CreatePen(WIN32.PenStyle.PS_SOLID, 1, (uint)ColorTranslator.ToWin32(Color.FromArgb(0, 0, 0)));
            // GDI Rectangle outlines with the selected pen and fills with the selected brush, so
            // both are selected before drawing: a black 1-pixel border and a grey fill.
            System.IntPtr hEelmineJoonePlakk = WIN32.SelectObject(hDC, hJoonePlakk);

            // Ruudu täitepintsel
            WIN32.LOGBRUSH lPintsel = new WIN32.LOGBRUSH();
            lPintsel.lbStyle = WIN32.BrushStyle.BS_SOLID;
            // lbHatch has no effect on a BS_SOLID brush.
            lPintsel.lbHatch = WIN32.HatchStyle.HS_HORIZONTAL;
            lPintsel.lbColor = (uint)ColorTranslator.ToWin32(Color.FromArgb(164, 164, 164));

            System.IntPtr hPintsel = WIN32.CreateBrushIndirect(ref lPintsel);
            // The previous brush is kept so the DC can be restored below.
            System.IntPtr hEelminePintsel = WIN32.SelectObject(hDC, hPintsel);

            // Joonista ruut
            WIN32.Rectangle(hDC, rRuut.Left, rRuut.Top, rRuut.Right, rRuut.Bottom);

            // Lähtesuuruste taastamine GDI objektis
            WIN32.SelectObject(hDC, hEelmineJoonePlakk);
            // Each created object is deselected before it is deleted, so the DC returns to the pen
            // and brush it had on entry.
            WIN32.DeleteObject(hJoonePlakk);
            WIN32.SelectObject(hDC, hEelminePintsel);
            WIN32.DeleteObject(hPintsel);
        }


        // Kujutise pööramine
        private Bitmap PööraKujutis(Bitmap bmp, float fNurk)
        {
            // The result keeps the source size, so rotated corners that fall outside are cut off
            // and uncovered areas stay white.
            Bitmap b = new Bitmap(bmp.Width, bmp.Height);
            using (Graphics g = Graphics.FromImage(b))
            {
                g.Clear(Color.FromArgb(255, 255, 255));
                // Translate to the centre, rotate, then translate back, so the net transform
                // rotates about the bitmap centre. Width / 2 is integer division, so a 101-pixel
                // width uses 50 as the centre.
                g.TranslateTransform((float)(bmp.Width / 2), (float)(bmp.Height / 2));
                g.RotateTransform(fNurk);
                g.TranslateTransform((float)(-bmp.Width / 2), (float)(-bmp.Height / 2));
                // Drawn at 0,0 under the combined transform, so the source lands rotated in place.
                g.DrawImage(bmp, new Point(0, 0));
            }
            return b;
        }


        // Redefinitsioonid
        public object Clone()
        {
            // Shallow copy: this class's own fields are all value types and are copied
            // independently, while any reference fields inherited from ELEMENT are shared with the
            // original.
            return MemberwiseClone();
        }


        // Elemendi andmeosa teisaldamine salvestuse jaoks tekstireale 100% mastaabis
        public string TooSisu()
        {
            string sSisu = "";

            // Ten fields at 100% zoom in a fixed order, each followed by ERA.g_strINF, so the
            // record ends with a separator. Line colour goes through ToWin32 and loses alpha; kind
            // and wrapping are written by enum name; the angle uses the current culture.
            sSisu =
                TooX(100).ToString() + ERA.g_strINF +
                TooY(100).ToString() + ERA.g_strINF +
                TooLaius(100).ToString() + ERA.g_strINF +
                TooKõrgus(100).ToString() + ERA.g_strINF +
                ColorTranslator.ToWin32(m_clJoon).ToString() + ERA.g_strINF +
                m_nTagaplaan.ToString() + ERA.g_strINF +
                m_TÜÜP.ToString() + ERA.g_strINF + 
                m_MÄHKIMINE.ToString() + ERA.g_strINF +
                m_nPaksus.ToString() + ERA.g_strINF +
                m_fNurk.ToString() + ERA.g_strINF;

            return sSisu;
        }


        // Elemendi andmeosa teisaldamine lugemise jaoks tekstireale
        public void SätiSisust(string str)
        {
            // Splits on the first character of ERA.g_strINF; indices 0 to 9 must match TooSisu's
            // order, and the trailing separator yields an extra empty item that is not read. A
            // short record throws IndexOutOfRangeException, and a non-number throws
            // FormatException.
            string[] aStr = str.Split(ERA.g_strINF[0]);
            SätiX(int.Parse(aStr[0]));
            SätiY(int.Parse(aStr[1]));
            SätiLaius(int.Parse(aStr[2]));
            SätiKõrgus(int.Parse(aStr[3]));
            // The colour is rebuilt from the Win32 integer, so it comes back fully opaque.
            m_clJoon = ColorTranslator.FromWin32(int.Parse(aStr[4]));
            m_nTagaplaan = int.Parse(aStr[5]);
            // Enum.Parse accepts the names TooSisu writes; a name not in KTÜÜP throws
            // ArgumentException.
            m_TÜÜP = (KTÜÜP)System.Enum.Parse(typeof(KTÜÜP), aStr[6]);
            m_MÄHKIMINE = (MÄHKIMINE)System.Enum.Parse(typeof(MÄHKIMINE), aStr[7]);
            m_nPaksus = int.Parse(aStr[8]);
            // float.Parse uses the current culture, so it reads what TooSisu wrote only when both
            // run under the same culture.
            m_fNurk = float.Parse(aStr[9]);
        }



        // Elemendi tüüp
        public enum KTÜÜP
        {
            /// <summary>
            /// Values start at 1. Records store names, so renaming a member stops older text from
            /// being read, while renumbering does not.
            /// </summary>
            JoonHorisontaal = 1,
            JoonVertikaal = 2,
            Ellips = 3,
            Ruut = 4,
            Kolmnurk = 5,
            Romb1 = 6,
            Romb2 = 7,
            Romb3 = 8,
            ParemNool = 9,
            VasakNool = 10,
            ÜlesNool = 11,
            AllaNool = 12,
            Täht1 = 13,
            Täht2 = 14,
            Täht3 = 15
        };
        /// <summary>
        /// The constructor sets Taha as the default; SätiSisust and TooSisu read and write the
        /// value by name, like KTÜÜP.
        /// </summary>
        public enum MÄHKIMINE
        {
            Ette = 1,
            Taha = 2
        }
    }
}
