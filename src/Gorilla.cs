/*
 * Wraps the Animator: Initialize sets the Level integer and ClimbAnim sets the Climb bool.
 * OnPlaySE ignores its filename and plays one fixed voice clip only while y lies between -10.68
 * and 0.68. After each played call it skips the next one.
 */
using UnityEngine;

public class Gorilla : MonoBehaviour
{
    private Animator animator;

    private bool skipSE;

    // Use this for initialization
    private void Awake()
    {
        animator = GetComponent<Animator>();
    }

    public void Initialize(int level)
    {
        animator.SetInteger("Level", level);
    }

    public void ClimbAnim(bool enable)
    {
        animator.SetBool("Climb", enable);
    }

    public void OnPlaySE(string filename)
    {
        if (skipSE)
        {
            skipSE = false;
            return;
        }

        // The checks reduce to y < -10.68 or y > 0.68.
        if (transform.position.y < -5.0f - 5.68f || 5.68f < transform.position.y + 5.0f)
        {
            return;
        }

        SingletonMonoBehaviour<SoundManager>.Instance.PlaySE("Sounds/SE/voice/se_takashi_uho");
        skipSE = true;
    }
}
