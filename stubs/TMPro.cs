/*
 * Plain stand-in for TextMeshPro (TMPro): a text holder with its sorting order.
 */
namespace TMPro
{
    public class TextMeshPro : UnityEngine.Component
    {
        public string text = "";
        public int sortingOrder;
    }
}
