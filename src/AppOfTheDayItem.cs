/*
 * Holds one app entry (icon, package name, app name, store ID, integer weight); the constructor
 * leaves WeightStart and WeightEnd at their default of zero.
 */
using UnityEngine;

public class AppOfTheDayItem {
    public string Icon;
    public string PackageName;
    public string AppName;
    public string AppStoreID;
    public int Weight;
    public int WeightStart;
    public int WeightEnd;

    public AppOfTheDayItem(string icon, string packageName, string appName, string appStoreID, int weight) {
        Icon = icon;
        PackageName = packageName;
        AppName = appName;
        AppStoreID = appStoreID;
        Weight = weight;
    }
}
