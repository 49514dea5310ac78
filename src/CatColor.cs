/*
 * Builds, once at Awake, tinted material sets for eight cat colour patterns that CatScript assigns
 * to cat renderers. For each pattern, each of the eight base materials gets two copies, one on the
 * Unlit shader and one on the Stencil shader, both tinted with that colour. The pattern's own eye
 * and pupil materials get untinted Stencil copies. A single instance survives scene loads, and
 * duplicates remove themselves.
 */
using System;
using UnityEngine;

/// <summary>
/// Per-colour eye frames and materials; the Stencil fields and the two material arrays are filled
/// by CatColor.SetMaterial.
/// </summary>
[Serializable]
public class CatPattern
{
    public Texture[] RCloseEyes;
    public Texture[] LCloseEyes;

    public Material Unlit_right_eye;
    public Material Unlit_left_eye;
    public Material Unlit_right_pupil;
    public Material Unlit_left_pupil;

    public Material Stencil_right_eye;
    public Material Stencil_left_eye;
    public Material Stencil_right_pupil;
    public Material Stencil_left_pupil;

    public Material[] WithoutStencil;
    public Material[] WithStencil;
}

public class CatColor : MonoBehaviour 
{
    public Shader Unlit;
    public Shader Stencil;
    public Material Head;
    public Material Body;
    public Material Tail;
    public Material Shadow;
    public Material RightEye;
    public Material LeftEye;
    public Material RightEar;
    public Material LeftEar;
    public Material UpRightEyelid;
    public Material BotRightEyelid;
    public Material UpLeftEyelid;
    public Material BotLeftEyelid;

    public Color cRed;
    public Color cBlue;
    public Color cYellow;
    public Color cBlack;
    public Color cOrange;
    public Color cPink;
    public Color cGreen;
    public Color cPurple;

    public CatPattern red;
    public CatPattern blue;
    public CatPattern yellow;
    public CatPattern black;
    public CatPattern orange;
    public CatPattern pink;
    public CatPattern green;
    public CatPattern purple;

    private static CatColor _I;
    /// <summary>
    /// Finds an instance lazily if read before any Awake has run.
    /// </summary>
    public static CatColor catColor { 
        get {
            if (_I == null)
            {
                _I = FindObjectOfType<CatColor>();
            }
            return _I;
        } 
    }

    void Awake()
    {
        // A second instance removes itself before touching _I, so the first one stays the shared
        // instance.
        if(_I != null && _I != this)
        {
            Destroy(this);
            Destroy(this.gameObject);
            return;
        }
        _I = this;
        DontDestroyOnLoad(this);
        SetMaterial();
    }

    /*
     * Cat material initialization
     */
    private void SetMaterial()
    {
        // The three arrays are matched by index, so pattern i gets colour i. The mats order fixes
        // what each slot of WithStencil and WithoutStencil means to CatScript: 0 head, 1 body, 2
        // tail, 3 shadow, 6 right ear, 7 left ear.
        CatPattern[] patterns = new CatPattern[8] { red, blue, yellow, black, orange, pink, green, purple };
        Material[] mats = new Material[8] { Head, Body, Tail, Shadow, RightEye, LeftEye, RightEar, LeftEar };
        Color[] colors = new Color[8] { cRed, cBlue, cYellow, cBlack, cOrange, cPink, cGreen, cPurple };

        for(int i = 0; i < 8; i++)
        {

            // The arrays hold twelve entries, but only indices 0 to 7 are filled, one per base
            // material; the rest stay null.
            patterns[i].WithoutStencil = new Material[12];
            patterns[i].WithStencil = new Material[12];
            for (int j = 0; j < mats.Length; j++)
            {
                patterns[i].WithStencil[j] = new Material(mats[j]);
                patterns[i].WithStencil[j].shader = Stencil;
                patterns[i].WithStencil[j].color = colors[i];

                patterns[i].WithoutStencil[j] = new Material(mats[j]);
                patterns[i].WithoutStencil[j].shader = Unlit;
                patterns[i].WithoutStencil[j].color = colors[i];
            }

            patterns[i].Stencil_left_eye = new Material(patterns[i].Unlit_left_eye);
            patterns[i].Stencil_left_eye.shader = Stencil;
            patterns[i].Stencil_right_eye = new Material(patterns[i].Unlit_right_eye);
            patterns[i].Stencil_right_eye.shader = Stencil;
            patterns[i].Stencil_left_pupil = new Material(patterns[i].Unlit_left_pupil);
            patterns[i].Stencil_left_pupil.shader = Stencil;
            patterns[i].Stencil_right_pupil = new Material(patterns[i].Unlit_right_pupil);
            patterns[i].Stencil_right_pupil.shader = Stencil;

        }
    }
}
