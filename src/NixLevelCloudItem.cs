using UnityEngine;

/// <summary>
/// Size comes from the RectTransform, cached in Awake before the getters can be used.
/// </summary>
public class NixLevelCloudItem : MonoBehaviour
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

    public GameObject[] levelPoints;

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
