/*
 * Drives a creature that notices the player within a sight range, turns its neck and head toward
 * them, starts the hand tremor and a sound once, then after staying in sight long enough walks
 * toward the player and ends the game on contact. Update stores bone rotations, and LateUpdate
 * runs after animation to blend the bones toward either the look-at rotations or those stored
 * values.
 */
using UnityEngine;

public class MomoController : MonoBehaviour
{
    public Transform rootBone;
    public Transform neckBone;
    public Transform headBone;
    public Transform player;

    [Space(10f)]
    public float walkingSpeed = 1;
    public float minimalDistance = 0.5f;

    public Vector3 headCorrection = Vector3.zero;
    public float seeingDistance = 2;
    public float seeingTime = 5;
    private float smoothFactor = 0;
    /// <summary>
    /// Seconds the player has stayed in sight; reset to zero whenever they leave range.
    /// </summary>
    private float seeingTimer = 0;
    private bool seeing = false;
    private bool seenOnce = false;
    private bool tremorEnabled = false;
    private bool gameover = false;

    [Space(10f)]
    public float smooth = 2;
    private Quaternion headRot;
    private Quaternion neckRot;

    private Animation anim;
    private AudioSource source;
    [Space(10f)]
    public AudioClip seenSound;
    public AudioClip gameoverSound;

    private string animIdleName = "momo|idle";
    private string animWalkingName = "momo|walk";

    void Awake()
    {
        anim = GetComponent<Animation>();
        source = GetComponent<AudioSource>();
    }

    // Update is called once per frame
    void Update()
    {
        // These stored rotations become the blend targets in LateUpdate when the player is out of
        // range.
        headRot = headBone.rotation;
        neckRot = neckBone.rotation;
    }

    void LateUpdate()
    {
        float sDist = seeingDistance;
        if (seeing)
        {
            // While already seeing, the range grows by one, so with seeingDistance 2 the player is
            // noticed inside 2 units and lost only beyond 3.
            sDist++;
            seeingTimer += Time.deltaTime;

            if (!tremorEnabled)
            {
                HandTremor.EnableTremor(HandTremor.TremorType.Stress, 5);
                HandTremor.EnableTremor(HandTremor.TremorType.LightStress, 10);

                tremorEnabled = true;

                // Re-arms the tremor trigger by name after ten seconds, so it can fire again while
                // still seeing.
                Invoke("SetTremorDisabled", 10);
            }
        }

        if(seeingTimer >= seeingTime)
        {
            WalkToPlayer();
            anim.clip = anim.GetClip(animWalkingName);
            anim.Play();
        }

        if(Vector3.Distance(headBone.position, player.position) < sDist)
        {
            // Builds the rotation from the player toward the head, then applies headCorrection as
            // an extra offset.
            headRot = Quaternion.LookRotation((headBone.position - player.position).normalized) * Quaternion.Euler(headCorrection);
            // The neck goes three quarters of the way toward the head's target.
            neckRot = Quaternion.Lerp(neckBone.rotation, headRot, 0.75f);
            // Eases the blend weight toward 1; with smooth 2 and a 0.016 second frame it closes
            // about 3.2 percent of the gap per frame.
            smoothFactor = Mathf.Lerp(smoothFactor, 1, smooth * Time.deltaTime);
            seeing = true;
            if(!seenOnce)
            {
                source.clip = seenSound;
                source.Play();
            }

            seenOnce = true;
        }
        else
        {
            smoothFactor = Mathf.Lerp(smoothFactor, 0, smooth * Time.deltaTime);
            seeing = false;
            seeingTimer = 0;
            anim.clip = anim.GetClip(animIdleName);
            anim.Play();
        }

        // The flag makes the game-over sound and call happen a single time.
        if (!gameover && Vector3.Distance(headBone.position, player.position) < minimalDistance)
        {
            source.clip = gameoverSound;
            source.Play();

            Gameplay.GameOver();

            gameover = true;
        }

        neckBone.rotation = Quaternion.Lerp(neckBone.rotation, neckRot, smoothFactor);
        headBone.rotation = Quaternion.Lerp(headBone.rotation, headRot, smoothFactor);
    }

    void SetTremorDisabled()
    {
        tremorEnabled = false;
    }

    void WalkToPlayer()
    {
        // Steps along negative forward, which the turn below keeps pointed at the player.
        rootBone.position -= rootBone.forward * walkingSpeed * Time.deltaTime;

        // Projecting onto the ground plane keeps the turn horizontal when the player is higher or
        // lower.
        Quaternion rot = Quaternion.LookRotation(Vector3.ProjectOnPlane(rootBone.position - player.position, Vector3.up).normalized);
        rootBone.rotation = Quaternion.Lerp(rootBone.rotation, rot, smooth * Time.deltaTime);
    }
}
