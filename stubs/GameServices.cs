// Stand-in for the Android/iOS game-services plugins (store check, sign-in) and their event hub.
// No services here: sign-in always succeeds at once and raises the succeeded event; sign-out just clears.
using System;

namespace AndroidPlugin
{
    public static class Core
    {
        public static bool IsAmazon() { return false; }   // the store build
    }

    public static class GameServices
    {
        static bool signedIn;

        public static void signIn()
        {
            signedIn = true;
            UnityEngine.Debug.Log("GameServices.signIn");
            if (CollectionEventManager.eventGameServices_onSignInSucceeded != null)
                CollectionEventManager.eventGameServices_onSignInSucceeded();
        }

        public static void signOut() { signedIn = false; UnityEngine.Debug.Log("GameServices.signOut"); }

        public static bool isSignedIn() { return signedIn; }
    }
}

// The iOS plugin's namespace: nothing in it is used, but `using IOSPlugin;` needs the namespace to hold a type.
namespace IOSPlugin
{
    internal static class Placeholder { }
}

public static class CollectionEventManager
{
    public static Action eventGameServices_onSignInSucceeded;
    public static Action eventGameServices_onSignInCanceled;
    public static Action eventGameServices_onSignInFailed;
}
