using UnityEngine;

public class HandTremor : MonoBehaviour
{
    public enum TremorType { Stress, LightStress }

    public float stressAngle = 6;
    public float lightStressAngle = 2;

    private static HandTremor instance;
    private Quaternion restRotation;
    private float stressEnd;
    private float lightStressEnd;

    void Awake()
    {
        instance = this;
        restRotation = transform.localRotation;
    }

    public static void EnableTremor(TremorType type, float seconds)
    {
        if (type == TremorType.Stress)
            instance.stressEnd = Time.time + seconds;
        else
            instance.lightStressEnd = Time.time + seconds;
    }

    void Update()
    {
        // The strongest running tremor sets the angle; with none running the hand is at rest.
        float angle = Time.time < stressEnd ? stressAngle : Time.time < lightStressEnd ? lightStressAngle : 0;
        transform.localRotation = restRotation * Quaternion.Euler(new Vector3(Random.Range(-angle, angle), Random.Range(-angle, angle), 0));
    }
}
