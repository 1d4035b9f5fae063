// Stand-in for TextMesh Pro (TMPro): a text value holder.
using UnityEngine;

namespace TMPro
{
    public class TextMeshPro : Behaviour
    {
        public string text = "";
        public Color color = Color.white;
    }
}
