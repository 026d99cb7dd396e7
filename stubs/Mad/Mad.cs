// Stand-in for the Mad Level Manager plugin (not available here): the game only names its namespace (using Mad) and calls nothing in it.
namespace Mad
{
	internal static class NamespaceMarker { }
}
