// Stand-in for TextMeshPro (TMPro): a world-space text that holds what the game sets, for the host to draw.
using UnityEngine;

namespace TMPro
{
    public class TextMeshPro : Component
    {
        public string text;
        public Color32 color = new Color32(255, 255, 255, 255);
        public int sortingOrder;
    }
}
