/*
 * Three points with m_nPaksus and a colour. TooSisu writes them as an eight-field record joined by
 * ERA.g_strTK, and SätiSisust reads it back by splitting on that string's first character. Both
 * methods must agree on the order: three X,Y pairs, then m_nPaksus, then the Win32 colour. Clone
 * copies memberwise, and every field is a value type, so the copy shares nothing.
 */
using EvtaRix.objekt;
using System;
using System.Drawing;

namespace EvtaRix.boks.graafika
{
    public class JELKOLMNURK: JELEMENT, ICloneable
    {
        public Point m_pt1;
        public Point m_pt2;
        public Point m_pt3;
        public int m_nPaksus;
        public Color m_cl;

        public JELKOLMNURK()
        {
            m_pt1 = new Point();
            m_pt2 = new Point();
            m_pt3 = new Point();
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
            str = m_pt1.X.ToString() + ERA.g_strTK +
                  m_pt1.Y.ToString() + ERA.g_strTK +
                  m_pt2.X.ToString() + ERA.g_strTK +
                  m_pt2.Y.ToString() + ERA.g_strTK +
                  m_pt3.X.ToString() + ERA.g_strTK +
                  m_pt3.Y.ToString() + ERA.g_strTK +
                  m_nPaksus.ToString() + ERA.g_strTK +
                  ColorTranslator.ToWin32(m_cl).ToString();

            return str;
        }

        public void SätiSisust(string str)
        {
            // Fields are read by position. Fewer than eight parts throws IndexOutOfRangeException,
            // and a non-numeric part throws FormatException; in both cases the earlier fields have
            // already been overwritten.
            string[] sõned = str.Split(ERA.g_strTK[0]);

            m_pt1.X = int.Parse(sõned[0]);
            m_pt1.Y = int.Parse(sõned[1]);
            m_pt2.X = int.Parse(sõned[2]);
            m_pt2.Y = int.Parse(sõned[3]);
            m_pt3.X = int.Parse(sõned[4]);
            m_pt3.Y = int.Parse(sõned[5]);
            m_nPaksus = int.Parse(sõned[6]);
            m_cl = ColorTranslator.FromWin32(int.Parse(sõned[7]));
        }
    }
}
