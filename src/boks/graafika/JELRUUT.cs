/*
 * An element made of one point, m_nServ (0 by default), m_nPaksus and a colour. TooSisu emits X,
 * Y, m_nServ, m_nPaksus and the Win32 colour separated by ERA.g_strTK. SätiSisust splits on that
 * separator's first character and parses the five parts by position. Clone is a memberwise copy.
 */
using EvtaRix.objekt;
using System;
using System.Drawing;

namespace EvtaRix.boks.graafika
{
    public class JELRUUT: JELEMENT, ICloneable
    {
        public Point m_pt;
        public int m_nServ;
        public int m_nPaksus;
        public Color m_cl;

        public JELRUUT()
        {
            m_pt = new Point();
            m_nServ = 0;
            m_nPaksus = 1;
            m_cl = Color.FromArgb(0x00, 0x00, 0x00);
        }

        public object Clone()
        {
            return (object)this.MemberwiseClone();
        }

        public string TooSisu()
        {
            string str = "";
            // The Win32 colour packs red into the low byte: RGB(0,128,255) is written as 16744448,
            // that is 255·65536 + 128·256.
            str = m_pt.X.ToString() + ERA.g_strTK +
                  m_pt.Y.ToString() + ERA.g_strTK +
                  m_nServ.ToString() + ERA.g_strTK +
                  m_nPaksus.ToString() + ERA.g_strTK +
                  ColorTranslator.ToWin32(m_cl).ToString();

            return str;
        }

        public void SätiSisust(string str)
        {
            string[] sõned = str.Split(ERA.g_strTK[0]);

            m_pt.X = int.Parse(sõned[0]);
            m_pt.Y = int.Parse(sõned[1]);
            m_nServ = int.Parse(sõned[2]);
            m_nPaksus = int.Parse(sõned[3]);
            m_cl = ColorTranslator.FromWin32(int.Parse(sõned[4]));
        }
    }
}
