// Stand-in for DOTween's DG.Tweening namespace (not rebuilt): GameManager_P226_AL, Carriage_P208_AL and P26_ScriptManager_CakeDeluxe import it but call no DOTween member (their tweens are NGUI's), so only the namespace has to exist.
namespace DG.Tweening
{
	internal static class NamespaceMarker
	{
	}
}
