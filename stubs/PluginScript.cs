// Stand-in for the native platform bridge plugin (analytics, banner ads, achievements, store links, sharing):
// each call logs what it would send to the device; rate opens the store page.
using UnityEngine;

public class PluginScript
{
    public static readonly PluginScript Instance = new PluginScript();

    static void Send(string what) { Debug.Log("PluginScript." + what); }

    public void track(string path) { Send("track " + path); }
    public void showPub(int a, int b, int c) { Send("showPub " + a + " " + b + " " + c); }
    public void hidePub(int a) { Send("hidePub " + a); }
    public void submitAchievement(string id) { Send("submitAchievement " + id); }
    public void showAchievements() { Send("showAchievements"); }
    public void showLeaderboards() { Send("showLeaderboards"); }
    public void showPromo() { Send("showPromo"); }
    public void showMoreGames() { Send("showMoreGames"); }
    public void showOtherGames() { Send("showOtherGames"); }
    public void showMagmaFacebook() { Send("showMagmaFacebook"); }
    public void share(string text, string subject, string title, string link) { Send("share " + subject + " | " + title + " | " + text + " | " + link); }
    public void rate() { Send("rate"); Application.OpenURL("market://details?id=" + getPName()); }
    public string getPName() { return "com.example.game"; }
}
