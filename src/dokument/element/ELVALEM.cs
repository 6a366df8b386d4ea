/*
 * Lays out, paints, stores and evaluates a formula kept as a flat list of elements: single
 * characters, line-end markers, and nested power, root, division, square-root and group elements.
 * ReastaSuurenda sizes every element, breaks the list into rows that fit a width, and lets Reasta
 * place each row on a shared baseline; the block size lands in m_cPlokk, which AutoSuurus turns
 * into the object's own size. TooSisu and SätiSisust write and read the list as a delimited
 * string. Arvuta turns the list into a marker-encoded string with PaneRehkendusse, reduces it step
 * by step, and appends every step back to the list through LisaRehkendus. Säti, SätiSisust and
 * LisaRehkendus all end by calling ReastaSuurenda, so element positions match the new content.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace EvtaRix.dokument.element {
/// <summary>
/// Element types are told apart with exact GetType() equality throughout, so a subclass of one of
/// the listed element types matches none of the branches.
/// </summary>
public class ELVALEM : OBJEKT, ICloneable
{
	/// <summary>
	/// Ordered formula content. Layout, painting, cloning, serialisation and evaluation all walk it
	/// front to back, and the order is the reading order of the formula.
	/// </summary>
	public List<boks.valem.VELEMENT> m_arrELEMENT;
	/// <summary>
	/// Size of the laid-out rows at the nSuum used by the last ReastaSuurenda call. The width is
	/// the widest row, and the height is the sum of row heights plus 3*nSuum/100 between
	/// consecutive rows.
	/// </summary>
	public Size m_cPlokk;
	
	/// <summary>
	/// Starts with one line-end element, sized with the flag ReastaSuurenda also passes when it is
	/// the only element, so a new empty formula still has a height.
	/// </summary>
	public ELVALEM(int nSuum)
	{
		m_arrELEMENT = new List<boks.valem.VELEMENT>();
		m_cPlokk = new Size();

		LooEnter(nSuum);
	}
	
	/// <summary>
	/// Takes content size at scale 100 and adds border and padding at scale 100, so the stored size
	/// covers the whole framed box. For example, content 200x40 with border and padding adding 6 to
	/// each dimension stores 206x46.
	/// </summary>
	public void ArvutaSuurus(int nLaius, int nKõrgus)
	{
		SätiLaius(nLaius+m_SERV.TooLaius(100)+m_TÄIDIS.TooLaius(100));
		SätiKõrgus(nKõrgus+m_SERV.TooKõrgus(100)+m_TÄIDIS.TooKõrgus(100));
		// The rise value is cleared, so this object is not offset from its row baseline by any
		// previous value.
		m_nTõus = 0;
	}
	
	private void LooEnter(int nSuum)
	{
		boks.valem.VELENTER e = new boks.valem.VELENTER();
		e.ArvutaSuurus(nSuum, true);
		
		m_arrELEMENT.Add(e);
	}
	
	/// <summary>
	/// Draws the object on its own (floating) at its stored location. TooX/TooY are subtracted here
	/// because the other overload adds them back. With m_rAsukoht at (120,80), TooX 20, TooY 10,
	/// m_SERV.TooÄär 1 and m_TÄIDIS.TooÄär 2, pt becomes (100,70) here and (123,83) in the
	/// overload, which is the location plus border and padding.
	/// </summary>
	public void Joonista(IntPtr hDC, int nSuum, IntPtr hAknaRegioon)
	{
		Point pt = new Point(m_rAsukoht.Location.X, m_rAsukoht.Location.Y);
		pt.Offset(-TooX(nSuum), -TooY(nSuum));

		Joonista(pt, hDC, 0, false, nSuum, true, hAknaRegioon);
	}
	
	/// <summary>
	/// pt ends up at the inside top-left corner of the content, past offset, border and padding.
	/// When bUjuv is false the object sits in a text row and is pushed down so that its bottom
	/// meets the row bottom.
	/// </summary>
	public void Joonista(Point pt, IntPtr hDC, int nReaKõrgus, bool bValitud, int nSuum, bool bUjuv, IntPtr hAknaRegioon)
	{
		pt.Offset(TooX(nSuum)+m_SERV.TooÄär(nSuum)+m_TÄIDIS.TooÄär(nSuum), 
			TooY(nSuum)+m_SERV.TooÄär(nSuum)+m_TÄIDIS.TooÄär(nSuum));
		if (!bUjuv)
		{
			// Example: row height 30 and own height 20 move the content down by 10.
			pt.Offset(0, nReaKõrgus-TooKõrgus(nSuum));
		}
		
		// Clears the content rectangle (size minus border and padding) with the system window
		// colour. The brush is deleted right after the fill because it is not needed later.
		IntPtr hSolidBrush;
		hSolidBrush = WIN32.CreateSolidBrush(ColorTranslator.ToWin32(SystemColors.Window));
		WIN32.RECT rc = new WIN32.RECT(new Rectangle(pt, 
			new Size(TooLaius(nSuum)
			-(m_SERV.TooLaius(nSuum)+m_TÄIDIS.TooLaius(nSuum)), 
			TooKõrgus(nSuum)
			-(m_SERV.TooKõrgus(nSuum)+m_TÄIDIS.TooKõrgus(nSuum)))));
		WIN32.FillRect(hDC, ref rc, hSolidBrush);
		WIN32.DeleteObject(hSolidBrush);
		WIN32.SetWindowOrgEx(hDC, -pt.X, -pt.Y, IntPtr.Zero);
		// Border is drawn at logical (0,0) with the full object size, so it follows the shifted
		// origin.
		JoonistaServObjekt(hDC, new Rectangle(0, 0, TooLaius(nSuum), TooKõrgus(nSuum)), nSuum);

		// Clip regions are in device coordinates and ignore the window origin, so this rectangle
		// uses pt directly rather than (0,0).
		IntPtr hUutRegioon = WIN32.CreateRectRgn(pt.X, 
			pt.Y, 
			pt.X+TooLaius(nSuum)-(m_SERV.TooLaius(nSuum)+m_TÄIDIS.TooLaius(nSuum)), 
			pt.Y + TooKõrgus(nSuum)-(m_SERV.TooKõrgus(nSuum)+m_TÄIDIS.TooKõrgus(nSuum)));
		// Empty region that CombineRgn fills with the intersection of the caller's window region
		// and the content rectangle, so painting is confined to both.
		IntPtr hLõigeRegioon = WIN32.CreateRectRgn(0, 0, 0, 0);
		WIN32.CombineRgn(hLõigeRegioon, hAknaRegioon, hUutRegioon, (int)WIN32.RegionCombinations.RGN_AND);
		WIN32.SelectObject(hDC, hLõigeRegioon);

		// Counts top-level elements visited. It is passed by reference to the nested element
		// types, which can advance it further during their own drawing.
		int nInd = 0;
		for (int i = 0; i < m_arrELEMENT.Count; i++)
		{
			boks.valem.VELEMENT clsVELEMENT = m_arrELEMENT[i];

			// Characters and line-end markers draw before the counter is incremented. The nested
			// types draw after it, so they receive the already advanced value.
			if (clsVELEMENT.GetType() == typeof(boks.valem.VELMÄRK))
			{
				(clsVELEMENT as boks.valem.VELMÄRK).Joonista(hDC, false, nSuum, hUutRegioon);
			}
			else if (clsVELEMENT.GetType() == typeof(boks.valem.VELENTER))
			{
				(clsVELEMENT as boks.valem.VELENTER).Joonista(hDC, false);
			}

			nInd++;
			if (clsVELEMENT.GetType() == typeof(boks.valem.VELASTE))
			{
				(clsVELEMENT as boks.valem.VELASTE).Joonista(hDC, ref nInd, nSuum, 0, 0, 0, hUutRegioon);
			}
			else if (clsVELEMENT.GetType() == typeof(boks.valem.VELJUUR))
			{
				(clsVELEMENT as boks.valem.VELJUUR).Joonista(hDC, ref nInd, nSuum, 0, 0, 0, hUutRegioon);
			}
			else if (clsVELEMENT.GetType() == typeof(boks.valem.VELMURD))
			{
				(clsVELEMENT as boks.valem.VELMURD).Joonista(hDC, ref nInd, nSuum, 0, 0, 0, hUutRegioon);
			}
			else if (clsVELEMENT.GetType() == typeof(boks.valem.VELRUUTJUUR))
			{
				(clsVELEMENT as boks.valem.VELRUUTJUUR).Joonista(hDC, ref nInd, nSuum, 0, 0, 0, hUutRegioon);
			}	
			else if (clsVELEMENT.GetType() == typeof(boks.valem.VELSULG))
			{
				(clsVELEMENT as boks.valem.VELSULG).Joonista(hDC, ref nInd, nSuum, 0, 0, 0, hUutRegioon);
			}
		}
		
		// A selected object is shown by XOR-inverting its whole area with the DC's current brush.
		// Drawing the same way twice restores the pixels.
		if (bValitud)
		{
			WIN32.PatBlt(hDC, 0, 0, TooLaius(nSuum), TooKõrgus(nSuum), WIN32.TernaryRasterOperations.PATINVERT);
		}

		// Cleanup order: reset the origin, drop the combined clip, reselect the caller's region,
		// then delete both regions this method created. The caller's hAknaRegioon is not deleted
		// because it is only borrowed.
		WIN32.SetWindowOrgEx(hDC, 0, 0, IntPtr.Zero);
		WIN32.SelectClipRgn(hDC, IntPtr.Zero);
		WIN32.SelectObject(hDC, hAknaRegioon);
		WIN32.DeleteObject(hLõigeRegioon);
		WIN32.DeleteObject(hUutRegioon);
	}

	/// <summary>
	/// Re-lays out the current content at the inner width, which is the total width minus border
	/// and padding at this scale.
	/// </summary>
	public void Säti(int nSuum)
	{
		ReastaSuurenda(new Point(0, 0), TooLaius(nSuum)-(m_SERV.TooLaius(nSuum)+m_TÄIDIS.TooLaius(nSuum)), nSuum);
	}
	
	/// <summary>
	/// Replaces the content with clones of the given elements, so later edits to either list do not
	/// share element objects. Elements of any type outside the seven handled ones are dropped.
	/// </summary>
	public void Säti(List<boks.valem.VELEMENT> arrELEMENT, int nSuum)
	{
		m_arrELEMENT.Clear();
		for (int i = 0; i < arrELEMENT.Count; i++)
		{
			boks.valem.VELEMENT clsVELEMENT = arrELEMENT[i];

			if (clsVELEMENT.GetType() == typeof(boks.valem.VELMÄRK))
			{
				boks.valem.VELMÄRK clsVELMÄRK = (boks.valem.VELMÄRK)(clsVELEMENT as boks.valem.VELMÄRK).Clone();
				m_arrELEMENT.Add(clsVELMÄRK);
			}
			else if (clsVELEMENT.GetType() == typeof(boks.valem.VELENTER))
			{
				boks.valem.VELENTER clsVELENTER = (boks.valem.VELENTER)(clsVELEMENT as boks.valem.VELENTER).Clone();
				m_arrELEMENT.Add(clsVELENTER);
			}
			else if (clsVELEMENT.GetType() == typeof(boks.valem.VELASTE))
			{
				boks.valem.VELASTE clsVELASTE = (boks.valem.VELASTE)(clsVELEMENT as boks.valem.VELASTE).Clone();
				m_arrELEMENT.Add(clsVELASTE);
			}
			else if (clsVELEMENT.GetType() == typeof(boks.valem.VELJUUR))
			{
				boks.valem.VELJUUR clsVELJUUR = (boks.valem.VELJUUR)(clsVELEMENT as boks.valem.VELJUUR).Clone();
				m_arrELEMENT.Add(clsVELJUUR);
			}
			else if (clsVELEMENT.GetType() == typeof(boks.valem.VELMURD))
			{
				boks.valem.VELMURD clsVELMURD = (boks.valem.VELMURD)(clsVELEMENT as boks.valem.VELMURD).Clone();
				m_arrELEMENT.Add(clsVELMURD);
			}
			else if (clsVELEMENT.GetType() == typeof(boks.valem.VELRUUTJUUR))
			{
				boks.valem.VELRUUTJUUR clsVELRUUTJUUR = (boks.valem.VELRUUTJUUR)(clsVELEMENT as boks.valem.VELRUUTJUUR).Clone();
				m_arrELEMENT.Add(clsVELRUUTJUUR);
			}			
			else if (clsVELEMENT.GetType() == typeof(boks.valem.VELSULG))
			{
				boks.valem.VELSULG clsVELSULG = (boks.valem.VELSULG)(clsVELEMENT as boks.valem.VELSULG).Clone();
				m_arrELEMENT.Add(clsVELSULG);
			}
		}
		
		ReastaSuurenda(new Point(0, 0), TooLaius(nSuum)-(m_SERV.TooLaius(nSuum)+m_TÄIDIS.TooLaius(nSuum)), nSuum);
	}

	/// <summary>
	/// Runs three passes. The first sizes every element, with division elements given 0 as their
	/// shared value. The second takes the largest m_nBaasJoon among division elements. The third
	/// sizes everything again with that value, so all division elements are sized against one
	/// baseline. Row breaking and placement then use the final m_cSuurus values.
	/// </summary>
	public void ReastaSuurenda(Point ptPositsioon, int nAknaLaius, int nSuum)
	{
		//Suurim suurus
		Size cMaxSuurus = new Size(0, 0);
		for (int i = 0; i < m_arrELEMENT.Count; i++)
		{
			boks.valem.VELEMENT clsVELEMENT = m_arrELEMENT[i];

			if (clsVELEMENT.GetType() == typeof(boks.valem.VELMÄRK))
			{
				boks.valem.VELMÄRK clsVELMÄRK = (clsVELEMENT as boks.valem.VELMÄRK);
				clsVELMÄRK.ArvutaSuurus(nSuum);
				cMaxSuurus.Width += clsVELMÄRK.m_cSuurus.Width;
				if (cMaxSuurus.Height < clsVELMÄRK.m_cSuurus.Height)
				{
					cMaxSuurus.Height = clsVELMÄRK.m_cSuurus.Height;
				}
			}
			else if (clsVELEMENT.GetType() == typeof(boks.valem.VELENTER))
			{
				boks.valem.VELENTER clsVELENTER = (clsVELEMENT as boks.valem.VELENTER);
				// A line-end element gets the true flag only when it is the sole element, which is
				// the same state the constructor creates.
				clsVELENTER.ArvutaSuurus(nSuum, m_arrELEMENT.Count == 1);
				cMaxSuurus.Width += clsVELENTER.m_cSuurus.Width;
				if (cMaxSuurus.Height < clsVELENTER.m_cSuurus.Height)
				{
					cMaxSuurus.Height = clsVELENTER.m_cSuurus.Height;
				}
			}
			else if (clsVELEMENT.GetType() == typeof(boks.valem.VELASTE))
			{
				boks.valem.VELASTE clsVELASTE = (clsVELEMENT as boks.valem.VELASTE);
				clsVELASTE.ArvutaTekstigaSuurus(nSuum, true);
				cMaxSuurus.Width += clsVELASTE.m_cSuurus.Width;
				if (cMaxSuurus.Height < clsVELASTE.m_cSuurus.Height)
				{
					cMaxSuurus.Height = clsVELASTE.m_cSuurus.Height;
				}
			}
			else if (clsVELEMENT.GetType() == typeof(boks.valem.VELJUUR))
			{
				boks.valem.VELJUUR clsVELJUUR = (clsVELEMENT as boks.valem.VELJUUR);
				clsVELJUUR.ArvutaTekstigaSuurus(nSuum, true);
				cMaxSuurus.Width += clsVELJUUR.m_cSuurus.Width;
				if (cMaxSuurus.Height < clsVELJUUR.m_cSuurus.Height)
				{
					cMaxSuurus.Height = clsVELJUUR.m_cSuurus.Height;
				}
			}
			else if (clsVELEMENT.GetType() == typeof(boks.valem.VELMURD))
			{
				boks.valem.VELMURD clsVELMURD = (clsVELEMENT as boks.valem.VELMURD);
				// Passing 0 here lets each division element set m_nBaasJoon from its own content
				// alone before the scan below reads it.
				clsVELMURD.ArvutaTekstigaSuurus(nSuum, 0, true);
				cMaxSuurus.Width += clsVELMURD.m_cSuurus.Width;
				if (cMaxSuurus.Height < clsVELMURD.m_cSuurus.Height)
				{
					cMaxSuurus.Height = clsVELMURD.m_cSuurus.Height;
				}
			}
			else if (clsVELEMENT.GetType() == typeof(boks.valem.VELRUUTJUUR))
			{
				boks.valem.VELRUUTJUUR clsVELRUUTJUUR = (clsVELEMENT as boks.valem.VELRUUTJUUR);
				clsVELRUUTJUUR.ArvutaTekstigaSuurus(nSuum, true);
				cMaxSuurus.Width += clsVELRUUTJUUR.m_cSuurus.Width;
				if (cMaxSuurus.Height < clsVELRUUTJUUR.m_cSuurus.Height)
				{
					cMaxSuurus.Height = clsVELRUUTJUUR.m_cSuurus.Height;
				}
			}
			else if (clsVELEMENT.GetType() == typeof(boks.valem.VELSULG))
			{
				boks.valem.VELSULG clsVELSULG = (clsVELEMENT as boks.valem.VELSULG);
				clsVELSULG.ArvutaTekstigaSuurus(nSuum, true);
				cMaxSuurus.Width += clsVELSULG.m_cSuurus.Width;
				if (cMaxSuurus.Height < clsVELSULG.m_cSuurus.Height)
				{
					cMaxSuurus.Height = clsVELSULG.m_cSuurus.Height;
				}
			}
		}
		
		//Murru algjoone pikkus maksimaalse murru suuruse põhjal
		int nMaxMurdBaasJoon = 0;
		// Largest division baseline across the whole formula, not per row. Reasta finds the
		// per-row value separately.
		for (int i = 0; i < m_arrELEMENT.Count; i++)
		{
			boks.valem.VELEMENT clsVELEMENT = m_arrELEMENT[i];
			if (clsVELEMENT.GetType() == typeof(boks.valem.VELMURD))
			{
				boks.valem.VELMURD clsVELMURD = (clsVELEMENT as boks.valem.VELMURD);
				if (nMaxMurdBaasJoon < clsVELMURD.m_nBaasJoon)
				{
					nMaxMurdBaasJoon = clsVELMURD.m_nBaasJoon;
				}
			}
		}
		
		//Suurim suurus
		cMaxSuurus = new Size(0, 0);
		for (int i = 0; i < m_arrELEMENT.Count; i++)
		{
			boks.valem.VELEMENT clsVELEMENT = m_arrELEMENT[i];

			if (clsVELEMENT.GetType() == typeof(boks.valem.VELMÄRK))
			{
				boks.valem.VELMÄRK clsVELMÄRK = (clsVELEMENT as boks.valem.VELMÄRK);
				clsVELMÄRK.ArvutaSuurus(nSuum);
				cMaxSuurus.Width += clsVELMÄRK.m_cSuurus.Width;
				if (cMaxSuurus.Height < clsVELMÄRK.m_cSuurus.Height)
				{
					cMaxSuurus.Height = clsVELMÄRK.m_cSuurus.Height;
				}
			}
			else if (clsVELEMENT.GetType() == typeof(boks.valem.VELENTER))
			{
				boks.valem.VELENTER clsVELENTER = (clsVELEMENT as boks.valem.VELENTER);
				clsVELENTER.ArvutaSuurus(nSuum, m_arrELEMENT.Count == 1);
				cMaxSuurus.Width += clsVELENTER.m_cSuurus.Width;
				if (cMaxSuurus.Height < clsVELENTER.m_cSuurus.Height)
				{
					cMaxSuurus.Height = clsVELENTER.m_cSuurus.Height;
				}
			}
			else if (clsVELEMENT.GetType() == typeof(boks.valem.VELASTE))
			{
				boks.valem.VELASTE clsVELASTE = (clsVELEMENT as boks.valem.VELASTE);
				clsVELASTE.ArvutaTekstigaSuurus(nSuum, true);
				cMaxSuurus.Width += clsVELASTE.m_cSuurus.Width;
				if (cMaxSuurus.Height < clsVELASTE.m_cSuurus.Height)
				{
					cMaxSuurus.Height = clsVELASTE.m_cSuurus.Height;
				}
			}
			else if (clsVELEMENT.GetType() == typeof(boks.valem.VELJUUR))
			{
				boks.valem.VELJUUR clsVELJUUR = (clsVELEMENT as boks.valem.VELJUUR);
				clsVELJUUR.ArvutaTekstigaSuurus(nSuum, true);
				cMaxSuurus.Width += clsVELJUUR.m_cSuurus.Width;
				if (cMaxSuurus.Height < clsVELJUUR.m_cSuurus.Height)
				{
					cMaxSuurus.Height = clsVELJUUR.m_cSuurus.Height;
				}
			}
			else if (clsVELEMENT.GetType() == typeof(boks.valem.VELMURD))
			{
				boks.valem.VELMURD clsVELMURD = (clsVELEMENT as boks.valem.VELMURD);
				// The shared baseline from the scan above is fed back into every division element,
				// so their sizes are consistent with each other.
				clsVELMURD.ArvutaTekstigaSuurus(nSuum, nMaxMurdBaasJoon, true);
				cMaxSuurus.Width += clsVELMURD.m_cSuurus.Width;
				if (cMaxSuurus.Height < clsVELMURD.m_cSuurus.Height)
				{
					cMaxSuurus.Height = clsVELMURD.m_cSuurus.Height;
				}
			}
			else if (clsVELEMENT.GetType() == typeof(boks.valem.VELRUUTJUUR))
			{
				boks.valem.VELRUUTJUUR clsVELRUUTJUUR = (clsVELEMENT as boks.valem.VELRUUTJUUR);
				clsVELRUUTJUUR.ArvutaTekstigaSuurus(nSuum, true);
				cMaxSuurus.Width += clsVELRUUTJUUR.m_cSuurus.Width;
				if (cMaxSuurus.Height < clsVELRUUTJUUR.m_cSuurus.Height)
				{
					cMaxSuurus.Height = clsVELRUUTJUUR.m_cSuurus.Height;
				}
			}
			else if (clsVELEMENT.GetType() == typeof(boks.valem.VELSULG))
			{
				boks.valem.VELSULG clsVELSULG = (clsVELEMENT as boks.valem.VELSULG);
				clsVELSULG.ArvutaTekstigaSuurus(nSuum, true);
				cMaxSuurus.Width += clsVELSULG.m_cSuurus.Width;
				if (cMaxSuurus.Height < clsVELSULG.m_cSuurus.Height)
				{
					cMaxSuurus.Height = clsVELSULG.m_cSuurus.Height;
				}
			}
		}
		
		//Asetamine
		int nxPos = 0;
		int nyPos = 0;
		int i1 = 0;
		Size cPealagi = new Size(0, 0);
		for (int i2 = 0; i2 < m_arrELEMENT.Count; i2++)
		{
			boks.valem.VELEMENT clsVELEMENT = m_arrELEMENT[i2];
			// The i2 > i1 test keeps at least one element on every row, so an element wider than
			// nAknaLaius gets a row of its own instead of an empty row.
			if (i2 > i1 && nxPos+clsVELEMENT.m_cSuurus.Width > nAknaLaius)
			{
				// Rows are placed below everything laid out so far. The row's tallest height goes
				// to Reasta as the default baseline.
				Reasta(i1, i2-1, ptPositsioon.X, ptPositsioon.Y+cPealagi.Height, nyPos, nSuum);

				if (cPealagi.Width < nxPos)
				{
					cPealagi.Width = nxPos;
				}
				cPealagi.Height += nyPos;
				// Gap between rows scales with nSuum using integer division: 3 at nSuum 100, 4 at
				// nSuum 150 (450/100).
				cPealagi.Height += (3*nSuum/100);
				
				i1 = i2;
				nxPos = 0;
				nyPos = 0;
			}
			//Maxkõrgus
			if (nyPos < clsVELEMENT.m_cSuurus.Height)
			{
				nyPos = clsVELEMENT.m_cSuurus.Height;
			}
			
			nxPos += clsVELEMENT.m_cSuurus.Width;
		}
		//Reasta viimasele reaosale
		Reasta(i1, m_arrELEMENT.Count-1, ptPositsioon.X, ptPositsioon.Y+cPealagi.Height, nyPos, nSuum);
	
		if (cPealagi.Width < nxPos)
		{
			cPealagi.Width = nxPos;
		}
		cPealagi.Height += nyPos;

		m_cPlokk = cPealagi;
	}
	
	/// <summary>
	/// Places elements e1..e2 left to right from (nxPos, nyPos). If the row holds a division
	/// element, the baseline becomes the largest division m_nBaasJoon and n = 2, which hangs the
	/// other elements on that line by half their height. Otherwise the baseline is the row height
	/// and n = 1, which bottom-aligns them.
	/// </summary>
	private void Reasta(int e1, int e2, int nxPos, int nyPos, int nBaasJoon, int nSuum)
	{
		//Leida kõige õuem murru baasjoon
		int BaasJoon = 0;
		for (int i = e1; i <= e2; i++)
		{
			boks.valem.VELEMENT clsVELEMENT = m_arrELEMENT[i];
			if (clsVELEMENT.GetType() == typeof(boks.valem.VELMURD))
			{
				if (BaasJoon < clsVELEMENT.m_nBaasJoon)
				{
					BaasJoon = clsVELEMENT.m_nBaasJoon;
				}
			}
		}
		
		int n = 1;
		if (BaasJoon != 0)
		{
			nBaasJoon = BaasJoon;
			n = 2;
		}
		
		//Asetamine
		int nxTemp = nxPos;
		int nyTemp = nyPos;
		for (int i = e1; i <= e2; i++)
		{
			boks.valem.VELEMENT clsVELEMENT = m_arrELEMENT[i];

			if (clsVELEMENT.GetType() == typeof(boks.valem.VELMÄRK))
			{
				boks.valem.VELMÄRK clsVELMÄRK = (clsVELEMENT as boks.valem.VELMÄRK);
				clsVELMÄRK.m_ptPositsioon.X = nxTemp;
				// Without a division element, the operator characters are centred vertically in
				// the row. Example: row height 30 and operator height 10 give Y = top + 10.
				if (n == 1 && (clsVELMÄRK.m_sMärk == '+' || clsVELMÄRK.m_sMärk == '-' 
					|| clsVELMÄRK.m_sMärk == '*' || clsVELMÄRK.m_sMärk == '/' || clsVELMÄRK.m_sMärk == '='))
				{
					clsVELMÄRK.m_ptPositsioon.Y = nyTemp+(nBaasJoon-clsVELMÄRK.m_cSuurus.Height)/2;
				}
				else
				{
					// Example for n = 1: row height 30 and height 20 give Y = top + 10, so the
					// bottom touches the row bottom. For n = 2: baseline 25 and height 20 give Y =
					// top + 15, so the element's middle sits on the baseline.
					clsVELMÄRK.m_ptPositsioon.Y = nyTemp+(nBaasJoon-(clsVELMÄRK.m_cSuurus.Height/n));
				}
				nxTemp += clsVELMÄRK.m_cSuurus.Width;
			}
			else if (clsVELEMENT.GetType() == typeof(boks.valem.VELENTER))
			{
				boks.valem.VELENTER clsVELENTER = (clsVELEMENT as boks.valem.VELENTER);
				clsVELENTER.m_ptPositsioon.X = nxTemp;
				clsVELENTER.m_ptPositsioon.Y = nyTemp+(nBaasJoon-(clsVELENTER.m_cSuurus.Height/n));
				nxTemp += clsVELENTER.m_cSuurus.Width;
			}
			else if (clsVELEMENT.GetType() == typeof(boks.valem.VELASTE))
			{
				boks.valem.VELASTE clsVELASTE = (clsVELEMENT as boks.valem.VELASTE);
				clsVELASTE.m_ptPositsioon.X = nxTemp;
				// Nested elements align on their own m_nBaasJoon rather than their height. Each
				// one's Reasta runs only after its position has been assigned here.
				clsVELASTE.m_ptPositsioon.Y = nyTemp+(nBaasJoon-(clsVELASTE.m_nBaasJoon/n));
				clsVELASTE.Reasta(nSuum);
				nxTemp += clsVELASTE.m_cSuurus.Width;
			}
			else if (clsVELEMENT.GetType() == typeof(boks.valem.VELJUUR))
			{
				boks.valem.VELJUUR clsVELJUUR = (clsVELEMENT as boks.valem.VELJUUR);
				clsVELJUUR.m_ptPositsioon.X = nxTemp;
				clsVELJUUR.m_ptPositsioon.Y = nyTemp+(nBaasJoon-(clsVELJUUR.m_nBaasJoon/n));
				clsVELJUUR.Reasta(nSuum);
				nxTemp += clsVELJUUR.m_cSuurus.Width;
			}
			else if (clsVELEMENT.GetType() == typeof(boks.valem.VELMURD))
			{
				boks.valem.VELMURD clsVELMURD = (clsVELEMENT as boks.valem.VELMURD);
				clsVELMURD.m_ptPositsioon.X = nxTemp;
				// Division elements use their full m_nBaasJoon without dividing by n, so their
				// baselines coincide with the shared row baseline exactly.
				clsVELMURD.m_ptPositsioon.Y = nyTemp+(nBaasJoon-(clsVELMURD.m_nBaasJoon));
				clsVELMURD.Reasta(nSuum);
				nxTemp += clsVELMURD.m_cSuurus.Width;
			}
			else if (clsVELEMENT.GetType() == typeof(boks.valem.VELRUUTJUUR))
			{
				boks.valem.VELRUUTJUUR clsVELRUUTJUUR = (clsVELEMENT as boks.valem.VELRUUTJUUR);
				clsVELRUUTJUUR.m_ptPositsioon.X = nxTemp;
				clsVELRUUTJUUR.m_ptPositsioon.Y = nyTemp+(nBaasJoon-(clsVELRUUTJUUR.m_nBaasJoon/n));
				clsVELRUUTJUUR.Reasta(nSuum);
				nxTemp += clsVELRUUTJUUR.m_cSuurus.Width;
			}
			else if (clsVELEMENT.GetType() == typeof(boks.valem.VELSULG))
			{
				boks.valem.VELSULG clsVELSULG = (clsVELEMENT as boks.valem.VELSULG);
				clsVELSULG.m_ptPositsioon.X = nxTemp;
				clsVELSULG.m_ptPositsioon.Y = nyTemp+(nBaasJoon-(clsVELSULG.m_nBaasJoon/n));
				clsVELSULG.Reasta(nSuum);
				nxTemp += clsVELSULG.m_cSuurus.Width;
			}
		}
	}
	
	/// <summary>
	/// MemberwiseClone copies fields shallowly. The element list is therefore replaced by a new
	/// list of cloned elements, so the copy does not share the original's elements. Any other
	/// reference fields stay shared with the original.
	/// </summary>
	public object Clone()
	{
		object o = this.MemberwiseClone();
		
		ELVALEM c = o as ELVALEM;

		c.m_arrELEMENT = new List<boks.valem.VELEMENT>();
		
		for (int i = 0; i < m_arrELEMENT.Count; i++)
		{
			boks.valem.VELEMENT clsVELEMENT = m_arrELEMENT[i];
			if (clsVELEMENT.GetType() == typeof(boks.valem.VELMÄRK))
			{
				boks.valem.VELMÄRK clsVELMÄRK = (boks.valem.VELMÄRK)(clsVELEMENT as boks.valem.VELMÄRK).Clone();
				c.m_arrELEMENT.Add(clsVELMÄRK);
			}
			else if (clsVELEMENT.GetType() == typeof(boks.valem.VELENTER))
			{
				boks.valem.VELENTER clsVELENTER = (boks.valem.VELENTER)(clsVELEMENT as boks.valem.VELENTER).Clone();
				c.m_arrELEMENT.Add(clsVELENTER);
			}
			else if (clsVELEMENT.GetType() == typeof(boks.valem.VELASTE))
			{
				boks.valem.VELASTE clsVELASTE = (boks.valem.VELASTE)(clsVELEMENT as boks.valem.VELASTE).Clone();
				c.m_arrELEMENT.Add(clsVELASTE);
			}
			else if (clsVELEMENT.GetType() == typeof(boks.valem.VELJUUR))
			{
				boks.valem.VELJUUR clsVELJUUR = (boks.valem.VELJUUR)(clsVELEMENT as boks.valem.VELJUUR).Clone();
				c.m_arrELEMENT.Add(clsVELJUUR);
			}
			else if (clsVELEMENT.GetType() == typeof(boks.valem.VELMURD))
			{
				boks.valem.VELMURD clsVELMURD = (boks.valem.VELMURD)(clsVELEMENT as boks.valem.VELMURD).Clone();
				c.m_arrELEMENT.Add(clsVELMURD);
			}
			else if (clsVELEMENT.GetType() == typeof(boks.valem.VELRUUTJUUR))
			{
				boks.valem.VELRUUTJUUR clsVELRUUTJUUR = (boks.valem.VELRUUTJUUR)(clsVELEMENT as boks.valem.VELRUUTJUUR).Clone();
				c.m_arrELEMENT.Add(clsVELRUUTJUUR);
			}
			else if (clsVELEMENT.GetType() == typeof(boks.valem.VELSULG))
			{
				boks.valem.VELSULG clsVELSULG = (boks.valem.VELSULG)(clsVELEMENT as boks.valem.VELSULG).Clone();
				c.m_arrELEMENT.Add(clsVELSULG);
			}
		}
		return (object)o;
	}

	/// <summary>
	/// Serialises to one string. It writes eight header values, each followed by g_strINF (position
	/// and size at scale 100, padding, border, border colour and the wrapping enum name), then one
	/// record per element. SätiSisust reads the same layout, so field order here and there must
	/// match.
	/// </summary>
	public string TooSisu()
	{
		string str = "";
		str += (TooX(100).ToString()+EvtaRix.objekt.ERA.g_strINF);
		str += (TooY(100).ToString()+EvtaRix.objekt.ERA.g_strINF);
		str += (TooLaius(100).ToString()+EvtaRix.objekt.ERA.g_strINF);
		str += (TooKõrgus(100).ToString()+EvtaRix.objekt.ERA.g_strINF);
		str += (m_TÄIDIS.TooÄär(100).ToString()+EvtaRix.objekt.ERA.g_strINF);
		str += (m_SERV.TooÄär(100).ToString()+EvtaRix.objekt.ERA.g_strINF);
		str += (m_nServVärv.ToString()+EvtaRix.objekt.ERA.g_strINF);
		str += (m_MÄHKIMINE.ToString()+EvtaRix.objekt.ERA.g_strINF);
		// Shared by reference across all nested elements so they can continue a common count while
		// writing themselves.
		int z = 0;
		for (int i = 0; i < m_arrELEMENT.Count; i++)
		{
			boks.valem.VELEMENT clsVELEMENT = m_arrELEMENT[i];
			if (clsVELEMENT.GetType() == typeof(boks.valem.VELMÄRK))
			{
				boks.valem.VELMÄRK clsVELMÄRK = (clsVELEMENT as boks.valem.VELMÄRK);
				// Each element record is g_strVEL, a one-digit type code 1 to 7, type-specific
				// data, the VKIRI text, then g_strVV. Nested types append their own content after
				// that.
				str += EvtaRix.objekt.ERA.g_strVEL;
				str += "1";
				int x = (clsVELEMENT as boks.valem.VELMÄRK).m_sMärk;
				// Character code padded to five digits; for example '+' is 43 and is written as
				// "00043". A char is at most 65535, so five digits always suffice and the padding
				// count is never negative.
				string stx = (new string('0', 5-x.ToString().Length))+x.ToString();
				str += stx;
				str += clsVELMÄRK.m_KIRI.TooSõne();
				str += EvtaRix.objekt.ERA.g_strVV;
			}
			else if (clsVELEMENT.GetType() == typeof(boks.valem.VELENTER))
			{
				boks.valem.VELENTER clsVELENTER = (clsVELEMENT as boks.valem.VELENTER);
				str += EvtaRix.objekt.ERA.g_strVEL;
				str += "2";
				str += clsVELENTER.m_KIRI.TooSõne();
				str += EvtaRix.objekt.ERA.g_strVV;
			}
			else if (clsVELEMENT.GetType() == typeof(boks.valem.VELASTE))
			{
				boks.valem.VELASTE clsVELASTE = (clsVELEMENT as boks.valem.VELASTE);
				str += EvtaRix.objekt.ERA.g_strVEL;
				str += "3";
				str += clsVELASTE.m_KIRI.TooSõne();
				str += EvtaRix.objekt.ERA.g_strVV;
				str += clsVELASTE.TooSisu(ref z);
			}
			else if (clsVELEMENT.GetType() == typeof(boks.valem.VELJUUR))
			{
				boks.valem.VELJUUR clsVELJUUR = (clsVELEMENT as boks.valem.VELJUUR);
				str += EvtaRix.objekt.ERA.g_strVEL;
				str += "4";
				str += clsVELJUUR.m_KIRI.TooSõne();
				str += EvtaRix.objekt.ERA.g_strVV;
				str += clsVELJUUR.TooSisu(ref z);
			}
			else if (clsVELEMENT.GetType() == typeof(boks.valem.VELMURD))
			{
				boks.valem.VELMURD clsVELMURD = (clsVELEMENT as boks.valem.VELMURD);
				str += EvtaRix.objekt.ERA.g_strVEL;
				str += "5";
				str += clsVELMURD.m_KIRI.TooSõne();
				str += EvtaRix.objekt.ERA.g_strVV;
				str += clsVELMURD.TooSisu(ref z);
			}
			else if (clsVELEMENT.GetType() == typeof(boks.valem.VELRUUTJUUR))
			{
				boks.valem.VELRUUTJUUR clsVELRUUTJUUR = (clsVELEMENT as boks.valem.VELRUUTJUUR);
				str += EvtaRix.objekt.ERA.g_strVEL;
				str += "6";
				str += clsVELRUUTJUUR.m_KIRI.TooSõne();
				str += EvtaRix.objekt.ERA.g_strVV;
				str += clsVELRUUTJUUR.TooSisu(ref z);
			}
			else if (clsVELEMENT.GetType() == typeof(boks.valem.VELSULG))
			{
				boks.valem.VELSULG clsVELSULG = (clsVELEMENT as boks.valem.VELSULG);
				str += EvtaRix.objekt.ERA.g_strVEL;
				str += "7";
				str += clsVELSULG.m_KIRI.TooSõne();
				str += EvtaRix.objekt.ERA.g_strVV;
				str += clsVELSULG.TooSisu(ref z);
			}
		}
		return str;
	}
	
	/// <summary>
	/// Reverses TooSisu. The string is split on the first character of g_strINF: fields 0 to 7
	/// restore the header, and field 8 holds every element record. The list is rebuilt from scratch
	/// and then laid out at the new width.
	/// </summary>
	public void SätiSisust(string str, int nSuum)
	{
		//X-Y asetus
		char[] sep = new char[1];
		sep[0] = EvtaRix.objekt.ERA.g_strINF[0];
		string[] strX = str.Split(sep);
		SätiX(int.Parse(strX[0]));
		SätiY(int.Parse(strX[1]));

		//Suurus
		SätiLaius(int.Parse(strX[2]));
		SätiKõrgus(int.Parse(strX[3]));
		
		m_TÄIDIS.SätiÄär(int.Parse(strX[4]));
		m_SERV.SätiÄär(int.Parse(strX[5]));
		m_nServVärv = int.Parse(strX[6]);
		// Enum.Parse accepts the name that ToString wrote in TooSisu.
		m_MÄHKIMINE = (MÄHKIMINE)Enum.Parse(typeof(MÄHKIMINE), strX[7]);

		string pStr = strX[8];
		m_arrELEMENT.Clear();
		for (int i = 0; i < pStr.Length; i++)
		{
			// Records are found by scanning for the first character of g_strVEL. The character
			// after it selects the element type.
			if (pStr[i] == EvtaRix.objekt.ERA.g_strVEL[0])
			{
				if (pStr[i+1] == '1')
				{
					boks.valem.VELMÄRK clsVELMÄRK = new boks.valem.VELMÄRK();
					// Five digits after the type code give the character. The VKIRI text runs from
					// i+7 up to the next g_strVV character.
					clsVELMÄRK.m_sMärk = (char)int.Parse(pStr.Substring(i+2, 5));
					int z = pStr.IndexOf(EvtaRix.objekt.ERA.g_strVV[0], i);
					string stx = pStr.Substring(i+7, z-(i+7));
					clsVELMÄRK.m_KIRI = new boks.valem.VKIRI();
					clsVELMÄRK.m_KIRI.SätiSõnest(stx);
					m_arrELEMENT.Add(clsVELMÄRK);
				}
				else if (pStr[i+1] == '2')
				{
					boks.valem.VELENTER clsVELENTER = new boks.valem.VELENTER();
					int z = pStr.IndexOf(EvtaRix.objekt.ERA.g_strVV[0], i);
					string stx = pStr.Substring(i+2, z-(i+2));
					clsVELENTER.m_KIRI = new boks.valem.VKIRI();
					clsVELENTER.m_KIRI.SätiSõnest(stx);
					m_arrELEMENT.Add(clsVELENTER);
				}
				else if (pStr[i+1] == '3')
				{
					boks.valem.VELASTE clsVELASTE = new boks.valem.VELASTE(nSuum);
					int z = pStr.IndexOf(EvtaRix.objekt.ERA.g_strVV[0], i);
					string stx = pStr.Substring(i+2, z-(i+2));
					clsVELASTE.m_KIRI = new boks.valem.VKIRI();
					clsVELASTE.m_KIRI.SätiSõnest(stx);
					// For nested types, i is moved to the end of the VKIRI text and the nested
					// SätiSisust advances it by reference past its own content. The outer scan
					// therefore resumes after the whole nested record.
					i = z;
					clsVELASTE.SätiSisust(pStr, ref i, nSuum);
					m_arrELEMENT.Add(clsVELASTE);
				}
				else if (pStr[i+1] == '4')
				{
					boks.valem.VELJUUR clsVELJUUR = new boks.valem.VELJUUR(nSuum);
					int z = pStr.IndexOf(EvtaRix.objekt.ERA.g_strVV[0], i);
					string stx = pStr.Substring(i+2, z-(i+2));
					clsVELJUUR.m_KIRI = new boks.valem.VKIRI();
					clsVELJUUR.m_KIRI.SätiSõnest(stx);
					i = z;
					clsVELJUUR.SätiSisust(pStr, ref i, nSuum);
					m_arrELEMENT.Add(clsVELJUUR);
				}
				else if (pStr[i+1] == '5')
				{
					boks.valem.VELMURD clsVELMURD = new boks.valem.VELMURD(nSuum);
					int z = pStr.IndexOf(EvtaRix.objekt.ERA.g_strVV[0], i);
					string stx = pStr.Substring(i+2, z-(i+2));
					clsVELMURD.m_KIRI = new boks.valem.VKIRI();
					clsVELMURD.m_KIRI.SätiSõnest(stx);
					i = z;
					clsVELMURD.SätiSisust(pStr, ref i, nSuum);
					m_arrELEMENT.Add(clsVELMURD);
				}
				else if (pStr[i+1] == '6')
				{
					boks.valem.VELRUUTJUUR clsVELRUUTJUUR = new boks.valem.VELRUUTJUUR(nSuum);
					int z = pStr.IndexOf(EvtaRix.objekt.ERA.g_strVV[0], i);
					string stx = pStr.Substring(i+2, z-(i+2));
					clsVELRUUTJUUR.m_KIRI = new boks.valem.VKIRI();
					clsVELRUUTJUUR.m_KIRI.SätiSõnest(stx);
					i = z;
					clsVELRUUTJUUR.SätiSisust(pStr, ref i, nSuum);
					m_arrELEMENT.Add(clsVELRUUTJUUR);
				}
				else if (pStr[i+1] == '7')
				{
					boks.valem.VELSULG clsVELSULG = new boks.valem.VELSULG(nSuum);
					int z = pStr.IndexOf(EvtaRix.objekt.ERA.g_strVV[0], i);
					string stx = pStr.Substring(i+2, z-(i+2));
					clsVELSULG.m_KIRI = new boks.valem.VKIRI();
					clsVELSULG.m_KIRI.SätiSõnest(stx);
					i = z;
					clsVELSULG.SätiSisust(pStr, ref i, nSuum);
					m_arrELEMENT.Add(clsVELSULG);
				}
			}
		}
		
		ReastaSuurenda(new Point(0, 0), TooLaius(nSuum)-(m_SERV.TooLaius(nSuum)+m_TÄIDIS.TooLaius(nSuum)), nSuum);
	}
	
	/// <summary>
	/// Converts the block size from scale nSuum back to scale 100 before adding the frame. Example:
	/// a 300x60 block at nSuum 150 becomes 200x40 content.
	/// </summary>
	public void AutoSuurus(int nSuum)
	{
		ArvutaSuurus(m_cPlokk.Width * 100 / nSuum, m_cPlokk.Height * 100 / nSuum);
	}
	
	/// <summary>
	/// Evaluates the formula by repeated string rewriting. Every intermediate string, including the
	/// unreduced first one, is kept. Only when no error occurs is each kept string appended to the
	/// formula, prefixed with the equals marker, so the computation appears as a chain of steps.
	/// </summary>
	public void Arvuta(int nSuum)
	{
		string strRehkendus = PaneRehkendusse();
		
		List<string> arrRehkendus = new List<string>();
		bool bViga = false;
		do
		{
			// Recorded at the top of each pass, so the final string is recorded when the pass that
			// finds nothing left to reduce breaks out.
			arrRehkendus.Add(strRehkendus);

			bool bTehe = false;
			// Each structural kind (group, square root, root, power, division) has its first
			// occurrence reduced once per pass, so several reductions can fall into one recorded
			// step. Any exception in this block marks the whole evaluation as failed.
			try {

			//Sulgud
			int n = strRehkendus.IndexOf(EvtaRix.objekt.ERA.g_strVSULG);
			if (n != -1)
			{
				int no = n;
				// Openers and closers carry the same five-character id after a two-character
				// marker, so the closer is found by searching for the marker plus the id. Inner
				// content starts 7 characters after the opener.
				int nc = strRehkendus.IndexOf(EvtaRix.objekt.ERA.g_strPSULG+strRehkendus.Substring(n+2, 5));
				string strsulgud = strRehkendus.Substring(no+7, nc-no-7);
				strsulgud = ArvutaEdasi(strsulgud, ref bViga);
				strRehkendus = strRehkendus.Substring(0, no)+strsulgud+strRehkendus.Substring(nc+7);
				bTehe = true;
			}
			
			//Ruutjuur
			n = strRehkendus.IndexOf(EvtaRix.objekt.ERA.g_strRUUTJUUR);
			if (n != -1)
			{
				// n1 and n2 bracket the radicand. It is reduced in place first, and the
				// Substring(n2) keeps the closing marker so it can be found again.
				int n1 = strRehkendus.IndexOf(EvtaRix.objekt.ERA.g_strRUUTJUUR1+strRehkendus.Substring(n+2, 5));
				int n2 = strRehkendus.IndexOf(EvtaRix.objekt.ERA.g_strRUUTJUUR2+strRehkendus.Substring(n+2, 5));
				string str = strRehkendus.Substring(n1+7, n2-n1-7);
				string strr = ArvutaEdasi(str, ref bViga);
				strRehkendus = strRehkendus.Substring(0, n1)+strr+strRehkendus.Substring(n2);
				string strsqrt = FormaadiVäärtus(Math.Sqrt(double.Parse(strr)), ref bViga);
				// n2 is searched again because replacing the radicand with its value shifted every
				// later index.
				n2 = strRehkendus.IndexOf(EvtaRix.objekt.ERA.g_strRUUTJUUR2+strRehkendus.Substring(n+2, 5));

				// The whole construct, from its opener to 7 characters past the closer, is
				// replaced by the computed value.
				strRehkendus = strRehkendus.Substring(0, n)+strsqrt+strRehkendus.Substring(n2+7);
				bTehe = true;
			}
			
			//Juur
			n = strRehkendus.IndexOf(EvtaRix.objekt.ERA.g_strJUUR);
			if (n != -1)
			{
				int n1 = strRehkendus.IndexOf(EvtaRix.objekt.ERA.g_strJUUR1+strRehkendus.Substring(n+2, 5));
				int n2 = strRehkendus.IndexOf(EvtaRix.objekt.ERA.g_strJUUR2+strRehkendus.Substring(n+2, 5));
				string str = strRehkendus.Substring(n1+7, n2-n1-7);
				string strr = ArvutaEdasi(str, ref bViga);
				strRehkendus = strRehkendus.Substring(0, n1)+strr+strRehkendus.Substring(n2);
				int n3 = strRehkendus.IndexOf(EvtaRix.objekt.ERA.g_strJUUR3+strRehkendus.Substring(n+2, 5));
				int n4 = strRehkendus.IndexOf(EvtaRix.objekt.ERA.g_strJUUR4+strRehkendus.Substring(n+2, 5));
				str = strRehkendus.Substring(n3+7, n4-n3-7);
				string strj = ArvutaEdasi(str, ref bViga);
				strRehkendus = strRehkendus.Substring(0, n3)+strj+strRehkendus.Substring(n4);
				// The root is computed as r^(1/j) on the two reduced parts. Example: parts 27 and
				// 3 give 27^(1/3) = 3, stored as "3.0000000000".
				string strp = FormaadiVäärtus(Math.Pow(double.Parse(strr), 1/double.Parse(strj)), ref bViga);
				n4 = strRehkendus.IndexOf(EvtaRix.objekt.ERA.g_strJUUR4+strRehkendus.Substring(n+2, 5));
				strRehkendus = strRehkendus.Substring(0, n)+strp+strRehkendus.Substring(n4+7);
				bTehe = true;
			}
			
			//Aste
			n = strRehkendus.IndexOf(EvtaRix.objekt.ERA.g_strASTE);
			if (n != -1)
			{
				int n1 = strRehkendus.IndexOf(EvtaRix.objekt.ERA.g_strASTE1+strRehkendus.Substring(n+2, 5));
				int n2 = strRehkendus.IndexOf(EvtaRix.objekt.ERA.g_strASTE2+strRehkendus.Substring(n+2, 5));
				string str = strRehkendus.Substring(n1+7, n2-n1-7);
				string strr = ArvutaEdasi(str, ref bViga);
				strRehkendus = strRehkendus.Substring(0, n1)+strr+strRehkendus.Substring(n2);
				// The second part is located only after the first was replaced, since that
				// replacement moves its indices.
				int n3 = strRehkendus.IndexOf(EvtaRix.objekt.ERA.g_strASTE3+strRehkendus.Substring(n+2, 5));
				int n4 = strRehkendus.IndexOf(EvtaRix.objekt.ERA.g_strASTE4+strRehkendus.Substring(n+2, 5));
				str = strRehkendus.Substring(n3+7, n4-n3-7);
				string strj = ArvutaEdasi(str, ref bViga);
				strRehkendus = strRehkendus.Substring(0, n3)+strj+strRehkendus.Substring(n4);
				string strp = FormaadiVäärtus(Math.Pow(double.Parse(strr), double.Parse(strj)), ref bViga);
				n4 = strRehkendus.IndexOf(EvtaRix.objekt.ERA.g_strASTE4+strRehkendus.Substring(n+2, 5));
				strRehkendus = strRehkendus.Substring(0, n)+strp+strRehkendus.Substring(n4+7);
				bTehe = true;
			}
			
			//Murd
			n = strRehkendus.IndexOf(EvtaRix.objekt.ERA.g_strMURD);
			if (n != -1)
			{
				int n1 = strRehkendus.IndexOf(EvtaRix.objekt.ERA.g_strMURD1+strRehkendus.Substring(n+2, 5));
				int n2 = strRehkendus.IndexOf(EvtaRix.objekt.ERA.g_strMURD2+strRehkendus.Substring(n+2, 5));
				string str = strRehkendus.Substring(n1+7, n2-n1-7);
				string strr = ArvutaEdasi(str, ref bViga);
				strRehkendus = strRehkendus.Substring(0, n1)+strr+strRehkendus.Substring(n2);
				int n3 = strRehkendus.IndexOf(EvtaRix.objekt.ERA.g_strMURD3+strRehkendus.Substring(n+2, 5));
				int n4 = strRehkendus.IndexOf(EvtaRix.objekt.ERA.g_strMURD4+strRehkendus.Substring(n+2, 5));
				str = strRehkendus.Substring(n3+7, n4-n3-7);
				string strj = ArvutaEdasi(str, ref bViga);
				strRehkendus = strRehkendus.Substring(0, n3)+strj+strRehkendus.Substring(n4);
				// Division of the first reduced part by the second. A zero divisor gives an
				// infinity rather than an exception, so it does not set bViga by itself.
				string strp = FormaadiVäärtus(double.Parse(strr)/double.Parse(strj), ref bViga);
				n4 = strRehkendus.IndexOf(EvtaRix.objekt.ERA.g_strMURD4+strRehkendus.Substring(n+2, 5));
				strRehkendus = strRehkendus.Substring(0, n)+strp+strRehkendus.Substring(n4+7);
				bTehe = true;
			}

			}
			catch {
				bViga = true;
			}
			
			// Arithmetic runs only in passes with no structural reduction, and exactly one
			// operation is reduced per pass. Functions go first, then the leftmost of * and /,
			// then the leftmost of + and -. Example: 2 + 3 * 4 first becomes 2 + 12.0000000000 and
			// then 14.0000000000, giving three recorded steps.
			if (!bTehe)
			{
				int nFunktsioon = strRehkendus.IndexOf(EvtaRix.objekt.ERA.g_strFUNKTSIOON);
				int nKorda = strRehkendus.IndexOf(EvtaRix.objekt.ERA.g_strKORDA);
				int nJagada = strRehkendus.IndexOf(EvtaRix.objekt.ERA.g_strJAGADA);
				int nLiita = strRehkendus.IndexOf(EvtaRix.objekt.ERA.g_strLIITA);
				int nLahutada = strRehkendus.IndexOf(EvtaRix.objekt.ERA.g_strLAHUTADA);
				if (nFunktsioon != -1)
				{
					strRehkendus = ArvutaFunktsioon(strRehkendus, nFunktsioon, strRehkendus.Substring(nFunktsioon+2, 3), ref bViga);
				}
				else if (nKorda != -1)
				{
					if (nJagada == -1 || nKorda < nJagada)
					{
						strRehkendus = ArvutaTehe(strRehkendus, nKorda, 1, ref bViga);
					}
					else
					{
						strRehkendus = ArvutaTehe(strRehkendus, nJagada, 2, ref bViga);
					}
				}
				else if (nJagada != -1)
				{
					strRehkendus = ArvutaTehe(strRehkendus, nJagada, 2, ref bViga);
				}
				else if (nLiita != -1)
				{
					if (nLahutada == -1 || nLiita < nLahutada)
					{
						strRehkendus = ArvutaTehe(strRehkendus, nLiita, 3, ref bViga);
					}
					else
					{
						strRehkendus = ArvutaTehe(strRehkendus, nLahutada, 4, ref bViga);
					}
				}
				else if (nLahutada != -1)
				{
					strRehkendus = ArvutaTehe(strRehkendus, nLahutada, 4, ref bViga);
				}
				else
				{
					// No marker of any kind is left, so the string is a plain value and evaluation
					// ends.
					break;
				}
			}
		}
		while (!bViga);

		// Any failure shows a message and appends nothing, so the formula stays as it was.
		if (bViga)
		{
			MessageBox.Show("Viga!");
			return;
		}
		
		for (int i = 0; i < arrRehkendus.Count; i++)
		{
			// Each step is prefixed with the equals marker, and LisaRehkendus appends the elements
			// to the same list read at the start. PaneRehkendusse has already finished by then, so
			// the additions do not affect this evaluation.
			string rehkendus = EvtaRix.objekt.ERA.g_strVÕRDUB+arrRehkendus[i];
			LisaRehkendus(rehkendus, nSuum);
		}
	}
	
	/// <summary>
	/// Replaces one function application with its value. The marker is at n, the three-digit code
	/// at n+2..n+4, and the argument runs from n+5 to the next character below ' ' or to the end of
	/// the string.
	/// </summary>
	private string ArvutaFunktsioon(string strRehkendus, int n, string strFunktsioon, ref bool bViga)
	{
		//Leia funktsiooni argumendi lõpp
		int no = strRehkendus.Length;
		for (int i = n+5; i < strRehkendus.Length; i++)
		{
			if (strRehkendus[i] < ' ')
			{
				no = i;
				break;
			}
		}
		string strElement = strRehkendus.Substring(n+5, no-(n+5));
		// An empty argument counts as 0, so cos with nothing after it gives cos(0) = 1.
		if (strElement == "") strElement = "0";

		string strVäärtus = "";
		try {
			// Codes 2 to 4 return angles converted from radians to degrees. Codes 5 to 7 take
			// their argument in degrees. Example: code 5 with argument 60 gives cos(π/3) = 0.5,
			// stored as "0.5000000000".
			int nFunktsioon = int.Parse(strFunktsioon);
			switch (nFunktsioon)
			{
			case 1: //abs
				strVäärtus = FormaadiVäärtus(Math.Abs(double.Parse(strElement)), ref bViga);
				break;
			case 2: //cosr
				double ac = Math.Acos(double.Parse(strElement))*180/Math.PI;
				strVäärtus = FormaadiVäärtus(ac, ref bViga);
				break;
			case 3: //sinr
				double ida = Math.Asin(double.Parse(strElement))*180/Math.PI;
				strVäärtus = FormaadiVäärtus(ida, ref bViga);
				break;
			case 4: //tanr
				double at = Math.Atan(double.Parse(strElement))*180/Math.PI;
				strVäärtus = FormaadiVäärtus(at, ref bViga);
				break;
			case 5: //cos
				double rc = double.Parse(strElement)*Math.PI/180;
				strVäärtus = FormaadiVäärtus(Math.Cos(rc), ref bViga);
				break;
			case 6: //sin
				double rs = double.Parse(strElement)*Math.PI/180;
				strVäärtus = FormaadiVäärtus(Math.Sin(rs), ref bViga);
				break;
			case 7: //tan
				double rt = double.Parse(strElement)*Math.PI/180;
				strVäärtus = FormaadiVäärtus(Math.Tan(rt), ref bViga);
				break;
			case 8: //exp
				strVäärtus = FormaadiVäärtus(Math.Exp(double.Parse(strElement)), ref bViga);
				break;
			case 9: //log
				strVäärtus = FormaadiVäärtus(Math.Log10(double.Parse(strElement)), ref bViga);
				break;
			case 10: //ln
				strVäärtus = FormaadiVäärtus(Math.Log(double.Parse(strElement)), ref bViga);
				break;
			default:
				// An unknown code fails the evaluation. The argument is still cut out below, and
				// an empty string is left in its place.
				bViga = true;
				break;
			}
		}
		catch {
			bViga = true;
		}
		strRehkendus = strRehkendus.Substring(0, n)+strVäärtus+strRehkendus.Substring(no);
		return strRehkendus;
	}
	
	/// <summary>
	/// Reduces one binary operation at the two-character operator at n. The left operand runs back
	/// to just after the nearest character below ' ' (or the string start), and the right operand
	/// runs from n+2 to the next such character (or the end). nTehe 1 to 4 selects *, /, + or -.
	/// </summary>
	private string ArvutaTehe(string strRehkendus, int n, int nTehe, ref bool bViga)
	{
		//Leia eelmise tehtestega element
		int no = 0;
		for (int i = n-1; i >= 0; i--)
		{
			if (strRehkendus[i] < ' ')
			{
				no = i+1;
				break;
			}
		}

		//Leia järgmise tehtesega element
		int nj = strRehkendus.Length;
		for (int i = n+2; i < strRehkendus.Length; i++)
		{
			if (strRehkendus[i] < ' ')
			{
				nj = i;
				break;
			}
		}
		
		string strElement1 = strRehkendus.Substring(no, n-no);
		string strElement2 = strRehkendus.Substring(n+2, nj-(n+2));
		// A missing operand counts as 0, so a leading minus with 5 after it computes 0 - 5 and
		// yields "-5.0000000000". The plain '-' character in that result is not the subtraction
		// marker.
		if (strElement1 == "") strElement1 = "0";
		if (strElement2 == "") strElement2 = "0";

		string strVäärtus = "";
		try {
			switch (nTehe)
			{
			case 1: //Korda
				strVäärtus = FormaadiVäärtus(double.Parse(strElement1)*double.Parse(strElement2), ref bViga);
				break;
			case 2: //Jagada
				strVäärtus = FormaadiVäärtus(double.Parse(strElement1)/double.Parse(strElement2), ref bViga);
				break;
			case 3: //Liita
				strVäärtus = FormaadiVäärtus(double.Parse(strElement1)+double.Parse(strElement2), ref bViga);
				break;
			case 4: //Lahutada
				strVäärtus = FormaadiVäärtus(double.Parse(strElement1)-double.Parse(strElement2), ref bViga);
				break;
			default:
				bViga = true;
				break;
			}
		}
		catch {
			bViga = true;
		}
		// Only the span from the left operand to the end of the right operand is replaced, and the
		// rest of the string is kept unchanged.
		strRehkendus = strRehkendus.Substring(0, no)+strVäärtus+strRehkendus.Substring(nj);
		return strRehkendus;
	}
	
	/// <summary>
	/// Fully reduces a sub-expression with the same rules and order as Arvuta, but records no steps
	/// and shows no message. It recurses for nested constructs, and failures propagate to the
	/// caller through the shared bViga.
	/// </summary>
	private string ArvutaEdasi(string strRehkendus, ref bool bViga)
	{
		do
		{
			bool bTehe = false;
			try {
				//Sulgud
				int n = strRehkendus.IndexOf(EvtaRix.objekt.ERA.g_strVSULG);
				if (n != -1)
				{
					int no = n;
					int nc = strRehkendus.IndexOf(EvtaRix.objekt.ERA.g_strPSULG+strRehkendus.Substring(n+2, 5));
					string strsulgud = strRehkendus.Substring(no+7, nc-no-7);
					strsulgud = ArvutaEdasi(strsulgud, ref bViga);
					strRehkendus = strRehkendus.Substring(0, no)+strsulgud+strRehkendus.Substring(nc+7);
					bTehe = true;
				}
				
				//Ruutjuur
				n = strRehkendus.IndexOf(EvtaRix.objekt.ERA.g_strRUUTJUUR);
				if (n != -1)
				{
					int n1 = strRehkendus.IndexOf(EvtaRix.objekt.ERA.g_strRUUTJUUR1+strRehkendus.Substring(n+2, 5));
					int n2 = strRehkendus.IndexOf(EvtaRix.objekt.ERA.g_strRUUTJUUR2+strRehkendus.Substring(n+2, 5));
					string str = strRehkendus.Substring(n1+7, n2-n1-7);
					string strr = ArvutaEdasi(str, ref bViga);
					strRehkendus = strRehkendus.Substring(0, n1)+strr+strRehkendus.Substring(n2);
					string strsqrt = FormaadiVäärtus(Math.Sqrt(double.Parse(strr)), ref bViga);
					n2 = strRehkendus.IndexOf(EvtaRix.objekt.ERA.g_strRUUTJUUR2+strRehkendus.Substring(n+2, 5));
					strRehkendus = strRehkendus.Substring(0, n)+strsqrt+strRehkendus.Substring(n2+7);
					bTehe = true;
				}
				
				//Juur
				n = strRehkendus.IndexOf(EvtaRix.objekt.ERA.g_strJUUR);
				if (n != -1)
				{
					int n1 = strRehkendus.IndexOf(EvtaRix.objekt.ERA.g_strJUUR1+strRehkendus.Substring(n+2, 5));
					int n2 = strRehkendus.IndexOf(EvtaRix.objekt.ERA.g_strJUUR2+strRehkendus.Substring(n+2, 5));
					string str = strRehkendus.Substring(n1+7, n2-n1-7);
					string strr = ArvutaEdasi(str, ref bViga);
					strRehkendus = strRehkendus.Substring(0, n1)+strr+strRehkendus.Substring(n2);
					int n3 = strRehkendus.IndexOf(EvtaRix.objekt.ERA.g_strJUUR3+strRehkendus.Substring(n+2, 5));
					int n4 = strRehkendus.IndexOf(EvtaRix.objekt.ERA.g_strJUUR4+strRehkendus.Substring(n+2, 5));
					str = strRehkendus.Substring(n3+7, n4-n3-7);
					string strj = ArvutaEdasi(str, ref bViga);
					strRehkendus = strRehkendus.Substring(0, n3)+strj+strRehkendus.Substring(n4);
					string strp = FormaadiVäärtus(Math.Pow(double.Parse(strr), 1/double.Parse(strj)), ref bViga);
					n4 = strRehkendus.IndexOf(EvtaRix.objekt.ERA.g_strJUUR4+strRehkendus.Substring(n+2, 5));
					strRehkendus = strRehkendus.Substring(0, n)+strp+strRehkendus.Substring(n4+7);
					bTehe = true;
				}
				
				//Aste
				n = strRehkendus.IndexOf(EvtaRix.objekt.ERA.g_strASTE);
				if (n != -1)
				{
					int n1 = strRehkendus.IndexOf(EvtaRix.objekt.ERA.g_strASTE1+strRehkendus.Substring(n+2, 5));
					int n2 = strRehkendus.IndexOf(EvtaRix.objekt.ERA.g_strASTE2+strRehkendus.Substring(n+2, 5));
					string str = strRehkendus.Substring(n1+7, n2-n1-7);
					string strr = ArvutaEdasi(str, ref bViga);
					strRehkendus = strRehkendus.Substring(0, n1)+strr+strRehkendus.Substring(n2);
					int n3 = strRehkendus.IndexOf(EvtaRix.objekt.ERA.g_strASTE3+strRehkendus.Substring(n+2, 5));
					int n4 = strRehkendus.IndexOf(EvtaRix.objekt.ERA.g_strASTE4+strRehkendus.Substring(n+2, 5));
					str = strRehkendus.Substring(n3+7, n4-n3-7);
					string strj = ArvutaEdasi(str, ref bViga);
					strRehkendus = strRehkendus.Substring(0, n3)+strj+strRehkendus.Substring(n4);
					string strp = FormaadiVäärtus(Math.Pow(double.Parse(strr), double.Parse(strj)), ref bViga);
					n4 = strRehkendus.IndexOf(EvtaRix.objekt.ERA.g_strASTE4+strRehkendus.Substring(n+2, 5));
					strRehkendus = strRehkendus.Substring(0, n)+strp+strRehkendus.Substring(n4+7);
					bTehe = true;
				}
				
				//Murd
				n = strRehkendus.IndexOf(EvtaRix.objekt.ERA.g_strMURD);
				if (n != -1)
				{
					int n1 = strRehkendus.IndexOf(EvtaRix.objekt.ERA.g_strMURD1+strRehkendus.Substring(n+2, 5));
					int n2 = strRehkendus.IndexOf(EvtaRix.objekt.ERA.g_strMURD2+strRehkendus.Substring(n+2, 5));
					string str = strRehkendus.Substring(n1+7, n2-n1-7);
					string strr = ArvutaEdasi(str, ref bViga);
					strRehkendus = strRehkendus.Substring(0, n1)+strr+strRehkendus.Substring(n2);
					int n3 = strRehkendus.IndexOf(EvtaRix.objekt.ERA.g_strMURD3+strRehkendus.Substring(n+2, 5));
					int n4 = strRehkendus.IndexOf(EvtaRix.objekt.ERA.g_strMURD4+strRehkendus.Substring(n+2, 5));
					str = strRehkendus.Substring(n3+7, n4-n3-7);
					string strj = ArvutaEdasi(str, ref bViga);
					strRehkendus = strRehkendus.Substring(0, n3)+strj+strRehkendus.Substring(n4);
					string strp = FormaadiVäärtus(double.Parse(strr)/double.Parse(strj), ref bViga);
					n4 = strRehkendus.IndexOf(EvtaRix.objekt.ERA.g_strMURD4+strRehkendus.Substring(n+2, 5));
					strRehkendus = strRehkendus.Substring(0, n)+strp+strRehkendus.Substring(n4+7);
					bTehe = true;
				}

			}
			catch {
				bViga = true;
			}

			if (!bTehe)
			{
				int nFunktsioon = strRehkendus.IndexOf(EvtaRix.objekt.ERA.g_strFUNKTSIOON);
				int nKorda = strRehkendus.IndexOf(EvtaRix.objekt.ERA.g_strKORDA);
				int nJagada = strRehkendus.IndexOf(EvtaRix.objekt.ERA.g_strJAGADA);
				int nLiita = strRehkendus.IndexOf(EvtaRix.objekt.ERA.g_strLIITA);
				int nLahutada = strRehkendus.IndexOf(EvtaRix.objekt.ERA.g_strLAHUTADA);
				if (nFunktsioon != -1)
				{
					strRehkendus = ArvutaFunktsioon(strRehkendus, nFunktsioon, strRehkendus.Substring(nFunktsioon+2, 3), ref bViga);
				}
				else if (nKorda != -1)
				{
					if (nJagada == -1 || nKorda < nJagada)
					{
						strRehkendus = ArvutaTehe(strRehkendus, nKorda, 1, ref bViga);
					}
					else
					{
						strRehkendus = ArvutaTehe(strRehkendus, nJagada, 2, ref bViga);
					}
				}
				else if (nJagada != -1)
				{
					strRehkendus = ArvutaTehe(strRehkendus, nJagada, 2, ref bViga);
				}
				else if (nLiita != -1)
				{
					if (nLahutada == -1 || nLiita < nLahutada)
					{
						strRehkendus = ArvutaTehe(strRehkendus, nLiita, 3, ref bViga);
					}
					else
					{
						strRehkendus = ArvutaTehe(strRehkendus, nLahutada, 4, ref bViga);
					}
				}
				else if (nLahutada != -1)
				{
					strRehkendus = ArvutaTehe(strRehkendus, nLahutada, 4, ref bViga);
				}
				else
				{
					// Nothing reducible remains, so the string is returned as the sub-expression's
					// value.
					break;
				}
			}
		}
		while (!bViga);

		return strRehkendus;
	}

	/// <summary>
	/// Fixed-point text with ten decimals in the current culture, which matches the culture
	/// double.Parse uses when reading it back. NaN and infinities format without throwing, so they
	/// pass on as text instead of setting bViga here.
	/// </summary>
	private string FormaadiVäärtus(double dVäärtus, ref bool bViga)
	{
		string strTulem = "";
		try {
			strTulem = string.Format("{0:F10}", dVäärtus);
		}
		catch {
			bViga = true;
		}

		return strTulem;
	}
	
	/// <summary>
	/// Builds the marker string that Arvuta evaluates. Operator characters become operator markers,
	/// letter runs that spell a known function become a function marker plus a three-digit code,
	/// and other characters are copied as they are. Line-end elements add nothing, and nested
	/// elements append their own encoding.
	/// </summary>
	private string PaneRehkendusse()
	{
		string strRehkendus = "";
		// One counter object is shared by every nested element in this call.
		LOENDURID loenduridreset = new LOENDURID();

		for (int i = 0; i < m_arrELEMENT.Count; i++)
		{
			boks.valem.VELEMENT clsVELEMENT = m_arrELEMENT[i];

			if (clsVELEMENT.GetType() == typeof(boks.valem.VELMÄRK))
			{
				boks.valem.VELMÄRK clsVELMÄRK = (clsVELEMENT as boks.valem.VELMÄRK);
				if (clsVELMÄRK.m_sMärk == '*')
				{
					strRehkendus += EvtaRix.objekt.ERA.g_strKORDA;
				}
				else if (clsVELMÄRK.m_sMärk == '/')
				{
					strRehkendus += EvtaRix.objekt.ERA.g_strJAGADA;
				}
				else if (clsVELMÄRK.m_sMärk == '+')
				{
					strRehkendus += EvtaRix.objekt.ERA.g_strLIITA;
				}
				else if (clsVELMÄRK.m_sMärk == '-')
				{
					strRehkendus += EvtaRix.objekt.ERA.g_strLAHUTADA;
				}
				else if (clsVELMÄRK.m_sMärk == '=')
				{
					strRehkendus += EvtaRix.objekt.ERA.g_strVÕRDUB;
				}
				else
				{
					List<boks.valem.VELEMENT> arrELEMENT = m_arrELEMENT;
					bool bOn = false;
					// Four-letter names are tested before three- and two-letter ones, so cosr is
					// not read as cos followed by r. Each length needs at least one element after
					// the name, which is where the argument sits. The comparison ignores case.
					if ((arrELEMENT.Count-1) >= (i+4))
					{
						if (arrELEMENT[i].GetType() == typeof(boks.valem.VELMÄRK) && 
							arrELEMENT[i+1].GetType() == typeof(boks.valem.VELMÄRK) && 
							arrELEMENT[i+2].GetType() == typeof(boks.valem.VELMÄRK) && 
							arrELEMENT[i+3].GetType() == typeof(boks.valem.VELMÄRK))
						{
							string s3 = (arrELEMENT[i] as boks.valem.VELMÄRK).m_sMärk.ToString()
								+(arrELEMENT[i+1] as boks.valem.VELMÄRK).m_sMärk.ToString()
								+(arrELEMENT[i+2] as boks.valem.VELMÄRK).m_sMärk.ToString()
								+(arrELEMENT[i+3] as boks.valem.VELMÄRK).m_sMärk.ToString();
							if (s3.Equals("COSR", StringComparison.OrdinalIgnoreCase))
							{
								strRehkendus += EvtaRix.objekt.ERA.g_strFUNKTSIOON;
								strRehkendus += ("002");
								bOn = true;
							}
							else if (s3.Equals("SINR", StringComparison.OrdinalIgnoreCase))
							{
								strRehkendus += EvtaRix.objekt.ERA.g_strFUNKTSIOON;
								strRehkendus += ("003");
								bOn = true;
							}
							else if (s3.Equals("TANR", StringComparison.OrdinalIgnoreCase))
							{
								strRehkendus += EvtaRix.objekt.ERA.g_strFUNKTSIOON;
								strRehkendus += ("004");
								bOn = true;
							}
						}
						if (bOn)
						{
							// Skips the rest of the name. The loop's own increment consumes the
							// last letter, and a three-letter match skips 2 more the same way.
							i += 3;
						}
					}
					if (!bOn && (arrELEMENT.Count-1) >= (i+3))
					{
						if (arrELEMENT[i].GetType() == typeof(boks.valem.VELMÄRK) && 
							arrELEMENT[i+1].GetType() == typeof(boks.valem.VELMÄRK) && 
							arrELEMENT[i+2].GetType() == typeof(boks.valem.VELMÄRK))
						{
							string s3 = (arrELEMENT[i] as boks.valem.VELMÄRK).m_sMärk.ToString()
								+(arrELEMENT[i+1] as boks.valem.VELMÄRK).m_sMärk.ToString()
								+(arrELEMENT[i+2] as boks.valem.VELMÄRK).m_sMärk.ToString();
							if (s3.Equals("ABS", StringComparison.OrdinalIgnoreCase))
							{
								strRehkendus += EvtaRix.objekt.ERA.g_strFUNKTSIOON;
								strRehkendus += ("001");
								bOn = true;
							}
							else if (s3.Equals("COS", StringComparison.OrdinalIgnoreCase))
							{
								strRehkendus += EvtaRix.objekt.ERA.g_strFUNKTSIOON;
								strRehkendus += ("005");
								bOn = true;
							}
							else if (s3.Equals("SIN", StringComparison.OrdinalIgnoreCase))
							{
								strRehkendus += EvtaRix.objekt.ERA.g_strFUNKTSIOON;
								strRehkendus += ("006");
								bOn = true;
							}
							else if (s3.Equals("TAN", StringComparison.OrdinalIgnoreCase))
							{
								strRehkendus += EvtaRix.objekt.ERA.g_strFUNKTSIOON;
								strRehkendus += ("007");
								bOn = true;
							}
							else if (s3.Equals("EXP", StringComparison.OrdinalIgnoreCase))
							{
								strRehkendus += EvtaRix.objekt.ERA.g_strFUNKTSIOON;
								strRehkendus += ("008");
								bOn = true;
							}
							else if (s3.Equals("LOG", StringComparison.OrdinalIgnoreCase))
							{
								strRehkendus += EvtaRix.objekt.ERA.g_strFUNKTSIOON;
								strRehkendus += ("009");
								bOn = true;
							}
						}
						if (bOn)
						{
							i += 2;
						}
					}
					if (!bOn && (arrELEMENT.Count-1) >= (i+2))
					{
						if (arrELEMENT[i].GetType() == typeof(boks.valem.VELMÄRK) && 
							arrELEMENT[i+1].GetType() == typeof(boks.valem.VELMÄRK))
						{
							string s3 = (arrELEMENT[i] as boks.valem.VELMÄRK).m_sMärk.ToString()
								+(arrELEMENT[i+1] as boks.valem.VELMÄRK).m_sMärk.ToString();
							if (s3.Equals("LN", StringComparison.OrdinalIgnoreCase))
							{
								strRehkendus += EvtaRix.objekt.ERA.g_strFUNKTSIOON;
								strRehkendus += ("010");
								bOn = true;
							}
						}
						if (bOn)
						{
							i += 1;
						}
					}
					
					if (!bOn)
					{
						strRehkendus += (clsVELMÄRK.m_sMärk.ToString());
					}
				}
			}
			else if (clsVELEMENT.GetType() == typeof(boks.valem.VELENTER))
			{
			}
			else if (clsVELEMENT.GetType() == typeof(boks.valem.VELASTE))
			{
				(clsVELEMENT as boks.valem.VELASTE).PaneRehkendusse(ref strRehkendus, loenduridreset);
			}
			else if (clsVELEMENT.GetType() == typeof(boks.valem.VELJUUR))
			{
				(clsVELEMENT as boks.valem.VELJUUR).PaneRehkendusse(ref strRehkendus, loenduridreset);
			}
			else if (clsVELEMENT.GetType() == typeof(boks.valem.VELMURD))
			{
				(clsVELEMENT as boks.valem.VELMURD).PaneRehkendusse(ref strRehkendus, loenduridreset);
			}
			else if (clsVELEMENT.GetType() == typeof(boks.valem.VELRUUTJUUR))
			{
				(clsVELEMENT as boks.valem.VELRUUTJUUR).PaneRehkendusse(ref strRehkendus, loenduridreset);
			}
			else if (clsVELEMENT.GetType() == typeof(boks.valem.VELSULG))
			{
				(clsVELEMENT as boks.valem.VELSULG).PaneRehkendusse(ref strRehkendus, loenduridreset);
			}
		}
		
		return strRehkendus;
	}
	
	/// <summary>
	/// Converts a marker string back into elements appended to the list. Operator markers become
	/// operator characters, other printable characters become character elements, function markers
	/// become the letters of the function name, and structural markers become nested elements built
	/// from their inner text. It ends with a line-end element and a relayout.
	/// </summary>
	public void LisaRehkendus(string strRehkendus, int nSuum)
	{
		for (int i = 0; i < strRehkendus.Length; i++)
		{
			// Each marker test requires at least one character after the two marker characters.
			if ((i+2) < strRehkendus.Length && 
				strRehkendus.Substring(i, 2) == EvtaRix.objekt.ERA.g_strKORDA)
			{
				boks.valem.VELMÄRK clsVELMÄRK = new boks.valem.VELMÄRK();
				clsVELMÄRK.m_sMärk = '*';
				clsVELMÄRK.m_KIRI = new boks.valem.VKIRI();
				m_arrELEMENT.Add(clsVELMÄRK);
				i++;
			}
			else if ((i+2) < strRehkendus.Length && 
				strRehkendus.Substring(i, 2) == EvtaRix.objekt.ERA.g_strJAGADA)
			{
				boks.valem.VELMÄRK clsVELMÄRK = new boks.valem.VELMÄRK();
				clsVELMÄRK.m_sMärk = '/';
				clsVELMÄRK.m_KIRI = new boks.valem.VKIRI();
				m_arrELEMENT.Add(clsVELMÄRK);
				i++;
			}
			else if ((i+2) < strRehkendus.Length && 
				strRehkendus.Substring(i, 2) == EvtaRix.objekt.ERA.g_strLIITA)
			{
				boks.valem.VELMÄRK clsVELMÄRK = new boks.valem.VELMÄRK();
				clsVELMÄRK.m_sMärk = '+';
				clsVELMÄRK.m_KIRI = new boks.valem.VKIRI();
				m_arrELEMENT.Add(clsVELMÄRK);
				i++;
			}
			else if ((i+2) < strRehkendus.Length && 
				strRehkendus.Substring(i, 2) == EvtaRix.objekt.ERA.g_strLAHUTADA)
			{
				boks.valem.VELMÄRK clsVELMÄRK = new boks.valem.VELMÄRK();
				clsVELMÄRK.m_sMärk = '-';
				clsVELMÄRK.m_KIRI = new boks.valem.VKIRI();
				m_arrELEMENT.Add(clsVELMÄRK);
				i++;
			}
			else if ((i+2) < strRehkendus.Length && 
				strRehkendus.Substring(i, 2) == EvtaRix.objekt.ERA.g_strVÕRDUB)
			{
				boks.valem.VELMÄRK clsVELMÄRK = new boks.valem.VELMÄRK();
				clsVELMÄRK.m_sMärk = '=';
				clsVELMÄRK.m_KIRI = new boks.valem.VKIRI();
				m_arrELEMENT.Add(clsVELMÄRK);
				i++;
			}
			else if (strRehkendus[i] >= ' ')
			{
				boks.valem.VELMÄRK clsVELMÄRK = new boks.valem.VELMÄRK();
				clsVELMÄRK.m_sMärk = strRehkendus[i];
				clsVELMÄRK.m_KIRI = new boks.valem.VKIRI();
				m_arrELEMENT.Add(clsVELMÄRK);
			}
			else if ((i+2) < strRehkendus.Length && 
				strRehkendus.Substring(i, 2) == EvtaRix.objekt.ERA.g_strFUNKTSIOON)
			{
				// Codes 1 to 10 map back to the names PaneRehkendusse recognises. Any other code
				// leaves str empty and adds no letters.
				int nFunktsioon = int.Parse(strRehkendus.Substring(i+2, 3));
				string str = "";
				switch (nFunktsioon)
				{
				case 1: //abs
					str = "abs";
					break;
				case 2: //cosr
					str = "cosr";
					break;
				case 3: //sinr
					str = "sinr";
					break;
				case 4: //tanr
					str = "tanr";
					break;
				case 5: //cos
					str = "cos";
					break;
				case 6: //sin
					str = "sin";
					break;
				case 7: //tan
					str = "tan";
					break;
				case 8: //exp
					str = "exp";
					break;
				case 9: //log
					str = "log";
					break;
				case 10: //ln
					str = "ln";
					break;
				}
				for (int j = 0; j < str.Length; j++)
				{
					boks.valem.VELMÄRK clsVELMÄRK = new boks.valem.VELMÄRK();
					clsVELMÄRK.m_sMärk = str[j];
					clsVELMÄRK.m_KIRI = new boks.valem.VKIRI();
					m_arrELEMENT.Add(clsVELMÄRK);
				}
				// Together with the loop increment this moves past the 2 marker characters and the
				// 3 code digits.
				i+=4;
			}
			else if ((i+2) < strRehkendus.Length && 
				strRehkendus.Substring(i, 2) == EvtaRix.objekt.ERA.g_strVSULG)
			{
				// The group's inner text lies between the opener's 7 characters and the matching
				// closer with the same id. The nested element builds its own content from that
				// text.
				int nc = strRehkendus.IndexOf(EvtaRix.objekt.ERA.g_strPSULG+strRehkendus.Substring(i+2, 5));
				string strsulgud = strRehkendus.Substring(i+7, nc-(i+7));
				boks.valem.VELSULG clsVELSULG = new boks.valem.VELSULG(nSuum);
				clsVELSULG.m_KIRI = new boks.valem.VKIRI();
				clsVELSULG.LisaRehkendus(strsulgud, nSuum);
				m_arrELEMENT.Add(clsVELSULG);
				// With the loop increment, i lands just past the 7-character closer.
				i = nc+6;
			}
			else if ((i+2) < strRehkendus.Length && 
				strRehkendus.Substring(i, 2) == EvtaRix.objekt.ERA.g_strRUUTJUUR)
			{
				string seq = strRehkendus.Substring(i+2, 5);
				int n1 = strRehkendus.IndexOf(EvtaRix.objekt.ERA.g_strRUUTJUUR1+seq);
				int n2 = strRehkendus.IndexOf(EvtaRix.objekt.ERA.g_strRUUTJUUR2+seq);
				string str = strRehkendus.Substring(n1+7, n2-(n1+7));
				boks.valem.VELRUUTJUUR clsVELRUUTJUUR = new boks.valem.VELRUUTJUUR(nSuum);
				clsVELRUUTJUUR.m_KIRI = new boks.valem.VKIRI();
				clsVELRUUTJUUR.LisaRehkendus(str, nSuum);
				m_arrELEMENT.Add(clsVELRUUTJUUR);
				i = n2+6;
			}
			else if ((i+2) < strRehkendus.Length && 
				strRehkendus.Substring(i, 2) == EvtaRix.objekt.ERA.g_strJUUR)
			{
				string seq = strRehkendus.Substring(i+2, 5);
				int n1 = strRehkendus.IndexOf(EvtaRix.objekt.ERA.g_strJUUR1+seq);
				int n2 = strRehkendus.IndexOf(EvtaRix.objekt.ERA.g_strJUUR2+seq);
				int nj1 = strRehkendus.IndexOf(EvtaRix.objekt.ERA.g_strJUUR3+seq);
				int nj2 = strRehkendus.IndexOf(EvtaRix.objekt.ERA.g_strJUUR4+seq);
				string str = strRehkendus.Substring(n1+7, n2-(n1+7));
				string strj = strRehkendus.Substring(nj1+7, nj2-(nj1+7));
				boks.valem.VELJUUR clsVELJUUR = new boks.valem.VELJUUR(nSuum);
				clsVELJUUR.m_KIRI = new boks.valem.VKIRI();
				clsVELJUUR.LisaRehkendus(str, strj, nSuum);
				m_arrELEMENT.Add(clsVELJUUR);
				// The skip goes past the second part's closer, which is the last closer of a
				// two-part construct.
				i = nj2+6;
			}
			else if ((i+2) < strRehkendus.Length && 
				strRehkendus.Substring(i, 2) == EvtaRix.objekt.ERA.g_strASTE)
			{
				string seq = strRehkendus.Substring(i+2, 5);
				int n1 = strRehkendus.IndexOf(EvtaRix.objekt.ERA.g_strASTE1+seq);
				int n2 = strRehkendus.IndexOf(EvtaRix.objekt.ERA.g_strASTE2+seq);
				int nj1 = strRehkendus.IndexOf(EvtaRix.objekt.ERA.g_strASTE3+seq);
				int nj2 = strRehkendus.IndexOf(EvtaRix.objekt.ERA.g_strASTE4+seq);
				string str = strRehkendus.Substring(n1+7, n2-(n1+7));
				string strj = strRehkendus.Substring(nj1+7, nj2-(nj1+7));
				boks.valem.VELASTE clsVELASTE = new boks.valem.VELASTE(nSuum);
				clsVELASTE.m_KIRI = new boks.valem.VKIRI();
				clsVELASTE.LisaRehkendus(str, strj, nSuum);
				m_arrELEMENT.Add(clsVELASTE);
				i = nj2+6;
			}
			else if ((i+2) < strRehkendus.Length && 
				strRehkendus.Substring(i, 2) == EvtaRix.objekt.ERA.g_strMURD)
			{
				string seq = strRehkendus.Substring(i+2, 5);
				int n1 = strRehkendus.IndexOf(EvtaRix.objekt.ERA.g_strMURD1+seq);
				int n2 = strRehkendus.IndexOf(EvtaRix.objekt.ERA.g_strMURD2+seq);
				int nj1 = strRehkendus.IndexOf(EvtaRix.objekt.ERA.g_strMURD3+seq);
				int nj2 = strRehkendus.IndexOf(EvtaRix.objekt.ERA.g_strMURD4+seq);
				string str = strRehkendus.Substring(n1+7, n2-(n1+7));
				string strj = strRehkendus.Substring(nj1+7, nj2-(nj1+7));
				boks.valem.VELMURD clsVELMURD = new boks.valem.VELMURD(nSuum);
				clsVELMURD.m_KIRI = new boks.valem.VKIRI();
				clsVELMURD.LisaRehkendus(str, strj, nSuum);
				m_arrELEMENT.Add(clsVELMURD);
				i = nj2+6;
			}
		}
		
		// Every appended step ends with a line-end element.
		boks.valem.VELENTER clsVELENTER = new boks.valem.VELENTER();
		clsVELENTER.m_KIRI = new boks.valem.VKIRI();
		m_arrELEMENT.Add(clsVELENTER);

		ReastaSuurenda(new Point(0, 0), TooLaius(nSuum)-(m_SERV.TooLaius(nSuum)+m_TÄIDIS.TooLaius(nSuum)), nSuum);
	}
}
}
