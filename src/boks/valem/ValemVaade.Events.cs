/*
 * Acts as a drawing and mouse surface for a ValemÜmbris parent: painting, mouse press and mouse
 * move are handed straight to that parent, which does the drawing and editing. A right-button
 * release builds a fresh context menu whose items each call one parent method, and the parent's
 * OnLõika, OnKopeeri and OnKleebi decide whether the first three items are enabled. Every
 * forwarding call assumes Parent is a ValemÜmbris.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
namespace EvtaRix.boks.valem
{
    public class ValemVaade : Control
    {
        public ValemVaade()
        {
            // Kept out of the tab order; MouseDown puts focus on the parent instead.
            TabStop = false;

            MouseDown += new MouseEventHandler(ValemVaade_MouseDown);
            Paint += new PaintEventHandler(ValemVaade_Paint);
            MouseUp += new MouseEventHandler(ValemVaade_MouseUp);
            MouseMove += new MouseEventHandler(ValemVaade_MouseMove);
        }

        void ValemVaade_MouseMove(object sender, MouseEventArgs e)
        {
            (Parent as ValemÜmbris).HiirLiiguta(e);
        }

        void ValemVaade_MouseUp(object sender, MouseEventArgs e)
        {
            // Releases the capture taken in MouseDown, so later mouse events go back to whichever
            // control is under the pointer.
            Capture = false;
            // Only a right-button release opens the menu. Unlike press and move, the release
            // itself is not passed to the parent.
            if (e.Button == MouseButtons.Right)
            {
                KuvaMenüü(e.Location);
            }
        }

        void ValemVaade_Paint(object sender, PaintEventArgs e)
        {
            (Parent as ValemÜmbris).Joonista(e.Graphics);
        }

        void ValemVaade_MouseDown(object sender, MouseEventArgs e)
        {
            // Capturing keeps MouseMove and MouseUp arriving at this control while a drag runs
            // outside its bounds, so HiirLiiguta keeps getting positions until the button is
            // released.
            Capture = true;
            // Focus is placed on the parent before the press is forwarded, so the parent already
            // holds focus when HiirAlla runs.
            Parent.Focus();
            (Parent as ValemÜmbris).HiirAlla(e);
        }

        /// <summary>
        /// Builds a new ContextMenuStrip on every call and shows it at pt, in this control's client
        /// coordinates. The ampersand in each label marks its access key, and the first three items
        /// show Ctrl+X, Ctrl+Insert and Shift+Insert as shortcuts.
        /// </summary>
        private void KuvaMenüü(Point pt)
        {
            ContextMenuStrip menu = new ContextMenuStrip();

            ToolStripMenuItem UksLoika = new ToolStripMenuItem("Lõik&a");
            UksLoika.ShortcutKeys = (Keys.X | Keys.Control);
            menu.Items.Add(UksLoika);
            UksLoika.Click += new EventHandler(LõikaÜksus_Click);

            ToolStripMenuItem UksKopeeri = new ToolStripMenuItem("K&opeeri");
            UksKopeeri.ShortcutKeys = (Keys.Insert | Keys.Control);
            menu.Items.Add(UksKopeeri);
            UksKopeeri.Click += new EventHandler(KopeeriÜksus_Click);

            ToolStripMenuItem UksKleebi = new ToolStripMenuItem("Kl&eebi");
            UksKleebi.ShortcutKeys = (Keys.Insert | Keys.Shift);
            menu.Items.Add(UksKleebi);
            UksKleebi.Click += new EventHandler(KleebiÜksus_Click);

            ToolStripMenuItem UksKustuta = new ToolStripMenuItem("K&ustuta");
            menu.Items.Add(UksKustuta);
            UksKustuta.Click += new EventHandler(KustutaÜksus_Click);

            menu.Items.Add(new ToolStripSeparator());

            ToolStripMenuItem UksValiKoik = new ToolStripMenuItem("Val&i kõik");
            menu.Items.Add(UksValiKoik);
            UksValiKoik.Click += new EventHandler(ValiKõikÜksus_Click);

            menu.Items.Add(new ToolStripSeparator());

            ToolStripMenuItem UksFont = new ToolStripMenuItem("&Font...");
            menu.Items.Add(UksFont);
            UksFont.Click += new EventHandler(FontÜksus_Click);

            menu.Items.Add(new ToolStripSeparator());

            // UksLisa has no click handler; it only opens a submenu whose five items each call the
            // matching Lisa method on the parent.
            ToolStripMenuItem UksLisa = new ToolStripMenuItem("&Lisa");
            menu.Items.Add(UksLisa);

            ToolStripMenuItem UksLisaAste = new ToolStripMenuItem("&Aste");
            UksLisa.DropDownItems.Add(UksLisaAste);
            UksLisaAste.Click += new EventHandler(LisaAsteÜksus_Click);
            ToolStripMenuItem UksLisaJuur = new ToolStripMenuItem("&Juur");
            UksLisa.DropDownItems.Add(UksLisaJuur);
            UksLisaJuur.Click += new EventHandler(LisaJuurÜksus_Click);
            ToolStripMenuItem UksLisaMurd = new ToolStripMenuItem("&Murd");
            UksLisa.DropDownItems.Add(UksLisaMurd);
            UksLisaMurd.Click += new EventHandler(LisaMurdÜksus_Click);
            ToolStripMenuItem UksLisaRuutjuur = new ToolStripMenuItem("&Ruutjuur");
            UksLisa.DropDownItems.Add(UksLisaRuutjuur);
            UksLisaRuutjuur.Click += new EventHandler(LisaRuutjuurÜksus_Click);
            ToolStripMenuItem UksLisaSulg = new ToolStripMenuItem("&Sulg");
            UksLisa.DropDownItems.Add(UksLisaSulg);
            UksLisaSulg.Click += new EventHandler(LisaSulgÜksus_Click);

            // Show returns without waiting for the menu to close, so these Enabled values are
            // applied to the menu already on screen, based on the parent's state at that moment.
            menu.Show(this, pt);
            UksLoika.Enabled = (Parent as ValemÜmbris).OnLõika();
            UksKopeeri.Enabled = (Parent as ValemÜmbris).OnKopeeri();
            UksKleebi.Enabled = (Parent as ValemÜmbris).OnKleebi();
        }


        /// <summary>
        /// Each item handler from here on only forwards the click to the parent's matching method;
        /// the menu keeps no editing state of its own.
        /// </summary>
        void ValiKõikÜksus_Click(object sender, EventArgs e)
        {
            (Parent as ValemÜmbris).RedigeeriValiKõik();
        }

        void KustutaÜksus_Click(object sender, EventArgs e)
        {
            (Parent as ValemÜmbris).RedigeeriKustuta();
        }

        void KleebiÜksus_Click(object sender, EventArgs e)
        {
            (Parent as ValemÜmbris).RedigeeriKleebi();
        }

        void KopeeriÜksus_Click(object sender, EventArgs e)
        {
            (Parent as ValemÜmbris).RedigeeriKopeeri();
        }

        void LõikaÜksus_Click(object sender, EventArgs e)
        {
            (Parent as ValemÜmbris).RedigeeriLõika();
        }

        void FontÜksus_Click(object sender, EventArgs e)
        {
            (Parent as ValemÜmbris).VormindaFont();
        }

        void LisaSulgÜksus_Click(object sender, EventArgs e)
        {
            (Parent as ValemÜmbris).LisaSulg();
        }

        void LisaRuutjuurÜksus_Click(object sender, EventArgs e)
        {
            (Parent as ValemÜmbris).LisaRuutjuur();
        }

        void LisaMurdÜksus_Click(object sender, EventArgs e)
        {
            (Parent as ValemÜmbris).LisaMurd();
        }

        void LisaJuurÜksus_Click(object sender, EventArgs e)
        {
            (Parent as ValemÜmbris).LisaJuur();
        }

        void LisaAsteÜksus_Click(object sender, EventArgs e)
        {
            (Parent as ValemÜmbris).LisaAste();
        }
    }
}
