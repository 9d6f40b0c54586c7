/*
 * Simulates a tap-driven climber: Climb() sets an upward velocity through getPowerFunc, Update
 * adds gravity and either moves the character or scrolls RadishManager, and at the top of each hop
 * the character may cling for a set time before falling back to Stand. Quick repeated taps switch
 * on sweat, which selects the fatigue parameters. Hits, the goal and continuing move through
 * saitouState together with Animator triggers and the event methods; status ailments change the
 * public tuning fields and the power function.
 */
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// 歳頭
/// </summary>
public class Saitou : MonoBehaviour
{
    [Header( "重力加速度" )]
    public float gravity = -9.81f;
    [Header( "最大落下速度" )]
    public float maxFallSpeed = -9.81f;
    [Header( "一度に登る力" )]
    public float power = 5f;
    [Header( "しがみつき時間" )]
    public float withstandTime = 0.5f;
    [Header( "疲労中の一度に登る力" )]
    public float fatiguePower = 4f;
    [Header( "疲労中のしがみつき時間" )]
    public float fatigueWithstandTime = 0.5f;
    [Header( "スクロール速度" )]
    public float scrollSpeed = 1f;

    [Header( "強制スクロール" )]
    public bool useForceScroll;


#region components
    public Animator hitEffectAnimator;
    public Animator saitouAnimator;
    public GameObject sweatObject;
    public Transform deadParticle;
    public TransformShaker cameraShaker;
    public ParticleSystem withstandEffect,
    peEffect,
    haEffect;
    public Camera mainCamera;
    public SpriteRenderer sky;
#endregion


#region getter
    public SaitouState SaitouState { get { return saitouState; } }
    public float ClimbHeight { get { return saitouHeight; } }
#endregion


    /// <summary>
    /// Tap counter passed to getPowerFunc; it is incremented before each call and never reset here.
    /// </summary>
    int climbCount;
    Func<float, int, float> getPowerFunc;
    SaitouState saitouState;
    /// <summary>
    /// Height climbed above the ground; the physics in Update runs only while it is above zero.
    /// </summary>
    float saitouHeight;
    float saitouVelocity;
    float maxHeight;
    float withstandTimer;
    float groundHeight;


    void Awake()
    {
        ResetGetPowerFunc();
    }


    void Start()
    {
        // Ground y captured at start; landing later puts the character at this height minus the
        // total scroll.
        groundHeight = transform.position.y;
    }


    [Header( "汗が出る条件の連続タップ数" )]
    public int sweatCount = 5;
    [Header( "汗が出る条件のタップ間隔" )]
    public float sweatTime = 0.2f;
    /// <summary>
    /// Starting at MaxValue makes the first tap count as a slow one, so it resets the sweat
    /// counter.
    /// </summary>
    float sweatTimer = float.MaxValue;
    float sweatCounter;


#region collision
    bool isColliderGorilla;

    void OnTriggerEnter( Collider collider )
    {
        // Hits are ignored while dead, waiting to continue, restarting, or while the game is
        // paused.
        if( saitouState == SaitouState.Dead ||
            saitouState == SaitouState.Continue ||
            saitouState == SaitouState.ReStart ||
            SingletonMonoBehaviour<GameManager>.Instance.GameState == GameState.Pause ) return;

        // The hair check looks at the collider and then its parents; the callback keeps the
        // HairParent so Continue can destroy it.
        bool ishair = collider.transform.FindComponent<HairParent>( hp=> collidedHair = hp ) ||
                      collider.transform.FindParentsComponent<HairParent>( hp=> collidedHair = hp );
        if( ishair ){
            isColliderGorilla = false;
            CollideObstacle( collider.transform.position );
        }else if( collider.name.Contains( "Gorilla" ) ){
            isColliderGorilla = true;
            CollideObstacle( collider.transform.position );
        }
    }

    HairParent collidedHair;

    void CollideObstacle( Vector3 position )
    {
        DisableSweat();
        saitouVelocity = 0f;
        // Disabling the collider blocks further hits until eventReturnEnd turns it back on.
        GetComponent<Collider>().enabled = false;
        InstantiateHitEffect( Vector3.Lerp( transform.position, position, 0.5f ) );
        SingletonMonoBehaviour<SoundManager>.Instance.PlaySE( "Sounds/SE/se_remove" );

        cameraShaker.HigeShake();
        // With a continue available the state becomes Continue, which ignores taps and hits;
        // otherwise the obstacle death runs at once.
        if( SingletonMonoBehaviour<GameManager>.Instance.IsContinuePossible() ){
            saitouState = SaitouState.Continue;
            saitouAnimator.SetTrigger( "continue" );
        }else ObstacleDead();
    }


    public void ObstacleDead()
    {
        saitouState = SaitouState.Dead;
        Cure();
        saitouAnimator.SetTrigger( "fail" );
        SingletonMonoBehaviour<GameManager>.Instance.SaitouDead();
    }

    public void FallFailed()
    {
        // Death by falling has no obstacle: no fail trigger, just the collider off, the death
        // particle placed upright at the character, a camera shake and Cure.
        saitouState = SaitouState.Dead;
        GetComponent<Collider>().enabled = false;
        deadParticle.position = transform.position;
        deadParticle.SetLocalEulerAnglesZ( 0 );
        deadParticle.gameObject.SetActive( true );
        cameraShaker.Shake();
        Cure();
        SingletonMonoBehaviour<SoundManager>.Instance.PlaySE( "Sounds/SE/se_jkLanding" );
    }

    void InstantiateHitEffect( Vector3 position )
    {
        hitEffectAnimator.gameObject.SetActive( true );
        hitEffectAnimator.SetTrigger("Begin");
        hitEffectAnimator.transform.position = position;
    }
#endregion


#region getpower
    public void ResetGetPowerFunc()
    {
        ChangeGetPowerFunc( ( p, c ) => p );
    }

    public void ChangeGetPowerFunc( Func<float, int, float> nextFunc )
    {
        getPowerFunc = nextFunc;
    }
#endregion


    bool isPlayingTiredSE;
    void Update()
    {
        if( saitouState < SaitouState.Dead ) Adsorption();

        if( saitouState == SaitouState.GoalGround && Input.GetMouseButtonDown( 0 ) &&
            ( transform.position.ToVector2() - Camera.main.ScreenToWorldPoint( Input.mousePosition ).ToVector2() ).MagnitudeNotSqrt() < 1.5f * 1.5f ){
        }

        if( sweatTimer <= sweatTime ) sweatTimer += Time.deltaTime;

        // Physics runs only above the ground, but the move at the end of Update always runs, so a
        // tap with positive power from Stand lifts saitouHeight above zero on that same frame.
        if( saitouHeight > 0f ) switch( saitouState ){
        case SaitouState.Fall:
        case SaitouState.Climb:
            float prevVelocity = saitouVelocity;
            // Mathf.Max caps the fall because both values are negative; e.g. with gravity -9.81
            // and a launch velocity of 5 the hop tops out after about 0.51 s.
            saitouVelocity = Mathf.Max( maxFallSpeed, saitouVelocity + gravity * Time.deltaTime );

            // The top of a hop is the frame the velocity crosses from positive to zero or below;
            // sweating with a positive fatigueWithstandTime clings on the fatigue timer, otherwise
            // a positive withstandTime clings normally, otherwise the character drops straight
            // into Fall.
            if( prevVelocity > 0f && saitouVelocity <= 0f ){
                if( sweatObject.activeSelf && fatigueWithstandTime > 0f ){
                    saitouState = SaitouState.FatigueWithstand;
                    BeginWithstand();
                }else if( withstandTime > 0f ){
                    saitouState = SaitouState.Withstand;
                    BeginWithstand();
                }else{
                    DisableSweat();
                    saitouState = SaitouState.Fall;
                    saitouAnimator.SetTrigger( "down" );
                }
            }
            break;

        case SaitouState.Withstand:
            // Gravity is not applied while clinging, so velocity stays at the zero set by
            // BeginWithstand and the character holds still until EndWithstand.
            withstandTimer += Time.deltaTime;
            if( withstandTimer >= withstandTime ) EndWithstand();
            break;

        case SaitouState.FatigueWithstand:
            withstandTimer += Time.deltaTime;
            if( withstandTimer >= fatigueWithstandTime ) EndWithstand();
            break;
        }

        // Forced scroll moves the world by scrollSpeed per second and subtracts it from the climb,
        // so velocity 5 with scrollSpeed 1 gains 4 height per second.
        if( useForceScroll ){
            SingletonMonoBehaviour<RadishManager>.Instance.Scroll( scrollSpeed * Time.deltaTime );
            Climb( ( saitouVelocity - scrollSpeed ) * Time.deltaTime );
        }else
            Climb( saitouVelocity * Time.deltaTime );
    }


    void Adsorption()
    {
        SingletonMonoBehaviour<RadishManager>.Instance.FindAdsorptionPositionAndAngle( transform.position, ( positionX, targetAngle )=>{
            transform.SetPositionX( positionX );
            if( saitouState == SaitouState.Stand ) transform.SetLocalEulerAnglesZ( 0 );
            else {
                targetAngle = Mathf.Clamp( targetAngle, -45, 45 );
                // eulerAngles.z lies in 0..360, so it is first folded into -180..180; e.g. 350
                // becomes -10, and with a target of 20 the gap of 30 is turned by 30*5*dt, 3
                // degrees at dt 0.02, an eased approach.
                float angleZ = transform.eulerAngles.z;
                while( angleZ >= 180f )  angleZ -= 360;
                while( angleZ <= -180f ) angleZ += 360;
                transform.AddLocalEulerAnglesZ(( targetAngle - angleZ) * Time.deltaTime * 5f );
            }
        });
    }

    void BeginWithstand()
    {
        withstandTimer = 0;
        saitouVelocity = 0f;
        saitouAnimator.SetTrigger( "cling" );
        SingletonMonoBehaviour<SoundManager>.Instance.PlaySE( "Sounds/SE/se_noboruBa" );
        withstandEffect.Play();
    }

    void EndWithstand()
    {
        // As at the top of a hop without a cling, entering Fall clears sweat and so ends fatigue.
        DisableSweat();
        saitouState = SaitouState.Fall;
        saitouAnimator.SetTrigger( "down" );
    }

    public void Climb()
    {
        // Taps do nothing while dead, at the goal or waiting to continue; in ReStart a tap first
        // starts the gorilla through RadishManager, then climbs as usual.
        switch( saitouState ){
        case SaitouState.Dead:
        case SaitouState.Goal:
        case SaitouState.GoalGround:
        case SaitouState.Continue:
            return;
        case SaitouState.ReStart:
            SingletonMonoBehaviour<RadishManager>.Instance.BeginGorilla();
            break;
        }
        saitouState = SaitouState.Climb;
        if( sweatObject.activeSelf ){ // 疲労中
            saitouVelocity = getPowerFunc.Invoke( fatiguePower, ++climbCount );
        }else{
            saitouVelocity = getPowerFunc.Invoke( power, ++climbCount );
        }

        saitouAnimator.SetTrigger( "climb" );
        // While the tired voice plays, taps skip both voice branches and the sweat counting; the
        // callback passed to PlaySE clears the flag.
        if( !isPlayingTiredSE ){
            if( !sweatObject.activeSelf ){
                SingletonMonoBehaviour<SoundManager>.Instance.PlaySE( "Sounds/SE/voice/se_saitou_pe" );
                var peInstance = Instantiate( peEffect );
                peInstance.gameObject.SetActive( true );
                peInstance.transform.position = peEffect.transform.position;
                peInstance.transform.parent = peEffect.transform.parent;
                peInstance.Play();

                // A tap within sweatTime of the previous one adds to the counter, a slower one
                // resets it; with the defaults the first tap resets to 0 and five more taps each
                // under 0.2 s apart reach 5 and show sweat.
                if( sweatTimer <= sweatTime ){
                    sweatCounter++;
                    if( sweatCounter >= sweatCount ){
                        sweatObject.SetActive( true );
                    }
                }else sweatCounter = 0;
            }else{
                var haInstance = Instantiate( haEffect );
                haInstance.gameObject.SetActive( true );
                haInstance.transform.position = haEffect.transform.position;
                haInstance.transform.parent = haEffect.transform.parent;
                haInstance.Play();

                isPlayingTiredSE = true;
                SingletonMonoBehaviour<SoundManager>.Instance.PlaySE( "Sounds/SE/voice/se_saitou_ha", ()=> isPlayingTiredSE = false );
            }
        }
        SingletonMonoBehaviour<SoundManager>.Instance.PlaySE( "Sounds/SE/se_noboru" );
        sweatTimer = 0;
    }

    void DisableSweat()
    {
        sweatCounter = 0;
        sweatObject.SetActive( false );
    }

    void Climb( float velocity )
    {
        // 山の高さ更新
        saitouHeight += velocity;
        if( saitouHeight > maxHeight ) maxHeight = saitouHeight;

        switch( saitouState ){
        case SaitouState.Climb:
            // Without forced scroll the character itself rises while its y is below 0; from y 0
            // upward the world scrolls by the same amount instead.
            if( useForceScroll ) transform.AddPositionY( velocity );
            else if( transform.position.y >= 0f )
                 SingletonMonoBehaviour<RadishManager>.Instance.Scroll( velocity );
            else transform.AddPositionY( velocity );
            break;

        case SaitouState.Fall:
            // Landing zeroes height and velocity and sets y to groundHeight minus RadishManager's
            // TotalScrollHeight.
            if( saitouHeight > 0f ){
                transform.AddPositionY( velocity );
            }else{ // 地上に降り立った
                saitouState = SaitouState.Stand;
                saitouHeight = 0;
                saitouVelocity = 0;
                transform.SetPositionY( groundHeight + ( -SingletonMonoBehaviour<RadishManager>.Instance.TotalScrollHeight ) );
                saitouAnimator.SetTrigger( "stand" );
            }
            break;
        }
    }

    /// <summary>
    /// 外部から
    /// ゴールに到達した際に呼ばれる
    /// </summary>
    public void Goal( Action callback )
    {
        GetComponent<Collider>().enabled = false;
        transform.SetPositionX( 0f );
        transform.SetLocalEulerAnglesZ( 0f );
        saitouState = SaitouState.Goal;
        saitouVelocity = 0f;
        saitouAnimator.SetTrigger( "rotate" );
        SingletonMonoBehaviour<SoundManager>.Instance.PlaySE( "Sounds/SE/se_clearKurukuru" );

        goalCallback = callback;
        StartCoroutine( GoalAnimation() );
        Cure();
    }

    Action goalCallback;

    /// <summary>
    /// Takes about one second of smoothed time: addY = sin(lerp*π)*7 rises to 7 halfway and back to
    /// 0; the character sits at its start plus 2 plus addY, while the camera and sky y are set to
    /// addY itself.
    /// </summary>
    IEnumerator GoalAnimation()
    {
        Vector3 fromPosition = transform.position;
        float lerp = 0;
        while( lerp < 1 ){
            lerp += Time.smoothDeltaTime;
            float addY = Mathf.Sin( Mathf.Lerp( 0, Mathf.PI, lerp ) ) * 7f;
            transform.position = fromPosition.AddY( addY + 2f );
            mainCamera.transform.SetPositionY( addY );
            sky.transform.SetPositionY( addY );
            yield return null;
        }
        SingletonMonoBehaviour<SoundManager>.Instance.PlaySE( "Sounds/SE/se_clearSuta" );
    }

    /// <summary>
    /// 修正する
    /// </summary>
    public void Cure()
    {
        DisableSweat();
        transform.FindAllChildComponent<StatusAilment>( s=> s.End( false ) );
    }

    /// <summary>
    /// コンティニューする
    /// </summary>
    public void Continue()
    {
        if( collidedHair != null ) collidedHair.DestroyHair();
        saitouAnimator.SetTrigger( "return" );
        SingletonMonoBehaviour<SoundManager>.Instance.PlaySE( "Sounds/SE/voice/se_saitou_restart" );
    }

    public void NextAnimation()
    {
    }

    public void eventFailEnd()
    {
        SingletonMonoBehaviour<SoundManager>.Instance.PlaySE( "Sounds/SE/se_jkLanding" );
        SingletonMonoBehaviour<GameManager>.Instance.FailedObstacle( isColliderGorilla );
        deadParticle.gameObject.SetActive( true );
        cameraShaker.Shake();
    }
    public void eventContinueEnd()
    {
        SingletonMonoBehaviour<GameManager>.Instance.OpenContinue();
    }
    /// <summary>
    /// Re-enables hits and enters ReStart, where hits are still ignored until the next tap starts
    /// the gorilla and climbing.
    /// </summary>
    public void eventReturnEnd()
    {
        SingletonMonoBehaviour<GameManager>.Instance.ChangeSceneMain();
        GetComponent<Collider>().enabled = true;
        saitouState = SaitouState.ReStart;
        SingletonMonoBehaviour<SoundManager>.Instance.PlaySE( "Sounds/SE/se_noboruBa" );
    }
    public void eventRotateEnd()
    {
        // goalCallback is assigned only in Goal, so this must come after a Goal call.
        saitouState = SaitouState.GoalGround;
        goalCallback.Invoke();
    }
}
