/*
 * Marker component that the map optimizer culls during scrolling.
 */
using UnityEngine;

public class NixLevelMapMiniItem : MonoBehaviour
{
    void Start()
    {
    }

    void Update()
    {
    }
}
