/*
 * Runs the player character. CharacterConfig holds tuning values shared through its singleton.
 * Each frame, CharacterControl moves a CharacterController forward along one entry of
 * Constants.DIRECTIONS, with a vertical speed carried over from the previous frame. Taps arrive as
 * InGameEventType events and cause a turn at the current sign, a tweened super jump or a normal
 * jump, depending on what OnSignActionStart and OnSignActionEnd last recorded. LateUpdate then
 * moves the camera, reports distance, ends landed jumps and checks for a fatal fall. Checkpoints
 * taken from turn signs let OnContinue rebuild the track and resume from an earlier point; nothing
 * moves until OnStartRun sets ready.
 */
using System.Collections.Generic;
using UnityEngine;

using DG.Tweening;
using EventBusSystem;



/// <summary>
/// Tuning values read through SingletonSO; CharacterControl caches the instance in Awake and reads
/// its fields during play.
/// </summary>
public sealed class CharacterConfig : SingletonSO<CharacterConfig>
{
    // jump 이후 한번 더 뛸 수 있는지 여부
    public bool             canNormalJumpOnAir;

    // 바닥에 닿으면 낙하 속도 항상 리셋
    public bool             resetFallSpeedOnGround;

    // 점수 증가량 및 최대치
    public float            speedScaleIncrAmount            = 0.05f;
    /// <summary>
    /// UpdateSpeedScaleBySign adds speedScaleIncrAmount on each turn and stops at this cap, so a
    /// scale of 1 reaches 4.15 after about 63 turns at 0.05.
    /// </summary>
    public float            speedScaleIncrLimit             = 4.15f;

    // 떨어지기 시작하는 높이 (게임 끝)
    public float            deathZone                       = -8f;

    // 조작을 못하게 되는 높이(죽지는 않음)
    public float            controlLimit                    = -1f;

    // 위치 보정 타입(CharacterAlignType, alignment animation curve 임시 참고)
    public CharacterAlignType
                            alignType                       = CharacterAlignType.Bound;

    /// <summary>
    /// Gain on the lateral offset when steering back to the aligned line: an offset of 0.5 adds
    /// -0.003 to that direction component before it is normalized.
    /// </summary>
    public float            alignOffsetScale                = 0.006f;
    /// <summary>
    /// alignDuration grows by alignDurationLimit per alignDistanceLimit of distance to the sign's
    /// centre line and is capped at alignDurationLimit, so 0.2 away gives 0.15 and 0.6 away gives
    /// 0.3.
    /// </summary>
    public float            alignDurationLimit              = 0.3f;
    public float            alignDistanceLimit              = 0.4f;

    // turn 간격의 반을 초과하면 잡혀가는 위치
    public float            alignBoundSize                  = 0.48f;

    // 회전 방식(이동 방향의 각도에서 주로 적용: corner turn)
    // 이하 필드들은 rotationMethod에 따라 다르게 적용됨
    public CharacterRotationType
                            rotationMethod                  = CharacterRotationType.Duration;
    /// <summary>
    /// Seconds the Duration rotation method takes to blend to the new heading; unused when
    /// rotationMethod is Immediatly.
    /// </summary>
    public float            rotationDuration                = 0.01f;

    // 꼬리 위치에서 ray casting
    public bool             useTailOffset                   = true;
    public float            tailOffset                      = 0.2f;

    // up/down 오프셋은 pos에서 prefab offset이 추가되므로 반영's

    public float            tailOffsetUp                    = 0.1373f;
    /// <summary>
    /// isGrounded casts down from tailOffsetUp above the tail for tailOffsetDown, so with these
    /// values the ray reaches about 0.147 below the tail.
    /// </summary>
    public float            tailOffsetDown                  = 0.284f;



    // old fields ===============



    // double jump 가능 여부
    public bool             canDoubleJump                   = true;

    // 떨어질 때 jump 가능 여부
    public bool             canJumpWhenFalling              = true;

    /// <summary>
    /// Ground speed is speed times speedScale, capped at speedLimit: a scale of 1.2 gives 3.72,
    /// while 1.5 would give 4.65 and is capped to 4.15.
    /// </summary>
    public float            speed                           = 3.1f;
    public float            speedLimit                      = 4.15f;
    

    // 공중에서 speed 적용 여부에 따라 airSpeedLimit를 재설정하면 됨
    public float            airSpeed                        = 3.15f;
    /// <summary>
    /// Air speed follows the same rule, so a scale of 1.2 gives 3.78, which is capped to 3.7.
    /// </summary>
    public float            airSpeedLimit                   = 3.7f;

    // 첫 점프 속도
    public float            jumpSpeed1                      = 8.7f;

    // double jump 시 속도
    public float            jumpSpeed2                      = 8.8f;

    // 낙하 속도 증가량
    public float            fallSpeed                       = 42f;

    // 슈퍼 점프 시간; 이때 speed가 0이 되어서 start는 종료 위치가 됨
    public float            superJumpDuration               = 1.6f;

    // 슈퍼 점프의 최고 높이
    public float            superJumpHeight                 = 2f;

    // 슈퍼 점프 회전 횟수 (-1 이면 좌회전)
    public int              superJumpRotation               = 1;
}



/// <summary>
/// Gets input only through the event bus and the sign callbacks. All movement goes through cc.Move,
/// except during a super jump, when a DOTween sequence moves the transform directly.
/// </summary>
public sealed class CharacterControl : MonoBehaviour
{
    // prefab 따라가는 joint (캐릭터 상대 이동이 여기서)
    [SerializeField]
    private Transform   body;

    // hair, wing이 바인딩되는 joint
    [SerializeField]
    private Transform   tail;

    // 트레일 이펙트
    [SerializeField]
    private Transform   trail;
    


    private Transform               cam;
    /// <summary>
    /// Camera position at Awake, added to the projected follow target every frame, so the scene's
    /// starting camera placement sets the follow offset.
    /// </summary>
    private Vector3                 camPosOffset;
    /// <summary>
    /// In normal mode this only moves when the target x does not exceed it, so it holds the lowest
    /// x reached so far; a target above it gets the slower damping.
    /// </summary>
    private Vector3                 lastCamPos;
    private Vector3                 currCamPos;
    private CharacterController     cc;
    private Collider                col;
    private CharacterModel          model;
    private CharacterConfig         config;

    /// <summary>
    /// Set by OnStartRun and OnResume and cleared by OnPause and OnDeath; isPlaying requires it.
    /// </summary>
    private bool                    ready;
    /// <summary>
    /// Multiplier on ground and air speed, also passed to the model; DecrSpeedScale never takes it
    /// below 1.
    /// </summary>
    private float                   speedScale                  = 1f;
    private CharacterActionState    actState;
    private RaycastHit              hitTail;
    /// <summary>
    /// -1 means no turn is pending; OnSignActionStart sets it only for a SignTurn, which is how
    /// OnAction tells a turn from a super jump.
    /// </summary>
    private int                     nextDir                     = -1;
    /// <summary>
    /// Index into Constants.DIRECTIONS and ROTATIONS; for headings 1 and 3 the lateral alignment
    /// works on z, for the others on x.
    /// </summary>
    private int                     currDir;
    /// <summary>
    /// The sign the character is inside; cleared when its action fires or when that sign reports
    /// its end.
    /// </summary>
    private SignActionBase          currSign;
    /// <summary>
    /// Ordered checkpoint infos: the first sign is added in OnEndShowIn and again after a super
    /// jump, and checkpoint turns are appended as they are taken.
    /// </summary>
    private List<MapObjectInfo>     checkPoints;

    // rotation
    private Quaternion              rotationFrom;
    /// <summary>
    /// UpdateRotation blends from rotationFrom to rotationTo while rotationDuration is positive.
    /// </summary>
    private Quaternion              rotationTo;
    private float                   rotationDuration;
    private float                   rotationElapsed;

    // align
    private Vector3                 moveDirection               = Vector3.zero;
    /// <summary>
    /// Set in Awake to 0.5 minus alignBoundSize, which is 0.02 with 0.48; inside this distance,
    /// Bound alignment snaps the position instead of steering.
    /// </summary>
    private float                   alignDistanceMin;
    private float                   alignFrom;
    /// <summary>
    /// alignTo is the sign's centre line, used by Center alignment; alignToBound is the position at
    /// the turn clamped to within alignBoundSize of that line.
    /// </summary>
    private float                   alignTo;
    private float                   alignToBound;
    private float                   alignDuration;

    // jump
    private int                     jumpCount;
    /// <summary>
    /// Vertical speed of the previous frame; upwardSpeed starts from it, so gravity accumulates
    /// across frames.
    /// </summary>
    private float                   lastUpwardSpeed;

    // supperjump & cam
    [SerializeField]
    private float                   camDampingForward           = 2f;
    [SerializeField]
    private float                   camDampingBackward          = 0.5f;
    [SerializeField]
    private float                   camDampingSuperJump         = 6f;
    /// <summary>
    /// Non-null only while a super jump runs, so OnPause and OnResume can pause and resume it.
    /// </summary>
    private Sequence                tweenSuperJump              = null;



    // 게임의 Pause는 시간이 0이 되어도
    // PanelWillPause나 PanelPause가 나타나는 상황을 의미하고
    // 게임이 실제로 Pause된 상태란 cc가 모두 멈춰있는 상태를 의미함
    public  bool    isPlaying
    {
        get
        {
            return ready && !G.isPaused;
        }
    }

    private bool    willDie
    {
        get
        {
            // Below controlLimit, canControl turns false and LateUpdate stops distance and track
            // updates; death itself only comes at deathZone.
            return transform.position.y < config.controlLimit;
        }
    }

    public  bool    canControl
    {
        get
        {
            return !willDie && !(actState == CharacterActionState.SuperJump);
        }
    }

    // 바닥에 착지했는지(stay도 포함됨)를 의미
    private bool    isGrounded
    {
        get
        {
            // Counts as grounded when the controller reports ground, or when the short ray below
            // the tail hits something even though the controller does not.
            if(cc.isGrounded)
            {
                return true;
            }

            if(config.useTailOffset &&
               Physics.Raycast(
                    tail.position + Vector3.up * config.tailOffsetUp,
                    Vector3.down,
                    out hitTail,
                    config.tailOffsetDown
                )
                && hitTail.transform != null)
            {
                return true;
            }

            return false;
        }
    }

    // 현재 중력, 착지 상황에 따라 앞 방향의 속도를 결정
    private float   forwardSpeed
    {
        get
        {
            // 공중에서
            if((actState == CharacterActionState.JumpStarted || actState == CharacterActionState.Jumping) || !isGrounded)
            {
                // JumpStarted and Jumping count as airborne even while the controller still
                // touches ground, so a jump switches to air speed at once.
                return Mathf.Min(config.airSpeedLimit, config.airSpeed * speedScale);
            }
            // 착지해있을 때
            else
            {
                return Mathf.Min(config.speedLimit, config.speed * speedScale);
            }
        }
    }

    // 현재 중력, 착지 상황에 따라 위 아래 방향의 속도를 결정
    // 위 방향 속도는 특별한 condition이 없을 시(착지 혹은 하강 상태)
    // jump frame에서 다시 계산되지 않는 이상 유지됨 ===> Update()의 결과로서 사용됨
    private float   upwardSpeed
    {
        get
        {
            // Example with jumpSpeed1 8.7, fallSpeed 42 and 0.02 s frames: the grounded jump frame
            // yields 8.7, the next airborne frame 7.86, and each later airborne frame loses
            // another 0.84.
            float retVal = lastUpwardSpeed;

            // jump started 상태라면 first or secondas jump speed
            // 상향 속도는 항상 유지(lastSpeed)되기 때문에 try jump를 몇 번이나 해도 항상 동일한 상향 속도를 가짐
            if(actState == CharacterActionState.JumpStarted)
            {
                retVal = jumpCount == 1 ? config.jumpSpeed1 : config.jumpSpeed2;
            }

            // 지면에 있는 상태가 아니라면
            if(!isGrounded)
            {
                retVal -= config.fallSpeed * Time.deltaTime;
            }

            // just follow the contact point
            if(config.resetFallSpeedOnGround && isGrounded && actState != CharacterActionState.JumpStarted && actState != CharacterActionState.Jumping)
            {
                // Without resetFallSpeedOnGround, a grounded frame outside a jump keeps the last
                // vertical speed instead of zeroing it.
                retVal = 0f;
            }

            return retVal;
        }
    }



    private void Awake()
    {
        cam     = GameObject.Find("Main Camera").transform;
        cc      = GetComponent<CharacterController>();
        col     = GetComponent<Collider>();
        config  = SingletonSO<CharacterConfig>.instance;
        speedScale = 1f;

        
        lastUpwardSpeed         = 0f;
        checkPoints             = new List<MapObjectInfo>();
        alignDistanceMin        = 0.5f - config.alignBoundSize;

        // Bound until destroy, so the bus lets go of a destroyed runner.
        this.BindUntilDestroy<InGameEventType>(OnInGameEvent);



        camPosOffset    = cam.position;
        
        // The prefab named by GameData is created under body with its local transform reset, so
        // body alone places it.
        GameObject go  = PrefabUtil.Instantiate(GameData.GetCharacterPrefabName(), body);
        go.transform.localScale     = Vector3.one;
        go.transform.localPosition  = Vector3.zero;
        go.transform.localRotation  = Quaternion.identity;
        
        model  = go.GetComponent<CharacterModel>();
        // The model gets CanUseTrail as a callback for deciding whether the trail may show.
        model.Init(trail, CanUseTrail);
        // Every animation change on the model calls OnChangeAnimationState, which turns it into an
        // effect event.
        EventDelegate.Set(model.onChangeState,  OnChangeAnimationState);
        model.Play(CharacterAnimationType.Pause);

        // Stays hidden until OnShowIn.
        Hide();
    }



    public void OnShowIn()
    {
        Show();
        model.Play(CharacterAnimationType.Run);
    }

    public void OnEndShowIn()
    {
        // Seeds the checkpoint list with the track's first sign; OnContinue indexes checkPoints,
        // so a continue relies on this entry existing.
        checkPoints.Add(Game.track.firstSignInfo);
        currDir     = transform.rotation.ToDirIndex();

        model.Play(CharacterAnimationType.Pause);
    }

    public void OnStartRun()
    {
        ready = true;
        model.Play(CharacterAnimationType.Run);
    }

    public void Show()
    {
        model.Show();
    }

    public void Hide()
    {
        model.Hide();
    }



    /// <summary>
    /// The trail shows while running under control, and also during a super jump whether or not
    /// ready is set; it is hidden once the character drops below controlLimit.
    /// </summary>
    private bool CanUseTrail()
    {
        if(ready && canControl)
        {
            return true;
        }
        else if(!canControl && actState == CharacterActionState.SuperJump)
        {
            return true;
        }

        return false;
    }

    public void Play(CharacterAnimationType type)
    {
        model.Play(type);
    }

    public int GetDirectionIndex()
    {
        return currDir;
    }

    /// <summary>
    /// An overload, not an override of object.Equals; it tells whether the given collider is this
    /// character's own.
    /// </summary>
    public bool Equals(Collider collider)
    {
        return col == collider;
    }

    public void SetSpeedScale(float scale)
    {
        speedScale = scale;
        model.SetSpeed(speedScale);
    }

    public void DecrSpeedScale(float amount)
    {
        // Reduces the scale by a fraction of itself, with a floor of 1: a scale of 2 with amount
        // 0.1 becomes 1.8, while 1.05 with 0.1 would give 0.945 and becomes 1.
        SetSpeedScale(Mathf.Max(1f, speedScale - speedScale * amount));
    }

    private void ResetMoveParameters()
    {
        // Snaps the rotation with To90 so currDir is read from a clean heading. Then it clears
        // vertical, jump, rotation and alignment state, tells touch input to reset, and restarts
        // the Run animation.
        transform.localRotation     = transform.localRotation.To90();
        currDir                     = transform.rotation.ToDirIndex();
        lastUpwardSpeed             = 0f;
        jumpCount                   = 0;
        rotationDuration            = 0f;
        rotationElapsed             = 0f;
        alignDuration               = 0f;

        EventBusSystem.EventBus.Dispatch<InGameEventType>(InGameEventType.ResetTouchAction);
        model.Stop();
        model.Play(CharacterAnimationType.Run);
        actState = CharacterActionState.Running;
    }

    private void Update()
    {
        if(!isPlaying)
        {
            return;
        }

        // The super jump tween owns the transform, so cc.Move must not run alongside it.
        if(actState == CharacterActionState.SuperJump)
        {
            return;
        }



        // UpdateRotation may add a lateral correction to moveDirection and normalizes it, so it
        // must run before forwardSpeed scales the vector.
        moveDirection = Constants.DIRECTIONS[currDir];
        UpdateRotation();

        // Update() 내에서 forwardSpeed, upwardSpeed 호출 간 await 참조가 있을 수 있음
        // 임시방편은 property를 변수화하면 문제해결 (return 변수)
        moveDirection *= forwardSpeed;
        moveDirection.y = upwardSpeed;
        // Kept for the next frame's upwardSpeed.
        lastUpwardSpeed = moveDirection.y;
        
        cc.Move(moveDirection * Time.deltaTime);

        // JumpStarted lasts for one Move only, so the jump speed is injected once and later frames
        // decay from lastUpwardSpeed.
        if(actState == CharacterActionState.JumpStarted)
        {
            actState = CharacterActionState.Jumping;
        }
    }

    private void LateUpdate()
    {
        if(!isPlaying)
        {
            return;
        }

        UpdateCamera(false);

        // 이동 제한이 락되기 시작하는 높이면 아무 로직도 실행하지 않음
        if(!willDie && isPlaying)
        {
            // update distance data
            // gradually increase the run speed
            // check visible tracks for generating new tracks
            UpdateDistance();
            Game.track.CheckVisible(Mathf.RoundToInt(transform.localPosition.x));
        }

        // A jump ends only when the controller itself reports ground, not the tail ray; this
        // clears jumpCount, so the next ground jump starts at 1 again.
        UpdateActionState();
        CheckFalling();
    }



    private void OnAction()
    {
        // SignTurn, SignSuperJump 둘 중 하나일 것
        if(currSign != null)
        {
            // sign turn일 수 밖에 없음
            if(nextDir != -1)
            {
                OnActionTurn();
            }
            // sign superjump 하나밖에 없음
            else
            {
                OnActionSuperJump();
            }
        }
        else
        {
            OnActionJump();
        }
    }

    private void UpdateCamera(bool forceUpdate = false)
    {
        // The follow target keeps only the x of the position as seen through ROT45_NEG, mapped
        // back by ROT45, so height and the other axis do not move the camera.
        Vector3 transformCamPos = Constants.ROT45 * new Vector3((Constants.ROT45_NEG * transform.position).x, 0f, 0f);

        // continue mode
        if(forceUpdate)
        {
            // forceUpdate snaps the camera without damping, so after a continue the camera does
            // not sweep over from the death point.
            cam.position    = transformCamPos + camPosOffset;
            lastCamPos      = transformCamPos;
        }
        // super jump mode
        else if(actState == CharacterActionState.SuperJump)
        {
            cam.position    = Vector3.Lerp(cam.position, transformCamPos + camPosOffset, Time.deltaTime * camDampingSuperJump);
            lastCamPos      = transformCamPos;
        }
        // normal mode
        else
        {
            // Normal mode: a target x above lastCamPos uses the slow backward damping and leaves
            // lastCamPos alone; otherwise the faster forward damping applies and lastCamPos
            // follows the target.
            if(lastCamPos.x < transformCamPos.x)
            {
                cam.position    = Vector3.Lerp(cam.position, transformCamPos + camPosOffset, Time.deltaTime * camDampingBackward);
            }
            else
            {
                cam.position    = Vector3.Lerp(cam.position, transformCamPos + camPosOffset, Time.deltaTime * camDampingForward);
                lastCamPos      = transformCamPos;
            }
        }
    }

    private void UpdateDistance()
    {
        // The distance is floored to a whole number before it is stored.
        DataContext<GameData>.instance.SetDistance(Mathf.FloorToInt(G.CalcDistance(transform.localPosition)));
    }

    private void UpdateSpeedScaleBySign()
    {
        SetSpeedScale(Mathf.Min(config.speedScaleIncrLimit, speedScale + config.speedScaleIncrAmount));
    }

    private void UpdateActionState()
    {
        if(actState == CharacterActionState.Jumping && cc.isGrounded)
        {
            actState = CharacterActionState.Running;
            jumpCount = 0;
            model.Play(CharacterAnimationType.Run);
        }
    }

    private void CheckFalling()
    {
        // OnDeath clears ready, so the next LateUpdate returns early and does not repeat this
        // check.
        if(transform.position.y < config.deathZone)
        {
            EventBusSystem.EventBus.Dispatch<InGameEffectType>(InGameEffectType.DeathFall);
            OnDeath();
        }
    }

    private void UpdateRotation()
    {
        // Only yaw is kept from the blend, and the factor is clamped at 1, so a long frame lands
        // exactly on rotationTo before the timer resets.
        if(config.rotationMethod == CharacterRotationType.Duration && rotationDuration > 0)
        {
            rotationElapsed += Time.deltaTime;
            transform.rotation    = Quaternion.Euler(
                0f,
                Quaternion.Lerp(
                    rotationFrom,
                    rotationTo,
                    Mathf.Min(1, rotationElapsed / rotationDuration)
                ).eulerAngles.y,
                0f);

            if(rotationElapsed > rotationDuration)
            {
                rotationDuration = 0f;
                rotationElapsed = 0f;
            }
        }

        // Alignment applies whenever alignDuration is positive; OnActionTurn sets it and
        // ResetMoveParameters clears it.
        if(alignDuration > 0f)
        {
            // up
            // transform is 90 dgree citizen
            if(currDir == 1 || currDir == 3)
            {
                switch(config.alignType)
                {
                    case CharacterAlignType.Center:
                        // Center alignment steers toward the sign's centre line in proportion to
                        // the offset.
                        moveDirection.z = -(transform.position.z - alignTo) * config.alignOffsetScale;
                    break;

                    case CharacterAlignType.Bound:
                        // With alignDistanceMin 0.02, a position 0.015 from the bound snaps onto
                        // it, while one 0.3 away adds -0.3 times alignOffsetScale to the lateral
                        // component.
                        if(Mathf.Abs(transform.position.z - alignToBound) <= alignDistanceMin)
                        {
                            transform.SetPositionZ(alignToBound);
                        }
                        else
                        {
                            moveDirection.z = -(transform.position.z - alignToBound) * config.alignOffsetScale;
                        }
                    break;
                }

                // Normalizing keeps the correction from changing speed, since forwardSpeed is
                // applied afterward.
                moveDirection.Normalize();
            }
            // right or front
            else
            {
                switch(config.alignType)
                {
                    case CharacterAlignType.Center:
                        moveDirection.x = -(transform.position.x - alignTo) * config.alignOffsetScale;
                    break;

                    case CharacterAlignType.Bound:
                        if(Mathf.Abs(transform.position.x - alignToBound) <= alignDistanceMin)
                        {
                            transform.SetPositionX(alignToBound);
                        }
                        else
                        {
                            moveDirection.x = -(transform.position.x - alignToBound) * config.alignOffsetScale;
                        }
                    break;
                }

                moveDirection.Normalize();
            }
        }
    }



    /////////////////////////////////////////////////////////////
    // 이벤트 핸들러
    /////////////////////////////////////////////////////////////
    private void OnInGameEvent(InGameEventType e)
    {
        // Any other event type is ignored here.
        switch(e)
        {
            case InGameEventType.TouchAction:
                OnAction();
                break;

            case InGameEventType.GamePause:
                OnPause();
                break;

            case InGameEventType.GameResume:
                OnResume();
                break;

            case InGameEventType.GameContinue:
                OnContinue();
                break;
        }
    }



    void OnChangeAnimationState()
    {
        // Animation types not listed here dispatch no effect.
        switch(model.animType)
        {
            case CharacterAnimationType.Pause:
                EventBusSystem.EventBus.Dispatch<InGameEffectType>(InGameEffectType.CharacterIdle, transform.position);
            break;

            case CharacterAnimationType.Run:
                EventBusSystem.EventBus.Dispatch<InGameEffectType>(InGameEffectType.CharacterRun, transform.position);
            break;

            case CharacterAnimationType.Jump:
                EventBusSystem.EventBus.Dispatch<InGameEffectType>(InGameEffectType.CharacterJump, transform.position);
            break;

            case CharacterAnimationType.Jump2:
                EventBusSystem.EventBus.Dispatch<InGameEffectType>(InGameEffectType.CharacterJump2, transform.position);
            break;

            case CharacterAnimationType.Fly:
                EventBusSystem.EventBus.Dispatch<InGameEffectType>(InGameEffectType.CharacterSuperJump, transform.position);
            break;

            case CharacterAnimationType.Cry:
                EventBusSystem.EventBus.Dispatch<InGameEffectType>(InGameEffectType.CharacterDead, transform.position);
            break;
        }
    }

    // game pause -> Just will pause (speed 0)
    private void OnPause()
    {
        // Clearing ready stops Update and LateUpdate through isPlaying, and any running super jump
        // tween is paused along with it.
        ready = false;

        if(tweenSuperJump != null)
        {
            tweenSuperJump.Pause();
        }

        model.OnPause();
    }

    // game resume
    private void OnResume()
    {
        ready = true;

        if(tweenSuperJump != null)
        {
            tweenSuperJump.Play();
        }

        model.OnResume();
    }

    // revive and countinue (출발 지점으로 돌아갈 때)
    private void OnContinue()
    {
        // Resumes from the third-to-last checkpoint, or the first when there are fewer than three:
        // 5 entries give index 2, 2 entries give index 0.
        int index               = Mathf.Max(0, checkPoints.Count - 3);
        MapObjectInfo info      = checkPoints[index];

        transform.localPosition     = info.pos;
        transform.localRotation     = info.rot.ToQuaternion();
        
        // The track is rebuilt from the chosen checkpoint before the movement state is reset.
        Game.track.BuildFromCheckPoint(info);
        ResetMoveParameters();
        DecrSpeedScale(SingletonSO<GameSettings>.instance.continueSpeedScaleDecr);
        // Runs after ResetMoveParameters has started Run, so the character waits in the Pause
        // animation.
        model.Play(CharacterAnimationType.Pause);

        // forcely update camera pos
        UpdateCamera(true);
    }

    // collider hit death or Death falling
    private void OnDeath()
    {
        // Clearing ready stops movement right away; WillGameOver goes out immediately, while
        // GameOver follows only after deathFlowDuration.
        ready = false;
        model.Play(CharacterAnimationType.Cry);
        
        DataContext<GameData>.instance.FlushInGameMoney();

        EventBusSystem.EventBus.Dispatch<InGameEventType>(InGameEventType.WillGameOver);

        // A positive deathCamShakeDelay postpones the camera shake; zero or less shakes at once.
        if(SingletonSO<GameSettings>.instance.deathCamShakeDelay > 0f)
        {
            DOTweenUtil.DelayedCall(SingletonSO<GameSettings>.instance.deathCamShakeDelay,
            () =>
            {
                Camera.main.DOShakePosition(SingletonSO<GameSettings>.instance.deathCamShakeDuration,
                                    SingletonSO<GameSettings>.instance.deathCamShakeStrength,
                                    SingletonSO<GameSettings>.instance.deathCamShakeVibrato,
                                    90,
                                    true
                                    );
            });
        }
        else
        {
            Camera.main.DOShakePosition(SingletonSO<GameSettings>.instance.deathCamShakeDuration,
                                        SingletonSO<GameSettings>.instance.deathCamShakeStrength,
                                        SingletonSO<GameSettings>.instance.deathCamShakeVibrato,
                                        90,
                                        true
                                        );
        }

        DOTweenUtil.DelayedCall(SingletonSO<GameSettings>.instance.deathFlowDuration,
        () =>
        {
            EventBusSystem.EventBus.Dispatch<InGameEventType>(InGameEventType.GameOver);
        });
    }



    /////////////////////////////////////////////////////////////
    // 동작 핸들러
    /////////////////////////////////////////////////////////////
    private void OnActionJump()
    {
        // 착지 시 첫 점프
        if(isGrounded)
        {
            // A ground jump always resets jumpCount to 1, which selects jumpSpeed1 and the Jump
            // animation.
            actState = CharacterActionState.JumpStarted;
            jumpCount = 1;
            model.Play(CharacterAnimationType.Jump);
        }
        else if(jumpCount < 2)
        {
            // In the air, only jumpCount 0 or 1 allows another jump; a count of 2 means the second
            // jump is spent.
            if(jumpCount > 0)
            {
                // 두 번까지 뛸 수 있도록 체크함
                if(config.canDoubleJump)
                {
                    actState = CharacterActionState.JumpStarted;
                    jumpCount ++;
                }
                else
                {
                    // 아무 효과없음
                }
            }
            else if(config.canJumpWhenFalling)
            {
                // jumpCount 0 in the air means the character left the ground without jumping;
                // canNormalJumpOnAir decides whether this counts as the first jump (1, one more
                // allowed) or the second (2, using jumpSpeed2).
                actState = CharacterActionState.JumpStarted;

                // 높이 뛰어 뛸 때 normal jump
                if(config.canNormalJumpOnAir)
                {
                    jumpCount ++;
                }
                // 높이 뛰어 뛸 때 boots jump
                else
                {
                    jumpCount = 2;
                }
            }
            else
            {
                // 아무 효과없음
            }

            // An animation plays only if one of the branches above set JumpStarted.
            if(actState == CharacterActionState.JumpStarted)
            {
                model.Play(jumpCount == 1 ? CharacterAnimationType.Jump : CharacterAnimationType.Jump2);
            }
        }
    }

    /// <summary>
    /// Uses up the current SignTurn. It sets the new heading, raises speedScale, starts the
    /// rotation, sets up lateral alignment against the sign, records a checkpoint if the sign is
    /// one, and removes the sign's collider.
    /// </summary>
    private void OnActionTurn()
    {
        // sign particle
        EventBusSystem.EventBus.Dispatch<InGameEffectType>(InGameEffectType.SignPress, currSign.transform.position);

        // dir
        currDir = nextDir;
        UpdateSpeedScaleBySign();

        // rotation
        switch(config.rotationMethod)
        {
            case CharacterRotationType.Immediatly:
                transform.rotation      = Constants.ROTATIONS[nextDir];
                break;
            
            case CharacterRotationType.Duration:
                rotationFrom            = transform.rotation;
                rotationTo              = Constants.ROTATIONS[nextDir];
                rotationDuration        = config.rotationDuration;
                rotationElapsed         = 0f;
                break;
        }

        // align
        if(nextDir == 1 || nextDir == 3)
        {
            // alignToBound is the current lateral position clamped to within alignBoundSize of the
            // sign: with the sign at 10, a position of 10.7 gives 10.48 and 10.3 stays 10.3.
            alignFrom       = transform.position.z;
            alignTo         = currSign.transform.position.z;
            alignToBound    = alignFrom;

            if(alignFrom > (currSign.transform.position.z + config.alignBoundSize))
            {
                alignToBound = currSign.transform.position.z + config.alignBoundSize;
            }
            else if(alignFrom < (currSign.transform.position.z - config.alignBoundSize))
            {
                alignToBound = currSign.transform.position.z - config.alignBoundSize;
            }
        }
        else
        {
            alignFrom       = transform.position.x;
            alignTo         = currSign.transform.position.x;
            alignToBound    = alignFrom;

            if(alignFrom > (currSign.transform.position.x + config.alignBoundSize))
            {
                alignToBound = currSign.transform.position.x + config.alignBoundSize;
            }
            else if(alignFrom < (currSign.transform.position.x - config.alignBoundSize))
            {
                alignToBound = currSign.transform.position.x - config.alignBoundSize;
            }
        }

        // alignDistanceLimit must be nonzero here because it is the divisor.
        alignDuration = Mathf.Min(config.alignDurationLimit,
                                  Mathf.Abs(alignFrom - alignTo) * config.alignDurationLimit / config.alignDistanceLimit);



        // sublist
        if((currSign as SignTurn).isCheckPoint)
        {
            // Checkpoints are appended in the order turns are taken, which OnContinue depends on
            // when it counts back from the end.
            checkPoints.Add(currSign.info);
        }

        // execute sign action end
        currSign.DestroyCollider();
        // With currSign cleared, a later end report from this sign finds nothing to switch off.
        currSign = null;
        nextDir = -1;
    }

    private void OnActionSuperJump()
    {
        // sign particle
        EventBusSystem.EventBus.Dispatch<InGameEffectType>(InGameEffectType.SignPress, currSign.transform.position);

        // execute sign action end
        currSign.DestroyCollider();
        currSign = null;
        nextDir = -1;

        // The SuperJump state stops Update and removes control until OnEndSuperJump.
        actState = CharacterActionState.SuperJump;
        model.Play(CharacterAnimationType.Fly);

        float totalDuration     = config.superJumpDuration;
        // The first half of the duration rises to superJumpHeight above the start with OutSine and
        // the second half falls with InSine: 1.6 s gives 0.8 s each way, while x and z move
        // linearly over the full 1.6 s.
        float jumpDuration      = totalDuration * 0.5f;
        // A single loop, so the sequence plays once and then calls OnEndSuperJump.
        tweenSuperJump = DOTween.Sequence()
                                .SetLoops(1, LoopType.Yoyo).OnComplete(OnEndSuperJump);

        // 출발점에 도착해서 이벤트 씬이 시작되기 때문에 incremental 값을 계산하지 않고
        // 하드코딩되어있는 지점에 도착하도록 연출 = 출발 지점으로부터 좌표 계산이 구현되어있음
        // (curr to track start 로직 사용 가능, startpos 하드코딩 불필요)
        Vector3 localStartPos   = Game.track.worldStartPos;
        tweenSuperJump.Insert(0f, transform.DOLocalMoveX(localStartPos.x, totalDuration).SetEase(Ease.Linear));
        tweenSuperJump.Insert(0f, transform.DOLocalMoveZ(localStartPos.z, totalDuration).SetEase(Ease.Linear));
        tweenSuperJump.Insert(0f, transform.DOLocalMoveY(localStartPos.y + config.superJumpHeight, jumpDuration).SetEase(Ease.OutSine));
        tweenSuperJump.Insert(jumpDuration, transform.DOLocalMoveY(localStartPos.y, jumpDuration).SetEase(Ease.InSine));

        Vector3 superJumpRotTo  = Game.track.worldStartRot;
        // Adds whole turns to the target yaw: 1 gives +360 and -1 gives -360, and FastBeyond360
        // keeps the full spin instead of taking the shortest path.
        superJumpRotTo.y += 360 * config.superJumpRotation;
        tweenSuperJump.Insert(0f, transform.DOLocalRotate(superJumpRotTo, totalDuration, RotateMode.FastBeyond360).SetEase(Ease.Linear));

        tweenSuperJump.Play();

        Game.mode       = GamePlayMode.Game;
    }

    private void OnEndSuperJump()
    {
        // The run restarts from the track start, so earlier checkpoints are dropped and only the
        // first sign remains.
        tweenSuperJump = null;

        // reset state
        checkPoints.Clear();
        checkPoints.Add(Game.track.firstSignInfo);

        ResetMoveParameters();
    }



    // call from SignActionBase(SignTurn, SignSuperJump)
    public void OnSignActionStart(SignActionBase sign)
    {
        // Entering a new sign switches off the previous one, so only one sign is lit at a time.
        if(currSign != null)
        {
            currSign.SetOff();
        }

        currSign    = sign;
        currSign.SetOn();

        // Only a SignTurn supplies a direction; any other sign leaves nextDir at -1, which
        // OnAction reads as a super jump.
        if(sign as SignTurn != null)
        {
            nextDir = sign.GetDirectionIndex();
        }
        else
        {
            nextDir = -1;
        }
    }

    // call from SignActionBase(SignTurn, SignSuperJump)
    public void OnSignActionEnd(SignActionBase sign)
    {
        // Ignores end reports from a sign that was already used up or replaced by a newer one.
        if(currSign == null)
        {
            return;
        }

        if(sign != currSign)
        {
            return;
        }

        currSign.SetOff();
        currSign    = null;
        nextDir     = -1;
    }

    // from SignObstacle
    public void OnHitObstacle()
    {
        EventBusSystem.EventBus.Dispatch<InGameEffectType>(InGameEffectType.DeathHit);
        OnDeath();
    }

    private void OnControllerColliderHit(ControllerColliderHit hit)
    {
        // Touching any object tagged Block kills the character, the same way OnHitObstacle does.
        if(hit.gameObject.CompareTag("Block"))
        {
            EventBusSystem.EventBus.Dispatch<InGameEffectType>(InGameEffectType.DeathHit);
            OnDeath();
        }
    }
}
