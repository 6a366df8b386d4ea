using System;
using System.Linq;
using System.IO;
using System.Drawing;
using System.Drawing.Printing;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using System.Media;
using System.Windows.Forms;
using EvtaRix.objekt;
using EvtaRix.boks.graafika;
using EvtaRix.dialoog;
using EvtaRix.dokument;
using EvtaRix.dokument.element;
using EvtaRix.boks.tekst;
using EvtaRix.boks.valem;
using EvtaRix.Properties;

namespace EvtaRix
{
    public class Raam : Form
    {
        private int m_nPrindiLeht;
        private int m_nMaksPrindiLeht;
        private MenuStrip m_cMenüüriba;
        private StatusStrip m_cOlekuriba;
        private ToolStrip m_cVormingRiba;
        private ToolStrip m_cStandardRiba;
        private ToolStrip m_cLisaRiba;
        private ToolStrip m_cValemJoonisRiba;
        private ToolStripPanel m_cVasakPaneel;
        private ToolStripPanel m_cÜlaPaneel;
        private ToolStripPanel m_cParemPaneel;
        private ToolStripPanel m_cAlaPaneel;
        private JoonCtrl m_cJoonAken;
        private KolmnurkCtrl m_cKolmnurkAken;
        private PealdisCtrl m_cPealdisAken;
        private PiltCtrl m_cPiltAken;
        private PunktCtrl m_cPunktAken;
        private RingCtrl m_cRingAken;
        private RistkülikCtrl m_cRistkülikAken;
        private RombCtrl m_cRombAken;
        private RuutCtrl m_cRuutAken;
        private RööpkülikCtrl m_cRööpkülikAken;
        private TrapetsCtrl m_cTrapetsAken;
        private PrintDialog m_PrintDlg = new PrintDialog();
        private PrintPreviewDialog m_PrintiEelvaadeDlg = new PrintPreviewDialog();
        private PrintDocument m_PrintDokument = new PrintDocument();
        public static System.Drawing.Text.PrivateFontCollection g_pfc;
        private System.ComponentModel.IContainer components;
        public Raam()
        {
            InitializeComponent();
            // Mono lays the tool bars out in rows only when they join the panel before the window
            // exists; joined in Load, all but the first of a row fall back to (0,0).
            Raam_Load(this, EventArgs.Empty);
        }
        /// <summary>
        /// Mono hands every character typed in a document on to the menu's mnemonics; as on
        /// Windows, they only take it with Alt held.
        /// </summary>
        protected override bool ProcessMnemonic(char charCode)
        {
            if ((ModifierKeys & Keys.Alt) != Keys.Alt)
                return false;
            // Mono raises MenuActivate from the keyboard only for a menu that already holds items,
            // and Töövahendid gets its items there.
            M_cMenüüriba_MenuActivate(this, EventArgs.Empty);
            return base.ProcessMnemonic(charCode);
        }
        private void Raam_Load(object sender, EventArgs e)
        {
            //
            // components
            //
            m_cOlekuriba = new StatusStrip();
            m_cMenüüriba = new MenuStrip();
            m_cVormingRiba = new ToolStrip();
            m_cStandardRiba = new ToolStrip();
            m_cLisaRiba = new ToolStrip();
            m_cValemJoonisRiba = new ToolStrip();
            this.MainMenuStrip = m_cMenüüriba;
            m_cVasakPaneel = new ToolStripPanel();
            m_cÜlaPaneel = new ToolStripPanel();
            m_cParemPaneel = new ToolStripPanel();
            m_cAlaPaneel = new ToolStripPanel();
            m_cJoonAken = new JoonCtrl();
            m_cKolmnurkAken = new KolmnurkCtrl();
            m_cPealdisAken = new PealdisCtrl();
            m_cPiltAken = new PiltCtrl();
            m_cPunktAken = new PunktCtrl();
            m_cRingAken = new RingCtrl();
            m_cRistkülikAken = new RistkülikCtrl();
            m_cRombAken = new RombCtrl();
            m_cRuutAken = new RuutCtrl();
            m_cRööpkülikAken = new RööpkülikCtrl();
            m_cTrapetsAken = new TrapetsCtrl();
            m_cJoonAken.Dock = DockStyle.Top;
            m_cKolmnurkAken.Dock = DockStyle.Top;
            m_cPealdisAken.Dock = DockStyle.Top;
            m_cPiltAken.Dock = DockStyle.Top;
            m_cPunktAken.Dock = DockStyle.Top;
            m_cRingAken.Dock = DockStyle.Top;
            m_cRistkülikAken.Dock = DockStyle.Top;
            m_cRombAken.Dock = DockStyle.Top;
            m_cRuutAken.Dock = DockStyle.Top;
            m_cRööpkülikAken.Dock = DockStyle.Top;
            m_cTrapetsAken.Dock = DockStyle.Top;

            m_cJoonAken.Visible = false;
            m_cKolmnurkAken.Visible = false;
            m_cPealdisAken.Visible = false;
            m_cPiltAken.Visible = false;
            m_cPunktAken.Visible = false;
            m_cRingAken.Visible = false;
            m_cRistkülikAken.Visible = false;
            m_cRombAken.Visible = false;
            m_cRuutAken.Visible = false;
            m_cRööpkülikAken.Visible = false;
            m_cTrapetsAken.Visible = false;
            
            m_cVasakPaneel.Dock = DockStyle.Left;
            m_cÜlaPaneel.Dock = DockStyle.Top;
            // Mono sizes an AutoSize panel as if its strips flowed, not by its rows.
            m_cÜlaPaneel.AutoSize = false;
            m_cParemPaneel.Dock = DockStyle.Right;
            m_cAlaPaneel.Dock = DockStyle.Bottom;
            m_cOlekuriba.Dock = DockStyle.Bottom;
            //
            // Raam
            //
            this.Controls.Add(m_cJoonAken);
            this.Controls.Add(m_cKolmnurkAken);
            this.Controls.Add(m_cPealdisAken);
            this.Controls.Add(m_cPiltAken);
            this.Controls.Add(m_cPunktAken);
            this.Controls.Add(m_cRingAken);
            this.Controls.Add(m_cRistkülikAken);
            this.Controls.Add(m_cRombAken);
            this.Controls.Add(m_cRuutAken);
            this.Controls.Add(m_cRööpkülikAken);
            this.Controls.Add(m_cTrapetsAken);

            this.Controls.Add(m_cOlekuriba);
            this.Controls.Add(m_cVasakPaneel);
            this.Controls.Add(m_cÜlaPaneel);
            this.Controls.Add(m_cParemPaneel);
            this.Controls.Add(m_cAlaPaneel);
            //
            // ToolStripMenüüriba
            //
            AsustaMenüüriba();
            //
            // ToolStripVormingRiba
            //
            AsustaVormingRiba();
            //
            // ToolStripStandardRiba
            //
            AsustaStandardRiba();
            //
            // ToolStripLisaRiba
            //
            AsustaLisaRiba();
            //
            // ToolStripValemJoonisRiba
            //
            AsuataValemJoonisRiba();
            // Mono fills a row with the strips that fit its width, so each strip takes its width
            // before it joins.
            foreach (ToolStrip cRiba in new ToolStrip[] { m_cStandardRiba, m_cLisaRiba, m_cValemJoonisRiba, m_cVormingRiba })
                cRiba.Size = cRiba.PreferredSize;
            // Mono sizes a strip when it joins the panel and lays the strips out in the order they
            // joined, so the strips join once they are filled, the menu bar first.
            m_cÜlaPaneel.Join(m_cMenüüriba);
            m_cÜlaPaneel.Join(m_cStandardRiba);
            m_cÜlaPaneel.Join(m_cLisaRiba);
            m_cÜlaPaneel.Join(m_cValemJoonisRiba);
            m_cÜlaPaneel.Join(m_cVormingRiba);
            m_nPrindiLeht = 0;
            m_nMaksPrindiLeht = 0;
            SätiRibadMenüü();
            g_pfc = new System.Drawing.Text.PrivateFontCollection();
            string strFailinimi = Path.Combine(Directory.GetCurrentDirectory(), "fondid", "Mathematical Pi 4.ttf");
            g_pfc.AddFontFile(strFailinimi);
            //
            // Sündmused
            //
            m_cMenüüriba.MenuActivate += new System.EventHandler(this.M_cMenüüriba_MenuActivate);
            m_cMenüüriba.MenuDeactivate += new System.EventHandler(this.M_cMenüüriba_MenuDeactivate);
            m_PrintDokument.PrintPage += new System.Drawing.Printing.PrintPageEventHandler(this.M_PrintDokument_PrintPage);
            m_PrintDokument.BeginPrint += new System.Drawing.Printing.PrintEventHandler(this.M_PrintDokument_BeginPrint);
        }
        private void AsuataValemJoonisRiba()
        {
            ToolStripDropDownButton cNupp;
            ToolStripMenuItem cElement;
            //
            // m_cValemRiba
            //
            cNupp = new ToolStripDropDownButton("Valemi element");
            //
            // Asten
            //
            cElement = new ToolStripMenuItem("Aste");
            cNupp.DropDownItems.Add(cElement);
            cElement.Click += new System.EventHandler(this.CNuppAste_Click);
            //
            // Juur
            //
            cElement = new ToolStripMenuItem("Juur");
            cNupp.DropDownItems.Add(cElement);
            cElement.Click += new System.EventHandler(this.CNuppJuur_Click);
            //
            // Murd
            //
            cElement = new ToolStripMenuItem("Murd");
            cNupp.DropDownItems.Add(cElement);
            cElement.Click += new System.EventHandler(this.CNuppMurd_Click);
            //
            // Ruutjuur
            //
            cElement = new ToolStripMenuItem("Ruutjuur");
            cNupp.DropDownItems.Add(cElement);
            cElement.Click += new System.EventHandler(this.CNuppRuutjuur_Click);
            //
            // Sulg
            //
            cElement = new ToolStripMenuItem("Sulg");
            cNupp.DropDownItems.Add(cElement);
            cElement.Click += new System.EventHandler(this.CNuppSulg_Click);
            //
            // Eraldaja
            //
            cNupp.DropDownItems.Add(new ToolStripSeparator());
            //
            // Abs
            //
            cElement = new ToolStripMenuItem("Abs");
            cNupp.DropDownItems.Add(cElement);
            cElement.Click += new System.EventHandler(this.CNuppABS_Click);
            //
            // ArcCos
            //
            cElement = new ToolStripMenuItem("Cos-1");
            cNupp.DropDownItems.Add(cElement);
            cElement.Click += new System.EventHandler(this.CNuppCOS1_Click);
            //
            // ArcSin
            //
            cElement = new ToolStripMenuItem("Sin-1");
            cNupp.DropDownItems.Add(cElement);
            cElement.Click += new System.EventHandler(this.CNuppSIN1_Click);
            //
            // ArcTan
            //
            cElement = new ToolStripMenuItem("Tan-1");
            cNupp.DropDownItems.Add(cElement);
            cElement.Click += new System.EventHandler(this.CNuppTAN1_Click);
            //
            // Cos
            //
            cElement = new ToolStripMenuItem("Cos");
            cNupp.DropDownItems.Add(cElement);
            cElement.Click += new System.EventHandler(this.CNuppCOS_Click);
            //
            // Sin
            //
            cElement = new ToolStripMenuItem("Sin");
            cNupp.DropDownItems.Add(cElement);
            cElement.Click += new System.EventHandler(this.CNuppSIN_Click);
            //
            // Tan
            //
            cElement = new ToolStripMenuItem("Tan");
            cNupp.DropDownItems.Add(cElement);
            cElement.Click += new System.EventHandler(this.CNuppTAN_Click);
            //
            // Exp
            //
            cElement = new ToolStripMenuItem("Exp");
            cNupp.DropDownItems.Add(cElement);
            cElement.Click += new System.EventHandler(this.CNuppEXP_Click);
            //
            // Log
            //
            cElement = new ToolStripMenuItem("Log");
            cNupp.DropDownItems.Add(cElement);
            cElement.Click += new System.EventHandler(this.CNuppLOG_Click);
            //
            // Ln
            //
            cElement = new ToolStripMenuItem("Ln");
            cNupp.DropDownItems.Add(cElement);
            cElement.Click += new System.EventHandler(this.CNuppLN_Click);
            m_cValemJoonisRiba.Items.Add(cNupp);
            //
            // m_cJoonisRiba
            //
            cNupp = new ToolStripDropDownButton("Joonise element");
            //
            // Joon
            //
            cElement = new ToolStripMenuItem("Joon");
            cNupp.DropDownItems.Add(cElement);
            cElement.Click += new System.EventHandler(this.CNuppJoon_Click);
            //
            // Kolmnurk
            //
            cElement = new ToolStripMenuItem("Kolmnurk");
            cNupp.DropDownItems.Add(cElement);
            cElement.Click += new System.EventHandler(this.CNuppKolmnurk_Click);
            //
            // Pilt
            //
            cElement = new ToolStripMenuItem("Pilt");
            cNupp.DropDownItems.Add(cElement);
            cElement.Click += new System.EventHandler(this.CNuppPilt_Click1);
            //
            // Punkt
            //
            cElement = new ToolStripMenuItem("Punkt");
            cNupp.DropDownItems.Add(cElement);
            cElement.Click += new System.EventHandler(this.CNuppPunkt_Click);
            //
            // Ring
            //
            cElement = new ToolStripMenuItem("Ring");
            cNupp.DropDownItems.Add(cElement);
            cElement.Click += new System.EventHandler(this.CNuppRing_Click);
            //
            // Ristkülik
            //
            cElement = new ToolStripMenuItem("Ristkülik");
            cNupp.DropDownItems.Add(cElement);
            cElement.Click += new System.EventHandler(this.CNuppRistkülik_Click);
            //
            // Romb
            //
            cElement = new ToolStripMenuItem("Romb");
            cNupp.DropDownItems.Add(cElement);
            cElement.Click += new System.EventHandler(this.CNuppRomb_Click);
            //
            // Ruut
            //
            cElement = new ToolStripMenuItem("Ruut");
            cNupp.DropDownItems.Add(cElement);
            cElement.Click += new System.EventHandler(this.CNuppRuut_Click);
            //
            // Rööpkülik
            //
            cElement = new ToolStripMenuItem("Rööpkülik");
            cNupp.DropDownItems.Add(cElement);
            cElement.Click += new System.EventHandler(this.CNuppRööpkülik_Click);
            //
            // Trapets
            //
            cElement = new ToolStripMenuItem("Trapets");
            cNupp.DropDownItems.Add(cElement);
            cElement.Click += new System.EventHandler(this.CNuppTrapets_Click);
            m_cValemJoonisRiba.Items.Add(cNupp);
        }
        private void CNuppTrapets_Click(object Sender,EventArgs e)
        {
            //
            // Aktiiv on ülesande aken
            //
            if (this.ActiveMdiChild != null)
            {
                if (this.ActiveMdiChild.GetType() == typeof(Ülesanne))
                {
                    //
                    // Ülesande akna joonisboks on nähtav
                    //
                    if ((this.ActiveMdiChild as Ülesanne).m_cÜmbris.m_cJoonisBoks.Visible == true)
                    {
                        (this.ActiveMdiChild as Ülesanne).m_cÜmbris.m_cJoonisBoks.LisaTrapets();
                    }
                }
            }
        }
        private void CNuppRööpkülik_Click(object Sender,EventArgs e)
        {
            //
            // Aktiiv on ülesande aken
            //
            if (this.ActiveMdiChild != null)
            {
                if (this.ActiveMdiChild.GetType() == typeof(Ülesanne))
                {
                    //
                    // Ülesande akna joonisboks on nähtav
                    //
                    if ((this.ActiveMdiChild as Ülesanne).m_cÜmbris.m_cJoonisBoks.Visible == true)
                    {
                        (this.ActiveMdiChild as Ülesanne).m_cÜmbris.m_cJoonisBoks.LisaRööpkülik();
                    }
                }
            }
        }
        private void CNuppRuut_Click(object Sender,EventArgs e)
        {
            //
            // Aktiiv on ülesande aken
            //
            if (this.ActiveMdiChild != null)
            {
                if (this.ActiveMdiChild.GetType() == typeof(Ülesanne))
                {
                    //
                    // Ülesande akna joonisboks on nähtav
                    //
                    if ((this.ActiveMdiChild as Ülesanne).m_cÜmbris.m_cJoonisBoks.Visible == true)
                    {
                        (this.ActiveMdiChild as Ülesanne).m_cÜmbris.m_cJoonisBoks.LisaRuut();
                    }
                }
            }
        }
        private void CNuppRomb_Click(object Sender,EventArgs e)
        {
            //
            // Aktiiv on ülesande aken
            //
            if (this.ActiveMdiChild != null)
            {
                if (this.ActiveMdiChild.GetType() == typeof(Ülesanne))
                {
                    //
                    // Ülesande akna joonisboks on nähtav
                    //
                    if ((this.ActiveMdiChild as Ülesanne).m_cÜmbris.m_cJoonisBoks.Visible == true)
                    {
                        (this.ActiveMdiChild as Ülesanne).m_cÜmbris.m_cJoonisBoks.LisaRomb();
                    }
                }
            }
        }
        private void CNuppRistkülik_Click(object Sender,EventArgs e)
        {
            //
            // Aktiiv on ülesande aken
            //
            if (this.ActiveMdiChild != null)
            {
                if (this.ActiveMdiChild.GetType() == typeof(Ülesanne))
                {
                    //
                    // Ülesande akna joonisboks on nähtav
                    //
                    if ((this.ActiveMdiChild as Ülesanne).m_cÜmbris.m_cJoonisBoks.Visible == true)
                    {
                        (this.ActiveMdiChild as Ülesanne).m_cÜmbris.m_cJoonisBoks.LisaRistkülik();
                    }
                }
            }
        }
        private void CNuppRing_Click(object Sender,EventArgs e)
        {
            //
            // Aktiiv on ülesande aken
            //
            if (this.ActiveMdiChild != null)
            {
                if (this.ActiveMdiChild.GetType() == typeof(Ülesanne))
                {
                    //
                    // Ülesande akna joonisboks on nähtav
                    //
                    if ((this.ActiveMdiChild as Ülesanne).m_cÜmbris.m_cJoonisBoks.Visible == true)
                    {
                        (this.ActiveMdiChild as Ülesanne).m_cÜmbris.m_cJoonisBoks.LisaRing();
                    }
                }
            }
        }
        private void CNuppPunkt_Click(object Sender,EventArgs e)
        {
            //
            // Aktiiv on ülesande aken
            //
            if (this.ActiveMdiChild != null)
            {
                if (this.ActiveMdiChild.GetType() == typeof(Ülesanne))
                {
                    //
                    // Ülesande akna joonisboks on nähtav
                    //
                    if ((this.ActiveMdiChild as Ülesanne).m_cÜmbris.m_cJoonisBoks.Visible == true)
                    {
                        (this.ActiveMdiChild as Ülesanne).m_cÜmbris.m_cJoonisBoks.LisaPunkt();
                    }
                }
            }
        }
        private void CNuppPilt_Click1(object Sender,EventArgs e)
        {
            //
            // Aktiiv on ülesande aken
            //
            if (this.ActiveMdiChild != null)
            {
                if (this.ActiveMdiChild.GetType() == typeof(Ülesanne))
                {
                    //
                    // Ülesande akna joonisboks on nähtav
                    //
                    if ((this.ActiveMdiChild as Ülesanne).m_cÜmbris.m_cJoonisBoks.Visible == true)
                    {
                        (this.ActiveMdiChild as Ülesanne).m_cÜmbris.m_cJoonisBoks.LisaPilt();
                    }
                }
            }
        }
        private void CNuppKolmnurk_Click(object Sender,EventArgs e)
        {
            //
            // Aktiiv on ülesande aken
            //
            if (this.ActiveMdiChild != null)
            {
                if (this.ActiveMdiChild.GetType() == typeof(Ülesanne))
                {
                    //
                    // Ülesande akna joonisboks on nähtav
                    //
                    if ((this.ActiveMdiChild as Ülesanne).m_cÜmbris.m_cJoonisBoks.Visible == true)
                    {
                        (this.ActiveMdiChild as Ülesanne).m_cÜmbris.m_cJoonisBoks.LisaKolmnurk();
                    }
                }
            }
        }
        private void CNuppJoon_Click(object Sender,EventArgs e)
        {
            //
            // Aktiiv on ülesande aken
            //
            if (this.ActiveMdiChild != null)
            {
                if (this.ActiveMdiChild.GetType() == typeof(Ülesanne))
                {
                    //
                    // Ülesande akna joonisboks on nähtav
                    //
                    if ((this.ActiveMdiChild as Ülesanne).m_cÜmbris.m_cJoonisBoks.Visible == true)
                    {
                        (this.ActiveMdiChild as Ülesanne).m_cÜmbris.m_cJoonisBoks.LisaJoon();
                    }
                }
            }
        }
        private void CNuppLN_Click(object Sender,EventArgs e)
        {
            //
            // Aktiiv on ülesande aken
            //
            if (this.ActiveMdiChild != null)
            {
                if (this.ActiveMdiChild.GetType() == typeof(Ülesanne))
                {
                    //
                    // Ülesande akna valemboks on nähtav
                    //
                    if ((this.ActiveMdiChild as Ülesanne).m_cÜmbris.m_cValemBoks.Visible == true)
                    {
                        (this.ActiveMdiChild as Ülesanne).m_cÜmbris.m_cValemBoks.LisaSümbolid("Ln");
                    }
                }
            }
        }
        private void CNuppLOG_Click(object Sender,EventArgs e)
        {
            //
            // Aktiiv on ülesande aken
            //
            if (this.ActiveMdiChild != null)
            {
                if (this.ActiveMdiChild.GetType() == typeof(Ülesanne))
                {
                    //
                    // Ülesande akna valemboks on nähtav
                    //
                    if ((this.ActiveMdiChild as Ülesanne).m_cÜmbris.m_cValemBoks.Visible == true)
                    {
                        (this.ActiveMdiChild as Ülesanne).m_cÜmbris.m_cValemBoks.LisaSümbolid("Log");
                    }
                }
            }
        }
        private void CNuppEXP_Click(object Sender,EventArgs e)
        {
            //
            // Aktiiv on ülesande aken
            //
            if (this.ActiveMdiChild != null)
            {
                if (this.ActiveMdiChild.GetType() == typeof(Ülesanne))
                {
                    //
                    // Ülesande akna valemboks on nähtav
                    //
                    if ((this.ActiveMdiChild as Ülesanne).m_cÜmbris.m_cValemBoks.Visible == true)
                    {
                        (this.ActiveMdiChild as Ülesanne).m_cÜmbris.m_cValemBoks.LisaSümbolid("Exp");
                    }
                }
            }
        }
        private void CNuppTAN_Click(object Sender,EventArgs e)
        {
            //
            // Aktiiv on ülesande aken
            //
            if (this.ActiveMdiChild != null)
            {
                if (this.ActiveMdiChild.GetType() == typeof(Ülesanne))
                {
                    //
                    // Ülesande akna valemboks on nähtav
                    //
                    if ((this.ActiveMdiChild as Ülesanne).m_cÜmbris.m_cValemBoks.Visible == true)
                    {
                        (this.ActiveMdiChild as Ülesanne).m_cÜmbris.m_cValemBoks.LisaSümbolid("Tan");
                    }
                }
            }
        }
        private void CNuppSIN_Click(object Sender,EventArgs e)
        {
            //
            // Aktiiv on ülesande aken
            //
            if (this.ActiveMdiChild != null)
            {
                if (this.ActiveMdiChild.GetType() == typeof(Ülesanne))
                {
                    //
                    // Ülesande akna valemboks on nähtav
                    //
                    if ((this.ActiveMdiChild as Ülesanne).m_cÜmbris.m_cValemBoks.Visible == true)
                    {
                        (this.ActiveMdiChild as Ülesanne).m_cÜmbris.m_cValemBoks.LisaSümbolid("Sin");
                    }
                }
            }
        }
        private void CNuppCOS_Click(object Sender,EventArgs e)
        {
            //
            // Aktiiv on ülesande aken
            //
            if (this.ActiveMdiChild != null)
            {
                if (this.ActiveMdiChild.GetType() == typeof(Ülesanne))
                {
                    //
                    // Ülesande akna valemboks on nähtav
                    //
                    if ((this.ActiveMdiChild as Ülesanne).m_cÜmbris.m_cValemBoks.Visible == true)
                    {
                        (this.ActiveMdiChild as Ülesanne).m_cÜmbris.m_cValemBoks.LisaSümbolid("Cos");
                    }
                }
            }
        }
        private void CNuppTAN1_Click(object Sender,EventArgs e)
        {
            //
            // Aktiiv on ülesande aken
            //
            if (this.ActiveMdiChild != null)
            {
                if (this.ActiveMdiChild.GetType() == typeof(Ülesanne))
                {
                    //
                    // Ülesande akna valemboks on nähtav
                    //
                    if ((this.ActiveMdiChild as Ülesanne).m_cÜmbris.m_cValemBoks.Visible == true)
                    {
                        (this.ActiveMdiChild as Ülesanne).m_cÜmbris.m_cValemBoks.LisaSümbolid("TanR");
                    }
                }
            }
        }
        private void CNuppSIN1_Click(object Sender,EventArgs e)
        {
            //
            // Aktiiv on ülesande aken
            //
            if (this.ActiveMdiChild != null)
            {
                if (this.ActiveMdiChild.GetType() == typeof(Ülesanne))
                {
                    //
                    // Ülesande akna valemboks on nähtav
                    //
                    if ((this.ActiveMdiChild as Ülesanne).m_cÜmbris.m_cValemBoks.Visible == true)
                    {
                        (this.ActiveMdiChild as Ülesanne).m_cÜmbris.m_cValemBoks.LisaSümbolid("SinR");
                    }
                }
            }
        }
        private void CNuppCOS1_Click(object Sender,EventArgs e)
        {
            //
            // Aktiiv on ülesande aken
            //
            if (this.ActiveMdiChild != null)
            {
                if (this.ActiveMdiChild.GetType() == typeof(Ülesanne))
                {
                    //
                    // Ülesande akna valemboks on nähtav
                    //
                    if ((this.ActiveMdiChild as Ülesanne).m_cÜmbris.m_cValemBoks.Visible == true)
                    {
                        (this.ActiveMdiChild as Ülesanne).m_cÜmbris.m_cValemBoks.LisaSümbolid("CosR");
                    }
                }
            }
        }
        private void CNuppABS_Click(object Sender,EventArgs e)
        {
            //
            // Aktiiv on ülesande aken
            //
            if (this.ActiveMdiChild != null)
            {
                if (this.ActiveMdiChild.GetType() == typeof(Ülesanne))
                {
                    //
                    // Ülesande akna valemboks on nähtav
                    //
                    if ((this.ActiveMdiChild as Ülesanne).m_cÜmbris.m_cValemBoks.Visible == true)
                    {
                        (this.ActiveMdiChild as Ülesanne).m_cÜmbris.m_cValemBoks.LisaSümbolid("Abs");
                    }
                }
            }
        }
        private void CNuppSulg_Click(object Sender,EventArgs e)
        {
            //
            // Aktiiv on ülesande aken
            //
            if (this.ActiveMdiChild != null)
            {
                if (this.ActiveMdiChild.GetType() == typeof(Ülesanne))
                {
                    //
                    // Ülesande akna valemboks on nähtav
                    //
                    if ((this.ActiveMdiChild as Ülesanne).m_cÜmbris.m_cValemBoks.Visible == true)
                    {
                        (this.ActiveMdiChild as Ülesanne).m_cÜmbris.m_cValemBoks.LisaSulg();
                    }
                }
            }
        }
        private void CNuppRuutjuur_Click(object Sender,EventArgs e)
        {
            //
            // Aktiiv on ülesande aken
            //
            if (this.ActiveMdiChild != null)
            {
                if (this.ActiveMdiChild.GetType() == typeof(Ülesanne))
                {
                    //
                    // Ülesande akna valemboks on nähtav
                    //
                    if ((this.ActiveMdiChild as Ülesanne).m_cÜmbris.m_cValemBoks.Visible == true)
                    {
                        (this.ActiveMdiChild as Ülesanne).m_cÜmbris.m_cValemBoks.LisaRuutjuur();
                    }
                }
            }
        }
        private void CNuppMurd_Click(object Sender,EventArgs e)
        {
            //
            // Aktiiv on ülesande aken
            //
            if (this.ActiveMdiChild != null)
            {
                if (this.ActiveMdiChild.GetType() == typeof(Ülesanne))
                {
                    //
                    // Ülesande akna valemboks on nähtav
                    //
                    if ((this.ActiveMdiChild as Ülesanne).m_cÜmbris.m_cValemBoks.Visible == true)
                    {
                        (this.ActiveMdiChild as Ülesanne).m_cÜmbris.m_cValemBoks.LisaMurd();
                    }
                }
            }
        }
        private void CNuppJuur_Click(object Sender,EventArgs e)
        {
            //
            // Aktiiv on ülesande aken
            //
            if (this.ActiveMdiChild != null)
            {
                if (this.ActiveMdiChild.GetType() == typeof(Ülesanne))
                {
                    //
                    // Ülesande akna valemboks on nähtav
                    //
                    if ((this.ActiveMdiChild as Ülesanne).m_cÜmbris.m_cValemBoks.Visible == true)
                    {
                        (this.ActiveMdiChild as Ülesanne).m_cÜmbris.m_cValemBoks.LisaJuur();
                    }
                }
            }
        }
        private void CNuppAste_Click(object Sender,EventArgs e)
        {
            //
            // Aktiiv on ülesande aken
            //
            if (this.ActiveMdiChild != null)
            {
                if (this.ActiveMdiChild.GetType() == typeof(Ülesanne))
                {
                    //
                    // Ülesande akna valemboks on nähtav
                    //
                    if ((this.ActiveMdiChild as Ülesanne).m_cÜmbris.m_cValemBoks.Visible == true)
                    {
                        (this.ActiveMdiChild as Ülesanne).m_cÜmbris.m_cValemBoks.LisaAste();
                    }
                }
            }
        }
        private void M_PrintDokument_BeginPrint(object Sender,PrintEventArgs e)
        {
            m_nPrindiLeht = 0;
        }
        private void M_PrintDokument_PrintPage(object Sender,PrintPageEventArgs e)
        {
            //
            // Aktiiv on ülesande aken
            //
            if (this.ActiveMdiChild != null)
            {
                if (this.ActiveMdiChild.GetType() == typeof(Ülesanne))
                {
                    Graphics cEkraan = Graphics.FromImage(new Bitmap(1,1));
                    Margins cVeerised = e.PageSettings.Margins;
                    // Mono's preview draws each page on a bitmap of one pixel per hundredth of an
                    // inch while its Graphics reports the screen's dpi: there the device scale is
                    // that of the bitmap.
                    float fDpiX = m_PrintDokument.PrintController.IsPreview ? 100f : e.Graphics.DpiX;
                    float fDpiY = m_PrintDokument.PrintController.IsPreview ? 100f : e.Graphics.DpiY;
                    Margins cPrindiVeerised = new Margins();
                    cPrindiVeerised.Top = (int)(cVeerised.Top * fDpiY / 100f);
                    cPrindiVeerised.Left = (int)(cVeerised.Left * fDpiX / 100f);
                    cPrindiVeerised.Bottom = (int)(cVeerised.Bottom * fDpiY / 100f);
                    cPrindiVeerised.Right = (int)(cVeerised.Right * fDpiX / 100f);
                    int nSuum = (int)(fDpiX / cEkraan.DpiX * 100f);
                    //
                    // Prinditav ala
                    //
                    RectangleF rAla = e.PageSettings.PrintableArea;
                    // Mono leaves the printable area empty; the whole page is then the area.
                    if (rAla.IsEmpty)
                        rAla = e.PageBounds;
                    float fLaius = rAla.Width;
                    float fKõrgus = rAla.Height;
                    fLaius = fLaius * fDpiX / 100f;
                    fKõrgus = fKõrgus * fDpiY / 100f;
                    fLaius -= cPrindiVeerised.Left + cPrindiVeerised.Right + 10f * e.PageSettings.HardMarginX;
                    fKõrgus -= cPrindiVeerised.Top + cPrindiVeerised.Bottom + 10f * e.PageSettings.HardMarginY;
                    PRINT cPrint = new PRINT();
                    m_nMaksPrindiLeht = cPrint.TeeKoopiaSäti((this.ActiveMdiChild as Ülesanne).m_cÜmbris.m_arrPARAGRAAF,(int)fLaius,(int)fKõrgus,cPrindiVeerised,nSuum);
                    cPrint.PrindiLeht(e.Graphics,m_nPrindiLeht,(int)fLaius,(int)fKõrgus);
                    e.HasMorePages = m_nMaksPrindiLeht > m_nPrindiLeht;
                    if (e.HasMorePages)
                    {
                        m_nPrindiLeht++;
                    }
                }
            }
        }
        private void AsustaLisaRiba()
        {
            ToolStripButton cNupp;
            m_cLisaRiba.ImageScalingSize = new Size(24,24);
            //
            // Pilt
            //
            cNupp = new ToolStripButton();
            cNupp.Padding = new Padding(3);
            cNupp.ToolTipText = "Pildi lisamine";
            cNupp.Image = Resources.pilt;
            cNupp.ImageTransparentColor = Color.FromArgb(255,255,255);
            m_cLisaRiba.Items.Add(cNupp);
            cNupp.Click += new System.EventHandler(this.CNuppPilt_Click);
            //
            // Tabel
            //
            cNupp = new ToolStripButton();
            cNupp.Padding = new Padding(3);
            cNupp.ToolTipText = "Tabeli lisamine";
            cNupp.Image = Resources.tabel;
            cNupp.ImageTransparentColor = Color.FromArgb(255,255,255);
            m_cLisaRiba.Items.Add(cNupp);
            cNupp.Click += new System.EventHandler(this.CNuppTabel_Click);
            //
            // Tekstiboks
            //
            cNupp = new ToolStripButton();
            cNupp.Padding = new Padding(3);
            cNupp.ToolTipText = "Tekstiboksi lisamine";
            cNupp.Image = Resources.tekstiboks;
            cNupp.ImageTransparentColor = Color.FromArgb(255,255,255);
            m_cLisaRiba.Items.Add(cNupp);
            cNupp.Click += new System.EventHandler(this.CNuppTekstiboks_Click);
            //
            // Joonis
            //
            cNupp = new ToolStripButton();
            cNupp.Padding = new Padding(3);
            cNupp.ToolTipText = "Joonise lisamine";
            cNupp.Image = Resources.joonis;
            cNupp.ImageTransparentColor = Color.FromArgb(255,255,255);
            m_cLisaRiba.Items.Add(cNupp);
            cNupp.Click += new System.EventHandler(this.CNuppJoonis_Click);
            //
            // Valem
            //
            cNupp = new ToolStripButton();
            cNupp.Padding = new Padding(3);
            cNupp.ToolTipText = "Valemi lisamine";
            cNupp.Image = Resources.valem;
            cNupp.ImageTransparentColor = Color.FromArgb(255,255,255);
            m_cLisaRiba.Items.Add(cNupp);
            cNupp.Click += new System.EventHandler(this.CNuppValem_Click);
            //
            // Pealdis
            //
            cNupp = new ToolStripButton();
            cNupp.Padding = new Padding(3);
            cNupp.ToolTipText = "Pealdise lisamine";
            cNupp.Image = Resources.pealdis;
            cNupp.ImageTransparentColor = Color.FromArgb(255,255,255);
            m_cLisaRiba.Items.Add(cNupp);
            cNupp.Click += new System.EventHandler(this.CNuppPealdis_Click);
            //
            // Kujund
            //
            cNupp = new ToolStripButton();
            cNupp.Padding = new Padding(3);
            cNupp.ToolTipText = "Kujundi lisamine";
            cNupp.Image = Resources.kujund;
            cNupp.ImageTransparentColor = Color.FromArgb(255,255,255);
            m_cLisaRiba.Items.Add(cNupp);
            cNupp.Click += new System.EventHandler(this.CNuppKujund_Click);
            m_cLisaRiba.Items.Add(new ToolStripSeparator());
            //
            // Vasak nool
            //
            cNupp = new ToolStripButton();
            cNupp.Padding = new Padding(3);
            cNupp.ToolTipText = "Kujund noole lisamine";
            cNupp.Image = Resources.vasaknool;
            cNupp.ImageTransparentColor = Color.FromArgb(255,255,255);
            m_cLisaRiba.Items.Add(cNupp);
            cNupp.Click += new System.EventHandler(this.CNuppKujund1_Click);
            //
            // Üles nool
            //
            cNupp = new ToolStripButton();
            cNupp.Padding = new Padding(3);
            cNupp.ToolTipText = "Kujund noole lisamine";
            cNupp.Image = Resources.ülesnool;
            cNupp.ImageTransparentColor = Color.FromArgb(255,255,255);
            m_cLisaRiba.Items.Add(cNupp);
            cNupp.Click += new System.EventHandler(this.CNuppKujund2_Click);
            //
            // Ellips
            //
            cNupp = new ToolStripButton();
            cNupp.Padding = new Padding(3);
            cNupp.ToolTipText = "Kujund ellipsi lisamine";
            cNupp.Image = Resources.ring;
            cNupp.ImageTransparentColor = Color.FromArgb(255,255,255);
            m_cLisaRiba.Items.Add(cNupp);
            cNupp.Click += new System.EventHandler(this.CNuppKujund3_Click);
            //
            // Ruut
            //
            cNupp = new ToolStripButton();
            cNupp.Padding = new Padding(3);
            cNupp.ToolTipText = "Kujund ruudu lisamine";
            cNupp.Image = Resources.ruut;
            cNupp.ImageTransparentColor = Color.FromArgb(255,255,255);
            m_cLisaRiba.Items.Add(cNupp);
            cNupp.Click += new System.EventHandler(this.CNuppKujund4_Click);
            //
            // Kolmnurk
            //
            cNupp = new ToolStripButton();
            cNupp.Padding = new Padding(3);
            cNupp.ToolTipText = "Kujund kolmnurga lisamine";
            cNupp.Image = Resources.kolmnurk;
            cNupp.ImageTransparentColor = Color.FromArgb(255,255,255);
            m_cLisaRiba.Items.Add(cNupp);
            cNupp.Click += new System.EventHandler(this.CNuppKujund5_Click);
            //
            // Romb 1
            //
            cNupp = new ToolStripButton();
            cNupp.Padding = new Padding(3);
            cNupp.ToolTipText = "Kujund rombi 1 lisamine";
            cNupp.Image = Resources.romb1;
            cNupp.ImageTransparentColor = Color.FromArgb(255,255,255);
            m_cLisaRiba.Items.Add(cNupp);
            cNupp.Click += new System.EventHandler(this.CNuppKujund6_Click);
            //
            // Romb 2
            //
            cNupp = new ToolStripButton();
            cNupp.Padding = new Padding(3);
            cNupp.ToolTipText = "Kujund rombi 2 lisamine";
            cNupp.Image = Resources.romb2;
            cNupp.ImageTransparentColor = Color.FromArgb(255,255,255);
            m_cLisaRiba.Items.Add(cNupp);
            cNupp.Click += new System.EventHandler(this.CNuppKujund7_Click);
            //
            // Romb 3
            //
            cNupp = new ToolStripButton();
            cNupp.Padding = new Padding(3);
            cNupp.ToolTipText = "Kujund rombi 3 lisamine";
            cNupp.Image = Resources.romb3;
            cNupp.ImageTransparentColor = Color.FromArgb(255,255,255);
            m_cLisaRiba.Items.Add(cNupp);
            cNupp.Click += new System.EventHandler(this.CNuppKujund8_Click);
            //
            // Suund paremale
            //
            cNupp = new ToolStripButton();
            cNupp.Padding = new Padding(3);
            cNupp.ToolTipText = "Kujund suuna parem lisamine";
            cNupp.Image = Resources.paremsuund;
            cNupp.ImageTransparentColor = Color.FromArgb(255,255,255);
            m_cLisaRiba.Items.Add(cNupp);
            cNupp.Click += new System.EventHandler(this.CNuppKujund9_Click);
            //
            // Suund vasakule
            //
            cNupp = new ToolStripButton();
            cNupp.Padding = new Padding(3);
            cNupp.ToolTipText = "Kujund suuna vasak lisamine";
            cNupp.Image = Resources.vasaksuund;
            cNupp.ImageTransparentColor = Color.FromArgb(255,255,255);
            m_cLisaRiba.Items.Add(cNupp);
            cNupp.Click += new System.EventHandler(this.CNuppKujund10_Click);
            //
            // Suund üles
            //
            cNupp = new ToolStripButton();
            cNupp.Padding = new Padding(3);
            cNupp.ToolTipText = "Kujund suuna üles lisamine";
            cNupp.Image = Resources.ülessuund;
            cNupp.ImageTransparentColor = Color.FromArgb(255,255,255);
            m_cLisaRiba.Items.Add(cNupp);
            cNupp.Click += new System.EventHandler(this.CNuppKujund11_Click);
            //
            // Suund alla
            //
            cNupp = new ToolStripButton();
            cNupp.Padding = new Padding(3);
            cNupp.ToolTipText = "Kujund suuna alla lisamine";
            cNupp.Image = Resources.allasuund;
            cNupp.ImageTransparentColor = Color.FromArgb(255,255,255);
            m_cLisaRiba.Items.Add(cNupp);
            cNupp.Click += new System.EventHandler(this.CNuppKujund12_Click);
            //
            // Täht 1
            //
            cNupp = new ToolStripButton();
            cNupp.Padding = new Padding(3);
            cNupp.ToolTipText = "Kujund tähe 1 lisamine";
            cNupp.Image = Resources.täht1;
            cNupp.ImageTransparentColor = Color.FromArgb(255,255,255);
            m_cLisaRiba.Items.Add(cNupp);
            cNupp.Click += new System.EventHandler(this.CNuppKujund13_Click);
            //
            // Täht 2
            //
            cNupp = new ToolStripButton();
            cNupp.Padding = new Padding(3);
            cNupp.ToolTipText = "Kujund tähe 2 lisamine";
            cNupp.Image = Resources.täht2;
            cNupp.ImageTransparentColor = Color.FromArgb(255,255,255);
            m_cLisaRiba.Items.Add(cNupp);
            cNupp.Click += new System.EventHandler(this.CNuppKujund14_Click);
            //
            // Täht 3
            //
            cNupp = new ToolStripButton();
            cNupp.Padding = new Padding(3);
            cNupp.ToolTipText = "Kujund tähe 3 lisamine";
            cNupp.Image = Resources.täht3;
            cNupp.ImageTransparentColor = Color.FromArgb(255,255,255);
            m_cLisaRiba.Items.Add(cNupp);
            cNupp.Click += new System.EventHandler(this.CNuppKujund15_Click);
        }
        private void CNuppKujund15_Click(object Sender,EventArgs e)
        {
            //
            // Aktiiv on ülesande aken
            //
            if (this.ActiveMdiChild != null)
            {
                if (this.ActiveMdiChild.GetType() == typeof(Ülesanne))
                {
                    (this.ActiveMdiChild as Ülesanne).m_cÜmbris.LisaKujund(ELKUJUND.KTÜÜP.Täht3);
                }
            }
        }
        private void CNuppKujund14_Click(object Sender,EventArgs e)
        {
            //
            // Aktiiv on ülesande aken
            //
            if (this.ActiveMdiChild != null)
            {
                if (this.ActiveMdiChild.GetType() == typeof(Ülesanne))
                {
                    (this.ActiveMdiChild as Ülesanne).m_cÜmbris.LisaKujund(ELKUJUND.KTÜÜP.Täht2);
                }
            }
        }
        private void CNuppKujund13_Click(object Sender,EventArgs e)
        {
            //
            // Aktiiv on ülesande aken
            //
            if (this.ActiveMdiChild != null)
            {
                if (this.ActiveMdiChild.GetType() == typeof(Ülesanne))
                {
                    (this.ActiveMdiChild as Ülesanne).m_cÜmbris.LisaKujund(ELKUJUND.KTÜÜP.Täht1);
                }
            }
        }
        private void CNuppKujund12_Click(object Sender,EventArgs e)
        {
            //
            // Aktiiv on ülesande aken
            //
            if (this.ActiveMdiChild != null)
            {
                if (this.ActiveMdiChild.GetType() == typeof(Ülesanne))
                {
                    (this.ActiveMdiChild as Ülesanne).m_cÜmbris.LisaKujund(ELKUJUND.KTÜÜP.AllaNool);
                }
            }
        }
        private void CNuppKujund11_Click(object Sender,EventArgs e)
        {
            //
            // Aktiiv on ülesande aken
            //
            if (this.ActiveMdiChild != null)
            {
                if (this.ActiveMdiChild.GetType() == typeof(Ülesanne))
                {
                    (this.ActiveMdiChild as Ülesanne).m_cÜmbris.LisaKujund(ELKUJUND.KTÜÜP.ÜlesNool);
                }
            }
        }
        private void CNuppKujund10_Click(object Sender,EventArgs e)
        {
            //
            // Aktiiv on ülesande aken
            //
            if (this.ActiveMdiChild != null)
            {
                if (this.ActiveMdiChild.GetType() == typeof(Ülesanne))
                {
                    (this.ActiveMdiChild as Ülesanne).m_cÜmbris.LisaKujund(ELKUJUND.KTÜÜP.VasakNool);
                }
            }
        }
        private void CNuppKujund9_Click(object Sender,EventArgs e)
        {
            //
            // Aktiiv on ülesande aken
            //
            if (this.ActiveMdiChild != null)
            {
                if (this.ActiveMdiChild.GetType() == typeof(Ülesanne))
                {
                    (this.ActiveMdiChild as Ülesanne).m_cÜmbris.LisaKujund(ELKUJUND.KTÜÜP.ParemNool);
                }
            }
        }
        private void CNuppKujund8_Click(object Sender,EventArgs e)
        {
            //
            // Aktiiv on ülesande aken
            //
            if (this.ActiveMdiChild != null)
            {
                if (this.ActiveMdiChild.GetType() == typeof(Ülesanne))
                {
                    (this.ActiveMdiChild as Ülesanne).m_cÜmbris.LisaKujund(ELKUJUND.KTÜÜP.Romb3);
                }
            }
        }
        private void CNuppKujund7_Click(object Sender,EventArgs e)
        {
            //
            // Aktiiv on ülesande aken
            //
            if (this.ActiveMdiChild != null)
            {
                if (this.ActiveMdiChild.GetType() == typeof(Ülesanne))
                {
                    (this.ActiveMdiChild as Ülesanne).m_cÜmbris.LisaKujund(ELKUJUND.KTÜÜP.Romb2);
                }
            }
        }
        private void CNuppKujund6_Click(object Sender,EventArgs e)
        {
            //
            // Aktiiv on ülesande aken
            //
            if (this.ActiveMdiChild != null)
            {
                if (this.ActiveMdiChild.GetType() == typeof(Ülesanne))
                {
                    (this.ActiveMdiChild as Ülesanne).m_cÜmbris.LisaKujund(ELKUJUND.KTÜÜP.Romb1);
                }
            }
        }
        private void CNuppKujund5_Click(object Sender,EventArgs e)
        {
            //
            // Aktiiv on ülesande aken
            //
            if (this.ActiveMdiChild != null)
            {
                if (this.ActiveMdiChild.GetType() == typeof(Ülesanne))
                {
                    (this.ActiveMdiChild as Ülesanne).m_cÜmbris.LisaKujund(ELKUJUND.KTÜÜP.Kolmnurk);
                }
            }
        }
        private void CNuppKujund4_Click(object Sender,EventArgs e)
        {
            //
            // Aktiiv on ülesande aken
            //
            if (this.ActiveMdiChild != null)
            {
                if (this.ActiveMdiChild.GetType() == typeof(Ülesanne))
                {
                    (this.ActiveMdiChild as Ülesanne).m_cÜmbris.LisaKujund(ELKUJUND.KTÜÜP.Ruut);
                }
            }
        }
        private void CNuppKujund3_Click(object Sender,EventArgs e)
        {
            //
            // Aktiiv on ülesande aken
            //
            if (this.ActiveMdiChild != null)
            {
                if (this.ActiveMdiChild.GetType() == typeof(Ülesanne))
                {
                    (this.ActiveMdiChild as Ülesanne).m_cÜmbris.LisaKujund(ELKUJUND.KTÜÜP.Ellips);
                }
            }
        }
        private void CNuppKujund2_Click(object Sender,EventArgs e)
        {
            //
            // Aktiiv on ülesande aken
            //
            if (this.ActiveMdiChild != null)
            {
                if (this.ActiveMdiChild.GetType() == typeof(Ülesanne))
                {
                    (this.ActiveMdiChild as Ülesanne).m_cÜmbris.LisaKujund(ELKUJUND.KTÜÜP.JoonVertikaal);
                }
            }
        }
        private void CNuppKujund1_Click(object Sender,EventArgs e)
        {
            //
            // Aktiiv on ülesande aken
            //
            if (this.ActiveMdiChild != null)
            {
                if (this.ActiveMdiChild.GetType() == typeof(Ülesanne))
                {
                    (this.ActiveMdiChild as Ülesanne).m_cÜmbris.LisaKujund(ELKUJUND.KTÜÜP.JoonHorisontaal);
                }
            }
        }
        private void CNuppKujund_Click(object Sender,EventArgs e)
        {
            //
            // Aktiiv on ülesande aken
            //
            if (this.ActiveMdiChild != null)
            {
                if (this.ActiveMdiChild.GetType() == typeof(Ülesanne))
                {
                    (this.ActiveMdiChild as Ülesanne).m_cÜmbris.LisaKujund();
                }
            }
        }
        private void CNuppPealdis_Click(object Sender,EventArgs e)
        {
            //
            // Aktiiv on ülesande aken
            //
            if (this.ActiveMdiChild != null)
            {
                if (this.ActiveMdiChild.GetType() == typeof(Ülesanne))
                {
                    (this.ActiveMdiChild as Ülesanne).m_cÜmbris.LisaPealdis();
                }
            }
        }
        private void CNuppValem_Click(object Sender,EventArgs e)
        {
            //
            // Aktiiv on ülesande aken
            //
            if (this.ActiveMdiChild != null)
            {
                if (this.ActiveMdiChild.GetType() == typeof(Ülesanne))
                {
                    (this.ActiveMdiChild as Ülesanne).m_cÜmbris.LisaValem();
                }
            }
        }
        private void CNuppJoonis_Click(object Sender,EventArgs e)
        {
            //
            // Aktiiv on ülesande aken
            //
            if (this.ActiveMdiChild != null)
            {
                if (this.ActiveMdiChild.GetType() == typeof(Ülesanne))
                {
                    (this.ActiveMdiChild as Ülesanne).m_cÜmbris.LisaJoonis();
                }
            }
        }
        private void CNuppTekstiboks_Click(object Sender,EventArgs e)
        {
            //
            // Aktiiv on ülesande aken
            //
            if (this.ActiveMdiChild != null)
            {
                if (this.ActiveMdiChild.GetType() == typeof(Ülesanne))
                {
                    (this.ActiveMdiChild as Ülesanne).m_cÜmbris.LisaTekstiboks();
                }
            }
        }
        private void CNuppTabel_Click(object Sender,EventArgs e)
        {
            //
            // Aktiiv on ülesande aken
            //
            if (this.ActiveMdiChild != null)
            {
                if (this.ActiveMdiChild.GetType() == typeof(Ülesanne))
                {
                    (this.ActiveMdiChild as Ülesanne).m_cÜmbris.LisaTabel(3,3);
                }
            }
        }
        private void CNuppPilt_Click(object Sender,EventArgs e)
        {
            //
            // Aktiiv on ülesande aken
            //
            if (this.ActiveMdiChild != null)
            {
                if (this.ActiveMdiChild.GetType() == typeof(Ülesanne))
                {
                    (this.ActiveMdiChild as Ülesanne).m_cÜmbris.LisaPilt();
                }
            }
        }
        private void M_cMenüüriba_MenuDeactivate(object Sender,EventArgs e)
        {
            // Mono deactivates a menu opened from the keyboard as soon as a drop-down of it shows.
            if (!(m_cMenüüriba.Items["TÖÖVAHENDID"] as ToolStripMenuItem).DropDown.Visible)
                (m_cMenüüriba.Items["TÖÖVAHENDID"] as ToolStripMenuItem).DropDownItems.Clear();
        }
        private void M_cMenüüriba_MenuActivate(object Sender,EventArgs e)
        {
            // Opened from the keyboard, the menu is activated twice (ProcessMnemonic).
            M_cMenüüriba_MenuDeactivate(Sender, e);
            //
            // Tööriistaribade märgid
            //
            ToolStripMenuItem cRibad = ((m_cMenüüriba.Items["VAADE"] as ToolStripMenuItem).DropDownItems[1] as ToolStripMenuItem);
            (cRibad.DropDownItems[0] as ToolStripMenuItem).Checked = m_cVormingRiba.Visible;
            (cRibad.DropDownItems[1] as ToolStripMenuItem).Checked = m_cStandardRiba.Visible;
            (cRibad.DropDownItems[2] as ToolStripMenuItem).Checked = m_cLisaRiba.Visible;
            (cRibad.DropDownItems[3] as ToolStripMenuItem).Checked = m_cValemJoonisRiba.Visible;
            //
            // Aktiiv on ülesande aken
            //
            if (this.ActiveMdiChild != null)
            {
                if (this.ActiveMdiChild.GetType() == typeof(Ülesanne))
                {
                    ELEMENT cValitud = (this.ActiveMdiChild as Ülesanne).m_cÜmbris.TooValitudElement();
                    ToolStripMenuItem cMenüü = (m_cMenüüriba.Items["TÖÖVAHENDID"] as ToolStripMenuItem);
                    Type cTüüp = cValitud.GetType();
                    ToolStripMenuItem cElement;
                    //
                    // Paigutus ja suurus
                    //
                    if ((cTüüp == typeof(ELPILT)) || (cTüüp == typeof(ELTBOKS)) || (cTüüp == typeof(ELPEALDIS)) || (cTüüp == typeof(ELVALEM)) || (cTüüp == typeof(ELJOONIS)))
                    {
                        cElement = new ToolStripMenuItem("&Paigutus ja suurus...");
                        cMenüü.DropDownItems.Add(cElement);
                        cElement.Click += new System.EventHandler(this.PaigutusÜksus_Click);
                    }
                    //
                    // Serv ja täidis
                    //
                    if ((cTüüp == typeof(ELPILT)) || (cTüüp == typeof(ELTBOKS)) || (cTüüp == typeof(ELPEALDIS)) || (cTüüp == typeof(ELJOONIS)) || (cTüüp == typeof(ELVALEM)))
                    {
                        cElement = new ToolStripMenuItem("&Serv ja täidis...");
                        cMenüü.DropDownItems.Add(cElement);
                        cElement.Click += new System.EventHandler(this.ServTäidisÜksus_Click);
                    }
                    //
                    // Kujund
                    //
                    if (cTüüp == typeof(ELKUJUND))
                    {
                        cElement = new ToolStripMenuItem("&Paigutus ja suurus...");
                        cMenüü.DropDownItems.Add(cElement);
                        cElement.Click += new System.EventHandler(this.PaigutusÜksus2_Click);
                        cMenüü.DropDownItems.Add(new ToolStripSeparator());
                        cElement = new ToolStripMenuItem("&Omadused...");
                        cMenüü.DropDownItems.Add(cElement);
                        cElement.Click += new System.EventHandler(this.KujundOmadused_Click);
                    }
                    //
                    // Pealdis
                    //
                    if (cTüüp == typeof(ELPEALDIS))
                    {
                        cElement = new ToolStripMenuItem("&Horisontaal joondus...");
                        cMenüü.DropDownItems.Add(cElement);
                        cElement.Click += new System.EventHandler(this.HorisontaalJoondusÜksus_Click);
                        cMenüü.DropDownItems.Add(new ToolStripSeparator());
                        cElement = new ToolStripMenuItem("&Muuda tekst...");
                        cMenüü.DropDownItems.Add(cElement);
                        cElement.Click += new System.EventHandler(this.MuudaTekstÜksus_Click);
                        cElement = new ToolStripMenuItem("&Autosuurus");
                        cMenüü.DropDownItems.Add(cElement);
                        cElement.Click += new System.EventHandler(this.AutosuurusÜksus_Click);
                    }
                    //
                    // Autosuurus
                    //
                    if ((cTüüp == typeof(ELPILT)) || (cTüüp == typeof(ELTBOKS)) || (cTüüp == typeof(ELJOONIS)) || (cTüüp == typeof(ELVALEM)))
                    {
                        cMenüü.DropDownItems.Add(new ToolStripSeparator());
                        cElement = new ToolStripMenuItem("&Autosuurus");
                        cMenüü.DropDownItems.Add(cElement);
                        cElement.Click += new System.EventHandler(this.ElementAutosuurusÜksus_Click);
                    }
                    //
                    // Valem
                    //
                    if (cTüüp == typeof(ELVALEM))
                    {
                        cMenüü.DropDownItems.Add(new ToolStripSeparator());
                        cElement = new ToolStripMenuItem("&Rehkenda");
                        cMenüü.DropDownItems.Add(cElement);
                        cElement.Click += new System.EventHandler(this.RehkendaÜksus_Click);
                    }
                    //
                    // Tabeli lahter
                    //
                    if (cValitud.m_TabelLahter != null)
                    {
                        if (cMenüü.DropDownItems.Count != 0)
                        {
                            cMenüü.DropDownItems.Add(new ToolStripSeparator());
                        }
                        cElement = new ToolStripMenuItem("&Lisa veerg");
                        cMenüü.DropDownItems.Add(cElement);
                        cElement.Click += new System.EventHandler(this.LisaVeergÜksus_Click);
                        cElement = new ToolStripMenuItem("Li&sa rida");
                        cMenüü.DropDownItems.Add(cElement);
                        cElement.Click += new System.EventHandler(this.LisaRidaÜksus_Click);
                        cMenüü.DropDownItems.Add(new ToolStripSeparator());
                        cElement = new ToolStripMenuItem("Kustuta &veerg");
                        cMenüü.DropDownItems.Add(cElement);
                        cElement.Click += new System.EventHandler(this.KustutaVeergÜksus_Click);
                        cElement = new ToolStripMenuItem("Kustuta &rida");
                        cMenüü.DropDownItems.Add(cElement);
                        cElement.Click += new System.EventHandler(this.KustutaRidaÜksus_Click);
                        cMenüü.DropDownItems.Add(new ToolStripSeparator());
                        cElement = new ToolStripMenuItem("Li&sa uus rida");
                        cMenüü.DropDownItems.Add(cElement);
                        cElement.Click += new System.EventHandler(this.LisaUusRidaÜksus_Click);
                    }
                }
            }
        }
        private void RehkendaÜksus_Click(object Sender,EventArgs e)
        {
            //
            // Aktiiv on ülesande aken
            //
            if (this.ActiveMdiChild != null)
            {
                if (this.ActiveMdiChild.GetType() == typeof(Ülesanne))
                {
                    (this.ActiveMdiChild as Ülesanne).m_cÜmbris.RehkendaValem();
                }
            }
        }
        private void LisaUusRidaÜksus_Click(object Sender,EventArgs e)
        {
            //
            // Aktiiv on ülesande aken
            //
            if (this.ActiveMdiChild != null)
            {
                if (this.ActiveMdiChild.GetType() == typeof(Ülesanne))
                {
                    (this.ActiveMdiChild as Ülesanne).m_cÜmbris.LisaUusRida();
                }
            }
        }
        private void KustutaRidaÜksus_Click(object Sender,EventArgs e)
        {
            //
            // Aktiiv on ülesande aken
            //
            if (this.ActiveMdiChild != null)
            {
                if (this.ActiveMdiChild.GetType() == typeof(Ülesanne))
                {
                    (this.ActiveMdiChild as Ülesanne).m_cÜmbris.KustutaRida();
                }
            }
        }
        private void KustutaVeergÜksus_Click(object Sender,EventArgs e)
        {
            //
            // Aktiiv on ülesande aken
            //
            if (this.ActiveMdiChild != null)
            {
                if (this.ActiveMdiChild.GetType() == typeof(Ülesanne))
                {
                    (this.ActiveMdiChild as Ülesanne).m_cÜmbris.KustutaVeerg();
                }
            }
        }
        private void LisaRidaÜksus_Click(object Sender,EventArgs e)
        {
            //
            // Aktiiv on ülesande aken
            //
            if (this.ActiveMdiChild != null)
            {
                if (this.ActiveMdiChild.GetType() == typeof(Ülesanne))
                {
                    (this.ActiveMdiChild as Ülesanne).m_cÜmbris.LisaRida();
                }
            }
        }
        private void LisaVeergÜksus_Click(object Sender,EventArgs e)
        {
            //
            // Aktiiv on ülesande aken
            //
            if (this.ActiveMdiChild != null)
            {
                if (this.ActiveMdiChild.GetType() == typeof(Ülesanne))
                {
                    (this.ActiveMdiChild as Ülesanne).m_cÜmbris.LisaVeerg();
                }
            }
        }
        private void ElementAutosuurusÜksus_Click(object Sender,EventArgs e)
        {
            //
            // Aktiiv on ülesande aken
            //
            if (this.ActiveMdiChild != null)
            {
                if (this.ActiveMdiChild.GetType() == typeof(Ülesanne))
                {
                    (this.ActiveMdiChild as Ülesanne).m_cÜmbris.ElementAutosuurus();
                }
            }
        }
        private void HorisontaalJoondusÜksus_Click(object Sender,EventArgs e)
        {
            //
            // Aktiiv on ülesande aken
            //
            if (this.ActiveMdiChild != null)
            {
                if (this.ActiveMdiChild.GetType() == typeof(Ülesanne))
                {
                    (this.ActiveMdiChild as Ülesanne).m_cÜmbris.HorisontaalJoondusDialoog();
                }
            }
        }
        private void AutosuurusÜksus_Click(object Sender,EventArgs e)
        {
            //
            // Aktiiv on ülesande aken
            //
            if (this.ActiveMdiChild != null)
            {
                if (this.ActiveMdiChild.GetType() == typeof(Ülesanne))
                {
                    (this.ActiveMdiChild as Ülesanne).m_cÜmbris.AutosuurusÜksusDialoog();
                }
            }
        }
        private void MuudaTekstÜksus_Click(object Sender,EventArgs e)
        {
            //
            // Aktiiv on ülesande aken
            //
            if (this.ActiveMdiChild != null)
            {
                if (this.ActiveMdiChild.GetType() == typeof(Ülesanne))
                {
                    (this.ActiveMdiChild as Ülesanne).m_cÜmbris.MuudaTekstDialoog();
                }
            }
        }
        private void KujundOmadused_Click(object Sender,EventArgs e)
        {
            //
            // Aktiiv on ülesande aken
            //
            if (this.ActiveMdiChild != null)
            {
                if (this.ActiveMdiChild.GetType() == typeof(Ülesanne))
                {
                    (this.ActiveMdiChild as Ülesanne).m_cÜmbris.KujundOmadusedDialoog();
                }
            }
        }
        private void PaigutusÜksus2_Click(object Sender,EventArgs e)
        {
            //
            // Aktiiv on ülesande aken
            //
            if (this.ActiveMdiChild != null)
            {
                if (this.ActiveMdiChild.GetType() == typeof(Ülesanne))
                {
                    (this.ActiveMdiChild as Ülesanne).m_cÜmbris.PaigutusÜksus2Dialoog();
                }
            }
        }
        private void ServTäidisÜksus_Click(object Sender,EventArgs e)
        {
            //
            // Aktiiv on ülesande aken
            //
            if (this.ActiveMdiChild != null)
            {
                if (this.ActiveMdiChild.GetType() == typeof(Ülesanne))
                {
                    (this.ActiveMdiChild as Ülesanne).m_cÜmbris.ServTäidisDialoog();
                }
            }
        }
        private void PaigutusÜksus_Click(object Sender,EventArgs e)
        {
            //
            // Aktiiv on ülesande aken
            //
            if (this.ActiveMdiChild != null)
            {
                if (this.ActiveMdiChild.GetType() == typeof(Ülesanne))
                {
                    (this.ActiveMdiChild as Ülesanne).m_cÜmbris.PaigutusSuurusDialoog();
                }
            }
        }
        private void AsustaStandardRiba()
        {
            ToolStripButton cNupp;
            m_cStandardRiba.ImageScalingSize = new Size(16,16);
            //
            // Uus
            //
            cNupp = new ToolStripButton();
            cNupp.Padding = new Padding(3);
            cNupp.ToolTipText = "Uus ülesanne";
            cNupp.Image = Resources.uus;
            cNupp.ImageTransparentColor = Color.FromArgb(255,255,255);
            m_cStandardRiba.Items.Add(cNupp);
            cNupp.Click += new System.EventHandler(this.CNuppUus_Click);
            //
            // Ava
            //
            cNupp = new ToolStripButton();
            cNupp.Padding = new Padding(3);
            cNupp.ToolTipText = "Dokumendi avamine";
            cNupp.Image = Resources.ava;
            cNupp.ImageTransparentColor = Color.FromArgb(255,255,255);
            m_cStandardRiba.Items.Add(cNupp);
            cNupp.Click += new System.EventHandler(this.CNuppAva_Click);
            m_cStandardRiba.Items.Add(new ToolStripSeparator());
            //
            // Salvesta
            //
            cNupp = new ToolStripButton();
            cNupp.Padding = new Padding(3);
            cNupp.ToolTipText = "Dokumendi salvestamine";
            cNupp.Image = Resources.salvesta;
            cNupp.ImageTransparentColor = Color.FromArgb(255,255,255);
            m_cStandardRiba.Items.Add(cNupp);
            cNupp.Click += new System.EventHandler(this.CNuppSalvesta_Click);
            m_cStandardRiba.Items.Add(new ToolStripSeparator());
            //
            // Prindi
            //
            cNupp = new ToolStripButton();
            cNupp.Padding = new Padding(3);
            cNupp.ToolTipText = "Dokumendi printimine";
            cNupp.Image = Resources.prindi;
            cNupp.ImageTransparentColor = Color.FromArgb(255,255,255);
            m_cStandardRiba.Items.Add(cNupp);
            cNupp.Click += new System.EventHandler(this.CNuppPrindi_Click);
            //
            // Prindi eelvaade
            //
            cNupp = new ToolStripButton();
            cNupp.Padding = new Padding(3);
            cNupp.ToolTipText = "Prindi eelvaade";
            cNupp.Image = Resources.eelvaade;
            cNupp.ImageTransparentColor = Color.FromArgb(255,255,255);
            m_cStandardRiba.Items.Add(cNupp);
            cNupp.Click += new System.EventHandler(this.CNuppPrindiEelvaade_Click);
            m_cStandardRiba.Items.Add(new ToolStripSeparator());
            //
            // TagasiVõtma
            //
            cNupp = new ToolStripButton();
            cNupp.Padding = new Padding(3);
            cNupp.ToolTipText = "Tagasi võtma";
            cNupp.Image = Resources.tagasiVõtma;
            cNupp.ImageTransparentColor = Color.FromArgb(255,255,255);
            m_cStandardRiba.Items.Add(cNupp);
            cNupp.Click += new System.EventHandler(this.CNuppTagasiVõtma_Click);
            //
            // UuestiTegema
            //
            cNupp = new ToolStripButton();
            cNupp.Padding = new Padding(3);
            cNupp.ToolTipText = "Uuesti tegama";
            cNupp.Image = Resources.uuestiTegema;
            cNupp.ImageTransparentColor = Color.FromArgb(255,255,255);
            m_cStandardRiba.Items.Add(cNupp);
            cNupp.Click += new System.EventHandler(this.CNuppUuestiTegema_Click);
            m_cStandardRiba.Items.Add(new ToolStripSeparator());
            //
            // Zoomlabel
            //
            ToolStripLabel cLabel = new ToolStripLabel("Suumi:");
            m_cStandardRiba.Items.Add(cLabel);
            //
            // Zoomboks
            //
            LiitBoks cLiitBoks = new LiitBoks();
            cLiitBoks.AutoSize = false;
            cLiitBoks.Width = 60;
            cLiitBoks.ToolTipText = "Suumi";

            cLiitBoks.Items.Add("10%");
            cLiitBoks.Items.Add("20%");
            cLiitBoks.Items.Add("40%");
            cLiitBoks.Items.Add("60%");
            cLiitBoks.Items.Add("80%");
            cLiitBoks.Items.Add("100%");
            cLiitBoks.Items.Add("140%");
            cLiitBoks.Items.Add("200%");
            cLiitBoks.Items.Add("400%");

            cLiitBoks.ToolTipText = "Suumimine";

            m_cStandardRiba.Items.Add(cLiitBoks);
            cLiitBoks.LiitKlikkida += new LiitKlikkidaSündmus(CSuumiLiitboks_LiitKlikkida);

            m_cStandardRiba.Items.Add(new ToolStripSeparator());
            //
            // Lõika
            //
            cNupp = new ToolStripButton();
            cNupp.Padding = new Padding(3);
            cNupp.ToolTipText = "Lõikelauda lõikamine";
            cNupp.Image = Resources.lõika;
            cNupp.ImageTransparentColor = Color.FromArgb(255,255,255);
            m_cStandardRiba.Items.Add(cNupp);
            cNupp.Click += new System.EventHandler(this.CNuppLõika_Click);
            //
            // Kopeeri
            //
            cNupp = new ToolStripButton();
            cNupp.Padding = new Padding(3);
            cNupp.ToolTipText = "Lõikelauda kopeerimine";
            cNupp.Image = Resources.kopeeri;
            cNupp.ImageTransparentColor = Color.FromArgb(255,255,255);
            m_cStandardRiba.Items.Add(cNupp);
            cNupp.Click += new System.EventHandler(this.CNuppKopeeri_Click);
            //
            // Kleebi
            //
            cNupp = new ToolStripButton();
            cNupp.Padding = new Padding(3);
            cNupp.ToolTipText = "Lõikelauast kleepimine";
            cNupp.Image = Resources.kleebi;
            cNupp.ImageTransparentColor = Color.FromArgb(255,255,255);
            m_cStandardRiba.Items.Add(cNupp);
            cNupp.Click += new System.EventHandler(this.CNuppKleebi_Click);
            m_cStandardRiba.Items.Add(new ToolStripSeparator());
            //
            // Pii
            //
            cNupp = new ToolStripButton();
            cNupp.Padding = new Padding(3);
            cNupp.ToolTipText = "Kuva sümbolid";
            cNupp.Image = Resources.pii;
            cNupp.ImageTransparentColor = Color.FromArgb(255,255,255);
            m_cStandardRiba.Items.Add(cNupp);
            cNupp.Click += new System.EventHandler(this.CNuppPii_Click);
        }
        private void CNuppPii_Click(object Sender,EventArgs e)
        {
            //
            // Aktiiv on ülesande aken
            //
            if (this.ActiveMdiChild != null)
            {
                if (this.ActiveMdiChild.GetType() == typeof(Ülesanne))
                {
                    (this.ActiveMdiChild as Ülesanne).m_cÜmbris.KuvaSümbolid();
                }
            }
        }
        private void CNuppKleebi_Click(object Sender,EventArgs e)
        {
            //
            // Aktiiv on ülesande aken
            //
            if (this.ActiveMdiChild != null)
            {
                if (this.ActiveMdiChild.GetType() == typeof(Ülesanne))
                {
                    (this.ActiveMdiChild as Ülesanne).m_cÜmbris.RedigeeriKleebi();
                }
            }
        }
        private void CNuppKopeeri_Click(object Sender,EventArgs e)
        {
            //
            // Aktiiv on ülesande aken
            //
            if (this.ActiveMdiChild != null)
            {
                if (this.ActiveMdiChild.GetType() == typeof(Ülesanne))
                {
                    (this.ActiveMdiChild as Ülesanne).m_cÜmbris.RedigeeriKopeeri();
                }
            }
        }
        private void CNuppLõika_Click(object Sender,EventArgs e)
        {
            //
            // Aktiiv on ülesande aken
            //
            if (this.ActiveMdiChild != null)
            {
                if (this.ActiveMdiChild.GetType() == typeof(Ülesanne))
                {
                    (this.ActiveMdiChild as Ülesanne).m_cÜmbris.RedigeeriLõika();
                }
            }
        }
        private void CNuppPrindiEelvaade_Click(object Sender,EventArgs e)
        {
            // Mono's preview keeps a controller that Fail → Prindi… left, and prints to it.
            m_PrintDokument.PrintController = new StandardPrintController();
            m_PrintiEelvaadeDlg.Document = m_PrintDokument;
            m_PrintiEelvaadeDlg.ShowDialog();
        }
        private void CNuppPrindi_Click(object Sender,EventArgs e)
        {
            // Mono's print dialog wraps the controller it finds, the preview's one too.
            m_PrintDokument.PrintController = new StandardPrintController();
            m_PrintDlg.Document = m_PrintDokument;
            if (m_PrintDlg.ShowDialog() == DialogResult.OK)
            {
                m_PrintDokument.Print();
            }
        }
        private void CNuppSalvesta_Click(object Sender,EventArgs e)
        {
            //
            // Aktiiv on ülesande aken
            //
            if (this.ActiveMdiChild != null)
            {
                if (this.ActiveMdiChild.GetType() == typeof(Ülesanne))
                {
                    //
                    // Ülesande akna failinimi puudub
                    //
                    if ((this.ActiveMdiChild as Ülesanne).m_cÜmbris.m_strFailinimi == "")
                    {
                        SaveFileDialog cDialoog = new SaveFileDialog();
                        //
                        // Algseteks
                        //
                        cDialoog.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
                        cDialoog.Filter = "MFÜ failid (*.mfu)|*.mfu|Kõik failid (*.*)|*.*";
                        cDialoog.FilterIndex = 1;
                        cDialoog.FileName = "ülesanne1.mfu";
                        if (cDialoog.ShowDialog() == DialogResult.OK)
                        {
                            string strFailiNimi = cDialoog.FileName;
                            (this.ActiveMdiChild as Ülesanne).m_cÜmbris.Salvesta(strFailiNimi);
                        }
                        cDialoog.Dispose();
                    }
                    else
                    {
                        (this.ActiveMdiChild as Ülesanne).m_cÜmbris.Salvesta((this.ActiveMdiChild as Ülesanne).m_cÜmbris.m_strFailinimi);
                    }
                }
            }
        }
        private void CNuppAva_Click(object Sender,EventArgs e)
        {
            OpenFileDialog cDialoog = new OpenFileDialog();
            //
            // Algseteks
            //
            cDialoog.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            cDialoog.Filter = "MFÜ failid (*.mfu)|*.mfu|Kõik failid (*.*)|*.*";
            cDialoog.FilterIndex = 1;
            cDialoog.FileName = "ülesanne1.mfu";
            if (cDialoog.ShowDialog() == DialogResult.OK)
            {
                Ülesanne cAken = new Ülesanne(this);
                cAken.MdiParent = this;
                Size cSize = this.ClientSize;
                cAken.Width = cSize.Width - (10 + m_cVasakPaneel.Width + m_cParemPaneel.Width);
                cAken.Height = cSize.Height - (10 + m_cÜlaPaneel.Height + m_cAlaPaneel.Height + m_cOlekuriba.Height);
                cAken.Show();
                cAken.m_cÜmbris.AvaFail(cDialoog.FileName);
            }
            cDialoog.Dispose();
        }
        private void CNuppUus_Click(object Sender,EventArgs e)
        {
            Ülesanne cAken = new Ülesanne(this);
            cAken.MdiParent = this;
            Size cSize = this.ClientSize;
            cAken.Width = cSize.Width - (10 + m_cVasakPaneel.Width + m_cParemPaneel.Width);
            cAken.Height = cSize.Height - (10 + m_cÜlaPaneel.Height + m_cAlaPaneel.Height + m_cOlekuriba.Height);
            cAken.Show();
        }
        private void CSuumiLiitboks_LiitKlikkida(string strVäärtus)
        {
            int nSuum;
            
            try
            {
                //
                // Protsendimärki sees
                //
                if ((strVäärtus.Last()) == '%')
                {
                    strVäärtus = strVäärtus.Substring(0,strVäärtus.Length - 1);
                }
                nSuum = int.Parse(strVäärtus);
                
                if ((nSuum >= 10) && (nSuum <= 400))
                {
                    //
                    // Aktiiv on ülesande aken
                    //
                    if (this.ActiveMdiChild != null)
                    {
                        if (this.ActiveMdiChild.GetType() == typeof(Ülesanne))
                        {
                            (this.ActiveMdiChild as Ülesanne).m_cÜmbris.Suumi(nSuum);
                        }
                    }
                }
                else
                {
                    MessageBox.Show("Suum 10 - 400!");
                }
            }
            catch
            {
                MessageBox.Show("Täisarv reguleerib!");
            }
        }
        private void CNuppUuestiTegema_Click(object Sender,EventArgs e)
        {
            //
            // Aktiiv on ülesande aken
            //
            if (this.ActiveMdiChild != null)
            {
                if (this.ActiveMdiChild.GetType() == typeof(Ülesanne))
                {
                    Point cAsukoht = new Point();
                    Rectangle cReg = (Sender as ToolStripButton).Bounds;
                    cAsukoht.Offset(cReg.Left,cReg.Bottom);
                    (this.ActiveMdiChild as Ülesanne).m_cÜmbris.UuestiTegemaLoend(cAsukoht,m_cStandardRiba);
                }
            }
        }
        private void CNuppTagasiVõtma_Click(object Sender,EventArgs e)
        {
            //
            // Aktiiv on ülesande aken
            //
            if (this.ActiveMdiChild != null)
            {
                if (this.ActiveMdiChild.GetType() == typeof(Ülesanne))
                {
                    Point cAsukoht = new Point();
                    Rectangle cReg = (Sender as ToolStripButton).Bounds;
                    cAsukoht.Offset(cReg.Left,cReg.Bottom);
                    (this.ActiveMdiChild as Ülesanne).m_cÜmbris.TagasiVõtmaLoend(cAsukoht,m_cStandardRiba);
                }
            }
        }

        private void AsustaVormingRiba()
        {
            ToolStripButton cNupp;
            m_cVormingRiba.ImageScalingSize = new Size(16,16);
            //
            // Kirjatüüp
            //
            LiitBoks cLiitBoks = new LiitBoks();
            cLiitBoks.AutoSize = false;
            cLiitBoks.Width = 220;
            cLiitBoks.ToolTipText = "Fondi nimi";
            System.Drawing.Text.InstalledFontCollection cFondid = new System.Drawing.Text.InstalledFontCollection();

            foreach (FontFamily cKirjatüüp in cFondid.Families)
            {
                cLiitBoks.Items.Add(cKirjatüüp.Name);
            }
            
            m_cVormingRiba.Items.Add(cLiitBoks);
            cLiitBoks.LiitKlikkida += new LiitKlikkidaSündmus(CFondidLiitboks_LiitKlikkida);
            //
            // Suurus
            //
            cLiitBoks = new LiitBoks();
            cLiitBoks.AutoSize = false;
            cLiitBoks.Width = 50;
            cLiitBoks.ToolTipText = "Fondi suurus";
            cLiitBoks.Items.Add("8");
            cLiitBoks.Items.Add("9");
            cLiitBoks.Items.Add("10");
            cLiitBoks.Items.Add("11");
            cLiitBoks.Items.Add("12");
            cLiitBoks.Items.Add("14");
            cLiitBoks.Items.Add("16");
            cLiitBoks.Items.Add("18");
            cLiitBoks.Items.Add("22");
            cLiitBoks.Items.Add("20");
            cLiitBoks.Items.Add("24");
            cLiitBoks.Items.Add("26");
            cLiitBoks.Items.Add("28");
            cLiitBoks.Items.Add("36");
            cLiitBoks.Items.Add("48");
            cLiitBoks.Items.Add("72");
            m_cVormingRiba.Items.Add(cLiitBoks);
            cLiitBoks.LiitKlikkida += new LiitKlikkidaSündmus(CSuurusedLiitboks_LiitKlikkida);
            m_cVormingRiba.Items.Add(new ToolStripSeparator());
            //
            // Paks
            //
            cNupp = new ToolStripButton();
            cNupp.Padding = new Padding(3);
            cNupp.ToolTipText = "Paks kiri";
            cNupp.Image = Resources.paks;
            cNupp.ImageTransparentColor = Color.FromArgb(255,255,255);
            m_cVormingRiba.Items.Add(cNupp);
            cNupp.Click += new System.EventHandler(this.CNuppPaks_Click);
            //
            // Kaldkiri
            //
            cNupp = new ToolStripButton();
            cNupp.Padding = new Padding(3);
            cNupp.ToolTipText = "Kaldkiri";
            cNupp.Image = Resources.kaldkiri;
            cNupp.ImageTransparentColor = Color.FromArgb(255,255,255);
            m_cVormingRiba.Items.Add(cNupp);
            cNupp.Click += new System.EventHandler(this.CNuppKaldkiri_Click);
            //
            // Allakriisutatud
            //
            cNupp = new ToolStripButton();
            cNupp.Padding = new Padding(3);
            cNupp.ToolTipText = "Allakriisutatud kiri";
            cNupp.Image = Resources.allakriipsutama;
            cNupp.ImageTransparentColor = Color.FromArgb(255,255,255);
            m_cVormingRiba.Items.Add(cNupp);
            cNupp.Click += new System.EventHandler(this.CNuppAllakriipsutama_Click);
            //
            // Läbikriisutatud
            //
            cNupp = new ToolStripButton();
            cNupp.Padding = new Padding(3);
            cNupp.ToolTipText = "Läbikriisutatud kiri";
            cNupp.Image = Resources.läbikriipsutama;
            cNupp.ImageTransparentColor = Color.FromArgb(255,255,255);
            m_cVormingRiba.Items.Add(cNupp);
            cNupp.Click += new System.EventHandler(this.CNuppLäbikriipsutama_Click);
            m_cVormingRiba.Items.Add(new ToolStripSeparator());
            //
            // Ülaindeks
            //
            cNupp = new ToolStripButton();
            cNupp.Padding = new Padding(3);
            cNupp.ToolTipText = "Ülaindeks kiri";
            cNupp.Image = Resources.ülaindeks;
            cNupp.ImageTransparentColor = Color.FromArgb(255,255,255);
            m_cVormingRiba.Items.Add(cNupp);
            cNupp.Click += new System.EventHandler(this.CNuppÜlaindeks_Click);
            //
            // Alaindeks
            //
            cNupp = new ToolStripButton();
            cNupp.Padding = new Padding(3);
            cNupp.ToolTipText = "Alaindeks kiri";
            cNupp.Image = Resources.alaindeks;
            cNupp.ImageTransparentColor = Color.FromArgb(255,255,255);
            m_cVormingRiba.Items.Add(cNupp);
            cNupp.Click += new System.EventHandler(this.CNuppAlaindeks_Click);
            m_cVormingRiba.Items.Add(new ToolStripSeparator());
            //
            // Vasak joondus
            //
            cNupp = new ToolStripButton();
            cNupp.Padding = new Padding(3);
            cNupp.ToolTipText = "Vasak joondus";
            cNupp.Image = Resources.vasakul;
            cNupp.ImageTransparentColor = Color.FromArgb(255,255,255);
            m_cVormingRiba.Items.Add(cNupp);
            cNupp.Click += new System.EventHandler(this.CNuppVasakJoondus_Click);
            //
            // Keskele joondus
            //
            cNupp = new ToolStripButton();
            cNupp.Padding = new Padding(3);
            cNupp.ToolTipText = "Keskele joondus";
            cNupp.Image = Resources.keskel;
            cNupp.ImageTransparentColor = Color.FromArgb(255,255,255);
            m_cVormingRiba.Items.Add(cNupp);
            cNupp.Click += new System.EventHandler(this.CNuppKeskeleJoondus_Click);
            //
            // Parem joondus
            //
            cNupp = new ToolStripButton();
            cNupp.Padding = new Padding(3);
            cNupp.ToolTipText = "Parem joondus";
            cNupp.Image = Resources.paremal;
            cNupp.ImageTransparentColor = Color.FromArgb(255,255,255);
            m_cVormingRiba.Items.Add(cNupp);
            cNupp.Click += new System.EventHandler(this.CNuppParemJoondus_Click);
            //
            // Rööp joondus
            //
            cNupp = new ToolStripButton();
            cNupp.Padding = new Padding(3);
            cNupp.ToolTipText = "Rööp joondus";
            cNupp.Image = Resources.rööp;
            cNupp.ImageTransparentColor = Color.FromArgb(255,255,255);
            m_cVormingRiba.Items.Add(cNupp);
            cNupp.Click += new System.EventHandler(this.CNuppRööpJoondus_Click);
            m_cVormingRiba.Items.Add(new ToolStripSeparator());
            //
            // Kirjavärv
            //
            cNupp = new ToolStripButton();
            cNupp.Padding = new Padding(3);
            cNupp.ToolTipText = "Kirjavärv";
            cNupp.Image = Resources.kirjavärv;
            cNupp.ImageTransparentColor = Color.FromArgb(255,255,255);
            m_cVormingRiba.Items.Add(cNupp);
            cNupp.Click += new System.EventHandler(this.CNuppKirjavärv_Click);
            //
            // Täidis
            //
            cNupp = new ToolStripButton();
            cNupp.Padding = new Padding(3);
            cNupp.ToolTipText = "Esiletõst";
            cNupp.Image = Resources.täida;
            cNupp.ImageTransparentColor = Color.FromArgb(255,255,255);
            m_cVormingRiba.Items.Add(cNupp);
            cNupp.Click += new System.EventHandler(this.CNuppEsiletõst_Click);
            m_cVormingRiba.Items.Add(new ToolStripSeparator());
            //
            // Täpploend
            //
            cNupp = new ToolStripButton();
            cNupp.Padding = new Padding(3);
            cNupp.ToolTipText = "Täpp loend";
            cNupp.Image = Resources.täpp;
            cNupp.ImageTransparentColor = Color.FromArgb(255,255,255);
            m_cVormingRiba.Items.Add(cNupp);
            cNupp.Click += new System.EventHandler(this.CNuppTäpp_Click);
            //
            // Numberloend
            //
            cNupp = new ToolStripButton();
            cNupp.Padding = new Padding(3);
            cNupp.ToolTipText = "Number loend";
            cNupp.Image = Resources.number;
            cNupp.ImageTransparentColor = Color.FromArgb(255,255,255);
            m_cVormingRiba.Items.Add(cNupp);
            cNupp.Click += new System.EventHandler(this.CNuppNumber_Click);
            //
            // Fondi suurus suurendamine
            //
            m_cVormingRiba.Items.Add(new ToolStripSeparator());

            cNupp = new ToolStripButton();
            cNupp.Padding = new Padding(3);
            cNupp.ToolTipText = "Fondi suuruse suurendamine";
            cNupp.Image = Resources.suurenda;
            cNupp.ImageTransparentColor = Color.FromArgb(255,255,255);
            m_cVormingRiba.Items.Add(cNupp);
            cNupp.Click += new System.EventHandler(this.CNuppSuurenda_Click);
            //
            // Fondi suuruse vähendamine
            //
            cNupp = new ToolStripButton();
            cNupp.Padding = new Padding(3);
            cNupp.ToolTipText = "Fondi suuruse vähendamine";
            cNupp.Image = Resources.vähenda;
            cNupp.ImageTransparentColor = Color.FromArgb(255,255,255);
            m_cVormingRiba.Items.Add(cNupp);
            cNupp.Click += new System.EventHandler(this.CNuppVähenda_Click);
        }
        private void CNuppVähenda_Click(object Sender,EventArgs e)
        {
            //
            // Aktiiv on ülesande aken
            //
            if (this.ActiveMdiChild != null)
            {
                if (this.ActiveMdiChild.GetType() == typeof(Ülesanne))
                {
                    (this.ActiveMdiChild as Ülesanne).m_cÜmbris.VormingVähendaFont();
                }
            }
        }
        private void CNuppSuurenda_Click(object Sender,EventArgs e)
        {
            //
            // Aktiiv on ülesande aken
            //
            if (this.ActiveMdiChild != null)
            {
                if (this.ActiveMdiChild.GetType() == typeof(Ülesanne))
                {
                    (this.ActiveMdiChild as Ülesanne).m_cÜmbris.VormingSuurendaFont();
                }
            }
        }
        private void CNuppNumber_Click(object Sender,EventArgs e)
        {
            //
            // Aktiiv on ülesande aken
            //
            if (this.ActiveMdiChild != null)
            {
                if (this.ActiveMdiChild.GetType() == typeof(Ülesanne))
                {
                    (this.ActiveMdiChild as Ülesanne).m_cÜmbris.VormingNumber();
                }
            }
        }
        private void CNuppTäpp_Click(object Sender,EventArgs e)
        {
            //
            // Aktiiv on ülesande aken
            //
            if (this.ActiveMdiChild != null)
            {
                if (this.ActiveMdiChild.GetType() == typeof(Ülesanne))
                {
                    (this.ActiveMdiChild as Ülesanne).m_cÜmbris.VormingTäpp();
                }
            }
        }
        private void CNuppEsiletõst_Click(object Sender,EventArgs e)
        {
            //
            // Aktiiv on ülesande aken
            //
            if (this.ActiveMdiChild != null)
            {
                if (this.ActiveMdiChild.GetType() == typeof(Ülesanne))
                {
                    Point cAsukoht = new Point();
                    Rectangle cReg = (Sender as ToolStripButton).Bounds;
                    cAsukoht.Offset(cReg.Left,cReg.Bottom);
                    (this.ActiveMdiChild as Ülesanne).m_cÜmbris.VormingEsiletõst(cAsukoht,m_cVormingRiba);
                }
            }
        }
        private void CNuppKirjavärv_Click(object Sender,EventArgs e)
        {
            //
            // Aktiiv on ülesande aken
            //
            if (this.ActiveMdiChild != null)
            {
                if (this.ActiveMdiChild.GetType() == typeof(Ülesanne))
                {
                    Point cAsukoht = new Point();
                    Rectangle cReg = (Sender as ToolStripButton).Bounds;
                    cAsukoht.Offset(cReg.Left,cReg.Bottom);
                    (this.ActiveMdiChild as Ülesanne).m_cÜmbris.VormingKirjavärv(cAsukoht,m_cVormingRiba);
                }
            }
        }
        private void CSuurusedLiitboks_LiitKlikkida(string strVäärtus)
        {
            //
            // Aktiiv on ülesande aken
            //
            if (this.ActiveMdiChild != null)
            {
                if (this.ActiveMdiChild.GetType() == typeof(Ülesanne))
                {
                    (this.ActiveMdiChild as Ülesanne).m_cÜmbris.VormingSuurus(strVäärtus);
                }
            }
        }
        private void CFondidLiitboks_LiitKlikkida(string strVäärtus)
        {
            //
            // Aktiiv on ülesande aken
            //
            if (this.ActiveMdiChild != null)
            {
                if (this.ActiveMdiChild.GetType() == typeof(Ülesanne))
                {
                    (this.ActiveMdiChild as Ülesanne).m_cÜmbris.VormingKirjatüüp(strVäärtus);
                }
            }
        }
        private void CNuppRööpJoondus_Click(object Sender,EventArgs e)
        {
            //
            // Aktiiv on ülesande aken
            //
            if (this.ActiveMdiChild != null)
            {
                if (this.ActiveMdiChild.GetType() == typeof(Ülesanne))
                {
                    (this.ActiveMdiChild as Ülesanne).m_cÜmbris.VormingRööp();
                }
            }
        }
        private void CNuppParemJoondus_Click(object Sender,EventArgs e)
        {
            //
            // Aktiiv on ülesande aken
            //
            if (this.ActiveMdiChild != null)
            {
                if (this.ActiveMdiChild.GetType() == typeof(Ülesanne))
                {
                    (this.ActiveMdiChild as Ülesanne).m_cÜmbris.VormingParem();
                }
            }
        }
        private void CNuppKeskeleJoondus_Click(object Sender,EventArgs e)
        {
            //
            // Aktiiv on ülesande aken
            //
            if (this.ActiveMdiChild != null)
            {
                if (this.ActiveMdiChild.GetType() == typeof(Ülesanne))
                {
                    (this.ActiveMdiChild as Ülesanne).m_cÜmbris.VormingKeskele();
                }
            }
        }
        private void CNuppVasakJoondus_Click(object Sender,EventArgs e)
        {
            //
            // Aktiiv on ülesande aken
            //
            if (this.ActiveMdiChild != null)
            {
                if (this.ActiveMdiChild.GetType() == typeof(Ülesanne))
                {
                    (this.ActiveMdiChild as Ülesanne).m_cÜmbris.VormingVasak();
                }
            }
        }
        private void CNuppAlaindeks_Click(object Sender,EventArgs e)
        {
            //
            // Aktiiv on ülesande aken
            //
            if (this.ActiveMdiChild != null)
            {
                if (this.ActiveMdiChild.GetType() == typeof(Ülesanne))
                {
                    (this.ActiveMdiChild as Ülesanne).m_cÜmbris.VormingAlaindeks();
                }
            }
        }
        private void CNuppÜlaindeks_Click(object Sender,EventArgs e)
        {
            //
            // Aktiiv on ülesande aken
            //
            if (this.ActiveMdiChild != null)
            {
                if (this.ActiveMdiChild.GetType() == typeof(Ülesanne))
                {
                    (this.ActiveMdiChild as Ülesanne).m_cÜmbris.VormingÜlaindeks();
                }
            }
        }
        private void CNuppLäbikriipsutama_Click(object Sender,EventArgs e)
        {
            //
            // Aktiiv on ülesande aken
            //
            if (this.ActiveMdiChild != null)
            {
                if (this.ActiveMdiChild.GetType() == typeof(Ülesanne))
                {
                    (this.ActiveMdiChild as Ülesanne).m_cÜmbris.VormingLäbikriipsutama();
                }
            }
        }
        private void CNuppAllakriipsutama_Click(object Sender,EventArgs e)
        {
            //
            // Aktiiv on ülesande aken
            //
            if (this.ActiveMdiChild != null)
            {
                if (this.ActiveMdiChild.GetType() == typeof(Ülesanne))
                {
                    (this.ActiveMdiChild as Ülesanne).m_cÜmbris.VormingAllakriipsutama();
                }
            }
        }
        private void CNuppKaldkiri_Click(object Sender,EventArgs e)
        {
            //
            // Aktiiv on ülesande aken
            //
            if (this.ActiveMdiChild != null)
            {
                if (this.ActiveMdiChild.GetType() == typeof(Ülesanne))
                {
                    (this.ActiveMdiChild as Ülesanne).m_cÜmbris.VormingKaldkiri();
                }
            }
        }
        private void CNuppPaks_Click(object Sender,EventArgs e)
        {
            //
            // Aktiiv on ülesande aken
            //
            if (this.ActiveMdiChild != null)
            {
                if (this.ActiveMdiChild.GetType() == typeof(Ülesanne))
                {
                    (this.ActiveMdiChild as Ülesanne).m_cÜmbris.VormingPaks();
                }
            }
        }
        private void AsustaMenüüriba()
        {
            //
            //
            // Fail
            //
            //

            ToolStripMenuItem cMenüü = new ToolStripMenuItem("&Fail");
            cMenüü.Name = "FAIL";
            ToolStripMenuItem cElement;
            //
            // Uus
            //
            cElement = new ToolStripMenuItem("&Uus");
            cMenüü.DropDownItems.Add(cElement);
            cElement.Click += new System.EventHandler(this.FailUusÜksus_Click);
            //
            // Ava
            //
            cElement = new ToolStripMenuItem("&Ava...");
            cMenüü.DropDownItems.Add(cElement);
            cElement.Click += new System.EventHandler(this.FailAvaÜksus_Click);
            cMenüü.DropDownItems.Add(new ToolStripSeparator());
            //
            // Salvesta
            //
            cElement = new ToolStripMenuItem("&Salvesta");
            cMenüü.DropDownItems.Add(cElement);
            cElement.Click += new System.EventHandler(this.FailSalvestaÜksus_Click);
            //
            // SalvestaNimega...
            //
            cElement = new ToolStripMenuItem("Salvesta &nimega...");
            cMenüü.DropDownItems.Add(cElement);
            cElement.Click += new System.EventHandler(this.FailSalvestaNimegaÜksus_Click);
            cMenüü.DropDownItems.Add(new ToolStripSeparator());
            //
            // Prindi...
            //
            cElement = new ToolStripMenuItem("&Prindi...");
            cMenüü.DropDownItems.Add(cElement);
            cElement.Click += new System.EventHandler(this.FailPrindiÜksus_Click);
            //
            // PrindiEelvaade
            //
            cElement = new ToolStripMenuItem("&Prindi eelvaade");
            cMenüü.DropDownItems.Add(cElement);
            cElement.Click += new System.EventHandler(this.FailPrindiEelvaadeÜksus_Click);
            cMenüü.DropDownItems.Add(new ToolStripSeparator());
            //
            // LeheküljeHäälestus...
            //
            cElement = new ToolStripMenuItem("&Lehekülje häälestus...");
            cMenüü.DropDownItems.Add(cElement);
            cElement.Click += new System.EventHandler(this.FailLeheküljeHäälestusÜksus_Click);
            cMenüü.DropDownItems.Add(new ToolStripSeparator());
            //
            // Välju
            //
            cElement = new ToolStripMenuItem("&Välju");
            cMenüü.DropDownItems.Add(cElement);
            cElement.Click += new System.EventHandler(this.FailVäljuÜksus_Click);
            m_cMenüüriba.Items.Add(cMenüü);
            //
            //
            // Redigeeri
            //
            //

            cMenüü = new ToolStripMenuItem("&Redigeeri");
            cMenüü.Name = "REDIGEERI";
            //
            // TagasiVõtma
            //
            cElement = new ToolStripMenuItem("&Tagasi võtma");
            cMenüü.DropDownItems.Add(cElement);
            cElement.Click += new System.EventHandler(this.RedigeeriTagasiVõtmaÜksus_Click);
            //
            // UuestiTegema
            //
            cElement = new ToolStripMenuItem("&Uuesti tegema");
            cMenüü.DropDownItems.Add(cElement);
            cElement.Click += new System.EventHandler(this.RedigeeriUuestiTegemaÜksus_Click);
            cMenüü.DropDownItems.Add(new ToolStripSeparator());
            //
            // Lõika
            //
            cElement = new ToolStripMenuItem("&Lõika");
            cElement.ShortcutKeys = (Keys.Control | Keys.X);
            cMenüü.DropDownItems.Add(cElement);
            cElement.Click += new System.EventHandler(this.LõikaÜksus_Click);
            //
            // Kopeeri
            //
            cElement = new ToolStripMenuItem("&Kopeeri");
            cElement.ShortcutKeys = (Keys.Control | Keys.Insert);
            cMenüü.DropDownItems.Add(cElement);
            cElement.Click += new System.EventHandler(this.KopeeriÜksus_Click);
            //
            // Kleebi
            //
            cElement = new ToolStripMenuItem("Kl&eebi");
            cElement.ShortcutKeys = (Keys.Shift | Keys.Insert);
            cMenüü.DropDownItems.Add(cElement);
            cElement.Click += new System.EventHandler(this.KleebiÜksus_Click);
            //
            // Kustuta
            //
            cElement = new ToolStripMenuItem("K&ustuta");
            cMenüü.DropDownItems.Add(cElement);
            cElement.Click += new System.EventHandler(this.KustutaÜksus_Click);
            cMenüü.DropDownItems.Add(new ToolStripSeparator());
            //
            // ValiKõik
            //
            cElement = new ToolStripMenuItem("&Vali kõik");
            cMenüü.DropDownItems.Add(cElement);
            cElement.Click += new System.EventHandler(this.ValiKõikÜksus_Click);
            
            m_cMenüüriba.Items.Add(cMenüü);
            cMenüü.DropDownItems.Add(new ToolStripSeparator());
            //
            // Otsi...
            //
            cElement = new ToolStripMenuItem("&Otsi...");
            cMenüü.DropDownItems.Add(cElement);
            cElement.Click += new System.EventHandler(this.OtsiÜksus_Click);
            //
            // AsendaKuva
            //
            cElement = new ToolStripMenuItem("Asen&da...");
            cMenüü.DropDownItems.Add(cElement);
            cElement.Click += new System.EventHandler(this.AsendaÜksus_Click);
            //
            //
            // Vorminda
            //
            //
            cMenüü = new ToolStripMenuItem("&Vorminda");
            cMenüü.Name = "VORMINDA";

            //
            // FONT
            //
            cElement = new ToolStripMenuItem("&Font...");
            cMenüü.DropDownItems.Add(cElement);
            cElement.Click += new System.EventHandler(this.VormindaFontÜksus_Click);
            //
            // LÕIK
            //
            cElement = new ToolStripMenuItem("&Lõik...");
            cMenüü.DropDownItems.Add(cElement);
            cElement.Click += new System.EventHandler(this.VormindaLõikÜksus_Click);
            cMenüü.DropDownItems.Add(new ToolStripSeparator());
            //
            // LOEND
            //
            cElement = new ToolStripMenuItem("L&oend...");
            cMenüü.DropDownItems.Add(cElement);
            cElement.Click += new System.EventHandler(this.VormindaLoendÜksus_Click);
            
            m_cMenüüriba.Items.Add(cMenüü);
            //
            //
            // Vaade
            //
            //
            cMenüü = new ToolStripMenuItem("Vaa&de");
            cMenüü.Name = "VAADE";
            //
            // Suumi...
            //
            cElement = new ToolStripMenuItem("&Suumi...");
            cMenüü.DropDownItems.Add(cElement);
            cElement.Click += new System.EventHandler(this.VaadeSuumiÜksus_Click);
            //
            // &Tööriistaribad
            //
            ToolStripMenuItem cAlamElement = new ToolStripMenuItem("&Tööriistaribad");
            cMenüü.DropDownItems.Add(cAlamElement);
            //
            // &Vorming
            //
            cElement = new ToolStripMenuItem("&Vorming");
            cAlamElement.DropDownItems.Add(cElement);
            cElement.Click += new System.EventHandler(this.VaadeRibadVormingÜksus_Click);
            //
            // &Standard
            //
            cElement = new ToolStripMenuItem("&Standard");
            cAlamElement.DropDownItems.Add(cElement);
            cElement.Click += new System.EventHandler(this.VaadeRibadStandardÜksus_Click);
            //
            // &Lisa
            cElement = new ToolStripMenuItem("&Lisa");
            cAlamElement.DropDownItems.Add(cElement);
            cElement.Click += new System.EventHandler(this.VaadeRibadLisaÜksus_Click);
            //
            // &Valem ja joonis
            //
            cElement = new ToolStripMenuItem("&Valem ja joonis");
            cAlamElement.DropDownItems.Add(cElement);
            cElement.Click += new System.EventHandler(this.VaadeRibadValemJoonisÜksus_Click);
            m_cMenüüriba.Items.Add(cMenüü);
            //
            //
            // Lisa
            //
            //
            cMenüü = new ToolStripMenuItem("&Lisa");
            cMenüü.Name = "LISA";
            //
            // SÜMBOL
            //
            cElement = new ToolStripMenuItem("&Sümbol...");
            cMenüü.DropDownItems.Add(cElement);
            cElement.Click += new System.EventHandler(this.LisaSümbolÜksus_Click);
            //
            // PILT
            //
            cElement = new ToolStripMenuItem("&Pilt...");
            cMenüü.DropDownItems.Add(cElement);
            cElement.Click += new System.EventHandler(this.LisaPiltÜksus_Click);
            //
            // TABEL
            //
            cElement = new ToolStripMenuItem("&Tabel...");
            cMenüü.DropDownItems.Add(cElement);
            cElement.Click += new System.EventHandler(this.LisaTabelÜksus_Click);
            //
            // TEKSTIBOKS
            //
            cElement = new ToolStripMenuItem("T&ekstiboks");
            cMenüü.DropDownItems.Add(cElement);
            cElement.Click += new System.EventHandler(this.LisaTekstiboksÜksus_Click);
            //
            // JOONIS
            //
            cElement = new ToolStripMenuItem("&Joonis");
            cMenüü.DropDownItems.Add(cElement);
            cElement.Click += new System.EventHandler(this.LisaJoonisÜksus_Click);
            //
            // VALEM
            //
            cElement = new ToolStripMenuItem("&Valem");
            cMenüü.DropDownItems.Add(cElement);
            cElement.Click += new System.EventHandler(this.LisaValemÜksus_Click);
            //
            // PEALDIS
            //
            cElement = new ToolStripMenuItem("&Pe&aldis...");
            cMenüü.DropDownItems.Add(cElement);
            cElement.Click += new System.EventHandler(this.LisaPealdisÜksus_Click);
            //
            // KUJUND
            //
            cElement = new ToolStripMenuItem("&Kujund");
            cMenüü.DropDownItems.Add(cElement);
            cElement.Click += new System.EventHandler(this.LisaKujundÜksus_Click);
            cMenüü.DropDownItems.Add(new ToolStripSeparator());
            //
            // Loend
            //
            ToolStripMenuItem cAlamElement1 = new ToolStripMenuItem("&Loend");
            //
            // TäppLoend
            //
            cElement = new ToolStripMenuItem("&Täpp");
            cAlamElement1.DropDownItems.Add(cElement);
            cElement.Click += new System.EventHandler(this.LisaLoendTäppÜksus_Click);
            //
            // NumberLoend
            //
            cElement = new ToolStripMenuItem("&Number");
            cAlamElement1.DropDownItems.Add(cElement);
            cElement.Click += new System.EventHandler(this.LisaLoendNumberÜksus_Click);
            cMenüü.DropDownItems.Add(cAlamElement1);
            m_cMenüüriba.Items.Add(cMenüü);
            //
            // Töövahendid
            //
            cMenüü = new ToolStripMenuItem("&Töövahendid");
            cMenüü.Name = "TÖÖVAHENDID";
            m_cMenüüriba.Items.Add(cMenüü);
            //
            // Abi
            //
            cMenüü = new ToolStripMenuItem("&Abi");
            cMenüü.Name = "ABI";
            //
            // AbiTeemad
            //
            cElement = new ToolStripMenuItem("&Abi");
            cMenüü.DropDownItems.Add(cElement);
            cElement.Click += new System.EventHandler(this.AbiAbiÜksus_Click);
            
            cMenüü.DropDownItems.Add(new ToolStripSeparator());
            //
            // Midagi
            //
            cElement = new ToolStripMenuItem("&Midagi...");
            cMenüü.DropDownItems.Add(cElement);
            cElement.Click += new System.EventHandler(this.AbiMidagiÜksus_Click);
            
            m_cMenüüriba.Items.Add(cMenüü);
        }
        private void AbiMidagiÜksus_Click(object Sender,EventArgs e)
        {
            Midagi cDialoog = new Midagi();
            cDialoog.ShowDialog();
        }
        private void AbiAbiÜksus_Click(object Sender,EventArgs e)
        {
            System.Diagnostics.Process.Start("iexplore","http://abi.example/help/mfulesanne");
        }
        private void VaadeRibadValemJoonisÜksus_Click(object Sender,EventArgs e)
        {
            m_cValemJoonisRiba.Visible = !m_cValemJoonisRiba.Visible;
        }
        private void VaadeRibadLisaÜksus_Click(object Sender, EventArgs e)
        {
            m_cLisaRiba.Visible = !m_cLisaRiba.Visible;
        }
        private void VaadeRibadStandardÜksus_Click(object Sender, EventArgs e)
        {
            m_cStandardRiba.Visible = !m_cStandardRiba.Visible;
        }
        private void VaadeRibadVormingÜksus_Click(object Sender,EventArgs e)
        {
            m_cVormingRiba.Visible = !m_cVormingRiba.Visible;
        }
        private void FailVäljuÜksus_Click(object Sender, EventArgs e)
        {
            this.Close();
        }
        private void FailLeheküljeHäälestusÜksus_Click(object Sender, EventArgs e)
        {
            PageSetupDialog cDialoog = new PageSetupDialog();
            cDialoog.EnableMetric = true;
            cDialoog.PageSettings = m_PrintDokument.DefaultPageSettings;
            cDialoog.PrinterSettings = m_PrintDokument.PrinterSettings;
            cDialoog.ShowNetwork = false;
            if (cDialoog.ShowDialog() == DialogResult.OK)
            {
                m_PrintDokument.DefaultPageSettings = cDialoog.PageSettings;
            }
        }
        private void FailSalvestaNimegaÜksus_Click(object Sender,EventArgs e)
        {
            SaveFileDialog cDialoog = new SaveFileDialog();
            //
            // Algseteks
            //
            cDialoog.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            cDialoog.Filter = "MFÜ failid (*.mfu)|*.mfu|Kõik failid (*.*)|*.*";
            cDialoog.FilterIndex = 1;
            cDialoog.FileName = "ülesanne1.mfu";
            if (cDialoog.ShowDialog() == DialogResult.OK)
            {
                string strFailiNimi = cDialoog.FileName;
                (this.ActiveMdiChild as Ülesanne).m_cÜmbris.Salvesta(strFailiNimi);
            }
            cDialoog.Dispose();
        }
        private void FailPrindiEelvaadeÜksus_Click(object Sender, EventArgs e)
        {
            // Mono's preview keeps a controller that Fail → Prindi… left, and prints to it.
            m_PrintDokument.PrintController = new StandardPrintController();
            m_PrintiEelvaadeDlg.Document = m_PrintDokument;
            m_PrintiEelvaadeDlg.ShowDialog();
        }
        private void FailPrindiÜksus_Click(object Sender, EventArgs e)
        {
            // Mono's print dialog wraps the controller it finds, the preview's one too.
            m_PrintDokument.PrintController = new StandardPrintController();
            m_PrintDlg.Document = m_PrintDokument;
            if (m_PrintDlg.ShowDialog() == DialogResult.OK)
            {
                m_PrintDokument.Print();
            }
        }
        private void FailSalvestaÜksus_Click(object Sender,EventArgs e)
        {
            //
            // Aktiiv on ülesande aken
            //
            if (this.ActiveMdiChild != null)
            {
                if (this.ActiveMdiChild.GetType() == typeof(Ülesanne))
                {
                    //
                    // Ülesande akna failinimi puudub
                    //
                    if ((this.ActiveMdiChild as Ülesanne).m_cÜmbris.m_strFailinimi == "")
                    {
                        SaveFileDialog cDialoog = new SaveFileDialog();
                        //
                        // Algseteks
                        //
                        cDialoog.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
                        cDialoog.Filter = "MFÜ failid (*.mfu)|*.mfu|Kõik failid (*.*)|*.*";
                        cDialoog.FilterIndex = 1;
                        cDialoog.FileName = "ülesanne1.mfu";
                        if (cDialoog.ShowDialog() == DialogResult.OK)
                        {
                            string strFailiNimi = cDialoog.FileName;
                            (this.ActiveMdiChild as Ülesanne).m_cÜmbris.Salvesta(strFailiNimi);
                        }
                        cDialoog.Dispose();
                    }
                    else
                    {
                        (this.ActiveMdiChild as Ülesanne).m_cÜmbris.Salvesta((this.ActiveMdiChild as Ülesanne).m_cÜmbris.m_strFailinimi);
                    }
                }
            }
        }
        private void FailAvaÜksus_Click(object Sender, EventArgs e)
        {
            OpenFileDialog cDialoog = new OpenFileDialog();
            //
            // Algseteks
            //
            cDialoog.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            cDialoog.Filter = "MFÜ failid (*.mfu)|*.mfu|Kõik failid (*.*)|*.*";
            cDialoog.FilterIndex = 1;
            cDialoog.FileName = "ülesanne1.mfu";
            if (cDialoog.ShowDialog() == DialogResult.OK)
            {
                Ülesanne cAken = new Ülesanne(this);
                cAken.MdiParent = this;
                Size cSize = this.ClientSize;
                cAken.Width = cSize.Width - (10 + m_cVasakPaneel.Width + m_cParemPaneel.Width);
                cAken.Height = cSize.Height - (10 + m_cÜlaPaneel.Height + m_cAlaPaneel.Height + m_cOlekuriba.Height);
                cAken.Show();
                cAken.m_cÜmbris.AvaFail(cDialoog.FileName);
            }
            cDialoog.Dispose();
        }
        private void AsendaÜksus_Click(object Sender, EventArgs e)
        {
            //
            // Aktiiv on ülesande aken
            //
            if (this.ActiveMdiChild != null)
            {
                if (this.ActiveMdiChild.GetType() == typeof(Ülesanne))
                {
                    (this.ActiveMdiChild as Ülesanne).m_cÜmbris.AsendaKuva();
                }
            }
        }
        private void OtsiÜksus_Click(object Sender, EventArgs e)
        {
            //
            // Aktiiv on ülesande aken
            //
            if (this.ActiveMdiChild != null)
            {
                if (this.ActiveMdiChild.GetType() == typeof(Ülesanne))
                {
                    (this.ActiveMdiChild as Ülesanne).m_cÜmbris.OtsiKuva();
                }
            }
        }
        private void ValiKõikÜksus_Click(object Sender, EventArgs e)
        {
            //
            // Aktiiv on ülesande aken
            //
            if (this.ActiveMdiChild != null)
            {
                if (this.ActiveMdiChild.GetType() == typeof(Ülesanne))
                {
                    (this.ActiveMdiChild as Ülesanne).m_cÜmbris.RedigeeriValiKõik();
                }
            }
        }
        private void KustutaÜksus_Click(object Sender, EventArgs e)
        {
            //
            // Aktiiv on ülesande aken
            //
            if (this.ActiveMdiChild != null)
            {
                if (this.ActiveMdiChild.GetType() == typeof(Ülesanne))
                {
                    (this.ActiveMdiChild as Ülesanne).m_cÜmbris.RedigeeriKustuta();
                }
            }
        }
        private void KleebiÜksus_Click(object Sender,EventArgs e)
        {
            //
            // Aktiiv on ülesande aken
            //
            if (this.ActiveMdiChild != null)
            {
                if (this.ActiveMdiChild.GetType() == typeof(Ülesanne))
                {
                    (this.ActiveMdiChild as Ülesanne).m_cÜmbris.RedigeeriKleebi();
                }
            }
        }
        private void KopeeriÜksus_Click(object Sender, EventArgs e)
        {
            //
            // Aktiiv on ülesande aken
            //
            if (this.ActiveMdiChild != null)
            {
                if (this.ActiveMdiChild.GetType() == typeof(Ülesanne))
                {
                    (this.ActiveMdiChild as Ülesanne).m_cÜmbris.RedigeeriKopeeri();
                }
            }
        }
        private void LõikaÜksus_Click(object Sender, EventArgs e)
        {
            //
            // Aktiiv on ülesande aken
            //
            if (this.ActiveMdiChild != null)
            {
                if (this.ActiveMdiChild.GetType() == typeof(Ülesanne))
                {
                    (this.ActiveMdiChild as Ülesanne).m_cÜmbris.RedigeeriLõika();
                }
            }
        }
        private void VormindaLoendÜksus_Click(object Sender, EventArgs e)
        {
            //
            // Aktiiv on ülesande aken
            //
            if (this.ActiveMdiChild != null)
            {
                if (this.ActiveMdiChild.GetType() == typeof(Ülesanne))
                {
                    (this.ActiveMdiChild as Ülesanne).m_cÜmbris.VormindaLoend();
                }
            }
        }
        private void VaadeSuumiÜksus_Click(object Sender, EventArgs e)
        {
            //
            // Aktiiv on ülesande aken
            //
            if (this.ActiveMdiChild != null)
            {
                if (this.ActiveMdiChild.GetType() == typeof(Ülesanne))
                {
                    (this.ActiveMdiChild as Ülesanne).m_cÜmbris.Suumi();
                }
            }
        }
        private void VormindaLõikÜksus_Click(object Sender, EventArgs e)
        {
            //
            // Aktiiv on ülesande aken
            //
            if (this.ActiveMdiChild != null)
            {
                if (this.ActiveMdiChild.GetType() == typeof(Ülesanne))
                {
                    (this.ActiveMdiChild as Ülesanne).m_cÜmbris.VormindaLõik();
                }
            }
        }
        private void VormindaFontÜksus_Click(object Sender, EventArgs e)
        {
            //
            // Aktiiv on ülesande aken
            //
            if (this.ActiveMdiChild != null)
            {
                if (this.ActiveMdiChild.GetType() == typeof(Ülesanne))
                {
                    (this.ActiveMdiChild as Ülesanne).m_cÜmbris.VormindaFont();
                }
            }
        }
        private void LisaSümbolÜksus_Click(object Sender, EventArgs e)
        {
            //
            // Aktiiv on ülesande aken
            //
            if (this.ActiveMdiChild != null)
            {
                if (this.ActiveMdiChild.GetType() == typeof(Ülesanne))
                {
                    (this.ActiveMdiChild as Ülesanne).m_cÜmbris.LisaSümbol();
                }
            }
        }
        private void LisaKujundÜksus_Click(object Sender, EventArgs e)
        {
            //
            // Aktiiv on ülesande aken
            //
            if (this.ActiveMdiChild != null)
            {
                if (this.ActiveMdiChild.GetType() == typeof(Ülesanne))
                {
                    (this.ActiveMdiChild as Ülesanne).m_cÜmbris.LisaKujund();
                }
            }
        }
        private void LisaPealdisÜksus_Click(object Sender, EventArgs e)
        {
            //
            // Aktiiv on ülesande aken
            //
            if (this.ActiveMdiChild != null)
            {
                if (this.ActiveMdiChild.GetType() == typeof(Ülesanne))
                {
                    (this.ActiveMdiChild as Ülesanne).m_cÜmbris.LisaPealdis();
                }
            }
        }
        private void LisaLoendNumberÜksus_Click(object Sender, EventArgs e)
        {
            //
            // Aktiiv on ülesande aken
            //
            if (this.ActiveMdiChild != null)
            {
                if (this.ActiveMdiChild.GetType() == typeof(Ülesanne))
                {
                    (this.ActiveMdiChild as Ülesanne).m_cÜmbris.LisaLoendNumber();
                }
            }
        }
        private void LisaLoendTäppÜksus_Click(object Sender, EventArgs e)
        {
            //
            // Aktiiv on ülesande aken
            //
            if (this.ActiveMdiChild != null)
            {
                if (this.ActiveMdiChild.GetType() == typeof(Ülesanne))
                {
                    (this.ActiveMdiChild as Ülesanne).m_cÜmbris.LisaLoendTäpp();
                }
            }
        }
        private void LisaValemÜksus_Click(object Sender, EventArgs e)
        {
            //
            // Aktiiv on ülesande aken
            //
            if (this.ActiveMdiChild != null)
            {
                if (this.ActiveMdiChild.GetType() == typeof(Ülesanne))
                {
                    (this.ActiveMdiChild as Ülesanne).m_cÜmbris.LisaValem();
                }
            }
        }
        private void LisaJoonisÜksus_Click(object Sender, EventArgs e)
        {
            //
            // Aktiiv on ülesande aken
            //
            if (this.ActiveMdiChild != null)
            {
                if (this.ActiveMdiChild.GetType() == typeof(Ülesanne))
                {
                    (this.ActiveMdiChild as Ülesanne).m_cÜmbris.LisaJoonis();
                }
            }
        }
        private void LisaTekstiboksÜksus_Click(object Sender, EventArgs e)
        {
            //
            // Aktiiv on ülesande aken
            //
            if (this.ActiveMdiChild != null)
            {
                if (this.ActiveMdiChild.GetType() == typeof(Ülesanne))
                {
                    (this.ActiveMdiChild as Ülesanne).m_cÜmbris.LisaTekstiboks();
                }
            }
        }
        private void LisaTabelÜksus_Click(object Sender, EventArgs e)
        {
            //
            // Aktiiv on ülesande aken
            //
            if (this.ActiveMdiChild != null)
            {
                if (this.ActiveMdiChild.GetType() == typeof(Ülesanne))
                {
                    LisaTabel cDialoog = new LisaTabel();
                    if (cDialoog.ShowDialog() == DialogResult.OK)
                        (this.ActiveMdiChild as Ülesanne).m_cÜmbris.LisaTabel(cDialoog.Veerge, cDialoog.Ridu);
                    cDialoog.Dispose();
                }
            }
        }
        private void RedigeeriUuestiTegemaÜksus_Click(object Sender, EventArgs e)
        {
            //
            // Aktiiv on ülesande aken
            //
            if (this.ActiveMdiChild != null)
            {
                if (this.ActiveMdiChild.GetType() == typeof(Ülesanne))
                {
                    (this.ActiveMdiChild as Ülesanne).m_cÜmbris.UuestiTegema();
                }
            }
        }
        private void RedigeeriTagasiVõtmaÜksus_Click(object Sender, EventArgs e)
        {
            //
            // Aktiiv on ülesande aken
            //
            if (this.ActiveMdiChild != null)
            {
                if (this.ActiveMdiChild.GetType() == typeof(Ülesanne))
                {
                    (this.ActiveMdiChild as Ülesanne).m_cÜmbris.TagasiVõtma();
                }
            }
        }
        private void LisaPiltÜksus_Click(object Sender, EventArgs e)
        {
            //
            // Aktiiv on ülesande aken
            //
            if (this.ActiveMdiChild != null)
            {
                if (this.ActiveMdiChild.GetType() == typeof(Ülesanne))
                {
                    (this.ActiveMdiChild as Ülesanne).m_cÜmbris.LisaPilt();
                }
            }

        }
        private void FailUusÜksus_Click(object Sender,EventArgs e)
        {
            Ülesanne cAken = new Ülesanne(this);
            cAken.MdiParent = this;
            Size cSize = this.ClientSize;
            cAken.Width = cSize.Width - (10 + m_cVasakPaneel.Width + m_cParemPaneel.Width);
            cAken.Height = cSize.Height - (10 + m_cÜlaPaneel.Height + m_cAlaPaneel.Height + m_cOlekuriba.Height);
            cAken.Show();
        }
        public void PeidaRiistaRiba()
        {
            m_cJoonAken.Visible = false;
            m_cKolmnurkAken.Visible = false;
            m_cPealdisAken.Visible = false;
            m_cPiltAken.Visible = false;
            m_cPunktAken.Visible = false;
            m_cRingAken.Visible = false;
            m_cRistkülikAken.Visible = false;
            m_cRombAken.Visible = false;
            m_cRuutAken.Visible = false;
            m_cRööpkülikAken.Visible = false;
            m_cTrapetsAken.Visible = false;
        }
        public void NäitaRiistaRiba(JELEMENT element, JoonisÜmbris cÜmbris)
        {
            //
            //
            // Joon
            //
            //
            if (element.GetType() == typeof(JELJOON))
            {
                JELJOON cJoon = (element as JELJOON);
                m_cJoonAken.BoksX1.Text = cJoon.m_pt1.X.ToString();
                m_cJoonAken.BoksY1.Text = cJoon.m_pt1.Y.ToString();
                m_cJoonAken.BoksX2.Text = cJoon.m_pt2.X.ToString();
                m_cJoonAken.BoksY2.Text = cJoon.m_pt2.Y.ToString();
                m_cJoonAken.BoksJoonePaksus.Text = cJoon.m_nPaksus.ToString();
                m_cJoonAken.BoksJooneVärv.SätiVärv(cJoon.m_cl);
                m_cJoonAken.m_cÜmbris = cÜmbris;
                m_cJoonAken.Visible = true;

                m_cKolmnurkAken.Visible = false;
                m_cPealdisAken.Visible = false;
                m_cPiltAken.Visible = false;
                m_cPunktAken.Visible = false;
                m_cRingAken.Visible = false;
                m_cRistkülikAken.Visible = false;
                m_cRombAken.Visible = false;
                m_cRuutAken.Visible = false;
                m_cRööpkülikAken.Visible = false;
                m_cTrapetsAken.Visible = false;
                return;
            }
            //
            //
            // Kolmnurk
            //
            //
            if (element.GetType() == typeof(JELKOLMNURK))
            {
                JELKOLMNURK cKolmnurk = (element as JELKOLMNURK);
                m_cKolmnurkAken.BoksX1.Text = cKolmnurk.m_pt1.X.ToString();
                m_cKolmnurkAken.BoksY1.Text = cKolmnurk.m_pt1.Y.ToString();
                m_cKolmnurkAken.BoksX2.Text = cKolmnurk.m_pt2.X.ToString();
                m_cKolmnurkAken.BoksY2.Text = cKolmnurk.m_pt2.Y.ToString();
                m_cKolmnurkAken.BoksX3.Text = cKolmnurk.m_pt3.X.ToString();
                m_cKolmnurkAken.BoksY3.Text = cKolmnurk.m_pt3.Y.ToString();
                m_cKolmnurkAken.BoksJoonePaksus.Text = cKolmnurk.m_nPaksus.ToString();
                m_cKolmnurkAken.BoksJooneVärv.SätiVärv(cKolmnurk.m_cl);
                m_cKolmnurkAken.m_cÜmbris = cÜmbris;

                m_cJoonAken.Visible = false;
                m_cKolmnurkAken.Visible = true;
                m_cPealdisAken.Visible = false;
                m_cPiltAken.Visible = false;
                m_cPunktAken.Visible = false;
                m_cRingAken.Visible = false;
                m_cRistkülikAken.Visible = false;
                m_cRombAken.Visible = false;
                m_cRuutAken.Visible = false;
                m_cRööpkülikAken.Visible = false;
                m_cTrapetsAken.Visible = false;
                return;
            }
            //
            //
            // Pealdis
            //
            //
            if (element.GetType() == typeof(JELPEALDIS))
            {
                JELPEALDIS cPealdis = (element as JELPEALDIS);
                m_cPealdisAken.BoksX.Text = cPealdis.m_pt.X.ToString();
                m_cPealdisAken.BoksY.Text = cPealdis.m_pt.Y.ToString();
                m_cPealdisAken.BoksLaius.Text = cPealdis.m_nLaius.ToString();
                m_cPealdisAken.BoksKõrgus.Text = cPealdis.m_nKõrgus.ToString();
                m_cPealdisAken.BoksTekst.Text = cPealdis.m_strTekst;
                m_cPealdisAken.BoksKirjaVärv.SätiVärv(cPealdis.m_cl);
                m_cPealdisAken.m_cÜmbris = cÜmbris;

                m_cJoonAken.Visible = false;
                m_cKolmnurkAken.Visible = false;
                m_cPealdisAken.Visible = true;
                m_cPiltAken.Visible = false;
                m_cPunktAken.Visible = false;
                m_cRingAken.Visible = false;
                m_cRistkülikAken.Visible = false;
                m_cRombAken.Visible = false;
                m_cRuutAken.Visible = false;
                m_cRööpkülikAken.Visible = false;
                m_cTrapetsAken.Visible = false;
                return;
            }
            //
            //
            // Pilt
            //
            //
            if (element.GetType() == typeof(JELPILT))
            {
                JELPILT cPilt = (element as JELPILT);
                m_cPiltAken.BoksX.Text = cPilt.m_pt.X.ToString();
                m_cPiltAken.BoksY.Text = cPilt.m_pt.Y.ToString();
                m_cPiltAken.BoksLaius.Text = cPilt.m_nLaius.ToString();
                m_cPiltAken.BoksKõrgus.Text = cPilt.m_nKõrgus.ToString();
                m_cPiltAken.m_cÜmbris = cÜmbris;

                m_cJoonAken.Visible = false;
                m_cKolmnurkAken.Visible = false;
                m_cPealdisAken.Visible = false;
                m_cPiltAken.Visible = true;
                m_cPunktAken.Visible = false;
                m_cRingAken.Visible = false;
                m_cRistkülikAken.Visible = false;
                m_cRombAken.Visible = false;
                m_cRuutAken.Visible = false;
                m_cRööpkülikAken.Visible = false;
                m_cTrapetsAken.Visible = false;
                return;
            }
            //
            //
            // Punkt
            //
            //
            if (element.GetType() == typeof(JELPUNKT))
            {
                JELPUNKT cPunkt = (element as JELPUNKT);
                m_cPunktAken.BoksX.Text = cPunkt.m_pt.X.ToString();
                m_cPunktAken.BoksY.Text = cPunkt.m_pt.Y.ToString();
                m_cPunktAken.BoksJoonePaksus.Text = cPunkt.m_nPaksus.ToString();
                m_cPunktAken.BoksJooneVärv.SätiVärv(cPunkt.m_cl);
                m_cPunktAken.m_cÜmbris = cÜmbris;

                m_cJoonAken.Visible = false;
                m_cKolmnurkAken.Visible = false;
                m_cPealdisAken.Visible = false;
                m_cPiltAken.Visible = false;
                m_cPunktAken.Visible = true;
                m_cRingAken.Visible = false;
                m_cRistkülikAken.Visible = false;
                m_cRombAken.Visible = false;
                m_cRuutAken.Visible = false;
                m_cRööpkülikAken.Visible = false;
                m_cTrapetsAken.Visible = false;
                return;
            }
            //
            //
            // Ring
            //
            //
            if (element.GetType() == typeof(JELRING))
            {
                JELRING cRing = (element as JELRING);
                m_cRingAken.BoksX.Text = cRing.m_pt.X.ToString();
                m_cRingAken.BoksY.Text = cRing.m_pt.Y.ToString();
                m_cRingAken.BoksJoonePaksus.Text = cRing.m_nPaksus.ToString();
                m_cRingAken.BoksJooneVärv.SätiVärv(cRing.m_cl);
                m_cRingAken.BoksRaadius.Text = cRing.m_nRaadius.ToString();
                m_cRingAken.m_cÜmbris = cÜmbris;

                m_cJoonAken.Visible = false;
                m_cKolmnurkAken.Visible = false;
                m_cPealdisAken.Visible = false;
                m_cPiltAken.Visible = false;
                m_cPunktAken.Visible = false;
                m_cRingAken.Visible = true;
                m_cRistkülikAken.Visible = false;
                m_cRombAken.Visible = false;
                m_cRuutAken.Visible = false;
                m_cRööpkülikAken.Visible = false;
                m_cTrapetsAken.Visible = false;
                return;
            }
            //
            //
            // Ristkülik
            //
            //
            if (element.GetType() == typeof(JELRISTKÜLIK))
            {
                JELRISTKÜLIK cRistkülik = (element as JELRISTKÜLIK);
                m_cRistkülikAken.BoksX.Text = cRistkülik.m_pt.X.ToString();
                m_cRistkülikAken.BoksY.Text = cRistkülik.m_pt.Y.ToString();
                m_cRistkülikAken.BoksLaius.Text = cRistkülik.m_nLaius.ToString();
                m_cRistkülikAken.BoksKõrgus.Text = cRistkülik.m_nKõrgus.ToString();
                m_cRistkülikAken.BoksJoonePaksus.Text = cRistkülik.m_nPaksus.ToString();
                m_cRistkülikAken.BoksJooneVärv.SätiVärv(cRistkülik.m_cl);
                m_cRistkülikAken.m_cÜmbris = cÜmbris;

                m_cJoonAken.Visible = false;
                m_cKolmnurkAken.Visible = false;
                m_cPealdisAken.Visible = false;
                m_cPiltAken.Visible = false;
                m_cPunktAken.Visible = false;
                m_cRingAken.Visible = false;
                m_cRistkülikAken.Visible = true;
                m_cRombAken.Visible = false;
                m_cRuutAken.Visible = false;
                m_cRööpkülikAken.Visible = false;
                m_cTrapetsAken.Visible = false;
                return;
            }
            //
            //
            // Romb
            //
            //
            if (element.GetType() == typeof(JELROMB))
            {
                JELROMB cRomb = (element as JELROMB);
                m_cRombAken.BoksX1.Text = cRomb.m_pt1.X.ToString();
                m_cRombAken.BoksY1.Text = cRomb.m_pt1.Y.ToString();
                m_cRombAken.BoksX2.Text = cRomb.m_pt2.X.ToString();
                m_cRombAken.BoksY2.Text = cRomb.m_pt2.Y.ToString();
                m_cRombAken.BoksX3.Text = cRomb.m_pt3.X.ToString();
                m_cRombAken.BoksY3.Text = cRomb.m_pt3.Y.ToString();
                m_cRombAken.BoksX4.Text = cRomb.m_pt4.X.ToString();
                m_cRombAken.BoksY4.Text = cRomb.m_pt4.Y.ToString();
                m_cRombAken.BoksJoonePaksus.Text = cRomb.m_nPaksus.ToString();
                m_cRombAken.BoksJooneVärv.SätiVärv(cRomb.m_cl);
                m_cRombAken.m_cÜmbris = cÜmbris;

                m_cJoonAken.Visible = false;
                m_cKolmnurkAken.Visible = false;
                m_cPealdisAken.Visible = false;
                m_cPiltAken.Visible = false;
                m_cPunktAken.Visible = false;
                m_cRingAken.Visible = false;
                m_cRistkülikAken.Visible = false;
                m_cRombAken.Visible = true;
                m_cRuutAken.Visible = false;
                m_cRööpkülikAken.Visible = false;
                m_cTrapetsAken.Visible = false;
                return;
            }
            //
            //
            // Ruut
            //
            //
            if (element.GetType() == typeof(JELRUUT))
            {
                JELRUUT cRuut = (element as JELRUUT);
                m_cRuutAken.BoksX.Text = cRuut.m_pt.X.ToString();
                m_cRuutAken.BoksY.Text = cRuut.m_pt.Y.ToString();
                m_cRuutAken.BoksJoonePaksus.Text = cRuut.m_nPaksus.ToString();
                m_cRuutAken.BoksJooneVärv.SätiVärv(cRuut.m_cl);
                m_cRuutAken.BoksServ.Text = cRuut.m_nServ.ToString();
                m_cRuutAken.m_cÜmbris = cÜmbris;

                m_cJoonAken.Visible = false;
                m_cKolmnurkAken.Visible = false;
                m_cPealdisAken.Visible = false;
                m_cPiltAken.Visible = false;
                m_cPunktAken.Visible = false;
                m_cRingAken.Visible = false;
                m_cRistkülikAken.Visible = false;
                m_cRombAken.Visible = false;
                m_cRuutAken.Visible = true;
                m_cRööpkülikAken.Visible = false;
                m_cTrapetsAken.Visible = false;
                return;
            }
            //
            //
            // Rööpkülik
            //
            //
            if (element.GetType() == typeof(JELRÖÖPKÜLIK))
            {
                JELRÖÖPKÜLIK cRööpkülik = (element as JELRÖÖPKÜLIK);
                m_cRööpkülikAken.BoksX1.Text = cRööpkülik.m_pt1.X.ToString();
                m_cRööpkülikAken.BoksY1.Text = cRööpkülik.m_pt1.Y.ToString();
                m_cRööpkülikAken.BoksX2.Text = cRööpkülik.m_pt2.X.ToString();
                m_cRööpkülikAken.BoksY2.Text = cRööpkülik.m_pt2.Y.ToString();
                m_cRööpkülikAken.BoksX3.Text = cRööpkülik.m_pt3.X.ToString();
                m_cRööpkülikAken.BoksY3.Text = cRööpkülik.m_pt3.Y.ToString();
                m_cRööpkülikAken.BoksX4.Text = cRööpkülik.m_pt4.X.ToString();
                m_cRööpkülikAken.BoksY4.Text = cRööpkülik.m_pt4.Y.ToString();
                m_cRööpkülikAken.BoksJoonePaksus.Text = cRööpkülik.m_nPaksus.ToString();
                m_cRööpkülikAken.BoksJooneVärv.SätiVärv(cRööpkülik.m_cl);
                m_cRööpkülikAken.m_cÜmbris = cÜmbris;

                m_cJoonAken.Visible = false;
                m_cKolmnurkAken.Visible = false;
                m_cPealdisAken.Visible = false;
                m_cPiltAken.Visible = false;
                m_cPunktAken.Visible = false;
                m_cRingAken.Visible = false;
                m_cRistkülikAken.Visible = false;
                m_cRombAken.Visible = false;
                m_cRuutAken.Visible = false;
                m_cRööpkülikAken.Visible = true;
                m_cTrapetsAken.Visible = false;
                return;
            }
            //
            //
            // Trapets
            //
            //
            if (element.GetType() == typeof(JELTRAPETS))
            {
                JELTRAPETS cTrapets = (element as JELTRAPETS);
                m_cTrapetsAken.BoksX1.Text = cTrapets.m_pt1.X.ToString();
                m_cTrapetsAken.BoksY1.Text = cTrapets.m_pt1.Y.ToString();
                m_cTrapetsAken.BoksX2.Text = cTrapets.m_pt2.X.ToString();
                m_cTrapetsAken.BoksY2.Text = cTrapets.m_pt2.Y.ToString();
                m_cTrapetsAken.BoksX3.Text = cTrapets.m_pt3.X.ToString();
                m_cTrapetsAken.BoksY3.Text = cTrapets.m_pt3.Y.ToString();
                m_cTrapetsAken.BoksX4.Text = cTrapets.m_pt4.X.ToString();
                m_cTrapetsAken.BoksY4.Text = cTrapets.m_pt4.Y.ToString();
                m_cTrapetsAken.BoksJoonePaksus.Text = cTrapets.m_nPaksus.ToString();
                m_cTrapetsAken.BoksJooneVärv.SätiVärv(cTrapets.m_cl);
                m_cTrapetsAken.m_cÜmbris = cÜmbris;

                m_cJoonAken.Visible = false;
                m_cKolmnurkAken.Visible = false;
                m_cPealdisAken.Visible = false;
                m_cPiltAken.Visible = false;
                m_cPunktAken.Visible = false;
                m_cRingAken.Visible = false;
                m_cRistkülikAken.Visible = false;
                m_cRombAken.Visible = false;
                m_cRuutAken.Visible = false;
                m_cRööpkülikAken.Visible = false;
                m_cTrapetsAken.Visible = true;
                return;
            }
        }
        public void MuudaVormingRiba(ELEMENT element)
        {
            (m_cVormingRiba.Items[0] as LiitBoks).Text = element.m_KIRI.m_strKirjatüüp;
            (m_cVormingRiba.Items[1] as LiitBoks).Text = element.m_KIRI.m_nSuurus.ToString();
            (m_cVormingRiba.Items[3] as ToolStripButton).Checked = element.m_KIRI.m_bPaks;
            (m_cVormingRiba.Items[4] as ToolStripButton).Checked = element.m_KIRI.m_bKaldkiri;
            (m_cVormingRiba.Items[5] as ToolStripButton).Checked = element.m_KIRI.m_bAllakriipsutatud;
            (m_cVormingRiba.Items[6] as ToolStripButton).Checked = element.m_KIRI.m_bLäbikriipsutatud;
            (m_cVormingRiba.Items[8] as ToolStripButton).Checked = element.m_KIRI.m_bÜlaindeks;
            (m_cVormingRiba.Items[9] as ToolStripButton).Checked = element.m_KIRI.m_bAlaindeks;
            PARAGRAAF.HoriJoondus cJoondus = element.m_PARAGRAAF.m_Joondus;
            (m_cVormingRiba.Items[11] as ToolStripButton).Checked = cJoondus == PARAGRAAF.HoriJoondus.Vasak;
            (m_cVormingRiba.Items[12] as ToolStripButton).Checked = cJoondus == PARAGRAAF.HoriJoondus.Keskel;
            (m_cVormingRiba.Items[13] as ToolStripButton).Checked = cJoondus == PARAGRAAF.HoriJoondus.Parem;
            (m_cVormingRiba.Items[14] as ToolStripButton).Checked = cJoondus == PARAGRAAF.HoriJoondus.Rööp;
            LOEND cLoend = element.m_PARAGRAAF.m_LOEND;
            (m_cVormingRiba.Items[19] as ToolStripButton).Checked = ((cLoend != null) && (cLoend.GetType() == typeof(LDTÄPP)));
            (m_cVormingRiba.Items[20] as ToolStripButton).Checked = ((cLoend != null) && (cLoend.GetType() == typeof(LDNUMBER)));
        }
        public void MuudaVormingRiba(TELEMENT element)
        {
            (m_cVormingRiba.Items[0] as LiitBoks).Text = element.m_KIRI.m_strKirjatüüp;
            (m_cVormingRiba.Items[1] as LiitBoks).Text = element.m_KIRI.m_nSuurus.ToString();
            (m_cVormingRiba.Items[3] as ToolStripButton).Checked = element.m_KIRI.m_bPaks;
            (m_cVormingRiba.Items[4] as ToolStripButton).Checked = element.m_KIRI.m_bKaldkiri;
            (m_cVormingRiba.Items[5] as ToolStripButton).Checked = element.m_KIRI.m_bAllakriipsutatud;
            (m_cVormingRiba.Items[6] as ToolStripButton).Checked = element.m_KIRI.m_bLäbikriipsutatud;
            (m_cVormingRiba.Items[8] as ToolStripButton).Checked = element.m_KIRI.m_bÜlaindeks;
            (m_cVormingRiba.Items[9] as ToolStripButton).Checked = element.m_KIRI.m_bAlaindeks;
            TPARAGRAAF.HoriJoondus cJoondus = element.m_PARAGRAAF.m_Joondus;
            (m_cVormingRiba.Items[11] as ToolStripButton).Checked = cJoondus == TPARAGRAAF.HoriJoondus.Vasak;
            (m_cVormingRiba.Items[12] as ToolStripButton).Checked = cJoondus == TPARAGRAAF.HoriJoondus.Keskel;
            (m_cVormingRiba.Items[13] as ToolStripButton).Checked = cJoondus == TPARAGRAAF.HoriJoondus.Parem;
            (m_cVormingRiba.Items[14] as ToolStripButton).Checked = cJoondus == TPARAGRAAF.HoriJoondus.Rööp;
        }
        public void MuudaVormingRiba(VELEMENT element)
        {
            (m_cVormingRiba.Items[0] as LiitBoks).Text = element.m_KIRI.m_strKirjatüüp;
            (m_cVormingRiba.Items[1] as LiitBoks).Text = element.m_KIRI.m_nSuurus.ToString();
            (m_cVormingRiba.Items[3] as ToolStripButton).Checked = element.m_KIRI.m_bPaks;
            (m_cVormingRiba.Items[4] as ToolStripButton).Checked = element.m_KIRI.m_bKaldkiri;
            (m_cVormingRiba.Items[5] as ToolStripButton).Checked = element.m_KIRI.m_bAllakriipsutatud;
            (m_cVormingRiba.Items[6] as ToolStripButton).Checked = element.m_KIRI.m_bLäbikriipsutatud;
            (m_cVormingRiba.Items[8] as ToolStripButton).Checked = element.m_KIRI.m_bÜlaindeks;
            (m_cVormingRiba.Items[9] as ToolStripButton).Checked = element.m_KIRI.m_bAlaindeks;
        }
        public void MuudaStandardRiba(int nSuum, bool bPiiSees)
        {
            (m_cStandardRiba.Items[12] as LiitBoks).Text = nSuum.ToString() + "%";
            (m_cStandardRiba.Items[18] as ToolStripButton).Checked = bPiiSees;
        }
        public void SätiRibadMenüü()
        {
            DokÜmbris cÜmbris = null; 
            //
            // Aktiiv on ülesande aken
            //
            if (this.ActiveMdiChild != null)
            {
                if (this.ActiveMdiChild.GetType() == typeof(Ülesanne))
                {
                    cÜmbris = (this.ActiveMdiChild as Ülesanne).m_cÜmbris;
                }
            }
            if (cÜmbris != null)
            {
                if (cÜmbris.m_cJoonisBoks.Visible == true)
                {
                    m_cLisaRiba.Enabled = false;
                    //
                    // m_cStandardRiba
                    //
                    m_cStandardRiba.Items[0].Enabled = false;
                    m_cStandardRiba.Items[1].Enabled = false;
                    m_cStandardRiba.Items[3].Enabled = false;
                    m_cStandardRiba.Items[5].Enabled = false;
                    m_cStandardRiba.Items[6].Enabled = false;
                    m_cStandardRiba.Items[8].Enabled = cÜmbris.m_cJoonisBoks.OnTagasiVõtma();
                    m_cStandardRiba.Items[9].Enabled = cÜmbris.m_cJoonisBoks.OnUuestiTegema();
                    m_cStandardRiba.Items[12].Enabled = false;
                    m_cStandardRiba.Items[14].Enabled = cÜmbris.m_cJoonisBoks.OnLõika();
                    m_cStandardRiba.Items[15].Enabled = cÜmbris.m_cJoonisBoks.OnKopeeri();
                    m_cStandardRiba.Items[16].Enabled = cÜmbris.m_cJoonisBoks.OnKleebi();
                    m_cStandardRiba.Items[18].Enabled = false;
                    //
                    // ToolStripVormingRiba
                    //
                    m_cVormingRiba.Items[0].Enabled = false;
                    m_cVormingRiba.Items[1].Enabled = false;
                    m_cVormingRiba.Items[3].Enabled = false;
                    m_cVormingRiba.Items[4].Enabled = false;
                    m_cVormingRiba.Items[5].Enabled = false;
                    m_cVormingRiba.Items[6].Enabled = false;
                    m_cVormingRiba.Items[8].Enabled = false;
                    m_cVormingRiba.Items[9].Enabled = false;
                    m_cVormingRiba.Items[11].Enabled = false;
                    m_cVormingRiba.Items[12].Enabled = false;
                    m_cVormingRiba.Items[13].Enabled = false;
                    m_cVormingRiba.Items[14].Enabled = false;
                    m_cVormingRiba.Items[16].Enabled = false;
                    m_cVormingRiba.Items[17].Enabled = false;
                    m_cVormingRiba.Items[19].Enabled = false;
                    m_cVormingRiba.Items[20].Enabled = false;
                    m_cVormingRiba.Items[22].Enabled = false;
                    m_cVormingRiba.Items[23].Enabled = false;
                    //
                    // Menüüriba
                    //
                    m_cMenüüriba.Items["FAIL"].Enabled = true;
                    m_cMenüüriba.Items["REDIGEERI"].Enabled = true;
                    m_cMenüüriba.Items["VORMINDA"].Enabled = false;
                    m_cMenüüriba.Items["VAADE"].Enabled = true;
                    m_cMenüüriba.Items["LISA"].Enabled = false;
                    m_cMenüüriba.Items["TÖÖVAHENDID"].Enabled = false;
                    //
                    // mFailMenüü
                    //
                    ToolStripMenuItem cMenüü = (m_cMenüüriba.Items["FAIL"] as ToolStripMenuItem);
                    cMenüü.DropDownItems[0].Enabled = false;
                    cMenüü.DropDownItems[1].Enabled = false;
                    cMenüü.DropDownItems[3].Enabled = false;
                    cMenüü.DropDownItems[4].Enabled = false;
                    cMenüü.DropDownItems[6].Enabled = false;
                    cMenüü.DropDownItems[7].Enabled = false;
                    cMenüü.DropDownItems[9].Enabled = false;
                    cMenüü.DropDownItems[11].Enabled = true;
                    //
                    // mRedigeeriMenüü
                    //
                    cMenüü = (m_cMenüüriba.Items["REDIGEERI"] as ToolStripMenuItem);
                    cMenüü.DropDownItems[0].Enabled = cÜmbris.m_cJoonisBoks.OnTagasiVõtma();
                    cMenüü.DropDownItems[1].Enabled = cÜmbris.m_cJoonisBoks.OnUuestiTegema();
                    cMenüü.DropDownItems[3].Enabled = cÜmbris.m_cJoonisBoks.OnLõika();
                    cMenüü.DropDownItems[4].Enabled = cÜmbris.m_cJoonisBoks.OnKopeeri();
                    cMenüü.DropDownItems[5].Enabled = cÜmbris.m_cJoonisBoks.OnKleebi();
                    cMenüü.DropDownItems[6].Enabled = true;
                    cMenüü.DropDownItems[8].Enabled = true;
                    cMenüü.DropDownItems[10].Enabled = false;
                    cMenüü.DropDownItems[11].Enabled = false;
                    //
                    // mVaadeMenüü
                    //
                    cMenüü = (m_cMenüüriba.Items["VAADE"] as ToolStripMenuItem);
                    cMenüü.DropDownItems[0].Enabled = false;
                    cMenüü.DropDownItems[1].Enabled = true;
                    //
                    // ToolStripValemJoonisRiba
                    //
                    m_cValemJoonisRiba.Items[0].Enabled = false;
                    m_cValemJoonisRiba.Items[1].Enabled = true;
                    return;
                }
                if (cÜmbris.m_cTekstiboks.Visible == true)
                {
                    m_cLisaRiba.Enabled = false;
                    //
                    // Menüüriba
                    //
                    m_cMenüüriba.Items["FAIL"].Enabled = true;
                    m_cMenüüriba.Items["REDIGEERI"].Enabled = true;
                    m_cMenüüriba.Items["VORMINDA"].Enabled = true;
                    m_cMenüüriba.Items["VAADE"].Enabled = true;
                    m_cMenüüriba.Items["LISA"].Enabled = false;
                    m_cMenüüriba.Items["TÖÖVAHENDID"].Enabled = false;
                    //
                    // mFailMenüü
                    //
                    ToolStripMenuItem cMenüü = (m_cMenüüriba.Items["FAIL"] as ToolStripMenuItem);
                    cMenüü.DropDownItems[0].Enabled = false;
                    cMenüü.DropDownItems[1].Enabled = false;
                    cMenüü.DropDownItems[3].Enabled = false;
                    cMenüü.DropDownItems[4].Enabled = false;
                    cMenüü.DropDownItems[6].Enabled = false;
                    cMenüü.DropDownItems[7].Enabled = false;
                    cMenüü.DropDownItems[9].Enabled = false;
                    cMenüü.DropDownItems[11].Enabled = true;
                    //
                    // mRedigeeriMenüü
                    //
                    cMenüü = (m_cMenüüriba.Items["REDIGEERI"] as ToolStripMenuItem);
                    cMenüü.DropDownItems[0].Enabled = cÜmbris.m_cTekstiboks.OnTagasiVõtma();
                    cMenüü.DropDownItems[1].Enabled = cÜmbris.m_cTekstiboks.OnUuestiTegema();
                    cMenüü.DropDownItems[3].Enabled = cÜmbris.m_cTekstiboks.OnLõika();
                    cMenüü.DropDownItems[4].Enabled = cÜmbris.m_cTekstiboks.OnKopeeri();
                    cMenüü.DropDownItems[5].Enabled = cÜmbris.m_cTekstiboks.OnKleebi();
                    cMenüü.DropDownItems[6].Enabled = true;
                    cMenüü.DropDownItems[8].Enabled = true;
                    cMenüü.DropDownItems[10].Enabled = false;
                    cMenüü.DropDownItems[11].Enabled = false;
                    //
                    // mVormindaMenüü
                    //
                    cMenüü = (m_cMenüüriba.Items["VORMINDA"] as ToolStripMenuItem);
                    cMenüü.DropDownItems[0].Enabled = true;
                    cMenüü.DropDownItems[1].Enabled = true;
                    cMenüü.DropDownItems[3].Enabled = false;
                    //
                    // mVaadeMenüü
                    //
                    cMenüü = (m_cMenüüriba.Items["VAADE"] as ToolStripMenuItem);
                    cMenüü.DropDownItems[0].Enabled = false;
                    cMenüü.DropDownItems[1].Enabled = true;
                    //
                    // m_cStandardRiba
                    //
                    m_cStandardRiba.Items[0].Enabled = false;
                    m_cStandardRiba.Items[1].Enabled = false;
                    m_cStandardRiba.Items[3].Enabled = false;
                    m_cStandardRiba.Items[5].Enabled = false;
                    m_cStandardRiba.Items[6].Enabled = false;
                    m_cStandardRiba.Items[8].Enabled = cÜmbris.m_cTekstiboks.OnTagasiVõtma();
                    m_cStandardRiba.Items[9].Enabled = cÜmbris.m_cTekstiboks.OnUuestiTegema();
                    m_cStandardRiba.Items[12].Enabled = false;
                    m_cStandardRiba.Items[14].Enabled = cÜmbris.m_cTekstiboks.OnLõika();
                    m_cStandardRiba.Items[15].Enabled = cÜmbris.m_cTekstiboks.OnKopeeri();
                    m_cStandardRiba.Items[16].Enabled = cÜmbris.m_cTekstiboks.OnKleebi();
                    m_cStandardRiba.Items[18].Enabled = false;
                    //
                    // ToolStripVormingRiba
                    //
                    m_cVormingRiba.Items[0].Enabled = true;
                    m_cVormingRiba.Items[1].Enabled = true;
                    m_cVormingRiba.Items[3].Enabled = true;
                    m_cVormingRiba.Items[4].Enabled = true;
                    m_cVormingRiba.Items[5].Enabled = true;
                    m_cVormingRiba.Items[6].Enabled = true;
                    m_cVormingRiba.Items[8].Enabled = true;
                    m_cVormingRiba.Items[9].Enabled = true;
                    m_cVormingRiba.Items[11].Enabled = true;
                    m_cVormingRiba.Items[12].Enabled = true;
                    m_cVormingRiba.Items[13].Enabled = true;
                    m_cVormingRiba.Items[14].Enabled = true;
                    m_cVormingRiba.Items[16].Enabled = true;
                    m_cVormingRiba.Items[17].Enabled = true;
                    m_cVormingRiba.Items[19].Enabled = false;
                    m_cVormingRiba.Items[20].Enabled = false;
                    m_cVormingRiba.Items[22].Enabled = true;
                    m_cVormingRiba.Items[23].Enabled = true;
                    //
                    // ToolStripValemJoonisRiba
                    //
                    m_cValemJoonisRiba.Items[0].Enabled = false;
                    m_cValemJoonisRiba.Items[1].Enabled = false;
                    return;
                }
                if (cÜmbris.m_cValemBoks.Visible == true)
                {
                    m_cLisaRiba.Enabled = false;
                    //
                    // Menüüriba
                    //
                    m_cMenüüriba.Items["FAIL"].Enabled = true;
                    m_cMenüüriba.Items["REDIGEERI"].Enabled = true;
                    m_cMenüüriba.Items["VORMINDA"].Enabled = true;
                    m_cMenüüriba.Items["VAADE"].Enabled = true;
                    m_cMenüüriba.Items["LISA"].Enabled = false;
                    m_cMenüüriba.Items["TÖÖVAHENDID"].Enabled = false;
                    //
                    // mFailMenüü
                    //
                    ToolStripMenuItem cMenüü = (m_cMenüüriba.Items["FAIL"] as ToolStripMenuItem);
                    cMenüü.DropDownItems[0].Enabled = false;
                    cMenüü.DropDownItems[1].Enabled = false;
                    cMenüü.DropDownItems[3].Enabled = false;
                    cMenüü.DropDownItems[4].Enabled = false;
                    cMenüü.DropDownItems[6].Enabled = false;
                    cMenüü.DropDownItems[7].Enabled = false;
                    cMenüü.DropDownItems[9].Enabled = false;
                    cMenüü.DropDownItems[11].Enabled = true;
                    //
                    // mRedigeeriMenüü
                    //
                    cMenüü = (m_cMenüüriba.Items["REDIGEERI"] as ToolStripMenuItem);
                    cMenüü.DropDownItems[0].Enabled = cÜmbris.m_cValemBoks.OnTagasiVõtma();
                    cMenüü.DropDownItems[1].Enabled = cÜmbris.m_cValemBoks.OnUuestiTegema();
                    cMenüü.DropDownItems[3].Enabled = cÜmbris.m_cValemBoks.OnLõika();
                    cMenüü.DropDownItems[4].Enabled = cÜmbris.m_cValemBoks.OnKopeeri();
                    cMenüü.DropDownItems[5].Enabled = cÜmbris.m_cValemBoks.OnKleebi();
                    cMenüü.DropDownItems[6].Enabled = true;
                    cMenüü.DropDownItems[8].Enabled = true;
                    cMenüü.DropDownItems[10].Enabled = false;
                    cMenüü.DropDownItems[11].Enabled = false;
                    //
                    // mVormindaMenüü
                    //
                    cMenüü = (m_cMenüüriba.Items["VORMINDA"] as ToolStripMenuItem);
                    cMenüü.DropDownItems[0].Enabled = true;
                    cMenüü.DropDownItems[1].Enabled = false;
                    cMenüü.DropDownItems[3].Enabled = false;
                    //
                    // mVaadeMenüü
                    //
                    cMenüü = (m_cMenüüriba.Items["VAADE"] as ToolStripMenuItem);
                    cMenüü.DropDownItems[0].Enabled = false;
                    cMenüü.DropDownItems[1].Enabled = true;
                    //
                    // m_cStandardRiba
                    //
                    m_cStandardRiba.Items[0].Enabled = false;
                    m_cStandardRiba.Items[1].Enabled = false;
                    m_cStandardRiba.Items[3].Enabled = false;
                    m_cStandardRiba.Items[5].Enabled = false;
                    m_cStandardRiba.Items[6].Enabled = false;
                    m_cStandardRiba.Items[8].Enabled = cÜmbris.m_cValemBoks.OnTagasiVõtma();
                    m_cStandardRiba.Items[9].Enabled = cÜmbris.m_cValemBoks.OnUuestiTegema();
                    m_cStandardRiba.Items[12].Enabled = false;
                    m_cStandardRiba.Items[14].Enabled = cÜmbris.m_cValemBoks.OnLõika();
                    m_cStandardRiba.Items[15].Enabled = cÜmbris.m_cValemBoks.OnKopeeri();
                    m_cStandardRiba.Items[16].Enabled = cÜmbris.m_cValemBoks.OnKleebi();
                    m_cStandardRiba.Items[18].Enabled = false;
                    //
                    // ToolStripVormingRiba
                    //
                    m_cVormingRiba.Items[0].Enabled = true;
                    m_cVormingRiba.Items[1].Enabled = true;
                    m_cVormingRiba.Items[3].Enabled = true;
                    m_cVormingRiba.Items[4].Enabled = true;
                    m_cVormingRiba.Items[5].Enabled = true;
                    m_cVormingRiba.Items[6].Enabled = true;
                    m_cVormingRiba.Items[8].Enabled = true;
                    m_cVormingRiba.Items[9].Enabled = true;
                    m_cVormingRiba.Items[11].Enabled = false;
                    m_cVormingRiba.Items[12].Enabled = false;
                    m_cVormingRiba.Items[13].Enabled = false;
                    m_cVormingRiba.Items[14].Enabled = false;
                    m_cVormingRiba.Items[16].Enabled = true;
                    m_cVormingRiba.Items[17].Enabled = false;
                    m_cVormingRiba.Items[19].Enabled = false;
                    m_cVormingRiba.Items[20].Enabled = false;
                    m_cVormingRiba.Items[22].Enabled = true;
                    m_cVormingRiba.Items[23].Enabled = true;
                    //
                    // ToolStripValemJoonisRiba
                    //
                    m_cValemJoonisRiba.Items[0].Enabled = true;
                    m_cValemJoonisRiba.Items[1].Enabled = false;
                    return;
                }
                //
                // Tavaline
                //
                m_cLisaRiba.Enabled = true;
                //
                // m_cStandardRiba
                //
                m_cStandardRiba.Items[0].Enabled = true;
                m_cStandardRiba.Items[1].Enabled = true;
                m_cStandardRiba.Items[3].Enabled = true;
                m_cStandardRiba.Items[5].Enabled = true;
                m_cStandardRiba.Items[6].Enabled = true;
                m_cStandardRiba.Items[8].Enabled = cÜmbris.OnTagasiVõtma();
                m_cStandardRiba.Items[9].Enabled = cÜmbris.OnUuestiTegema();
                m_cStandardRiba.Items[12].Enabled = true;
                m_cStandardRiba.Items[14].Enabled = cÜmbris.OnLõika();
                m_cStandardRiba.Items[15].Enabled = cÜmbris.OnKopeeri();
                m_cStandardRiba.Items[16].Enabled = cÜmbris.OnKleebi();
                m_cStandardRiba.Items[18].Enabled = true;
                //
                // ToolStripVormingRiba
                //
                m_cVormingRiba.Items[0].Enabled = true;
                m_cVormingRiba.Items[1].Enabled = true;
                m_cVormingRiba.Items[3].Enabled = true;
                m_cVormingRiba.Items[4].Enabled = true;
                m_cVormingRiba.Items[5].Enabled = true;
                m_cVormingRiba.Items[6].Enabled = true;
                m_cVormingRiba.Items[8].Enabled = true;
                m_cVormingRiba.Items[9].Enabled = true;
                m_cVormingRiba.Items[11].Enabled = true;
                m_cVormingRiba.Items[12].Enabled = true;
                m_cVormingRiba.Items[13].Enabled = true;
                m_cVormingRiba.Items[14].Enabled = true;
                m_cVormingRiba.Items[16].Enabled = true;
                m_cVormingRiba.Items[17].Enabled = true;
                m_cVormingRiba.Items[19].Enabled = true;
                m_cVormingRiba.Items[20].Enabled = true;
                m_cVormingRiba.Items[22].Enabled = true;
                m_cVormingRiba.Items[23].Enabled = true;
                //
                // Menüüriba
                //
                m_cMenüüriba.Items["FAIL"].Enabled = true;
                m_cMenüüriba.Items["REDIGEERI"].Enabled = true;
                m_cMenüüriba.Items["VORMINDA"].Enabled = true;
                m_cMenüüriba.Items["VAADE"].Enabled = true;
                m_cMenüüriba.Items["LISA"].Enabled = true;
                m_cMenüüriba.Items["TÖÖVAHENDID"].Enabled = true;
                //
                // mFailMenüü
                //
                ToolStripMenuItem cFailMenüü = (m_cMenüüriba.Items["FAIL"] as ToolStripMenuItem);
                cFailMenüü.DropDownItems[0].Enabled = true;
                cFailMenüü.DropDownItems[1].Enabled = true;
                cFailMenüü.DropDownItems[3].Enabled = true;
                cFailMenüü.DropDownItems[4].Enabled = true;
                cFailMenüü.DropDownItems[6].Enabled = true;
                cFailMenüü.DropDownItems[7].Enabled = true;
                cFailMenüü.DropDownItems[9].Enabled = true;
                cFailMenüü.DropDownItems[11].Enabled = true;
                //
                // mRedigeeriMenüü
                //
                ToolStripMenuItem cRedigeeriMenüü = (m_cMenüüriba.Items["REDIGEERI"] as ToolStripMenuItem);
                cRedigeeriMenüü.DropDownItems[0].Enabled = cÜmbris.OnTagasiVõtma();
                cRedigeeriMenüü.DropDownItems[1].Enabled = cÜmbris.OnUuestiTegema();
                cRedigeeriMenüü.DropDownItems[3].Enabled = cÜmbris.OnLõika();
                cRedigeeriMenüü.DropDownItems[4].Enabled = cÜmbris.OnKopeeri();
                cRedigeeriMenüü.DropDownItems[5].Enabled = cÜmbris.OnKleebi();
                cRedigeeriMenüü.DropDownItems[6].Enabled = true;
                cRedigeeriMenüü.DropDownItems[8].Enabled = true;
                cRedigeeriMenüü.DropDownItems[10].Enabled = true;
                cRedigeeriMenüü.DropDownItems[11].Enabled = true;
                //
                // mVormindaMenüü
                //
                ToolStripMenuItem cFormaadiTekstiMenüü = (m_cMenüüriba.Items["VORMINDA"] as ToolStripMenuItem);
                cFormaadiTekstiMenüü.DropDownItems[0].Enabled = true;
                cFormaadiTekstiMenüü.DropDownItems[1].Enabled = true;
                cFormaadiTekstiMenüü.DropDownItems[3].Enabled = true;
                //
                // mVaadeMenüü
                //
                ToolStripMenuItem cVaadeMenüü = (m_cMenüüriba.Items["VAADE"] as ToolStripMenuItem);
                cVaadeMenüü.DropDownItems[0].Enabled = true;
                cVaadeMenüü.DropDownItems[1].Enabled = true;
                //
                // ToolStripValemJoonisRiba
                //
                m_cValemJoonisRiba.Items[0].Enabled = false;
                m_cValemJoonisRiba.Items[1].Enabled = false;
            }
            else
            {
                m_cLisaRiba.Enabled = false;
                //
                // m_cStandardRiba
                //
                m_cStandardRiba.Items[3].Enabled = false;
                m_cStandardRiba.Items[5].Enabled = false;
                m_cStandardRiba.Items[6].Enabled = false;
                m_cStandardRiba.Items[8].Enabled = false;
                m_cStandardRiba.Items[9].Enabled = false;
                m_cStandardRiba.Items[12].Enabled = false;
                m_cStandardRiba.Items[14].Enabled = false;
                m_cStandardRiba.Items[15].Enabled = false;
                m_cStandardRiba.Items[16].Enabled = false;
                m_cStandardRiba.Items[18].Enabled = false;
                //
                // ToolStripVormingRiba
                //
                m_cVormingRiba.Items[0].Enabled = false;
                m_cVormingRiba.Items[1].Enabled = false;
                m_cVormingRiba.Items[3].Enabled = false;
                m_cVormingRiba.Items[4].Enabled = false;
                m_cVormingRiba.Items[5].Enabled = false;
                m_cVormingRiba.Items[6].Enabled = false;
                m_cVormingRiba.Items[8].Enabled = false;
                m_cVormingRiba.Items[9].Enabled = false;
                m_cVormingRiba.Items[11].Enabled = false;
                m_cVormingRiba.Items[12].Enabled = false;
                m_cVormingRiba.Items[13].Enabled = false;
                m_cVormingRiba.Items[14].Enabled = false;
                m_cVormingRiba.Items[16].Enabled = false;
                m_cVormingRiba.Items[17].Enabled = false;
                m_cVormingRiba.Items[19].Enabled = false;
                m_cVormingRiba.Items[20].Enabled = false;
                m_cVormingRiba.Items[22].Enabled = false;
                m_cVormingRiba.Items[23].Enabled = false;
                //
                // Menüüriba
                //
                m_cMenüüriba.Items["REDIGEERI"].Enabled = false;
                m_cMenüüriba.Items["VORMINDA"].Enabled = false;
                m_cMenüüriba.Items["VAADE"].Enabled = true;
                m_cMenüüriba.Items["LISA"].Enabled = false;
                m_cMenüüriba.Items["TÖÖVAHENDID"].Enabled = false;
                //
                // mFailMenüü
                //
                ToolStripMenuItem cMenüü = (m_cMenüüriba.Items["FAIL"] as ToolStripMenuItem);
                cMenüü.DropDownItems[0].Enabled = true;
                cMenüü.DropDownItems[1].Enabled = true;
                cMenüü.DropDownItems[3].Enabled = false;
                cMenüü.DropDownItems[4].Enabled = false;
                cMenüü.DropDownItems[6].Enabled = false;
                cMenüü.DropDownItems[7].Enabled = false;
                cMenüü.DropDownItems[9].Enabled = false;
                cMenüü.DropDownItems[11].Enabled = true;
                //
                // mVaadeMenüü
                //
                cMenüü = (m_cMenüüriba.Items["VAADE"] as ToolStripMenuItem);
                cMenüü.DropDownItems[0].Enabled = false;
                cMenüü.DropDownItems[1].Enabled = true;
                //
                // ToolStripValemJoonisRiba
                //
                m_cValemJoonisRiba.Items[0].Enabled = false;
                m_cValemJoonisRiba.Items[1].Enabled = false;
            }
        }
        private void Raam_MdiChildActivate(object Sender,EventArgs e)
        {
            SätiRibadMenüü();
        }
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Raam));

            this.SuspendLayout();

            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;

            this.ClientSize = new Size(284, 261);
            this.Icon = ((Icon)(resources.GetObject("$this.Icon")));
            this.IsMdiContainer = true;
            this.Name = "Raam";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "EvtaRix";

            this.MdiChildActivate += new System.EventHandler(this.Raam_MdiChildActivate);
            this.ResumeLayout(false);
        }
    }
}
