using UnityEngine;

/// <summary>
/// One a scene: runs the Pan transitions and tells whether any is running.
/// </summary>
public class UI : MonoBehaviour
{
    public int running;

    public bool inAnim { get { return running > 0; } }
}
