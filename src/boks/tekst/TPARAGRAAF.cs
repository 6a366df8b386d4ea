/*
 * A paragraph of elements with its alignment. ReastaRead wraps the elements into rows of a given
 * width, breaking after a space when the next word would overflow. ReastaRida sizes each row,
 * applies alignment or Rööp spreading, and sets element positions. The new rows replace this
 * paragraph's old ones in the shared row list at the same place.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Imaging;

namespace EvtaRix.boks.tekst
{
  public class TPARAGRAAF
  {
    public enum HoriJoondus 
    { 
      Vasak = 1,
      Keskel,
      Parem,
      Rööp
    };

    #region ANDMED
    public List<TELEMENT> m_arrELEMENT;
    public HoriJoondus m_Joondus;
    #endregion

    #region SUHTLUS LIIDESE EELDUSTEGA
    #endregion

    #region AVALIKUD
    public TPARAGRAAF()
    {
      m_arrELEMENT = new List<TELEMENT>();
      m_Joondus = HoriJoondus.Vasak;
    }

    public void ReastaRead(List<TRIDA> arrRIDA, int nLaius)
    {
      // Removes every row of this paragraph. e1 ends as the index of the last row removed, which
      // is where the first stood if they were contiguous. If none is present, e1 stays 0 and the
      // new rows go to the front.
      int e1 = 0;
      for (; ; )
      {
        bool bLisatud = false;
        for (int j = 0; j < arrRIDA.Count; j++) if (arrRIDA[j].m_PARAGRAAF == this)
          {
            arrRIDA.RemoveAt(j);
            e1 = j;
            bLisatud = true;
            break;
          }
        if (!bLisatud) break;
      }
      // märkide laiuste lähtestame, sest neid võtame laiuste arvestamisel aluseks
      for (int i = 0; i < m_arrELEMENT.Count; i++)
      {
        TELEMENT elm = m_arrELEMENT[i];
        if (elm.GetType() == typeof(TELMÄRK))
          elm.m_cSuurus.Width = (elm as TELMÄRK).m_nLaius;
      }
      // algreastamise
      List<TRIDA> arrUUSRIDA = new List<TRIDA>();
      int e = 0, v = 0;
      for (int i = 0; i < m_arrELEMENT.Count; i++)
      {
        TELEMENT elm = m_arrELEMENT[i];
        if (elm.GetType() == typeof(TELTAB))
        { // Tabelaatori laiuse valmis sätimine
          // Tab stops fall on multiples of 17 strictly beyond the current row width v: at v = 40
          // the tab becomes 11 wide, at v = 34 a full 17.
          for (int j=0; ; j+=17)
          {
            if  (j > v)
            {
              elm.m_cSuurus.Width = j-v;
              break;
            }
          }
        }
        // kontrollime ridade laiust
        if (e < i && v + elm.m_cSuurus.Width > nLaius)
        {
          ReastaRida(e, i - 1, arrUUSRIDA, false, nLaius);
          v = 0;
          e = i;
        }
        v += elm.m_cSuurus.Width;
        // sõnadega toimetame lähtuvalt sõna pikkusest
        if (elm.GetType() == typeof(TELMÄRK) && ((TELMÄRK)elm).m_sMärk == ' ')
        {
          // Measures the next word up to and including the following space or tab. If it would
          // overflow, the row ends after this space: with width 100, v = 80 and a word of 25, it
          // breaks here.
          Int32 nSõnapikkus = 0;
          for (int j = i + 1; j < m_arrELEMENT.Count; j++)
          {
            TELEMENT elm1 = m_arrELEMENT[j];
            nSõnapikkus += elm1.m_cSuurus.Width;
            if (elm1.GetType() == typeof(TELMÄRK) && ((TELMÄRK)elm1).m_sMärk == ' ' || elm1.GetType() == typeof(TELTAB))
            {
              break;
            }
          }
          if (v + nSõnapikkus > nLaius)
          {
            ReastaRida(e, i, arrUUSRIDA, false, nLaius);
            v = 0;
            e = i + 1;
          }
        }
      }
      // paragraaf on läbi, lisame viimase rea
      ReastaRida(e, m_arrELEMENT.Count - 1, arrUUSRIDA, true, nLaius);
      // lisame read algsesse ritade baasi tagasi
      for (int i = 0; i < arrUUSRIDA.Count; i++) arrRIDA.Insert(i + e1, arrUUSRIDA[i]);
    }
    #endregion

    #region PRIVATIA
    private void ReastaRida(int e1, int e2, 
      List<TRIDA> arrUUSRIDA, Boolean bViimaneRida, int nLaius)
    {
      int nRidaKõrgus = 0, nRidaLaius = 0, nRidaTõus = 0;
      // ridade teisendused
      // leia reasisu maksimaalne kõrgus ja tõus ning koguni laius
      for (int i = e1; i <= e2; i++)
      {
        TELEMENT elm = m_arrELEMENT[i];
        if (nRidaKõrgus < elm.m_cSuurus.Height) nRidaKõrgus = elm.m_cSuurus.Height;
        if (nRidaTõus < elm.m_nTõus) nRidaTõus = elm.m_nTõus;
        nRidaLaius += elm.m_cSuurus.Width;
      }
      // tee paragraaf-tingimuste teisendused
      int nNihe = 0;
      // Rööp widens spaces and tabs in place, which is why ReastaRead first resets character
      // widths to m_nLaius. nNihe stays 0.
      if (m_Joondus == HoriJoondus.Rööp && bViimaneRida == false)
      {
        int nVaba = nLaius-nRidaLaius;
        if (nVaba > 0)
        {
          // leia vabad kohad ridades
          int nVabadeKohtadeArv = 0;
          // A row with free space but no spaces or tabs is left as it is: the division below runs
          // only for a space or tab.
          for (int i = e1; i <= e2; i++)
          {
            TELEMENT elm = m_arrELEMENT[i];
            if ((elm.GetType() == typeof(TELMÄRK) && ((TELMÄRK)elm).m_sMärk == ' ') ||
              elm.GetType() == typeof(TELTAB))
            {
              nVabadeKohtadeArv++;
            }
          }
          // eelmistele vabadele kohtadele lisame laiuse
          for (int i = e1; i <= e2; i++)
          {
            TELEMENT elm = m_arrELEMENT[i];
                if ((elm.GetType() == typeof(TELMÄRK) && ((TELMÄRK)elm).m_sMärk == ' ') ||
              elm.GetType() == typeof(TELTAB))
            {
              // Integer division drops the remainder: 10 spare pixels over 3 gaps add 3 each and
              // leave the row 1 pixel short.
              elm.m_cSuurus.Width += nVaba / nVabadeKohtadeArv;
            }
          }
        }
      }
      else
        switch (m_Joondus)
        {
          case HoriJoondus.Vasak:
          // Rööp reaches here only for the last row, which is left aligned.
          case HoriJoondus.Rööp: nNihe = 0; break;
          case HoriJoondus.Keskel:
            // Rows wider than nLaius keep offset 0 rather than going negative.
            if (nLaius > nRidaLaius) nNihe = (nLaius-nRidaLaius)/2;
            break;
          case HoriJoondus.Parem:if (nLaius > nRidaLaius) nNihe = (nLaius - nRidaLaius); break;
        }
      // tee reasisu teisendused
      TRIDA rida = new TRIDA();
      rida.m_PARAGRAAF = this;
      rida.m_nKõrgus  = nRidaKõrgus;
      rida.m_nTõus = nRidaTõus;
      rida.m_nLaius = nRidaLaius;
      int nPositsioon = nNihe;
      for (int i = e1; i <= e2; i++)
      {
        TELEMENT elm = m_arrELEMENT[i];
        // X is relative to the row start and Y is 0; the Joonista methods add ptNihe when drawing.
        elm.m_ptPositsioon = new Point(nPositsioon, 0);
        elm.m_PARAGRAAF = this;
        rida.m_arrELEMENT.Add(elm);
        nPositsioon += elm.m_cSuurus.Width;
      }
      arrUUSRIDA.Add(rida);
    }

    public EvtaRix.objekt.ELEMENTLÕIK TooElementLõik()
    {
      EvtaRix.objekt.ELEMENTLÕIK elLõik = new EvtaRix.objekt.ELEMENTLÕIK();
      switch(m_Joondus)
      {
        case HoriJoondus.Vasak:elLõik.m_JOONDUS = EvtaRix.objekt.ELEMENTLÕIK.JOONDUS.Vasak;break;
        case HoriJoondus.Keskel:elLõik.m_JOONDUS = EvtaRix.objekt.ELEMENTLÕIK.JOONDUS.Keskel;break;
        case HoriJoondus.Parem:elLõik.m_JOONDUS = EvtaRix.objekt.ELEMENTLÕIK.JOONDUS.Parem;break;
        case HoriJoondus.Rööp:elLõik.m_JOONDUS = EvtaRix.objekt.ELEMENTLÕIK.JOONDUS.Rööp;break;
      }
      elLõik.m_bMurraRida = false;
      return elLõik;
    }
    #endregion
  }
}
