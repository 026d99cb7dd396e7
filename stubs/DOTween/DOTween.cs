// Stand-in for the DOTween tweening library (not available here): the game only names its namespace (using DG.Tweening) and calls nothing in it.
namespace DG.Tweening
{
	internal static class NamespaceMarker { }
}
