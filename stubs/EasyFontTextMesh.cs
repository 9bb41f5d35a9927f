// Stand-in for EasyFontTextMesh, a text-mesh component: it keeps the text it is given.
public class EasyFontTextMesh : UnityEngine.MonoBehaviour
{
	public string Text { get; set; }
}
