using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// A sound as AudioCollection holds it: the clip and its own volume.
/// </summary>
[Serializable]
public class RefAudioClip
{
    public AudioClip clip;
    public float volume = 1f;
}

/// <summary>
/// Kept singleton that plays the game's sounds through AudioSources of its own. The two music
/// loops follow the music volume, every other sound the effects volume.
/// </summary>
public class SoundEventManager : MonoBehaviour
{
    private static SoundEventManager _I;
    public static SoundEventManager I
    {
        get
        {
            if (_I == null)
                _I = FindObjectOfType<SoundEventManager>();
            return _I;
        }
    }

    /// <summary>
    /// One sound's voices: sources[0] plays Play and PlayLoop, PlayMulti takes any free one.
    /// </summary>
    public class Cfg
    {
        public RefAudioClip clip;
        public List<AudioSource> sources = new List<AudioSource>();
        public float fade, fadeLevel = 1f, fadeSpeed;

        public bool isPlaying
        {
            get
            {
                foreach (AudioSource s in sources)
                    if (s.isPlaying) return true;
                return false;
            }
        }
    }

    List<Cfg> cfgs = new List<Cfg>();

    void Awake()
    {
        if (_I != null && _I != this)
        {
            Destroy(gameObject);
            return;
        }
        _I = this;
        DontDestroyOnLoad(gameObject);
    }

    public Cfg findcfg(RefAudioClip clip)
    {
        foreach (Cfg c in cfgs)
            if (c.clip == clip) return c;
        Cfg added = new Cfg();
        added.clip = clip;
        cfgs.Add(added);
        return added;
    }

    public void Play(RefAudioClip clip, float delay = 0)
    {
        After(delay, () => Voice(findcfg(clip), 0, false));
    }

    /// <summary>
    /// whenDone runs once the sound has ended.
    /// </summary>
    public void Play(RefAudioClip clip, Action whenDone, float delay = 0)
    {
        Play(clip, delay);
        After(delay + clip.clip.length, whenDone);
    }

    /// <summary>
    /// An overlapping voice: the sound plays again without cutting the one already playing.
    /// </summary>
    public void PlayMulti(RefAudioClip clip, float delay = 0)
    {
        After(delay, () =>
        {
            Cfg c = findcfg(clip);
            int i = c.sources.FindIndex(s => !s.isPlaying);
            Voice(c, i < 0 ? c.sources.Count : i, false);
        });
    }

    /// <summary>
    /// Loops the sound, fading in over fade seconds; a loop already playing goes on.
    /// </summary>
    public void PlayLoop(RefAudioClip clip, float delay = 0, float fade = 0)
    {
        After(delay, () =>
        {
            Cfg c = findcfg(clip);
            c.fade = fade;
            c.fadeSpeed = 0f;
            if (c.sources.Count > 0 && c.sources[0].isPlaying && c.sources[0].loop)
            {
                c.fadeLevel = 1f;
                return;
            }
            c.fadeLevel = fade > 0f ? 0f : 1f;
            c.fadeSpeed = fade > 0f ? 1f / fade : 0f;
            Voice(c, 0, true);
        });
    }

    /// <summary>
    /// Fades the loop out over its PlayLoop fade, or stops it at once when it had none.
    /// </summary>
    public void StopLoop(RefAudioClip clip)
    {
        Cfg c = findcfg(clip);
        if (c.fade > 0f)
            c.fadeSpeed = -1f / c.fade;
        else
            StopLoopNow(clip);
    }

    public void StopLoopNow(RefAudioClip clip)
    {
        Cfg c = findcfg(clip);
        c.fadeSpeed = 0f;
        c.fadeLevel = 1f;
        if (c.sources.Count > 0)
            c.sources[0].Stop();
    }

    void Voice(Cfg c, int i, bool loop)
    {
        if (i == c.sources.Count)
            c.sources.Add(gameObject.AddComponent<AudioSource>());
        AudioSource s = c.sources[i];
        s.clip = c.clip.clip;
        s.loop = loop;
        if (!loop && i == 0)
        {
            c.fadeLevel = 1f;
            c.fadeSpeed = 0f;
        }
        s.volume = Volume(c);
        s.Play();
    }

    float Volume(Cfg c)
    {
        bool music = c.clip == AudioCollection.I.music_menu_loop || c.clip == AudioCollection.I.music_ingame_loop;
        return c.clip.volume * c.fadeLevel * (music ? Globals.I.volume_music.val : Globals.I.volume_sfx.val);
    }

    void After(float delay, Action a)
    {
        if (delay > 0f)
            StartCoroutine(AfterRoutine(delay, a));
        else
            a();
    }

    IEnumerator AfterRoutine(float delay, Action a)
    {
        yield return new WaitForSeconds(delay);
        a();
    }

    // Fades, and volumes kept in step with the settings.
    void Update()
    {
        foreach (Cfg c in cfgs)
        {
            if (c.fadeSpeed != 0f)
            {
                c.fadeLevel = Mathf.Clamp01(c.fadeLevel + c.fadeSpeed * Time.deltaTime);
                if (c.fadeLevel == 0f)
                {
                    c.sources[0].Stop();
                    c.fadeLevel = 1f;
                }
                if (c.fadeLevel == 1f)
                    c.fadeSpeed = 0f;
            }
            foreach (AudioSource s in c.sources)
                if (s.isPlaying) s.volume = Volume(c);
        }
    }
}
