/*
 * Serializable settings for a level selector: listing mode, background and cloud prefabs,
 * materials, colors, cloud and pack counts, and margins.
 */
using UnityEngine;

[System.Serializable]
public class NixItemsForManager
{
    public enum enumSelectorType
    {
        Packs,
        Levels
    };
    /// <summary>
    /// Chooses whether the selector lists packs or levels.
    /// </summary>
    public enumSelectorType selectorType = enumSelectorType.Levels;

    public GameObject[] prefabBackgrounds;
    public GameObject[] prefabCloud;

    public Material backgroundMaterial;

    public Material cloudMaterial;

    public int cloudsAmount = 3;

    public Color[] backColors;
    public Color[] cloudColors;

	public int packAmount;

    public int topMargin, bottomMargin;

}
