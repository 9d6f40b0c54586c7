using UnityEngine;

[RequireComponent(typeof(GirlAnimation))]
public class Girl : MonoBehaviour
{
    [Header("重力加速度")]
    public float gravity = -9.81f;
    [Header("最大落下速度")]
    public float maxFallSpeed = -9.81f;
    [Header("一度に登る力")]
    public float power = 5f;
    [Header("しがみつき時間")]
    public float withstandTime = 0.5f;
    [Header("疲労中の一度に登る力")]
    public float fatiguePower = 4f;
    [Header("疲労中のしがみつき時間")]
    public float fatigueWithstandTime = 0.5f;
    [Header("スクロール速度")]
    public float scrollSpeed = 1f;
    // 汗が出る条件
    [Header("汗が出る条件の連続タップ数")]
    public int sweatCount = 5;
    [Header("汗が出る条件のタップ間隔")]
    public float sweatTime = 0.2f;

    // 衝突判定エフェクト
    public Animator hitEffectAnimator;
    // 疲労時に出る汗のオブジェクト
    public GameObject sweatObject;
    // 死亡時に出る赤色エフェクト
    public Transform deadParticle;
    // カメラを揺らす機能
    public TransformShaker cameraShaker;
    // 粘り気MAX時のエフェクト
    public ParticleSystem withstandEffect;

    [Header("強制スクロール")]
    public bool useForceScroll;

    private GirlAnimation girlAnimation;
    private int climbCount;
    private System.Func<float, int, float> getPowerFunc;
    private GirlState girlState;
    private float girlHeight;
    private float girlVelocity;
    private float maxHeight;
    // 粘り気MAXで止まっている時間
    private float withstandTimer;
    private float groundHeight;
    private float sweatCounter;
    private float sweatTimer = float.MaxValue;

    public GirlAnimation GirlAnimation => girlAnimation;
    public GirlState GirlState => girlState;
    public float ClimbHeight => girlHeight;

    private void Awake()
    {
        girlAnimation = GetComponent<GirlAnimation>();
        ResetGetPowerFunc();
    }

    private void Start()
    {
        groundHeight = transform.position.y;
        girlAnimation.AnimationPlay("stand");
    }

    private void OnTriggerEnter(Collider collider)
    {
    }

    /// <summary>
    /// 障害物への衝突
    /// </summary>
    /// <param name="position">ヒットの座標</param>
    /// <param name="isGorilla">ゴリラか</param>
    private void CollideObstacle(Vector3 position, bool isGorilla)
    {
        DisableSweat();
        girlVelocity = 0;
        GetComponent<Collider>().enabled = false;
        InstantiateHitEffect((transform.position + position) / 2);
        SingletonMonoBehaviour<SoundManager>.Instance.PlaySE("Sounds/SE/se_remove");

        if (SingletonMonoBehaviour<GameManager>.Instance.IsContinuePossible())
        {
            girlState = GirlState.Continue;
            girlAnimation.AnimationPlay("continu", () =>
            {
                SingletonMonoBehaviour<GameManager>.Instance.OpenContinue();
            });
        }
        else
        {
            ObstacleDead(isGorilla);
        }
    }

    public void ObstacleDead(bool isGorrila)
    {
        girlState = GirlState.Dead;
        Cure();
        girlAnimation.AnimationPlay("flip", () =>
        {
            SingletonMonoBehaviour<SoundManager>.Instance.PlaySE("Sounds/SE/se_jkLanding");
            SingletonMonoBehaviour<GameManager>.Instance.FailedObstacle(isGorrila);
            deadParticle.gameObject.SetActive(true);
            cameraShaker.Shake();
            girlAnimation.gameObject.SetActive(false);
        });
        SingletonMonoBehaviour<GameManager>.Instance.SaitouDead();
    }

    public void FallFailed()
    {
        girlState = GirlState.Dead;
        GetComponent<Collider>().enabled = false;
        deadParticle.position = transform.position;
        deadParticle.SetLocalEulerAnglesZ(0);
        deadParticle.gameObject.SetActive(true);
        cameraShaker.Shake();
        Cure();
        SingletonMonoBehaviour<SoundManager>.Instance.PlaySE("Sounds/SE/se_jkLanding");
    }

    private void InstantiateHitEffect(Vector3 position)
    {
        hitEffectAnimator.gameObject.SetActive(true);
        hitEffectAnimator.SetTrigger("Begin");
        hitEffectAnimator.transform.position = position;
    }

    public void ResetGetPowerFunc()
    {
        ChangeGetPowerFunc((float p, int c) => p);
    }

    public void ChangeGetPowerFunc(System.Func<float, int, float> nextFunc)
    {
        getPowerFunc = nextFunc;
    }

    private void Update()
    {
        if (girlState == GirlState.GoalGround && Input.GetMouseButtonDown(0))
        {
            if ((transform.position.ToVector2()
                 - (Vector2) Camera.main.ScreenToWorldPoint(Input.mousePosition)).MagnitudeNotSqrt() < 1.5f * 1.5f)
            {
                girlAnimation.JumpAnimation();
            }
        }

        if (sweatTimer <= sweatTime)
        {
            sweatTimer += Time.deltaTime;
        }

        if (girlHeight > 0)
        {
            switch (girlState)
            {
                case GirlState.Climb:
                case GirlState.Fall:
                    var oldSpeed = girlVelocity;
                    girlVelocity = Mathf.Max(maxFallSpeed, girlVelocity + gravity * Time.deltaTime);
                    if (oldSpeed > 0 && girlVelocity <= 0)
                    {
                        // 最高到達点に到達したらしばらくじっとする
                        if (sweatObject.activeSelf && fatigueWithstandTime > 0)
                        {
                            girlState = GirlState.FatigueWithstand;
                            BeginWithstand();
                        }
                        else if (withstandTime > 0)
                        {
                            girlState = GirlState.Withstand;
                            BeginWithstand();
                        }
                        else
                        {
                            DisableSweat();
                            girlState = GirlState.Fall;
                            girlAnimation.AnimationPlay("down");
                        }
                    }

                    break;

                case GirlState.Withstand:
                    withstandTimer += Time.deltaTime;
                    if (withstandTimer >= withstandTime)
                    {
                        EndWithstand();
                    }

                    break;

                case GirlState.FatigueWithstand:
                    withstandTimer += Time.deltaTime;
                    if (withstandTimer >= fatigueWithstandTime)
                    {
                        EndWithstand();
                    }

                    break;
            }
        }

        if (useForceScroll)
        {
            SingletonMonoBehaviour<RadishManager>.Instance.Scroll(scrollSpeed * Time.deltaTime);
            Climb((girlVelocity - scrollSpeed) * Time.deltaTime);
        }
        else
        {
            Climb(girlVelocity * Time.deltaTime);
        }
    }

    private void BeginWithstand()
    {
        withstandTimer = 0;
        girlVelocity = 0;
        girlAnimation.AnimationPlay("abide");
        SingletonMonoBehaviour<SoundManager>.Instance.PlaySE("Sounds/SE/se_noboruBa");
        withstandEffect.Play();
    }

    private void EndWithstand()
    {
        DisableSweat();
        girlState = GirlState.Fall;
        girlAnimation.AnimationPlay("down");
    }

    public void Climb()
    {
        switch (girlState)
        {
            case GirlState.Dead:
            case GirlState.Goal:
            case GirlState.GoalGround:
            case GirlState.Continue:
                return;
            case GirlState.ReStart:
                SingletonMonoBehaviour<RadishManager>.Instance.BeginGorilla();
                break;
        }

        girlState = GirlState.Climb;
        if (sweatObject.activeSelf)
        {
            girlVelocity = getPowerFunc(fatiguePower, ++climbCount);
        }
        else
        {
            girlVelocity = getPowerFunc(power, ++climbCount);
        }

        girlAnimation.AnimationPlay("climb", 1);
        SingletonMonoBehaviour<SoundManager>.Instance.PlaySE("Sounds/SE/se_noboru");
        if (!sweatObject.activeSelf)
        {
#if !DISABLE_SWEAT
            if (sweatTimer <= sweatTime)
            {
                ++sweatCounter;
                if (sweatCounter >= sweatCount)
                {
                    sweatObject.SetActive(true);
                }
            }
            else
            {
                sweatCounter = 0;
            }
#endif
        }

        sweatTimer = 0;
    }

    private void DisableSweat()
    {
        sweatCounter = 0;
        sweatObject.SetActive(false);
    }

    private void Climb(float velocity)
    {
        girlHeight += velocity;
        if (girlHeight > maxHeight)
        {
            maxHeight = girlHeight;
        }

        switch (girlState)
        {
            case GirlState.Climb:
                if (useForceScroll)
                {
                    transform.AddPositionY(velocity);
                }
                else
                {
                    if (transform.position.y >= 0)
                    {
                        SingletonMonoBehaviour<RadishManager>.Instance.Scroll(velocity);
                    }
                    else
                    {
                        transform.AddPositionY(velocity);
                    }
                }

                break;
            case GirlState.Fall:
                if (girlHeight > 0)
                {
                    transform.AddPositionY(velocity);
                }
                else
                {
                    girlState = GirlState.Stand;
                    girlHeight = 0;
                    girlVelocity = 0;
                    transform.SetPositionY(groundHeight + -SingletonMonoBehaviour<RadishManager>.Instance.TotalScrollHeight);
                    girlAnimation.LandAnimation();
                }

                break;
        }
    }

    public void Goal(System.Action callback)
    {
        GetComponent<Collider>().enabled = false;
        girlState = GirlState.Goal;
        girlVelocity = 0;
        girlAnimation.Goal(() =>
        {
            girlState = GirlState.GoalGround;
            callback();
        });
        Cure();
    }

    public void Cure()
    {
        DisableSweat();
        transform.FindAllChildComponent<StatusAilment>(s => { s.End(true); });
    }

    public void Continue(System.Action callback)
    {
        girlAnimation.AnimationPlay("return", () =>
        {
            callback();
            GetComponent<Collider>().enabled = true;
            girlAnimation.AnimationPlay("abide");
            girlState = GirlState.ReStart;
            SingletonMonoBehaviour<SoundManager>.Instance.PlaySE("Sounds/SE/se_noboruBa");
        });
    }

    public void NextAnimation()
    {
        girlAnimation.NextAnimation();
    }
}
