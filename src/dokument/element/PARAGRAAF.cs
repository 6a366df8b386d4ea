using System;
using System.Collections.Generic;
using System.Drawing;
using EvtaRix.objekt;

namespace EvtaRix.dokument.element
{
    /// <summary>
    /// One paragraph: its elements in order, alignment, whether lines wrap, and an optional bullet
    /// or numbered list marker.
    /// </summary>
    public class PARAGRAAF
    {
        // Horisontaaljoondus
        public enum HoriJoondus
        {
            Vasak = 1,
            Keskel = 2,
            Parem = 3,
            Rööp = 4,
        }

        // Elemendid
        public List<ELEMENT> m_arrELEMENT;

        // Joondus
        public PARAGRAAF.HoriJoondus m_Joondus;

        // Rea murdmine
        public bool m_bMurraRida;

        // Loend
        public LOEND m_LOEND;

        // Seadistamine
        public PARAGRAAF()
        {
            m_arrELEMENT = new List<ELEMENT>();

            m_Joondus = HoriJoondus.Vasak;
            m_bMurraRida = true;
            m_LOEND = null;
        }

        // Otsib paragrahvi leidmiseks
        private bool OtsiParagraaf(PARAGRAAF par)
        {
            // Matches by reference, so FindIndex finds this instance even if another paragraph
            // holds equal settings.
            if (par == this)
            {
                return true;
            }

            return false;
        }

        // Reastamine rida-realt
        public void ReastaRead(System.Collections.Generic.List<RIDA> arrRIDA, int nLaius, int nSuum, List<PARAGRAAF> arrPARAGRAAF, TBLAHTER TabelLahter = null)
        {
            int i;
            int nIndeks;

            // Eemaldame selle paragrahvi varem reastatud read nimekirjast ja jätame
            // meelde koha, kuhu uued read tuleb lisada.
            nIndeks = 0;

            // Removes this paragraph's old lines one at a time, restarting each scan after a
            // removal; nIndeks ends at the index of the last removed line, where new lines go, and
            // stays 0 if none were found.
            for (; ; )
            {
                // Teeme valmis aktiivse toimingu
                bool bEdu;

                // Asume hetkel eemaldatavaid otsima
                bEdu = false;

                // Liikume üle kõigi ridade
                for (i = 0; i < arrRIDA.Count; i++)
                {
                    if (arrRIDA[i].m_PARAGRAAF == this)
                    {
                        // Eemaldame rea ja mäletame, kuhu
                        arrRIDA.RemoveAt(i);
                        nIndeks = i;
                        bEdu = true;
                        break;
                    }
                }

                // Kui rohkem ridu ei leitud, siis lõpetame
                if (bEdu == false)
                {
                    break;
                }
            }

            // Taastame kõigi märkide algse laiuse, sest rööpjoondus võib neid
            // eelmisel reastamisel laiendanud olla.
            for (i = 0; i < m_arrELEMENT.Count; i++)
            {
                ELEMENT elmTemp = m_arrELEMENT[i];
                if (elmTemp.GetType() == typeof(ELMÄRK))
                {
                    // Justification widened spaces and tabs last time; without this reset the
                    // widths would keep growing each relayout.
                    elmTemp.SätiLaius(((ELMÄRK)elmTemp).m_nLaius);
                }
            }

            // Uued read
            List<RIDA> arrUUSRIDA = new List<RIDA>();

            Size cLoend = new Size();
            if (m_LOEND != null)
            {
                // The marker's size is reserved at the start of every line and added to the first
                // line's height.
                if (m_LOEND.GetType() == typeof(LDTÄPP))
                {
                    LDTÄPP lTäpp = (LDTÄPP)m_LOEND;
                    lTäpp.ArvutaSuurus(nSuum);
                    cLoend = lTäpp.m_cSuurus;
                }

                if (m_LOEND.GetType() == typeof(LDNUMBER))
                {
                    int nNroAlgus = 0;
                    int nParagrahvIndeks = arrPARAGRAAF.FindIndex(OtsiParagraaf);

                    // Numbering continues only from the directly preceding paragraph, and only if
                    // it is numbered too; otherwise the count starts from 0.
                    if (nParagrahvIndeks - 1 >= 0)
                    {
                        PARAGRAAF DokPar = arrPARAGRAAF[nParagrahvIndeks - 1];
                        if (DokPar.m_LOEND != null)
                        {
                            if (DokPar.m_LOEND.GetType() == typeof(LDNUMBER))
                            {
                                nNroAlgus = ((LDNUMBER)DokPar.m_LOEND).m_nLoendiNumber;
                            }
                        }
                    }

                    LDNUMBER lNumber = (LDNUMBER)m_LOEND;

                    if (lNumber.m_bJätkaEelmisest)
                    {
                        // Continuing from a numbered item 3 gives 4; with no numbered predecessor
                        // it gives 1.
                        nNroAlgus++;
                    }
                    else
                    {
                        nNroAlgus = lNumber.m_nAlgusNumber;
                    }

                    // Written back to the list object so the next paragraph can continue from it.
                    lNumber.m_nLoendiNumber = nNroAlgus;


                    lNumber.ArvutaSuurus(nSuum);
                    cLoend = lNumber.m_cSuurus;
                }
            }

            int nReaAlgus;
            int nReaLaius;
            bool bReaEsimene;

            nReaAlgus = 0;
            // Every line begins after the list marker's width, not at 0.
            nReaLaius = cLoend.Width;
            bReaEsimene = true;

            for (i = 0; i < m_arrELEMENT.Count; i++)
            {
                ELEMENT elm = m_arrELEMENT[i];

                if (elm.GetType() == typeof(ELPILT) ||
                    elm.GetType() == typeof(ELVALEM) ||
                    elm.GetType() == typeof(ELJOONIS) ||
                    elm.GetType() == typeof(ELTBOKS) ||
                    elm.GetType() == typeof(ELPEALDIS))
                {
                    // Objects in front of or behind the text take no room in the line.
                    if (((OBJEKT)elm).m_MÄHKIMINE == OBJEKT.MÄHKIMINE.Reale)
                    {
                    }
                    else
                    {
                        // Kui objekti staatus on "real" siis käitleme seda tavalise märgina, muul juhul ei käitle
                        continue;
                    }
                }

                // Kui tegemist on kujundiga, siis jätame seegi objekti antud seiuatsioonis ignoreerima;
                // see objekt paikneb küll reas, aga ei moonuta reastamist.
                if (elm.GetType() == typeof(ELKUJUND))
                {
                    continue;
                }

                // Jõuame siia, kui elemendi oblikut tuleb arvestada

                // Tabulaatori treatment
                if (elm.GetType() == typeof(ELTAB))
                {
                    // Interpreteerime tabulaatori ASCII 9-na
                    int nPos = 0;
                    for (; ; )
                    {
                        // Tab stops every 17 units: with 40 units used the tab widens to 51-40 =
                        // 11. A tab exactly on a stop jumps to the next stop.
                        if (nPos > nReaLaius)
                        {
                            elm.SätiLaius(nPos - nReaLaius);
                            break;
                        }
                        else
                        {
                            nPos += 17;
                        }
                    }
                }

                // Kui element ääre ületab, siis lõpetame rea enne seda elementi
                if (m_bMurraRida && nReaAlgus < i && nReaLaius + elm.TooLaius(nSuum) > nLaius)
                {
                    ReastaRida(nReaAlgus, i - 1, arrUUSRIDA, false, nLaius, bReaEsimene, cLoend, nSuum, TabelLahter);
                    bReaEsimene = false;

                    nReaLaius = cLoend.Width;
                    nReaAlgus = i;
                }

                nReaLaius += elm.TooLaius(nSuum);

                // Kui tühikule järgnev sõna (kuni järgmise tühiku või tabulaatorini)
                // enam ritta ei mahu, siis lõpetame rea selle tühiku järel.
                if (m_bMurraRida && elm.GetType() == typeof(ELMÄRK) && ((ELMÄRK)elm).m_sMärk == ' ')
                {
                    int j;
                    int nTühiklaius = 0;

                    for (j = i + 1; j < m_arrELEMENT.Count; j++)
                    {
                        ELEMENT elmTemp = m_arrELEMENT[j];
                        // The width counted includes the ending space or tab itself.
                        nTühiklaius += elmTemp.TooLaius(nSuum);

                        if (elmTemp.GetType() == typeof(ELMÄRK) && ((ELMÄRK)elmTemp).m_sMärk == ' '
                            || elmTemp.GetType() == typeof(ELTAB))
                            break;
                    }

                    if (nReaLaius + nTühiklaius > nLaius)
                    {
                        // Teostame selle rea kohe
                        ReastaRida(nReaAlgus, i, arrUUSRIDA, false, nLaius, bReaEsimene, cLoend, nSuum, TabelLahter);
                        bReaEsimene = false;

                        // Ja alustame uut rida
                        nReaLaius = cLoend.Width;
                        nReaAlgus = i + 1;
                    }
                }
            }

            // Viimane rida
            ReastaRida(nReaAlgus, m_arrELEMENT.Count - 1, arrUUSRIDA, true, nLaius, bReaEsimene, cLoend, nSuum, TabelLahter);

            // Lõpetuseks seome uue listi vanaga
            for (i = 0; i < arrUUSRIDA.Count; i++)
            {
                // New lines go where the old ones were, keeping document order of the other
                // paragraphs' lines.
                arrRIDA.Insert(i + nIndeks, arrUUSRIDA[i]);
            }
        }

        // 
        // Reastamine
        // 

        void ReastaRida(int e1, int e2, List<RIDA> arrUUSRIDA, bool bViimaneRida, int nLaius, bool bEsimeneRida, Size cLoend, int nSuum, TBLAHTER TabelLahter)
        {
            // Kui on esimene rida, siis tuleb lisada loendi kõrgus
            int nReaKõrgus = bEsimeneRida ? cLoend.Height : 0;

            int nReaTekstiKõrgus = 0;
            int nReaObjektiKõrgus = 0;
            int nReaLaius = cLoend.Width;
            int nReaTõus = 0;
            int i;

            // Määrame kindlaks rea laiuse.  Rea kõrguse määrab ette antud loendi kõrgus või 
            // suurim esinevate märkide kõrgus ja tõus

            for (i = e1; i <= e2; i++)
            {
                ELEMENT elm = m_arrELEMENT[i];

                if (elm.GetType() == typeof(ELPILT) ||
                    elm.GetType() == typeof(ELVALEM) ||
                    elm.GetType() == typeof(ELJOONIS) ||
                    elm.GetType() == typeof(ELTBOKS) ||
                    elm.GetType() == typeof(ELPEALDIS))
                {
                    if (((OBJEKT)elm).m_MÄHKIMINE == OBJEKT.MÄHKIMINE.Reale)
                    {
                    }
                    else
                    {
                        // Kui objekti staatus on "real" siis käitleme seda tavalise märgina, muul juhul ei käitle
                        continue;
                    }
                }

                // Kui tegemist on kujundiga, siis jätame seegi objekti antud seiuatsioonis ignoreerima;
                // see objekt paikneb küll reas, aga ei moonuta reastamist.
                if (elm.GetType() == typeof(ELKUJUND))
                {
                    continue;
                }

                // Jõuame siia, kui elemendi oblikut tuleb arvestada
                if (nReaKõrgus < elm.TooKõrgus(nSuum))
                {
                    nReaKõrgus = elm.TooKõrgus(nSuum);
                }

                if (elm.GetType() == typeof(ELPILT) ||
                    elm.GetType() == typeof(ELTABEL) ||
                    elm.GetType() == typeof(ELTBOKS) ||
                    elm.GetType() == typeof(ELPEALDIS) ||
                    elm.GetType() == typeof(ELJOONIS) ||
                    elm.GetType() == typeof(ELVALEM) ||
                    elm.GetType() == typeof(ELKUJUND)
                    )
                {
                    // Objektide korral arvestame objektikõrgust
                    if (nReaObjektiKõrgus < elm.TooKõrgus(nSuum))
                    {
                        nReaObjektiKõrgus = elm.TooKõrgus(nSuum);
                    }
                }
                else
                {
                    // Muul juhul arvestame teksti kõrgust
                    if (nReaTekstiKõrgus < elm.TooKõrgus(nSuum))
                    {
                        nReaTekstiKõrgus = elm.TooKõrgus(nSuum);
                    }
                }

                if (nReaTõus < elm.m_nTõus)
                {
                    nReaTõus = elm.m_nTõus;
                }

                // Line width includes the marker width because nReaLaius started at it.
                nReaLaius += elm.TooLaius(nSuum);
            }

            // Järgnevalt paigutame horisontaalselt

            int nLdsAbs;    // selle rea X-position

            nLdsAbs = 0;

            // The last line of a justified paragraph is not stretched and stays left-aligned
            // through the switch below.
            if (m_Joondus == HoriJoondus.Rööp && bViimaneRida == false)
            {
                // Rööpjoondusel laiendame tühikuid ja tabulaatoreid nii,
                // et rida täidaks kogu laiuse.

                int nDelta = nLaius - nReaLaius;

                if (nDelta > 0)
                {
                    // Laieneda tohivad tühikud ja tabulatsioonimärgid
                    int nil = 0;

                    // Loeme tühikute ja tabeviigumärkide koguarvu, et ära jagada, millise
                    // teguriga selle nende vahel jaotada tuleb nii, et mahuks ritta
                    for (i = e1; i <= e2; i++)
                    {
                        ELEMENT elm = m_arrELEMENT[i];

                        if (elm.GetType() == typeof(ELMÄRK) && ((ELMÄRK)elm).m_sMärk == ' '
                            || elm.GetType() == typeof(ELTAB))
                        {
                            nil++;
                        }
                    }

                    // Jaotame vahe tühikute ja tabulaatorite vahel.
                    if (nil > 0)
                    {
                        for (i = e1; i <= e2; i++)
                        {
                            ELEMENT elm = m_arrELEMENT[i];

                            if (elm.GetType() == typeof(ELMÄRK) && ((ELMÄRK)elm).m_sMärk == ' '
                                || elm.GetType() == typeof(ELTAB))
                            {
                                // Integer division drops the remainder: 10 extra over 3 spaces
                                // adds 3 each, so the line ends 1 short. The widening is undone at
                                // the start of the next ReastaRead.
                                elm.SätiLaius(elm.TooLaius(nSuum) + nDelta / nil);
                            }
                        }
                    }
                }
            }
            else
            {
                switch (m_Joondus)
                {
                    case HoriJoondus.Vasak:
                    case HoriJoondus.Rööp:
                    default:
                        nLdsAbs = 0;
                        break;
                    case HoriJoondus.Keskel:
                        // A line wider than the available width stays at 0 instead of getting a
                        // negative offset.
                        if (nLaius > nReaLaius)
                            nLdsAbs = (nLaius - nReaLaius) / 2;
                        break;
                    case HoriJoondus.Parem:
                        if (nLaius > nReaLaius)
                            nLdsAbs = nLaius - nReaLaius;
                        break;
                }
            }

            // Alustame rea konstrueerimist koos konstantsete omadustega, mis põhinevad
            // paragrahvi omadustel

            RIDA r = new RIDA();

            r.m_PARAGRAAF = this;
            r.m_nKõrgus = nReaKõrgus;
            r.m_nTekstiKõrgus = nReaTekstiKõrgus;
            r.m_nObjektiKõrgus = nReaObjektiKõrgus;
            r.m_nTõus = nReaTõus;
            r.m_bEsirida = bEsimeneRida;

            // Text never starts over the list marker, even when centered or right aligned.
            if (nLdsAbs < cLoend.Width)
                nLdsAbs = cLoend.Width;

            int nTempX;

            nTempX = nLdsAbs;

            for (i = e1; i <= e2; i++)
            {
                // Saame elemendi
                ELEMENT elm = m_arrELEMENT[i];
                // Every element, including skipped objects, is linked to this paragraph and table
                // cell and added to the line, but only laid-out ones get X and Y.
                elm.m_PARAGRAAF = this;
                elm.m_TabelLahter = TabelLahter;

                // Kõik elemendid kuuluvad reale, aga positsiooni reas saavad ainult
                // reas paiknevad elemendid.

                r.m_arrELEMENT.Add(elm);

                if (elm.GetType() == typeof(ELPILT) ||
                    elm.GetType() == typeof(ELVALEM) ||
                    elm.GetType() == typeof(ELJOONIS) ||
                    elm.GetType() == typeof(ELTBOKS) ||
                    elm.GetType() == typeof(ELPEALDIS))
                {
                    if (((OBJEKT)elm).m_MÄHKIMINE == OBJEKT.MÄHKIMINE.Reale)
                    {
                    }
                    else
                    {
                        // Kui objekti staatus on "real" siis käitleme seda tavalise märgina, muul juhul ei käitle
                        continue;
                    }
                }

                // Kui tegemist on kujundiga, siis jätame seegi objekti antud seiuatsioonis ignoreerima;
                // see objekt paikneb küll reas, aga ei moonuta reastamist.
                if (elm.GetType() == typeof(ELKUJUND))
                {
                    continue;
                }

                r.m_arrELEMENT[r.m_arrELEMENT.Count - 1].SätiX(nTempX);
                // Y is relative to the line.
                r.m_arrELEMENT[r.m_arrELEMENT.Count - 1].SätiY(0);

                // Võtame järgmises reapositsioonis
                nTempX += elm.TooLaius(nSuum);
            }

            // Lines are collected in order so ReastaRead can insert them as a block.
            arrUUSRIDA.Add(r);
        }

        // 
        // Andmehalduse metoodid
        // 

        // Tagastab paragrahvi omaduste salvestamiseks sobiva objekti
        public ELEMENTLÕIK TooElementLõik()
        {
            ELEMENTLÕIK Lõik = new ELEMENTLÕIK();

            switch (m_Joondus)
            {
                case HoriJoondus.Vasak:
                    Lõik.m_JOONDUS = ELEMENTLÕIK.JOONDUS.Vasak;
                    break;
                case HoriJoondus.Keskel:
                    Lõik.m_JOONDUS = ELEMENTLÕIK.JOONDUS.Keskel;
                    break;
                case HoriJoondus.Parem:
                    Lõik.m_JOONDUS = ELEMENTLÕIK.JOONDUS.Parem;
                    break;
                case HoriJoondus.Rööp:
                    Lõik.m_JOONDUS = ELEMENTLÕIK.JOONDUS.Rööp;
                    break;
            }

            Lõik.m_bMurraRida = m_bMurraRida;

            if (m_LOEND == null)
            {
                Lõik.m_LOEND = null;
            }
            else
            {
                // A copy, so later changes to the paragraph's list do not change the saved
                // settings.
                Lõik.m_LOEND = (LOEND)m_LOEND.Clone();
            }

            return Lõik;
        }

        // Taastab paragrahvi omadused salvestatud sõnest
        public void SätiSisust(string str)
        {
            // Field count tells the list kind: 2 fields means none, 4 a bullet list, 6 a numbered
            // list, as written by TooSisu.
            string[] Osad = str.Split(ERA.g_strPARV[0]);

            m_Joondus = (PARAGRAAF.HoriJoondus)Enum.Parse(typeof(PARAGRAAF.HoriJoondus), Osad[0]);
            m_bMurraRida = Boolean.Parse(Osad[1]);

            if (Osad.Length == 4)
            {
                // Täpploend
                m_LOEND = new LDTÄPP();
                m_LOEND.m_KIRI = new KIRI();
                m_LOEND.m_KIRI.TooSõnest(Osad[2]);
                ((LDTÄPP)m_LOEND).m_sTäpp = (char)int.Parse(Osad[3]);
            }
            else if (Osad.Length == 6)
            {
                // Numbriline list

                m_LOEND = new LDNUMBER();
                m_LOEND.m_KIRI = new KIRI();
                m_LOEND.m_KIRI.TooSõnest(Osad[2]);
                ((LDNUMBER)m_LOEND).m_TÜÜP = (LDNUMBER.TÜÜP)Enum.Parse(typeof(LDNUMBER.TÜÜP), Osad[3]);
                ((LDNUMBER)m_LOEND).m_nAlgusNumber = int.Parse(Osad[4]);
                ((LDNUMBER)m_LOEND).m_bJätkaEelmisest = Boolean.Parse(Osad[5]);
            }
            else
            {
                // Loendit parasjagu ei esine
                m_LOEND = null;
            }
        }

        // Serializeerib paragrahhi sisu faili salvestamiseks
        public string TooSisu()
        {
            string str = "";

            str += m_Joondus.ToString();
            // Fields are joined by ERA.g_strPARV and the record ends with ERA.g_strPARLP;
            // SätiSisust splits on the first character of g_strPARV, so the order here must match
            // its indexes.
            str += ERA.g_strPARV;
            str += m_bMurraRida.ToString();

            if (m_LOEND != null)
            {
                str += ERA.g_strPARV;
                str += m_LOEND.m_KIRI.TooSõne();
                str += ERA.g_strPARV;

                if (m_LOEND.GetType() == typeof(LDTÄPP))
                {
                    int nChar = (int)((LDTÄPP)m_LOEND).m_sTäpp;
                    str += nChar.ToString();
                }
                else if (m_LOEND.GetType() == typeof(LDNUMBER))
                {
                    LDNUMBER Loend = (LDNUMBER)m_LOEND;
                    str += Loend.m_TÜÜP.ToString();
                    str += ERA.g_strPARV;
                    str += Loend.m_nAlgusNumber.ToString();
                    str += ERA.g_strPARV;
                    str += Loend.m_bJätkaEelmisest.ToString();
                }

                // A list type other than bullet or number writes only font data, which SätiSisust
                // reads back as having no list.
                str += ERA.g_strPARLP;
            }
            else
            {
                str += ERA.g_strPARLP;
            }

            return str;
        }
    }
}
