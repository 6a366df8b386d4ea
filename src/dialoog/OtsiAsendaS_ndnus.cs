using System;

namespace EvtaRix.dialoog
{
	/// <summary>
	/// Sündmus muutmisdialoog
	/// </summary>
	public delegate void OtsiAsendaSündnus
		(
		int n, 
		String strOtsi, 
		String strAsenda, 
		bool bTerveSõna, 
		bool bSamadTähed
		);
}
