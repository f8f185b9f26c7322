/*
 * Jitters the object around its Awake rotation each frame; the static call, through the last
 * awoken instance, sets when each tremor level ends.
 */
using UnityEngine;

public class HandTremor : MonoBehaviour
{
    public enum TremorType { Stress, LightStress }

    public float stressAngle = 6;
    public float lightStressAngle = 2;

    private static HandTremor instance;
    private Quaternion restRotation;
    private float[] tremorEnd = new float[2];

    void Awake()
    {
        instance = this;
        restRotation = transform.localRotation;
    }

    public static void EnableTremor(TremorType type, float seconds)
    {
        instance.tremorEnd[(int)type] = Time.time + seconds;
    }

    void Update()
    {
        // Stress outranks light stress; stress tilts x and y randomly within ±6 degrees, and no
        // tremor restores the rest pose.
        float angle = Time.time < tremorEnd[0] ? stressAngle : Time.time < tremorEnd[1] ? lightStressAngle : 0;
        transform.localRotation = restRotation * Quaternion.Euler(new Vector3(Random.Range(-angle, angle), Random.Range(-angle, angle), 0));
    }
}
