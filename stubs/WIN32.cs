// Stand-in for the gdi32/user32 imports that EvtaRix calls as WIN32 on Windows. Mono on Linux has
// no such DLL, so each call here does its work with System.Drawing instead: a device context is
// the HDC that Graphics.GetHdc() hands out, drawn on through Graphics.FromHdc, and the state that
// GDI keeps in a DC (selected pen, brush, font and bitmap, current point, text colour, background
// mode, window origin, clip region) is kept here per HDC. Pens, brushes, regions and memory DCs
// get handles of this class's own. Fonts come from Font.ToHfont() and are read back through
// libgdiplus; bitmaps come from Bitmap.GetHbitmap() and are read back with Image.FromHbitmap.
// GDI's PATINVERT needs the destination's pixels, which System.Drawing can't read from a window:
// it lays the inverse of the brush's colour over the area at half strength instead. On a printer,
// where libgdiplus sets DrawString's text in points, text is drawn as a path.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;

namespace EvtaRix
{
    public static class WIN32
    {
        #region Types
        [StructLayout(LayoutKind.Sequential)]
        public struct RECT
        {
            public int Left, Top, Right, Bottom;

            public RECT(int left, int top, int right, int bottom)
            {
                Left = left;
                Top = top;
                Right = right;
                Bottom = bottom;
            }

            public RECT(Rectangle r) : this(r.Left, r.Top, r.Right, r.Bottom) { }

            public int Width { get { return Right - Left; } }
            public int Height { get { return Bottom - Top; } }

            public static explicit operator RECT(Rectangle r) { return new RECT(r); }
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct POINT
        {
            public int X, Y;

            public POINT(Point pt)
            {
                X = pt.X;
                Y = pt.Y;
            }
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct TEXTMETRIC
        {
            public int tmAscent;
        }

        [StructLayout(LayoutKind.Sequential)]
        public struct LOGBRUSH
        {
            public BrushStyle lbStyle;
            public uint lbColor;
            public HatchStyle lbHatch;
        }

        public enum PenStyle { PS_SOLID = 0 }
        public enum BkMode { TRANSPARENT = 1, OPAQUE = 2 }
        public enum BrushStyle : uint { BS_SOLID = 0, BS_HOLLOW = 1 }
        public enum HatchStyle { HS_HORIZONTAL = 0 }
        public enum TernaryRasterOperations : uint { SRCCOPY = 0x00CC0020, PATINVERT = 0x005A0049 }
        [Flags]
        public enum DrawTextFormatFlags : uint { DT_TOP = 0, DT_LEFT = 0, DT_SINGLELINE = 0x20 }
        [Flags]
        public enum DrawTextFormat : uint { DT_SINGLELINE = 0x20 }
        // The callers name the region-combine modes under four names.
        public enum CombineRgnStyles { RGN_AND = 1, RGN_XOR = 3 }
        public enum RegionMode { RGN_AND = 1, RGN_XOR = 3 }
        public enum RegionCombinations { RGN_AND = 1 }
        public enum RGN_COMBINE_MODE_VALUES { RGN_AND = 1 }
        #endregion

        #region State
        private class HARI { public Color? clVärv; }   // null: hollow brush
        private class MÄLUDC { }

        private class DC
        {
            public IntPtr hPen = hMustPliiats, hHari = hValgeHari, hFont = hSüsteemiFont, hBitmap = IntPtr.Zero;
            public Pen pPen = new Pen(Color.Black, 1);
            public HARI pHari = new HARI { clVärv = Color.White };
            public Font pFont = SystemFonts.DefaultFont;
            public Bitmap pBitmap;
            public Point ptJooksev;
            public Point ptAlgus;
            public int nTekstiVärv = 0;
            public BkMode eTaust = BkMode.OPAQUE;
            public Region rLõige;
        }

        private static readonly Dictionary<IntPtr, object> g_OBJEKTID = new Dictionary<IntPtr, object>();
        private static readonly Dictionary<IntPtr, DC> g_DC = new Dictionary<IntPtr, DC>();
        private static readonly HashSet<IntPtr> g_BITMAPID = new HashSet<IntPtr>();
        private static readonly Dictionary<string, Font> g_FONDID = new Dictionary<string, Font>();
        private static long g_nJärgmine = 0x10000;
        private static readonly IntPtr hMustPliiats = Lisa(new Pen(Color.Black, 1));
        private static readonly IntPtr hValgeHari = Lisa(new HARI { clVärv = Color.White });
        private static readonly IntPtr hSüsteemiFont = Lisa(SystemFonts.DefaultFont);
        private static readonly Graphics g_Mõõtja = Graphics.FromImage(new Bitmap(1, 1));
        private static bool g_bOotel;

        private static IntPtr Lisa(object o)
        {
            IntPtr h = new IntPtr(g_nJärgmine++);
            g_OBJEKTID[h] = o;
            return h;
        }

        /// <summary>
        /// The DC kept for hDC. Every GetHdc/ReleaseHdc pair of the program runs inside one
        /// message, so the states are dropped when the message loop next goes idle; a later GetHdc
        /// that gets the same HDC starts from GDI's defaults again.
        /// </summary>
        private static DC Tila(IntPtr hDC)
        {
            DC dc;
            if (!g_DC.TryGetValue(hDC, out dc))
            {
                if (!g_bOotel)
                {
                    g_bOotel = true;
                    Application.Idle += delegate { g_DC.Clear(); };
                }
                dc = new DC();
                g_DC[hDC] = dc;
            }
            return dc;
        }

        /// <summary>
        /// A Graphics on hDC's surface with the DC's clip (device coordinates) and window origin.
        /// A printer's Graphics.FromHdc gives back the Graphics that GetHdc holds: it is let go
        /// while drawing, its state restored afterwards, and it is left for its owner to free.
        /// </summary>
        private sealed class LÕUEND : IDisposable
        {
            public readonly Graphics g;
            private readonly IntPtr hDC;
            private readonly bool bSama;
            private readonly GraphicsState cOlek;

            public LÕUEND(IntPtr hDC, DC dc)
            {
                this.hDC = hDC;
                g = Graphics.FromHdc(hDC);
                bSama = (IntPtr)g_fiNatiivne.GetValue(g) == hDC;
                if (bSama)
                {
                    GC.SuppressFinalize(g);
                    GdipReleaseDC(hDC, hDC);
                }
                cOlek = g.Save();
                // GDI draws in device pixels, a printer's too.
                g.PageUnit = GraphicsUnit.Pixel;
                if (dc.rLõige != null)
                    g.Clip = dc.rLõige;
                g.TranslateTransform(-dc.ptAlgus.X, -dc.ptAlgus.Y);
            }

            /// <summary>
            /// A printer's Graphics (libgdiplus on PostScript) places and sizes DrawString's text
            /// in points whatever the page unit, so there the text is drawn as a path.
            /// </summary>
            public void Kirjuta(string s, Font f, Brush b, int nX, int nY)
            {
                if (!bSama)
                {
                    g.DrawString(s, f, b, nX, nY, g_Formaat);
                    return;
                }
                using (GraphicsPath gp = new GraphicsPath())
                {
                    gp.AddString(s, f.FontFamily, (int)f.Style, f.Size, new Point(nX, nY), g_Formaat);
                    g.FillPath(b, gp);
                }
            }

            public void Dispose()
            {
                g.Restore(cOlek);
                if (bSama)
                {
                    IntPtr h;
                    GdipGetDC(hDC, out h);
                }
                else
                    g.Dispose();
            }
        }

        private static readonly System.Reflection.FieldInfo g_fiNatiivne =
            typeof(Graphics).GetField("nativeObject", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);

        private static Color Värv(long nColorRef)
        {
            return ColorTranslator.FromWin32((int)nColorRef);
        }
        #endregion

        #region Objects
        public static IntPtr CreatePen(PenStyle eStiil, int nLaius, uint clVärv)
        {
            return Lisa(new Pen(Värv(clVärv), nLaius < 1 ? 1 : nLaius));
        }

        public static IntPtr CreateSolidBrush(int clVärv)
        {
            return Lisa(new HARI { clVärv = Värv(clVärv) });
        }

        public static IntPtr CreateBrushIndirect(ref LOGBRUSH lb)
        {
            return Lisa(new HARI { clVärv = lb.lbStyle == BrushStyle.BS_HOLLOW ? (Color?)null : Värv(lb.lbColor) });
        }

        public static IntPtr CreateRectRgn(int nVasak, int nÜlemine, int nParem, int nAlumine)
        {
            return Lisa(new Region(System.Drawing.Rectangle.FromLTRB(nVasak, nÜlemine, nParem, nAlumine)));
        }

        public static IntPtr CreateCompatibleDC(IntPtr hDC)
        {
            IntPtr h = Lisa(new MÄLUDC());
            g_DC[h] = new DC();
            return h;
        }

        public static bool DeleteDC(IntPtr hDC)
        {
            DC dc;
            if (g_DC.TryGetValue(hDC, out dc) && dc.pBitmap != null)
                dc.pBitmap.Dispose();
            g_DC.Remove(hDC);
            return g_OBJEKTID.Remove(hDC);
        }

        /// <summary>
        /// Frees a pen, brush or region of this class's, or the GDI+ copy that GetHbitmap made. A
        /// font handle is the Font's own native object, which the Font frees itself.
        /// </summary>
        public static bool DeleteObject(IntPtr hObjekt)
        {
            if (g_BITMAPID.Remove(hObjekt))
                return GdipDisposeImage(hObjekt) == 0;
            object o;
            if (!g_OBJEKTID.TryGetValue(hObjekt, out o) || hObjekt == hMustPliiats || hObjekt == hValgeHari || hObjekt == hSüsteemiFont)
                return false;
            (o as IDisposable)?.Dispose();
            return g_OBJEKTID.Remove(hObjekt);
        }

        /// <summary>
        /// Selects a pen, brush, font or bitmap into the DC and returns the one it replaces; a
        /// region becomes the DC's clip, as with SelectClipRgn. A handle that isn't this class's
        /// is a bitmap in a memory DC and a font in any other, which is where GDI allows each.
        /// </summary>
        public static IntPtr SelectObject(IntPtr hDC, IntPtr hObjekt)
        {
            DC dc = Tila(hDC);
            IntPtr hVana;
            object o;
            g_OBJEKTID.TryGetValue(hObjekt, out o);
            if (o is Pen)
            {
                hVana = dc.hPen;
                dc.hPen = hObjekt;
                dc.pPen = (Pen)((Pen)o).Clone();
            }
            else if (o is HARI)
            {
                hVana = dc.hHari;
                dc.hHari = hObjekt;
                dc.pHari = (HARI)o;
            }
            else if (o is Region)
            {
                return new IntPtr(SelectClipRgn(hDC, hObjekt));
            }
            else if (o is Font)
            {
                hVana = dc.hFont;
                dc.hFont = hObjekt;
                dc.pFont = (Font)o;
            }
            else if (g_OBJEKTID.TryGetValue(hDC, out o) && o is MÄLUDC)
            {
                hVana = dc.hBitmap;
                dc.hBitmap = hObjekt;
                if (dc.pBitmap != null)
                    dc.pBitmap.Dispose();
                dc.pBitmap = hObjekt == IntPtr.Zero ? null : Image.FromHbitmap(hObjekt);
                if (hObjekt != IntPtr.Zero)
                    g_BITMAPID.Add(hObjekt);
            }
            else
            {
                hVana = dc.hFont;
                dc.hFont = hObjekt;
                dc.pFont = LoeFont(hObjekt);
            }
            return hVana;
        }

        /// <summary>
        /// The Font behind a GDI+ font pointer from Font.ToHfont(): Font.FromHfont throws under
        /// Mono, so family, size, style and unit are read back from libgdiplus.
        /// </summary>
        private static Font LoeFont(IntPtr hFont)
        {
            IntPtr hPere;
            float fSuurus;
            int nStiil, nÜhik;
            StringBuilder sbNimi = new StringBuilder(32);
            GdipGetFamily(hFont, out hPere);
            GdipGetFamilyName(hPere, sbNimi, 0);
            GdipDeleteFontFamily(hPere);
            GdipGetFontSize(hFont, out fSuurus);
            GdipGetFontStyle(hFont, out nStiil);
            GdipGetFontUnit(hFont, out nÜhik);
            string strVõti = sbNimi + "|" + fSuurus + "|" + nStiil + "|" + nÜhik;
            Font f;
            if (!g_FONDID.TryGetValue(strVõti, out f))
            {
                // A GDI font is as many device pixels high as it is on the screen, whatever the
                // device: it is kept in pixels.
                using (Font fAlgne = new Font(sbNimi.ToString(), fSuurus, (FontStyle)nStiil, (GraphicsUnit)nÜhik))
                    f = new Font(fAlgne.FontFamily, fAlgne.SizeInPoints * g_Mõõtja.DpiY / 72f, fAlgne.Style, GraphicsUnit.Pixel);
                g_FONDID[strVõti] = f;
            }
            return f;
        }

        public static int SelectClipRgn(IntPtr hDC, IntPtr hRegioon)
        {
            DC dc = Tila(hDC);
            if (dc.rLõige != null)
                dc.rLõige.Dispose();
            object o;
            dc.rLõige = g_OBJEKTID.TryGetValue(hRegioon, out o) ? ((Region)o).Clone() : null;
            return dc.rLõige == null ? 1 : 2;
        }

        public static int CombineRgn(IntPtr hSiht, IntPtr hAllikas1, IntPtr hAllikas2, int nViis)
        {
            Region r = ((Region)g_OBJEKTID[hAllikas1]).Clone();
            Region r2 = (Region)g_OBJEKTID[hAllikas2];
            switch (nViis)
            {
                case 1: r.Intersect(r2); break;
                case 2: r.Union(r2); break;
                case 3: r.Xor(r2); break;
                case 4: r.Exclude(r2); break;
            }
            ((Region)g_OBJEKTID[hSiht]).Dispose();
            g_OBJEKTID[hSiht] = r;
            return r.IsEmpty(g_Mõõtja) ? 1 : 2;
        }
        #endregion

        #region DC state
        public static int SetTextColor(IntPtr hDC, int clVärv)
        {
            DC dc = Tila(hDC);
            int nVana = dc.nTekstiVärv;
            dc.nTekstiVärv = clVärv;
            return nVana;
        }

        public static int SetBkMode(IntPtr hDC, BkMode eViis)
        {
            DC dc = Tila(hDC);
            BkMode eVana = dc.eTaust;
            dc.eTaust = eViis;
            return (int)eVana;
        }

        public static bool SetWindowOrgEx(IntPtr hDC, int nX, int nY, IntPtr lpVana)
        {
            Tila(hDC).ptAlgus = new Point(nX, nY);
            return true;
        }

        public static bool MoveToEx(IntPtr hDC, int nX, int nY, IntPtr lpVana)
        {
            Tila(hDC).ptJooksev = new Point(nX, nY);
            return true;
        }
        #endregion

        #region Drawing
        public static bool LineTo(IntPtr hDC, int nX, int nY)
        {
            DC dc = Tila(hDC);
            using (LÕUEND l = new LÕUEND(hDC, dc))
                l.g.DrawLine(dc.pPen, dc.ptJooksev, new Point(nX, nY));
            dc.ptJooksev = new Point(nX, nY);
            return true;
        }

        public static bool Rectangle(IntPtr hDC, int nVasak, int nÜlemine, int nParem, int nAlumine)
        {
            DC dc = Tila(hDC);
            using (LÕUEND l = new LÕUEND(hDC, dc))
            {
                if (dc.pHari.clVärv.HasValue)
                    using (Brush b = new SolidBrush(dc.pHari.clVärv.Value))
                        l.g.FillRectangle(b, nVasak, nÜlemine, nParem - nVasak, nAlumine - nÜlemine);
                l.g.DrawRectangle(dc.pPen, nVasak, nÜlemine, nParem - nVasak - 1, nAlumine - nÜlemine - 1);
            }
            return true;
        }

        public static bool Ellipse(IntPtr hDC, int nVasak, int nÜlemine, int nParem, int nAlumine)
        {
            DC dc = Tila(hDC);
            using (LÕUEND l = new LÕUEND(hDC, dc))
            {
                l.g.SmoothingMode = SmoothingMode.AntiAlias;
                if (dc.pHari.clVärv.HasValue)
                    using (Brush b = new SolidBrush(dc.pHari.clVärv.Value))
                        l.g.FillEllipse(b, nVasak, nÜlemine, nParem - nVasak, nAlumine - nÜlemine);
                l.g.DrawEllipse(dc.pPen, nVasak, nÜlemine, nParem - nVasak - 1, nAlumine - nÜlemine - 1);
            }
            return true;
        }

        public static bool Polygon(IntPtr hDC, POINT[] arrPunktid, int nArv)
        {
            DC dc = Tila(hDC);
            Point[] pts = new Point[nArv];
            for (int i = 0; i < nArv; i++)
                pts[i] = new Point(arrPunktid[i].X, arrPunktid[i].Y);
            using (LÕUEND l = new LÕUEND(hDC, dc))
            {
                if (dc.pHari.clVärv.HasValue)
                    using (Brush b = new SolidBrush(dc.pHari.clVärv.Value))
                        l.g.FillPolygon(b, pts);
                l.g.DrawPolygon(dc.pPen, pts);
            }
            return true;
        }

        public static int FillRect(IntPtr hDC, ref RECT r, IntPtr hHari)
        {
            DC dc = Tila(hDC);
            HARI hari = (HARI)g_OBJEKTID[hHari];
            if (hari.clVärv.HasValue)
                using (LÕUEND l = new LÕUEND(hDC, dc))
                using (Brush b = new SolidBrush(hari.clVärv.Value))
                    l.g.FillRectangle(b, r.Left, r.Top, r.Width, r.Height);
            return 1;
        }

        public static bool PatBlt(IntPtr hDC, int nX, int nY, int nLaius, int nKõrgus, TernaryRasterOperations eOp)
        {
            DC dc = Tila(hDC);
            Color cl = dc.pHari.clVärv ?? Color.White;
            if (eOp == TernaryRasterOperations.PATINVERT)
                cl = Color.FromArgb(128, 255 - cl.R, 255 - cl.G, 255 - cl.B);
            using (LÕUEND l = new LÕUEND(hDC, dc))
            using (Brush b = new SolidBrush(cl))
                l.g.FillRectangle(b, nX, nY, nLaius, nKõrgus);
            return true;
        }

        public static bool BitBlt(IntPtr hDC, int nX, int nY, int nLaius, int nKõrgus, IntPtr hAllikas, int nAX, int nAY, TernaryRasterOperations eOp)
        {
            DC dc = Tila(hDC);
            Bitmap bm = Tila(hAllikas).pBitmap;
            if (bm == null)
                return false;
            using (LÕUEND l = new LÕUEND(hDC, dc))
                l.g.DrawImage(bm, new System.Drawing.Rectangle(nX, nY, nLaius, nKõrgus), new System.Drawing.Rectangle(nAX, nAY, nLaius, nKõrgus), GraphicsUnit.Pixel);
            return true;
        }
        #endregion

        #region Text
        private static readonly StringFormat g_Formaat = TeeFormaat();

        private static StringFormat TeeFormaat()
        {
            StringFormat sf = (StringFormat)StringFormat.GenericTypographic.Clone();
            sf.FormatFlags |= StringFormatFlags.MeasureTrailingSpaces | StringFormatFlags.NoWrap;
            return sf;
        }

        /// <summary>
        /// Height of the font's cell (ascent plus descent) and its ascent, in pixels, as GDI's
        /// text metrics give them.
        /// </summary>
        private static void Mõõdud(Font f, out int nKõrgus, out int nTõus)
        {
            FontFamily ff = f.FontFamily;
            float fEm = f.SizeInPoints * g_Mõõtja.DpiY / 72f / ff.GetEmHeight(f.Style);
            nTõus = (int)Math.Round(ff.GetCellAscent(f.Style) * fEm);
            nKõrgus = nTõus + (int)Math.Round(ff.GetCellDescent(f.Style) * fEm);
        }

        private static Size Ulatus(Font f, string s)
        {
            int nKõrgus, nTõus;
            Mõõdud(f, out nKõrgus, out nTõus);
            int nLaius = s.Length == 0 ? 0 : (int)Math.Round(g_Mõõtja.MeasureString(s, f, PointF.Empty, g_Formaat).Width);
            return new Size(nLaius, nKõrgus);
        }

        public static bool GetTextExtentPoint(IntPtr hDC, string s, int nPikkus, ref Size cSuurus)
        {
            cSuurus = Ulatus(Tila(hDC).pFont, s.Substring(0, nPikkus));
            return true;
        }

        public static bool GetTextMetrics(IntPtr hDC, out TEXTMETRIC tm)
        {
            int nKõrgus;
            tm = new TEXTMETRIC();
            Mõõdud(Tila(hDC).pFont, out nKõrgus, out tm.tmAscent);
            return true;
        }

        public static bool TextOut(IntPtr hDC, int nX, int nY, string s, int nPikkus)
        {
            DC dc = Tila(hDC);
            s = s.Substring(0, nPikkus);
            using (LÕUEND l = new LÕUEND(hDC, dc))
            {
                if (dc.eTaust == BkMode.OPAQUE)
                    l.g.FillRectangle(Brushes.White, new System.Drawing.Rectangle(new Point(nX, nY), Ulatus(dc.pFont, s)));
                using (Brush b = new SolidBrush(Värv(dc.nTekstiVärv)))
                    l.Kirjuta(s, dc.pFont, b, nX, nY);
            }
            return true;
        }

        /// <summary>
        /// One line of text at the rectangle's top left, clipped to the rectangle: the only form
        /// (DT_SINGLELINE, DT_TOP, DT_LEFT) that the callers ask for. Returns the text's height.
        /// </summary>
        public static int DrawText(IntPtr hDC, string s, int nPikkus, ref RECT r, uint nFormaat)
        {
            DC dc = Tila(hDC);
            s = s.Substring(0, nPikkus);
            using (LÕUEND l = new LÕUEND(hDC, dc))
            {
                l.g.IntersectClip(new System.Drawing.Rectangle(r.Left, r.Top, r.Width, r.Height));
                if (dc.eTaust == BkMode.OPAQUE)
                    l.g.FillRectangle(Brushes.White, r.Left, r.Top, r.Width, r.Height);
                using (Brush b = new SolidBrush(Värv(dc.nTekstiVärv)))
                    l.Kirjuta(s, dc.pFont, b, r.Left, r.Top);
            }
            return Ulatus(dc.pFont, s).Height;
        }
        #endregion

        #region libgdiplus
        [DllImport("gdiplus")] private static extern int GdipGetFamily(IntPtr font, out IntPtr family);
        [DllImport("gdiplus", CharSet = CharSet.Unicode)] private static extern int GdipGetFamilyName(IntPtr family, StringBuilder name, int language);
        [DllImport("gdiplus")] private static extern int GdipDeleteFontFamily(IntPtr family);
        [DllImport("gdiplus")] private static extern int GdipGetFontSize(IntPtr font, out float size);
        [DllImport("gdiplus")] private static extern int GdipGetFontStyle(IntPtr font, out int style);
        [DllImport("gdiplus")] private static extern int GdipGetFontUnit(IntPtr font, out int unit);
        [DllImport("gdiplus")] private static extern int GdipDisposeImage(IntPtr image);
        [DllImport("gdiplus")] private static extern int GdipGetDC(IntPtr graphics, out IntPtr hdc);
        [DllImport("gdiplus")] private static extern int GdipReleaseDC(IntPtr graphics, IntPtr hdc);
        #endregion
    }
}
