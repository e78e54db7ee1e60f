// Stand-in for TextMeshPro's text component (TMPro), which is not on these machines: the members that
// Launch copies from one sign to another, held as plain values.
using UnityEngine;

namespace TMPro
{
    public class TextMeshProUGUI : MonoBehaviour
    {
        public Object font;
        public object color;
        public float fontSize;
        public object fontStyle;
        public float fontSizeMax;
        public object fontFeatures;
        public Material fontSharedMaterial;
        public Material[] fontSharedMaterials;
        public Material fontMaterial;
        public Material[] fontMaterials;
    }
}
