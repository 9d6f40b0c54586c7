/*
 * Swaps Saitou's five climbing parameters for this ailment's values while it is active, replaying
 * a particle burst at Saitou's position at start and end and showing sudou only in between.
 * Initialize saves the originals in the tmp fields and Destruct writes them back, so Initialize
 * must run first or the restore writes zeros.
 */
using UnityEngine;


/// <summary>
/// 太っている
/// </summary>
public class Overweight : StatusAilment
{
    public ParticleSystem effect;
    [UnityEngine.Serialization.FormerlySerializedAs("saiotu")]
    public Saitou saitou;
    public GameObject sudou;
    public float withstandTime, fatigueWithstandTime;
    float tmpGravity,
    tmpPower,
    tmpWithstandTime,
    tmpFatiguePower,
    tmpFatigueWithstandTime;
    public float gravity = -9.81f * 0.5f;
    public float power = 10f;
    public float fatiguePower = 10f;

    void Awake()
    {
        // Sorting order 1 draws the particles above renderers with a lower order in the same
        // layer.
        effect.GetComponent<ParticleSystemRenderer>().sortingOrder = 1;
    }

    protected override void Initialize()
    {
        tmpGravity = saitou.gravity;
        tmpPower = saitou.power;
        tmpWithstandTime = saitou.withstandTime;
        tmpFatiguePower = saitou.fatiguePower;
        tmpFatigueWithstandTime = saitou.fatigueWithstandTime;

        saitou.gravity = gravity;
        saitou.power = power;
        saitou.withstandTime = withstandTime;
        saitou.fatiguePower = fatiguePower;
        saitou.fatigueWithstandTime = fatigueWithstandTime;
        effect.transform.position = saitou.transform.position;
        // Clear before Play restarts the burst from empty even if the previous one is still alive.
        effect.Clear();
        effect.Play();
        sudou.SetActive( true );
    }

    protected override void Destruct()
    {
        saitou.gravity = tmpGravity;
        saitou.power = tmpPower;
        saitou.withstandTime = tmpWithstandTime;
        saitou.fatiguePower = tmpFatiguePower;
        saitou.fatigueWithstandTime = tmpFatigueWithstandTime;
        effect.transform.position = saitou.transform.position;
        effect.Clear();
        effect.Play();
        sudou.SetActive( false );
    }
}
