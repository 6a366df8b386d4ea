/*
 * Edits a list of JELEMENT shapes inside a JoonisVaade surface with two scroll bars, drawing each
 * frame into an off-screen bitmap first. Shapes are stored in model units; drawing and hit tests
 * scale them by m_nSuum / 100 and subtract the scroll positions. Selection is a list of indexes
 * into m_arrELEMENT, and edits end in Värskenda, which recomputes scroll ranges, renders via
 * Joonista and updates the host form. Edits are framed by KoopiaMiinus before and KoopiaPluss
 * after, and undo and redo move those snapshot pairs between lists. The public HiirAlla,
 * HiirLiiguta and HiirÜles share drag state across one press, its moves and the release.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using EvtaRix.dokument;
using EvtaRix.objekt;

namespace EvtaRix.boks.graafika
{
    public partial class JoonisÜmbris : Control
    {
        #region Liikmed

        /// <summary>
        /// Omamaailm
        /// </summary>
        private JoonisVaade m_cVaade;

        /// <summary>
        /// Horisontaalne kerimisriba
        /// </summary>
        private HScrollBar m_cHoriKerimisriba;

        /// <summary>
        /// Vertikaalne kerimisriba
        /// </summary>
        private VScrollBar m_cVertKerimisriba;

        /// <summary>
        /// Elementide loend
        /// </summary>
        public List<JELEMENT> m_arrELEMENT;

        /// <summary>
        /// Jooniseakna suum
        /// </summary>
        private int m_nSuum;

        /// <summary>
        /// Valitud elementide indeksid elementide loendis
        /// </summary>
        private List<int> m_arrValitud;

        /// <summary>
        /// Bitmäpp joonise vaatega samasuurune
        /// </summary>
        private Bitmap m_bmGraafika;

        /// <summary>
        /// Graafika pind
        /// </summary>
        private Graphics m_gGraafika;

        /// <summary>
        /// Lohistamise alguspunkt
        /// </summary>
        private Point m_ptLohistamine;

        /// <summary>
        /// Lohistame kujundit hiire abil viimati alla vajutamise järel
        /// </summary>
        private bool m_bLohista;

        /// <summary>
        /// Elemendi indeks loendist, mille küljest parajasti lohistatakse
        /// </summary>
        private int m_nLohistaElement;

        /// <summary>
        /// Elemendi ruut, mida parajasti lohistatakse
        /// </summary>
        private int m_nLohistaRuut;

        /// <summary>
        /// Viimasele tegevusele eelnenud koopiad
        /// </summary>
        public List<JKOOPIA> m_arrTAGASIVÕTMAmiinus;

        /// <summary>
        /// Viimase tegevuse tagant koopiad
        /// </summary>
        private List<JKOOPIA> m_arrTAGASIVÕTMApluss;

        /// <summary>
        /// Viimasele tegevusele eelnenud koopiad
        /// </summary>
        public List<JKOOPIA> m_arrUUESTITEGEMAmiinus;

        /// <summary>
        /// Viimase tegevuse tagant koopiad
        /// </summary>
        private List<JKOOPIA> m_arrUUESTITEGEMApluss;

        /// <summary>
        /// Mitu koopiat maksimaalselt võib olla
        /// </summary>
        private int m_nMaksKoopia;

        #endregion Liikmed

        #region Konstruktor

        /// <summary>
        /// Uus joonisümbris
        /// </summary>
        public JoonisÜmbris()
        {
            // Every collection is created before anything can use it, because the Värskenda call
            // near the end of this constructor already walks m_arrELEMENT and m_arrValitud and
            // would throw on a null list.
            m_arrELEMENT = new List<JELEMENT>();
            // Zoom is a percentage: 100 means one model unit is one pixel. Every draw, bounds
            // calculation and hit test computes value * m_nSuum / 100 with integer division, and
            // mouse deltas are converted back with * 100 / m_nSuum.
            m_nSuum = 100;
            m_arrValitud = new List<int>();
            m_bLohista = false;
            // A 1x1 placeholder bitmap and its Graphics keep the off-screen buffer non-null until
            // Küljenda replaces both with a pair the size of the view. Joonista draws into this
            // buffer and Värskenda copies it to the view.
            m_bmGraafika = new Bitmap(1, 1);
            m_gGraafika = Graphics.FromImage(m_bmGraafika);
            m_cVaade = new JoonisVaade();
            m_cHoriKerimisriba = new HScrollBar();
            m_cVertKerimisriba = new VScrollBar();
            m_arrTAGASIVÕTMAmiinus = new List<JKOOPIA>();
            m_arrTAGASIVÕTMApluss = new List<JKOOPIA>();
            m_arrUUESTITEGEMAmiinus = new List<JKOOPIA>();
            m_arrUUESTITEGEMApluss = new List<JKOOPIA>();
            // m_nMaksKoopia caps each of the four snapshot lists at 99 entries. When a list has
            // reached that count, its oldest entry at index 0 is removed before a new one is
            // appended.
            m_nMaksKoopia = 99;

            // The view and both scroll bars become child controls here, but their bounds are set
            // only in Küljenda, which runs from the Layout and Resize handlers attached below.
            Controls.Add(m_cVaade);
            Controls.Add(m_cHoriKerimisriba);
            Controls.Add(m_cVertKerimisriba);
            // This first refresh runs before the Layout handler is attached and while the child
            // controls still have default sizes. The scroll ranges it sets are therefore
            // provisional until Küljenda and later refreshes recompute them.
            Värskenda(true, true);

            // Layout and Resize both route to Küljenda, so the view, the scroll bars and the
            // off-screen bitmap follow every change of the control's client area.
            Layout += new LayoutEventHandler(JoonisÜmbris_Layout);
            Resize += new EventHandler(JoonisÜmbris_Resize);
            // KeyDown reaches KlahvAlla for keys that IsInputKey accepts, including the arrows,
            // Escape and Tab, which WinForms would otherwise use for focus navigation.
            KeyDown += new KeyEventHandler(JoonisÜmbris_KeyDown);
            GotFocus += new EventHandler(JoonisÜmbris_GotFocus);
            LostFocus += new EventHandler(JoonisÜmbris_LostFocus);

            // Scrolling needs no stored offset: Joonista and the hit tests read the scroll bars'
            // Value directly each time they run, so a scroll event only has to redraw.
            m_cHoriKerimisriba.Scroll += new ScrollEventHandler(M_cHoriKerimisriba_Scroll);
            m_cVertKerimisriba.Scroll += new ScrollEventHandler(M_cVertKerimisriba_Scroll);
        }

        #endregion Konstruktor

        #region Tapahtumad

        /// <summary>
        /// Vertikaalset kerimisriba kasutatakse
        /// </summary>
        private void M_cVertKerimisriba_Scroll(object sender, ScrollEventArgs e)
        {
            // Värskenda(false, false) keeps the current scroll ranges and does not move the scroll
            // position; it only renders the frame again at the new Value.
            Värskenda(false, false);
        }

        /// <summary>
        /// Horisontaalset kerimisriba kasutatakse
        /// </summary>
        private void M_cHoriKerimisriba_Scroll(object sender, ScrollEventArgs e)
        {
            Värskenda(false, false);
        }

        /// <summary>
        /// Kontroll on hiljuti fookust kaotanud
        /// </summary>
        private void JoonisÜmbris_LostFocus(object sender, EventArgs e)
        {
            // Focus gain and loss both repaint without touching the scroll ranges; none of the
            // drawing code reads the focus state, so this only refreshes the current frame.
            Värskenda(false, false);
        }

        /// <summary>
        /// Kontroll on hiljuti fookust saanud
        /// </summary>
        private void JoonisÜmbris_GotFocus(object sender, EventArgs e)
        {
            Värskenda(false, false);
        }

        /// <summary>
        /// Klahvi all hoidmine
        /// </summary>
        private void JoonisÜmbris_KeyDown(object sender, KeyEventArgs e)
        {
            // Only the key code is passed on and the modifier bits are dropped, so Shift+Arrow
            // acts exactly like a plain arrow in KlahvAlla.
            KlahvAlla(e.KeyCode);
        }

        /// <summary>
        /// Kontroll on muutnud suurust
        /// </summary>
        private void JoonisÜmbris_Resize(object sender, EventArgs e)
        {
            // Küljenda lays out the children and rebuilds the buffer but does not call Värskenda,
            // so the new buffer gets its content at the next refresh.
            Küljenda();
        }

        /// <summary>
        /// Kontroll on muutnud oma paigutust
        /// </summary>
        private void JoonisÜmbris_Layout(object sender, LayoutEventArgs e)
        {
            Küljenda();
        }

        #endregion Tapahtumad
        
        #region Metoodid

        /// <summary>
        /// Klahvi all hoidmine
        /// </summary>
        private void KlahvAlla(Keys klahv)
        {
            // Arrow keys move the selection by one model unit per press, which is m_nSuum / 100
            // pixels on screen, for example 2 pixels at 200 %. With nothing selected,
            // KujundLiiguta still records a snapshot pair with no change in between.
            switch (klahv)
            {
                case Keys.Down:
                    // Värskenda(true, true) recomputes the scroll ranges, because the drawing may
                    // have grown past its old extent, and then scrolls the selection into view
                    // when exactly one element is selected.
                    KujundLiiguta(0, 1);
                    Värskenda(true, true);
                    break;
                case Keys.Escape:
                    // Escape only clears the selection; no snapshot is taken because the elements
                    // are unchanged. The following Värskenda hides the host's tool strip through
                    // NäitaRiistaAken, since the selection count is no longer one.
                    m_arrValitud.Clear();
                    Värskenda(false, false);
                    break;
                case Keys.Left:
                    KujundLiiguta(-1, 0);
                    Värskenda(true, true);
                    break;
                case Keys.Right:
                    KujundLiiguta(1, 0);
                    Värskenda(true, true);
                    break;
                case Keys.Tab:
                    // Tab cycles the selection only when exactly one element is selected; with
                    // none or several selected it does nothing.
                    if (m_arrValitud.Count == 1)
                    {
                        // The next index wraps to 0 after the last element. With 3 elements and
                        // index 2 selected, j becomes 3, exceeds Count - 1 = 2 and resets to 0.
                        int j = m_arrValitud[0] + 1;
                        if (j > (m_arrELEMENT.Count - 1))
                        {
                            j = 0;
                        }
                        m_arrValitud[0] = j;
                        // Värskenda(false, true) leaves the scroll ranges alone but scrolls so
                        // that the newly selected element becomes visible.
                        Värskenda(false, true);
                    }
                    break;
                case Keys.Up:
                    KujundLiiguta(0, -1);
                    Värskenda(true, true);
                    break;
                // RedigeeriKustuta takes its own snapshot pair and refreshes the view, so the
                // Delete key needs nothing else.
                case Keys.Delete:
                    RedigeeriKustuta();
                    break;
            }
        }

        /// <summary>
        /// Kas antud klahv on see, mida kontroll konkreetselt soovib või võib teiste kontrollide
        /// jaoks mõeldud sündmuste esile kutsuda?
        /// </summary>
        protected override bool IsInputKey(Keys keyData)
        {
            // Kas nooleklahv?
            switch (keyData &= ~Keys.Shift)
            {
                // Shift is stripped from keyData before matching, so Shift+Tab and Shift+arrows
                // hit these cases too. Returning true makes WinForms deliver these keys to KeyDown
                // instead of using them to move focus.
                case Keys.Left:
                case Keys.Right:
                case Keys.Up:
                case Keys.Down:
                case Keys.Escape:
                case Keys.Tab: return true;
                // Every other key goes to the base implementation with the Shift bit already
                // removed, because the switch expression assigned the stripped value back into
                // keyData.
                default: return base.IsInputKey(keyData);
            }
        }

        /// <summary>
        /// Liigutada kujundit
        /// </summary>
        /// <param name="nxMuutus">Nihe X-teljel</param>
        /// <param name="nyMuutus">Nihe Y-teljel</param>
        private void KujundLiiguta(int nxMuutus, int nyMuutus)
        {
            // The 'before' snapshot is taken ahead of any change and the 'after' snapshot at the
            // end, so one call forms a single undo step even when several selected elements move
            // together.
            KoopiaMiinus("Elemendi suumimine");
            // Käia kõik valitud kujundid läbi ja muuta nende koordinaate
            for (int i = 0; i < m_arrValitud.Count; i++)
            {
                // Elements are dispatched by their exact runtime type, so a subclass of one of
                // these types matches no branch and stays where it is. Each type stores its
                // position differently, and every stored point gets the same delta so the shape
                // keeps its size.
                JELEMENT e = m_arrELEMENT[m_arrValitud[i]];
                if (e.GetType() == typeof(JELJOON))
                {
                    JELJOON j = e as JELJOON;
                    j.m_pt1.X += nxMuutus;
                    j.m_pt1.Y += nyMuutus;
                    j.m_pt2.X += nxMuutus;
                    j.m_pt2.Y += nyMuutus;
                }
                else if (e.GetType() == typeof(JELKOLMNURK))
                {
                    JELKOLMNURK f = e as JELKOLMNURK;
                    f.m_pt1.X += nxMuutus;
                    f.m_pt1.Y += nyMuutus;
                    f.m_pt2.X += nxMuutus;
                    f.m_pt2.Y += nyMuutus;
                    f.m_pt3.X += nxMuutus;
                    f.m_pt3.Y += nyMuutus;
                }
                else if (e.GetType() == typeof(JELPEALDIS))
                {
                    // JELPEALDIS, JELPILT, JELPUNKT, JELRING, JELRISTKÜLIK and JELRUUT each have a
                    // single anchor m_pt, so only that point is shifted. Radius, side, width and
                    // height stay as they are.
                    JELPEALDIS g = e as JELPEALDIS;
                    g.m_pt.X += nxMuutus;
                    g.m_pt.Y += nyMuutus;
                }
                else if (e.GetType() == typeof(JELPILT))
                {
                    JELPILT h = e as JELPILT;
                    h.m_pt.X += nxMuutus;
                    h.m_pt.Y += nyMuutus;
                }
                else if (e.GetType() == typeof(JELPUNKT))
                {
                    JELPUNKT l = e as JELPUNKT;
                    l.m_pt.X += nxMuutus;
                    l.m_pt.Y += nyMuutus;
                }
                else if (e.GetType() == typeof(JELRING))
                {
                    JELRING m = e as JELRING;
                    m.m_pt.X += nxMuutus;
                    m.m_pt.Y += nyMuutus;
                }
                else if (e.GetType() == typeof(JELRISTKÜLIK))
                {
                    JELRISTKÜLIK n = e as JELRISTKÜLIK;
                    n.m_pt.X += nxMuutus;
                    n.m_pt.Y += nyMuutus;
                }
                else if (e.GetType() == typeof(JELROMB))
                {
                    // Four-point shapes shift all four corners. Leaving any corner out would
                    // change the shape instead of moving it.
                    JELROMB o = e as JELROMB;
                    o.m_pt1.X += nxMuutus;
                    o.m_pt1.Y += nyMuutus;
                    o.m_pt2.X += nxMuutus;
                    o.m_pt2.Y += nyMuutus;
                    o.m_pt3.X += nxMuutus;
                    o.m_pt3.Y += nyMuutus;
                    o.m_pt4.X += nxMuutus;
                    o.m_pt4.Y += nyMuutus;
                }
                else if (e.GetType() == typeof(JELRUUT))
                {
                    JELRUUT p = e as JELRUUT;
                    p.m_pt.X += nxMuutus;
                    p.m_pt.Y += nyMuutus;
                }
                else if (e.GetType() == typeof(JELRÖÖPKÜLIK))
                {
                    JELRÖÖPKÜLIK q = e as JELRÖÖPKÜLIK;
                    q.m_pt1.X += nxMuutus;
                    q.m_pt1.Y += nyMuutus;
                    q.m_pt2.X += nxMuutus;
                    q.m_pt2.Y += nyMuutus;
                    q.m_pt3.X += nxMuutus;
                    q.m_pt3.Y += nyMuutus;
                    q.m_pt4.X += nxMuutus;
                    q.m_pt4.Y += nyMuutus;
                }
                else if (e.GetType() == typeof(JELTRAPETS))
                {
                    JELTRAPETS r = e as JELTRAPETS;
                    r.m_pt1.X += nxMuutus;
                    r.m_pt1.Y += nyMuutus;
                    r.m_pt2.X += nxMuutus;
                    r.m_pt2.Y += nyMuutus;
                    r.m_pt3.X += nxMuutus;
                    r.m_pt3.Y += nyMuutus;
                    r.m_pt4.X += nxMuutus;
                    r.m_pt4.Y += nyMuutus;
                }
            }
            // KoopiaPluss also empties both redo lists, so moving the selection with the keyboard
            // discards any redo history.
            KoopiaPluss("Elemendi suumimine");
        }

        /// <summary>
        /// Küljendada sisu ümber
        /// </summary>
        private void Küljenda()
        {
            // Säti vaade
            Size Suurus = ClientSize;
            // The view takes the client area minus the system scroll-bar thickness at the right
            // and bottom. For a 400x300 client with 17-pixel bars, the view is 383x283, the
            // horizontal bar sits at y = 283 and the vertical bar at x = 383.
            int nHoriSuurus = SystemInformation.HorizontalScrollBarHeight;
            int nVertSuurus = SystemInformation.VerticalScrollBarWidth;
            // Both scroll bars keep their place even when the drawing fits in the view; Värskenda
            // then sets their range to 0..0 rather than hiding them.
            m_cVaade.SetBounds(0, 0, Suurus.Width - nVertSuurus, Suurus.Height - nHoriSuurus);
            // Säti horisontaalne kerimisriba
            m_cHoriKerimisriba.SetBounds(0, Suurus.Height - nHoriSuurus, Suurus.Width - nVertSuurus, nHoriSuurus);
            // Säti vertikaalne kerimisriba
            m_cVertKerimisriba.SetBounds(Suurus.Width - nVertSuurus, 0, nVertSuurus, Suurus.Height - nHoriSuurus);
            // Tekita bitmäpp ja graafikahoidja
            if (m_cVaade.ClientSize.Width > 0)
            {
                if (m_cVaade.ClientSize.Height > 0)
                {
                    // The old bitmap and Graphics are disposed before being replaced, so no GDI+
                    // resources are held twice. The Graphics must be recreated after the bitmap
                    // because a Graphics from FromImage draws only into the image it was made
                    // from.
                    m_bmGraafika.Dispose();
                    m_bmGraafika = new Bitmap(m_cVaade.ClientSize.Width, m_cVaade.ClientSize.Height);
                    m_gGraafika.Dispose();
                    m_gGraafika = Graphics.FromImage(m_bmGraafika);
                }
            }
        }

        /// <summary>
        /// Säti joon vaadatavaks
        /// </summary>
        public void Säti(List<JELEMENT> arrELEMENT, int nSuum)
        {
            // Säti parameetrid
            m_nSuum = nSuum;
            // The vertical range is reset to 0..0 here; Värskenda at the end of the method
            // recomputes both ranges from the copied elements at the new zoom.
            m_cVertKerimisriba.Minimum = 0;
            m_cVertKerimisriba.Maximum = 0;
            // Selection indexes and elements are cleared together, so no old index can point into
            // the new list.
            m_arrValitud.Clear();
            m_arrELEMENT.Clear();
            // Tühjenda koopiate loendid
            m_arrTAGASIVÕTMAmiinus.Clear();
            // All four snapshot lists are emptied, so undo cannot step back into a previously
            // loaded drawing.
            m_arrTAGASIVÕTMApluss.Clear();
            m_arrUUESTITEGEMAmiinus.Clear();
            m_arrUUESTITEGEMApluss.Clear();
            // Käia elemendid läbi
            for (int i = 0; i < arrELEMENT.Count; i++)
            {
                // Each incoming element is replaced by the object its Clone returns, so the
                // control edits those objects rather than the caller's instances. An element whose
                // exact type matches none of these branches is not added.
                JELEMENT j = arrELEMENT[i];
                if (j.GetType() == typeof(JELJOON))
                {
                    JELJOON e = (j as JELJOON).Clone() as JELJOON;
                    m_arrELEMENT.Add(e);
                }
                else if (j.GetType() == typeof(JELRING))
                {
                    JELRING f = (j as JELRING).Clone() as JELRING;
                    m_arrELEMENT.Add(f);
                }
                else if (j.GetType() == typeof(JELRUUT))
                {
                    JELRUUT g = (j as JELRUUT).Clone() as JELRUUT;
                    m_arrELEMENT.Add(g);
                }
                else if (j.GetType() == typeof(JELKOLMNURK))
                {
                    JELKOLMNURK h = (j as JELKOLMNURK).Clone() as JELKOLMNURK;
                    m_arrELEMENT.Add(h);
                }
                else if (j.GetType() == typeof(JELPUNKT))
                {
                    JELPUNKT l = (j as JELPUNKT).Clone() as JELPUNKT;
                    m_arrELEMENT.Add(l);
                }
                else if (j.GetType() == typeof(JELPEALDIS))
                {
                    JELPEALDIS m = (j as JELPEALDIS).Clone() as JELPEALDIS;
                    m_arrELEMENT.Add(m);
                }
                else if (j.GetType() == typeof(JELRÖÖPKÜLIK))
                {
                    JELRÖÖPKÜLIK n = (j as JELRÖÖPKÜLIK).Clone() as JELRÖÖPKÜLIK;
                    m_arrELEMENT.Add(n);
                }
                else if (j.GetType() == typeof(JELRISTKÜLIK))
                {
                    JELRISTKÜLIK o = (j as JELRISTKÜLIK).Clone() as JELRISTKÜLIK;
                    m_arrELEMENT.Add(o);
                }
                else if (j.GetType() == typeof(JELROMB))
                {
                    JELROMB p = (j as JELROMB).Clone() as JELROMB;
                    m_arrELEMENT.Add(p);
                }
                else if (j.GetType() == typeof(JELTRAPETS))
                {
                    JELTRAPETS q = (j as JELTRAPETS).Clone() as JELTRAPETS;
                    m_arrELEMENT.Add(q);
                }
                else if (j.GetType() == typeof(JELPILT))
                {
                    JELPILT r = (j as JELPILT).Clone() as JELPILT;
                    m_arrELEMENT.Add(r);
                }
            }
            // Värskenda akent
            Värskenda(true, false);
        }

        // *** Elemendi lisamine ***

        /// <summary>
        /// Lisada joon
        /// </summary>
        public void LisaJoon()
        {
            // Every Lisa method follows the same order: 'before' snapshot, append the new element,
            // make it the only selected element, refresh and scroll to it, then the 'after'
            // snapshot. The new element goes last in the list, so it is drawn on top and
            // hit-tested first.
            KoopiaMiinus("Elemendi lisamine");
            JELJOON j = new JELJOON();
            // Default geometry is in model units: an 80-unit horizontal line from (4, 4) to (84,
            // 4), which is 160 pixels long at 200 % zoom.
            j.m_pt1 = new Point(4, 4);
            j.m_pt2 = new Point(84, 4);
            m_arrELEMENT.Add(j);
            m_arrValitud.Clear();
            // Count - 1 is the index of the element just appended, and it becomes the only
            // selected index.
            m_arrValitud.Add(m_arrELEMENT.Count - 1);
            Värskenda(true, true);
            // The 'after' snapshot is taken last, once the new element and its selection are in
            // place, so undoing returns to the list without it.
            KoopiaPluss("Elemendi lisamine");
        }

        /// <summary>
        /// Lisada kolmnurk
        /// </summary>
        public void LisaKolmnurk()
        {
            KoopiaMiinus("Elemendi lisamine");
            JELKOLMNURK kk = new JELKOLMNURK();
            // The triangle starts with pt1 as the top apex at (54, 4) and pt2, pt3 as the left and
            // right base corners at y = 54. The handle drags and coordinate editors for pt2 and
            // pt3 keep both below pt1 and pt2 left of pt3.
            kk.m_pt1 = new Point(54, 4);
            kk.m_pt2 = new Point(4, 54);
            kk.m_pt3 = new Point(104, 54);
            m_arrELEMENT.Add(kk);
            m_arrValitud.Clear();
            m_arrValitud.Add(m_arrELEMENT.Count - 1);
            Värskenda(true, true);
            KoopiaPluss("Elemendi lisamine");
        }

        /// <summary>
        /// Lisada pealdis
        /// </summary>
        public void LisaPealdis()
        {
            KoopiaMiinus("Elemendi lisamine");
            JELPEALDIS pp = new JELPEALDIS();
            pp.m_pt = new Point(4, 4);
            // A new PKIRI supplies the label's font. TooKiri(100) is asked for the font at 100 %
            // below, so the size measured from it is in model units.
            pp.m_KIRI = new PKIRI();
            pp.m_strTekst = "Uus pealdis";
            // Arvutame pealdise tekstimõõtmed
            Bitmap bm = new Bitmap(1, 1);
            Graphics g = Graphics.FromImage(bm);
            // While GetHdc holds the device context, the Graphics object itself must not be used;
            // ReleaseHdc further down gives it back before Dispose.
            IntPtr hDC = g.GetHdc();
            Font ff = pp.m_KIRI.TooKiri(100);
            // ToHfont creates a GDI font handle separate from the Font object. It is selected into
            // the DC for measuring, then the previous font is reselected before DeleteObject, so
            // the handle is no longer selected when it is freed.
            IntPtr hFont = ff.ToHfont();
            IntPtr hOldFont = WIN32.SelectObject(hDC, hFont);
            Size TekstiSuurus = new Size();
            WIN32.GetTextExtentPoint(hDC, pp.m_strTekst, pp.m_strTekst.Length, ref TekstiSuurus);
            WIN32.SelectObject(hDC, hOldFont);
            WIN32.DeleteObject(hFont);
            ff.Dispose();
            g.ReleaseHdc();
            g.Dispose();
            bm.Dispose();
            // The stored width and height are at 100 % zoom and are scaled when drawn and
            // hit-tested, so a 70x16 text box becomes 105x24 pixels at 150 %.
            pp.m_nLaius = TekstiSuurus.Width;
            pp.m_nKõrgus = TekstiSuurus.Height;
            m_arrELEMENT.Add(pp);
            m_arrValitud.Clear();
            m_arrValitud.Add(m_arrELEMENT.Count - 1);
            Värskenda(true, true);
            KoopiaPluss("Elemendi lisamine");
        }

        /// <summary>
        /// Lisada pilt
        /// </summary>
        public void LisaPilt()
        {
            // Kuvame pildi lisamise sätete akna
            System.Windows.Forms.OpenFileDialog ofd = new System.Windows.Forms.OpenFileDialog();
            ofd.Title = "Lisa pilt";
            // The filter string has five entries and FilterIndex is 1-based, so 5 preselects the
            // last entry, the one with *.*.
            ofd.Filter = "BMP failid|*.bmp|JPG failid|*.jpg|GIF failid|*.gif|PNG failid|*.png|Kõik failid|*.*";
            ofd.FilterIndex = 5;
            ofd.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.MyPictures);
            if (ofd.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                try
                {
                    // The file is loaded and then drawn onto a new bitmap of the same size, and
                    // only that copy becomes the element's image. Bitmap(string) keeps its file
                    // locked while the object lives, and the loaded bitmap is disposed once the
                    // element has been added.
                    Bitmap bmOriginaal = new Bitmap(ofd.FileName);
                    Bitmap bmPilt = new Bitmap(bmOriginaal.Width, bmOriginaal.Height);
                    Graphics g = Graphics.FromImage(bmPilt);
                    g.DrawImage(bmOriginaal, new Point(0, 0));
                    g.Dispose();
                    // The 'before' snapshot is taken only after the image has loaded, so a
                    // cancelled dialog or an unreadable file leaves the undo lists untouched.
                    KoopiaMiinus("Elemendi lisamine");
                    JELPILT pi = new JELPILT();
                    pi.m_bm = bmPilt;
                    pi.m_pt = new Point(4, 4);
                    // The picture's initial size in model units equals its pixel size, so at 100 %
                    // zoom it is drawn one pixel for one pixel.
                    pi.m_nLaius = bmPilt.Width;
                    pi.m_nKõrgus = bmPilt.Height;
                    m_arrELEMENT.Add(pi);
                    m_arrValitud.Clear();
                    m_arrValitud.Add(m_arrELEMENT.Count - 1);
                    Värskenda(true, true);
                    KoopiaPluss("Elemendi lisamine");
                    bmOriginaal.Dispose();
                }
                catch (Exception)
                {
                    // Any exception in the try block ends up here, including a file that GDI+
                    // cannot decode; the message is shown and no element is added.
                    System.Windows.Forms.MessageBox.Show("Mittesobiv failitüüp.");
                }
            }
            // The dialog is disposed after both the OK and the cancelled path, and focus is
            // requested so that the arrow keys act on this control afterwards.
            ofd.Dispose();
            Focus();
        }

        /// <summary>
        /// Lisada punkt
        /// </summary>
        public void LisaPunkt()
        {
            KoopiaMiinus("Elemendi lisamine");
            // JELPUNKT uses m_pt as its centre. Its drawn radius is its m_nPaksus, which is not
            // set here.
            JELPUNKT p = new JELPUNKT();
            p.m_pt = new Point(4, 4);
            m_arrELEMENT.Add(p);
            m_arrValitud.Clear();
            m_arrValitud.Add(m_arrELEMENT.Count - 1);
            Värskenda(true, true);
            KoopiaPluss("Elemendi lisamine");
        }

        /// <summary>
        /// Lisada ring
        /// </summary>
        public void LisaRing()
        {
            KoopiaMiinus("Elemendi lisamine");
            JELRING r = new JELRING();
            // A centre at (54, 54) with radius 50 puts the circle's top-left bounding corner at
            // (4, 4), the same margin the other default shapes use.
            r.m_pt = new Point(54, 54);
            r.m_nRaadius = 50;
            m_arrELEMENT.Add(r);
            m_arrValitud.Clear();
            m_arrValitud.Add(m_arrELEMENT.Count - 1);
            Värskenda(true, true);
            KoopiaPluss("Elemendi lisamine");
        }

        /// <summary>
        /// Lisada ristkülik
        /// </summary>
        public void LisaRistkülik()
        {
            KoopiaMiinus("Elemendi lisamine");
            JELRISTKÜLIK rk = new JELRISTKÜLIK();
            // For JELRISTKÜLIK, m_pt is the top-left corner, unlike JELRING and JELRUUT, so the
            // default 100x60 rectangle spans (4, 4) to (104, 64).
            rk.m_pt = new Point(4, 4);
            rk.m_nLaius = 100;
            rk.m_nKõrgus = 60;
            m_arrELEMENT.Add(rk);
            m_arrValitud.Clear();
            m_arrValitud.Add(m_arrELEMENT.Count - 1);
            Värskenda(true, true);
            KoopiaPluss("Elemendi lisamine");
        }

        /// <summary>
        /// Lisada romb
        /// </summary>
        public void LisaRomb()
        {
            KoopiaMiinus("Elemendi lisamine");
            JELROMB r = new JELROMB();
            // Corners run clockwise from the top-left: pt1 and pt2 share the top edge at y = 4,
            // pt3 and pt4 the bottom edge at y = 54. The corner drags keep each pair at the same
            // y, and the 10-unit x offset between the top and bottom edges gives the slanted
            // sides.
            r.m_pt1 = new Point(4, 4);
            r.m_pt2 = new Point(54, 4);
            r.m_pt3 = new Point(64, 54);
            r.m_pt4 = new Point(14, 54);
            m_arrELEMENT.Add(r);
            m_arrValitud.Clear();
            m_arrValitud.Add(m_arrELEMENT.Count - 1);
            Värskenda(true, true);
            KoopiaPluss("Elemendi lisamine");
        }

        /// <summary>
        /// Lisada ruut
        /// </summary>
        public void LisaRuut()
        {
            KoopiaMiinus("Elemendi lisamine");
            JELRUUT rt = new JELRUUT();
            // m_nServ is used as a half-side: Joonista draws from m_pt - m_nServ to m_pt + m_nServ
            // on both axes, so m_nServ = 50 gives a 100-unit square with its top-left corner at
            // (4, 4).
            rt.m_pt = new Point(54, 54);
            rt.m_nServ = 50;
            m_arrELEMENT.Add(rt);
            m_arrValitud.Clear();
            m_arrValitud.Add(m_arrELEMENT.Count - 1);
            Värskenda(true, true);
            KoopiaPluss("Elemendi lisamine");
        }

        /// <summary>
        /// Lisada rööpkülik
        /// </summary>
        public void LisaRööpkülik()
        {
            KoopiaMiinus("Elemendi lisamine");
            JELRÖÖPKÜLIK rp = new JELRÖÖPKÜLIK();
            // Same corner order as the JELROMB default, with an 80-unit top edge from x = 4 to 84
            // and a bottom edge from x = 14 to 94, shifted right by 10.
            rp.m_pt1 = new Point(4, 4);
            rp.m_pt2 = new Point(84, 4);
            rp.m_pt3 = new Point(94, 54);
            rp.m_pt4 = new Point(14, 54);
            m_arrELEMENT.Add(rp);
            m_arrValitud.Clear();
            m_arrValitud.Add(m_arrELEMENT.Count - 1);
            Värskenda(true, true);
            KoopiaPluss("Elemendi lisamine");
        }

        /// <summary>
        /// Lisada trapets
        /// </summary>
        public void LisaTrapets()
        {
            KoopiaMiinus("Elemendi lisamine");
            JELTRAPETS tp = new JELTRAPETS();
            // The top edge runs from x = 24 to 84 (60 units) and the bottom edge from x = 4 to 108
            // (104 units); pt1 and pt2 form the top pair and pt3 and pt4 the bottom pair, as for
            // the other four-point shapes.
            tp.m_pt1 = new Point(24, 4);
            tp.m_pt2 = new Point(84, 4);
            tp.m_pt3 = new Point(108, 54);
            tp.m_pt4 = new Point(4, 54);
            m_arrELEMENT.Add(tp);
            m_arrValitud.Clear();
            m_arrValitud.Add(m_arrELEMENT.Count - 1);
            Värskenda(true, true);
            KoopiaPluss("Elemendi lisamine");
        }

        // *** Joonise uuendamine ***

        /// <summary>
        /// Joonist värskendada
        /// </summary>
        private void Värskenda(bool bSätiKerimisribad, bool bNäitaKujund)
        {
            // pjSuurus collects the largest right and bottom edges over all elements in zoomed
            // pixels. It starts at 0x0, so an empty drawing leaves it at 0x0 and both scroll
            // ranges collapse to 0..0 below.
            Size pjSuurus = new Size(0, 0);
            // ValitudSuurus receives the zoomed bounds of the selected element only when exactly
            // one is selected; otherwise it stays an empty rectangle.
            Rectangle ValitudSuurus = new Rectangle();

            // Määrata joonise ääred graafika kordajale vastavalt
            for (int i = 0; i < m_arrELEMENT.Count; i++)
            {
                JELEMENT el = m_arrELEMENT[i];
                // rcAasta starts empty for each element, and each branch fills it with that
                // element's zoomed bounds, not yet shifted by scrolling. The outline types also
                // widen it by their zoomed thickness.
                WIN32.RECT rcAasta;
                rcAasta = new WIN32.RECT();
                if (el.GetType() == typeof(JELJOON))
                {
                    JELJOON e = el as JELJOON;
                    // Scaling multiplies before dividing to keep integer precision: x = 33 at zoom
                    // 150 gives 33 * 150 / 100 = 4950 / 100 = 49, whereas 33 * (150 / 100) would
                    // give 33.
                    Point pt1 = new Point(e.m_pt1.X * m_nSuum / 100, e.m_pt1.Y * m_nSuum / 100);
                    Point pt2 = new Point(e.m_pt2.X * m_nSuum / 100, e.m_pt2.Y * m_nSuum / 100);
                    int j = e.m_nPaksus * m_nSuum / 100;
                    // The line's two ends may be in either order, so each axis takes the smaller
                    // coordinate as the near edge and the larger one as the far edge.
                    if (pt1.X > pt2.X)
                    {
                        rcAasta.Right = pt1.X;
                        rcAasta.Left = pt2.X;
                    }
                    else
                    {
                        rcAasta.Right = pt2.X;
                        rcAasta.Left = pt1.X;
                    }
                    if (pt1.Y > pt2.Y)
                    {
                        rcAasta.Bottom = pt1.Y;
                        rcAasta.Top = pt2.Y;
                    }
                    else
                    {
                        rcAasta.Bottom = pt2.Y;
                        rcAasta.Top = pt1.Y;
                    }
                    // Widening by the full zoomed thickness on every side covers the pen whichever
                    // way the line runs; a 3-unit pen at 200 % grows the box by 6 pixels per side.
                    rcAasta.Left -= j;
                    rcAasta.Top -= j;
                    rcAasta.Right += j;
                    rcAasta.Bottom += j;
                }
                else if (el.GetType() == typeof(JELKOLMNURK))
                {
                    JELKOLMNURK k = el as JELKOLMNURK;
                    Point ptK11 = new Point(k.m_pt1.X * m_nSuum / 100, k.m_pt1.Y * m_nSuum / 100);
                    Point ptK12 = new Point(k.m_pt2.X * m_nSuum / 100, k.m_pt2.Y * m_nSuum / 100);
                    Point ptK13 = new Point(k.m_pt3.X * m_nSuum / 100, k.m_pt3.Y * m_nSuum / 100);
                    int q = k.m_nPaksus * m_nSuum / 100;
                    // The triangle box takes pt1 as the top, the larger of pt1 and pt2 y as the
                    // bottom, the smaller of pt1 and pt2 x as the left and the larger of pt1 and
                    // pt3 x as the right, which fits the layout with pt1 at the apex, pt2
                    // bottom-left and pt3 bottom-right.
                    rcAasta.Top = ptK11.Y;
                    if (ptK12.Y > ptK11.Y)
                    {
                        rcAasta.Bottom = ptK12.Y;
                    }
                    else
                    {
                        rcAasta.Bottom = ptK11.Y;
                    }
                    if (ptK11.X < ptK12.X)
                    {
                        rcAasta.Left = ptK11.X;
                    }
                    else
                    {
                        rcAasta.Left = ptK12.X;
                    }
                    if (ptK11.X > ptK13.X)
                    {
                        rcAasta.Right = ptK11.X;
                    }
                    else
                    {
                        rcAasta.Right = ptK13.X;
                    }
                    rcAasta.Left -= q;
                    rcAasta.Top -= q;
                    rcAasta.Right += q;
                    rcAasta.Bottom += q;
                }
                else if (el.GetType() == typeof(JELPEALDIS))
                {
                    JELPEALDIS l = el as JELPEALDIS;
                    Point ptPaald = new Point(l.m_pt.X * m_nSuum / 100, l.m_pt.Y * m_nSuum / 100);
                    int s = l.m_nLaius * m_nSuum / 100;
                    int t = l.m_nKõrgus * m_nSuum / 100;
                    // Labels and pictures have no outline thickness, so their box is just the
                    // zoomed anchor plus the zoomed width and height, with no widening.
                    rcAasta = new WIN32.RECT(new Rectangle(ptPaald, new Size(s, t)));
                }
                else if (el.GetType() == typeof(JELPILT))
                {
                    JELPILT m = el as JELPILT;
                    Point ptPilt = new Point(m.m_pt.X * m_nSuum / 100, m.m_pt.Y * m_nSuum / 100);
                    int u = m.m_nLaius * m_nSuum / 100;
                    int v = m.m_nKõrgus * m_nSuum / 100;
                    rcAasta = new WIN32.RECT(new Rectangle(ptPilt, new Size(u, v)));
                }
                else if (el.GetType() == typeof(JELPUNKT))
                {
                    JELPUNKT n = el as JELPUNKT;
                    Point ptPunkt = new Point(n.m_pt.X * m_nSuum / 100, n.m_pt.Y * m_nSuum / 100);
                    int w = n.m_nPaksus * m_nSuum / 100;
                    // For JELPUNKT the thickness is both the dot's radius and the margin: the box
                    // built from centre ± w is widened by w again, so a dot of thickness 4 at 100
                    // % reserves 16 pixels across.
                    int nr = ptPunkt.X - w;
                    int nt = ptPunkt.Y - w;
                    int nl = ptPunkt.X + w;
                    int nb = ptPunkt.Y + w;
                    rcAasta = new WIN32.RECT(nr, nt, nl, nb);
                    rcAasta.Left -= w;
                    rcAasta.Top -= w;
                    rcAasta.Right += w;
                    rcAasta.Bottom += w;
                }
                else if (el.GetType() == typeof(JELRING))
                {
                    JELRING o = el as JELRING;
                    Point ptRing = new Point(o.m_pt.X * m_nSuum / 100, o.m_pt.Y * m_nSuum / 100);
                    int x = o.m_nPaksus * m_nSuum / 100;
                    // The circle box is the centre ± the zoomed radius, widened by the zoomed pen
                    // width; a radius-50 circle with a 2-unit pen at 100 % spans 104 pixels.
                    int nh = o.m_nRaadius * m_nSuum / 100;
                    int nr = ptRing.X - nh;
                    int nt = ptRing.Y - nh;
                    int nl = ptRing.X + nh;
                    int nb = ptRing.Y + nh;
                    rcAasta = new WIN32.RECT(nr, nt, nl, nb);
                    rcAasta.Left -= x;
                    rcAasta.Top -= x;
                    rcAasta.Right += x;
                    rcAasta.Bottom += x;
                }
                else if (el.GetType() == typeof(JELRISTKÜLIK))
                {
                    JELRISTKÜLIK p = el as JELRISTKÜLIK;
                    Point ptPalk = new Point(p.m_pt.X * m_nSuum / 100, p.m_pt.Y * m_nSuum / 100);
                    int y = p.m_nPaksus * m_nSuum / 100;
                    int na = p.m_nLaius * m_nSuum / 100;
                    int nl = p.m_nKõrgus * m_nSuum / 100;
                    // The rectangle box runs from its zoomed top-left anchor across the zoomed
                    // width and height, then is widened by the zoomed pen thickness on all four
                    // sides.
                    int bx = ptPalk.X;
                    int by = ptPalk.Y;
                    int ex = ptPalk.X + na;
                    int ey = ptPalk.Y + nl;
                    rcAasta = new WIN32.RECT(bx, by, ex, ey);
                    rcAasta.Left -= y;
                    rcAasta.Top -= y;
                    rcAasta.Right += y;
                    rcAasta.Bottom += y;
                }
                else if (el.GetType() == typeof(JELROMB))
                {
                    JELROMB q = el as JELROMB;
                    Point ptR1 = new Point(q.m_pt1.X * m_nSuum / 100, q.m_pt1.Y * m_nSuum / 100);
                    Point ptR2 = new Point(q.m_pt2.X * m_nSuum / 100, q.m_pt2.Y * m_nSuum / 100);
                    Point ptR3 = new Point(q.m_pt3.X * m_nSuum / 100, q.m_pt3.Y * m_nSuum / 100);
                    Point ptR4 = new Point(q.m_pt4.X * m_nSuum / 100, q.m_pt4.Y * m_nSuum / 100);
                    int z = q.m_nPaksus * m_nSuum / 100;
                    // For the four-point shapes the top comes from pt1, the bottom from pt4, the
                    // left from the smaller of pt1 and pt4 x and the right from the larger of pt2
                    // and pt3 x. This relies on pt1 and pt2 being the top pair and pt3 and pt4 the
                    // bottom pair.
                    rcAasta.Top = ptR1.Y;
                    rcAasta.Bottom = ptR4.Y;
                    if (ptR1.X < ptR4.X)
                    {
                        rcAasta.Left = ptR1.X;
                    }
                    else
                    {
                        rcAasta.Left = ptR4.X;
                    }
                    if (ptR2.X > ptR3.X)
                    {
                        rcAasta.Right = ptR2.X;
                    }
                    else
                    {
                        rcAasta.Right = ptR3.X;
                    }
                    rcAasta.Left -= z;
                    rcAasta.Top -= z;
                    rcAasta.Right += z;
                    rcAasta.Bottom += z;
                }
                else if (el.GetType() == typeof(JELRUUT))
                {
                    JELRUUT r = el as JELRUUT;
                    Point ptRuut = new Point(r.m_pt.X * m_nSuum / 100, r.m_pt.Y * m_nSuum / 100);
                    int aa = r.m_nPaksus * m_nSuum / 100;
                    // As in Joonista, m_nServ is a half-side, so the square's box is the centre ±
                    // the zoomed m_nServ, widened by the pen thickness.
                    int nt = r.m_nServ * m_nSuum / 100;
                    int nr = ptRuut.X - nt;
                    int ns = ptRuut.Y - nt;
                    int nl = ptRuut.X + nt;
                    int na = ptRuut.Y + nt;
                    rcAasta = new WIN32.RECT(nr, ns, nl, na);
                    rcAasta.Left -= aa;
                    rcAasta.Top -= aa;
                    rcAasta.Right += aa;
                    rcAasta.Bottom += aa;
                }
                else if (el.GetType() == typeof(JELRÖÖPKÜLIK))
                {
                    JELRÖÖPKÜLIK s = el as JELRÖÖPKÜLIK;
                    Point ptRistneli1 = new Point(s.m_pt1.X * m_nSuum / 100, s.m_pt1.Y * m_nSuum / 100);
                    Point ptRistneli2 = new Point(s.m_pt2.X * m_nSuum / 100, s.m_pt2.Y * m_nSuum / 100);
                    Point ptRistneli3 = new Point(s.m_pt3.X * m_nSuum / 100, s.m_pt3.Y * m_nSuum / 100);
                    Point ptRistneli4 = new Point(s.m_pt4.X * m_nSuum / 100, s.m_pt4.Y * m_nSuum / 100);
                    int ab = s.m_nPaksus * m_nSuum / 100;
                    rcAasta.Top = ptRistneli1.Y;
                    rcAasta.Bottom = ptRistneli4.Y;
                    if (ptRistneli1.X < ptRistneli4.X)
                    {
                        rcAasta.Left = ptRistneli1.X;
                    }
                    else
                    {
                        rcAasta.Left = ptRistneli4.X;
                    }
                    if (ptRistneli2.X > ptRistneli3.X)
                    {
                        rcAasta.Right = ptRistneli2.X;
                    }
                    else
                    {
                        rcAasta.Right = ptRistneli3.X;
                    }
                    rcAasta.Left -= ab;
                    rcAasta.Top -= ab;
                    rcAasta.Right += ab;
                    rcAasta.Bottom += ab;
                }
                else if (el.GetType() == typeof(JELTRAPETS))
                {
                    JELTRAPETS u = el as JELTRAPETS;
                    Point ptTrapets1 = new Point(u.m_pt1.X * m_nSuum / 100, u.m_pt1.Y * m_nSuum / 100);
                    Point ptTrapets2 = new Point(u.m_pt2.X * m_nSuum / 100, u.m_pt2.Y * m_nSuum / 100);
                    Point ptTrapets3 = new Point(u.m_pt3.X * m_nSuum / 100, u.m_pt3.Y * m_nSuum / 100);
                    Point ptTrapets4 = new Point(u.m_pt4.X * m_nSuum / 100, u.m_pt4.Y * m_nSuum / 100);
                    int ac = u.m_nPaksus * m_nSuum / 100;
                    rcAasta.Top = ptTrapets1.Y;
                    rcAasta.Bottom = ptTrapets4.Y;
                    if (ptTrapets1.X < ptTrapets4.X)
                    {
                        rcAasta.Left = ptTrapets1.X;
                    }
                    else
                    {
                        rcAasta.Left = ptTrapets4.X;
                    }
                    if (ptTrapets2.X > ptTrapets3.X)
                    {
                        rcAasta.Right = ptTrapets2.X;
                    }
                    else
                    {
                        rcAasta.Right = ptTrapets3.X;
                    }
                    rcAasta.Left -= ac;
                    rcAasta.Top -= ac;
                    rcAasta.Right += ac;
                    rcAasta.Bottom += ac;
                }

                // Suurust täiendada
                if (pjSuurus.Width < rcAasta.Right)
                {
                    // Only right and bottom edges enlarge the drawing; a left or top edge below
                    // zero does not change pjSuurus, and every branch below sets the scroll
                    // Minimum to 0.
                    pjSuurus.Width = rcAasta.Right;
                }
                if (pjSuurus.Height < rcAasta.Bottom)
                {
                    pjSuurus.Height = rcAasta.Bottom;
                }
                // Bounds are kept for the selected element only when exactly one is selected.
                // These bounds are still unscrolled, which is why the scroll-into-view step
                // compares them directly with the scroll values.
                if (m_arrValitud.Count == 1)
                {
                    if (i == m_arrValitud[0])
                    {
                        ValitudSuurus = new Rectangle(rcAasta.Left, rcAasta.Top, rcAasta.Width, rcAasta.Height);
                    }
                }
            }

            // Vaate suurus
            Size nVaateSuurus = m_cVaade.ClientSize;

            // Sätime kerimisribad
            if (bSätiKerimisribad == true)
            {
                // A range is set only when the drawing is larger than the view, and the width
                // check skips views that have no size yet. Maximum adds LargeChange because a
                // WinForms scroll bar reaches at most Maximum - LargeChange + 1: a 1000-pixel
                // drawing in a 600-pixel view with LargeChange 10 gives Maximum 410 and a highest
                // Value of 401.
                if ((nVaateSuurus.Width != 0) && (pjSuurus.Width > nVaateSuurus.Width))
                {
                    m_cHoriKerimisriba.Minimum = 0;
                    m_cHoriKerimisriba.Maximum = pjSuurus.Width - nVaateSuurus.Width + m_cHoriKerimisriba.LargeChange;
                }
                else
                {
                    m_cHoriKerimisriba.Minimum = 0;
                    // With no overflow the range is 0..0, so the only reachable Value is 0 and the
                    // drawing is shown from its origin.
                    m_cHoriKerimisriba.Maximum = 0;
                }
                if ((nVaateSuurus.Height != 0) && (pjSuurus.Height > nVaateSuurus.Height))
                {
                    m_cVertKerimisriba.Minimum = 0;
                    m_cVertKerimisriba.Maximum = pjSuurus.Height - nVaateSuurus.Height + m_cVertKerimisriba.LargeChange;
                }
                else
                {
                    m_cVertKerimisriba.Minimum = 0;
                    m_cVertKerimisriba.Maximum = 0;
                }
            }

            // Scrolling to the selection runs only when the caller asks for it and exactly one
            // element is selected. On each axis the position first moves back if the element
            // starts before the visible area, then forward if its far edge lies beyond the view.
            if ((bNäitaKujund) && (m_arrValitud.Count == 1))
            {
                // Kontrollime, et kerimine oleks valitud kujundit hõlmav
                try
                {
                    // Example: view width 300, scroll at 0, selected box from x = 500 to 560. The
                    // first test leaves nx at 0; the second sees 560 - 0 > 300 and sets nx to 260,
                    // so the box ends at the view's right edge.
                    int nx = m_cHoriKerimisriba.Value;
                    if (nx > ValitudSuurus.Left)
                    {
                        nx = ValitudSuurus.Left;
                    }
                    if ((ValitudSuurus.Right - nx) > nVaateSuurus.Width)
                    {
                        nx = ValitudSuurus.Right - nVaateSuurus.Width;
                    }
                    // Assigning Value throws ArgumentOutOfRangeException when the result lies
                    // outside Minimum..Maximum, for example a negative left edge from a thick
                    // outline near the origin. The empty catch then ends this step, so a throw on
                    // the horizontal assignment also skips the vertical one.
                    m_cHoriKerimisriba.Value = nx;
                    int ny = m_cVertKerimisriba.Value;
                    if (ny > ValitudSuurus.Top)
                    {
                        ny = ValitudSuurus.Top;
                    }
                    if ((ValitudSuurus.Bottom - ny) > nVaateSuurus.Height)
                    {
                        ny = ValitudSuurus.Bottom - nVaateSuurus.Height;
                    }
                    m_cVertKerimisriba.Value = ny;
                }
                catch
                {
                }
            }

            // Joonistada joonis graafikaputitele
            Joonista(m_gGraafika);

            // Joonistame need graafikaputid vaatele
            Graphics g = m_cVaade.CreateGraphics();
            // The whole frame is rendered into the off-screen bitmap first and then copied to the
            // view with one DrawImage, so partial drawing is not seen on screen. The view's
            // Graphics from CreateGraphics is disposed right away.
            g.DrawImage(m_bmGraafika, new Point(0, 0));
            g.Dispose();

            // Kui peaks valitud olema rohkem kui üks kujund, panna riistaaken peitus
            NäitaRiistaAken();

            // FindForm returns null while the control sits on no form, as during the refresh in
            // the constructor. When a form is found it is cast with as to Ülesanne, so the control
            // relies on being hosted by an Ülesanne, whose m_cRaam gets SätiRibadMenüü.
            if (FindForm() != null)
            {
                (FindForm() as Ülesanne).m_cRaam.SätiRibadMenüü();
            }
        }

        /// <summary>
        /// Joonistada
        /// </summary>
        public void Joonista(Graphics g)
        {
            // Drawing goes through raw GDI on the HDC of the given Graphics, which stays held
            // until ReleaseHdc at the end, so nothing in between may use g itself. All coordinates
            // are view pixels after zoom and scrolling.
            IntPtr hDC = g.GetHdc();

            // The background is filled with the system window colour over the view's client
            // rectangle, the same size as the buffer after Küljenda; without this, the previous
            // frame would show beneath the new one.
            IntPtr hValgeBrush = WIN32.CreateSolidBrush(ColorTranslator.ToWin32(SystemColors.Window));
            WIN32.RECT rcValge = new WIN32.RECT(m_cVaade.ClientRectangle);
            WIN32.FillRect(hDC, ref rcValge, hValgeBrush);
            // FillRect takes the brush as an argument and does not leave it selected in the DC, so
            // the brush can be deleted right after.
            WIN32.DeleteObject(hValgeBrush);

            // Joonistada elemendid
            for (int i = 0; i < m_arrELEMENT.Count; i++)
            {
                JELEMENT e = m_arrELEMENT[i];
                if (e.GetType() == typeof(JELJOON))
                {
                    JELJOON j = e as JELJOON;
                    // Each branch converts model points to view pixels in two steps, scaling by
                    // m_nSuum / 100 and then subtracting the scroll positions; x = 120 at 150 %
                    // with the horizontal bar at 40 is drawn at 180 - 40 = 140.
                    Point ptJoon1 = new Point(j.m_pt1.X * m_nSuum / 100, j.m_pt1.Y * m_nSuum / 100);
                    Point ptJoon2 = new Point(j.m_pt2.X * m_nSuum / 100, j.m_pt2.Y * m_nSuum / 100);
                    {
                        ptJoon1.Offset(-m_cHoriKerimisriba.Value, -m_cVertKerimisriba.Value);
                        ptJoon2.Offset(-m_cHoriKerimisriba.Value, -m_cVertKerimisriba.Value);
                        Color cl = j.m_cl;
                        int i1 = j.m_nPaksus * m_nSuum / 100;
                        // Pens and brushes are created per element and selected into the DC;
                        // afterwards the previous object is reselected before DeleteObject, so the
                        // freed object is no longer selected.
                        IntPtr hPen = WIN32.CreatePen(WIN32.PenStyle.PS_SOLID, i1, (uint)ColorTranslator.ToWin32(cl));
                        IntPtr hOldPen = WIN32.SelectObject(hDC, hPen);
                        WIN32.MoveToEx(hDC, ptJoon1.X, ptJoon1.Y, IntPtr.Zero);
                        WIN32.LineTo(hDC, ptJoon2.X, ptJoon2.Y);
                        WIN32.SelectObject(hDC, hOldPen);
                        WIN32.DeleteObject(hPen);
                        // Selection handles are drawn after the shape, so they sit on top of its
                        // outline. For a line they mark both ends, matching the 8x8 handle squares
                        // TooLohiSuund tests for reshaping.
                        if (m_arrValitud.Contains(i) == true)
                        {
                            JoonistaValitudRuut(hDC, ptJoon1);
                            JoonistaValitudRuut(hDC, ptJoon2);
                        }
                    }
                }
                else if (e.GetType() == typeof(JELKOLMNURK))
                {
                    JELKOLMNURK k = e as JELKOLMNURK;
                    Point ptK1 = new Point(k.m_pt1.X * m_nSuum / 100, k.m_pt1.Y * m_nSuum / 100);
                    Point ptK2 = new Point(k.m_pt2.X * m_nSuum / 100, k.m_pt2.Y * m_nSuum / 100);
                    Point ptK3 = new Point(k.m_pt3.X * m_nSuum / 100, k.m_pt3.Y * m_nSuum / 100);
                    {
                        ptK1.Offset(-m_cHoriKerimisriba.Value, -m_cVertKerimisriba.Value);
                        ptK2.Offset(-m_cHoriKerimisriba.Value, -m_cVertKerimisriba.Value);
                        ptK3.Offset(-m_cHoriKerimisriba.Value, -m_cVertKerimisriba.Value);
                        Color cl = k.m_cl;
                        int i1 = k.m_nPaksus * m_nSuum / 100;
                        // The pen width is the zoomed thickness. A thickness that truncates to 0
                        // at a small zoom still gives a visible line, because GDI draws a
                        // zero-width pen one pixel wide.
                        IntPtr hPen = WIN32.CreatePen(WIN32.PenStyle.PS_SOLID, i1, (uint)ColorTranslator.ToWin32(cl));
                        IntPtr hOldPen = WIN32.SelectObject(hDC, hPen);
                        WIN32.POINT[] pts = new WIN32.POINT[3];
                        pts[0] = new WIN32.POINT(ptK1);
                        pts[1] = new WIN32.POINT(ptK2);
                        pts[2] = new WIN32.POINT(ptK3);
                        // Polygon closes the outline from the last point back to the first, so
                        // three points are enough for the triangle.
                        WIN32.Polygon(hDC, pts, 3);
                        WIN32.SelectObject(hDC, hOldPen);
                        WIN32.DeleteObject(hPen);
                        if (m_arrValitud.Contains(i) == true)
                        {
                            JoonistaValitudRuut(hDC, ptK1);
                            JoonistaValitudRuut(hDC, ptK2);
                            JoonistaValitudRuut(hDC, ptK3);
                        }
                    }
                }
                else if (e.GetType() == typeof(JELPEALDIS))
                {
                    JELPEALDIS l = e as JELPEALDIS;
                    Point ptPaald = new Point(l.m_pt.X * m_nSuum / 100, l.m_pt.Y * m_nSuum / 100);
                    {
                        ptPaald.Offset(-m_cHoriKerimisriba.Value, -m_cVertKerimisriba.Value);
                        Color cl = l.m_cl;
                        PKIRI kiri = l.m_KIRI;
                        int nw = l.m_nLaius * m_nSuum / 100;
                        int nh = l.m_nKõrgus * m_nSuum / 100;
                        string s = l.m_strTekst;
                        // TooKiri receives the current zoom here, whereas the stored width and
                        // height were measured with TooKiri(100) and are scaled arithmetically
                        // above.
                        Font ff = kiri.TooKiri(m_nSuum);
                        IntPtr hFont = ff.ToHfont();
                        IntPtr hOldFont = WIN32.SelectObject(hDC, hFont);
                        WIN32.SetTextColor(hDC, ColorTranslator.ToWin32(cl));
                        WIN32.RECT rc = new WIN32.RECT(ptPaald.X, ptPaald.Y, ptPaald.X + nw, ptPaald.Y + nh);
                        // DT_SINGLELINE with DT_TOP and DT_LEFT draws the string on one line from
                        // the box's top-left corner; carriage returns and line feeds in the text
                        // do not start new lines.
                        WIN32.DrawText(hDC, s, s.Length, ref rc, (uint)(WIN32.DrawTextFormatFlags.DT_TOP | WIN32.DrawTextFormatFlags.DT_LEFT | WIN32.DrawTextFormatFlags.DT_SINGLELINE));
                        WIN32.SelectObject(hDC, hOldFont);
                        WIN32.DeleteObject(hFont);
                        ff.Dispose();
                        if (m_arrValitud.Contains(i) == true)
                        {
                            // A label shows one handle, at its top-left corner; TooLohiSuund
                            // treats a click there as a move, since this control resizes labels
                            // only through their text and font.
                            JoonistaValitudRuut(hDC, ptPaald);
                        }
                    }
                }
                else if (e.GetType() == typeof(JELPILT))
                {
                    JELPILT m = e as JELPILT;
                    Point ptPilt = new Point(m.m_pt.X * m_nSuum / 100, m.m_pt.Y * m_nSuum / 100);
                    {
                        ptPilt.Offset(-m_cHoriKerimisriba.Value, -m_cVertKerimisriba.Value);
                        int nw1 = m.m_nLaius * m_nSuum / 100;
                        int nh  = m.m_nKõrgus * m_nSuum / 100;
                        try
                        {
                            // The picture is rescaled on every draw: a temporary bitmap of the
                            // zoomed size receives the stored image stretched into it, and that
                            // copy is blitted to the scrolled position. A zoomed size of zero or
                            // less makes the Bitmap constructor throw, and the empty catch then
                            // skips only the image, still drawing its handles.
                            Bitmap pi = new Bitmap(m.m_nLaius * m_nSuum / 100, m.m_nKõrgus * m_nSuum / 100);
                            Graphics gGraafika = Graphics.FromImage(pi);
                            gGraafika.DrawImage(m.m_bm, new Rectangle(0, 0, m.m_nLaius * m_nSuum / 100, m.m_nKõrgus * m_nSuum / 100));
                            // Joonistada muudetud pilt graafikapinnale
                            IntPtr hMemDC = WIN32.CreateCompatibleDC(hDC);
                            IntPtr hBmp = pi.GetHbitmap();
                            IntPtr hOldBmp = WIN32.SelectObject(hMemDC, hBmp);
                            WIN32.BitBlt(hDC, ptPilt.X, ptPilt.Y, pi.Width, pi.Height, hMemDC, 0, 0, WIN32.TernaryRasterOperations.SRCCOPY);
                            WIN32.SelectObject(hMemDC, hOldBmp);
                            WIN32.DeleteObject(hBmp);
                            WIN32.DeleteDC(hMemDC);
                            gGraafika.Dispose();
                            pi.Dispose();
                        }
                        catch
                        {
                        }
                        if (m_arrValitud.Contains(i) == true)
                        {
                            // The picture's handles follow the numbering TooLohiSuund gives them:
                            // 1 top-left, 2 top-right, 3 bottom-right, 4 bottom-left.
                            JoonistaValitudRuut(hDC, new Point(ptPilt.X, ptPilt.Y));
                            JoonistaValitudRuut(hDC, new Point(ptPilt.X + nw1, ptPilt.Y));
                            JoonistaValitudRuut(hDC, new Point(ptPilt.X + nw1, ptPilt.Y + nh));
                            JoonistaValitudRuut(hDC, new Point(ptPilt.X, ptPilt.Y + nh));
                        }
                    }
                }
                else if (e.GetType() == typeof(JELPUNKT))
                {
                    JELPUNKT n = e as JELPUNKT;
                    Point ptPunkt = new Point(n.m_pt.X * m_nSuum / 100, n.m_pt.Y * m_nSuum / 100);
                    {
                        ptPunkt.Offset(-m_cHoriKerimisriba.Value, -m_cVertKerimisriba.Value);
                        Color cl = n.m_cl;
                        int nw = n.m_nPaksus * m_nSuum / 100;
                        int nr = ptPunkt.X - nw;
                        int nt = ptPunkt.Y - nw;
                        int nl = ptPunkt.X + nw;
                        int nb = ptPunkt.Y + nw;
                        // A dot is a filled ellipse: the 1-pixel pen outlines it and a solid brush
                        // of the same colour fills it, with the zoomed thickness as its radius.
                        // lbHatch is set, but a BS_SOLID brush does not use it.
                        IntPtr hPen = WIN32.CreatePen(WIN32.PenStyle.PS_SOLID, 1, (uint)ColorTranslator.ToWin32(cl));
                        IntPtr hOldPen = WIN32.SelectObject(hDC, hPen);
                        WIN32.LOGBRUSH log;
                        log = new WIN32.LOGBRUSH();
                        log.lbStyle = WIN32.BrushStyle.BS_SOLID;
                        log.lbHatch = WIN32.HatchStyle.HS_HORIZONTAL;
                        log.lbColor = (uint)ColorTranslator.ToWin32(cl);
                        IntPtr hBrush = WIN32.CreateBrushIndirect(ref log);
                        IntPtr hOldBrush = WIN32.SelectObject(hDC, hBrush);
                        WIN32.Ellipse(hDC, nr, nt, nl, nb);
                        WIN32.SelectObject(hDC, hOldPen);
                        WIN32.DeleteObject(hPen);
                        WIN32.SelectObject(hDC, hOldBrush);
                        WIN32.DeleteObject(hBrush);
                        if (m_arrValitud.Contains(i) == true)
                        {
                            // The dot's handle is centred 4 pixels up and left of the dot's
                            // centre, so the 8-pixel handle spans centre - 8 to centre;
                            // TooLohiSuund tests that same square for a selected dot.
                            JoonistaValitudRuut(hDC, new Point(ptPunkt.X - 4, ptPunkt.Y - 4));
                        }
                    }
                }
                else if (e.GetType() == typeof(JELRING))
                {
                    JELRING o = e as JELRING;
                    Point ptRing = new Point(o.m_pt.X * m_nSuum / 100, o.m_pt.Y * m_nSuum / 100);
                    {
                        ptRing.Offset(-m_cHoriKerimisriba.Value, -m_cVertKerimisriba.Value);
                        Color cl = o.m_cl;
                        int nw = o.m_nPaksus * m_nSuum / 100;
                        int ni = o.m_nRaadius * m_nSuum / 100;
                        int nr = ptRing.X - ni;
                        int nt = ptRing.Y - ni;
                        int nl = ptRing.X + ni;
                        int nb = ptRing.Y + ni;
                        IntPtr hPen = WIN32.CreatePen(WIN32.PenStyle.PS_SOLID, nw, (uint)ColorTranslator.ToWin32(cl));
                        IntPtr hOldPen = WIN32.SelectObject(hDC, hPen);
                        // The circle is drawn inside the square centre ± zoomed radius. Its four
                        // handles sit at the top, left, right and bottom, numbered 1 to 4 in that
                        // order in TooLohiSuund and HiirLiiguta.
                        WIN32.Ellipse(hDC, nr, nt, nl, nb);
                        WIN32.SelectObject(hDC, hOldPen);
                        WIN32.DeleteObject(hPen);
                        if (m_arrValitud.Contains(i) == true)
                        {
                            JoonistaValitudRuut(hDC, new Point(ptRing.X, ptRing.Y - ni));
                            JoonistaValitudRuut(hDC, new Point(ptRing.X - ni, ptRing.Y));
                            JoonistaValitudRuut(hDC, new Point(ptRing.X + ni, ptRing.Y));
                            JoonistaValitudRuut(hDC, new Point(ptRing.X, ptRing.Y + ni));
                        }
                    }
                }
                else if (e.GetType() == typeof(JELRISTKÜLIK))
                {
                    JELRISTKÜLIK p = e as JELRISTKÜLIK;
                    Point ptPalk = new Point(p.m_pt.X * m_nSuum / 100, p.m_pt.Y * m_nSuum / 100);
                    {
                        ptPalk.Offset(-m_cHoriKerimisriba.Value, -m_cVertKerimisriba.Value);
                        Color cl = p.m_cl;
                        int nw = p.m_nPaksus * m_nSuum / 100;
                        int na = p.m_nLaius * m_nSuum / 100;
                        int nl = p.m_nKõrgus * m_nSuum / 100;
                        int bx = ptPalk.X;
                        int by = ptPalk.Y;
                        int ex = ptPalk.X + na;
                        int ey = ptPalk.Y + nl;
                        IntPtr hPen = WIN32.CreatePen(WIN32.PenStyle.PS_SOLID, nw, (uint)ColorTranslator.ToWin32(cl));
                        IntPtr hOldPen = WIN32.SelectObject(hDC, hPen);
                        // GDI Rectangle takes left, top, right and bottom, so the far corner is
                        // the anchor plus the zoomed width and height.
                        WIN32.Rectangle(hDC, bx, by, ex, ey);
                        WIN32.SelectObject(hDC, hOldPen);
                        WIN32.DeleteObject(hPen);
                        if (m_arrValitud.Contains(i) == true)
                        {
                            // The handles are drawn top-left, top-right, bottom-left,
                            // bottom-right, while TooLohiSuund numbers them 1 top-left, 2
                            // top-right, 3 bottom-right, 4 bottom-left; only the hit-test
                            // numbering decides which corner a drag changes.
                            JoonistaValitudRuut(hDC, new Point(ptPalk.X, ptPalk.Y));
                            JoonistaValitudRuut(hDC, new Point(ptPalk.X + na, ptPalk.Y));
                            JoonistaValitudRuut(hDC, new Point(ptPalk.X, ptPalk.Y + nl));
                            JoonistaValitudRuut(hDC, new Point(ptPalk.X + na, ptPalk.Y + nl));
                        }
                    }
                }
                else if (e.GetType() == typeof(JELROMB))
                {
                    JELROMB q = e as JELROMB;
                    Point ptR1 = new Point(q.m_pt1.X * m_nSuum / 100, q.m_pt1.Y * m_nSuum / 100);
                    Point ptR2 = new Point(q.m_pt2.X * m_nSuum / 100, q.m_pt2.Y * m_nSuum / 100);
                    Point ptR3 = new Point(q.m_pt3.X * m_nSuum / 100, q.m_pt3.Y * m_nSuum / 100);
                    Point ptR4 = new Point(q.m_pt4.X * m_nSuum / 100, q.m_pt4.Y * m_nSuum / 100);
                    {
                        // Every corner is shifted by the scroll positions before the POINT array
                        // is built, since Polygon works in device pixels of the buffer.
                        ptR1.Offset(-m_cHoriKerimisriba.Value, -m_cVertKerimisriba.Value);
                        ptR2.Offset(-m_cHoriKerimisriba.Value, -m_cVertKerimisriba.Value);
                        ptR3.Offset(-m_cHoriKerimisriba.Value, -m_cVertKerimisriba.Value);
                        ptR4.Offset(-m_cHoriKerimisriba.Value, -m_cVertKerimisriba.Value);
                        Color cl = q.m_cl;
                        int i1 = q.m_nPaksus * m_nSuum / 100;
                        IntPtr hPen = WIN32.CreatePen(WIN32.PenStyle.PS_SOLID, i1, (uint)ColorTranslator.ToWin32(cl));
                        IntPtr hOldPen = WIN32.SelectObject(hDC, hPen);
                        WIN32.POINT[] pts = new WIN32.POINT[4];
                        pts[0] = new WIN32.POINT(ptR1);
                        pts[1] = new WIN32.POINT(ptR2);
                        pts[2] = new WIN32.POINT(ptR3);
                        pts[3] = new WIN32.POINT(ptR4);
                        // The outline follows pt1, pt2, pt3, pt4 in stored order and closes back
                        // to pt1, which is why pt1 and pt2 are the top pair from left to right and
                        // pt3 and pt4 the bottom pair from right to left.
                        WIN32.Polygon(hDC, pts, 4);
                        WIN32.SelectObject(hDC, hOldPen);
                        WIN32.DeleteObject(hPen);
                        if (m_arrValitud.Contains(i) == true)
                        {
                            JoonistaValitudRuut(hDC, ptR1);
                            JoonistaValitudRuut(hDC, ptR2);
                            JoonistaValitudRuut(hDC, ptR3);
                            JoonistaValitudRuut(hDC, ptR4);
                        }
                    }
                }
                else if (e.GetType() == typeof(JELRUUT))
                {
                    JELRUUT r = e as JELRUUT;
                    Point ptRuut = new Point(r.m_pt.X * m_nSuum / 100, r.m_pt.Y * m_nSuum / 100);
                    {
                        ptRuut.Offset(-m_cHoriKerimisriba.Value, -m_cVertKerimisriba.Value);
                        Color cl = r.m_cl;
                        int nw = r.m_nPaksus * m_nSuum / 100;
                        // nt is the zoomed half-side, so the square spans the centre ± nt on both
                        // axes.
                        int nt = r.m_nServ * m_nSuum / 100;
                        int nr = ptRuut.X - nt;
                        int ns = ptRuut.Y - nt;
                        int nl = ptRuut.X + nt;
                        int na = ptRuut.Y + nt;
                        IntPtr hPen = WIN32.CreatePen(WIN32.PenStyle.PS_SOLID, nw, (uint)ColorTranslator.ToWin32(cl));
                        IntPtr hOldPen = WIN32.SelectObject(hDC, hPen);
                        WIN32.Rectangle(hDC, nr, ns, nl, na);
                        WIN32.SelectObject(hDC, hOldPen);
                        WIN32.DeleteObject(hPen);
                        if (m_arrValitud.Contains(i) == true)
                        {
                            // Square handles sit at the midpoints of the top, left, right and
                            // bottom sides rather than at the corners; as for the circle they are
                            // numbered 1 to 4 in that order, and each changes m_nServ when
                            // dragged.
                            JoonistaValitudRuut(hDC, new Point(ptRuut.X, ptRuut.Y - nt));
                            JoonistaValitudRuut(hDC, new Point(ptRuut.X - nt, ptRuut.Y));
                            JoonistaValitudRuut(hDC, new Point(ptRuut.X + nt, ptRuut.Y));
                            JoonistaValitudRuut(hDC, new Point(ptRuut.X, ptRuut.Y + nt));
                        }
                    }
                }
                else if (e.GetType() == typeof(JELRÖÖPKÜLIK))
                {
                    JELRÖÖPKÜLIK s = e as JELRÖÖPKÜLIK;
                    Point ptR1 = new Point(s.m_pt1.X * m_nSuum / 100, s.m_pt1.Y * m_nSuum / 100);
                    Point ptR2 = new Point(s.m_pt2.X * m_nSuum / 100, s.m_pt2.Y * m_nSuum / 100);
                    Point ptR3 = new Point(s.m_pt3.X * m_nSuum / 100, s.m_pt3.Y * m_nSuum / 100);
                    Point ptR4 = new Point(s.m_pt4.X * m_nSuum / 100, s.m_pt4.Y * m_nSuum / 100);
                    {
                        ptR1.Offset(-m_cHoriKerimisriba.Value, -m_cVertKerimisriba.Value);
                        ptR2.Offset(-m_cHoriKerimisriba.Value, -m_cVertKerimisriba.Value);
                        ptR3.Offset(-m_cHoriKerimisriba.Value, -m_cVertKerimisriba.Value);
                        ptR4.Offset(-m_cHoriKerimisriba.Value, -m_cVertKerimisriba.Value);
                        Color cl = s.m_cl;
                        int i1 = s.m_nPaksus * m_nSuum / 100;
                        IntPtr hPen = WIN32.CreatePen(WIN32.PenStyle.PS_SOLID, i1, (uint)ColorTranslator.ToWin32(cl));
                        IntPtr hOldPen = WIN32.SelectObject(hDC, hPen);
                        WIN32.POINT[] pts = new WIN32.POINT[4];
                        pts[0] = new WIN32.POINT(ptR1);
                        pts[1] = new WIN32.POINT(ptR2);
                        pts[2] = new WIN32.POINT(ptR3);
                        pts[3] = new WIN32.POINT(ptR4);
                        WIN32.Polygon(hDC, pts, 4);
                        WIN32.SelectObject(hDC, hOldPen);
                        WIN32.DeleteObject(hPen);
                        if (m_arrValitud.Contains(i) == true)
                        {
                            JoonistaValitudRuut(hDC, ptR1);
                            JoonistaValitudRuut(hDC, ptR2);
                            JoonistaValitudRuut(hDC, ptR3);
                            JoonistaValitudRuut(hDC, ptR4);
                        }
                    }
                }
                else if (e.GetType() == typeof(JELTRAPETS))
                {
                    JELTRAPETS u = e as JELTRAPETS;
                    Point ptT1 = new Point(u.m_pt1.X * m_nSuum / 100, u.m_pt1.Y * m_nSuum / 100);
                    Point ptT2 = new Point(u.m_pt2.X * m_nSuum / 100, u.m_pt2.Y * m_nSuum / 100);
                    Point ptT3 = new Point(u.m_pt3.X * m_nSuum / 100, u.m_pt3.Y * m_nSuum / 100);
                    Point ptT4 = new Point(u.m_pt4.X * m_nSuum / 100, u.m_pt4.Y * m_nSuum / 100);
                    {
                        ptT1.Offset(-m_cHoriKerimisriba.Value, -m_cVertKerimisriba.Value);
                        ptT2.Offset(-m_cHoriKerimisriba.Value, -m_cVertKerimisriba.Value);
                        ptT3.Offset(-m_cHoriKerimisriba.Value, -m_cVertKerimisriba.Value);
                        ptT4.Offset(-m_cHoriKerimisriba.Value, -m_cVertKerimisriba.Value);
                        Color cl = u.m_cl;
                        int i1 = u.m_nPaksus * m_nSuum / 100;
                        IntPtr hPen = WIN32.CreatePen(WIN32.PenStyle.PS_SOLID, i1, (uint)ColorTranslator.ToWin32(cl));
                        IntPtr hOldPen = WIN32.SelectObject(hDC, hPen);
                        WIN32.POINT[] pts = new WIN32.POINT[4];
                        pts[0] = new WIN32.POINT(ptT1);
                        pts[1] = new WIN32.POINT(ptT2);
                        pts[2] = new WIN32.POINT(ptT3);
                        pts[3] = new WIN32.POINT(ptT4);
                        WIN32.Polygon(hDC, pts, 4);
                        WIN32.SelectObject(hDC, hOldPen);
                        WIN32.DeleteObject(hPen);
                        if (m_arrValitud.Contains(i) == true)
                        {
                            JoonistaValitudRuut(hDC, ptT1);
                            JoonistaValitudRuut(hDC, ptT2);
                            JoonistaValitudRuut(hDC, ptT3);
                            JoonistaValitudRuut(hDC, ptT4);
                        }
                    }
                }
            }

            // ReleaseHdc comes after the last GDI call and must happen before the caller can use g
            // again.
            g.ReleaseHdc();
        }

        /// <summary>
        /// Hiirenuppu all hoidmine
        /// </summary>
        public void HiirAlla(MouseEventArgs e)
        {
            // Only the left button does anything here; other buttons leave the selection and the
            // drag state unchanged.
            if (e.Button == MouseButtons.Left)
            {
                // A fresh Lohista is passed by ref. TooLohiSuund sets at most one of its fields,
                // m_bLohista for a body hit or m_nLohiRuut for a handle number, and leaves it
                // untouched otherwise.
                Lohista Lohistamine = new Lohista();
                // TooLohiSuund may already change the selection: clicking an unselected element
                // selects it, adding with Shift and replacing otherwise, and returns its index
                // with no drag flag, so that click only selects.
                int nElemendiIndeks = TooLohiSuund(e.Location, ref Lohistamine, ((ModifierKeys & Keys.Shift) != 0));
                if (nElemendiIndeks != -1)
                {
                    // A hit in a selected element's body starts moving the whole selection; a hit
                    // on one of its handles starts reshaping that one element. Both take the
                    // 'before' snapshot now, and HiirÜles takes the matching 'after' snapshot on
                    // release.
                    if (Lohistamine.m_bLohista == true)
                    {
                        KoopiaMiinus("Elemendi suumimine");
                        // m_bLohista stays true until HiirÜles; HiirLiiguta checks for a handle
                        // drag first and for this flag second.
                        m_bLohista = true;
                        // m_ptLohistamine holds the last mouse position in view pixels;
                        // HiirLiiguta converts each change from it into model units and moves it
                        // forward after each applied step.
                        m_ptLohistamine = e.Location;
                    }
                    else if (Lohistamine.m_nLohiRuut != 0)
                    {
                        KoopiaMiinus("Elemendi suumimine");
                        // The handle drag stores the element's index, not the element, so it
                        // depends on m_arrELEMENT keeping its order until the button is released.
                        m_nLohistaElement = nElemendiIndeks;
                        m_nLohistaRuut = Lohistamine.m_nLohiRuut;
                        m_ptLohistamine = e.Location;
                    }
                }
                else
                {
                    // Clicking empty space clears the selection; a click that hits an element
                    // outside any drag zone keeps the selection TooLohiSuund just set.
                    m_arrValitud.Clear();
                }
                // The refresh does not scroll to the selection, so a click does not make the view
                // jump.
                Värskenda(true, false);
            }
        }

        /// <summary>
        /// Hiir on liikunud
        /// </summary>
        public void HiirLiiguta(MouseEventArgs e)
        {
            // Uurida lohistamise tüüpi
            Lohista Lohistamine = new Lohista();
            // The cursor is chosen on every move by TooLohiSuundAinult, which applies the same hit
            // rules as TooLohiSuund but leaves the selection untouched; its returned index is not
            // used.
            TooLohiSuundAinult(e.Location, ref Lohistamine, ((ModifierKeys & Keys.Shift) != 0));
            // The move cursor appears only over a selected element's body or handles; unselected
            // elements report neither flag and keep the default cursor.
            if ((Lohistamine.m_bLohista == true) || (Lohistamine.m_nLohiRuut != 0))
            {
                // Näitame lohistamise kursorit
                m_cVaade.Cursor = Cursors.SizeAll;
            }
            else
            {
                // Kuvame tavakursori
                m_cVaade.Cursor = Cursors.Default;
            }

            // Kas lohistan kujundi nurga?
            if (m_nLohistaRuut != 0)
            {
                // Handle drags take precedence: while m_nLohistaRuut is non-zero, the element at
                // m_nLohistaElement is reshaped and the method returns before the body-drag code.
                JELEMENT el = m_arrELEMENT[m_nLohistaElement];
                // Both positions are converted to model units before subtracting, so the step is
                // in stored coordinates. At 200 %, moving from x = 100 to x = 103 gives 103 * 100
                // / 200 - 100 * 100 / 200 = 51 - 50 = 1.
                int nxMuutus = e.Location.X * 100 / m_nSuum - m_ptLohistamine.X * 100 / m_nSuum;
                int nyMuutus = e.Location.Y * 100 / m_nSuum - m_ptLohistamine.Y * 100 / m_nSuum;
                if (el.GetType() == typeof(JELJOON))
                {
                    JELJOON j = el as JELJOON;
                    // For a line, handle 1 moves m_pt1 and handle 2 moves m_pt2 with no limits, so
                    // the two ends may cross each other.
                    if (m_nLohistaRuut == 1)
                    {
                        j.m_pt1.X += nxMuutus;
                        j.m_pt1.Y += nyMuutus;
                        m_ptLohistamine = e.Location;
                    }
                    else if (m_nLohistaRuut == 2)
                    {
                        j.m_pt2.X += nxMuutus;
                        j.m_pt2.Y += nyMuutus;
                        m_ptLohistamine = e.Location;
                    }
                }
                else if (el.GetType() == typeof(JELKOLMNURK))
                {
                    JELKOLMNURK k = el as JELKOLMNURK;
                    if (m_nLohistaRuut == 1)
                    {
                        // The apex may move only while it stays above pt2. When a step is refused,
                        // m_ptLohistamine is not moved forward, so the next event measures from
                        // the same origin and tries the whole accumulated change again.
                        if (k.m_pt2.Y > (k.m_pt1.Y + nyMuutus))
                        {
                            k.m_pt1.X += nxMuutus;
                            k.m_pt1.Y += nyMuutus;
                            m_ptLohistamine = e.Location;
                        }
                    }
                    else if (m_nLohistaRuut == 2)
                    {
                        // A base corner must stay below the apex and on its own side: pt2 left of
                        // pt3 here, pt3 right of pt2 in handle 3. This keeps pt1 on top, which the
                        // bounding boxes in Värskenda and TooLohiSuund rely on.
                        if (((k.m_pt2.Y + nyMuutus) > k.m_pt1.Y) && ((k.m_pt2.X + nxMuutus) < k.m_pt3.X))
                        {
                            k.m_pt2.X += nxMuutus;
                            k.m_pt2.Y += nyMuutus;
                            m_ptLohistamine = e.Location;
                        }
                    }
                    else if (m_nLohistaRuut == 3)
                    {
                        // Handle 3 is the bottom-right base corner and mirrors handle 2: it must
                        // stay below the apex and right of pt2.
                        if (((k.m_pt3.Y + nyMuutus) > k.m_pt1.Y) && ((k.m_pt3.X + nxMuutus) > k.m_pt2.X))
                        {
                            k.m_pt3.X += nxMuutus;
                            k.m_pt3.Y += nyMuutus;
                            m_ptLohistamine = e.Location;
                        }
                    }
                }
                else if (el.GetType() == typeof(JELPILT))
                {
                    JELPILT m = el as JELPILT;
                    if (m_nLohistaRuut == 1)
                    {
                        // A top-left drag moves the anchor and shrinks the size by the same
                        // amount. The test keeps the new left edge left of the old right edge:
                        // with x = 10 and width 50, any dx up to 49 is accepted.
                        if (((m.m_pt.X + nxMuutus) < (m.m_pt.X + m.m_nLaius)) && ((m.m_pt.Y + nyMuutus) < (m.m_pt.Y + m.m_nKõrgus)))
                        {
                            m.m_pt.X += nxMuutus;
                            m.m_pt.Y += nyMuutus;
                            // Subtracting the same delta from the size keeps the right and bottom
                            // edges in place: anchor x 10, width 50 and dx 5 give anchor 15 and
                            // width 45, with the right edge still at 60.
                            m.m_nLaius -= nxMuutus;
                            m.m_nKõrgus -= nyMuutus;
                            m_ptLohistamine = e.Location;
                        }
                    }
                    else if (m_nLohistaRuut == 2)
                    {
                        // The top-right handle changes only the top edge and the width; the width
                        // must stay positive and the top must stay above the bottom.
                        if (((m.m_pt.X + m.m_nLaius + nxMuutus) > m.m_pt.X) && ((m.m_pt.Y + nyMuutus) < (m.m_pt.Y + m.m_nKõrgus)))
                        {
                            m.m_pt.Y += nyMuutus;
                            m.m_nLaius += nxMuutus;
                            m.m_nKõrgus -= nyMuutus;
                            m_ptLohistamine = e.Location;
                        }

                    }
                    else if (m_nLohistaRuut == 3)
                    {
                        // The bottom-right handle changes width and height only, keeping both
                        // above zero; the anchor does not move.
                        if (((m.m_pt.X + m.m_nLaius + nxMuutus) > m.m_pt.X) && ((m.m_pt.Y + m.m_nKõrgus + nyMuutus) > m.m_pt.Y))
                        {
                            m.m_nLaius += nxMuutus;
                            m.m_nKõrgus += nyMuutus;
                            m_ptLohistamine = e.Location;
                        }
                    }
                    else if (m_nLohistaRuut == 4)
                    {
                        // The bottom-left handle mirrors the top-right one: it moves the left edge
                        // and changes the height, keeping the right edge in place.
                        if (((m.m_pt.Y + m.m_nKõrgus + nyMuutus) > m.m_pt.Y) && ((m.m_pt.X + nxMuutus) < (m.m_pt.X + m.m_nLaius)))
                        {
                            m.m_pt.X += nxMuutus;
                            m.m_nKõrgus += nyMuutus;
                            m.m_nLaius -= nxMuutus;
                            m_ptLohistamine = e.Location;
                        }
                    }
                }
                else if (el.GetType() == typeof(JELRING))
                {
                    JELRING r = el as JELRING;
                    if (m_nLohistaRuut == 1)
                    {
                        // Circle handles change only the radius. Dragging the top handle up, a
                        // negative dy, grows it, and dragging down shrinks it. The test reduces to
                        // dy < 3 * radius, so for radius 50 any dy below 150 is applied.
                        if ((r.m_pt.Y - r.m_nRaadius + nyMuutus) < (r.m_pt.Y + 2 * r.m_nRaadius))
                        {
                            r.m_nRaadius -= nyMuutus;
                            m_ptLohistamine = e.Location;
                        }
                    }
                    else if (m_nLohistaRuut == 2)
                    {
                        if ((r.m_pt.X - r.m_nRaadius + nxMuutus) < (r.m_pt.X + 2 * r.m_nRaadius))
                        {
                            // The left handle mirrors the top one on the x axis: dragging left, a
                            // negative dx, grows the radius.
                            r.m_nRaadius -= nxMuutus;
                            m_ptLohistamine = e.Location;
                        }
                    }
                    else if (m_nLohistaRuut == 3)
                    {
                        // Right and bottom handles add the change, and the test reduces to radius
                        // + dx > 0, so dragging toward the centre stops before the radius reaches
                        // zero.
                        if ((r.m_pt.X + r.m_nRaadius + nxMuutus) > r.m_pt.X)
                        {
                            r.m_nRaadius += nxMuutus;
                            m_ptLohistamine = e.Location;
                        }
                    }
                    else if (m_nLohistaRuut == 4)
                    {
                        if ((r.m_pt.Y + r.m_nRaadius + nyMuutus) > r.m_pt.Y)
                        {
                            r.m_nRaadius += nyMuutus;
                            m_ptLohistamine = e.Location;
                        }
                    }
                }
                else if (el.GetType() == typeof(JELRISTKÜLIK))
                {
                    JELRISTKÜLIK r = el as JELRISTKÜLIK;
                    if (m_nLohistaRuut == 1)
                    {
                        // The rectangle follows the same rules as the picture: handles 1 and 2
                        // move the top edge, handles 1 and 4 move the left edge, and width and
                        // height change so that the opposite sides stay where they are.
                        if (((r.m_pt.X + nxMuutus) < (r.m_pt.X + r.m_nLaius)) && ((r.m_pt.Y + nyMuutus) < (r.m_pt.Y + r.m_nKõrgus)))
                        {
                            r.m_pt.X += nxMuutus;
                            r.m_pt.Y += nyMuutus;
                            r.m_nLaius -= nxMuutus;
                            r.m_nKõrgus -= nyMuutus;
                            m_ptLohistamine = e.Location;
                        }
                    }
                    else if (m_nLohistaRuut == 2)
                    {
                        if (((r.m_pt.X + r.m_nLaius + nxMuutus) > r.m_pt.X) && ((r.m_pt.Y + nyMuutus) < (r.m_pt.Y + r.m_nKõrgus)))
                        {
                            r.m_pt.Y += nyMuutus;
                            r.m_nLaius += nxMuutus;
                            r.m_nKõrgus -= nyMuutus;
                            m_ptLohistamine = e.Location;
                        }
                    }
                    else if (m_nLohistaRuut == 3)
                    {
                        if (((r.m_pt.X + r.m_nLaius + nxMuutus) > r.m_pt.X) && ((r.m_pt.Y + r.m_nKõrgus + nyMuutus) > r.m_pt.Y))
                        {
                            r.m_nLaius += nxMuutus;
                            r.m_nKõrgus += nyMuutus;
                            m_ptLohistamine = e.Location;
                        }
                    }
                    else if (m_nLohistaRuut == 4)
                    {
                        if (((r.m_pt.Y + r.m_nKõrgus + nyMuutus) > r.m_pt.Y) && ((r.m_pt.X + nxMuutus) < (r.m_pt.X + r.m_nLaius)))
                        {
                            r.m_pt.X += nxMuutus;
                            r.m_nKõrgus += nyMuutus;
                            r.m_nLaius -= nxMuutus;
                            m_ptLohistamine = e.Location;
                        }
                    }
                }
                else if (el.GetType() == typeof(JELROMB))
                {
                    JELROMB k = el as JELROMB;
                    if (m_nLohistaRuut == 1)
                    {
                        // A four-point corner moves in both directions and carries its partner on
                        // the same edge to its new y, pt1 with pt2 and pt3 with pt4, so the top
                        // and bottom edges stay horizontal. The tests keep the corner on its side
                        // of its partner and above or below the opposite edge.
                        if (((k.m_pt1.X + nxMuutus) < k.m_pt2.X) && ((k.m_pt1.Y + nyMuutus) < k.m_pt3.Y))
                        {
                            k.m_pt1.X += nxMuutus;
                            k.m_pt1.Y += nyMuutus;
                            // Copying pt1's new y into pt2 keeps the top edge horizontal; pt2's x
                            // does not change, so only the top-left corner slides sideways.
                            k.m_pt2.Y = k.m_pt1.Y;
                            m_ptLohistamine = e.Location;
                        }
                    }
                    else if (m_nLohistaRuut == 2)
                    {
                        if (((k.m_pt2.X + nxMuutus) > k.m_pt1.X) && ((k.m_pt2.Y + nyMuutus) < k.m_pt3.Y))
                        {
                            k.m_pt2.X += nxMuutus;
                            k.m_pt2.Y += nyMuutus;
                            k.m_pt1.Y = k.m_pt2.Y;
                            m_ptLohistamine = e.Location;
                        }
                    }
                    else if (m_nLohistaRuut == 3)
                    {
                        if (((k.m_pt3.X + nxMuutus) > k.m_pt4.X) && ((k.m_pt3.Y + nyMuutus) > k.m_pt1.Y))
                        {
                            k.m_pt3.X += nxMuutus;
                            k.m_pt3.Y += nyMuutus;
                            // On the bottom edge the partner update goes the other way: pt3's new
                            // y is copied into pt4.
                            k.m_pt4.Y = k.m_pt3.Y;
                            m_ptLohistamine = e.Location;
                        }
                    }
                    else if (m_nLohistaRuut == 4)
                    {
                        if (((k.m_pt4.X + nxMuutus) < k.m_pt3.X) && ((k.m_pt4.Y + nyMuutus) > k.m_pt1.Y))
                        {
                            k.m_pt4.X += nxMuutus;
                            k.m_pt4.Y += nyMuutus;
                            k.m_pt3.Y = k.m_pt4.Y;
                            m_ptLohistamine = e.Location;
                        }
                    }
                }
                else if (el.GetType() == typeof(JELRUUT))
                {
                    JELRUUT r = el as JELRUUT;
                    if (m_nLohistaRuut == 1)
                    {
                        if ((r.m_pt.Y - r.m_nServ + nyMuutus) < (r.m_pt.Y + r.m_nServ))
                        {
                            // Every square handle changes the half-side m_nServ: the top and left
                            // handles subtract the change and the right and bottom handles add it,
                            // so the square grows or shrinks about its fixed centre.
                            r.m_nServ -= nyMuutus;
                            m_ptLohistamine = e.Location;
                        }
                    }
                    else if (m_nLohistaRuut == 2)
                    {
                        if ((r.m_pt.X - r.m_nServ + nxMuutus) < (r.m_pt.X + r.m_nServ))
                        {
                            // Dragging the left handle 5 units to the left gives nxMuutus = -5 and
                            // grows m_nServ by 5, which widens the square by 10 units.
                            r.m_nServ -= nxMuutus;
                            m_ptLohistamine = e.Location;
                        }
                    }
                    else if (m_nLohistaRuut == 3)
                    {
                        if ((r.m_pt.X + r.m_nServ + nxMuutus) > r.m_pt.X)
                        {
                            r.m_nServ += nxMuutus;
                            m_ptLohistamine = e.Location;
                        }
                    }
                    else if (m_nLohistaRuut == 4)
                    {
                        if ((r.m_pt.Y + r.m_nServ + nyMuutus) > r.m_pt.Y)
                        {
                            r.m_nServ += nyMuutus;
                            m_ptLohistamine = e.Location;
                        }
                    }
                }
                else if (el.GetType() == typeof(JELRÖÖPKÜLIK))
                {
                    JELRÖÖPKÜLIK r = el as JELRÖÖPKÜLIK;
                    if (m_nLohistaRuut == 1)
                    {
                        // JELRÖÖPKÜLIK and JELTRAPETS handles follow the JELROMB rules above
                        // exactly, including copying the new y to the partner corner.
                        if (((r.m_pt1.X + nxMuutus) < r.m_pt2.X) && ((r.m_pt1.Y + nyMuutus) < r.m_pt3.Y))
                        {
                            r.m_pt1.X += nxMuutus;
                            r.m_pt1.Y += nyMuutus;
                            r.m_pt2.Y = r.m_pt1.Y;
                            m_ptLohistamine = e.Location;
                        }
                    }
                    else if (m_nLohistaRuut == 2)
                    {
                        if (((r.m_pt2.X + nxMuutus) > r.m_pt1.X) && ((r.m_pt2.Y + nyMuutus) < r.m_pt3.Y))
                        {
                            r.m_pt2.X += nxMuutus;
                            r.m_pt2.Y += nyMuutus;
                            r.m_pt1.Y = r.m_pt2.Y;
                            m_ptLohistamine = e.Location;
                        }
                    }
                    else if (m_nLohistaRuut == 3)
                    {
                        if (((r.m_pt3.X + nxMuutus) > r.m_pt4.X) && ((r.m_pt3.Y + nyMuutus) > r.m_pt1.Y))
                        {
                            r.m_pt3.X += nxMuutus;
                            r.m_pt3.Y += nyMuutus;
                            r.m_pt4.Y = r.m_pt3.Y;
                            m_ptLohistamine = e.Location;
                        }
                    }
                    else if (m_nLohistaRuut == 4)
                    {
                        if (((r.m_pt4.X + nxMuutus) < r.m_pt3.X) && ((r.m_pt4.Y + nyMuutus) > r.m_pt1.Y))
                        {
                            r.m_pt4.X += nxMuutus;
                            r.m_pt4.Y += nyMuutus;
                            r.m_pt3.Y = r.m_pt4.Y;
                            m_ptLohistamine = e.Location;
                        }
                    }
                }
                else if (el.GetType() == typeof(JELTRAPETS))
                {
                    JELTRAPETS r = el as JELTRAPETS;
                    if (m_nLohistaRuut == 1)
                    {
                        if (((r.m_pt1.X + nxMuutus) < r.m_pt2.X) && ((r.m_pt1.Y + nyMuutus) < r.m_pt3.Y))
                        {
                            r.m_pt1.X += nxMuutus;
                            r.m_pt1.Y += nyMuutus;
                            r.m_pt2.Y = r.m_pt1.Y;
                            m_ptLohistamine = e.Location;
                        }
                    }
                    else if (m_nLohistaRuut == 2)
                    {
                        if (((r.m_pt2.X + nxMuutus) > r.m_pt1.X) && ((r.m_pt2.Y + nyMuutus) < r.m_pt3.Y))
                        {
                            r.m_pt2.X += nxMuutus;
                            r.m_pt2.Y += nyMuutus;
                            r.m_pt1.Y = r.m_pt2.Y;
                            m_ptLohistamine = e.Location;
                        }
                    }
                    else if (m_nLohistaRuut == 3)
                    {
                        if (((r.m_pt3.X + nxMuutus) > r.m_pt4.X) && ((r.m_pt3.Y + nyMuutus) > r.m_pt1.Y))
                        {
                            r.m_pt3.X += nxMuutus;
                            r.m_pt3.Y += nyMuutus;
                            r.m_pt4.Y = r.m_pt3.Y;
                            m_ptLohistamine = e.Location;
                        }
                    }
                    else if (m_nLohistaRuut == 4)
                    {
                        if (((r.m_pt4.X + nxMuutus) < r.m_pt3.X) && ((r.m_pt4.Y + nyMuutus) > r.m_pt1.Y))
                        {
                            r.m_pt4.X += nxMuutus;
                            r.m_pt4.Y += nyMuutus;
                            r.m_pt3.Y = r.m_pt4.Y;
                            m_ptLohistamine = e.Location;
                        }
                    }
                }
                // Värskendada aken ja paneel
                Värskenda(true, false);
                // Returning here means a handle drag never moves the whole selection during the
                // same event.
                return;
            }

            // Kas lohistan kujundit?
            if (m_bLohista)
            {
                // A body drag moves every selected element, not only the one clicked, by the mouse
                // change since the last event, converted to model units.
                int nxMuutus = e.Location.X * 100 / m_nSuum - m_ptLohistamine.X * 100 / m_nSuum;
                int nyMuutus = e.Location.Y * 100 / m_nSuum - m_ptLohistamine.Y * 100 / m_nSuum;
                for (int i = 0; i < m_arrValitud.Count; i++)
                {
                    // Body drags have no limits: every stored point of each selected element moves
                    // by the same delta, so elements can be moved to negative coordinates.
                    JELEMENT el = m_arrELEMENT[m_arrValitud[i]];
                    if (el.GetType() == typeof(JELJOON))
                    {
                        JELJOON j = el as JELJOON;
                        j.m_pt1.X += nxMuutus;
                        j.m_pt1.Y += nyMuutus;
                        j.m_pt2.X += nxMuutus;
                        j.m_pt2.Y += nyMuutus;
                    }
                    else if (el.GetType() == typeof(JELKOLMNURK))
                    {
                        JELKOLMNURK k = el as JELKOLMNURK;
                        k.m_pt1.X += nxMuutus;
                        k.m_pt1.Y += nyMuutus;
                        k.m_pt2.X += nxMuutus;
                        k.m_pt2.Y += nyMuutus;
                        k.m_pt3.X += nxMuutus;
                        k.m_pt3.Y += nyMuutus;
                    }
                    else if (el.GetType() == typeof(JELPEALDIS))
                    {
                        JELPEALDIS l = el as JELPEALDIS;
                        l.m_pt.X += nxMuutus;
                        l.m_pt.Y += nyMuutus;
                    }
                    else if (el.GetType() == typeof(JELPILT))
                    {
                        JELPILT m = el as JELPILT;
                        m.m_pt.X += nxMuutus;
                        m.m_pt.Y += nyMuutus;
                    }
                    else if (el.GetType() == typeof(JELPUNKT))
                    {
                        JELPUNKT n = el as JELPUNKT;
                        n.m_pt.X += nxMuutus;
                        n.m_pt.Y += nyMuutus;
                    }
                    else if (el.GetType() == typeof(JELRING))
                    {
                        JELRING o = el as JELRING;
                        o.m_pt.X += nxMuutus;
                        o.m_pt.Y += nyMuutus;
                    }
                    else if (el.GetType() == typeof(JELRISTKÜLIK))
                    {
                        JELRISTKÜLIK p = el as JELRISTKÜLIK;
                        p.m_pt.X += nxMuutus;
                        p.m_pt.Y += nyMuutus;
                    }
                    else if (el.GetType() == typeof(JELROMB))
                    {
                        JELROMB q = el as JELROMB;
                        q.m_pt1.X += nxMuutus;
                        q.m_pt1.Y += nyMuutus;
                        q.m_pt2.X += nxMuutus;
                        q.m_pt2.Y += nyMuutus;
                        q.m_pt3.X += nxMuutus;
                        q.m_pt3.Y += nyMuutus;
                        q.m_pt4.X += nxMuutus;
                        q.m_pt4.Y += nyMuutus;
                    }
                    else if (el.GetType() == typeof(JELRUUT))
                    {
                        JELRUUT r = el as JELRUUT;
                        r.m_pt.X += nxMuutus;
                        r.m_pt.Y += nyMuutus;
                    }
                    else if (el.GetType() == typeof(JELRÖÖPKÜLIK))
                    {
                        JELRÖÖPKÜLIK r = el as JELRÖÖPKÜLIK;
                        r.m_pt1.X += nxMuutus;
                        r.m_pt1.Y += nyMuutus;
                        r.m_pt2.X += nxMuutus;
                        r.m_pt2.Y += nyMuutus;
                        r.m_pt3.X += nxMuutus;
                        r.m_pt3.Y += nyMuutus;
                        r.m_pt4.X += nxMuutus;
                        r.m_pt4.Y += nyMuutus;
                    }
                    else if (el.GetType() == typeof(JELTRAPETS))
                    {
                        JELTRAPETS r = el as JELTRAPETS;
                        r.m_pt1.X += nxMuutus;
                        r.m_pt1.Y += nyMuutus;
                        r.m_pt2.X += nxMuutus;
                        r.m_pt2.Y += nyMuutus;
                        r.m_pt3.X += nxMuutus;
                        r.m_pt3.Y += nyMuutus;
                        r.m_pt4.X += nxMuutus;
                        r.m_pt4.Y += nyMuutus;
                    }
                }
                // Värskendada alad
                m_ptLohistamine = e.Location;
                // Unlike a handle drag, a body drag moves m_ptLohistamine forward on every event,
                // because no step here is ever refused.
                Värskenda(true, false);
            }
        }

        /// <summary>
        /// Hiirenuppu ülestõstmine
        /// </summary>
        public void HiirÜles(MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                // Release ends whichever drag is active with the 'after' snapshot that pairs with
                // the 'before' snapshot from HiirAlla. Releasing with no drag active takes no
                // snapshot, so plain selection clicks create no undo step.
                if (m_bLohista == true)
                {
                    Värskenda(true, false);
                    // m_bLohista is cleared after the last refresh of the drag; HiirLiiguta then
                    // stops moving the selection.
                    m_bLohista = false;
                    KoopiaPluss("Elemendi suumimine");
                }
                else if (m_nLohistaRuut != 0)
                {
                    Värskenda(true, false);
                    // Setting m_nLohistaRuut back to 0 ends a handle drag; m_nLohistaElement is
                    // left as it is and is only read while m_nLohistaRuut is non-zero.
                    m_nLohistaRuut = 0;
                    KoopiaPluss("Elemendi suumimine");
                }
            }
        }

        /// <summary>
        /// Määrata hiirenupu alla vajutamisel lohistamise algussuuna ja alustades antud asukohast
        /// </summary>
        private int TooLohiSuund(Point ptPunkt, ref Lohista lohista, bool bShiftSees)
        {
            // Liidame punkti koordinaatidele kerimisribade positsioonid
            ptPunkt.Offset(m_cHoriKerimisriba.Value, m_cVertKerimisriba.Value);

            // Uurime, kas klõpsati elementidel läbi käies
            for (int i = (m_arrELEMENT.Count - 1); i >= 0; i--)
            {
                // The mouse point was shifted by the scroll positions above, so every test
                // compares zoomed, unscrolled coordinates. Elements are scanned from last to
                // first, the reverse of drawing order, so the topmost element under the pointer
                // wins and the scan stops at the first hit.
                JELEMENT el = m_arrELEMENT[i];
                if (el.GetType() == typeof(JELJOON))
                {
                    JELJOON j = el as JELJOON;
                    // A line is hit-tested against each pixel of its zoomed path from TooPunktid,
                    // with a 4x4 square around every pixel.
                    Point ptJoon1 = new Point(j.m_pt1.X * m_nSuum / 100, j.m_pt1.Y * m_nSuum / 100);
                    Point ptJoon2 = new Point(j.m_pt2.X * m_nSuum / 100, j.m_pt2.Y * m_nSuum / 100);
                    // Määrame vastava joone pikslipunktid
                    List<Point> pPunktid = TooPunktid(ptJoon1, ptJoon2);
                    // Kontrollime joone punkte, olenevalt sellest, kas see on selektitud või mitte
                    if (m_arrValitud.Contains(i))
                    {
                        // Kas sobib üks kahest lõpp-punktist?
                        if (new Rectangle(ptJoon1.X - 4, ptJoon1.Y - 4, 8, 8).Contains(ptPunkt) == true)
                        {
                            // On a selected line, the 8x8 end handles are tested before the body,
                            // so a click near an end reshapes the line instead of moving it.
                            lohista.m_nLohiRuut = 1;
                            return i;
                        }
                        else if (new Rectangle(ptJoon2.X - 4, ptJoon2.Y - 4, 8, 8).Contains(ptPunkt) == true)
                        {
                            lohista.m_nLohiRuut = 2;
                            return i;
                        }
                        else
                        {
                            // Või joone takistus tabati valitud joonel
                            for (int k = 0; k < pPunktid.Count; k++)
                            {
                                Point ptPunkt1 = pPunktid[k];
                                Rectangle rcClient = new Rectangle(ptPunkt1.X - 2, ptPunkt1.Y - 2, 4, 4);
                                if (rcClient.Contains(ptPunkt) == true)
                                {
                                    // A hit anywhere on a selected line's body starts moving the
                                    // whole selection.
                                    lohista.m_bLohista = true;
                                    return i;
                                }
                            }
                        }
                    }
                    else
                    {
                        for (int k = 0; k < pPunktid.Count; k++)
                        {
                            Point ptPunkt1 = pPunktid[k];
                            Rectangle rcClient = new Rectangle(ptPunkt1.X - 2, ptPunkt1.Y - 2, 4, 4);
                            if (rcClient.Contains(ptPunkt) == true)
                            {
                                // Clicking an unselected element selects it: without Shift the old
                                // selection is replaced, with Shift the element is added.
                                // Värskenda(false, true) then scrolls it into view when it is the
                                // only one, and no drag flag is set.
                                if (bShiftSees == false)
                                {
                                    m_arrValitud.Clear();
                                }
                                m_arrValitud.Add(i);
                                Värskenda(false, true);
                                return i;
                            }
                        }
                    }
                }
                else if (el.GetType() == typeof(JELKOLMNURK))
                {
                    JELKOLMNURK k = el as JELKOLMNURK;
                    Point ptK1 = new Point(k.m_pt1.X * m_nSuum / 100, k.m_pt1.Y * m_nSuum / 100);
                    Point ptK2 = new Point(k.m_pt2.X * m_nSuum / 100, k.m_pt2.Y * m_nSuum / 100);
                    Point ptK3 = new Point(k.m_pt3.X * m_nSuum / 100, k.m_pt3.Y * m_nSuum / 100);
                    // Arvutame välimise ristküliku küljed
                    Rectangle rcRistkûÝlik = new Rectangle();
                    // The triangle is hit-tested against a box whose left is the smaller of pt1
                    // and pt2 x, top is pt1 y, right the larger of pt3 and pt1 x and bottom pt3 y.
                    // The defaults (54, 4), (4, 54) and (104, 54) give x 4 to 104 and y 4 to 54.
                    if (ptK1.X > ptK2.X)
                    {
                        rcRistkûÝlik.X = ptK2.X;
                    }
                    else
                    {
                        rcRistkûÝlik.X = ptK1.X;
                    }
                    rcRistkûÝlik.Y = ptK1.Y;
                    if (ptK3.X > ptK1.X)
                    {
                        // If pt3 lies left of pt1, the apex sets the right edge instead; the width
                        // is measured from the left edge chosen above.
                        rcRistkûÝlik.Width = ptK3.X - rcRistkûÝlik.X;
                    }
                    else
                    {
                        rcRistkûÝlik.Width = ptK1.X - rcRistkûÝlik.X;
                    }
                    rcRistkûÝlik.Height = ptK3.Y - rcRistkûÝlik.Y;
                    if (m_arrValitud.Contains(i))
                    {
                        // Kas sobib üks kahest lõpp-punktist?
                        if (new Rectangle(ptK1.X - 4, ptK1.Y - 4, 8, 8).Contains(ptPunkt) == true)
                        {
                            lohista.m_nLohiRuut = 1;
                            return i;
                        }
                        else if (new Rectangle(ptK2.X - 4, ptK2.Y - 4, 8, 8).Contains(ptPunkt) == true)
                        {
                            lohista.m_nLohiRuut = 2;
                            return i;
                        }
                        else if (new Rectangle(ptK3.X - 4, ptK3.Y - 4, 8, 8).Contains(ptPunkt) == true)
                        {
                            lohista.m_nLohiRuut = 3;
                            return i;
                        }
                        else if (rcRistkûÝlik.Contains(ptPunkt))
                        {
                            lohista.m_bLohista = true;
                            return i;
                        }
                    }
                    else
                    {
                        if (rcRistkûÝlik.Contains(ptPunkt))
                        {
                            if (bShiftSees == false)
                            {
                                m_arrValitud.Clear();
                            }
                            m_arrValitud.Add(i);
                            Värskenda(false, true);
                            return i;
                        }
                    }
                }
                else if (el.GetType() == typeof(JELPEALDIS))
                {
                    JELPEALDIS l = el as JELPEALDIS;
                    Point ptPaald = new Point(l.m_pt.X * m_nSuum / 100, l.m_pt.Y * m_nSuum / 100);
                    int nw = l.m_nLaius * m_nSuum / 100;
                    int nh = l.m_nKõrgus * m_nSuum / 100;
                    // The label's box uses the stored 100 % text size scaled by zoom, the same box
                    // Joonista passes to DrawText.
                    Rectangle rcPaald = new Rectangle(ptPaald, new Size(nw, nh));
                    if (m_arrValitud.Contains(i))
                    {
                        // A selected label has one handle, at its top-left corner; both it and the
                        // label's box start a move, since labels are not reshaped by dragging.
                        if (new Rectangle(ptPaald.X - 4, ptPaald.Y - 4, 8, 8).Contains(ptPunkt) == true)
                        {
                            lohista.m_bLohista = true;
                            return i;
                        }
                        else if (rcPaald.Contains(ptPunkt))
                        {
                            lohista.m_bLohista = true;
                            return i;
                        }
                    }
                    else
                    {
                        if (rcPaald.Contains(ptPunkt))
                        {
                            if (bShiftSees == false)
                            {
                                m_arrValitud.Clear();
                            }
                            m_arrValitud.Add(i);
                            Värskenda(false, true);
                            return i;
                        }
                    }
                }
                else if (el.GetType() == typeof(JELPILT))
                {
                    JELPILT m = el as JELPILT;
                    Point ptPilt = new Point(m.m_pt.X * m_nSuum / 100, m.m_pt.Y * m_nSuum / 100);
                    int nw = m.m_nLaius * m_nSuum / 100;
                    int nh = m.m_nKõrgus * m_nSuum / 100;
                    Point ptPilt1 = new Point(ptPilt.X, ptPilt.Y);
                    Point ptPilt2 = new Point(ptPilt.X + nw, ptPilt.Y);
                    Point ptPilt3 = new Point(ptPilt.X + nw, ptPilt.Y + nh);
                    Point ptPilt4 = new Point(ptPilt.X, ptPilt.Y + nh);
                    // rcPilt is the picture's zoomed box; inside it, a click on an unselected
                    // picture selects it, and a click on a selected one outside its corner handles
                    // starts a move.
                    Rectangle rcPilt = new Rectangle(ptPilt, new Size(nw, nh));
                    if (m_arrValitud.Contains(i))
                    {
                        if (new Rectangle(ptPilt1.X - 4, ptPilt1.Y - 4, 8, 8).Contains(ptPunkt) == true)
                        {
                            lohista.m_nLohiRuut = 1;
                            return i;
                        }
                        else if (new Rectangle(ptPilt2.X - 4, ptPilt2.Y - 4, 8, 8).Contains(ptPunkt) == true)
                        {
                            lohista.m_nLohiRuut = 2;
                            return i;
                        }
                        else if (new Rectangle(ptPilt3.X - 4, ptPilt3.Y - 4, 8, 8).Contains(ptPunkt) == true)
                        {
                            lohista.m_nLohiRuut = 3;
                            return i;
                        }
                        else if (new Rectangle(ptPilt4.X - 4, ptPilt4.Y - 4, 8, 8).Contains(ptPunkt) == true)
                        {
                            lohista.m_nLohiRuut = 4;
                            return i;
                        }
                        else if (rcPilt.Contains(ptPunkt))
                        {
                            lohista.m_bLohista = true;
                            return i;
                        }
                    }
                    else
                    {
                        if (rcPilt.Contains(ptPunkt))
                        {
                            if (bShiftSees == false)
                            {
                                m_arrValitud.Clear();
                            }
                            m_arrValitud.Add(i);
                            Värskenda(false, true);
                            return i;
                        }
                    }
                }
                else if (el.GetType() == typeof(JELPUNKT))
                {
                    JELPUNKT n = el as JELPUNKT;
                    Point ptPunktEl = new Point(n.m_pt.X * m_nSuum / 100, n.m_pt.Y * m_nSuum / 100);
                    int ni = n.m_nPaksus * m_nSuum / 100;
                    // A dot's clickable box reaches three times its zoomed thickness from the
                    // centre; thickness 2 at 100 % gives a 12x12 box, larger than the dot drawn
                    // with radius 2.
                    int l = ptPunktEl.X - 3 * ni;
                    int t = ptPunktEl.Y - 3 * ni;
                    int r = ptPunktEl.X + 3 * ni;
                    int b = ptPunktEl.Y + 3 * ni;
                    Rectangle rcPunkt = new Rectangle(l, t, r - l, b - t);
                    if (m_arrValitud.Contains(i))
                    {
                        // The selected dot's handle square spans centre - 8 to centre, matching
                        // where Joonista draws it. Dots have no reshape handle, so it starts a
                        // move.
                        if (new Rectangle(ptPunktEl.X - 8, ptPunktEl.Y - 8, 8, 8).Contains(ptPunkt) == true)
                        {
                            lohista.m_bLohista = true;
                            return i;
                        }
                        else if (rcPunkt.Contains(ptPunkt))
                        {
                            lohista.m_bLohista = true;
                            return i;
                        }
                    }
                    else
                    {
                        if (rcPunkt.Contains(ptPunkt))
                        {
                            if (bShiftSees == false)
                            {
                                m_arrValitud.Clear();
                            }
                            m_arrValitud.Add(i);
                            Värskenda(false, true);
                            return i;
                        }
                    }
                }
                else if (el.GetType() == typeof(JELRING))
                {
                    JELRING o = el as JELRING;
                    Point ptRing = new Point(o.m_pt.X * m_nSuum / 100, o.m_pt.Y * m_nSuum / 100);
                    int ni = o.m_nRaadius * m_nSuum / 100;
                    Point ptRing1 = new Point(ptRing.X, ptRing.Y - ni);
                    Point ptRing2 = new Point(ptRing.X - ni, ptRing.Y);
                    Point ptRing3 = new Point(ptRing.X + ni, ptRing.Y);
                    Point ptRing4 = new Point(ptRing.X, ptRing.Y + ni);
                    // The circle's clickable area is the square around it, so clicks in its
                    // corners outside the circle still hit it; the pen width is not included.
                    Rectangle rcRing = new Rectangle(ptRing.X - ni, ptRing.Y - ni, 2 * ni, 2 * ni);
                    if (m_arrValitud.Contains(i))
                    {
                        if (new Rectangle(ptRing1.X - 4, ptRing1.Y - 4, 8, 8).Contains(ptPunkt) == true)
                        {
                            lohista.m_nLohiRuut = 1;
                            return i;
                        }
                        else if (new Rectangle(ptRing2.X - 4, ptRing2.Y - 4, 8, 8).Contains(ptPunkt) == true)
                        {
                            lohista.m_nLohiRuut = 2;
                            return i;
                        }
                        else if (new Rectangle(ptRing3.X - 4, ptRing3.Y - 4, 8, 8).Contains(ptPunkt) == true)
                        {
                            lohista.m_nLohiRuut = 3;
                            return i;
                        }
                        else if (new Rectangle(ptRing4.X - 4, ptRing4.Y - 4, 8, 8).Contains(ptPunkt) == true)
                        {
                            lohista.m_nLohiRuut = 4;
                            return i;
                        }
                        else if (rcRing.Contains(ptPunkt))
                        {
                            lohista.m_bLohista = true;
                            return i;
                        }
                    }
                    else
                    {
                        if (rcRing.Contains(ptPunkt))
                        {
                            if (bShiftSees == false)
                            {
                                m_arrValitud.Clear();
                            }
                            m_arrValitud.Add(i);
                            Värskenda(false, true);
                            return i;
                        }
                    }
                }
                else if (el.GetType() == typeof(JELRISTKÜLIK))
                {
                    JELRISTKÜLIK r = el as JELRISTKÜLIK;
                    Point ptPalk = new Point(r.m_pt.X * m_nSuum / 100, r.m_pt.Y * m_nSuum / 100);
                    int na = r.m_nLaius * m_nSuum / 100;
                    int nl = r.m_nKõrgus * m_nSuum / 100;
                    Point ptPalk1 = new Point(ptPalk.X, ptPalk.Y);
                    Point ptPalk2 = new Point(ptPalk.X + na, ptPalk.Y);
                    Point ptPalk3 = new Point(ptPalk.X + na, ptPalk.Y + nl);
                    Point ptPalk4 = new Point(ptPalk.X, ptPalk.Y + nl);
                    Rectangle rcPalk = new Rectangle(ptPalk.X, ptPalk.Y, na, nl);
                    if (m_arrValitud.Contains(i))
                    {
                        if (new Rectangle(ptPalk1.X - 4, ptPalk1.Y - 4, 8, 8).Contains(ptPunkt) == true)
                        {
                            lohista.m_nLohiRuut = 1;
                            return i;
                        }
                        else if (new Rectangle(ptPalk2.X - 4, ptPalk2.Y - 4, 8, 8).Contains(ptPunkt) == true)
                        {
                            lohista.m_nLohiRuut = 2;
                            return i;
                        }
                        else if (new Rectangle(ptPalk3.X - 4, ptPalk3.Y - 4, 8, 8).Contains(ptPunkt) == true)
                        {
                            lohista.m_nLohiRuut = 3;
                            return i;
                        }
                        else if (new Rectangle(ptPalk4.X - 4, ptPalk4.Y - 4, 8, 8).Contains(ptPunkt) == true)
                        {
                            lohista.m_nLohiRuut = 4;
                            return i;
                        }
                        else if (rcPalk.Contains(ptPunkt))
                        {
                            lohista.m_bLohista = true;
                            return i;
                        }
                    }
                    else
                    {
                        if (rcPalk.Contains(ptPunkt))
                        {
                            if (bShiftSees == false)
                            {
                                m_arrValitud.Clear();
                            }
                            m_arrValitud.Add(i);
                            Värskenda(false, true);
                            return i;
                        }
                    }
                }
                else if (el.GetType() == typeof(JELROMB))
                {
                    JELROMB k = el as JELROMB;
                    Point ptK1 = new Point(k.m_pt1.X * m_nSuum / 100, k.m_pt1.Y * m_nSuum / 100);
                    Point ptK2 = new Point(k.m_pt2.X * m_nSuum / 100, k.m_pt2.Y * m_nSuum / 100);
                    Point ptK3 = new Point(k.m_pt3.X * m_nSuum / 100, k.m_pt3.Y * m_nSuum / 100);
                    Point ptK4 = new Point(k.m_pt4.X * m_nSuum / 100, k.m_pt4.Y * m_nSuum / 100);
                    // Arvutame välimise ristküliku küljed
                    Rectangle rcRistkûÝlik = new Rectangle();
                    // Same box rule as in Värskenda's four-point branches, but without the
                    // thickness margin.
                    if (ptK1.X > ptK4.X)
                    {
                        rcRistkûÝlik.X = ptK4.X;
                    }
                    else
                    {
                        rcRistkûÝlik.X = ptK1.X;
                    }
                    rcRistkûÝlik.Y = ptK1.Y;
                    if (ptK2.X > ptK3.X)
                    {
                        rcRistkûÝlik.Width = ptK2.X - rcRistkûÝlik.X;
                    }
                    else
                    {
                        rcRistkûÝlik.Width = ptK3.X - rcRistkûÝlik.X;
                    }
                    // The height runs from pt1's y to pt4's y, relying on pt1 lying on the top
                    // edge and pt4 on the bottom edge.
                    rcRistkûÝlik.Height = ptK4.Y - rcRistkûÝlik.Y;
                    if (m_arrValitud.Contains(i))
                    {
                        // Kas sobib üks kahest lõpp-punktist?
                        if (new Rectangle(ptK1.X - 4, ptK1.Y - 4, 8, 8).Contains(ptPunkt) == true)
                        {
                            lohista.m_nLohiRuut = 1;
                            return i;
                        }
                        else if (new Rectangle(ptK2.X - 4, ptK2.Y - 4, 8, 8).Contains(ptPunkt) == true)
                        {
                            lohista.m_nLohiRuut = 2;
                            return i;
                        }
                        else if (new Rectangle(ptK3.X - 4, ptK3.Y - 4, 8, 8).Contains(ptPunkt) == true)
                        {
                            lohista.m_nLohiRuut = 3;
                            return i;
                        }
                        else if (new Rectangle(ptK4.X - 4, ptK4.Y - 4, 8, 8).Contains(ptPunkt) == true)
                        {
                            lohista.m_nLohiRuut = 4;
                            return i;
                        }
                        else if (rcRistkûÝlik.Contains(ptPunkt))
                        {
                            lohista.m_bLohista = true;
                            return i;
                        }
                    }
                    else
                    {
                        if (rcRistkûÝlik.Contains(ptPunkt))
                        {
                            if (bShiftSees == false)
                            {
                                m_arrValitud.Clear();
                            }
                            m_arrValitud.Add(i);
                            Värskenda(false, true);
                            return i;
                        }
                    }
                }
                else if (el.GetType() == typeof(JELRUUT))
                {
                    JELRUUT r = el as JELRUUT;
                    Point ptRuut = new Point(r.m_pt.X * m_nSuum / 100, r.m_pt.Y * m_nSuum / 100);
                    int nt = r.m_nServ * m_nSuum / 100;
                    Point ptRuut1 = new Point(ptRuut.X, ptRuut.Y - nt);
                    Point ptRuut2 = new Point(ptRuut.X - nt, ptRuut.Y);
                    Point ptRuut3 = new Point(ptRuut.X + nt, ptRuut.Y);
                    Point ptRuut4 = new Point(ptRuut.X, ptRuut.Y + nt);
                    // The square's box is the centre ± the zoomed half-side, the same square
                    // Joonista draws, without the pen width.
                    Rectangle rcRuut = new Rectangle(ptRuut.X - nt, ptRuut.Y - nt, 2 * nt, 2 * nt);
                    if (m_arrValitud.Contains(i))
                    {
                        if (new Rectangle(ptRuut1.X - 4, ptRuut1.Y - 4, 8, 8).Contains(ptPunkt) == true)
                        {
                            lohista.m_nLohiRuut = 1;
                            return i;
                        }
                        else if (new Rectangle(ptRuut2.X - 4, ptRuut2.Y - 4, 8, 8).Contains(ptPunkt) == true)
                        {
                            lohista.m_nLohiRuut = 2;
                            return i;
                        }
                        else if (new Rectangle(ptRuut3.X - 4, ptRuut3.Y - 4, 8, 8).Contains(ptPunkt) == true)
                        {
                            lohista.m_nLohiRuut = 3;
                            return i;
                        }
                        else if (new Rectangle(ptRuut4.X - 4, ptRuut4.Y - 4, 8, 8).Contains(ptPunkt) == true)
                        {
                            lohista.m_nLohiRuut = 4;
                            return i;
                        }
                        else if (rcRuut.Contains(ptPunkt))
                        {
                            lohista.m_bLohista = true;
                            return i;
                        }
                    }
                    else
                    {
                        if (rcRuut.Contains(ptPunkt))
                        {
                            if (bShiftSees == false)
                            {
                                m_arrValitud.Clear();
                            }
                            m_arrValitud.Add(i);
                            Värskenda(false, true);
                            return i;
                        }
                    }
                }
                else if (el.GetType() == typeof(JELRÖÖPKÜLIK))
                {
                    JELRÖÖPKÜLIK r = el as JELRÖÖPKÜLIK;
                    Point ptRöönpukül1 = new Point(r.m_pt1.X * m_nSuum / 100, r.m_pt1.Y * m_nSuum / 100);
                    Point ptRöönpukül2 = new Point(r.m_pt2.X * m_nSuum / 100, r.m_pt2.Y * m_nSuum / 100);
                    Point ptRöönpukül3 = new Point(r.m_pt3.X * m_nSuum / 100, r.m_pt3.Y * m_nSuum / 100);
                    Point ptRöönpukül4 = new Point(r.m_pt4.X * m_nSuum / 100, r.m_pt4.Y * m_nSuum / 100);
                    // Arvutame välimise ristküliku küljed
                    Rectangle rcRistkûÝlik = new Rectangle();
                    if (ptRöönpukül1.X > ptRöönpukül4.X)
                    {
                        rcRistkûÝlik.X = ptRöönpukül4.X;
                    }
                    else
                    {
                        rcRistkûÝlik.X = ptRöönpukül1.X;
                    }
                    rcRistkûÝlik.Y = ptRöönpukül1.Y;
                    if (ptRöönpukül2.X > ptRöönpukül3.X)
                    {
                        rcRistkûÝlik.Width = ptRöönpukül2.X - rcRistkûÝlik.X;
                    }
                    else
                    {
                        rcRistkûÝlik.Width = ptRöönpukül3.X - rcRistkûÝlik.X;
                    }
                    rcRistkûÝlik.Height = ptRöönpukül4.Y - rcRistkûÝlik.Y;
                    if (m_arrValitud.Contains(i))
                    {
                        // Kas sobib üks kahest lõpp-punktist?
                        if (new Rectangle(ptRöönpukül1.X - 4, ptRöönpukül1.Y - 4, 8, 8).Contains(ptPunkt) == true)
                        {
                            lohista.m_nLohiRuut = 1;
                            return i;
                        }
                        else if (new Rectangle(ptRöönpukül2.X - 4, ptRöönpukül2.Y - 4, 8, 8).Contains(ptPunkt) == true)
                        {
                            lohista.m_nLohiRuut = 2;
                            return i;
                        }
                        else if (new Rectangle(ptRöönpukül3.X - 4, ptRöönpukül3.Y - 4, 8, 8).Contains(ptPunkt) == true)
                        {
                            lohista.m_nLohiRuut = 3;
                            return i;
                        }
                        else if (new Rectangle(ptRöönpukül4.X - 4, ptRöönpukül4.Y - 4, 8, 8).Contains(ptPunkt) == true)
                        {
                            lohista.m_nLohiRuut = 4;
                            return i;
                        }
                        else if (rcRistkûÝlik.Contains(ptPunkt))
                        {
                            lohista.m_bLohista = true;
                            return i;
                        }
                    }
                    else
                    {
                        if (rcRistkûÝlik.Contains(ptPunkt))
                        {
                            if (bShiftSees == false)
                            {
                                m_arrValitud.Clear();
                            }
                            m_arrValitud.Add(i);
                            Värskenda(false, true);
                            return i;
                        }
                    }
                }
                else if (el.GetType() == typeof(JELTRAPETS))
                {
                    JELTRAPETS r = el as JELTRAPETS;
                    Point ptTrapets1 = new Point(r.m_pt1.X * m_nSuum / 100, r.m_pt1.Y * m_nSuum / 100);
                    Point ptTrapets2 = new Point(r.m_pt2.X * m_nSuum / 100, r.m_pt2.Y * m_nSuum / 100);
                    Point ptTrapets3 = new Point(r.m_pt3.X * m_nSuum / 100, r.m_pt3.Y * m_nSuum / 100);
                    Point ptTrapets4 = new Point(r.m_pt4.X * m_nSuum / 100, r.m_pt4.Y * m_nSuum / 100);
                    // Arvutame välimise ristküliku küljed
                    Rectangle rcRistkûÝlik = new Rectangle();
                    if (ptTrapets1.X > ptTrapets4.X)
                    {
                        rcRistkûÝlik.X = ptTrapets4.X;
                    }
                    else
                    {
                        rcRistkûÝlik.X = ptTrapets1.X;
                    }
                    rcRistkûÝlik.Y = ptTrapets1.Y;
                    if (ptTrapets2.X > ptTrapets3.X)
                    {
                        rcRistkûÝlik.Width = ptTrapets2.X - rcRistkûÝlik.X;
                    }
                    else
                    {
                        rcRistkûÝlik.Width = ptTrapets3.X - rcRistkûÝlik.X;
                    }
                    rcRistkûÝlik.Height = ptTrapets4.Y - rcRistkûÝlik.Y;
                    if (m_arrValitud.Contains(i))
                    {
                        // Kas sobib üks kahest lõpp-punktist?
                        if (new Rectangle(ptTrapets1.X - 4, ptTrapets1.Y - 4, 8, 8).Contains(ptPunkt) == true)
                        {
                            lohista.m_nLohiRuut = 1;
                            return i;
                        }
                        else if (new Rectangle(ptTrapets2.X - 4, ptTrapets2.Y - 4, 8, 8).Contains(ptPunkt) == true)
                        {
                            lohista.m_nLohiRuut = 2;
                            return i;
                        }
                        else if (new Rectangle(ptTrapets3.X - 4, ptTrapets3.Y - 4, 8, 8).Contains(ptPunkt) == true)
                        {
                            lohista.m_nLohiRuut = 3;
                            return i;
                        }
                        else if (new Rectangle(ptTrapets4.X - 4, ptTrapets4.Y - 4, 8, 8).Contains(ptPunkt) == true)
                        {
                            lohista.m_nLohiRuut = 4;
                            return i;
                        }
                        else if (rcRistkûÝlik.Contains(ptPunkt))
                        {
                            lohista.m_bLohista = true;
                            return i;
                        }
                    }
                    else
                    {
                        if (rcRistkûÝlik.Contains(ptPunkt))
                        {
                            if (bShiftSees == false)
                            {
                                m_arrValitud.Clear();
                            }
                            m_arrValitud.Add(i);
                            Värskenda(false, true);
                            return i;
                        }
                    }
                }
            }
            // -1 means nothing was hit; HiirAlla then clears the selection.
            return -1;
        }

        /// <summary>
        /// Joonistada lohistamisruut
        /// </summary>
        private void JoonistaValitudRuut(IntPtr hDC, Point pt)
        {
            // Handles are fixed-size squares from pt - 4 to pt + 4 in view pixels, independent of
            // zoom, and line up with the 8x8 rectangles tested in TooLohiSuund.
            int l = pt.X - 4;
            int t = pt.Y - 4;
            int r = pt.X + 4;
            int b = pt.Y + 4;
            IntPtr hPen = WIN32.CreatePen(WIN32.PenStyle.PS_SOLID, 1, (uint)ColorTranslator.ToWin32(Color.FromArgb(0, 0, 0)));
            IntPtr hOldPen = WIN32.SelectObject(hDC, hPen);
            WIN32.LOGBRUSH log;
            log = new WIN32.LOGBRUSH();
            log.lbStyle = WIN32.BrushStyle.BS_SOLID;
            log.lbHatch = WIN32.HatchStyle.HS_HORIZONTAL;
            // The handle fill is a fixed grey (164, 164, 164) with a black outline, whatever the
            // element's own colour.
            log.lbColor = (uint)ColorTranslator.ToWin32(Color.FromArgb(164, 164, 164));
            IntPtr hBrush = WIN32.CreateBrushIndirect(ref log);
            IntPtr hOldBrush = WIN32.SelectObject(hDC, hBrush);
            WIN32.Rectangle(hDC, l, t, r, b);
            // Pen and brush are both swapped back to the previous objects before being deleted,
            // leaving the DC as it was for the next element.
            WIN32.SelectObject(hDC, hOldPen);
            WIN32.DeleteObject(hPen);
            WIN32.SelectObject(hDC, hOldBrush);
            WIN32.DeleteObject(hBrush);
        }

        /// <summary>
        /// Tooda punktid kahe punkti vahel
        /// </summary>
        private List<Point> TooPunktid(Point p1, Point p2)
        {
            // Builds the integer pixels along the segment from p1 to p2 for line hit-testing.
            // Vertical segments are handled separately because the slope below divides by the x
            // distance.
            List<Point> pPunktid = new List<Point>();
            if (p1.X == p2.X)
            {
                // The ends are swapped so the loop runs downward in y; Point is a struct, so the
                // caller's points do not change.
                if (p2.Y < p1.Y)
                {
                    // Vahetada need kaks punkti kohati
                    Point ptVahetus = p1;
                    p1 = p2;
                    p2 = ptVahetus;
                }
                for (double y = p1.Y; y <= p2.Y; y++)
                {
                    // Every integer y between the ends is listed, so (5, 2) to (5, 0) yields (5,
                    // 0), (5, 1), (5, 2) after the swap.
                    Point pt = new Point(p1.X, (int)y);
                    pPunktid.Add(pt);
                }
            }
            else
            {
                // Non-vertical segments are walked from left to right, so the ends are swapped
                // when p2 lies to the left.
                if (p2.X < p1.X)
                {
                    // Vahetada need kaks punkti kohati
                    Point pt = p1;
                    p1 = p2;
                    p2 = pt;
                }
                // Käia läbi x-koordinaadid
                double f1 = p2.X - p1.X;
                double f2 = p2.Y - p1.Y;
                double y = -1;
                // t is the absolute slope and y an accumulator starting at -1. Each column adds t,
                // and while the accumulator is not negative the y position steps one pixel toward
                // p2 and adds a point. For (0, 0) to (2, 4), t = 2: column 0 adds (0, 0), (0, 1),
                // (0, 2) and leaves the accumulator at -1.
                double t = Math.Abs(f2 / f1);
                double dy = p1.Y;
                for (double x = p1.X; x <= p2.X; x++)
                {
                    Point pt = new Point((int)x, (int)dy);
                    pPunktid.Add(pt);
                    // Points added inside the while loop share the current x column. A horizontal
                    // segment has t = 0, never enters the loop and yields one point per column.
                    y = y + t;
                    while (y >= 0)
                    {
                        if (p1.Y > p2.Y)
                        {
                            dy--;
                        }
                        else
                        {
                            dy++;
                        }
                        pPunktid.Add(new Point((int)x, (int)dy));
                        y = y - 1;
                    }
                }
                // The last column can run past p2 in y. For (0, 0) to (2, 4) the list ends (2, 4),
                // (2, 5), (2, 6), so everything after the first occurrence of p2 is cut.
                if (pPunktid.Last<Point>() != p2)
                {
                    int d = pPunktid.IndexOf(p2);
                    if (d != -1)
                    {
                        // RemoveRange(d + 1, Count - d - 1) keeps indexes 0 to d; if p2 does not
                        // occur in the list, the list is returned as built.
                        pPunktid.RemoveRange(d + 1, pPunktid.Count - d - 1);
                    }
                }
            }
            return pPunktid;
        }

        /// <summary>
        /// Näitame riistaakent
        /// </summary>
        private void NäitaRiistaAken()
        {
            // With exactly one selected element, the host's m_cRaam gets NäitaRiistaRiba with that
            // element and this control; with none or several it gets PeidaRiistaRiba. Nothing
            // happens while the control has no form.
            if (FindForm() != null)
            {
                Raam raam = (FindForm() as Ülesanne).m_cRaam;
                if (m_arrValitud.Count == 1)
                {
                    JELEMENT e = m_arrELEMENT[m_arrValitud[0]];
                    raam.NäitaRiistaRiba(e, this);
                }
                else
                {
                    //Kui just valiti rohkem kui üks kujund
                    raam.PeidaRiistaRiba();
                }
            }
        }

        #region Vormindusmetoodid

        public void Koord1XMuutus(int nUusVäärtus)
        {
            // Each coordinate editor sets one stored coordinate to an absolute model value on
            // every selected element that has that point, inside one snapshot pair. Elements
            // without that point are skipped, and for some types the value is applied only when it
            // keeps the corner order.
            KoopiaMiinus("Elemendi suumimine");
            for (int i = 0; i < m_arrValitud.Count; i++)
            {
                JELEMENT el = m_arrELEMENT[m_arrValitud[i]];
                if (el.GetType() == typeof(JELJOON))
                {
                    JELJOON j = el as JELJOON;
                    // For single-anchor types the first point is m_pt itself, so Koord1X moves the
                    // whole element horizontally.
                    j.m_pt1.X = nUusVäärtus;
                }
                else if (el.GetType() == typeof(JELKOLMNURK))
                {
                    JELKOLMNURK k = el as JELKOLMNURK;
                    k.m_pt1.X = nUusVäärtus;
                }
                else if (el.GetType() == typeof(JELPEALDIS))
                {
                    JELPEALDIS l = el as JELPEALDIS;
                    l.m_pt.X = nUusVäärtus;
                }
                else if (el.GetType() == typeof(JELPILT))
                {
                    JELPILT m = el as JELPILT;
                    m.m_pt.X = nUusVäärtus;
                }
                else if (el.GetType() == typeof(JELPUNKT))
                {
                    JELPUNKT n = el as JELPUNKT;
                    n.m_pt.X = nUusVäärtus;
                }
                else if (el.GetType() == typeof(JELRING))
                {
                    JELRING o = el as JELRING;
                    o.m_pt.X = nUusVäärtus;
                }
                else if (el.GetType() == typeof(JELRISTKÜLIK))
                {
                    JELRISTKÜLIK p = el as JELRISTKÜLIK;
                    p.m_pt.X = nUusVäärtus;
                }
                else if (el.GetType() == typeof(JELROMB))
                {
                    JELROMB q = el as JELROMB;
                    // The new x must stay left of pt2's x; otherwise it is dropped without notice,
                    // while the snapshot pair is still recorded.
                    if (nUusVäärtus < q.m_pt2.X)
                    {
                        q.m_pt1.X = nUusVäärtus;
                    }
                }
                else if (el.GetType() == typeof(JELRUUT))
                {
                    JELRUUT r = el as JELRUUT;
                    r.m_pt.X = nUusVäärtus;
                }
                else if (el.GetType() == typeof(JELRÖÖPKÜLIK))
                {
                    JELRÖÖPKÜLIK r = el as JELRÖÖPKÜLIK;
                    if (nUusVäärtus < r.m_pt2.X)
                    {
                        r.m_pt1.X = nUusVäärtus;
                    }
                }
                else if (el.GetType() == typeof(JELTRAPETS))
                {
                    JELTRAPETS r = el as JELTRAPETS;
                    if (nUusVäärtus < r.m_pt2.X)
                    {
                        r.m_pt1.X = nUusVäärtus;
                    }
                }
            }
            // The refresh runs before the 'after' snapshot so the new extent and scroll position
            // show at once; KoopiaPluss then empties the redo lists.
            Värskenda(true, true);
            KoopiaPluss("Elemendi suumimine");
        }

        public void Koord1YMuutus(int nUusVäärtus)
        {
            KoopiaMiinus("Elemendi suumimine");
            for (int i = 0; i < m_arrValitud.Count; i++)
            {
                JELEMENT el = m_arrELEMENT[m_arrValitud[i]];
                if (el.GetType() == typeof(JELJOON))
                {
                    JELJOON j = el as JELJOON;
                    // The two ends of a line are independent, so any value is accepted.
                    j.m_pt1.Y = nUusVäärtus;
                }
                else if (el.GetType() == typeof(JELKOLMNURK))
                {
                    JELKOLMNURK k = el as JELKOLMNURK;
                    // For the triangle, the apex's y is applied only while it stays above pt2's y.
                    if (k.m_pt2.Y > nUusVäärtus)
                    {
                        k.m_pt1.Y = nUusVäärtus;
                    }
                }
                else if (el.GetType() == typeof(JELPEALDIS))
                {
                    JELPEALDIS l = el as JELPEALDIS;
                    l.m_pt.Y = nUusVäärtus;
                }
                else if (el.GetType() == typeof(JELPILT))
                {
                    JELPILT m = el as JELPILT;
                    m.m_pt.Y = nUusVäärtus;
                }
                else if (el.GetType() == typeof(JELPUNKT))
                {
                    JELPUNKT n = el as JELPUNKT;
                    n.m_pt.Y = nUusVäärtus;
                }
                else if (el.GetType() == typeof(JELRING))
                {
                    JELRING o = el as JELRING;
                    o.m_pt.Y = nUusVäärtus;
                }
                else if (el.GetType() == typeof(JELRISTKÜLIK))
                {
                    JELRISTKÜLIK p = el as JELRISTKÜLIK;
                    p.m_pt.Y = nUusVäärtus;
                }
                else if (el.GetType() == typeof(JELROMB))
                {
                    JELROMB q = el as JELROMB;
                    if (nUusVäärtus < q.m_pt4.Y)
                    {
                        // Top corners share one y, so setting pt1's y moves pt2's as well, keeping
                        // the top edge horizontal; the value must stay above pt4's y.
                        q.m_pt1.Y = nUusVäärtus;
                        q.m_pt2.Y = nUusVäärtus;
                    }
                }
                else if (el.GetType() == typeof(JELRUUT))
                {
                    JELRUUT r = el as JELRUUT;
                    r.m_pt.Y = nUusVäärtus;
                }
                else if (el.GetType() == typeof(JELRÖÖPKÜLIK))
                {
                    JELRÖÖPKÜLIK r = el as JELRÖÖPKÜLIK;
                    if (nUusVäärtus < r.m_pt4.Y)
                    {
                        r.m_pt1.Y = nUusVäärtus;
                        r.m_pt2.Y = nUusVäärtus;
                    }
                }
                else if (el.GetType() == typeof(JELTRAPETS))
                {
                    JELTRAPETS r = el as JELTRAPETS;
                    if (nUusVäärtus < r.m_pt4.Y)
                    {
                        r.m_pt1.Y = nUusVäärtus;
                        r.m_pt2.Y = nUusVäärtus;
                    }
                }
            }
            Värskenda(true, true);
            KoopiaPluss("Elemendi suumimine");
        }

        public void Koord2XMuutus(int nUusVäärtus)
        {
            KoopiaMiinus("Elemendi suumimine");
            for (int i = 0; i < m_arrValitud.Count; i++)
            {
                JELEMENT el = m_arrELEMENT[m_arrValitud[i]];
                // Only JELJOON, JELKOLMNURK and the three four-point types have a second point;
                // single-anchor types are not touched by Koord2X and Koord2Y.
                if (el.GetType() == typeof(JELJOON))
                {
                    JELJOON j = el as JELJOON;
                    j.m_pt2.X = nUusVäärtus;
                }
                else if (el.GetType() == typeof(JELKOLMNURK))
                {
                    JELKOLMNURK k = el as JELKOLMNURK;
                    if (nUusVäärtus < k.m_pt3.X)
                    {
                        // For the triangle, pt2 is the bottom-left base corner and must stay left
                        // of pt3.
                        k.m_pt2.X = nUusVäärtus;
                    }
                }
                else if (el.GetType() == typeof(JELROMB))
                {
                    JELROMB q = el as JELROMB;
                    // pt2 is the top-right corner here and must stay right of pt1.
                    if (nUusVäärtus > q.m_pt1.X)
                    {
                        q.m_pt2.X = nUusVäärtus;
                    }
                }
                else if (el.GetType() == typeof(JELRÖÖPKÜLIK))
                {
                    JELRÖÖPKÜLIK r = el as JELRÖÖPKÜLIK;
                    if (nUusVäärtus > r.m_pt1.X)
                    {
                        r.m_pt2.X = nUusVäärtus;
                    }
                }
                else if (el.GetType() == typeof(JELTRAPETS))
                {
                    JELTRAPETS r = el as JELTRAPETS;
                    if (nUusVäärtus > r.m_pt1.X)
                    {
                        r.m_pt2.X = nUusVäärtus;
                    }
                }
            }
            Värskenda(true, true);
            KoopiaPluss("Elemendi suumimine");
        }

        public void Koord2YMuutus(int nUusVäärtus)
        {
            KoopiaMiinus("Elemendi suumimine");
            for (int i = 0; i < m_arrValitud.Count; i++)
            {
                JELEMENT el = m_arrELEMENT[m_arrValitud[i]];
                if (el.GetType() == typeof(JELJOON))
                {
                    JELJOON j = el as JELJOON;
                    j.m_pt2.Y = nUusVäärtus;
                }
                else if (el.GetType() == typeof(JELKOLMNURK))
                {
                    JELKOLMNURK k = el as JELKOLMNURK;
                    if (nUusVäärtus > k.m_pt1.Y)
                    {
                        // pt2's y must lie below the apex, so a value equal to pt1's y is ignored.
                        k.m_pt2.Y = nUusVäärtus;
                    }
                }
                else if (el.GetType() == typeof(JELROMB))
                {
                    JELROMB q = el as JELROMB;
                    // Editing pt2's y moves pt1 with it; the value must stay above pt3, on the
                    // bottom edge.
                    if (nUusVäärtus < q.m_pt3.Y)
                    {
                        q.m_pt2.Y = nUusVäärtus;
                        q.m_pt1.Y = nUusVäärtus;
                    }
                }
                else if (el.GetType() == typeof(JELRÖÖPKÜLIK))
                {
                    JELRÖÖPKÜLIK r = el as JELRÖÖPKÜLIK;
                    if (nUusVäärtus < r.m_pt3.Y)
                    {
                        r.m_pt2.Y = nUusVäärtus;
                        r.m_pt1.Y = nUusVäärtus;
                    }
                }
                else if (el.GetType() == typeof(JELTRAPETS))
                {
                    JELTRAPETS r = el as JELTRAPETS;
                    if (nUusVäärtus < r.m_pt3.Y)
                    {
                        r.m_pt2.Y = nUusVäärtus;
                        r.m_pt1.Y = nUusVäärtus;
                    }
                }
            }
            Värskenda(true, true);
            KoopiaPluss("Elemendi suumimine");
        }

        public void Koord3XMuutus(int nUusVäärtus)
        {
            KoopiaMiinus("Elemendi suumimine");
            for (int i = 0; i < m_arrValitud.Count; i++)
            {
                JELEMENT el = m_arrELEMENT[m_arrValitud[i]];
                // Only the triangle and the four-point shapes have a third point: for the triangle
                // pt3 must stay right of pt2, for the others right of pt4.
                if (el.GetType() == typeof(JELKOLMNURK))
                {
                    JELKOLMNURK k = el as JELKOLMNURK;
                    if (nUusVäärtus > k.m_pt2.X)
                    {
                        k.m_pt3.X = nUusVäärtus;
                    }
                }
                else if (el.GetType() == typeof(JELROMB))
                {
                    JELROMB q = el as JELROMB;
                    if (nUusVäärtus > q.m_pt4.X)
                    {
                        q.m_pt3.X = nUusVäärtus;
                    }
                }
                else if (el.GetType() == typeof(JELRÖÖPKÜLIK))
                {
                    JELRÖÖPKÜLIK r = el as JELRÖÖPKÜLIK;
                    if (nUusVäärtus > r.m_pt4.X)
                    {
                        r.m_pt3.X = nUusVäärtus;
                    }
                }
                else if (el.GetType() == typeof(JELTRAPETS))
                {
                    JELTRAPETS r = el as JELTRAPETS;
                    if (nUusVäärtus > r.m_pt4.X)
                    {
                        r.m_pt3.X = nUusVäärtus;
                    }
                }
            }
            Värskenda(true, true);
            KoopiaPluss("Elemendi suumimine");
        }

        public void Koord3YMuutus(int nUusVäärtus)
        {
            KoopiaMiinus("Elemendi suumimine");
            for (int i = 0; i < m_arrValitud.Count; i++)
            {
                JELEMENT el = m_arrELEMENT[m_arrValitud[i]];
                if (el.GetType() == typeof(JELKOLMNURK))
                {
                    JELKOLMNURK k = el as JELKOLMNURK;
                    // The triangle's pt3 only has to stay below the apex; pt2's y is not changed
                    // with it, so the base may slope.
                    if (nUusVäärtus > k.m_pt1.Y)
                    {
                        k.m_pt3.Y = nUusVäärtus;
                    }
                }
                else if (el.GetType() == typeof(JELROMB))
                {
                    JELROMB q = el as JELROMB;
                    if (nUusVäärtus > q.m_pt4.Y)
                    {
                        q.m_pt3.Y = nUusVäärtus;
                        q.m_pt4.Y = nUusVäärtus;
                    }
                }
                else if (el.GetType() == typeof(JELRÖÖPKÜLIK))
                {
                    JELRÖÖPKÜLIK r = el as JELRÖÖPKÜLIK;
                    if (nUusVäärtus > r.m_pt4.Y)
                    {
                        r.m_pt3.Y = nUusVäärtus;
                        r.m_pt4.Y = nUusVäärtus;
                    }
                }
                else if (el.GetType() == typeof(JELTRAPETS))
                {
                    JELTRAPETS r = el as JELTRAPETS;
                    if (nUusVäärtus > r.m_pt4.Y)
                    {
                        r.m_pt3.Y = nUusVäärtus;
                        r.m_pt4.Y = nUusVäärtus;
                    }
                }
            }
            Värskenda(true, true);
            KoopiaPluss("Elemendi suumimine");
        }

        public void Koord4XMuutus(int nUusVäärtus)
        {
            KoopiaMiinus("Elemendi suumimine");
            for (int i = 0; i < m_arrValitud.Count; i++)
            {
                JELEMENT el = m_arrELEMENT[m_arrValitud[i]];
                if (el.GetType() == typeof(JELROMB))
                {
                    JELROMB q = el as JELROMB;
                    // Only the four-point shapes have a fourth point; pt4, the bottom-left corner,
                    // must stay left of pt3.
                    if (nUusVäärtus < q.m_pt3.X)
                    {
                        q.m_pt4.X = nUusVäärtus;
                    }
                }
                else if (el.GetType() == typeof(JELRÖÖPKÜLIK))
                {
                    JELRÖÖPKÜLIK r = el as JELRÖÖPKÜLIK;
                    if (nUusVäärtus < r.m_pt3.X)
                    {
                        r.m_pt4.X = nUusVäärtus;
                    }
                }
                else if (el.GetType() == typeof(JELTRAPETS))
                {
                    JELTRAPETS r = el as JELTRAPETS;
                    if (nUusVäärtus < r.m_pt3.X)
                    {
                        r.m_pt4.X = nUusVäärtus;
                    }
                }
            }
            Värskenda(true, true);
            KoopiaPluss("Elemendi suumimine");
        }

        public void Koord4YMuutus(int nUusVäärtus)
        {
            KoopiaMiinus("Elemendi suumimine");
            for (int i = 0; i < m_arrValitud.Count; i++)
            {
                JELEMENT el = m_arrELEMENT[m_arrValitud[i]];
                if (el.GetType() == typeof(JELROMB))
                {
                    JELROMB q = el as JELROMB;
                    // Setting pt4's y also sets pt3's, and the bottom edge must stay below pt1's
                    // top edge.
                    if (nUusVäärtus > q.m_pt1.Y)
                    {
                        q.m_pt4.Y = nUusVäärtus;
                        q.m_pt3.Y = nUusVäärtus;
                    }
                }
                else if (el.GetType() == typeof(JELRÖÖPKÜLIK))
                {
                    JELRÖÖPKÜLIK r = el as JELRÖÖPKÜLIK;
                    if (nUusVäärtus > r.m_pt1.Y)
                    {
                        r.m_pt4.Y = nUusVäärtus;
                        r.m_pt3.Y = nUusVäärtus;
                    }
                }
                else if (el.GetType() == typeof(JELTRAPETS))
                {
                    JELTRAPETS r = el as JELTRAPETS;
                    if (nUusVäärtus > r.m_pt1.Y)
                    {
                        r.m_pt4.Y = nUusVäärtus;
                        r.m_pt3.Y = nUusVäärtus;
                    }
                }
            }
            Värskenda(true, true);
            KoopiaPluss("Elemendi suumimine");
        }

        public void JoonePaksusMuutus(int nUusVäärtus)
        {
            // Thickness is applied to every type except JELPEALDIS and JELPILT. The value is in
            // model units and is scaled by zoom both for the pen width and for the bounds margin
            // in Värskenda.
            KoopiaMiinus("Elemendi vormindamine");
            for (int i = 0; i < m_arrValitud.Count; i++)
            {
                JELEMENT el = m_arrELEMENT[m_arrValitud[i]];
                if (el.GetType() == typeof(JELJOON))
                {
                    JELJOON j = el as JELJOON;
                    j.m_nPaksus = nUusVäärtus;
                }
                else if (el.GetType() == typeof(JELKOLMNURK))
                {
                    JELKOLMNURK k = el as JELKOLMNURK;
                    k.m_nPaksus = nUusVäärtus;
                }
                else if (el.GetType() == typeof(JELPUNKT))
                {
                    JELPUNKT n = el as JELPUNKT;
                    n.m_nPaksus = nUusVäärtus;
                }
                else if (el.GetType() == typeof(JELRING))
                {
                    JELRING o = el as JELRING;
                    o.m_nPaksus = nUusVäärtus;
                }
                else if (el.GetType() == typeof(JELRISTKÜLIK))
                {
                    JELRISTKÜLIK p = el as JELRISTKÜLIK;
                    p.m_nPaksus = nUusVäärtus;
                }
                else if (el.GetType() == typeof(JELROMB))
                {
                    JELROMB q = el as JELROMB;
                    q.m_nPaksus = nUusVäärtus;
                }
                else if (el.GetType() == typeof(JELRUUT))
                {
                    JELRUUT r = el as JELRUUT;
                    r.m_nPaksus = nUusVäärtus;
                }
                else if (el.GetType() == typeof(JELRÖÖPKÜLIK))
                {
                    JELRÖÖPKÜLIK r = el as JELRÖÖPKÜLIK;
                    r.m_nPaksus = nUusVäärtus;
                }
                else if (el.GetType() == typeof(JELTRAPETS))
                {
                    JELTRAPETS r = el as JELTRAPETS;
                    r.m_nPaksus = nUusVäärtus;
                }
            }
            Värskenda(true, true);
            KoopiaPluss("Elemendi vormindamine");
        }

        /// <summary>
        /// Changing the text re-measures the label so its stored size matches the new string at
        /// 100 % zoom.
        /// </summary>
        public void TekstMuutus(string strUusVäärtus)
        {
            KoopiaMiinus("Elemendi vormindamine");
            for (int i = 0; i < m_arrValitud.Count; i++)
            {
                JELEMENT el = m_arrELEMENT[m_arrValitud[i]];
                if (el.GetType() == typeof(JELPEALDIS))
                {
                    JELPEALDIS pi = el as JELPEALDIS;
                    pi.m_strTekst = strUusVäärtus;
                    // Arvutame pealdise tekstimõõtmed
                    Bitmap bm = new Bitmap(1, 1);
                    Graphics g = Graphics.FromImage(bm);
                    IntPtr hDC = g.GetHdc();
                    Font ff = pi.m_KIRI.TooKiri(100);
                    IntPtr hFont = ff.ToHfont();
                    IntPtr hOldFont = WIN32.SelectObject(hDC, hFont);
                    Size TekstiSuurus = new Size();
                    // GetTextExtentPoint gets the string length in characters; the size depends
                    // only on the font selected into the DC just above.
                    WIN32.GetTextExtentPoint(hDC, pi.m_strTekst, pi.m_strTekst.Length, ref TekstiSuurus);
                    WIN32.SelectObject(hDC, hOldFont);
                    WIN32.DeleteObject(hFont);
                    ff.Dispose();
                    g.ReleaseHdc();
                    g.Dispose();
                    bm.Dispose();
                    pi.m_nLaius = TekstiSuurus.Width;
                    pi.m_nKõrgus = TekstiSuurus.Height;
                }
            }
            Värskenda(true, true);
            KoopiaPluss("Elemendi vormindamine");
        }

        public void LaiusMuutus(int nUusVäärtus)
        {
            KoopiaMiinus("Elemendi vormindamine");
            for (int i = 0; i < m_arrValitud.Count; i++)
            {
                JELEMENT el = m_arrELEMENT[m_arrValitud[i]];
                // These width and height editors apply only to JELPILT and JELRISTKÜLIK; a label's
                // size comes from its text and font, and the other types are sized through points,
                // radius or half-side.
                if (el.GetType() == typeof(JELPILT))
                {
                    JELPILT pi = el as JELPILT;
                    pi.m_nLaius = nUusVäärtus;
                }
                else if (el.GetType() == typeof(JELRISTKÜLIK))
                {
                    JELRISTKÜLIK pi = el as JELRISTKÜLIK;
                    pi.m_nLaius = nUusVäärtus;
                }
            }
            Värskenda(true, true);
            KoopiaPluss("Elemendi vormindamine");
        }

        public void KõrgusMuutus(int nUusVäärtus)
        {
            KoopiaMiinus("Elemendi vormindamine");
            for (int i = 0; i < m_arrValitud.Count; i++)
            {
                JELEMENT el = m_arrELEMENT[m_arrValitud[i]];
                if (el.GetType() == typeof(JELPILT))
                {
                    JELPILT pi = el as JELPILT;
                    pi.m_nKõrgus = nUusVäärtus;
                }
                else if (el.GetType() == typeof(JELRISTKÜLIK))
                {
                    JELRISTKÜLIK pi = el as JELRISTKÜLIK;
                    pi.m_nKõrgus = nUusVäärtus;
                }
            }
            Värskenda(true, true);
            KoopiaPluss("Elemendi vormindamine");
        }

        public void RaadiusMuutus(int nUusVäärtus)
        {
            KoopiaMiinus("Elemendi vormindamine");
            for (int i = 0; i < m_arrValitud.Count; i++)
            {
                JELEMENT el = m_arrELEMENT[m_arrValitud[i]];
                // Only JELRING has a radius; other selected types are left as they are, though the
                // snapshot pair is still recorded.
                if (el.GetType() == typeof(JELRING))
                {
                    JELRING pi = el as JELRING;
                    pi.m_nRaadius = nUusVäärtus;
                }
            }
            Värskenda(true, true);
            KoopiaPluss("Elemendi vormindamine");
        }

        public void ServMuutus(int nUusVäärtus)
        {
            KoopiaMiinus("Elemendi vormindamine");
            for (int i = 0; i < m_arrValitud.Count; i++)
            {
                JELEMENT el = m_arrELEMENT[m_arrValitud[i]];
                // m_nServ is the square's half-side, so a value of 30 gives a 60-unit square about
                // the same centre.
                if (el.GetType() == typeof(JELRUUT))
                {
                    JELRUUT pi = el as JELRUUT;
                    pi.m_nServ = nUusVäärtus;
                }
            }
            Värskenda(true, true);
            KoopiaPluss("Elemendi vormindamine");
        }

        public void VärvMuutus(Color cl)
        {
            KoopiaMiinus("Elemendi vormindamine");
            for (int i = 0; i < m_arrValitud.Count; i++)
            {
                JELEMENT el = m_arrELEMENT[m_arrValitud[i]];
                // Colour is applied to every type except JELPILT, whose pixels come from its
                // bitmap.
                if (el.GetType() == typeof(JELJOON))
                {
                    JELJOON pi = el as JELJOON;
                    pi.m_cl = cl;
                }
                else if (el.GetType() == typeof(JELKOLMNURK))
                {
                    JELKOLMNURK pi = el as JELKOLMNURK;
                    pi.m_cl = cl;
                }
                else if (el.GetType() == typeof(JELPEALDIS))
                {
                    JELPEALDIS pi = el as JELPEALDIS;
                    pi.m_cl = cl;
                }
                else if (el.GetType() == typeof(JELPUNKT))
                {
                    JELPUNKT pi = el as JELPUNKT;
                    pi.m_cl = cl;
                }
                else if (el.GetType() == typeof(JELRING))
                {
                    JELRING pi = el as JELRING;
                    pi.m_cl = cl;
                }
                else if (el.GetType() == typeof(JELRISTKÜLIK))
                {
                    JELRISTKÜLIK pi = el as JELRISTKÜLIK;
                    pi.m_cl = cl;
                }
                else if (el.GetType() == typeof(JELROMB))
                {
                    JELROMB pi = el as JELROMB;
                    pi.m_cl = cl;
                }
                else if (el.GetType() == typeof(JELRUUT))
                {
                    JELRUUT pi = el as JELRUUT;
                    pi.m_cl = cl;
                }
                else if (el.GetType() == typeof(JELRÖÖPKÜLIK))
                {
                    JELRÖÖPKÜLIK pi = el as JELRÖÖPKÜLIK;
                    pi.m_cl = cl;
                }
                else if (el.GetType() == typeof(JELTRAPETS))
                {
                    JELTRAPETS pi = el as JELTRAPETS;
                    pi.m_cl = cl;
                }
            }
            Värskenda(true, true);
            KoopiaPluss("Elemendi vormindamine");
        }

        public Font TooFont()
        {
            // Returns the font of the first selected label in selection order, or null when no
            // label is selected. TooKiri is called here without a zoom argument, unlike in the
            // drawing and measuring code.
            for (int i = 0; i < m_arrValitud.Count; i++)
            {
                JELEMENT el = m_arrELEMENT[m_arrValitud[i]];
                if (el.GetType() == typeof(JELPEALDIS))
                {
                    JELPEALDIS pi = el as JELPEALDIS;
                    return pi.m_KIRI.TooKiri();
                }
            }
            return null;
        }

        public void FontMuutus(Font font)
        {
            KoopiaMiinus("Elemendi vormindamine");
            for (int i = 0; i < m_arrValitud.Count; i++)
            {
                JELEMENT el = m_arrELEMENT[m_arrValitud[i]];
                if (el.GetType() == typeof(JELPEALDIS))
                {
                    JELPEALDIS pi = el as JELPEALDIS;
                    // After SätiKiri the label is measured again with TooKiri(100), so its stored
                    // box follows the new font.
                    pi.m_KIRI.SätiKiri(font);
                    // Arvutame pealdise tekstimõõtmed
                    Bitmap bm = new Bitmap(1, 1);
                    Graphics g = Graphics.FromImage(bm);
                    IntPtr hDC = g.GetHdc();
                    Font ff = pi.m_KIRI.TooKiri(100);
                    IntPtr hFont = ff.ToHfont();
                    IntPtr hOldFont = WIN32.SelectObject(hDC, hFont);
                    Size TekstiSuurus = new Size();
                    WIN32.GetTextExtentPoint(hDC, pi.m_strTekst, pi.m_strTekst.Length, ref TekstiSuurus);
                    WIN32.SelectObject(hDC, hOldFont);
                    WIN32.DeleteObject(hFont);
                    ff.Dispose();
                    g.ReleaseHdc();
                    g.Dispose();
                    bm.Dispose();
                    pi.m_nLaius = TekstiSuurus.Width;
                    pi.m_nKõrgus = TekstiSuurus.Height;
                }
            }
            Värskenda(true, true);
            KoopiaPluss("Elemendi vormindamine");
        }

        public void PiltMuutus(Bitmap bm)
        {
            KoopiaMiinus("Elemendi vormindamine");
            for (int i = 0; i < m_arrValitud.Count; i++)
            {
                JELEMENT el = m_arrELEMENT[m_arrValitud[i]];
                if (el.GetType() == typeof(JELPILT))
                {
                    JELPILT pi = el as JELPILT;
                    // The same bitmap reference is stored on every selected picture, so they share
                    // one Bitmap object, and each picture's size is reset to the bitmap's pixel
                    // size.
                    pi.m_bm = bm;
                    pi.m_nLaius = bm.Width;
                    pi.m_nKõrgus = bm.Height;
                }
            }
            Värskenda(true, true);
            KoopiaPluss("Elemendi vormindamine");
        }

        #endregion Vormindusmetoodid

        #region Tagasivõtma leppimisfunktsioonid

        /// <summary>
        /// Lisada koopia Pluss loendisse
        /// </summary>
        private void KoopiaPluss(string strTegevus)
        {
            // The 'after' list is capped like the 'before' list: at m_nMaksKoopia entries the
            // oldest is removed first, so both lists drop entries in step while every KoopiaMiinus
            // is paired with a KoopiaPluss.
            if (m_arrTAGASIVÕTMApluss.Count == m_nMaksKoopia)
            {
                m_arrTAGASIVÕTMApluss.RemoveAt(0);
            }
            JKOOPIA k = new JKOOPIA();
            // JKOOPIA.LisaKoopia receives the action text, the element list and the selection;
            // SätiKoopiast later writes a snapshot back into those same two lists.
            k.LisaKoopia(strTegevus, m_arrELEMENT, m_arrValitud);
            m_arrTAGASIVÕTMApluss.Add(k);
            // A new 'after' snapshot marks a completed edit, so both redo lists are emptied; redo
            // is possible only after undo steps and before the next edit.
            m_arrUUESTITEGEMApluss.Clear();
            m_arrUUESTITEGEMAmiinus.Clear();
            // SätiRibadMenüü on the host's m_cRaam is called after each completed edit, as
            // Värskenda also does.
            if (FindForm() != null)
            {
                (FindForm() as Ülesanne).m_cRaam.SätiRibadMenüü();
            }
        }

        /// <summary>
        /// Lisada koopia Miinus loendisse
        /// </summary>
        private void KoopiaMiinus(string strTegevus)
        {
            // Only the 'before' list grows here; the redo history is emptied later by KoopiaPluss,
            // when the edit completes.
            if (m_arrTAGASIVÕTMAmiinus.Count == m_nMaksKoopia)
            {
                m_arrTAGASIVÕTMAmiinus.RemoveAt(0);
            }
            JKOOPIA k = new JKOOPIA();

            // The snapshot is taken before the caller changes anything, so it holds the state that
            // undo will return to.
            k.LisaKoopia(strTegevus, m_arrELEMENT, m_arrValitud);
            m_arrTAGASIVÕTMAmiinus.Add(k);
        }

        /// <summary>
        /// Võtta viimane muudatus tagasi
        /// </summary>
        public void TagasiVõtma()
        {
            // Undo works on the last before/after pair: copies of both go onto the redo lists, the
            // 'before' snapshot is written back into the elements and the selection, and the pair
            // is then removed from the undo lists.
            if (m_arrTAGASIVÕTMApluss.Count > 0)
            {
                if (m_arrUUESTITEGEMApluss.Count == m_nMaksKoopia)
                {
                    m_arrUUESTITEGEMApluss.RemoveAt(0);
                }
                JKOOPIA k1 = new JKOOPIA();
                // A new JKOOPIA receives a copy of the existing snapshot through LisaKoopia, so
                // the redo list holds its own JKOOPIA object and not the one the undo list is
                // about to drop.
                k1.LisaKoopia(m_arrTAGASIVÕTMApluss.Last<JKOOPIA>());
                m_arrUUESTITEGEMApluss.Add(k1);

                if (m_arrUUESTITEGEMAmiinus.Count == m_nMaksKoopia)
                {
                    m_arrUUESTITEGEMAmiinus.RemoveAt(0);
                }
                k1 = new JKOOPIA();
                k1.LisaKoopia(m_arrTAGASIVÕTMAmiinus.Last<JKOOPIA>());
                // The redo 'before' list gets the matching copy, so the redo lists stay paired
                // entry for entry like the undo lists.
                m_arrUUESTITEGEMAmiinus.Add(k1);

                // Lõpuks uuendame vaadet
                m_arrTAGASIVÕTMAmiinus.Last<JKOOPIA>().SätiKoopiast(m_arrELEMENT, m_arrValitud);
                // The pair is removed only after the restore, because SätiKoopiast was called on
                // the last 'before' entry itself.
                m_arrTAGASIVÕTMApluss.RemoveAt(m_arrTAGASIVÕTMApluss.Count - 1);
                m_arrTAGASIVÕTMAmiinus.RemoveAt(m_arrTAGASIVÕTMAmiinus.Count - 1);
                // The restore brings back the selection too, so Värskenda(true, true) can scroll a
                // single restored selection into view; Focus is requested so the arrow keys act on
                // the control afterwards.
                Värskenda(true, true);
                Focus();
            }
        }

        /// <summary>
        /// Teha viimane tagasivõtmine uuesti
        /// </summary>
        public void UuestiTegema()
        {
            // Redo mirrors undo: the last redo pair is copied back onto the undo lists, the redo
            // 'after' snapshot is written into the elements and selection, and the redo pair is
            // removed.
            if (m_arrUUESTITEGEMApluss.Count > 0)
            {
                if (m_arrTAGASIVÕTMApluss.Count == m_nMaksKoopia)
                {
                    m_arrTAGASIVÕTMApluss.RemoveAt(0);
                }
                JKOOPIA k1 = new JKOOPIA();
                k1.LisaKoopia(m_arrUUESTITEGEMApluss.Last<JKOOPIA>());
                m_arrTAGASIVÕTMApluss.Add(k1);

                if (m_arrTAGASIVÕTMAmiinus.Count == m_nMaksKoopia)
                {
                    m_arrTAGASIVÕTMAmiinus.RemoveAt(0);
                }
                k1 = new JKOOPIA();
                k1.LisaKoopia(m_arrUUESTITEGEMAmiinus.Last<JKOOPIA>());
                m_arrTAGASIVÕTMAmiinus.Add(k1);

                // Lõpuks uuendame vaadet
                m_arrUUESTITEGEMApluss.Last<JKOOPIA>().SätiKoopiast(m_arrELEMENT, m_arrValitud);
                // Redo restores the 'after' state while undo restores the 'before' state, which is
                // what makes each the inverse of the other.
                m_arrUUESTITEGEMApluss.RemoveAt(m_arrUUESTITEGEMApluss.Count - 1);
                m_arrUUESTITEGEMAmiinus.RemoveAt(m_arrUUESTITEGEMAmiinus.Count - 1);
                Värskenda(true, true);
                Focus();
            }
        }

        #endregion Tagasivõtma leppimisfunktsioonid

        #region Redigeerimismetoodid

        /// <summary>
        /// Redigeerida kleepimist
        /// </summary>
        public void RedigeeriKleebi()
        {
            // Paste reads a List<LÕIKELAUD> from the "JN" clipboard format written by
            // RedigeeriKopeeri; SätiSisust rebuilds each element from the entry's m_strAndmed.
            if (Clipboard.ContainsData("JN") == true)
            {
                List<LÕIKELAUD> arrLÕIKELAUD = null;
                arrLÕIKELAUD = (List<LÕIKELAUD>)Clipboard.GetData("JN");
                KoopiaMiinus("Kleepimine");
                for (int i = 0; i < arrLÕIKELAUD.Count; i++)
                {
                    LÕIKELAUD ll = arrLÕIKELAUD[i];
                    // m_nTüüp picks the element type with the same numbering 1 to 11 that
                    // RedigeeriKopeeri uses; any other code matches no case and the entry is not
                    // added.
                    switch (ll.m_nTüüp)
                    {
                        case 1:
                            {
                                JELJOON j = new JELJOON();
                                j.SätiSisust(ll.m_strAndmed);
                                // Pasted elements are appended at the end, so they are drawn on
                                // top; the selection is not changed, so they are not selected
                                // after pasting.
                                m_arrELEMENT.Add(j);
                            }
                            break;
                        case 2:
                            {
                                JELKOLMNURK k = new JELKOLMNURK();
                                k.SätiSisust(ll.m_strAndmed);
                                m_arrELEMENT.Add(k);
                            }
                            break;
                        case 3:
                            {
                                JELPEALDIS l = new JELPEALDIS();
                                l.SätiSisust(ll.m_strAndmed);
                                m_arrELEMENT.Add(l);
                            }
                            break;
                        case 4:
                            {
                                JELPILT m = new JELPILT();
                                m.SätiSisust(ll.m_strAndmed);
                                m_arrELEMENT.Add(m);
                            }
                            break;
                        case 5:
                            {
                                JELPUNKT n = new JELPUNKT();
                                n.SätiSisust(ll.m_strAndmed);
                                m_arrELEMENT.Add(n);
                            }
                            break;
                        case 6:
                            {
                                JELRING o = new JELRING();
                                o.SätiSisust(ll.m_strAndmed);
                                m_arrELEMENT.Add(o);
                            }
                            break;
                        case 7:
                            {
                                JELRISTKÜLIK p = new JELRISTKÜLIK();
                                p.SätiSisust(ll.m_strAndmed);
                                m_arrELEMENT.Add(p);
                            }
                            break;
                        case 8:
                            {
                                JELROMB q = new JELROMB();
                                q.SätiSisust(ll.m_strAndmed);
                                m_arrELEMENT.Add(q);
                            }
                            break;
                        case 9:
                            {
                                JELRUUT r = new JELRUUT();
                                r.SätiSisust(ll.m_strAndmed);
                                m_arrELEMENT.Add(r);
                            }
                            break;
                        case 10:
                            {
                                JELRÖÖPKÜLIK s = new JELRÖÖPKÜLIK();
                                s.SätiSisust(ll.m_strAndmed);
                                m_arrELEMENT.Add(s);
                            }
                            break;
                        case 11:
                            {
                                JELTRAPETS t = new JELTRAPETS();
                                t.SätiSisust(ll.m_strAndmed);
                                m_arrELEMENT.Add(t);
                            }
                            break;

                    }
                }
                // The refresh runs before the 'after' snapshot and does not scroll, since the
                // selection is unchanged.
                Värskenda(true, false);
                KoopiaPluss("Kleepimine");
            }
        }

        /// <summary>
        /// Redigeerida kopeerimist
        /// </summary>
        public void RedigeeriKopeeri()
        {
            // With nothing selected, an empty list is still placed on the clipboard, replacing
            // whatever was there.
            List<LÕIKELAUD> arrLÕIKELAUD = new List<LÕIKELAUD>();
            for (int i = 0; i < m_arrELEMENT.Count; i++)
            {
                JELEMENT e = m_arrELEMENT[i];
                // Elements are visited in list order, so the clipboard order follows the drawing
                // order, not the order in which elements were selected.
                if (m_arrValitud.Contains(i) == true)
                {
                    if (e.GetType() == typeof(JELJOON))
                    {
                        JELJOON j = e as JELJOON;
                        arrLÕIKELAUD.Add(new LÕIKELAUD(1, j.TooSisu()));
                    }
                    else if (e.GetType() == typeof(JELKOLMNURK))
                    {
                        JELKOLMNURK k = e as JELKOLMNURK;
                        arrLÕIKELAUD.Add(new LÕIKELAUD(2, k.TooSisu()));
                    }
                    else if (e.GetType() == typeof(JELPEALDIS))
                    {
                        JELPEALDIS l = e as JELPEALDIS;
                        arrLÕIKELAUD.Add(new LÕIKELAUD(3, l.TooSisu()));
                    }
                    else if (e.GetType() == typeof(JELPILT))
                    {
                        JELPILT m = e as JELPILT;
                        arrLÕIKELAUD.Add(new LÕIKELAUD(4, m.TooSisu()));
                    }
                    else if (e.GetType() == typeof(JELPUNKT))
                    {
                        JELPUNKT n = e as JELPUNKT;
                        arrLÕIKELAUD.Add(new LÕIKELAUD(5, n.TooSisu()));
                    }
                    else if (e.GetType() == typeof(JELRING))
                    {
                        JELRING l = e as JELRING;
                        arrLÕIKELAUD.Add(new LÕIKELAUD(6, l.TooSisu()));
                    }
                    else if (e.GetType() == typeof(JELRISTKÜLIK))
                    {
                        JELRISTKÜLIK o = e as JELRISTKÜLIK;
                        arrLÕIKELAUD.Add(new LÕIKELAUD(7, o.TooSisu()));
                    }
                    else if (e.GetType() == typeof(JELROMB))
                    {
                        JELROMB p = e as JELROMB;
                        arrLÕIKELAUD.Add(new LÕIKELAUD(8, p.TooSisu()));
                    }
                    else if (e.GetType() == typeof(JELRUUT))
                    {
                        JELRUUT q = e as JELRUUT;
                        arrLÕIKELAUD.Add(new LÕIKELAUD(9, q.TooSisu()));
                    }
                    else if (e.GetType() == typeof(JELRÖÖPKÜLIK))
                    {
                        JELRÖÖPKÜLIK r = e as JELRÖÖPKÜLIK;
                        arrLÕIKELAUD.Add(new LÕIKELAUD(10, r.TooSisu()));
                    }
                    else if (e.GetType() == typeof(JELTRAPETS))
                    {
                        JELTRAPETS r = e as JELTRAPETS;
                        arrLÕIKELAUD.Add(new LÕIKELAUD(11, r.TooSisu()));
                    }
                }
            }
            Clipboard.Clear();
            // The list is stored under the custom format name "JN", the same name OnKleebi and
            // RedigeeriKleebi look for.
            Clipboard.SetData("JN", arrLÕIKELAUD);
        }

        /// <summary>
        /// Redigeerida lõikamist
        /// </summary>
        public void RedigeeriLõika()
        {
            // Cut is copy followed by delete, so undo restores only the deleted elements; the
            // clipboard still holds the copy afterwards.
            RedigeeriKopeeri();
            RedigeeriKustuta();
        }

        /// <summary>
        /// Redigeerida kustutamist
        /// </summary>
        public void RedigeeriKustuta()
        {
            // Deletion first marks every element through m_bKustuta, true for selected indexes and
            // false for all others, because removing by index while reading m_arrValitud would
            // shift the later indexes.
            KoopiaMiinus("Kustutamine");
            for (int i = 0; i < m_arrELEMENT.Count; i++)
            {
                JELEMENT el = m_arrELEMENT[i];
                if (m_arrValitud.Contains(i) == true)
                {
                    // Every element's flag is rewritten, so a true value left from an earlier call
                    // cannot remove an element that is not selected now.
                    el.m_bKustuta = true;
                }
                else
                {
                    el.m_bKustuta = false;
                }
            }
            bool bPooleli;
            // Passes repeat until one removes nothing. RemoveAt shifts the next element into index
            // i and the loop moves on, so with flags at 1 and 2 the first pass removes index 1,
            // skips the element that moved there, and the second pass removes it.
            do
            {
                bPooleli = false;
                for (int i = 0; i < m_arrELEMENT.Count; i++)
                {
                    if (m_arrELEMENT[i].m_bKustuta == true)
                    {
                        m_arrELEMENT.RemoveAt(i);
                        bPooleli = true;
                    }
                }
            } while (bPooleli == true);
            // The selection is emptied because its indexes no longer refer to the same elements.
            m_arrValitud.Clear();
            Värskenda(true, false);
            KoopiaPluss("Kustutamine");
        }

        /// <summary>
        /// Valida kõik elemendid
        /// </summary>
        public void RedigeeriValiKõik()
        {
            // Select-all rebuilds the selection as 0 to Count - 1 and takes no snapshot; with more
            // than one element the following refresh hides the tool strip through NäitaRiistaAken.
            m_arrValitud.Clear();
            for (int i = 0; i < m_arrELEMENT.Count; i++)
            {
                m_arrValitud.Add(i);
            }
            // No scroll update or scroll-to-selection is needed, because only the selection
            // changed.
            Värskenda(false, false);
        }

        /// <summary>
        /// Määrata hiirenupu liikumisel lohistamise kursori kuju
        /// </summary>
        private int TooLohiSuundAinult(Point ptPunkt, ref Lohista lohista, bool bShiftSees)
        {
            // Same scroll shift, scan order, hit rules and handle numbering as TooLohiSuund, but
            // this variant never changes the selection or refreshes, so it can run on every mouse
            // move.
            ptPunkt.Offset(m_cHoriKerimisriba.Value, m_cVertKerimisriba.Value);
            for (int i = (m_arrELEMENT.Count - 1); i >= 0; i--)
            {
                JELEMENT el = m_arrELEMENT[i];
                if (el.GetType() == typeof(JELJOON))
                {
                    JELJOON j = el as JELJOON;
                    Point ptJoon1 = new Point(j.m_pt1.X * m_nSuum / 100, j.m_pt1.Y * m_nSuum / 100);
                    Point ptJoon2 = new Point(j.m_pt2.X * m_nSuum / 100, j.m_pt2.Y * m_nSuum / 100);
                    // Määrame vastava joone pikslipunktid
                    List<Point> pPunktid = TooPunktid(ptJoon1, ptJoon2);
                    // Kontrollime joone punkte, olenevalt sellest, kas see on selektitud või mitte
                    if (m_arrValitud.Contains(i))
                    {
                        // Kas sobib üks kahest lõpp-punktist?
                        if (new Rectangle(ptJoon1.X - 4, ptJoon1.Y - 4, 8, 8).Contains(ptPunkt) == true)
                        {
                            lohista.m_nLohiRuut = 1;
                            return i;
                        }
                        else if (new Rectangle(ptJoon2.X - 4, ptJoon2.Y - 4, 8, 8).Contains(ptPunkt) == true)
                        {
                            lohista.m_nLohiRuut = 2;
                            return i;
                        }
                        else
                        {
                            // Või joone takistus tabati valitud joonel
                            for (int k = 0; k < pPunktid.Count; k++)
                            {
                                Point ptPunkt1 = pPunktid[k];
                                Rectangle rcClient = new Rectangle(ptPunkt1.X - 2, ptPunkt1.Y - 2, 4, 4);
                                if (rcClient.Contains(ptPunkt) == true)
                                {
                                    lohista.m_bLohista = true;
                                    return i;
                                }
                            }
                        }
                    }
                    else
                    {
                        for (int k = 0; k < pPunktid.Count; k++)
                        {
                            Point ptPunkt1 = pPunktid[k];
                            Rectangle rcClient = new Rectangle(ptPunkt1.X - 2, ptPunkt1.Y - 2, 4, 4);
                            if (rcClient.Contains(ptPunkt) == true)
                            {
                                // An unselected element under the pointer returns its index with
                                // neither flag set, so HiirLiiguta keeps the default cursor over
                                // it.
                                return i;
                            }
                        }
                    }
                }
                else if (el.GetType() == typeof(JELKOLMNURK))
                {
                    JELKOLMNURK k = el as JELKOLMNURK;
                    Point ptK1 = new Point(k.m_pt1.X * m_nSuum / 100, k.m_pt1.Y * m_nSuum / 100);
                    Point ptK2 = new Point(k.m_pt2.X * m_nSuum / 100, k.m_pt2.Y * m_nSuum / 100);
                    Point ptK3 = new Point(k.m_pt3.X * m_nSuum / 100, k.m_pt3.Y * m_nSuum / 100);
                    // Arvutame välimise ristküliku küljed
                    Rectangle rcRistkûÝlik = new Rectangle();
                    if (ptK1.X > ptK2.X)
                    {
                        rcRistkûÝlik.X = ptK2.X;
                    }
                    else
                    {
                        rcRistkûÝlik.X = ptK1.X;
                    }
                    rcRistkûÝlik.Y = ptK1.Y;
                    if (ptK3.X > ptK1.X)
                    {
                        rcRistkûÝlik.Width = ptK3.X - rcRistkûÝlik.X;
                    }
                    else
                    {
                        rcRistkûÝlik.Width = ptK1.X - rcRistkûÝlik.X;
                    }
                    rcRistkûÝlik.Height = ptK3.Y - rcRistkûÝlik.Y;
                    if (m_arrValitud.Contains(i))
                    {
                        // Kas sobib üks kahest lõpp-punktist?
                        if (new Rectangle(ptK1.X - 4, ptK1.Y - 4, 8, 8).Contains(ptPunkt) == true)
                        {
                            lohista.m_nLohiRuut = 1;
                            return i;
                        }
                        else if (new Rectangle(ptK2.X - 4, ptK2.Y - 4, 8, 8).Contains(ptPunkt) == true)
                        {
                            lohista.m_nLohiRuut = 2;
                            return i;
                        }
                        else if (new Rectangle(ptK3.X - 4, ptK3.Y - 4, 8, 8).Contains(ptPunkt) == true)
                        {
                            lohista.m_nLohiRuut = 3;
                            return i;
                        }
                        else if (rcRistkûÝlik.Contains(ptPunkt))
                        {
                            lohista.m_bLohista = true;
                            return i;
                        }
                    }
                    else
                    {
                        if (rcRistkûÝlik.Contains(ptPunkt))
                        {
                            return i;
                        }
                    }
                }
                else if (el.GetType() == typeof(JELPEALDIS))
                {
                    JELPEALDIS l = el as JELPEALDIS;
                    Point ptPaald = new Point(l.m_pt.X * m_nSuum / 100, l.m_pt.Y * m_nSuum / 100);
                    int nw = l.m_nLaius * m_nSuum / 100;
                    int nh = l.m_nKõrgus * m_nSuum / 100;
                    Rectangle rcPaald = new Rectangle(ptPaald, new Size(nw, nh));
                    if (m_arrValitud.Contains(i))
                    {
                        if (new Rectangle(ptPaald.X - 4, ptPaald.Y - 4, 8, 8).Contains(ptPunkt) == true)
                        {
                            lohista.m_bLohista = true;
                            return i;
                        }
                        else if (rcPaald.Contains(ptPunkt))
                        {
                            lohista.m_bLohista = true;
                            return i;
                        }
                    }
                    else
                    {
                        if (rcPaald.Contains(ptPunkt))
                        {
                            return i;
                        }
                    }
                }
                else if (el.GetType() == typeof(JELPILT))
                {
                    JELPILT m = el as JELPILT;
                    Point ptPilt = new Point(m.m_pt.X * m_nSuum / 100, m.m_pt.Y * m_nSuum / 100);
                    int nw = m.m_nLaius * m_nSuum / 100;
                    int nh = m.m_nKõrgus * m_nSuum / 100;
                    Point ptPilt1 = new Point(ptPilt.X, ptPilt.Y);
                    Point ptPilt2 = new Point(ptPilt.X + nw, ptPilt.Y);
                    Point ptPilt3 = new Point(ptPilt.X + nw, ptPilt.Y + nh);
                    Point ptPilt4 = new Point(ptPilt.X, ptPilt.Y + nh);
                    Rectangle rcPilt = new Rectangle(ptPilt, new Size(nw, nh));
                    if (m_arrValitud.Contains(i))
                    {
                        if (new Rectangle(ptPilt1.X - 4, ptPilt1.Y - 4, 8, 8).Contains(ptPunkt) == true)
                        {
                            lohista.m_nLohiRuut = 1;
                            return i;
                        }
                        else if (new Rectangle(ptPilt2.X - 4, ptPilt2.Y - 4, 8, 8).Contains(ptPunkt) == true)
                        {
                            lohista.m_nLohiRuut = 2;
                            return i;
                        }
                        else if (new Rectangle(ptPilt3.X - 4, ptPilt3.Y - 4, 8, 8).Contains(ptPunkt) == true)
                        {
                            lohista.m_nLohiRuut = 3;
                            return i;
                        }
                        else if (new Rectangle(ptPilt4.X - 4, ptPilt4.Y - 4, 8, 8).Contains(ptPunkt) == true)
                        {
                            lohista.m_nLohiRuut = 4;
                            return i;
                        }
                        else if (rcPilt.Contains(ptPunkt))
                        {
                            lohista.m_bLohista = true;
                            return i;
                        }
                    }
                    else
                    {
                        if (rcPilt.Contains(ptPunkt))
                        {
                            return i;
                        }
                    }
                }
                else if (el.GetType() == typeof(JELPUNKT))
                {
                    JELPUNKT n = el as JELPUNKT;
                    Point ptPunktEl = new Point(n.m_pt.X * m_nSuum / 100, n.m_pt.Y * m_nSuum / 100);
                    int nt = n.m_nPaksus * m_nSuum / 100;
                    int l = ptPunktEl.X - 3 * nt;
                    int t = ptPunktEl.Y - 3 * nt;
                    int r = ptPunktEl.X + 3 * nt;
                    int b = ptPunktEl.Y + 3 * nt;
                    Rectangle rcPunkt = new Rectangle(l, t, r - l, b - t);
                    if (m_arrValitud.Contains(i))
                    {
                        if (new Rectangle(ptPunktEl.X - 8, ptPunktEl.Y - 8, 8, 8).Contains(ptPunkt) == true)
                        {
                            lohista.m_bLohista = true;
                            return i;
                        }
                        else if (rcPunkt.Contains(ptPunkt))
                        {
                            lohista.m_bLohista = true;
                            return i;
                        }
                    }
                    else
                    {
                        if (rcPunkt.Contains(ptPunkt))
                        {
                            return i;
                        }
                    }
                }
                else if (el.GetType() == typeof(JELRING))
                {
                    JELRING o = el as JELRING;
                    Point ptRing = new Point(o.m_pt.X * m_nSuum / 100, o.m_pt.Y * m_nSuum / 100);
                    int ni = o.m_nRaadius * m_nSuum / 100;
                    Point ptRing1 = new Point(ptRing.X, ptRing.Y - ni);
                    Point ptRing2 = new Point(ptRing.X - ni, ptRing.Y);
                    Point ptRing3 = new Point(ptRing.X + ni, ptRing.Y);
                    Point ptRing4 = new Point(ptRing.X, ptRing.Y + ni);
                    Rectangle rcRing = new Rectangle(ptRing.X - ni, ptRing.Y - ni, 2 * ni, 2 * ni);
                    if (m_arrValitud.Contains(i))
                    {
                        if (new Rectangle(ptRing1.X - 4, ptRing1.Y - 4, 8, 8).Contains(ptPunkt) == true)
                        {
                            lohista.m_nLohiRuut = 1;
                            return i;
                        }
                        else if (new Rectangle(ptRing2.X - 4, ptRing2.Y - 4, 8, 8).Contains(ptPunkt) == true)
                        {
                            lohista.m_nLohiRuut = 2;
                            return i;
                        }
                        else if (new Rectangle(ptRing3.X - 4, ptRing3.Y - 4, 8, 8).Contains(ptPunkt) == true)
                        {
                            lohista.m_nLohiRuut = 3;
                            return i;
                        }
                        else if (new Rectangle(ptRing4.X - 4, ptRing4.Y - 4, 8, 8).Contains(ptPunkt) == true)
                        {
                            lohista.m_nLohiRuut = 4;
                            return i;
                        }
                        else if (rcRing.Contains(ptPunkt))
                        {
                            lohista.m_bLohista = true;
                            return i;
                        }
                    }
                    else
                    {
                        if (rcRing.Contains(ptPunkt))
                        {
                            return i;
                        }
                    }
                }
                else if (el.GetType() == typeof(JELRISTKÜLIK))
                {
                    JELRISTKÜLIK r = el as JELRISTKÜLIK;
                    Point ptPalk = new Point(r.m_pt.X * m_nSuum / 100, r.m_pt.Y * m_nSuum / 100);
                    int na = r.m_nLaius * m_nSuum / 100;
                    int nl = r.m_nKõrgus * m_nSuum / 100;
                    Point ptPalk1 = new Point(ptPalk.X, ptPalk.Y);
                    Point ptPalk2 = new Point(ptPalk.X + na, ptPalk.Y);
                    Point ptPalk3 = new Point(ptPalk.X + na, ptPalk.Y + nl);
                    Point ptPalk4 = new Point(ptPalk.X, ptPalk.Y + nl);
                    Rectangle rcPalk = new Rectangle(ptPalk.X, ptPalk.Y, na, nl);
                    if (m_arrValitud.Contains(i))
                    {
                        if (new Rectangle(ptPalk1.X - 4, ptPalk1.Y - 4, 8, 8).Contains(ptPunkt) == true)
                        {
                            lohista.m_nLohiRuut = 1;
                            return i;
                        }
                        else if (new Rectangle(ptPalk2.X - 4, ptPalk2.Y - 4, 8, 8).Contains(ptPunkt) == true)
                        {
                            lohista.m_nLohiRuut = 2;
                            return i;
                        }
                        else if (new Rectangle(ptPalk3.X - 4, ptPalk3.Y - 4, 8, 8).Contains(ptPunkt) == true)
                        {
                            lohista.m_nLohiRuut = 3;
                            return i;
                        }
                        else if (new Rectangle(ptPalk4.X - 4, ptPalk4.Y - 4, 8, 8).Contains(ptPunkt) == true)
                        {
                            lohista.m_nLohiRuut = 4;
                            return i;
                        }
                        else if (rcPalk.Contains(ptPunkt))
                        {
                            lohista.m_bLohista = true;
                            return i;
                        }
                    }
                    else
                    {
                        if (rcPalk.Contains(ptPunkt))
                        {
                            return i;
                        }
                    }
                }
                else if (el.GetType() == typeof(JELROMB))
                {
                    JELROMB k = el as JELROMB;
                    Point ptK1 = new Point(k.m_pt1.X * m_nSuum / 100, k.m_pt1.Y * m_nSuum / 100);
                    Point ptK2 = new Point(k.m_pt2.X * m_nSuum / 100, k.m_pt2.Y * m_nSuum / 100);
                    Point ptK3 = new Point(k.m_pt3.X * m_nSuum / 100, k.m_pt3.Y * m_nSuum / 100);
                    Point ptK4 = new Point(k.m_pt4.X * m_nSuum / 100, k.m_pt4.Y * m_nSuum / 100);
                    // Arvutame välimise ristküliku küljed
                    Rectangle rcRistkûÝlik = new Rectangle();
                    if (ptK1.X > ptK4.X)
                    {
                        rcRistkûÝlik.X = ptK4.X;
                    }
                    else
                    {
                        rcRistkûÝlik.X = ptK1.X;
                    }
                    rcRistkûÝlik.Y = ptK1.Y;
                    if (ptK2.X > ptK3.X)
                    {
                        rcRistkûÝlik.Width = ptK2.X - rcRistkûÝlik.X;
                    }
                    else
                    {
                        rcRistkûÝlik.Width = ptK3.X - rcRistkûÝlik.X;
                    }
                    rcRistkûÝlik.Height = ptK4.Y - rcRistkûÝlik.Y;
                    if (m_arrValitud.Contains(i))
                    {
                        // Kas sobib üks kahest lõpp-punktist?
                        if (new Rectangle(ptK1.X - 4, ptK1.Y - 4, 8, 8).Contains(ptPunkt) == true)
                        {
                            lohista.m_nLohiRuut = 1;
                            return i;
                        }
                        else if (new Rectangle(ptK2.X - 4, ptK2.Y - 4, 8, 8).Contains(ptPunkt) == true)
                        {
                            lohista.m_nLohiRuut = 2;
                            return i;
                        }
                        else if (new Rectangle(ptK3.X - 4, ptK3.Y - 4, 8, 8).Contains(ptPunkt) == true)
                        {
                            lohista.m_nLohiRuut = 3;
                            return i;
                        }
                        else if (new Rectangle(ptK4.X - 4, ptK4.Y - 4, 8, 8).Contains(ptPunkt) == true)
                        {
                            lohista.m_nLohiRuut = 4;
                            return i;
                        }
                        else if (rcRistkûÝlik.Contains(ptPunkt))
                        {
                            lohista.m_bLohista = true;
                            return i;
                        }
                    }
                    else
                    {
                        if (rcRistkûÝlik.Contains(ptPunkt))
                        {
                            return i;
                        }
                    }
                }
                else if (el.GetType() == typeof(JELRUUT))
                {
                    JELRUUT r = el as JELRUUT;
                    Point ptRuut = new Point(r.m_pt.X * m_nSuum / 100, r.m_pt.Y * m_nSuum / 100);
                    int nt = r.m_nServ * m_nSuum / 100;
                    Point ptRuut1 = new Point(ptRuut.X, ptRuut.Y - nt);
                    Point ptRuut2 = new Point(ptRuut.X - nt, ptRuut.Y);
                    Point ptRuut3 = new Point(ptRuut.X + nt, ptRuut.Y);
                    Point ptRuut4 = new Point(ptRuut.X, ptRuut.Y + nt);
                    Rectangle rcRuut = new Rectangle(ptRuut.X - nt, ptRuut.Y - nt, 2 * nt, 2 * nt);
                    if (m_arrValitud.Contains(i))
                    {
                        if (new Rectangle(ptRuut1.X - 4, ptRuut1.Y - 4, 8, 8).Contains(ptPunkt) == true)
                        {
                            lohista.m_nLohiRuut = 1;
                            return i;
                        }
                        else if (new Rectangle(ptRuut2.X - 4, ptRuut2.Y - 4, 8, 8).Contains(ptPunkt) == true)
                        {
                            lohista.m_nLohiRuut = 2;
                            return i;
                        }
                        else if (new Rectangle(ptRuut3.X - 4, ptRuut3.Y - 4, 8, 8).Contains(ptPunkt) == true)
                        {
                            lohista.m_nLohiRuut = 3;
                            return i;
                        }
                        else if (new Rectangle(ptRuut4.X - 4, ptRuut4.Y - 4, 8, 8).Contains(ptPunkt) == true)
                        {
                            lohista.m_nLohiRuut = 4;
                            return i;
                        }
                        else if (rcRuut.Contains(ptPunkt))
                        {
                            lohista.m_bLohista = true;
                            return i;
                        }
                    }
                    else
                    {
                        if (rcRuut.Contains(ptPunkt))
                        {
                            return i;
                        }
                    }
                }
                else if (el.GetType() == typeof(JELRÖÖPKÜLIK))
                {
                    JELRÖÖPKÜLIK r = el as JELRÖÖPKÜLIK;
                    Point ptR1 = new Point(r.m_pt1.X * m_nSuum / 100, r.m_pt1.Y * m_nSuum / 100);
                    Point ptR2 = new Point(r.m_pt2.X * m_nSuum / 100, r.m_pt2.Y * m_nSuum / 100);
                    Point ptR3 = new Point(r.m_pt3.X * m_nSuum / 100, r.m_pt3.Y * m_nSuum / 100);
                    Point ptR4 = new Point(r.m_pt4.X * m_nSuum / 100, r.m_pt4.Y * m_nSuum / 100);
                    // Arvutame välimise ristküliku küljed
                    Rectangle rcRistkûÝlik = new Rectangle();
                    if (ptR1.X > ptR4.X)
                    {
                        rcRistkûÝlik.X = ptR4.X;
                    }
                    else
                    {
                        rcRistkûÝlik.X = ptR1.X;
                    }
                    rcRistkûÝlik.Y = ptR1.Y;
                    if (ptR2.X > ptR3.X)
                    {
                        rcRistkûÝlik.Width = ptR2.X - rcRistkûÝlik.X;
                    }
                    else
                    {
                        rcRistkûÝlik.Width = ptR3.X - rcRistkûÝlik.X;
                    }
                    rcRistkûÝlik.Height = ptR4.Y - rcRistkûÝlik.Y;
                    if (m_arrValitud.Contains(i))
                    {
                        // Kas sobib üks kahest lõpp-punktist?
                        if (new Rectangle(ptR1.X - 4, ptR1.Y - 4, 8, 8).Contains(ptPunkt) == true)
                        {
                            lohista.m_nLohiRuut = 1;
                            return i;
                        }
                        else if (new Rectangle(ptR2.X - 4, ptR2.Y - 4, 8, 8).Contains(ptPunkt) == true)
                        {
                            lohista.m_nLohiRuut = 2;
                            return i;
                        }
                        else if (new Rectangle(ptR3.X - 4, ptR3.Y - 4, 8, 8).Contains(ptPunkt) == true)
                        {
                            lohista.m_nLohiRuut = 3;
                            return i;
                        }
                        else if (new Rectangle(ptR4.X - 4, ptR4.Y - 4, 8, 8).Contains(ptPunkt) == true)
                        {
                            lohista.m_nLohiRuut = 4;
                            return i;
                        }
                        else if (rcRistkûÝlik.Contains(ptPunkt))
                        {
                            lohista.m_bLohista = true;
                            return i;
                        }
                    }
                    else
                    {
                        if (rcRistkûÝlik.Contains(ptPunkt))
                        {
                            return i;
                        }
                    }
                }
                else if (el.GetType() == typeof(JELTRAPETS))
                {
                    JELTRAPETS r = el as JELTRAPETS;
                    Point ptT1 = new Point(r.m_pt1.X * m_nSuum / 100, r.m_pt1.Y * m_nSuum / 100);
                    Point ptT2 = new Point(r.m_pt2.X * m_nSuum / 100, r.m_pt2.Y * m_nSuum / 100);
                    Point ptT3 = new Point(r.m_pt3.X * m_nSuum / 100, r.m_pt3.Y * m_nSuum / 100);
                    Point ptT4 = new Point(r.m_pt4.X * m_nSuum / 100, r.m_pt4.Y * m_nSuum / 100);
                    // Arvutame välimise ristküliku küljed
                    Rectangle rcRistkûÝlik = new Rectangle();
                    if (ptT1.X > ptT4.X)
                    {
                        rcRistkûÝlik.X = ptT4.X;
                    }
                    else
                    {
                        rcRistkûÝlik.X = ptT1.X;
                    }
                    rcRistkûÝlik.Y = ptT1.Y;
                    if (ptT2.X > ptT3.X)
                    {
                        rcRistkûÝlik.Width = ptT2.X - rcRistkûÝlik.X;
                    }
                    else
                    {
                        rcRistkûÝlik.Width = ptT3.X - rcRistkûÝlik.X;
                    }
                    rcRistkûÝlik.Height = ptT4.Y - rcRistkûÝlik.Y;
                    if (m_arrValitud.Contains(i))
                    {
                        // Kas sobib üks kahest lõpp-punktist?
                        if (new Rectangle(ptT1.X - 4, ptT1.Y - 4, 8, 8).Contains(ptPunkt) == true)
                        {
                            lohista.m_nLohiRuut = 1;
                            return i;
                        }
                        else if (new Rectangle(ptT2.X - 4, ptT2.Y - 4, 8, 8).Contains(ptPunkt) == true)
                        {
                            lohista.m_nLohiRuut = 2;
                            return i;
                        }
                        else if (new Rectangle(ptT3.X - 4, ptT3.Y - 4, 8, 8).Contains(ptPunkt) == true)
                        {
                            lohista.m_nLohiRuut = 3;
                            return i;
                        }
                        else if (new Rectangle(ptT4.X - 4, ptT4.Y - 4, 8, 8).Contains(ptPunkt) == true)
                        {
                            lohista.m_nLohiRuut = 4;
                            return i;
                        }
                        else if (rcRistkûÝlik.Contains(ptPunkt))
                        {
                            lohista.m_bLohista = true;
                            return i;
                        }
                    }
                    else
                    {
                        if (rcRistkûÝlik.Contains(ptPunkt))
                        {
                            return i;
                        }
                    }
                }
            }
            // -1 means nothing is under the pointer; HiirLiiguta reads only the flags, which then
            // stay unset.
            return -1;
        }

        /// <summary>
        /// Küsida, kas või mida saab tagasi võtta
        /// </summary>
        public bool OnTagasiVõtma()
        {
            // Undo availability is judged by the 'after' list, which gains an entry only when an
            // edit completes.
            return m_arrTAGASIVÕTMApluss.Count > 0;
        }

        /// <summary>
        /// Küsida, kas või mida saab uuesti tagasi võtta
        /// </summary>
        public bool OnUuestiTegema()
        {
            // Redo is available while the redo lists hold entries, that is after undo steps and
            // before the next completed edit.
            return m_arrUUESTITEGEMApluss.Count > 0;
        }

        /// <summary>
        /// Küsida, kas või mida saab kopeerida
        /// </summary>
        public bool OnKopeeri()
        {
            // Copy and cut are offered whenever at least one element is selected.
            return m_arrValitud.Count != 0;
        }

        /// <summary>
        /// Küsida, kas või mida saab lõigata
        /// </summary>
        public bool OnLõika()
        {
            return m_arrValitud.Count != 0;
        }

        /// <summary>
        /// Küsida, kas või mida saab kleepida
        /// </summary>
        public bool OnKleebi()
        {
            // Paste is offered whenever the clipboard holds the "JN" format, without checking the
            // list inside it.
            return Clipboard.ContainsData("JN");
        }

        #endregion Redigeerimismetoodid

        #endregion Metoodid
    }
}
