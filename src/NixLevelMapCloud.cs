using UnityEngine;

public class NixLevelMapCloud : MonoBehaviour
{
    private RectTransform rt;

    // Use this for initialization
    void Start()
    {
        rt = GetComponent<RectTransform>();
    }

    // Update is called once per frame
    void Update()
    {
    }

    /// <summary>
    /// Moves the cloud opposite the scroll value; when v.y overshoots 0..1 during elastic bounce
    /// the overshoot is scaled by the scroll elasticity.
    /// </summary>
    public void moveMe(Vector2 v)
    {
        float m = v.y;
        if (m < 0)
        {
            m *= NixLevelSelectorManager.Instance.scrollRect.elasticity;
        }
        else if (m > 1)
        {
            m = 1 + (m - 1) * NixLevelSelectorManager.Instance.scrollRect.elasticity;
        }
        rt.localPosition = new Vector3(rt.localPosition.x, rt.sizeDelta.y * -m, rt.localPosition.z);
    }
}
