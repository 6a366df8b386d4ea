/*
 * Keeps a drawing made of a list of JELEMENT shapes that can be rendered onto a Win32 device
 * context, sized to fit its content, copied, and saved to or restored from delimited text. Drawing
 * scales every stored element coordinate by a zoom percentage. It then shifts the DC's window
 * origin so elements sit relative to the inner area inside m_SERV and m_TÄIDIS, and limits output
 * to a region built from the caller's window region. TooSisu and SätiSisust share one text layout
 * whose numeric type codes must stay in step. Both of them, like Clone, Säti, AutoSuurus and the
 * drawing loop, dispatch on the exact runtime type of each element. AutoSuurus derives a content
 * size from the elements and hands it to ArvutaSuurus, which adds the m_SERV and m_TÄIDIS amounts
 * and stores the result.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using EvtaRix.boks.graafika;
using EvtaRix.dokument.element;
using EvtaRix.objekt;

namespace EvtaRix.dokument.element
{
    /// <summary>
    /// Holds the shapes in m_arrELEMENT and implements ICloneable through Clone below. Position and
    /// size come from the OBJEKT base through TooX, TooY, TooLaius, TooKõrgus and the matching Säti
    /// calls, and m_SERV and m_TÄIDIS are likewise used here without being declared here.
    /// </summary>
    public class ELJOONIS : OBJEKT, ICloneable
    {
        //********************************************************************
        // Kylgraafika Muutujad
        //********************************************************************
        public List<JELEMENT> m_arrELEMENT;		    // Joone objektide järjend
        //********************************************************************
        // Kylgraafika Funtktsioonid
        //********************************************************************
        public ELJOONIS( int nSuum )                    // EL konstruktor
        {
            // The list starts empty and is filled by SätiSisust or Säti, or rebuilt in a copy by
            // Clone; every other method indexes into it without a null check, so it has to be
            // assigned before any of them runs.
            m_arrELEMENT = new List<JELEMENT>( );       // Joone objektide järjend
        }
        //********************************************************************
        public void ArvutaSuurus( int nLaius, int nKõrgus )
        {
            // The stored size is the content size plus the widths or heights m_SERV and m_TÄIDIS
            // report at zoom 100, so it stays in unzoomed units. Example: content 120 by 80, with
            // m_SERV reporting 2 and m_TÄIDIS reporting 4 in both directions, stores 126 by 86.
            SätiLaius( nLaius + m_SERV.TooLaius( 100 ) + m_TÄIDIS.TooLaius( 100 ) );
            SätiKõrgus( nKõrgus + m_SERV.TooKõrgus( 100 ) + m_TÄIDIS.TooKõrgus( 100 ) );
            m_nTõus = 0;
        }
        //********************************************************************
        public void Joonista( IntPtr hDC, Int32 nSuum, IntPtr hAknaRegioon )
        {
            // Entry point for drawing outside a text row. It starts from m_rAsukoht.Location and
            // subtracts TooX and TooY at the same zoom, because the main overload adds exactly
            // those back. The net origin is therefore the stored location plus the m_SERV and
            // m_TÄIDIS offsets.
            Point ptNihe = m_rAsukoht.Location;
            ptNihe.Offset( -TooX( nSuum ), -TooY( nSuum ) );
            // A row height of 0 and bUjuv true mean no row alignment is applied, and false for the
            // selection flag skips the inverting pass at the end.
            Joonista( ptNihe, hDC, 0, false, nSuum, true, hAknaRegioon );
        }
        //********************************************************************
        public void Joonista( Point ptNihe, IntPtr hDC, Int32 nReaKõrgus,
            Boolean bValitud, Int32 nSuum, Boolean bUjuv, IntPtr hAknaRegioon )
        {
            // Moves the origin past the element's own position and the m_SERV and m_TÄIDIS offsets
            // on both axes, so ptNihe becomes the top-left corner of the inner drawing area in
            // device coordinates.
            ptNihe.Offset( TooX( nSuum ) + m_SERV.TooÄär( nSuum ) + m_TÄIDIS.TooÄär( nSuum ),
                TooY( nSuum ) + m_SERV.TooÄär( nSuum ) + m_TÄIDIS.TooÄär( nSuum ) );
            if( !bUjuv )
            {
                // For an element placed in a row, the origin moves down by the row height minus
                // the element height, so the element's bottom lines up with the row's bottom.
                // Example: row height 40 and element height 25 move it down 15, while an element
                // taller than the row moves up.
                ptNihe.Offset( 0, nReaKõrgus - TooKõrgus( nSuum ) );
            }
            // The inner area is first cleared with the system window colour. Its size is the full
            // size less the m_SERV and m_TÄIDIS totals. FillRect takes the brush directly and it
            // is never selected into the DC, so it can be deleted right after the fill.
            IntPtr hTäidis = WIN32.CreateSolidBrush( ColorTranslator.ToWin32( SystemColors.Window ) );
            WIN32.RECT rtTäis = new WIN32.RECT( new Rectangle( ptNihe, new Size(
                TooLaius( nSuum ) - ( m_SERV.TooLaius( nSuum ) + m_TÄIDIS.TooLaius( nSuum ) ),
                TooKõrgus( nSuum ) - ( m_SERV.TooKõrgus( nSuum ) + m_TÄIDIS.TooKõrgus( nSuum ) ) ) ) );
            WIN32.FillRect( hDC, ref rtTäis, hTäidis );
            WIN32.DeleteObject( hTäidis );
            // From here on, logical (0,0) maps to ptNihe, so element coordinates are relative to
            // the inner area. With the default mapping mode, ptNihe (50,30) and an element point
            // (10,5) land at device (60,35). The origin is put back to 0,0 at the end of the
            // method.
            WIN32.SetWindowOrgEx( hDC, -ptNihe.X, -ptNihe.Y, IntPtr.Zero );
            // JoonistaServObjekt receives a rectangle at (0,0) in the shifted coordinates,
            // covering the full TooLaius by TooKõrgus size rather than only the inner area.
            JoonistaServObjekt( hDC, new Rectangle( 0, 0, TooLaius( nSuum ), TooKõrgus( nSuum ) ), nSuum );
            // Clip regions are given in device coordinates and ignore the window origin, so this
            // rectangle is built from ptNihe directly. It has the same size as the area filled
            // above.
            IntPtr hRGN = WIN32.CreateRectRgn( ptNihe.X, ptNihe.Y, ptNihe.X +
                TooLaius( nSuum ) - ( m_SERV.TooLaius( nSuum ) + m_TÄIDIS.TooLaius( nSuum ) ), ptNihe.Y +
                TooKõrgus( nSuum ) - ( m_SERV.TooKõrgus( nSuum ) + m_TÄIDIS.TooKõrgus( nSuum ) ) );
            // hNewRGN starts empty and CombineRgn overwrites it with the combination of
            // hAknaRegioon and hRGN. Selecting a region into the DC makes it the clip region, so
            // every shape drawn below is limited to that combined region.
            IntPtr hNewRGN = WIN32.CreateRectRgn( 0, 0, 0, 0 );
            WIN32.CombineRgn( hNewRGN, hAknaRegioon, hRGN, 1 );
            WIN32.SelectObject( hDC, hNewRGN );
            // Dispatch uses exact type comparison, so a subclass of a listed type matches no
            // branch and is not drawn. Coordinates, sizes and pen widths are zoom percentages
            // applied with integer division. At nSuum 150 a coordinate of 45 becomes 6750 / 100 =
            // 67; a thickness of 1 at nSuum 50 becomes 0, which CreatePen draws one pixel wide.
            for( Int32 i = 0; i < m_arrELEMENT.Count; i++ )
            {
                JELEMENT o = m_arrELEMENT[i];
                if( o.GetType( ) == typeof( JELJOON ) )
                {
                    JELJOON el8 = o as JELJOON;
                    // A JELJOON is drawn as one straight segment from m_pt1 to m_pt2, with a solid
                    // pen in the element's colour and scaled thickness.
                    Point pt1 = new Point( el8.m_pt1.X * nSuum / 100, el8.m_pt1.Y * nSuum / 100 );
                    Point pt2 = new Point( el8.m_pt2.X * nSuum / 100, el8.m_pt2.Y * nSuum / 100 );
                    Color cl = el8.m_cl;

                    Int32 nPaksus = el8.m_nPaksus * nSuum / 100;

                    IntPtr pxEsimene = WIN32.CreatePen( WIN32.PenStyle.PS_SOLID, nPaksus,
                        (UInt32)ColorTranslator.ToWin32( cl ) );
                    // The previous pen is kept and put back before DeleteObject, because a GDI
                    // object still selected into a DC cannot be deleted. Every pen-based branch
                    // below follows the same order: select, draw, restore, delete.
                    IntPtr pxPinn = WIN32.SelectObject( hDC, pxEsimene );
                    // MoveToEx sets the current position without drawing; LineTo then draws up to
                    // pt2, excluding that end pixel, and leaves the current position there.
                    WIN32.MoveToEx( hDC, pt1.X, pt1.Y, IntPtr.Zero );
                    WIN32.LineTo( hDC, pt2.X, pt2.Y );
                    WIN32.SelectObject( hDC, pxPinn );
                    WIN32.DeleteObject( pxEsimene );
                }
                else if( o.GetType( ) == typeof( JELKOLMNURK ) )
                {
                    JELKOLMNURK el2 = o as JELKOLMNURK;
                    // A JELKOLMNURK becomes a closed three-point Polygon. Polygon also fills the
                    // interior with whatever brush is currently selected in the DC, and this
                    // branch does not choose that brush.
                    Point pt1 = new Point( el2.m_pt1.X * nSuum / 100, el2.m_pt1.Y * nSuum / 100 );
                    Point pt2 = new Point( el2.m_pt2.X * nSuum / 100, el2.m_pt2.Y * nSuum / 100 );
                    Point pt3 = new Point( el2.m_pt3.X * nSuum / 100, el2.m_pt3.Y * nSuum / 100 );
                    Color cl = el2.m_cl;

                    Int32 nPaksus = el2.m_nPaksus * nSuum / 100;
                    IntPtr pxEsimene = WIN32.CreatePen( WIN32.PenStyle.PS_SOLID, nPaksus,
                        (UInt32)ColorTranslator.ToWin32( cl ) );
                    IntPtr pxPinn = WIN32.SelectObject( hDC, pxEsimene );
                    WIN32.POINT[] ppt = new WIN32.POINT[3];
                    ppt[0] = new WIN32.POINT( pt1 );
                    ppt[1] = new WIN32.POINT( pt2 );
                    ppt[2] = new WIN32.POINT( pt3 );
                    WIN32.Polygon( hDC, ppt, 3 );
                    WIN32.SelectObject( hDC, pxPinn );
                    WIN32.DeleteObject( pxEsimene );
                }
                else if( o.GetType( ) == typeof( JELPEALDIS ) )
                {
                    JELPEALDIS el3 = o as JELPEALDIS;
                    // A JELPEALDIS draws m_strTekst on one line inside a box that starts at m_pt
                    // and has the scaled m_nLaius and m_nKõrgus. The font also comes from m_KIRI
                    // at the same zoom, so the text and its box scale together.
                    Point pt = new Point( el3.m_pt.X * nSuum / 100, el3.m_pt.Y * nSuum / 100 );
                    Color cl = el3.m_cl;

                    PKIRI kiri = el3.m_KIRI;
                    Int32 nLaius = (el3.m_nLaius * nSuum) / 100;
                    Int32 nKõrgus = (el3.m_nKõrgus * nSuum) / 100;
                    String strTekst = el3.m_strTekst;

                    Font font = kiri.TooKiri( nSuum );
                    // ToHfont creates a separate GDI font handle that the managed Font does not
                    // free. It is deselected and deleted with DeleteObject after drawing, and the
                    // Font itself is disposed separately.
                    IntPtr fonte = font.ToHfont( );
                    IntPtr fontPinn = WIN32.SelectObject( hDC, fonte );
                    // The text colour set here remains on the DC after this branch; nothing
                    // restores the previous colour.
                    WIN32.SetTextColor( hDC, ColorTranslator.ToWin32( cl ) );
                    WIN32.RECT rt = new WIN32.RECT( pt.X, pt.Y, pt.X + nLaius, pt.Y + nKõrgus );
                    // Without DT_NOCLIP, DrawText keeps the output inside rt, so text wider than
                    // the scaled box is cut off at its edge. The length passed is the string's
                    // character count.
                    WIN32.DrawText( hDC, strTekst, strTekst.Length, ref rt, (UInt32)( WIN32.DrawTextFormat.DT_SINGLELINE ) );
                    WIN32.SelectObject( hDC, fontPinn );
                    WIN32.DeleteObject( fonte );
                    font.Dispose( );
                }
                else if( o.GetType( ) == typeof( JELPILT ) )
                {
                    JELPILT el4 = o as JELPILT;
                    // A JELPILT copies m_bm into a new bitmap of the scaled size using GDI+. It
                    // then transfers that bitmap unchanged onto the DC through a compatible memory
                    // DC, so the scaling is done only by GDI+.
                    Point pt = new Point( el4.m_pt.X * nSuum / 100, el4.m_pt.Y * nSuum / 100 );

                    Int32 nLaius = (el4.m_nLaius * nSuum / 100);
                    Int32 nKõrgus = (el4.m_nKõrgus * nSuum / 100);
                    try
                    {
                        // Loome skaleeritud bitmapi
                        Bitmap bm = new Bitmap( el4.m_nLaius * nSuum / 100, el4.m_nKõrgus * nSuum / 100 );
                        Graphics gr = Graphics.FromImage( bm );
                        gr.DrawImage( el4.m_bm, new Rectangle( 0, 0, el4.m_nLaius * nSuum / 100, el4.m_nKõrgus * nSuum / 100 ) );

                        IntPtr hMem = WIN32.CreateCompatibleDC( hDC );
                        // GetHbitmap returns a new GDI bitmap owned by the caller. It is selected
                        // into hMem and copied to pt with SRCCOPY, then swapped back out for
                        // hOldBmp. Only after that is it deleted, together with the memory DC.
                        IntPtr hBmp = bm.GetHbitmap( );
                        IntPtr hOldBmp = WIN32.SelectObject( hMem, hBmp );
                        WIN32.BitBlt( hDC, pt.X, pt.Y, bm.Width, bm.Height, hMem,
                            0, 0, WIN32.TernaryRasterOperations.SRCCOPY );
                        WIN32.SelectObject( hMem, hOldBmp );
                        WIN32.DeleteObject( hBmp );
                        WIN32.DeleteDC( hMem );
                        gr.Dispose( );
                        bm.Dispose( );
                    }
                    catch
                    {
                    }
                }
                else if( o.GetType( ) == typeof( JELPUNKT ) )
                {
                    JELPUNKT el5 = o as JELPUNKT;
                    // A JELPUNKT is a filled disc whose bounding box reaches nPaksus past m_pt on
                    // every side, so its diameter is twice the scaled thickness. Example:
                    // m_nPaksus 3 at nSuum 200 scales to 6, giving a box from pt minus 6 to pt
                    // plus 6.
                    Point pt = new Point( el5.m_pt.X * nSuum / 100, el5.m_pt.Y * nSuum / 100 );
                    Color cl = el5.m_cl;

                    Int32 nPaksus = el5.m_nPaksus * nSuum / 100;
                    Int32 nLeft = pt.X - nPaksus, nTop = pt.Y - nPaksus;
                    Int32 nRight = pt.X + nPaksus, nBottom = pt.Y + nPaksus;
                    // The outline pen is fixed at width 1 at every zoom. The fill comes from the
                    // solid brush in the same colour that is built next and selected for the
                    // Ellipse call.
                    IntPtr pxEsimene = WIN32.CreatePen( WIN32.PenStyle.PS_SOLID, 1,
                        (UInt32)ColorTranslator.ToWin32( cl ) );
                    IntPtr pxPinn = WIN32.SelectObject( hDC, pxEsimene );
                    WIN32.LOGBRUSH brTuping;
                    brTuping = new WIN32.LOGBRUSH( );
                    brTuping.lbStyle = WIN32.BrushStyle.BS_SOLID;
                    brTuping.lbHatch = WIN32.HatchStyle.HS_HORIZONTAL;
                    brTuping.lbColor = (UInt32)ColorTranslator.ToWin32( cl );
                    IntPtr brTipp = WIN32.CreateBrushIndirect( ref brTuping );
                    IntPtr brPinn = WIN32.SelectObject( hDC, brTipp );
                    WIN32.Ellipse( hDC, nLeft, nTop, nRight, nBottom );
                    // Both the old pen and the old brush are put back before the pen and brush
                    // created here are deleted, so neither is still selected at deletion.
                    WIN32.SelectObject( hDC, pxPinn );
                    WIN32.DeleteObject( pxEsimene );
                    WIN32.SelectObject( hDC, brPinn );
                    WIN32.DeleteObject( brTipp );
                }
                else if( o.GetType( ) == typeof( JELRING ) )
                {
                    JELRING el6 = o as JELRING;
                    // A JELRING is an ellipse in the square of half-side m_nRaadius around m_pt,
                    // outlined with the scaled thickness; its interior is filled by the DC's
                    // current brush.
                    Point pt = new Point( el6.m_pt.X * nSuum / 100, el6.m_pt.Y * nSuum / 100 );
                    Color cl = el6.m_cl;

                    Int32 nPaksus = el6.m_nPaksus * nSuum / 100;
                    Int32 nRaadius = (el6.m_nRaadius * nSuum) / 100;
                    // Example: m_nRaadius 20 at nSuum 100 around m_pt (50,50) gives the box
                    // (30,30) to (70,70).
                    Int32 nLeft = pt.X - nRaadius, nTop = pt.Y - nRaadius;
                    Int32 nRight = pt.X + nRaadius, nBottom = pt.Y + nRaadius;
                    IntPtr pxEsimene = WIN32.CreatePen( WIN32.PenStyle.PS_SOLID, nPaksus,
                        (UInt32)ColorTranslator.ToWin32( cl ) );
                    IntPtr pxPinn = WIN32.SelectObject( hDC, pxEsimene );
                    WIN32.Ellipse( hDC, nLeft, nTop, nRight, nBottom );
                    WIN32.SelectObject( hDC, pxPinn );
                    WIN32.DeleteObject( pxEsimene );
                }
                else if( o.GetType( ) == typeof( JELRISTKÜLIK ) )
                {
                    JELRISTKÜLIK el7 = o as JELRISTKÜLIK;
                    // A JELRISTKÜLIK uses m_pt as its top-left corner and the scaled m_nLaius and
                    // m_nKõrgus as its extent. Rectangle fills it with the DC's current brush.
                    Point pt = new Point( el7.m_pt.X * nSuum / 100, el7.m_pt.Y * nSuum / 100 );
                    Color cl = el7.m_cl;

                    Int32 nPaksus = el7.m_nPaksus * nSuum / 100;
                    Int32 nLaius = (el7.m_nLaius * nSuum) / 100;
                    Int32 nKõrgus = (el7.m_nKõrgus * nSuum) / 100;
                    Int32 nVasak = pt.X, nÜlemine = pt.Y;
                    Int32 nParem = pt.X + nLaius, nAlumine = pt.Y + nKõrgus;
                    IntPtr pxEsimene = WIN32.CreatePen( WIN32.PenStyle.PS_SOLID, nPaksus,
                        (UInt32)ColorTranslator.ToWin32( cl ) );
                    IntPtr pxPinn = WIN32.SelectObject( hDC, pxEsimene );
                    WIN32.Rectangle( hDC, nVasak, nÜlemine, nParem, nAlumine );
                    WIN32.SelectObject( hDC, pxPinn );
                    WIN32.DeleteObject( pxEsimene );
                }
                else if( o.GetType( ) == typeof( JELROMB ) )
                {
                    JELROMB el9 = o as JELROMB;
                    // A JELROMB, like the JELRÖÖPKÜLIK and JELTRAPETS branches below, is a closed
                    // four-point Polygon traced in the order pt1, pt2, pt3, pt4. Only the stored
                    // points and their order decide the outline.
                    Point pt1 = new Point( el9.m_pt1.X * nSuum / 100, el9.m_pt1.Y * nSuum / 100 );
                    Point pt2 = new Point( el9.m_pt2.X * nSuum / 100, el9.m_pt2.Y * nSuum / 100 );
                    Point pt3 = new Point( el9.m_pt3.X * nSuum / 100, el9.m_pt3.Y * nSuum / 100 );
                    Point pt4 = new Point( el9.m_pt4.X * nSuum / 100, el9.m_pt4.Y * nSuum / 100 );
                    Color cl = el9.m_cl;

                    Int32 nPaksus = el9.m_nPaksus * nSuum / 100;
                    IntPtr pxEsimene = WIN32.CreatePen( WIN32.PenStyle.PS_SOLID, nPaksus,
                        (UInt32)ColorTranslator.ToWin32( cl ) );
                    IntPtr pxPinn = WIN32.SelectObject( hDC, pxEsimene );
                    WIN32.POINT[] ppt = new WIN32.POINT[4];
                    ppt[0] = new WIN32.POINT( pt1 );
                    ppt[1] = new WIN32.POINT( pt2 );
                    ppt[2] = new WIN32.POINT( pt3 );
                    ppt[3] = new WIN32.POINT( pt4 );
                    WIN32.Polygon( hDC, ppt, 4 );
                    WIN32.SelectObject( hDC, pxPinn );
                    WIN32.DeleteObject( pxEsimene );
                }
                else if( o.GetType( ) == typeof( JELRUUT ) )
                {
                    JELRUUT el10 = o as JELRUUT;
                    // A JELRUUT is a square centred on m_pt that reaches m_nServ in each
                    // direction, so its side is twice the scaled m_nServ. Example: m_nServ 10 at
                    // nSuum 100 around (40,40) gives (30,30) to (50,50).
                    Point pt = new Point( el10.m_pt.X * nSuum / 100, el10.m_pt.Y * nSuum / 100 );
                    Color cl = el10.m_cl;

                    Int32 nPaksus = el10.m_nPaksus * nSuum / 100;
                    Int32 nServ = (el10.m_nServ * nSuum) / 100;
                    Int32 nLeft = pt.X - nServ, nTop = pt.Y - nServ;
                    Int32 nRight = pt.X + nServ, nBottom = pt.Y + nServ;
                    IntPtr pxEsimene = WIN32.CreatePen( WIN32.PenStyle.PS_SOLID, nPaksus,
                        (UInt32)ColorTranslator.ToWin32( cl ) );
                    IntPtr pxPinn = WIN32.SelectObject( hDC, pxEsimene );
                    WIN32.Rectangle( hDC, nLeft, nTop, nRight, nBottom );
                    WIN32.SelectObject( hDC, pxPinn );
                    WIN32.DeleteObject( pxEsimene );
                }
                else if( o.GetType( ) == typeof( JELRÖÖPKÜLIK ) )
                {
                    JELRÖÖPKÜLIK el11 = o as JELRÖÖPKÜLIK;
                    Point pt1 = new Point( el11.m_pt1.X * nSuum / 100, el11.m_pt1.Y * nSuum / 100 );
                    Point pt2 = new Point( el11.m_pt2.X * nSuum / 100, el11.m_pt2.Y * nSuum / 100 );
                    Point pt3 = new Point( el11.m_pt3.X * nSuum / 100, el11.m_pt3.Y * nSuum / 100 );
                    Point pt4 = new Point( el11.m_pt4.X * nSuum / 100, el11.m_pt4.Y * nSuum / 100 );
                    Color cl = el11.m_cl;

                    Int32 nPaksus = el11.m_nPaksus * nSuum / 100;
                    IntPtr pxEsimene = WIN32.CreatePen( WIN32.PenStyle.PS_SOLID, nPaksus,
                        (UInt32)ColorTranslator.ToWin32( cl ) );
                    IntPtr pxPinn = WIN32.SelectObject( hDC, pxEsimene );
                    WIN32.POINT[] ppt = new WIN32.POINT[4];
                    ppt[0] = new WIN32.POINT( pt1 );
                    ppt[1] = new WIN32.POINT( pt2 );
                    ppt[2] = new WIN32.POINT( pt3 );
                    ppt[3] = new WIN32.POINT( pt4 );
                    WIN32.Polygon( hDC, ppt, 4 );
                    WIN32.SelectObject( hDC, pxPinn );
                    WIN32.DeleteObject( pxEsimene );
                }
                else if( o.GetType( ) == typeof( JELTRAPETS ) )
                {
                    JELTRAPETS el12 = o as JELTRAPETS;
                    Point pt1 = new Point( el12.m_pt1.X * nSuum / 100, el12.m_pt1.Y * nSuum / 100 );
                    Point pt2 = new Point( el12.m_pt2.X * nSuum / 100, el12.m_pt2.Y * nSuum / 100 );
                    Point pt3 = new Point( el12.m_pt3.X * nSuum / 100, el12.m_pt3.Y * nSuum / 100 );
                    Point pt4 = new Point( el12.m_pt4.X * nSuum / 100, el12.m_pt4.Y * nSuum / 100 );
                    Color cl = el12.m_cl;

                    Int32 nPaksus = el12.m_nPaksus * nSuum / 100;
                    IntPtr pxEsimene = WIN32.CreatePen( WIN32.PenStyle.PS_SOLID, nPaksus,
                        (UInt32)ColorTranslator.ToWin32( cl ) );
                    IntPtr pxPinn = WIN32.SelectObject( hDC, pxEsimene );
                    WIN32.POINT[] ppt = new WIN32.POINT[4];
                    ppt[0] = new WIN32.POINT( pt1 );
                    ppt[1] = new WIN32.POINT( pt2 );
                    ppt[2] = new WIN32.POINT( pt3 );
                    ppt[3] = new WIN32.POINT( pt4 );
                    WIN32.Polygon( hDC, ppt, 4 );
                    WIN32.SelectObject( hDC, pxPinn );
                    WIN32.DeleteObject( pxEsimene );
                }
            }
            if( bValitud )
            {
                // Selection is shown by combining the whole element area, measured from the
                // shifted origin, with the DC's current brush through PATINVERT, an XOR. Applying
                // it a second time brings back the original pixels.
                WIN32.PatBlt( hDC, 0, 0, TooLaius( nSuum ), TooKõrgus( nSuum ),
                    WIN32.TernaryRasterOperations.PATINVERT );
            }
            // Puts the DC back for the caller in three steps: the origin returns to 0,0, the clip
            // region is removed, and the regions this call created are freed.
            WIN32.SetWindowOrgEx( hDC, 0, 0, IntPtr.Zero );
            WIN32.SelectClipRgn( hDC, IntPtr.Zero );
            WIN32.SelectObject( hDC, hAknaRegioon );
            WIN32.DeleteObject( hRGN );
            WIN32.DeleteObject( hNewRGN );
        }
        //********************************************************************
        public void Säti( List<JELEMENT> arrELEMENT, Int32 nSuum )
        {
            // Replaces the content rather than adding to it. The list is cleared, then filled with
            // what each source element's Clone returns instead of with the source objects
            // themselves. Elements of a type outside the eleven branches are dropped.
            m_arrELEMENT.Clear( );
            for( Int32 i = 0; i < arrELEMENT.Count; i++ )
            {
                JELEMENT o = arrELEMENT[i];
                if( o.GetType( ) == typeof( JELJOON ) )
                {
                    JELJOON el8 = (JELJOON)( o as JELJOON ).Clone( );
                    m_arrELEMENT.Add( el8 );
                }
                else if( o.GetType( ) == typeof( JELRING ) )
                {
                    JELRING el6 = (JELRING)( o as JELRING ).Clone( );
                    m_arrELEMENT.Add( el6 );
                }
                else if( o.GetType( ) == typeof( JELRUUT ) )
                {
                    JELRUUT el10 = (JELRUUT)( o as JELRUUT ).Clone( );
                    m_arrELEMENT.Add( el10 );
                }
                else if( o.GetType( ) == typeof( JELKOLMNURK ) )
                {
                    JELKOLMNURK el2 = (JELKOLMNURK)( o as JELKOLMNURK ).Clone( );
                    m_arrELEMENT.Add( el2 );
                }
                else if( o.GetType( ) == typeof( JELPUNKT ) )
                {
                    JELPUNKT el5 = (JELPUNKT)( o as JELPUNKT ).Clone( );
                    m_arrELEMENT.Add( el5 );
                }
                else if( o.GetType( ) == typeof( JELPEALDIS ) )
                {
                    JELPEALDIS el3 = (JELPEALDIS)( o as JELPEALDIS ).Clone( );
                    m_arrELEMENT.Add( el3 );
                }
                else if( o.GetType( ) == typeof( JELRÖÖPKÜLIK ) )
                {
                    JELRÖÖPKÜLIK el4 = (JELRÖÖPKÜLIK)( o as JELRÖÖPKÜLIK ).Clone( );
                    m_arrELEMENT.Add( el4 );
                }
                else if( o.GetType( ) == typeof( JELRISTKÜLIK ) )
                {
                    JELRISTKÜLIK el7 = (JELRISTKÜLIK)( o as JELRISTKÜLIK ).Clone( );
                    m_arrELEMENT.Add( el7 );
                }
                else if( o.GetType( ) == typeof( JELROMB ) )
                {
                    JELROMB el9 = (JELROMB)( o as JELROMB ).Clone( );
                    m_arrELEMENT.Add( el9 );
                }
                else if( o.GetType( ) == typeof( JELTRAPETS ) )
                {
                    JELTRAPETS el11 = (JELTRAPETS)( o as JELTRAPETS ).Clone( );
                    m_arrELEMENT.Add( el11 );
                }
                else if( o.GetType( ) == typeof( JELPILT ) )
                {
                    JELPILT el12 = (JELPILT)( o as JELPILT ).Clone( );
                    m_arrELEMENT.Add( el12 );
                }
            }
        }
        //********************************************************************
        public Object Clone( )
        // Joonise objekti kloonimine
        // Väljund:
        // kloonitud element
        {
            // MemberwiseClone copies field values, so without the next steps the copy would share
            // m_arrELEMENT with this object. Assigning a fresh list before adding is what keeps
            // additions or removals in one from showing in the other. Other reference-type fields
            // are still shared as references.
            Object oClone = this.MemberwiseClone( );
            ELJOONIS el14 = oClone as ELJOONIS;
            el14.m_arrELEMENT = new List<JELEMENT>( );
            for( Int32 i = 0; i < m_arrELEMENT.Count; i++ )
            {
                JELEMENT o = m_arrELEMENT[i];
                // Each element is copied through its own Clone. An element whose exact type is not
                // listed here is left out, so the copy can hold fewer elements than the original.
                if( o.GetType( ) == typeof( JELJOON ) )
                {
                    JELJOON el8 = (JELJOON)( o as JELJOON ).Clone( );
                    el14.m_arrELEMENT.Add( el8 );
                }
                else if( o.GetType( ) == typeof( JELRING ) )
                {
                    JELRING el6 = (JELRING)( o as JELRING ).Clone( );
                    el14.m_arrELEMENT.Add( el6 );
                }
                else if( o.GetType( ) == typeof( JELRUUT ) )
                {
                    JELRUUT el10 = (JELRUUT)( o as JELRUUT ).Clone( );
                    el14.m_arrELEMENT.Add( el10 );
                }
                else if( o.GetType( ) == typeof( JELKOLMNURK ) )
                {
                    JELKOLMNURK el2 = (JELKOLMNURK)( o as JELKOLMNURK ).Clone( );
                    el14.m_arrELEMENT.Add( el2 );
                }
                else if( o.GetType( ) == typeof( JELPUNKT ) )
                {
                    JELPUNKT el5 = (JELPUNKT)( o as JELPUNKT ).Clone( );
                    el14.m_arrELEMENT.Add( el5 );
                }
                else if( o.GetType( ) == typeof( JELPEALDIS ) )
                {
                    JELPEALDIS el3 = (JELPEALDIS)( o as JELPEALDIS ).Clone( );
                    el14.m_arrELEMENT.Add( el3 );
                }
                else if( o.GetType( ) == typeof( JELRÖÖPKÜLIK ) )
                {
                    JELRÖÖPKÜLIK el4 = (JELRÖÖPKÜLIK)( o as JELRÖÖPKÜLIK ).Clone( );
                    el14.m_arrELEMENT.Add( el4 );
                }
                else if( o.GetType( ) == typeof( JELROMB ) )
                {
                    JELROMB el9 = (JELROMB)( o as JELROMB ).Clone( );
                    el14.m_arrELEMENT.Add( el9 );
                }
                else if( o.GetType( ) == typeof( JELRISTKÜLIK ) )
                {
                    JELRISTKÜLIK el7 = (JELRISTKÜLIK)( o as JELRISTKÜLIK ).Clone( );
                    el14.m_arrELEMENT.Add( el7 );
                }
                else if( o.GetType( ) == typeof( JELTRAPETS ) )
                {
                    JELTRAPETS el11 = (JELTRAPETS)( o as JELTRAPETS ).Clone( );
                    el14.m_arrELEMENT.Add( el11 );
                }
                else if( o.GetType( ) == typeof( JELPILT ) )
                {
                    JELPILT el12 = (JELPILT)( o as JELPILT ).Clone( );
                    el14.m_arrELEMENT.Add( el12 );
                }
            }
            // Returns the same object as el14, typed as Object to match ICloneable.
            return oClone;
        }
        //********************************************************************
        public void SätiSisust( String str )
        {
            // Parses the layout TooSisu writes: fields split on the first character of
            // ERA.g_strINF, with field 8 holding the element list. Element payloads must not
            // contain that character, or the list field is cut short. Int32.Parse and Enum.Parse
            // throw on malformed text, and fewer than nine fields throws when indexing.
            String[] strInfo = (String[])str.Split( ERA.g_strINF[0] );
            SätiX( Int32.Parse( strInfo[0] ) );
            SätiY( Int32.Parse( strInfo[1] ) );
            SätiLaius( Int32.Parse( strInfo[2] ) );
            SätiKõrgus( Int32.Parse( strInfo[3] ) );
            m_TÄIDIS.SätiÄär( Int32.Parse( strInfo[4] ) );
            m_SERV.SätiÄär( Int32.Parse( strInfo[5] ) );
            m_nServVärv = Int32.Parse( strInfo[6] );
            // Enum.Parse expects a member name, which is what m_MÄHKIMINE.ToString() writes in
            // TooSisu.
            m_MÄHKIMINE = (MÄHKIMINE)Enum.Parse( typeof( MÄHKIMINE ), (String)strInfo[7] );
            // TooSisu ends every element with g_strEL, so splitting leaves a trailing empty piece,
            // which the loop bound skips. Example: two elements give three pieces, and the loop
            // reads pieces 0 and 1.
            String[] strEL = (String[])strInfo[8].Split( ERA.g_strEL[0] );
            // Parsed elements are appended to whatever m_arrELEMENT already holds; the list is not
            // cleared here.
            for( Int32 i = 0; i < strEL.Length - 1; i++ )
            {
                // Each piece is a type code and a payload, split on the first character of g_strN.
                // The codes 1 to 11 must match the numbers TooSisu writes, and an unknown code is
                // skipped.
                String[] strND = (String[])strEL[i].Split( ERA.g_strN[0] );
                if( strND[0] == "1" )
                {
                    JELJOON el8 = new JELJOON( );
                    el8.SätiSisust( strND[1] );
                    m_arrELEMENT.Add( el8 );
                }
                else if( strND[0] == "2" )
                {
                    JELRING el6 = new JELRING( );
                    el6.SätiSisust( strND[1] );
                    m_arrELEMENT.Add( el6 );
                }
                else if( strND[0] == "3" )
                {
                    JELRUUT el10 = new JELRUUT( );
                    el10.SätiSisust( strND[1] );
                    m_arrELEMENT.Add( el10 );
                }
                else if( strND[0] == "4" )
                {
                    JELKOLMNURK el2 = new JELKOLMNURK( );
                    el2.SätiSisust( strND[1] );
                    m_arrELEMENT.Add( el2 );
                }
                else if( strND[0] == "5" )
                {
                    JELPUNKT el5 = new JELPUNKT( );
                    el5.SätiSisust( strND[1] );
                    m_arrELEMENT.Add( el5 );
                }
                else if( strND[0] == "6" )
                {
                    JELPEALDIS el3 = new JELPEALDIS( );
                    el3.SätiSisust( strND[1] );
                    m_arrELEMENT.Add( el3 );
                }
                else if( strND[0] == "7" )
                {
                    JELRÖÖPKÜLIK el4 = new JELRÖÖPKÜLIK( );
                    el4.SätiSisust( strND[1] );
                    m_arrELEMENT.Add( el4 );
                }
                else if( strND[0] == "8" )
                {
                    JELRISTKÜLIK el7 = new JELRISTKÜLIK( );
                    el7.SätiSisust( strND[1] );
                    m_arrELEMENT.Add( el7 );
                }
                else if( strND[0] == "9" )
                {
                    JELROMB el9 = new JELROMB( );
                    el9.SätiSisust( strND[1] );
                    m_arrELEMENT.Add( el9 );
                }
                else if( strND[0] == "10" )
                {
                    JELTRAPETS el11 = new JELTRAPETS( );
                    el11.SätiSisust( strND[1] );
                    m_arrELEMENT.Add( el11 );
                }
                else if( strND[0] == "11" )
                {
                    JELPILT el12 = new JELPILT( );
                    el12.SätiSisust( strND[1] );
                    m_arrELEMENT.Add( el12 );
                }
            }
        }
        //********************************************************************
        public String TooSisu( )
        {
            // Builds the text SätiSisust reads back. It starts with eight header fields, measured
            // at zoom 100, each followed by g_strINF. One entry per element follows: type code,
            // g_strN, the element's own TooSisu, then g_strEL. Example: a drawing with one JELJOON
            // ends with "1", g_strN, that element's text and g_strEL.
            String str = "";
            str = str + TooX( 100 ).ToString( ) + ERA.g_strINF +
                TooY( 100 ).ToString( ) + ERA.g_strINF +
                TooLaius( 100 ).ToString( ) + ERA.g_strINF +
                TooKõrgus( 100 ).ToString( ) + ERA.g_strINF +
                m_TÄIDIS.TooÄär( 100 ).ToString( ) + ERA.g_strINF +
                m_SERV.TooÄär( 100 ).ToString( ) + ERA.g_strINF +
                m_nServVärv.ToString( ) + ERA.g_strINF +
                m_MÄHKIMINE.ToString( ) + ERA.g_strINF;
            for( Int32 i = 0; i < m_arrELEMENT.Count; i++ )
            {
                JELEMENT o = m_arrELEMENT[i];
                // The numbering written here is the file format: 1 JELJOON, 2 JELRING, 3 JELRUUT,
                // 4 JELKOLMNURK, 5 JELPUNKT, 6 JELPEALDIS, 7 JELRÖÖPKÜLIK, 8 JELRISTKÜLIK, 9
                // JELROMB, 10 JELTRAPETS, 11 JELPILT. Changing a number breaks reading previously
                // written text. Elements of any other type add nothing to the string.
                if( o.GetType( ) == typeof( JELJOON ) )
                {
                    JELJOON el8 = o as JELJOON;
                    str = str + ((Int32)1).ToString( ) + ERA.g_strN +
                        el8.TooSisu( ) + ERA.g_strEL;
                }
                else if( o.GetType( ) == typeof( JELRING ) )
                {
                    JELRING el6 = o as JELRING;
                    str = str + ( (Int32)2 ).ToString( ) + ERA.g_strN +
                        el6.TooSisu( ) + ERA.g_strEL;
                }
                else if( o.GetType( ) == typeof( JELRUUT ) )
                {
                    JELRUUT el10 = o as JELRUUT;
                    str = str + ( (Int32)3 ).ToString( ) + ERA.g_strN +
                        el10.TooSisu( ) + ERA.g_strEL;
                }
                else if( o.GetType( ) == typeof( JELKOLMNURK ) )
                {
                    JELKOLMNURK el2 = o as JELKOLMNURK;
                    str = str + ( (Int32)4 ).ToString( ) + ERA.g_strN +
                        el2.TooSisu( ) + ERA.g_strEL;
                }
                else if( o.GetType( ) == typeof( JELPUNKT ) )
                {
                    JELPUNKT el5 = o as JELPUNKT;
                    str = str + ( (Int32)5 ).ToString( ) + ERA.g_strN +
                        el5.TooSisu( ) + ERA.g_strEL;
                }
                else if( o.GetType( ) == typeof( JELPEALDIS ) )
                {
                    JELPEALDIS el3 = o as JELPEALDIS;
                    str = str + ( (Int32)6 ).ToString( ) + ERA.g_strN +
                        el3.TooSisu( ) + ERA.g_strEL;
                }
                else if( o.GetType( ) == typeof( JELRÖÖPKÜLIK ) )
                {
                    JELRÖÖPKÜLIK el4 = o as JELRÖÖPKÜLIK;
                    str = str + ( (Int32)7 ).ToString( ) + ERA.g_strN +
                        el4.TooSisu( ) + ERA.g_strEL;
                }
                else if( o.GetType( ) == typeof( JELRISTKÜLIK ) )
                {
                    JELRISTKÜLIK el7 = o as JELRISTKÜLIK;
                    str = str + ( (Int32)8 ).ToString( ) + ERA.g_strN +
                        el7.TooSisu( ) + ERA.g_strEL;
                }
                else if( o.GetType( ) == typeof( JELROMB ) )
                {
                    JELROMB el9 = o as JELROMB;
                    str = str + ( (Int32)9 ).ToString( ) + ERA.g_strN +
                        el9.TooSisu( ) + ERA.g_strEL;
                }
                else if( o.GetType( ) == typeof( JELTRAPETS ) )
                {
                    JELTRAPETS el11 = o as JELTRAPETS;
                    str = str + ( (Int32)10 ).ToString( ) + ERA.g_strN +
                        el11.TooSisu( ) + ERA.g_strEL;
                }
                else if( o.GetType( ) == typeof( JELPILT ) )
                {
                    JELPILT el12 = o as JELPILT;
                    str = str + ( (Int32)11 ).ToString( ) + ERA.g_strN +
                        el12.TooSisu( ) + ERA.g_strEL;
                }
            }
            return str;
        }
        //********************************************************************
        public void AutoSuurus( Int32 nSuum )
        {
            // Fits the stored size to the content. It tracks the largest right and bottom extent
            // over all elements in stored, unzoomed units, starting from 0, so content at negative
            // coordinates adds nothing on the left or top.
            Size size = new Size( 0, 0 );

            for( Int32 i = 0; i < m_arrELEMENT.Count; i++ )
            {
                JELEMENT o = m_arrELEMENT[i];
                if( o.GetType( ) == typeof( JELJOON ) )
                {
                    JELJOON el8 = o as JELJOON;
                    // Point-based shapes extend each of their points by the element's thickness.
                    // Example: a JELJOON from (5,10) to (60,40) with m_nPaksus 2 reaches 62 by 42.
                    if( size.Width < el8.m_pt1.X + el8.m_nPaksus ) size.Width = el8.m_pt1.X + el8.m_nPaksus;
                    if( size.Height < el8.m_pt1.Y + el8.m_nPaksus ) size.Height = el8.m_pt1.Y + el8.m_nPaksus;
                    if( size.Width < el8.m_pt2.X + el8.m_nPaksus ) size.Width = el8.m_pt2.X + el8.m_nPaksus;
                    if( size.Height < el8.m_pt2.Y + el8.m_nPaksus ) size.Height = el8.m_pt2.Y + el8.m_nPaksus;
                }
                else if( o.GetType( ) == typeof( JELRING ) )
                {
                    JELRING el6 = o as JELRING;
                    // Centre-based shapes reach the centre plus their radius or m_nServ plus the
                    // thickness. Example: a JELRING at (50,50) with radius 20 and thickness 2
                    // reaches 72 in both directions.
                    if( size.Width < el6.m_pt.X + el6.m_nRaadius + el6.m_nPaksus ) size.Width = el6.m_pt.X + el6.m_nRaadius + el6.m_nPaksus;
                    if( size.Height < el6.m_pt.Y + el6.m_nRaadius + el6.m_nPaksus ) size.Height = el6.m_pt.Y + el6.m_nRaadius + el6.m_nPaksus;
                }
                else if( o.GetType( ) == typeof( JELRUUT ) )
                {
                    JELRUUT el10 = o as JELRUUT;
                    if( size.Width < el10.m_pt.X + el10.m_nServ + el10.m_nPaksus ) size.Width = el10.m_pt.X + el10.m_nServ + el10.m_nPaksus;
                    if( size.Height < el10.m_pt.Y + el10.m_nServ + el10.m_nPaksus ) size.Height = el10.m_pt.Y + el10.m_nServ + el10.m_nPaksus;
                }
                else if( o.GetType( ) == typeof( JELKOLMNURK ) )
                {
                    JELKOLMNURK el2 = o as JELKOLMNURK;
                    if( size.Width < el2.m_pt1.X + el2.m_nPaksus ) size.Width = el2.m_pt1.X + el2.m_nPaksus;
                    if( size.Height < el2.m_pt1.Y + el2.m_nPaksus ) size.Height = el2.m_pt1.Y + el2.m_nPaksus;
                    if( size.Width < el2.m_pt2.X + el2.m_nPaksus ) size.Width = el2.m_pt2.X + el2.m_nPaksus;
                    if( size.Height < el2.m_pt2.Y + el2.m_nPaksus ) size.Height = el2.m_pt2.Y + el2.m_nPaksus;
                    if( size.Width < el2.m_pt3.X + el2.m_nPaksus ) size.Width = el2.m_pt3.X + el2.m_nPaksus;
                    if( size.Height < el2.m_pt3.Y + el2.m_nPaksus ) size.Height = el2.m_pt3.Y + el2.m_nPaksus;
                }
                else if( o.GetType( ) == typeof( JELPUNKT ) )
                {
                    JELPUNKT el5 = o as JELPUNKT;
                    if( size.Width < el5.m_pt.X + el5.m_nPaksus ) size.Width = el5.m_pt.X + el5.m_nPaksus;
                    if( size.Height < el5.m_pt.Y + el5.m_nPaksus ) size.Height = el5.m_pt.Y + el5.m_nPaksus;
                }
                else if( o.GetType( ) == typeof( JELPEALDIS ) )
                {
                    JELPEALDIS el3 = o as JELPEALDIS;
                    // Box-based elements, such as JELPEALDIS here and JELRISTKÜLIK and JELPILT
                    // below, reach their origin plus width and height, with no thickness added.
                    if( size.Width < el3.m_pt.X + el3.m_nLaius ) size.Width = el3.m_pt.X + el3.m_nLaius;
                    if( size.Height < el3.m_pt.Y + el3.m_nKõrgus ) size.Height = el3.m_pt.Y + el3.m_nKõrgus;
                }
                else if( o.GetType( ) == typeof( JELRÖÖPKÜLIK ) )
                {
                    JELRÖÖPKÜLIK el4 = o as JELRÖÖPKÜLIK;
                    if( size.Width < el4.m_pt1.X + el4.m_nPaksus ) size.Width = el4.m_pt1.X + el4.m_nPaksus;
                    if( size.Height < el4.m_pt1.Y + el4.m_nPaksus ) size.Height = el4.m_pt1.Y + el4.m_nPaksus;
                    if( size.Width < el4.m_pt2.X + el4.m_nPaksus ) size.Width = el4.m_pt2.X + el4.m_nPaksus;
                    if( size.Height < el4.m_pt2.Y + el4.m_nPaksus ) size.Height = el4.m_pt2.Y + el4.m_nPaksus;
                    if( size.Width < el4.m_pt3.X + el4.m_nPaksus ) size.Width = el4.m_pt3.X + el4.m_nPaksus;
                    if( size.Height < el4.m_pt3.Y + el4.m_nPaksus ) size.Height = el4.m_pt3.Y + el4.m_nPaksus;
                    if( size.Width < el4.m_pt4.X + el4.m_nPaksus ) size.Width = el4.m_pt4.X + el4.m_nPaksus;
                    if( size.Height < el4.m_pt4.Y + el4.m_nPaksus ) size.Height = el4.m_pt4.Y + el4.m_nPaksus;
                }
                else if( o.GetType( ) == typeof( JELRISTKÜLIK ) )
                {
                    JELRISTKÜLIK el7 = o as JELRISTKÜLIK;
                    if( size.Width < el7.m_pt.X + el7.m_nLaius ) size.Width = el7.m_pt.X + el7.m_nLaius;
                    if( size.Height < el7.m_pt.Y + el7.m_nKõrgus ) size.Height = el7.m_pt.Y + el7.m_nKõrgus;
                }
                else if( o.GetType( ) == typeof( JELROMB ) )
                {
                    JELROMB el9 = o as JELROMB;
                    if( size.Width < el9.m_pt1.X + el9.m_nPaksus ) size.Width = el9.m_pt1.X + el9.m_nPaksus;
                    if( size.Height < el9.m_pt1.Y + el9.m_nPaksus ) size.Height = el9.m_pt1.Y + el9.m_nPaksus;
                    if( size.Width < el9.m_pt2.X + el9.m_nPaksus ) size.Width = el9.m_pt2.X + el9.m_nPaksus;
                    if( size.Height < el9.m_pt2.Y + el9.m_nPaksus ) size.Height = el9.m_pt2.Y + el9.m_nPaksus;
                    if( size.Width < el9.m_pt3.X + el9.m_nPaksus ) size.Width = el9.m_pt3.X + el9.m_nPaksus;
                    if( size.Height < el9.m_pt3.Y + el9.m_nPaksus ) size.Height = el9.m_pt3.Y + el9.m_nPaksus;
                    if( size.Width < el9.m_pt4.X + el9.m_nPaksus ) size.Width = el9.m_pt4.X + el9.m_nPaksus;
                    if( size.Height < el9.m_pt4.Y + el9.m_nPaksus ) size.Height = el9.m_pt4.Y + el9.m_nPaksus;
                }
                else if( o.GetType( ) == typeof( JELTRAPETS ) )
                {
                    JELTRAPETS el11 = (JELTRAPETS)(o as JELTRAPETS).Clone( );
                    if( size.Width < el11.m_pt1.X + el11.m_nPaksus ) size.Width = el11.m_pt1.X + el11.m_nPaksus;
                    if( size.Height < el11.m_pt1.Y + el11.m_nPaksus ) size.Height = el11.m_pt1.Y + el11.m_nPaksus;
                    if( size.Width < el11.m_pt2.X + el11.m_nPaksus ) size.Width = el11.m_pt2.X + el11.m_nPaksus;
                    if( size.Height < el11.m_pt2.Y + el11.m_nPaksus ) size.Height = el11.m_pt2.Y + el11.m_nPaksus;
                    if( size.Width < el11.m_pt3.X + el11.m_nPaksus ) size.Width = el11.m_pt3.X + el11.m_nPaksus;
                    if( size.Height < el11.m_pt3.Y + el11.m_nPaksus ) size.Height = el11.m_pt3.Y + el11.m_nPaksus;
                    if( size.Width < el11.m_pt4.X + el11.m_nPaksus ) size.Width = el11.m_pt4.X + el11.m_nPaksus;
                    if( size.Height < el11.m_pt4.Y + el11.m_nPaksus ) size.Height = el11.m_pt4.Y + el11.m_nPaksus;
                }
                else if( o.GetType( ) == typeof( JELPILT ) )
                {
                    JELPILT el12 = o as JELPILT;
                    if( size.Width < el12.m_pt.X + el12.m_nLaius ) size.Width = el12.m_pt.X + el12.m_nLaius;
                    if( size.Height < el12.m_pt.Y + el12.m_nKõrgus ) size.Height = el12.m_pt.Y + el12.m_nKõrgus;
                }
            }

            // The content size is at least 10 by 10, so an empty list still yields a 10 by 10 area
            // before ArvutaSuurus adds the m_SERV and m_TÄIDIS amounts.
            if( size.Width < 10 ) size.Width = 10;
            if( size.Height < 10 ) size.Height = 10;
            ArvutaSuurus( size.Width, size.Height );
        }
        //********************************************************************
    }
}
