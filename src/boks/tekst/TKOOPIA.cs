/*
 * A snapshot of the text. LisaKoopia deep-copies paragraphs, both cursor positions and an action
 * label into it, and SätiKoopiast rebuilds the caller's paragraph and row lists from it. Both make
 * new elements with cloned fonts, so the live text and the snapshot share no objects, and one
 * snapshot can be restored more than once.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing.Imaging;

namespace EvtaRix.boks.tekst
{
  public class TKOOPIA
  {
    #region ANDMED
    private List<TPARAGRAAF> m_arrPARAGRAAF;
    private Int32 m_nKursor;      // kursori asukoht dataobjektis
    private Int32 m_nShiftKursor; // kursori shift asukoht dataobjektis
    public String m_strTegevus;   // viimane tehtud tegevus
    #endregion

    #region AVALIKUD
    public TKOOPIA()
    {
      m_arrPARAGRAAF = new List<TPARAGRAAF>();
    }
    /// <summary>
    /// Goes through the full overload, so the other snapshot's paragraphs are copied again rather
    /// than shared.
    /// </summary>
    public void LisaKoopia(TKOOPIA koopia)
    {
      LisaKoopia(koopia.m_strTegevus, koopia.m_arrPARAGRAAF, koopia.m_nKursor, koopia.m_nShiftKursor);
    }

    /// <summary>
    /// Element sizes are recomputed at nSuum, but positions stay unset. Each paragraph gets one
    /// empty TRIDA that only marks its slot; ReastaRead later finds that row by paragraph and
    /// replaces it with real rows at the same index.
    /// </summary>
    public void SätiKoopiast(List<TPARAGRAAF> arrPARAGRAAF, List<TRIDA> arrRIDA, ref Int32 nKursor, ref Int32 nShiftKursor,
      int nSuum)
    {
      // baasi puhastus
      arrPARAGRAAF.Clear();
      arrRIDA.Clear();

      // kursor
      nKursor = m_nKursor;
      nShiftKursor = m_nShiftKursor;

      for (int i = 0; i < m_arrPARAGRAAF.Count; i++)
      {
        TPARAGRAAF par = m_arrPARAGRAAF[i];
        TPARAGRAAF parPar = new TPARAGRAAF();
        parPar.m_Joondus = par.m_Joondus;
        for (int j = 0; j < par.m_arrELEMENT.Count; j++)
        {
          TELEMENT elm = par.m_arrELEMENT[j];
          // This is an exact type comparison, so an element of any other type, including a
          // subclass, is left out of the copy.
          if (elm.GetType() == typeof(TELMÄRK))
          {
            TELMÄRK elmMärk = new TELMÄRK();
            elmMärk.m_sMärk = (elm as TELMÄRK).m_sMärk;
            elmMärk.m_KIRI = (TKIRI)elm.m_KIRI.Clone();
            elmMärk.ArvutaSuurus(nSuum);
            parPar.m_arrELEMENT.Add(elmMärk as TELEMENT);
          }
          else if (elm.GetType() == typeof(TELTAB))
          {
            TELTAB elmTab = new TELTAB();
            elmTab.m_KIRI = (TKIRI)elm.m_KIRI.Clone();
            elmTab.ArvutaSuurus(nSuum);
            parPar.m_arrELEMENT.Add(elmTab as TELEMENT);
          }
          else if (elm.GetType() == typeof(TELENTER))
          {
            TELENTER elmEnter = new TELENTER();
            elmEnter.m_KIRI = (TKIRI)elm.m_KIRI.Clone();
            elmEnter.ArvutaSuurus(nSuum);
            parPar.m_arrELEMENT.Add(elmEnter as TELEMENT);
          }
        }
        arrPARAGRAAF.Add(parPar);

        TRIDA parRida = new TRIDA();
        parRida.m_PARAGRAAF = parPar;
        arrRIDA.Add(parRida);
      }
    }

    /// <summary>
    /// Paragraphs are appended to the held list. Sizes are not copied, since SätiKoopiast measures
    /// anew at its own zoom.
    /// </summary>
    public void LisaKoopia(
      String strTegevus,
      List<TPARAGRAAF> arrPARAGRAAF, Int32 nKursor, Int32 nShiftKursor)
    {
      // tegevus
      m_strTegevus = strTegevus;
      // kursor
      m_nKursor = nKursor;
      m_nShiftKursor = nShiftKursor;
      // PARAGRAAFid
      for (int i = 0; i < arrPARAGRAAF.Count; i++)
      {
        TPARAGRAAF parBAS = arrPARAGRAAF[i];
        TPARAGRAAF parKoopia = new TPARAGRAAF();
        parKoopia.m_Joondus = parBAS.m_Joondus;
        // ELEMENTtide koopia
        for (int j = 0; j < parBAS.m_arrELEMENT.Count; j++)
        {
          TELEMENT elmBAS = parBAS.m_arrELEMENT[j];
          if (elmBAS.GetType() == typeof(TELMÄRK))
          {
            TELMÄRK elmMärk = new TELMÄRK();
            elmMärk.m_sMärk = (elmBAS as TELMÄRK).m_sMärk;
            // Cloning the font keeps later formatting of the live text from changing the snapshot.
            elmMärk.m_KIRI = (TKIRI)elmBAS.m_KIRI.Clone();
            parKoopia.m_arrELEMENT.Add(elmMärk as TELEMENT);
          }
          else if (elmBAS.GetType() == typeof(TELTAB))
          {
            TELTAB elmTab = new TELTAB();
            elmTab.m_KIRI = (TKIRI)elmBAS.m_KIRI.Clone();
            parKoopia.m_arrELEMENT.Add(elmTab as TELEMENT);
          }
          else if (elmBAS.GetType() == typeof(TELENTER))
          {
            TELENTER elmEnter = new TELENTER();
            elmEnter.m_KIRI = (TKIRI)elmBAS.m_KIRI.Clone();
            parKoopia.m_arrELEMENT.Add(elmEnter as TELEMENT);
          }
        }
        m_arrPARAGRAAF.Add(parKoopia);
      }
    }
    #endregion
  }
}
