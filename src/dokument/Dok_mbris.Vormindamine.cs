/*
 * Applies character and paragraph formatting, inserts symbols and shows undo and redo history
 * pickers for the document control. Most formatting entry points first pass the request to the
 * formula box or the text box if one of them is visible. Otherwise they find a range of flat
 * element indices with TooKursorid, wrap the change in a VORMING or VORMPARAGRAAF task and hand it
 * to VormindaElement or VormindaParagraaf. Those walkers number elements across all paragraphs
 * with one running counter and descend into tables, which advance that counter through their own
 * cells. Each document-level change is bracketed by KoopiaMiinus and KoopiaPluss with the label
 * "Vormindamine" and followed by ReastaElemendid and Värskenda.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;

using EvtaRix;
using EvtaRix.dokument;
using EvtaRix.dokument.element;
using EvtaRix.boks;
using EvtaRix.boks.tekst;
using EvtaRix.boks.graafika;
using EvtaRix.boks.valem;
using EvtaRix.dialoog;
using EvtaRix.objekt;

namespace EvtaRix.dokument
{
  public partial class DokÜmbris : Control
  {
    #region Üleääresed

    #region Vormindamine

    /// <summary>
    /// Opens a background-highlight picker as a borderless drop-down at ptAsukoht relative to
    /// cJuhtija. The picker starts from the highlight of the first selected element, and the choice
    /// is applied in CValijaEsiletõst_TaustKlikkida.
    /// </summary>
    public void VormingEsiletõst(Point ptAsukoht, Control cJuhtija)
    {
      // The selection start is always the smaller of the two cursors, because the shift cursor may
      // sit before or after the main cursor.
      int n = (m_nKursor < m_nShiftKursor ? m_nKursor : m_nShiftKursor);

      TaustaValija cValija = new TaustaValija(m_arrKOIKELEMENDID[n].m_nEsiletõst);
      cValija.TaustKlikkida += new TaustKlikkidaSündmus(CValijaEsiletõst_TaustKlikkida);
      // Zero margins and padding on both the drop-down and its host make the picker fill the popup
      // with no border gap.
      ToolStripDropDown cHosti = new ToolStripDropDown();
      cHosti.Margin = Padding.Empty;
      cHosti.Padding = Padding.Empty;
      ToolStripControlHost cHost = new ToolStripControlHost(cValija);
      cHost.Margin = Padding.Empty;
      cHost.Padding = Padding.Empty;
      cHosti.Items.Add(cHost);
      cHosti.Show(cJuhtija, ptAsukoht);
      cValija.Focus();
    }
    /// <summary>
    /// Receives the chosen highlight value n and applies it to the selection, or to the word at the
    /// cursor if nothing is selected. The cursors are read when the click happens, not when the
    /// popup opened.
    /// </summary>
    private void CValijaEsiletõst_TaustKlikkida(int n)
    {
      KoopiaMiinus("Vormindamine");

      int n1 = 0;
      int n2 = 0;
      int m = (m_nKursor < m_nShiftKursor ? m_nKursor : m_nShiftKursor);
      ELEMENT eEl = m_arrKOIKELEMENDID[m];
      // Fills n1 (inclusive) and n2 (exclusive) with the flat index range that the formatting will
      // cover.
      TooKursorid(m, ref n1, ref n2);
      VORMING vYlesanne = new VORMING();
      vYlesanne.m_TÜÜP = VORMING.VTÜÜP.Esiletõst;
      vYlesanne.m_oVäärtus = n;
      VormindaElement(vYlesanne, n1, n2);

      // Formatting can change element sizes, so the elements are laid out again before the view is
      // redrawn.
      ReastaElemendid();
      Värskenda(true, true, true, false, true);

      KoopiaPluss("Vormindamine");

      Focus();
    }
    /// <summary>
    /// Sets the font family by name. The formula box is checked before the text box, so if both are
    /// visible the formula box gets the change.
    /// </summary>
    public void VormingKirjatüüp(string strKirjatüüp)
    {
      if (m_cValemBoks.Visible)
      {
        m_cValemBoks.VormingKirjatüüp(strKirjatüüp);
        return;
      }
      else if (m_cTekstiboks.Visible)
      {
        m_cTekstiboks.VormingKirjatüüp(strKirjatüüp);
        return;
      }

      Focus();
      KoopiaMiinus("Vormindamine");

      int n1 = 0;
      int n2 = 0;
      int m = (m_nKursor < m_nShiftKursor ? m_nKursor : m_nShiftKursor);
      ELEMENT eEl = m_arrKOIKELEMENDID[m];
      TooKursorid(m, ref n1, ref n2);
      VORMING vYlesanne = new VORMING();
      vYlesanne.m_TÜÜP = VORMING.VTÜÜP.Kirjatüüp;
      vYlesanne.m_oVäärtus = strKirjatüüp;
      VormindaElement(vYlesanne, n1, n2);

      ReastaElemendid();
      Värskenda(true, true, true, false, true);

      KoopiaPluss("Vormindamine");
    }
    /// <summary>
    /// Sets the font size from text. In the document itself only whole numbers from 1 to 1200 are
    /// accepted; other numbers show a message and leave the text as it is.
    /// </summary>
    public void VormingSuurus(string strSuurus)
    {
      if (m_cValemBoks.Visible)
      {
        m_cValemBoks.VormingSuurus(strSuurus);
        return;
      }
      else if (m_cTekstiboks.Visible)
      {
        m_cTekstiboks.VormingSuurus(strSuurus);
        return;
      }

      int nSuurus = 0;
      // Because the formatting steps sit inside this try, an exception thrown by any of them also
      // ends in the integer message box below, and KoopiaPluss is then skipped.
      try
      {
        nSuurus = Int32.Parse(strSuurus);
        // Example: "12" parses to 12 and is applied, "0" or "1500" shows the range message, and
        // "12pt" fails to parse and falls to the catch.
        if (nSuurus < 1 || nSuurus > 1200)
          MessageBox.Show("Kirjasuurus 1 - 1200!");
        else
        {
          Focus();
          KoopiaMiinus("Vormindamine");

          int nO1 = 0;
          int nO2 = 0;
          int n = (m_nKursor < m_nShiftKursor ? m_nKursor : m_nShiftKursor);
          ELEMENT eEl = m_arrKOIKELEMENDID[n];
          TooKursorid(n, ref nO1, ref nO2);
          VORMING vYlesanne = new VORMING();
          vYlesanne.m_TÜÜP = VORMING.VTÜÜP.Suurus;
          vYlesanne.m_oVäärtus = nSuurus;
          VormindaElement(vYlesanne, nO1, nO2);

          ReastaElemendid();
          Värskenda(true, true, true, false, true);

          KoopiaPluss("Vormindamine");
        }
      }
      catch
      {
        MessageBox.Show("Täisarv reguleerib!");
      }
    }
    /// <summary>
    /// Toggles superscript. The new value is the opposite of the flag on the first selected
    /// element, applied to the whole range. So a range whose first element is superscript becomes
    /// plain throughout, even if the later elements were not superscript.
    /// </summary>
    public void VormingÜlaindeks()
    {
      if (m_cValemBoks.Visible)
      {
        m_cValemBoks.VormingÜlaindeks();
        return;
      }
      else if (m_cTekstiboks.Visible)
      {
        m_cTekstiboks.VormingÜlaindeks();
        return;
      }

      KoopiaMiinus("Vormindamine");

      int n1 = 0;
      int n2 = 0;
      int n = (m_nKursor < m_nShiftKursor ? m_nKursor : m_nShiftKursor);
      ELEMENT eEl = m_arrKOIKELEMENDID[n];
      TooKursorid(n, ref n1, ref n2);
      VORMING vYlesanne = new VORMING();
      vYlesanne.m_TÜÜP = VORMING.VTÜÜP.Ülaindeks;
      // The value is boxed as a bool; VormindaElement turns it back with Boolean.Parse on its
      // ToString form.
      vYlesanne.m_oVäärtus = !eEl.m_KIRI.m_bÜlaindeks;
      VormindaElement(vYlesanne, n1, n2);

      ReastaElemendid();
      Värskenda(true, true, true, false, true);

      KoopiaPluss("Vormindamine");
    }
    /// <summary>
    /// Toggles subscript the same way as superscript. VormindaElement clears superscript on each
    /// element that becomes subscript.
    /// </summary>
    public void VormingAlaindeks()
    {
      if (m_cValemBoks.Visible)
      {
        m_cValemBoks.VormingAlaindeks();
        return;
      }
      else if (m_cTekstiboks.Visible)
      {
        m_cTekstiboks.VormingAlaindeks();
        return;
      }

      KoopiaMiinus("Vormindamine");

      int n1 = 0;
      int n2 = 0;
      int n = (m_nKursor < m_nShiftKursor ? m_nKursor : m_nShiftKursor);
      ELEMENT eEl = m_arrKOIKELEMENDID[n];
      TooKursorid(n, ref n1, ref n2);
      VORMING vYlesanne = new VORMING();
      vYlesanne.m_TÜÜP = VORMING.VTÜÜP.Alaindeks;
      vYlesanne.m_oVäärtus = !eEl.m_KIRI.m_bAlaindeks;
      VormindaElement(vYlesanne, n1, n2);

      ReastaElemendid();
      Värskenda(true, true, true, false, true);

      KoopiaPluss("Vormindamine");
    }
    /// <summary>
    /// Toggles strikethrough from the opposite of the first selected element's flag.
    /// </summary>
    public void VormingLäbikriipsutama()
    {
      if (m_cValemBoks.Visible)
      {
        m_cValemBoks.VormingLäbikriipsutama();
        return;
      }
      else if (m_cTekstiboks.Visible)
      {
        m_cTekstiboks.VormingLäbikriipsutama();
        return;
      }

      KoopiaMiinus("Vormindamine");

      int n1 = 0;
      int n2 = 0;
      int n = (m_nKursor < m_nShiftKursor ? m_nKursor : m_nShiftKursor);
      ELEMENT eEl = m_arrKOIKELEMENDID[n];
      TooKursorid(n, ref n1, ref n2);
      VORMING vYlesanne = new VORMING();
      vYlesanne.m_TÜÜP = VORMING.VTÜÜP.Läbikriipsutama;
      vYlesanne.m_oVäärtus = !eEl.m_KIRI.m_bLäbikriipsutatud;
      VormindaElement(vYlesanne, n1, n2);

      ReastaElemendid();
      Värskenda(true, true, true, false, true);

      KoopiaPluss("Vormindamine");
    }
    /// <summary>
    /// Toggles underline from the opposite of the first selected element's flag.
    /// </summary>
    public void VormingAllakriipsutama()
    {
      if (m_cValemBoks.Visible)
      {
        m_cValemBoks.VormingAllakriipsutama();
        return;
      }
      else if (m_cTekstiboks.Visible)
      {
        m_cTekstiboks.VormingAllakriipsutama();
        return;
      }

      KoopiaMiinus("Vormindamine");

      int n1 = 0;
      int n2 = 0;
      int n = (m_nKursor < m_nShiftKursor ? m_nKursor : m_nShiftKursor);
      ELEMENT eEl = m_arrKOIKELEMENDID[n];
      TooKursorid(n, ref n1, ref n2);
      VORMING vYlesanne = new VORMING();
      vYlesanne.m_TÜÜP = VORMING.VTÜÜP.Allakriipsutama;
      vYlesanne.m_oVäärtus = !eEl.m_KIRI.m_bAllakriipsutatud;
      VormindaElement(vYlesanne, n1, n2);

      ReastaElemendid();
      Värskenda(true, true, true, false, true);

      KoopiaPluss("Vormindamine");
    }
    /// <summary>
    /// Toggles italic from the opposite of the first selected element's flag.
    /// </summary>
    public void VormingKaldkiri()
    {
      if (m_cValemBoks.Visible)
      {
        m_cValemBoks.VormingKaldkiri();
        return;
      }
      else if (m_cTekstiboks.Visible)
      {
        m_cTekstiboks.VormingKaldkiri();
        return;
      }

      KoopiaMiinus("Vormindamine");

      int n1 = 0;
      int n2 = 0;
      int n = (m_nKursor < m_nShiftKursor ? m_nKursor : m_nShiftKursor);
      ELEMENT eEl = m_arrKOIKELEMENDID[n];
      TooKursorid(n, ref n1, ref n2);
      VORMING vYlesanne = new VORMING();
      vYlesanne.m_TÜÜP = VORMING.VTÜÜP.Kaldkiri;
      vYlesanne.m_oVäärtus = !eEl.m_KIRI.m_bKaldkiri;
      VormindaElement(vYlesanne, n1, n2);

      ReastaElemendid();
      Värskenda(true, true, true, false, true);

      KoopiaPluss("Vormindamine");
    }
    /// <summary>
    /// Toggles bold from the opposite of the first selected element's flag.
    /// </summary>
    public void VormingPaks()
    {
      if (m_cValemBoks.Visible)
      {
        m_cValemBoks.VormingPaks();
        return;
      }
      else if (m_cTekstiboks.Visible)
      {
        m_cTekstiboks.VormingPaks();
        return;
      }

      KoopiaMiinus("Vormindamine");

      int n1 = 0;
      int n2 = 0;
      int n = (m_nKursor < m_nShiftKursor ? m_nKursor : m_nShiftKursor);
      ELEMENT eEl = m_arrKOIKELEMENDID[n];
      TooKursorid(n, ref n1, ref n2);
      VORMING vYlesanne = new VORMING();
      vYlesanne.m_TÜÜP = VORMING.VTÜÜP.Paks;
      vYlesanne.m_oVäärtus = !eEl.m_KIRI.m_bPaks;
      VormindaElement(vYlesanne, n1, n2);

      ReastaElemendid();
      Värskenda(true, true, true, false, true);

      KoopiaPluss("Vormindamine");
    }

    /// <summary>
    /// Finds the range to format. A non-empty selection is used as it is. Otherwise the range is
    /// the word containing flat index n, bounded by spaces or tabs within its paragraph. Example: a
    /// paragraph of five elements 'a','b',' ','c','d' that starts at flat index 10, with the cursor
    /// at 'd' (n = 14). The backward scan finds the space at k = 2, so n1 = 12. The forward scan
    /// finds nothing, so n2 = 10 + 5 = 15, and the range 12..14 covers " cd".
    /// </summary>
    private void TooKursorid(int n, ref int n1, ref int n2)
    {
      int m1 = (m_nKursor < m_nShiftKursor ? m_nKursor : m_nShiftKursor);
      int m2 = (m_nKursor > m_nShiftKursor ? m_nKursor : m_nShiftKursor);
      // With distinct cursors the range is [m1, m2), so the element at the larger cursor is not
      // included.
      if (m1 != m2)
      {
        n1 = m1;
        n2 = m2;
        return;
      }

      // m is the running flat index; it must advance in exactly the same order as in
      // VormindaElement and VormindaParagraaf, or the range would hit the wrong elements.
      int m = 0;
      for (int i = 0; i < m_arrPARAGRAAF.Count; i++)
      {
        PARAGRAAF cPar = m_arrPARAGRAAF[i];
        // n0 is the flat index of the paragraph's first element; word bounds are computed as n0
        // plus a position in this paragraph.
        int n0 = m;

        for (int j = 0; j < cPar.m_arrELEMENT.Count; j++)
        {
          ELEMENT cEl = cPar.m_arrELEMENT[j];
          if (m == n)
          {
            n1 = n0;
            // Scans left for the nearest space or tab. If none exists, n1 stays at the paragraph
            // start.
            for (int k = j - 1; k >= 0; k--)
            {
              ELEMENT cEle = cPar.m_arrELEMENT[k];
              if (cEle.GetType() == typeof(ELMÄRK) && (cEle as ELMÄRK).m_sMärk == ' ' ||
                cEle.GetType() == typeof(ELTAB))
              {
                // The separator found on the left is itself inside the range, because the range is
                // inclusive at n1.
                n1 = n0 + k;
                break;
              }
            }

            // Default end is just past the paragraph's last element, used when no separator
            // follows.
            n2 = n0 + cPar.m_arrELEMENT.Count;
            for (int k = j + 1; k < cPar.m_arrELEMENT.Count; k++)
            {
              ELEMENT cEle = cPar.m_arrELEMENT[k];
              if ((cEle.GetType() == typeof(ELMÄRK) && (cEle as ELMÄRK).m_sMärk == ' ') ||
                cEle.GetType() == typeof(ELTAB))
              {
                // The separator on the right is excluded, because n2 is exclusive.
                n2 = n0 + k;
                break;
              }
            }
            return;
          }

          // A table counts as one index itself, then hands the counter to the table, which walks
          // its cells. It returns true once it has resolved n inside a cell and set n1 and n2.
          m++;
          if (cEl.GetType() == typeof(ELTABEL))
            if ((cEl as ELTABEL).TooKursorid(ref m, n, ref n1, ref n2))
              return;
        }
      }
    }

    /// <summary>
    /// Applies one formatting task to every element whose flat index lies in [n1, n2), including
    /// elements inside tables. If n1 equals n2 nothing changes.
    /// </summary>
    private void VormindaElement(VORMING vorming, int n1, int n2)
    {
      int m = 0;
      for (int i = 0; i < m_arrPARAGRAAF.Count; i++)
      {
        PARAGRAAF cPar = m_arrPARAGRAAF[i];
        for (int j = 0; j < cPar.m_arrELEMENT.Count; j++)
        {
          ELEMENT cEl = cPar.m_arrELEMENT[j];
          if (m >= n1 && m < n2)
          {
            // The task value is stored as object and read back through ToString and Parse, so its
            // string form must parse as the type each case expects.
            switch (vorming.m_TÜÜP)
            {
              case VORMING.VTÜÜP.Kirjatüüp: cEl.m_KIRI.m_strKirjatüüp = vorming.m_oVäärtus.ToString(); break;
              // Int32.Parse throws if the stored value is not a whole number. VormingSuurus checks
              // this before calling.
              case VORMING.VTÜÜP.Suurus: cEl.m_KIRI.m_nSuurus = Int32.Parse(vorming.m_oVäärtus.ToString()); break;

              case VORMING.VTÜÜP.Paks: cEl.m_KIRI.m_bPaks = Boolean.Parse(vorming.m_oVäärtus.ToString()); break;
              case VORMING.VTÜÜP.Kaldkiri: cEl.m_KIRI.m_bKaldkiri = Boolean.Parse(vorming.m_oVäärtus.ToString()); break;
              case VORMING.VTÜÜP.Allakriipsutama: cEl.m_KIRI.m_bAllakriipsutatud = Boolean.Parse(vorming.m_oVäärtus.ToString()); break;
              case VORMING.VTÜÜP.Läbikriipsutama: cEl.m_KIRI.m_bLäbikriipsutatud = Boolean.Parse(vorming.m_oVäärtus.ToString()); break;

              // Superscript and subscript are exclusive: turning one on clears the other, while
              // turning one off leaves the other as it was. The break after the if runs in every
              // case.
              case VORMING.VTÜÜP.Ülaindeks: cEl.m_KIRI.m_bÜlaindeks = Boolean.Parse(vorming.m_oVäärtus.ToString());
                if (cEl.m_KIRI.m_bÜlaindeks)
                  cEl.m_KIRI.m_bAlaindeks = false; break;
              case VORMING.VTÜÜP.Alaindeks: cEl.m_KIRI.m_bAlaindeks = Boolean.Parse(vorming.m_oVäärtus.ToString());
                if (cEl.m_KIRI.m_bAlaindeks)
                  cEl.m_KIRI.m_bÜlaindeks = false; break;

              // The stored integer is read as a Win32 color value and converted with
              // ColorTranslator.FromWin32.
              case VORMING.VTÜÜP.Kirjavärv: cEl.m_KIRI.m_clKirjavärv = ColorTranslator.FromWin32(Int32.Parse(vorming.m_oVäärtus.ToString())); break;

              // Highlight is kept on the element itself rather than in its KIRI.
              case VORMING.VTÜÜP.Esiletõst: cEl.m_nEsiletõst = Int32.Parse(vorming.m_oVäärtus.ToString()); break;

              // Kiri copies a whole ELEMENTKIRI from the font dialog into the element's KIRI
              // through Säti.
              case VORMING.VTÜÜP.Kiri: cEl.m_KIRI.Säti(vorming.m_oVäärtus as ELEMENTKIRI); break;
            }
            // Characters, paragraph ends and tabs measure their size from their font, so after a
            // change they are measured again at the current zoom.
            if (cEl.GetType() == typeof(ELMÄRK))
              (cEl as ELMÄRK).ArvutaSuurus(m_nSuum);
            else if (cEl.GetType() == typeof(ELENTER))
              (cEl as ELENTER).ArvutaSuurus(m_nSuum);
            else if (cEl.GetType() == typeof(ELTAB))
              (cEl as ELTAB).ArvutaSuurus(m_nSuum);
          }
          // Same counting rule as TooKursorid: the table takes one index, then VormindaElement on
          // the table continues the count and formats any cells in range.
          m++;
          if (cEl.GetType() == typeof(ELTABEL))
            (cEl as ELTABEL).VormindaElement(ref m, n1, n2, m_nSuum, vorming);
        }
      }
    }
    /// <summary>
    /// Applies a paragraph-level task to every paragraph that owns at least one element in [n1,
    /// n2). A paragraph is written once for each of its elements in range; the result is the same
    /// each time.
    /// </summary>
    private void VormindaParagraaf(VORMPARAGRAAF vorming, int n1, int n2)
    {
      int m = 0;
      PARAGRAAF cEsimene = null;
      for (int i = 0; i < m_arrPARAGRAAF.Count; i++)
      {
        PARAGRAAF cPar = m_arrPARAGRAAF[i];
        for (int j = 0; j < cPar.m_arrELEMENT.Count; j++)
        {
          ELEMENT cEl = cPar.m_arrELEMENT[j];
          if (m >= n1 && m < n2)
          {
            // Remembers the first paragraph reached in range, which the list case uses to decide
            // where numbering starts.
            cEsimene = cEsimene ?? cPar;
            switch (vorming.m_TÜÜP)
            {
              // The alignment arrives as text and is turned back into the enum by name; Enum.Parse
              // throws if the name is unknown.
              case VORMPARAGRAAF.PTÜÜP.Joondus: cPar.m_Joondus = ((PARAGRAAF.HoriJoondus)Enum.Parse(typeof(PARAGRAAF.HoriJoondus), vorming.m_oVäärtus.ToString())); break;
              case VORMPARAGRAAF.PTÜÜP.Lõik:
                {
                  ELEMENTLÕIK lõik = vorming.m_oVäärtus as ELEMENTLÕIK;
                  // Maps the dialog's alignment onto the paragraph's own enum. Any value not
                  // listed leaves the alignment unchanged.
                  switch (lõik.m_JOONDUS)
                  {
                    case ELEMENTLÕIK.JOONDUS.Vasak: cPar.m_Joondus = PARAGRAAF.HoriJoondus.Vasak; break;
                    case ELEMENTLÕIK.JOONDUS.Keskel: cPar.m_Joondus = PARAGRAAF.HoriJoondus.Keskel; break;
                    case ELEMENTLÕIK.JOONDUS.Parem: cPar.m_Joondus = PARAGRAAF.HoriJoondus.Parem; break;
                    case ELEMENTLÕIK.JOONDUS.Rööp: cPar.m_Joondus = PARAGRAAF.HoriJoondus.Rööp; break;
                  }
                  // Copies the line-break setting from the dialog values as well.
                  cPar.m_bMurraRida = lõik.m_bMurraRida;
                  break;
                }
              case VORMPARAGRAAF.PTÜÜP.Loend:
                // A null value removes the list formatting. Otherwise each paragraph gets its own
                // clone of the list, so that paragraphs do not share one object; the first
                // selected paragraph starts the numbering and the ones after it continue it.
                if (vorming.m_oVäärtus == null) cPar.m_LOEND = null;
                else cPar.m_LOEND = (LOEND)(vorming.m_oVäärtus as LOEND).Clone();
                // Example: three selected paragraphs with a numbered list; the first starts its
                // own numbering, and the second and third are marked to continue from the one
                // before.
                if (cPar != cEsimene && cPar.m_LOEND is LDNUMBER) (cPar.m_LOEND as LDNUMBER).m_bJätkaEelmisest = true;
                break;
            }
          }
          m++;
          if (cEl.GetType() == typeof(ELTABEL))
            (cEl as ELTABEL).VormindaParagraaf(ref m, n1, n2, vorming);
        }
      }
    }

    #endregion

    #region Lisamine

    /// <summary>
    /// Inserts the characters of strSümbolid at the main cursor, each with the font name at the
    /// same position in arrKirjatüüp, which must hold at least as many entries as the string has
    /// characters.
    /// </summary>
    private void LisaSümbolid(string strSümbolid, string[] arrKirjatüüp)
    {
      // Any selection is deleted first, so the main cursor marks a single insertion point.
      AlustaKirjutamist();
      KustutaValitudElemendid();

      int m = 0;
      for (int i = 0; i < m_arrPARAGRAAF.Count; i++)
      {
        PARAGRAAF cPar = m_arrPARAGRAAF[i];
        for (int j = 0; j < cPar.m_arrELEMENT.Count; j++)
        {
          ELEMENT cEl = cPar.m_arrELEMENT[j];
          // Walks with the same flat counter as the formatting code until it reaches the element
          // at the cursor. The new characters go in front of that element. If no element has the
          // cursor index, nothing is inserted.
          if (m == m_nKursor)
          {
            for (int k = 0; k < strSümbolid.Length; k++)
            {
              ELMÄRK eMärk = new ELMÄRK();
              eMärk.m_sMärk = strSümbolid[k];
              // Each new character takes a clone of the cursor element's font and its highlight,
              // so later changes to it do not touch the original element.
              eMärk.m_KIRI = (KIRI)cEl.m_KIRI.Clone();
              eMärk.m_KIRI.m_strKirjatüüp = arrKirjatüüp[k];
              eMärk.m_nEsiletõst = cEl.m_nEsiletõst;
              eMärk.ArvutaSuurus(m_nSuum);
              // Inserting at j + k keeps the characters in string order; each one moves the cursor
              // forward and collapses the selection onto it.
              cPar.m_arrELEMENT.Insert(j + k, eMärk);
              m_nKursor++;
              m_nShiftKursor = m_nKursor;
            }
            // Only this paragraph's lines are laid out again, not the whole document.
            cPar.ReastaRead(m_arrRIDA, m_cVaade.ClientSize.Width, m_nSuum, m_arrPARAGRAAF, null);
            Värskenda(true, true, false, false, true);
            return;
          }

          m++;

          // If the cursor lies inside a table cell, the table inserts the characters and returns
          // true; the cell heights and then the table size are recomputed before the paragraph is
          // laid out again.
          if (cEl.GetType() == typeof(ELTABEL))
            if ((cEl as ELTABEL).LisaSümbolid(strSümbolid, arrKirjatüüp, ref m, ref m_nKursor, ref m_nShiftKursor, m_nSuum))
            {
              cPar.ReastaRead(m_arrRIDA, m_cVaade.ClientSize.Width, m_nSuum, m_arrPARAGRAAF, null);
              (cEl as ELTABEL).ArvutaLahtriteKõrgused(m_nSuum);
              (cEl as ELTABEL).ArvutaSuurus(m_nSuum);
              Värskenda(true, true, false, false, true);
              return;
            }
        }
      }
    }

    #endregion

    #region Tagasivõtmine, Uuestitegemine

    /// <summary>
    /// Opens a drop-down listing the redo steps of whichever editor is active: drawing box first,
    /// then text box, then formula box, otherwise the document.
    /// </summary>
    public void UuestiTegemaLoend(Point pt, Control cJuhtija)
    {
      string[] strKirjeldus = null;
      if (m_cJoonisBoks.Visible)
      {
        strKirjeldus = new string[m_cJoonisBoks.m_arrUUESTITEGEMAmiinus.Count];
        int m2 = 0;
        // The list is read from its end, so the newest step is shown first.
        for (int i = m_cJoonisBoks.m_arrUUESTITEGEMAmiinus.Count - 1; i >= 0; i--)
        {
          strKirjeldus[m2] = m_cJoonisBoks.m_arrUUESTITEGEMAmiinus[i].m_strTegevus;
          m2++;
        }
      }
      else if (m_cTekstiboks.Visible)
      {
        strKirjeldus = new string[m_cTekstiboks.m_arrUUESTITEGEMAmiinus.Count];
        int m2 = 0;
        for (int i = m_cTekstiboks.m_arrUUESTITEGEMAmiinus.Count - 1; i >= 0; i--)
        {
          strKirjeldus[m2] = m_cTekstiboks.m_arrUUESTITEGEMAmiinus[i].m_strTegevus;
          m2++;
        }
      }
      else if (m_cValemBoks.Visible)
      {
        strKirjeldus = new string[m_cValemBoks.m_arrUUESTITEGEMAmiinus.Count];
        int m2 = 0;
        for (int i = m_cValemBoks.m_arrUUESTITEGEMAmiinus.Count - 1; i >= 0; i--)
        {
          strKirjeldus[m2] = m_cValemBoks.m_arrUUESTITEGEMAmiinus[i].m_strTegevus;
          m2++;
        }
      }
      else
      {
        strKirjeldus = new string[m_arrUUESTITEGEMAmiinus.Count];
        int m2 = 0;
        for (int i = m_arrUUESTITEGEMAmiinus.Count - 1; i >= 0; i--)
        {
          strKirjeldus[m2] = m_arrUUESTITEGEMAmiinus[i].m_strKirjeldus;
          m2++;
        }
      }

      // The picker reports the index of the clicked entry, handled by
      // CValijaTegevusUuesti_TäitaKlikkida.
      TegevusValija cValija = new TegevusValija(strKirjeldus);
      cValija.TäitaKlikkida += new TäitaKlikkidaSündmus(CValijaTegevusUuesti_TäitaKlikkida);
      ToolStripDropDown cHosti = new ToolStripDropDown();
      cHosti.Margin = Padding.Empty;
      cHosti.Padding = Padding.Empty;
      ToolStripControlHost cHost = new ToolStripControlHost(cValija);
      cHost.Margin = Padding.Empty;
      cHost.Padding = Padding.Empty;
      cHosti.Items.Add(cHost);
      cHosti.Show(cJuhtija, pt);
      cValija.Focus();
    }
    private void CValijaTegevusUuesti_TäitaKlikkida(int nIndeks)
    {
      // Choosing entry nIndeks redoes it and every newer step above it. Example: clicking the
      // third entry (index 2) calls UuestiTegema three times.
      for (int i = 0; i <= nIndeks; i++)
      {
        UuestiTegema();
      }
    }

    /// <summary>
    /// Opens the undo history picker, built the same way as the redo one from the same order of
    /// editors, newest step first.
    /// </summary>
    public void TagasiVõtmaLoend(Point pt, Control cJuhtija)
    {
      string[] strKirjeldus = null;
      if (m_cJoonisBoks.Visible)
      {
        strKirjeldus = new string[m_cJoonisBoks.m_arrTAGASIVÕTMAmiinus.Count];
        int m2 = 0;
        for (int i = m_cJoonisBoks.m_arrTAGASIVÕTMAmiinus.Count - 1; i >= 0; i--)
        {
          strKirjeldus[m2] = m_cJoonisBoks.m_arrTAGASIVÕTMAmiinus[i].m_strTegevus;
          m2++;
        }
      }
      else if (m_cTekstiboks.Visible)
      {
        strKirjeldus = new string[m_cTekstiboks.m_arrTAGASIVÕTMAmiinus.Count];
        int m2 = 0;
        for (int i = m_cTekstiboks.m_arrTAGASIVÕTMAmiinus.Count - 1; i >= 0; i--)
        {
          strKirjeldus[m2] = m_cTekstiboks.m_arrTAGASIVÕTMAmiinus[i].m_strTegevus;
          m2++;
        }
      }
      else if (m_cValemBoks.Visible)
      {
        strKirjeldus = new string[m_cValemBoks.m_arrTAGASIVÕTMAmiinus.Count];
        int m2 = 0;
        for (int i = m_cValemBoks.m_arrTAGASIVÕTMAmiinus.Count - 1; i >= 0; i--)
        {
          strKirjeldus[m2] = m_cValemBoks.m_arrTAGASIVÕTMAmiinus[i].m_strTegevus;
          m2++;
        }
      }
      else
      {
        strKirjeldus = new string[m_arrTAGASIVÕTMAmiinus.Count];
        int m2 = 0;
        for (int i = m_arrTAGASIVÕTMAmiinus.Count - 1; i >= 0; i--)
        {
          strKirjeldus[m2] = m_arrTAGASIVÕTMAmiinus[i].m_strKirjeldus;
          m2++;
        }
      }

      TegevusValija cValija = new TegevusValija(strKirjeldus);
      cValija.TäitaKlikkida += new TäitaKlikkidaSündmus(CValijaTegevusTagasi_TäitaKlikkida);
      ToolStripDropDown cHosti = new ToolStripDropDown();
      cHosti.Margin = Padding.Empty;
      cHosti.Padding = Padding.Empty;
      ToolStripControlHost cHost = new ToolStripControlHost(cValija);
      cHost.Margin = Padding.Empty;
      cHost.Padding = Padding.Empty;
      cHosti.Items.Add(cHost);
      cHosti.Show(cJuhtija, pt);
      cValija.Focus();
    }
    private void CValijaTegevusTagasi_TäitaKlikkida(int nIndeks)
    {
      // Choosing entry nIndeks undoes nIndeks + 1 steps, from the newest down to the one clicked.
      for (int i = 0; i <= nIndeks; i++)
      {
        TagasiVõtma();
      }
    }

    #endregion

    #region Vormindamine

    /// <summary>
    /// Shows the font dialog, filled from the selected element of the active formula box or text
    /// box, or from the first selected document element. On OK the chosen ELEMENTKIRI is applied to
    /// the same place.
    /// </summary>
    public void VormindaFont()
    {
      ELEMENTKIRI eleKiri = new ELEMENTKIRI();
      if (m_cValemBoks.Visible)
        eleKiri = m_cValemBoks.TooValitudElement().m_KIRI.TooElementKiri();
      else if (m_cTekstiboks.Visible)
        eleKiri = m_cTekstiboks.TooValitudElement().m_KIRI.TooElementKiri();
      else
      {
        int n = (m_nKursor < m_nShiftKursor ? m_nKursor : m_nShiftKursor);
        eleKiri = m_arrKOIKELEMENDID[n].m_KIRI.TooElementKiri();
      }
      // The ELEMENTKIRI created above is only a default; each branch replaces it with the font of
      // the selected element.
      ElementFont dialoog = new ElementFont(eleKiri);
      if (dialoog.ShowDialog() == DialogResult.OK)
      {
        if (m_cValemBoks.Visible)
          m_cValemBoks.VormingKiri(dialoog.UusKiri);
        else if (m_cTekstiboks.Visible)
          m_cTekstiboks.VormingKiri(dialoog.UusKiri);
        else
        {
          KoopiaMiinus("Vormindamine");
          int n1 = 0;
          int n2 = 0;
          int n = (m_nKursor < m_nShiftKursor ? m_nKursor : m_nShiftKursor);
          ELEMENT eEl = m_arrKOIKELEMENDID[n];
          TooKursorid(n, ref n1, ref n2);
          VORMING vYlesanne = new VORMING();
          vYlesanne.m_TÜÜP = VORMING.VTÜÜP.Kiri;
          vYlesanne.m_oVäärtus = dialoog.UusKiri;
          VormindaElement(vYlesanne, n1, n2);

          ReastaElemendid();
          Värskenda(true, true, true, false, true);

          KoopiaPluss("Vormindamine");

          Focus();
        }
      }
      // The dialog is disposed whether or not it was confirmed.
      dialoog.Dispose();
    }
    /// <summary>
    /// Shows the paragraph dialog for the text box or for the paragraph of the first selected
    /// document element, and applies the result to each paragraph in the range.
    /// </summary>
    public void VormindaLõik()
    {
      ELEMENTLÕIK eleLõik = new ELEMENTLÕIK();
      if (m_cTekstiboks.Visible)
        eleLõik = m_cTekstiboks.TooValitudElement().m_PARAGRAAF.TooElementLõik();
      else
      {
        int n = (m_nKursor < m_nShiftKursor ? m_nKursor : m_nShiftKursor);
        eleLõik = m_arrKOIKELEMENDID[n].m_PARAGRAAF.TooElementLõik();
        // m_bMurraVõimalik is set only when formatting document paragraphs; the text box branch
        // leaves it as the text box returned it.
        eleLõik.m_bMurraVõimalik = true;
      }

      ElementParagraaf dialoog = new ElementParagraaf(eleLõik);
      if (dialoog.ShowDialog() == DialogResult.OK)
      {
        if (m_cTekstiboks.Visible)
          m_cTekstiboks.VormingLõik(eleLõik);
        else
        {
          KoopiaMiinus("Vormindamine");
          int n1 = 0;
          int n2 = 0;
          int n = (m_nKursor < m_nShiftKursor ? m_nKursor : m_nShiftKursor);
          ELEMENT eEl = m_arrKOIKELEMENDID[n];
          TooKursorid(n, ref n1, ref n2);
          VORMPARAGRAAF vYlesanne = new VORMPARAGRAAF();
          vYlesanne.m_TÜÜP = VORMPARAGRAAF.PTÜÜP.Lõik;
          vYlesanne.m_oVäärtus = dialoog.UusLõik;
          VormindaParagraaf(vYlesanne, n1, n2);

          ReastaElemendid();
          Värskenda(true, true, true, false, true);

          KoopiaPluss("Vormindamine");

          Focus();
        }
      }
      dialoog.Dispose();
    }
    /// <summary>
    /// Shows the list dialog seeded with the list of the first selected element's paragraph. On OK
    /// the chosen list goes to each paragraph in the range, where VormindaParagraaf clones it per
    /// paragraph or removes it when null.
    /// </summary>
    public void VormindaLoend()
    {
      ELEMENTLÕIK eleLõik = new ELEMENTLÕIK();
      int n = (m_nKursor < m_nShiftKursor ? m_nKursor : m_nShiftKursor);
      eleLõik = m_arrKOIKELEMENDID[n].m_PARAGRAAF.TooElementLõik();
      eleLõik.m_bMurraVõimalik = true;

      VormindaLoend dialoog = new VormindaLoend(eleLõik.m_LOEND);
      if (dialoog.ShowDialog() == DialogResult.OK)
      {
        KoopiaMiinus("Vormindamine");
        int n1 = 0;
        int n2 = 0;
        int mn = (m_nKursor < m_nShiftKursor ? m_nKursor : m_nShiftKursor);
        ELEMENT eEl = m_arrKOIKELEMENDID[mn];
        TooKursorid(mn, ref n1, ref n2);
        VORMPARAGRAAF vYlesanne = new VORMPARAGRAAF();
        vYlesanne.m_TÜÜP = VORMPARAGRAAF.PTÜÜP.Loend;
        vYlesanne.m_oVäärtus = dialoog.Loend;
        VormindaParagraaf(vYlesanne, n1, n2);

        ReastaElemendid();
        Värskenda(true, true, true, false, true);

        KoopiaPluss("Vormindamine");

        Focus();
      }
      dialoog.Dispose();
    }
    /// <summary>
    /// Shows the zoom dialog with the current zoom and, on OK, passes the new value to the Suumi
    /// overload that takes the zoom value.
    /// </summary>
    public void Suumi()
    {
      Suumi dialoog = new Suumi(m_nSuum);
      if (dialoog.ShowDialog() == DialogResult.OK)
      {
        Suumi(dialoog.Suum);
      }
      dialoog.Dispose();
    }

    #endregion

    #endregion
  }
}
