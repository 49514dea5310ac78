/*
 * Stores the most recently awoken instance statically so PlayDamage can fire SetDamage on the boss
 * animator.
 */
using UnityEngine;

public class BossScript : MonoBehaviour
{

    public Animator boss;

    public static BossScript I;

    void Awake()
    {
        I = this;
    }

    public static void PlayDamage()
    {
        I.boss.SetTrigger("SetDamage");
    }
}
