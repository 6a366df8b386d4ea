using System;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using System.Text;
using EvtaRix.objekt;
using EvtaRix.dokument.element;
using EvtaRix.boks.tekst;
using EvtaRix.boks.graafika;
using EvtaRix.boks.valem;

namespace EvtaRix.dokument
{
	public partial class DokÜmbris: Control
	{
		#region Funktsioonid

		#region Otsimine

		/// <summary>
		/// Searches the flattened document text for strOtsitav, starting one position after the
		/// cursor and wrapping to the start once; on a match it selects it (m_nKursor to
		/// m_nShiftKursor) and redraws. Returns false when nothing matches.
		/// </summary>
		private bool Otsi(string strOtsitav, bool bTerveSõna, bool bSamadTähed, bool bNäitaSilt)
		{
			string strTekst = "";
	        for (int i=0; i<m_arrPARAGRAAF.Count; i++)
	        {
		        PARAGRAAF cPeatükk = m_arrPARAGRAAF[i];
		        for (int j=0; j<cPeatükk.m_arrELEMENT.Count; j++)
		        {
			        ELEMENT cElement = cPeatükk.m_arrELEMENT[j];
			        //Kui element on märk, siis selle täht lisada teksti
			        if (cElement.GetType() == typeof(ELMÄRK)) 
				        strTekst += (cElement as ELMÄRK).m_sMärk.ToString();
                    //Kui element on reavahetus, siis reavahetusmärk lisada teksti
			        else if (cElement.GetType() == typeof(ELENTER)) 
				        strTekst += ('¶'.ToString());
			        //Kui element on tabelaator, siis tabelaatorimärk lisada teksti
			        else if (cElement.GetType() == typeof(ELTAB)) 
				        strTekst += ('\t'.ToString());
			        //Kui element on pealdis, siis asendusmärk lisada teksti
			        else if (cElement.GetType() == typeof(ELPEALDIS)) 
				        strTekst += ('\u0001'.ToString());
			        //Kui element on tekstiboks, siis asendusmärk lisada teksti
			        else if (cElement.GetType() == typeof(ELTBOKS)) 
				        strTekst += ('\u0001'.ToString());
			        //Kui element on valem, siis asendusmärk lisada teksti
			        else if (cElement.GetType() == typeof(ELVALEM)) 
				        strTekst += ('\u0001'.ToString());
			        //Kui element on kujund, pilt või joonis, siis asendusmärk lisada teksti
			        else if (cElement.GetType() == typeof(ELKUJUND) || cElement.GetType() == typeof(ELPILT) || cElement.GetType() == typeof(ELJOONIS)) 
				        strTekst += ('\u0001'.ToString());
			        //Kui element on tabel, siis selle elementide täht lisada teksti
			        else if (cElement.GetType() == typeof(ELTABEL)) 
			        {
				        // A table adds one placeholder for itself and then appends its own cell
				        // text, so cursor positions count through table contents too.
				        strTekst += ('\u0001'.ToString());
				        (cElement as ELTABEL).Otsi(ref strTekst);
			        }
		        }
	        }

			//Otsimine alustada järgmisest tähest kursori asukohast või kui otsimine välja läks, siis tühja stringi algusest
	        int nAlgus = m_nKursor + 1;
	        bool bOtsib = true;
	        // When the cursor is on the last character or beyond, the forward pass is skipped and
	        // the search starts from index 0.
	        if (nAlgus > strTekst.Length-1)
	        {
		        bOtsib = false;
		        nAlgus = 0;
	        }
			while(true)
	        {
		        //Üritab otsitavat leida
		        StringComparison SC;
		        // This value is always overwritten below; only Ordinal or OrdinalIgnoreCase is
		        // ever used.
		        SC = StringComparison.CurrentCulture;
		        if (bSamadTähed)
			        SC = StringComparison.Ordinal;
		        else
			        SC = StringComparison.OrdinalIgnoreCase;

		        if (bOtsib)
		        {
			        int nKoht = strTekst.IndexOf(strOtsitav, nAlgus, SC);
			        //Kui ei leia, siis oli otsimine hiljem stringis kursorit, seega tuleb uuesti otsit algusest alustada
			        if (nKoht != -1)
			        {
				        if (bTerveSõna)
				        {
					        //Kui leitud sõna on oma lausest keskel sirgelt välja
					        if (nKoht > 0 && strTekst[nKoht-1] == ' ' && nKoht + strOtsitav.Length <= strTekst.Length-1 && strTekst[nKoht + strOtsitav.Length] == ' ')
					        {
						        m_nKursor = nKoht;
						        m_nShiftKursor =  nKoht + strOtsitav.Length;
						        Värskenda(true, false, true,  false, false);
						        return true;
					        }
					        //Kui leitud sõna on lause esimene sõna ja oma lausest sirgelt välja
					        else if (nKoht == 0 && nKoht + strOtsitav.Length <= strTekst.Length-1 && strTekst[nKoht + strOtsitav.Length] == ' ')
					        {
						        m_nKursor = nKoht;
						        m_nShiftKursor =  nKoht + strOtsitav.Length;
						        Värskenda(true, false, true,  false, false);
						        return true;
					        }
					        //Kui leitud sõna on lause viimane sõna ja oma lausest sirgelt välja
					        else if (nKoht > 0  && strTekst[nKoht-1] == ' ' && nKoht + strOtsitav.Length == strTekst.Length-1)
					        {
						        m_nKursor = nKoht;
						        m_nShiftKursor =  nKoht + strOtsitav.Length;
						        Värskenda(true, false, true,  false, false);
						        return true;
					        }
					        else
					        {
						        //Kui otsing on lõppenud, siis uuesti alustada algusest
						        if (nAlgus >= strTekst.Length-1)
						        {
							        bOtsib = false;
							        nAlgus = 0;
							        continue;
						        }
						        else
						        {
							        nAlgus++;
							        continue;
						        }
					        }
				        }
				        else
				        {
					        m_nKursor = nKoht;
					        m_nShiftKursor =  nKoht + strOtsitav.Length;
					        Värskenda(true, false, true,  false, false);
					        return true;
				        }
			        }
			        else
			        {
				        // There is no match after the cursor, so the search switches to the pass
				        // that starts from index 0.
				        bOtsib = false;
				        nAlgus = 0;
			        }
		        }
		        //Kui kursori asukohast tagapool ei leidnud, siis proovib leida kursori asukohast eespool
		        int nKoht2 = strTekst.IndexOf(strOtsitav, nAlgus, SC);
		        if (nKoht2 != -1)
		        {
			        if (bTerveSõna)
			        {
				        //Kui leitud sõna on oma lausest keskel sirgelt välja
				        if (nKoht2 > 0 && strTekst[nKoht2-1] == ' ' && nKoht2 + strOtsitav.Length <= strTekst.Length-1 && strTekst[nKoht2 + strOtsitav.Length] == ' ')
				        {
					        m_nKursor = nKoht2;
					        m_nShiftKursor =  nKoht2 + strOtsitav.Length;
					        Värskenda(true, false, true,  false, false);
					        return true;
				        }
				        //Kui leitud sõna on lause esimene sõna ja oma lausest sirgelt välja
				        else if (nKoht2 == 0 && nKoht2 + strOtsitav.Length <= strTekst.Length-1 && strTekst[nKoht2 + strOtsitav.Length] == ' ')
				        {
					        m_nKursor = nKoht2;
					        m_nShiftKursor =  nKoht2 + strOtsitav.Length;
					        Värskenda(true, false, true,  false, false);
					        return true;
				        }
				        //Kui leitud sõna on lause viimane sõna ja oma lausest sirgelt välja
				        else if (nKoht2 > 0  && strTekst[nKoht2-1] == ' ' && nKoht2 + strOtsitav.Length == strTekst.Length-1)
				        {
					        m_nKursor = nKoht2;
					        m_nShiftKursor =  nKoht2 + strOtsitav.Length;
					        Värskenda(true, false, true,  false, false);
					        return true;
				        }
				        else
				        {
					        //Kui otsing jõudis kursorini tagasi, siis midagi ei leidnud
					        if (nAlgus == m_nKursor)
					        {
						        if (bNäitaSilt)
							        MessageBox.Show("Midagi ei leidnud!");
						        return false;
					        }
					        else nAlgus++;
				        }
			        }
			        else
			        {
				        m_nKursor = nKoht2;
				        m_nShiftKursor =  nKoht2 + strOtsitav.Length;
				        Värskenda(true, false, true,  false, false);
				        return true;
			        }
		        }
		        else
		        {
			        if (bNäitaSilt)
				        MessageBox.Show("Midagi ei leidnud!");
			        return false;
		        }
	        }
		}

		//Asendab kursori kohal vana teksti uuega
		private void LisaTekst(string strVanaTekst, string strUusTekst)
		{
			int nNumber = 0;
			for (int i=0; i<m_arrPARAGRAAF.Count; i++)
			{
				PARAGRAAF cPeatükk = m_arrPARAGRAAF[i];
				for (int j=0; j<cPeatükk.m_arrELEMENT.Count; j++)
				{
					ELEMENT cElement = cPeatükk.m_arrELEMENT[j];
					//Kursori kohal vana tekst eemaldada ja uue teksti märgid lisada
					if (nNumber == m_nKursor)
					{
						// The old text must lie entirely within one paragraph's element list,
						// since RemoveRange works on that list only.
						cPeatükk.m_arrELEMENT.RemoveRange(j, strVanaTekst.Length);
						for (int k=0; k<strUusTekst.Length; k++)
						{
							ELMÄRK cMärk = new ELMÄRK();
							cMärk.m_sMärk = strUusTekst[k];
							cMärk.m_KIRI = (KIRI)cElement.m_KIRI.Clone();
							cMärk.m_nEsiletõst = cElement.m_nEsiletõst;
							cMärk.ArvutaSuurus(m_nSuum);
							cPeatükk.m_arrELEMENT.Insert(j+k, cMärk);
						}
						ReastaElemendid();
						// Afterwards the cursor sits after the inserted text with no selection
						// left.
						m_nKursor += strUusTekst.Length;
						m_nShiftKursor = m_nKursor;
						return;
					}

					// The counter increases before descending into a table, matching the one
					// placeholder per table used in Otsi.
					nNumber++;

					//Element on tabel, siis asendus võib olla tabeli sees
					if (cElement.GetType() == typeof(ELTABEL) && (cElement as ELTABEL).LisaTekst(strVanaTekst, strUusTekst, ref nNumber, ref m_nKursor, ref m_nShiftKursor, m_nSuum))
					{
						ReastaElemendid();
						return;
					}
				}
			}
		}

		//Otsib otsitavat alates antud kohast
		private bool OtsiKorra(ref int nAlgus, string strOtsitav, bool bTerveSõna, bool bSamadTähed)
		{
			string strTekst = "";
	        for (int i=0; i<m_arrPARAGRAAF.Count; i++)
	        {
		        PARAGRAAF cPeatükk = m_arrPARAGRAAF[i];
		        for (int j=0; j<cPeatükk.m_arrELEMENT.Count; j++)
		        {
			        ELEMENT cElement = cPeatükk.m_arrELEMENT[j];
			        //Kui element on märk, siis selle täht lisada teksti
			        if (cElement.GetType() == typeof(ELMÄRK)) 
				        strTekst += (cElement as ELMÄRK).m_sMärk.ToString();
                    //Kui element on reavahetus, siis reavahetusmärk lisada teksti
			        else if (cElement.GetType() == typeof(ELENTER)) 
				        strTekst += ('¶'.ToString());
			        //Kui element on tabelaator, siis tabelaatorimärk lisada teksti
			        else if (cElement.GetType() == typeof(ELTAB)) 
				        strTekst += ('\t'.ToString());
			        //Kui element on pealdis, siis asendusmärk lisada teksti
			        else if (cElement.GetType() == typeof(ELPEALDIS)) 
				        strTekst += ('\u0001'.ToString());
			        //Kui element on tekstiboks, siis asendusmärk lisada teksti
			        else if (cElement.GetType() == typeof(ELTBOKS)) 
				        strTekst += ('\u0001'.ToString());
			        //Kui element on valem, siis asendusmärk lisada teksti
			        else if (cElement.GetType() == typeof(ELVALEM)) 
				        strTekst += ('\u0001'.ToString());
			        //Kui element on kujund, pilt või joonis, siis asendusmärk lisada teksti
			        else if (cElement.GetType() == typeof(ELKUJUND) || cElement.GetType() == typeof(ELPILT) || cElement.GetType() == typeof(ELJOONIS)) 
				        strTekst += ('\u0001'.ToString());
			        //Kui element on tabel, siis selle elementide täht lisada teksti
			        else if (cElement.GetType() == typeof(ELTABEL)) 
			        {
				        strTekst += ('\u0001'.ToString());
				        (cElement as ELTABEL).Otsi(ref strTekst);
			        }
		        }
	        }

			//Kui algus on suurem kui stringi pikkus, siis ei leia
			if (nAlgus > strTekst.Length-1)
				return false;
						
			while(true)
	        {
		        //Üritab otsitavat leida
		        StringComparison SC;
		        SC = StringComparison.CurrentCulture;
		        if (bSamadTähed)
			        SC = StringComparison.Ordinal;
		        else
			        SC = StringComparison.OrdinalIgnoreCase;

		        int nKoht = strTekst.IndexOf(strOtsitav, nAlgus, SC);
		        if (nKoht != -1)
		        {
			        if (bTerveSõna)
			        {
				        //Kui leitud sõna on oma lausest keskel sirgelt välja
				        if (nKoht > 0 && strTekst[nKoht-1] == ' ' && nKoht + strOtsitav.Length <= strTekst.Length-1 && strTekst[nKoht + strOtsitav.Length] == ' ')
				        {
					        m_nKursor = nKoht;
					        m_nShiftKursor =  nKoht + strOtsitav.Length;
					        return true;
				        }
				        //Kui leitud sõna on lause esimene sõna ja oma lausest sirgelt välja
				        else if (nKoht == 0 && nKoht + strOtsitav.Length <= strTekst.Length-1 && strTekst[nKoht + strOtsitav.Length] == ' ')
				        {
					        m_nKursor = nKoht;
					        m_nShiftKursor =  nKoht + strOtsitav.Length;
					        return true;
				        }
				        //Kui leitud sõna on lause viimane sõna ja oma lausest sirgelt välja
				        else if (nKoht > 0  && strTekst[nKoht-1] == ' ' && nKoht + strOtsitav.Length == strTekst.Length-1)
				        {
					        m_nKursor = nKoht;
					        m_nShiftKursor =  nKoht + strOtsitav.Length;
					        return true;
				        }
				        else
				        {
					        if (nAlgus >= strTekst.Length-1)
						        return false;
					        else
						        nAlgus++;
				        }
			        }
			        else
			        {
				        m_nKursor = nKoht;
				        m_nShiftKursor =  nKoht + strOtsitav.Length;
				        return true;
			        }
		        }
		        else
		        {
			        return false;
		        }
	        }
		}

		#endregion

		#region Avamine ja salvestamine

		public void AvaFail(string strFailinimi)
		{
			try
			{
				StreamReader cTuuler = new StreamReader(new FileStream(strFailinimi, FileMode.Open), Encoding.UTF8);
				string strText = "";
				strText = cTuuler.ReadToEnd();
				cTuuler.Close();
				Ava(strFailinimi, strText);
			}
			catch (Exception e)
			{
				MessageBox.Show(e.ToString());
			}
		}

		/// <summary>
		/// Parses the file text: each paragraph marker starts a new PARAGRAAF, and each element
		/// record is a 5-digit serial number, an 11-digit highlight value, the font text, a 2-digit
		/// type code and the content, closed by the end marker plus the same serial number.
		/// </summary>
		private void Ava(string strFailinimi, string strSisu)
		{
			m_strFailinimi = strFailinimi;
			MuudaTiitel();

			// Opening replaces the whole document and empties both undo and redo stacks.
			m_arrPARAGRAAF.Clear();
			m_arrRIDA.Clear();

			m_arrTAGASIVÕTMAmiinus.Clear();
            m_arrTAGASIVÕTMApluss.Clear();
            m_arrUUESTITEGEMAmiinus.Clear();
            m_arrUUESTITEGEMApluss.Clear();

			PARAGRAAF cPeatükk = null;

			for (int i=0; i<strSisu.Length; i++)
			{
				char cMärk = strSisu[i];
				if (cMärk == ERA.g_strPAR[0])
				{
					if (cPeatükk != null)
						m_arrPARAGRAAF.Add(cPeatükk);

					cPeatükk = new PARAGRAAF();

					int nLõpp = strSisu.IndexOf(ERA.g_strPARLP, i);

					string strPeatükk = strSisu.Substring(i+1, nLõpp-(i+1));
					cPeatükk.SätiSisust(strPeatükk);
				}
				else if (cMärk == ERA.g_strELAL[0])
				{
					string strNumber = strSisu.Substring(i+1, 5);
					// The highlight value takes exactly 11 characters, matching the zero padding
					// written by Salvesta.
					int nEsiletõst = Convert.ToInt32(strSisu.Substring(i+6, 11));
					KIRI cKiri = new KIRI();
					i = cKiri.TooSõnest(strSisu, i+6+11);

					// The closing tag is found by the element's own serial number, so nested table
					// records using other numbers are skipped.
					int nMärk = strSisu.IndexOf(ERA.g_strELLP + strNumber, i);
					
					string strElement = strSisu.Substring(i, nMärk-i);
					int nTüüp = Convert.ToInt32(strElement.Substring(0, 2));

					if (nTüüp == 1)
					{
						ELMÄRK cMärk2 = new ELMÄRK();
						cMärk2.SätiSisust(strElement.Substring(2));
						cMärk2.m_nEsiletõst = nEsiletõst;
						cMärk2.m_KIRI = cKiri;
						cMärk2.ArvutaSuurus(m_nSuum);
						cPeatükk.m_arrELEMENT.Add(cMärk2);
					}
					else if (nTüüp == 2)
					{
						ELENTER cMärk2 = new ELENTER();
						cMärk2.m_nEsiletõst = nEsiletõst;
						cMärk2.m_KIRI = cKiri;
						cMärk2.ArvutaSuurus(m_nSuum);
						cPeatükk.m_arrELEMENT.Add(cMärk2);
					}
					else if (nTüüp == 3)
					{
						ELTAB cMärk2 = new ELTAB();
						cMärk2.m_nEsiletõst = nEsiletõst;
						cMärk2.m_KIRI = cKiri;
						cMärk2.ArvutaSuurus(m_nSuum);
						cPeatükk.m_arrELEMENT.Add(cMärk2);
					}
					else if (nTüüp == 4)
					{
						ELPEALDIS cMärk2 = new ELPEALDIS(m_nSuum);
						cMärk2.SätiSisust(strElement.Substring(2), m_nSuum);
						cMärk2.m_nEsiletõst = nEsiletõst;
						cMärk2.m_KIRI = cKiri;
						cPeatükk.m_arrELEMENT.Add(cMärk2);
					}
					else if (nTüüp == 5)
					{
						ELTBOKS cMärk2 = new ELTBOKS(m_nSuum);
						cMärk2.SätiSisust(strElement.Substring(2), m_nSuum);
						cMärk2.m_nEsiletõst = nEsiletõst;
						cMärk2.m_KIRI = cKiri;
						cPeatükk.m_arrELEMENT.Add(cMärk2);
					}
					else if (nTüüp == 6)
					{
						ELVALEM cMärk2 = new ELVALEM(m_nSuum);
						cMärk2.SätiSisust(strElement.Substring(2), m_nSuum);
						cMärk2.m_nEsiletõst = nEsiletõst;
						cMärk2.m_KIRI = cKiri;
						cPeatükk.m_arrELEMENT.Add(cMärk2);
					}
					else if (nTüüp == 7)
					{
						ELKUJUND cMärk2 = new ELKUJUND();
						cMärk2.SätiSisust(strElement.Substring(2));
						cMärk2.m_nEsiletõst = nEsiletõst;
						cMärk2.m_KIRI = cKiri;
						cPeatükk.m_arrELEMENT.Add(cMärk2);
					}
					else if (nTüüp == 8)
					{
						ELPILT cMärk2 = new ELPILT();
						cMärk2.SätiSisust(strElement.Substring(2));
						cMärk2.m_nEsiletõst = nEsiletõst;
						cMärk2.m_KIRI = cKiri;
						cPeatükk.m_arrELEMENT.Add(cMärk2);
					}
					else if (nTüüp == 9)
					{
						ELJOONIS cMärk2 = new ELJOONIS(m_nSuum);
						cMärk2.SätiSisust(strElement.Substring(2));
						cMärk2.m_nEsiletõst = nEsiletõst;
						cMärk2.m_KIRI = cKiri;
						cPeatükk.m_arrELEMENT.Add(cMärk2);
					}
					else if (nTüüp == 10)
					{
						ELTABEL cMärk2 = new ELTABEL(1, 1, m_cVaade.ClientSize.Width, m_nSuum);
						i = cMärk2.SätiSisust(strElement.Substring(2));
						cMärk2.m_nEsiletõst = nEsiletõst;
						cMärk2.m_KIRI = cKiri;
						// A table reads its nested records itself; i is then moved to this table's
						// own closing tag so that the outer loop continues after it.
						i = cMärk2.Ava(strElement, i, m_nSuum, strNumber);
						i = strSisu.IndexOf(ERA.g_strELLP + strNumber, i);
						cPeatükk.m_arrELEMENT.Add(cMärk2);
					}
				}
			}
			if (cPeatükk != null)
				m_arrPARAGRAAF.Add(cPeatükk);

			// One placeholder RIDA is made per paragraph; ReastaElemendid then lays the elements
			// out.
			for (int i=0; i<m_arrPARAGRAAF.Count; i++)
			{
				PARAGRAAF cALUS = m_arrPARAGRAAF[i];
				RIDA cRIDA = new RIDA();
				cRIDA.m_PARAGRAAF = cALUS;
				m_arrRIDA.Add(cRIDA);
			}

			m_nKursor = 0;
			m_nShiftKursor = m_nKursor;

			ReastaElemendid();

			Värskenda(true, true, false, false, false);
		}

		//Sulgemisel küsida, kas salvestame
		public bool Sulge()
		{
			//Kui mõni boks on fookusel, siis talle tuleb anda fookus tagasi
			if (m_cJoonisBoks.Visible) JoonisFookusest();
			else if (m_cTekstiboks.Visible) TektiboksFookusest();
			else if (m_cValemBoks.Visible) ValemFookusest();
			
			if (m_bMuudetud)
			{
				DialogResult arvutulemus = MessageBox.Show("Dokumenti on muudetud, kas salvetame?", "Salvestamine", MessageBoxButtons.YesNoCancel);
				//Kui tagasi, siis ei lähe esimese akna juurde
				if (arvutulemus == DialogResult.Cancel) 
				{
					return true;
				}
				else if (arvutulemus == DialogResult.Yes)
				{
					//Kui on värske dokument, siis küsib uuesti faili nime ja kataloogi
					if (m_strFailinimi == "")
					{
						SaveFileDialog cSalvestamisDialoog = new SaveFileDialog();

						cSalvestamisDialoog.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
						cSalvestamisDialoog.Filter = "MFÜ failid (*.mfu)|*.mfu|Kõik failid (*.*)|*.*";
						cSalvestamisDialoog.FilterIndex = 1;
                        cSalvestamisDialoog.FileName = "ülesanne1.mfu";

						if (cSalvestamisDialoog.ShowDialog() == DialogResult.OK)
						{
							string strFailinimi = cSalvestamisDialoog.FileName;
                            this.Salvesta(strFailinimi);
						}
						cSalvestamisDialoog.Dispose();
					}
					//Kui vana faili, siis salvestab faili otse
					else
					{
                        this.Salvesta(m_strFailinimi);
					}
					//Kui salvestamine jäi tegemata, siis ei sulge
					if (m_bMuudetud)
						return true;
				}
			}

			return false;
		}

        //Ei küsi tee ja faili nime, vaid saab selle parameetrites. Seataks faili nimi ja tee.
        public void Salvesta(string strFailinimi)
        {
            //Kui mõni boks on fookusel, siis talle tuleb anda fookus tagasi
            if (m_cJoonisBoks.Visible) JoonisFookusest();
            else if (m_cTekstiboks.Visible) TektiboksFookusest();
            else if (m_cValemBoks.Visible) ValemFookusest();

            m_strFailinimi = strFailinimi;
            MuudaTiitel();

            // Serial numbers are document-wide and shared with nested table elements through the
            // ref argument, so open tags and close tags pair up. They are padded to 5 digits, e.g.
            // 42 becomes "00042", and go on from "00000" after "99999": a tag pairs with the next
            // close tag of its number.
            int nJärjekorrNumber = 1;
            string strText = "";

            for (int i = 0; i < m_arrPARAGRAAF.Count; i++)
            {
                PARAGRAAF cPeatükk = m_arrPARAGRAAF[i];
                strText += ERA.g_strPAR;
                strText += cPeatükk.TooSisu();

                for (int j = 0; j < cPeatükk.m_arrELEMENT.Count; j++)
                {
                    ELEMENT cElement = cPeatükk.m_arrELEMENT[j];

                    string strNumber = (nJärjekorrNumber % 100000).ToString("00000");
                    strText += ERA.g_strELAL;
                    strText += strNumber;

                    int nEsiletõst = cElement.m_nEsiletõst;
                    // The highlight value is padded to 11 digits, e.g. 7 becomes "00000000007";
                    // the parser reads a fixed width.
                    string strEsiletõst = new String('0', 11 - nEsiletõst.ToString().Length) + nEsiletõst.ToString();
                    strText += strEsiletõst;

                    strText += cElement.m_KIRI.TooSõne();

                    nJärjekorrNumber++;

                    if (cElement.GetType() == typeof(ELMÄRK))
                        strText += ("01" + (cElement as ELMÄRK).TooSisu());
                    else if (cElement.GetType() == typeof(ELENTER))
                        strText += ("02");
                    else if (cElement.GetType() == typeof(ELTAB))
                        strText += ("03");
                    else if (cElement.GetType() == typeof(ELPEALDIS))
                        strText += ("04" + (cElement as ELPEALDIS).TooSisu());
                    else if (cElement.GetType() == typeof(ELTBOKS))
                        strText += ("05" + (cElement as ELTBOKS).TooSisu());
                    else if (cElement.GetType() == typeof(ELVALEM))
                        strText += ("06" + (cElement as ELVALEM).TooSisu());
                    else if (cElement.GetType() == typeof(ELKUJUND))
                        strText += ("07" + (cElement as ELKUJUND).TooSisu());
                    else if (cElement.GetType() == typeof(ELPILT))
                        strText += ("08" + (cElement as ELPILT).TooSisu());
                    else if (cElement.GetType() == typeof(ELJOONIS))
                        strText += ("09" + (cElement as ELJOONIS).TooSisu());
                    else if (cElement.GetType() == typeof(ELTABEL))
                    {
                        strText += ("10" + (cElement as ELTABEL).TooSisu());
                        (cElement as ELTABEL).Salvesta(ref strText, ref nJärjekorrNumber, strNumber);
                    }

                    strText += ERA.g_strELLP;
                    strText += strNumber;
                }
            }

            try
            {
                StreamWriter cStramm = new StreamWriter(new FileStream(strFailinimi, FileMode.Create), Encoding.UTF8);
                cStramm.Write(strText);
                cStramm.Close();
                // The modified flag is cleared only after a successful write.
                m_bMuudetud = false;
            }
            catch (Exception e)
            {
                MessageBox.Show(e.ToString());
            }
        }
		#endregion

		#region Tabelifunktsioonid

		//Tagastab koordinaatide järgi tabeli elemendi ja tabeli hargkoordinaadi
		private bool TooTabelPunktist(Point ptPunkt, ref ELEMENT TabelElement, ref int nLohiVeerg)
		{
			int nY = 0;
			for (int i=0; i<m_arrRIDA.Count; i++)
			{
				RIDA cRida = m_arrRIDA[i];
				for (int j=0; j<cRida.m_arrELEMENT.Count; j++)
				{
					ELEMENT cElement = cRida.m_arrELEMENT[j];

					Point ptNihe = new Point(0-m_cHoriKerimisriba.Value, nY-m_cVertKerimisriba.Value);
					Point ptAlgus = new Point(cElement.TooX(m_nSuum) + ptNihe.X, cElement.TooY(m_nSuum) + ptNihe.Y);
					Rectangle rcElement = new Rectangle(ptAlgus, cElement.TooSuurus(m_nSuum));
					//Punkt asub tabeli elemendi sees
					if (rcElement.Contains(ptPunkt) && cElement.GetType() == typeof(ELTABEL))
					{
						int nLah = 0;
						if ((cElement as ELTABEL).TooLohiVeerg(ref nLah, ptPunkt.X-rcElement.Left, m_nSuum))
						{
							TabelElement = cElement;
							nLohiVeerg = nLah;
							return true;
						}
					}

					//Element on tabel ja seda võiks läbi käia
					if (cElement.GetType() == typeof(ELTABEL))
					{
						ELEMENT cTabelElement = null;
						int nLah = 0;
						if ((cElement as ELTABEL).TooTabelPunktist(ptAlgus, ptPunkt, ref cTabelElement, ref nLah, m_nSuum))
						{
							TabelElement = cTabelElement;
							nLohiVeerg = nLah;
							return true;
						}
					}
				}
				nY += cRida.m_nKõrgus;
			}
			return false;
		}

		//Kutsub tabeli kustutamise
		private void KustutaTabel(ELTABEL tabel)
		{
			for (int i=0; i<m_arrPARAGRAAF.Count; i++)
			{
				PARAGRAAF cPeatükk = m_arrPARAGRAAF[i];
				for (int j=0; j<cPeatükk.m_arrELEMENT.Count; j++)
				{
					ELEMENT cElement = cPeatükk.m_arrELEMENT[j];
					// Removes the first element that is this table instance, searching nested
					// tables when there is no direct match.
					if (cElement as ELTABEL == tabel)
					{
						cPeatükk.m_arrELEMENT.RemoveAt(j);
						return;
					}
					else if (cElement.GetType() == typeof(ELTABEL))
					{
						if ((cElement as ELTABEL).KustutaTabel(tabel))
							return;
					}
				}
			}
		}

		#endregion

		#region Muu

		public void KuvaSümbolid()
		{
			m_bKuvaMärgid = !m_bKuvaMärgid;
			Värskenda(false, false, true, false, false);
		}
	

		private void MuudaTiitel()
		{
			if (m_strFailinimi == "")
			{
				m_cÜlesanne.Text = "Ülesanne1";
			}
			else
			{
				// The title is the file's name without its folder.
				m_cÜlesanne.Text = Path.GetFileName(m_strFailinimi);
			}
		}

		public bool OnTagasiVõtma()
		{
			// Undo availability checks only the plus stack.
			if (m_arrTAGASIVÕTMApluss.Count > 0)
				return true;
			return false;
		}

		public bool OnUuestiTegema()
		{
			if (m_arrUUESTITEGEMApluss.Count > 0)
				return true;
			return false;
		}

		public bool OnKopeeri()
		{
			if (m_nKursor != m_nShiftKursor)
				return true;
			return false;			
		}

		public bool OnLõika()
		{
			if (m_nKursor != m_nShiftKursor)
				return true;
			return false;			
		}

		public bool OnKleebi()
		{
			if (Clipboard.ContainsData("MFU"))
				return true;
			else if (Clipboard.ContainsText())
				return true;
			else if (Clipboard.ContainsImage())
				return true;
			return false;
		}

		#endregion

		#endregion
	}
}
