/*
 * Animates one cat model. Assigning color swaps its renderers to that colour's materials from
 * CatColor, picking Stencil variants when ToMask is set, and stores the closed-eye frames used for
 * blinking. Update counts up to a random blink time of 2 to 30 seconds and then runs Blink, which
 * steps both eye textures through the frames and back. StartAsleep plays a longer closing
 * sequence, and setting Sleeping fires the animator's Sleep trigger and stops new blinks. Start
 * also offsets the Idle animation by a random time.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class CatScript : MonoBehaviour
{
    private Enums.eColor _color;
    /// <summary>
    /// Colours without a case, such as Empty, only store the value and leave the current materials
    /// in place.
    /// </summary>
    public Enums.eColor color
    {
        get { return _color; }
        set { _color = value;
        switch (value)
        {
            case Enums.eColor.Red:
                SetColor(CatColor.catColor.red);
                break;
            case Enums.eColor.Black:
                SetColor(CatColor.catColor.black);
                break;
            case Enums.eColor.Blue:
                SetColor(CatColor.catColor.blue);
                break;
            case Enums.eColor.Green:
                SetColor(CatColor.catColor.green);
                break;
            case Enums.eColor.Yellow:
                SetColor(CatColor.catColor.yellow);
                break;
            case Enums.eColor.Orange:
                SetColor(CatColor.catColor.orange);
                break;
            case Enums.eColor.Pink:
                SetColor(CatColor.catColor.pink);
                break;
            case Enums.eColor.Purple:
                SetColor(CatColor.catColor.purple);
                break;
        }}
    }
    /// <summary>
    /// Read only inside SetColor, so it must be set before color to take effect.
    /// </summary>
    public bool ToMask;
    private bool _sleeping;
    public bool Sleeping
    {
        get { return _sleeping; }
        // Only true has an effect: it fires Sleep unless the cat is Empty, looking up the animator
        // here in case Start has not run yet. Setting false just lets Update blink again.
        set
        {
            _sleeping = value;
            if (value)
            {
                if (color == Enums.eColor.Empty)
                    return;
                if (anim == null)
                {
                    anim = GetComponentInChildren<Animator>();
                }
                anim.SetTrigger("Sleep");
            }
        }
    }

    public Enums.eColor HomeColor;
    public SkinnedMeshRenderer Body;
    public SkinnedMeshRenderer Head;
    public SkinnedMeshRenderer Tail;
    public MeshRenderer Shadow;
    public SkinnedMeshRenderer RightEye;
    public SkinnedMeshRenderer LeftEye;
    public SkinnedMeshRenderer RightPupil;
    public SkinnedMeshRenderer LeftPupil;
    public SkinnedMeshRenderer RightEar;
    public SkinnedMeshRenderer LeftEar;

    private Texture[] TRightClosed;
    private Texture[] TLeftClosed;

    private Color matColor;
    private Animator anim;
    private float next_blink;
    private float last_blink;
    private bool blinking;
    private float lp;

    private GameObject catHolder;

    /// <summary>
    /// Pupils are hidden during blinks; re-enabling them here keeps a cat disabled mid-blink from
    /// coming back without pupils, and clearing blinking lets it blink again.
    /// </summary>
    public void OnDisable()
    {
        RightPupil.enabled = true;
        LeftPupil.enabled = true;
        blinking = false;
    }

    public void Start()
    {
        // In a scene with a HomeScript, the inspector's HomeColor is applied.
        if (FindObjectOfType<HomeScript>())
        {
            color = HomeColor;
        }
        anim = GetComponentInChildren<Animator>();
        last_blink = 0.0f;
        next_blink = Random.Range(2.0f, 30.0f);
        // The short delay makes RandomizeBreath run after Start rather than inside it.
        StartCoroutine(WaitForRand(0.1f));
    }

    IEnumerator WaitForRand(float delay)
    {
        yield return new WaitForSeconds(delay);
        RandomizeBreath();
    }

    /// <summary>
    /// Needs an animator, an active CatHolder child and at least one clip on layer 0; it restarts
    /// Idle at a random time between zero and the current clip's length.
    /// </summary>
    void RandomizeBreath()
    {
        if (anim == null || !transform.FindChild("CatHolder").gameObject.activeSelf)
            return;

        AnimatorClipInfo[] clipinfos = anim.GetCurrentAnimatorClipInfo(0);
        anim.Play("Idle", 0, Random.Range(0.0f, clipinfos[0].clip.length));
    }

    /*
     * Set color to each SkinnedMeshRenderer
     * with the CatPattern given.
     */
    void SetColor(CatPattern p)
    {
        // catHolder is first set here, so a cat whose colour was never set never blinks in Update.
        catHolder = transform.FindChild("CatHolder").gameObject;
        // Indices follow CatColor's material order; eye and pupil renderers take the pattern's own
        // eye materials instead of indices 4 and 5.
        Body.material = ToMask ? p.WithStencil[1] : p.WithoutStencil[1];
        Head.material = ToMask ? p.WithStencil[0] : p.WithoutStencil[0];
        Tail.material = ToMask ? p.WithStencil[2] : p.WithoutStencil[2];
        Shadow.material = ToMask ? p.WithStencil[3] : p.WithoutStencil[3];
        RightEar.material = ToMask ? p.WithStencil[6] : p.WithoutStencil[6];
        LeftEar.material = ToMask ? p.WithStencil[7] : p.WithoutStencil[7];
        RightEye.material = ToMask ? p.Stencil_right_eye : p.Unlit_right_eye;
        LeftEye.material = ToMask ? p.Stencil_left_eye : p.Unlit_left_eye;
        RightPupil.material = ToMask ? p.Stencil_right_pupil : p.Unlit_right_pupil;
        LeftPupil.material = ToMask ? p.Stencil_left_pupil : p.Unlit_left_pupil;
        TRightClosed = p.RCloseEyes;
        TLeftClosed = p.LCloseEyes;
    }

    void Update()
    {
        // Sleeping only stops new blinks; a Blink already running finishes.
        if(Sleeping || catHolder == null || !catHolder.activeSelf)
        {
            return;
        }
        last_blink += Time.deltaTime;
        // last_blink keeps growing during a blink until Blink resets it, and no new blink starts
        // once GameScript.Over is set.
        if(last_blink >= next_blink && !blinking && !GameScript.Over)
        {
            blinking = true;
            StartCoroutine(Blink());
        }
    }

    public void StartAsleep()
    {
        // Runs alongside any Blink; neither coroutine checks the other.
        StartCoroutine(AsleepAnim());
    }

    /// <summary>
    /// Flickers the eyes three times at slowing speed, then closes, reopens only to frame 4 and
    /// closes again. It ends on the last frame with the pupils still hidden, needs TLeftClosed to
    /// be as long as TRightClosed, and leaves blinking untouched.
    /// </summary>
    IEnumerator AsleepAnim()
    {
        RightPupil.enabled = false;
        LeftPupil.enabled = false;
        for (int i = 0; i < TRightClosed.Length; i++)
        {
            LeftEye.material.mainTexture = TLeftClosed[i];
            RightEye.material.mainTexture = TRightClosed[i];
            yield return new WaitForSeconds(0.02f);
        }
        for (int i = TRightClosed.Length - 1; i >= 0; i--)
        {
            LeftEye.material.mainTexture = TLeftClosed[i];
            RightEye.material.mainTexture = TRightClosed[i];
            yield return new WaitForSeconds(0.02f);
        }
        yield return new WaitForSeconds(1.0f);
        for (int i = 0; i < TRightClosed.Length; i++)
        {
            LeftEye.material.mainTexture = TLeftClosed[i];
            RightEye.material.mainTexture = TRightClosed[i];
            yield return new WaitForSeconds(0.025f);
        }
        for (int i = TRightClosed.Length - 1; i >= 0; i--)
        {
            LeftEye.material.mainTexture = TLeftClosed[i];
            RightEye.material.mainTexture = TRightClosed[i];
            yield return new WaitForSeconds(0.025f);
        }
        yield return new WaitForSeconds(0.5f);
        for (int i = 0; i < TRightClosed.Length; i++)
        {
            LeftEye.material.mainTexture = TLeftClosed[i];
            RightEye.material.mainTexture = TRightClosed[i];
            yield return new WaitForSeconds(0.025f);
        }
        for (int i = TRightClosed.Length - 1; i >= 0; i--)
        {
            LeftEye.material.mainTexture = TLeftClosed[i];
            RightEye.material.mainTexture = TRightClosed[i];
            yield return new WaitForSeconds(0.025f);
        }
        yield return new WaitForSeconds(0.1f);
        for (int i = 0; i < TRightClosed.Length; i++)
        {
            LeftEye.material.mainTexture = TLeftClosed[i];
            RightEye.material.mainTexture = TRightClosed[i];
            yield return new WaitForSeconds(0.035f);
        }
        // Stops at frame 4, so with four or fewer frames this loop and the next do nothing.
        for (int i = TRightClosed.Length - 1; i >= 4; i--)
        {
            LeftEye.material.mainTexture = TLeftClosed[i];
            RightEye.material.mainTexture = TRightClosed[i];
            yield return new WaitForSeconds(0.035f);
        }
        for (int i = 4; i < TRightClosed.Length; i++)
        {
            LeftEye.material.mainTexture = TLeftClosed[i];
            RightEye.material.mainTexture = TRightClosed[i];
            yield return new WaitForSeconds(0.045f);
        }
    }

    /*
     * Process a blink by changing the EyeBall Texture
     * of each eye. Wait for 0.02f every frame;
     */
    IEnumerator Blink()
    {
        Material rightEyeMat = RightEye.material;
        Material leftEyeMat = LeftEye.material;

        RightPupil.enabled = false;
        LeftPupil.enabled = false;

        // With six frames, the forward and backward loops take at least 12 × 0.02 s = 0.24 s; the
        // reverse pass ends on frame 0.
        for (int i = 0; i < TRightClosed.Length; i++)
        {
            LeftEye.material.mainTexture = TLeftClosed[i];
            RightEye.material.mainTexture = TRightClosed[i];
            yield return new WaitForSeconds(0.02f);
        }
        for(int i = TRightClosed.Length - 1; i >= 0; i--)
        {
            LeftEye.material.mainTexture = TLeftClosed[i];
            RightEye.material.mainTexture = TRightClosed[i];
            yield return new WaitForSeconds(0.02f);
        }
        yield return new WaitForSeconds(0.001f);

        // The saved material references are reassigned and the pupils shown again before a new
        // interval is drawn.
        RightEye.material = rightEyeMat;
        LeftEye.material = leftEyeMat;

        RightPupil.enabled = true;
        LeftPupil.enabled = true;

        blinking = false;
        last_blink = 0.0f;
        next_blink = Random.Range(2.0f, 30.0f);
    }
}
