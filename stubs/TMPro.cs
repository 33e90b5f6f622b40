// Stand-in for TextMeshPro (TMPro), Unity's text package, which can't be had here: the text it shows.
namespace TMPro
{
    public class TextMeshPro : UnityEngine.Component
    {
        public string text;
    }
}
