// Stand-in for TextMesh Pro's 3D text: it holds its text and color.
using UnityEngine;

namespace TMPro
{
    public class TextMeshPro : Behaviour
    {
        public string text;
        public Color color;
    }
}
