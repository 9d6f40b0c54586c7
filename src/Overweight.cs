using UnityEngine;


/// <summary>
/// 太っている
/// </summary>
public class Overweight : StatusAilment
{
    public ParticleSystem effect;
    public Saitou saiotu;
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
        effect.GetComponent<ParticleSystemRenderer>().sortingOrder = 1;
    }

    protected override void Initialize()
    {
        tmpGravity = saiotu.gravity;
        tmpPower = saiotu.power;
        tmpWithstandTime = saiotu.withstandTime;
        tmpFatiguePower = saiotu.fatiguePower;
        tmpFatigueWithstandTime = saiotu.fatigueWithstandTime;

        saiotu.gravity = gravity;
        saiotu.power = power;
        saiotu.withstandTime = withstandTime;
        saiotu.fatiguePower = fatiguePower;
        saiotu.fatigueWithstandTime = fatigueWithstandTime;
        effect.transform.position = saiotu.transform.position;
        effect.Clear();
        effect.Play();
        sudou.SetActive( true );
    }

    protected override void Destruct()
    {
        saiotu.gravity = tmpGravity;
        saiotu.power = tmpPower;
        saiotu.withstandTime = tmpWithstandTime;
        saiotu.fatiguePower = tmpFatiguePower;
        saiotu.fatigueWithstandTime = tmpFatigueWithstandTime;
        effect.transform.position = saiotu.transform.position;
        effect.Clear();
        effect.Play();
        sudou.SetActive( false );
    }
}
