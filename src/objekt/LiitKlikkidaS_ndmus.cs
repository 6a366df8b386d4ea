using System;

namespace EvtaRix.objekt
{
	/// <summary>
	/// Muutus
	/// </summary>
	public delegate void LiitKlikkidaSündmus(String strVäärtus);
}
