// Stand-in for the cross-promotion plugin ("app of the day"): a Home-scene object holding the promoted apps;
// Clicked picks one by weight and opens its store page.
using System.Collections.Generic;
using UnityEngine;

public class AppOfTheDayU5 : MonoBehaviour
{
    public static AppOfTheDayU5 Instance;

    public List<AppOfTheDayItem> items = new List<AppOfTheDayItem>();   // filled by the scene

    void Awake() { Instance = this; }

    public void Clicked()
    {
        // Each item gets the slice [WeightStart, WeightEnd) of the summed weights.
        int total = 0;
        foreach (AppOfTheDayItem it in items) { it.WeightStart = total; total += it.Weight; it.WeightEnd = total; }
        int r = Random.Range(0, total);
        foreach (AppOfTheDayItem it in items)
            if (r < it.WeightEnd) { Application.OpenURL("market://details?id=" + it.PackageName); return; }
    }
}
