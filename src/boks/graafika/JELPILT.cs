/*
 * An image element made of a point, a Bitmap and m_nLaius/m_nKõrgus. TooSisu saves the bitmap as
 * JPEG, Base64-encodes the bytes and places them as field 2 of a five-field record joined by
 * ERA.g_strTK. SätiSisust splits the record, decodes field 2 and loads it back into m_bm. Clone
 * also clones the bitmap, so the copy gets its own Bitmap object.
 */
using EvtaRix.objekt;
using System;
using System.Drawing;
using System.IO;
using System.Drawing.Imaging;

namespace EvtaRix.boks.graafika
{
    public class JELPILT: JELEMENT, ICloneable
    {
        public Point m_pt;
        public Bitmap m_bm;
        public int m_nLaius;
        public int m_nKõrgus;

        public JELPILT()
        {
            m_pt = new Point();
            m_bm = null;
            m_nLaius = 0;
            m_nKõrgus = 0;
        }

        public object Clone()
        {
            object obj = this.MemberwiseClone();
            (obj as JELPILT).m_bm = (Bitmap)m_bm.Clone();
            return obj;
        }

        public string TooSisu()
        {
            string str = "";

            Bitmap bm = m_bm;
            MemoryStream ms = new MemoryStream();
            // JPEG is lossy and has no alpha channel, so each save and reload can alter pixels
            // slightly and drops transparency.
            bm.Save(ms, ImageFormat.Jpeg);

            string pikk = Convert.ToBase64String(ms.ToArray());

            str = m_pt.X.ToString() + ERA.g_strTK +
                  m_pt.Y.ToString() + ERA.g_strTK +
                  pikk + ERA.g_strTK +
                  m_nLaius.ToString() + ERA.g_strTK +
                  m_nKõrgus.ToString();

            return str;
        }

        public void SätiSisust(string str)
        {
            string[] sõned = str.Split(ERA.g_strTK[0]);
            m_pt.X = int.Parse(sõned[0]);
            m_pt.Y = int.Parse(sõned[1]);
            m_nLaius = int.Parse(sõned[3]);
            m_nKõrgus = int.Parse(sõned[4]);

            byte[] by = Convert.FromBase64String(sõned[2]);

            MemoryStream ms = new MemoryStream(by, 0, by.Length);
            ms.Write(by, 0, by.Length);

            Image img = Image.FromStream(ms, true);

            m_bm = img as Bitmap;
        }
    }
}
