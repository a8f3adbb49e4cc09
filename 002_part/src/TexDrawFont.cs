/*
 * Integer font indices that the helper methods below assign to a TEXDraw label's fontIndex.
 */
using UnityEngine;

public class TEXDrawFont 
{
	public const int PROXIMA_NOVA_SOFT_BOLD = 18;
	public const int PROXIMA_NOVA_SOFT_REGULAR = 19;
	public const int NOTOSANS_BOLD = 16;
	public const int SUI_GENERIS_CD_HV_IT = 20;
}
