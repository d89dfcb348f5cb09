// Stand-in for TextMeshPro's TMPro.TextMeshProUGUI (a TextMeshPro label on a UI canvas): not the real package.
namespace TMPro
{
    /// <summary>A TextMeshPro label on a UI canvas.</summary>
    public class TextMeshProUGUI : TMP_Text
    {
    }
}
