/*
 * Marks a background map section whose child level points receive buttons. Orientation entries
 * pair with levelPoints by index when buttons are placed.
 */
using UnityEngine;

[System.Serializable]
public class LevelMapItemOrientation
{
    public Transform pawRotation, textPosition;
}

public class NixLevelMapItem : MonoBehaviour
{
    private RectTransform rt;

    public float height
    {
        get
        {
            return rt.sizeDelta.y;
        }
    }
    public float width
    {
        get
        {
            return rt.sizeDelta.x;
        }
    }

    /// <summary>
    /// Read by index alongside orientation; orientation needs at least this many entries.
    /// </summary>
    public GameObject[] levelPoints;

    public LevelMapItemOrientation[] orientation;

    void Awake()
    {
        rt = GetComponent<RectTransform>();
    }

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }
}
