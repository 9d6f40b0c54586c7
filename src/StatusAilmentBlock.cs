/*
 * Trigger volumes that change a Saitou's climbing while it is inside. The base class passes the
 * entering or exiting collider's transform to FindComponent<Saitou> with Begin or End. Subclasses
 * override these to swap the power function or to save, replace and later restore five movement
 * fields.
 */
using UnityEngine;

public abstract class StatusAilmentBlock : MonoBehaviour
{
    bool enable;

    void OnTriggerEnter(Collider collider)
    {
        // Only the first entry after an exit is handled; other entries are ignored until some
        // collider exits.
        if (enable) { return; }
        enable = true;
        collider.transform.FindComponent<Saitou>(Begin);
    }

    void OnTriggerExit(Collider collider)
    {
        enable = false;
        collider.transform.FindComponent<Saitou>(End);
    }

    protected virtual void Begin(Saitou saitou) { }
    protected virtual void End(Saitou saitou) { }
}

public class StatusAilmentBlockItem : StatusAilmentBlock
{

}

public class StatusAilmentBlockRoughness : StatusAilmentBlock
{
    public float[] percent = new[] { 0.5f, 1.1f };

    protected override void Begin(Saitou saitou)
    {
        // Alternates power by climb count: with {0.5, 1.1}, counts 0, 1, 2 give 0.5×, 1.1×, 0.5×.
        saitou.ChangeGetPowerFunc((power, climbCount) => power * percent[climbCount % percent.Length]);
    }

    protected override void End(Saitou saitou)
    {
        saitou.ResetGetPowerFunc();
    }
}

public class StatusAilmentBlockSlip : StatusAilmentBlock
{
    public float gravity = -9.81f * 0.5f;
    public float power = 5;
    public float withstandTime;
    public float fatiguePower = 5;
    public float fatigueWithstandTime;

    float tmpGravity;
    float tmpPower;
    float tmpWithstandTime;
    float tmpFatiguePower;
    float tmpFatigueWithstandTime;

    protected override void Begin(Saitou saitou)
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
    }

    /// <summary>
    /// Restores what Begin saved; End with no earlier Begin would write zeros.
    /// </summary>
    protected override void End(Saitou saitou)
    {
        saitou.gravity = tmpGravity;
        saitou.power = tmpPower;
        saitou.withstandTime = tmpWithstandTime;
        saitou.fatiguePower = tmpFatiguePower;
        saitou.fatigueWithstandTime = tmpFatigueWithstandTime;
    }
}
