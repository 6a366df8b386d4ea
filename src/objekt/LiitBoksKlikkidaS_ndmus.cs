using System;

namespace EvtaRix.objekt
{
	/// <summary>
	/// Muutus
	/// </summary>
	public delegate void LiitBoksKlikkidaSündmus(String strVäärtus);
}
