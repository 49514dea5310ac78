/*
 * Holds the inspector-assigned sound clips, grouped by ingame, menu and endgame use, behind a
 * static instance that other scripts read clips from.
 */
using UnityEngine;

public class AudioCollection : MonoBehaviour {

    private static AudioCollection _instance;
    /// <summary>
    /// The first access searches the scene for an AudioCollection and keeps it across scene loads;
    /// later accesses return the cached one until Unity reports it destroyed, which triggers a new
    /// search.
    /// </summary>
    public static AudioCollection I { get
        {
            if (_instance == null)
            {
                _instance = GameObject.FindObjectOfType<AudioCollection>();
                DontDestroyOnLoad(_instance);
            }
            return _instance;
        }
    }

    [Header("INGAME")]
    public RefAudioClip[] sfx_ingame_boss_bark;
    public RefAudioClip[] sfx_ingame_boss_parrot;
    public RefAudioClip[] sfx_ingame_boss_rat;
    public RefAudioClip[] sfx_ingame_boss_hit;
    public RefAudioClip sfx_ingame_cat_pose;
    public RefAudioClip sfx_ingame_cat_remove;
    public RefAudioClip sfx_ingame_validation;
    public RefAudioClip sfx_ingame_timer_tic;
    public RefAudioClip sfx_ingame_timer_tac;
    public RefAudioClip sfx_ingame_ding;
    public RefAudioClip sfx_ingame_hint;
    /// <summary>
    /// Callers index this array with Random.Range over its length, so it must hold at least one
    /// clip.
    /// </summary>
    public RefAudioClip[] sfx_ingame_cat;
    public RefAudioClip sfx_ingame_manivelle_loop;
    public RefAudioClip music_ingame_loop;

    [Header("MENU")]
    public RefAudioClip sfx_menu_click;
    public RefAudioClip sfx_menu_back;
    public RefAudioClip sfx_menu_nextpage;
    public RefAudioClip sfx_menu_gift;
    public RefAudioClip sfx_menu_booster;
    public RefAudioClip sfx_menu_removebooster;

    public RefAudioClip music_menu_loop;
    public RefAudioClip sfx_menu_wrong;
    public RefAudioClip sfx_menu_more_less;

    [Header("ENDGAME")]
    public RefAudioClip jingle_victory;
    public RefAudioClip jingle_defeat;
    public RefAudioClip sfx_endgame_star1;
    public RefAudioClip sfx_endgame_star2;
    public RefAudioClip sfx_endgame_star3;
}
