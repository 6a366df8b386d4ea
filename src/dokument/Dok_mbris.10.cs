using System;
using System.Windows.Forms;

namespace EvtaRix.dokument
{
	public partial class DokÜmbris: Control
	{
	}

	public class PRINT
	{
		public int TeeKoopiaSäti(System.Collections.Generic.List<element.PARAGRAAF> arrPARAGRAAF, int nLaius, int nKõrgus, System.Drawing.Printing.Margins cVeerised, int nSuum) { throw new NotImplementedException("issue 7"); }
		public void PrindiLeht(System.Drawing.Graphics g, int nLeht, int nLaius, int nKõrgus) { throw new NotImplementedException("issue 7"); }
	}
}

namespace EvtaRix.dialoog
{
	public class Midagi : Form { public Midagi() { throw new NotImplementedException("issue 7"); } }
}
