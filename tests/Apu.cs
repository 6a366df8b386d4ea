using System;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using EvtaRix.dokument;
using EvtaRix.dokument.element;
using Xunit;

// Forms share one display and message queue, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace EvtaRix.Tests
{
    /// <summary>
    /// Drives the program the way a user does: Raam started as Programm starts it, menu items
    /// clicked, keys and mouse events handed to the controls that handle them.
    /// </summary>
    static class Apu
    {
        /// <summary>
        /// The texts of the message boxes the program showed; each is read and closed once it
        /// shows, as a user would.
        /// </summary>
        public static readonly System.Collections.Generic.List<string> Teated = new System.Collections.Generic.List<string>();

        static Apu()
        {
            Application.Idle += delegate
            {
                foreach (Form f in Application.OpenForms)
                {
                    if (f.GetType().Name == "MessageBoxForm" && f.Visible)
                    {
                        Teated.Add((string)f.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(f));
                        f.Close();
                        return;
                    }
                }
            };
        }

        public static T Juhtija<T>(Control c, string strNimi) where T : Control
        {
            return (T)c.Controls.Find(strNimi, true)[0];
        }

        public static void Vajuta(Control c, string strNupp)
        {
            Juhtija<Button>(c, strNupp).PerformClick();
        }
        public static Raam AlustaRaam()
        {
            Raam cRaam = new Raam();
            cRaam.SetBounds(100, 100, 1400, 900);
            cRaam.Show();
            Application.DoEvents();
            return cRaam;
        }

        public static ToolStripMenuItem Menüü(Raam cRaam, string strMenüü, int nIndeks)
        {
            ToolStripMenuItem cMenüü = (ToolStripMenuItem)cRaam.MainMenuStrip.Items[strMenüü];
            // The menu bar is opened afresh, as a click on it does.
            Kutsu(cRaam, "M_cMenüüriba_MenuDeactivate", null, null, EventArgs.Empty);
            Kutsu(cRaam, "M_cMenüüriba_MenuActivate", null, null, EventArgs.Empty);
            return (ToolStripMenuItem)cMenüü.DropDownItems[nIndeks];
        }

        /// <summary>
        /// An item of the Töövahendid menu, which Raam fills for the selected element, by its text.
        /// </summary>
        public static void Tööriist(Raam cRaam, string strTekst)
        {
            Menüü(cRaam, "TÖÖVAHENDID", 0);
            ToolStripMenuItem cMenüü = (ToolStripMenuItem)cRaam.MainMenuStrip.Items["TÖÖVAHENDID"];
            cMenüü.DropDownItems.OfType<ToolStripMenuItem>().First(i => i.Text.Replace("&", "") == strTekst).PerformClick();
        }

        /// <summary>
        /// The items of all tool bars.
        /// </summary>
        public static System.Collections.Generic.IEnumerable<ToolStripItem> Nupud(Raam cRaam)
        {
            return cRaam.Controls.OfType<ToolStripPanel>().SelectMany(p => p.Controls.OfType<ToolStrip>()).SelectMany(t => t.Items.OfType<ToolStripItem>());
        }

        public static DokÜmbris Uus(Raam cRaam)
        {
            int nAknaid = cRaam.MdiChildren.Length;
            Menüü(cRaam, "FAIL", 0).PerformClick();
            Assert.Equal(nAknaid + 1, cRaam.MdiChildren.Length);
            // Xvfb has no window manager to activate the new window, so the test does it.
            for (int i = 0; i < 5; i++)
                Application.DoEvents();
            cRaam.MdiChildren[nAknaid].Activate();
            Application.DoEvents();
            return ((Ülesanne)cRaam.ActiveMdiChild).m_cÜmbris;
        }

        /// <summary>
        /// Fills the next modal dialog of type T once it shows: täida runs inside the dialog's
        /// own message loop, as a user's input would.
        /// </summary>
        public static void Dialoogis<T>(Action<T> täida) where T : Form
        {
            EventHandler h = null;
            h = delegate
            {
                foreach (Form f in Application.OpenForms)
                {
                    if (f is T && f.Visible)
                    {
                        Application.Idle -= h;
                        täida((T)f);
                        return;
                    }
                }
            };
            Application.Idle += h;
        }

        /// <summary>
        /// Numbers the selected paragraphs from 3 with Vorminda → Loend…, "Jätka eelmisest" off.
        /// </summary>
        public static void NummerdaKolmest(Raam cRaam)
        {
            Dialoogis<dialoog.VormindaLoend>(f =>
            {
                Juhtija<RadioButton>(f, "ValikNumber").Checked = true;
                Juhtija<TextBox>(f, "BoksAlgusNumber").Text = "3";
                Juhtija<CheckBox>(f, "RuutJätkaEelmisest").Checked = false;
                Vajuta(f, "NuppOK");
            });
            Menüü(cRaam, "VORMINDA", 3).PerformClick();
        }

        /// <summary>
        /// Saves the document with Fail → Salvesta under a new temporary name and opens that file
        /// in a new window, as Fail → Ava does.
        /// </summary>
        public static DokÜmbris SalvestaJaAva(Raam cRaam, DokÜmbris d)
        {
            string strFail = System.IO.Path.Combine(System.IO.Path.GetTempPath(), Guid.NewGuid() + ".mfu");
            d.m_strFailinimi = strFail;
            Menüü(cRaam, "FAIL", 3).PerformClick();
            DokÜmbris d2 = Uus(cRaam);
            d2.AvaFail(strFail);
            System.IO.File.Delete(strFail);
            return d2;
        }

        /// <summary>
        /// Clicks the screen points one by one through the X server, as a user's mouse does, a
        /// click each time the running message loop's timer ticks; then runs pärast.
        /// </summary>
        public static void Klikid(System.Drawing.Point[] arrPunktid, Action pärast)
        {
            Timer cTaimer = new Timer { Interval = 300 };
            int n = 0;
            cTaimer.Tick += delegate
            {
                if (n == arrPunktid.Length)
                {
                    cTaimer.Dispose();
                    pärast();
                    return;
                }
                IntPtr pEkraan = XOpenDisplay(null);
                XTestFakeMotionEvent(pEkraan, -1, arrPunktid[n].X, arrPunktid[n].Y, 0);
                XTestFakeButtonEvent(pEkraan, 1, 1, 0);
                XTestFakeButtonEvent(pEkraan, 1, 0, 0);
                XCloseDisplay(pEkraan);
                n++;
            };
            cTaimer.Start();
        }

        [System.Runtime.InteropServices.DllImport("libX11.so.6")]
        private static extern IntPtr XOpenDisplay(string strNimi);
        [System.Runtime.InteropServices.DllImport("libX11.so.6")]
        private static extern int XCloseDisplay(IntPtr pEkraan);
        [System.Runtime.InteropServices.DllImport("libXtst.so.6")]
        private static extern int XTestFakeMotionEvent(IntPtr pEkraan, int nEkraan, int x, int y, ulong nViide);
        [System.Runtime.InteropServices.DllImport("libXtst.so.6")]
        private static extern int XTestFakeButtonEvent(IntPtr pEkraan, uint nNupp, int bAlla, ulong nViide);

        public static void Kirjuta(Control c, string s)
        {
            foreach (char ch in s)
            {
                if (ch == '\n')
                    Klahv(c, Keys.Enter);
                else
                    Kutsu(c, "OnKeyPress", typeof(Control), new KeyPressEventArgs(ch));
            }
        }

        /// <summary>
        /// Runs the message loop for a while, as the program's timers need.
        /// </summary>
        public static void Oota(int nMillisekundit)
        {
            DateTime dtLõpp = DateTime.Now.AddMilliseconds(nMillisekundit);
            while (DateTime.Now < dtLõpp)
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(20);
            }
        }

        public static void Klahv(Control c, Keys k)
        {
            Kutsu(c, "OnKeyDown", typeof(Control), new KeyEventArgs(k));
        }

        public static void Hiir(Control c, string strSündmus, int x, int y, int nKlikke = 1)
        {
            Kutsu(c, strSündmus, typeof(Control), new MouseEventArgs(MouseButtons.Left, nKlikke, x, y, 0));
        }

        public static object Kutsu(object o, string strMeetod, Type t, params object[] arrArgs)
        {
            MethodInfo m = (t ?? o.GetType()).GetMethod(strMeetod, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance);
            return m.Invoke(o, arrArgs);
        }

        /// <summary>
        /// The document's text: each sign as itself, a tab as \t, a paragraph end as \n and any
        /// other element as its type name in brackets.
        /// </summary>
        public static string Tekst(DokÜmbris d)
        {
            StringBuilder sb = new StringBuilder();
            foreach (PARAGRAAF p in d.m_arrPARAGRAAF)
                foreach (ELEMENT e in p.m_arrELEMENT)
                    sb.Append(e is ELMÄRK ? (e as ELMÄRK).m_sMärk.ToString() : e is ELENTER ? "\n" : e is ELTAB ? "\t" : "[" + e.GetType().Name + "]");
            return sb.ToString();
        }
    }
}
