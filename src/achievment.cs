using UnityEngine;

/// <summary>
/// Marks a string field that holds an achievement id.
/// </summary>
public class achievment : PropertyAttribute
{
}
