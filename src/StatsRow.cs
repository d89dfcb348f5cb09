/*
 * Writes a best and a total value into two text fields, either as plain integers or as minutes and
 * seconds.
 */
using TMPro;
using UnityEngine;

public sealed class StatsRow : MonoBehaviour
{
    public TextMeshProUGUI bestText;
    public TextMeshProUGUI totalText;

    public void SetTime(int best, int total)
    {
        SetValue(FormatTime(best), FormatTime(total));
    }

    string FormatTime(int seconds)
    {
        int m = seconds / 60;
        int s = seconds % 60;

        // For example, 125 seconds gives 2 and 5, shown as 02:05; minutes above 99 simply take
        // more digits.
        return $"{m:00}:{s:00}";
    }

    public void SetNumber(int best, int total)
    {
        SetValue(best.ToString(), total.ToString());
    }

    public void SetValue(string best, string total)
    {
        bestText.text = best;
        totalText.text = total;
    }
}
