// Stand-in for the ad plugin's banner sprite (HomeScript.adsprite): nothing is called on it.
using UnityEngine;

public class AdsSprite : MonoBehaviour { }
