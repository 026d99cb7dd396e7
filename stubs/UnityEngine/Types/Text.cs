// Stand-in for Unity's uGUI UnityEngine.UI.Text (engine not available here): the text a label shows.
namespace UnityEngine.UI
{
	public class Text : MonoBehaviour
	{
		[field: SerializeField] public string text { get; set; } = "";
	}
}
