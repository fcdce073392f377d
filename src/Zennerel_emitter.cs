/*
 * Runs a particle emitter that spawns copies of prefab objects on a fixed-step counter, in both
 * edit mode and play mode. InitEmmiter runs from Start and OnEnable. It finds or creates the
 * container objects, draws the random parameters and, in play mode, starts emission when
 * PlayOnAwake is set. Each FixedUpdate calls UpdateLogic. That method counts the start delay
 * first, then counts down the duration and builds up emission, and spawns Denisty particles per
 * burst through CreateParticle. Emitters nest: PlayEmitter and StopEmitter cascade through child
 * emitters, and the stop and clear callbacks can be handed to whichever child will finish last.
 */
using System;
using App.Core;
using DisplayManager = App.Core.DisplayManager;
using GameObjectManager = App.Core.GameObjectManager;
using ParticlesSystem;
using UnityEngine;

[ExecuteInEditMode]
public class Zennerel_emitter : MonoBehaviour
{
    /// <summary>
    /// Invoked by StopEmitter, and by CheckOnStopActions on every fixed step while the emitter is
    /// stopped, so it can fire many times. A parent's CheckOnStopActions may overwrite it with its
    /// own OnStopAllAction.
    /// </summary>
    public System.Action OnStopAction = null;
    /// <summary>
    /// Fires when this emitter is stopped and no running child outlasts it; otherwise it is
    /// assigned as the OnStopAction of the running child with the largest GetRemainingTime.
    /// </summary>
    public System.Action OnStopAllAction = null;
    /// <summary>
    /// Fires from DecreaseParticleCount when the emitter is stopped and the live count drops to
    /// exactly zero; CheckOnClearActions may move it to a child and null it here.
    /// </summary>
    public System.Action OnClearParticlesAction = null;
    /// <summary>
    /// Called at the start of PlayEmitter, but only when the emitter was not already playing.
    /// </summary>
    public System.Action OnPlayAction = null;
    /// <summary>
    /// Called from Updateduration each time a looping emitter finishes one duration cycle.
    /// </summary>
    public System.Action OnIterationAction = null;

    /// <summary>
    /// Counts down by one per fixed step and is reloaded from EmmData.CustomTimer on play, reset
    /// and each loop; StopEmitter zeroes it, and TimerFinished reports when it reaches zero or
    /// below.
    /// </summary>
    private float _customTimerCnt = 0f;
    /// <summary>
    /// Holds the life of the most recently spawned particle, truncated to int, and drops by one per
    /// step; GetEmmState counts the emitter as busy while it is above zero. For example, a life of
    /// 2.7 gives 2 steps.
    /// </summary>
    private int _lastParticleTimer = 0;
    /// <summary>
    /// Raised once per spawned particle and lowered only through DecreaseParticleCount; InitEmmiter
    /// resets it to zero, and a parent's CheckOnClearActions reads it on children.
    /// </summary>
    public int CurrentParticleCount = 0;

    //Parent of ParticlesContainer
    private UnityEngine.GameObject _globContainerObj = null;
    /// <summary>
    /// Scene-level container, found by name or created only when a particle needs RootContainer
    /// parenting; its scale follows the display type.
    /// </summary>
    private GameObject _rootContainerObj;
    /// <summary>
    /// Child object named "ParticlesContainer" under this emitter, the default parent for spawned
    /// particles.
    /// </summary>
    private GameObject _particlesContainerObj = null;
    //---------------------------------

    //Emmiter Logic
    public EmmiterData EmmData = new ParticlesSystem.EmmiterData();
    public ParticleData PartData = new ParticlesSystem.ParticleData();
    
    /// <summary>
    /// Emission accumulator: it gains 0.1 per active step, and a burst fires when it reaches
    /// EmissionRate. A rate of 0.5 fires about every 5 steps, though float rounding can shift this
    /// by a step.
    /// </summary>
    private float _emissionRateCurr = 1;

    //------------------------------
    private Zennerel_emitter parentEmitter = null;
    /// <summary>
    /// Set when the parent object carries an emitter component.
    /// </summary>
    private bool _isChild = false;
    //------------------------------
    public Zennerel_emitter()
    {
        // Replaces any null curve with a two-key curve whose keys are all zero, so code that reads
        // these curves never sees null.
        if (PartData.Gravity == null)
        {
            PartData.Gravity = new AnimationCurve(new Keyframe(0.0f, 0.0f), new Keyframe(0.0f,0.0f));
        }

        if (PartData.ScaleCurveX == null)
        {
            PartData.ScaleCurveX = new AnimationCurve(new Keyframe(0.0f, 0.0f), new Keyframe(0.0f,0.0f));
        }

        if (PartData.ScaleCurveY == null)
        {
            PartData.ScaleCurveY = new AnimationCurve(new Keyframe(0.0f, 0.0f), new Keyframe(0.0f,0.0f));
        }

        if (PartData.ParticleSpeed == null)
        {
            PartData.ParticleSpeed = new AnimationCurve(new Keyframe(0.0f, 0.0f), new Keyframe(0.0f, 0.0f));
        }
    }
    // Use this for initialization
    void Start()
    {
        // OnEnable runs before Start on first activation, so InitEmmiter runs twice; the second
        // PlayEmitter call returns early because the state is already true.
        InitEmmiter();
    }

    // Use this for initialization
    void OnEnable()
    {
        InitEmmiter();
    }
    
    /// <summary>
    /// The count is not clamped; the clear action fires only on the exact step down to zero, and
    /// only while the emitter is stopped.
    /// </summary>
    public void DecreaseParticleCount()
    {
        CurrentParticleCount--;
        if (!EmmData.state && CurrentParticleCount == 0)
        {
            if (OnClearParticlesAction != null)
            {
                OnClearParticlesAction();
            }
        }
    }

    /// <summary>
    /// Utilize this function every time you need additional setup with random values
    /// </summary>
    private void ResetParams()
    {
        // Draws the random emission rate, duration and delay for a new run; later cycles redraw
        // them in Updateduration.
        if (EmmData.EmissionType == EmmiterData.EmissionEnum.Random)
        {
            EmmData.EmissionRate = UnityEngine.Random.Range(EmmData.EmissionRnd.x, EmmData.EmissionRnd.y);
        }
        if (EmmData.PrewarmEmission)
        {
            _emissionRateCurr = EmmData.EmissionRate;
        }

        if (EmmData.DurationType == EmmiterData.DurationEnum.Random)
        {
            // Casting the float draw truncates it, so a range of 10 to 20 gives 10 to 19, and 20
            // only when the draw is exactly 20.
            EmmData.Duration = (int)UnityEngine.Random.Range(EmmData.DurationRnd.x, EmmData.DurationRnd.y);
        }

        if (EmmData.DelayType == EmmiterData.DelayEnum.Random)
        {
            EmmData.StartDelay = (int)UnityEngine.Random.Range(EmmData.StartDelayRnd.x, EmmData.StartDelayRnd.y);
        }
        // Leaves the emission accumulator empty, so the first burst waits a full EmissionRate of
        // steps.
        _emissionRateCurr = 0;

        EmmData.DurartionCount = EmmData.Duration;


        _customTimerCnt = EmmData.CustomTimer;

        // Starting DelayCount at DelayOffset shortens the delay phase to StartDelay minus
        // DelayOffset steps; for example, 30 and 10 give 20 steps.
        if (EmmData.DelayToZero)
        {
            EmmData.DelayCount = EmmData.DelayOffset;
        }
    }

    private void InitEmmiter()
    {
        // Gizmos are turned off only when the game runs; editor previews keep their setting.
        if (Application.isPlaying)
        {
            EmmData.ShowGizmos = false;
        }

        // Dropping the cached container references forces a fresh lookup by name on every enable.
        _particlesContainerObj = null;
        _globContainerObj = null;
        CurrentParticleCount = 0;
        //Init root emmiter

        if (transform.parent != null)
        {
            parentEmitter = transform.parent.gameObject.GetComponent<Zennerel_emitter>();
           if (parentEmitter != null)
            {
                _isChild = true;
            }
        }

        InitGlobalContainer();
        InitParticlesContainer();

        // ResetParams runs only when the emitter is stopped, so re-enabling a running emitter
        // keeps its counters.
        if (!EmmData.state)
        {
            ResetParams();
        }

        if (Application.isPlaying)
        {
            // A root emitter obeys its own PlayOnAwake, while a child emitter obeys its parent's;
            // the parent's PlayEmitter also starts its children, and repeated calls return early.
            if (parentEmitter == null)
            {
                _isChild = false;
                if (EmmData.PlayOnAwake)
                {
                    PlayEmitter();
                }

            }
            else if (parentEmitter.EmmData.PlayOnAwake)
            {
                PlayEmitter();
            }
        }
    }

    private void InitParticlesContainer()
    {
        if (_particlesContainerObj == null)
        {
            // The container is created at zero local position and unit scale, so particles
            // parented to it inherit the emitter's transform unchanged.
            _particlesContainerObj = GameObjectManager.GOManager.GetChildByName(gameObject, "ParticlesContainer");
            if (_particlesContainerObj == null)
            {
                _particlesContainerObj = new GameObject("ParticlesContainer");
                _particlesContainerObj.transform.parent = gameObject.transform;
                _particlesContainerObj.transform.localPosition = Vector3.zero;
                _particlesContainerObj.transform.localScale = Vector3.one;
            }

        }
    }

    private void InitRootContainer()
    {
        if (_rootContainerObj == null)
        {
            // Found by name across the scene; the display-type scale is applied only while the
            // cached reference is being resolved.
            _rootContainerObj = GameObject.Find("RootEmmitersContainer");
            if (_rootContainerObj == null)
            {
                _rootContainerObj = new GameObject("RootEmmitersContainer");
            }

            // Res gives scale 1, FullHd 1.5 and Retina 2; any other display type leaves the
            // existing scale as it is.
            if (DisplayManager.DisplayController.CurrentDisplayType == DisplayManager.DisplayController.DisplayType.Res) {
                _rootContainerObj.transform.localScale = new Vector3(1f, 1f, 1f);
            }
            else if (DisplayManager.DisplayController.CurrentDisplayType == DisplayManager.DisplayController.DisplayType.FullHd) {
                _rootContainerObj.transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
            }
            else if (DisplayManager.DisplayController.CurrentDisplayType == DisplayManager.DisplayController.DisplayType.Retina) {
                _rootContainerObj.transform.localScale = new Vector3(2f, 2f, 2f);
            }
        }
    }


    /// <summary>
    /// Uses the configured values only, not the counters already elapsed; for example, 100 + 20 - 5
    /// gives 115. CheckOnStopActions uses it to rank children.
    /// </summary>
    public int GetRemainingTime()
    {
        return EmmData.Duration + EmmData.StartDelay - EmmData.DelayOffset;
    }

    /// <summary>
    /// When changeAlpha is true, each key takes the full colour including alpha; otherwise every
    /// key keeps its own alpha. The call then repeats on each direct child emitter, which recurses
    /// further.
    /// </summary>
    public void PaintAllEmmiter(UnityEngine.Color32 color, bool changeAlpha = false)
    {
        for (int i = 0; i < PartData.ColorKeys.Length; i++)
        {
            if (changeAlpha)
            {
                PartData.ColorKeys[i] = color;
            }
            else
            {
                var alpha = PartData.ColorKeys[i].a;
                PartData.ColorKeys[i] = color;
                PartData.ColorKeys[i].a = alpha;
            }
        }

        foreach (Transform child in transform)
        {
            var emmCompo = child.transform.gameObject.GetComponent<Zennerel_emitter>();
            if (emmCompo != null)
            {
                emmCompo.PaintAllEmmiter(color, changeAlpha);
            }
        }
    }

    private void InitGlobalContainer()
    {
        // A root-level emitter shares one scene-wide container; an emitter with a parent uses a
        // container under that parent, so all emitters with the same parent share it.
        if (gameObject.transform.parent == null)
        {
            _globContainerObj = GameObject.Find("GlobalEmmitersContainer");
            if (_globContainerObj == null)
            {
                _globContainerObj = new GameObject("GlobalEmmitersContainer");
            }

        }
        else
        {
            _globContainerObj = GameObjectManager.GOManager.GetChildByName(gameObject.transform.parent.gameObject, "GlobalEmmitersContainer");
            if (_globContainerObj == null)
            {
                _globContainerObj = new GameObject("GlobalEmmitersContainer");
                _globContainerObj.transform.parent = gameObject.transform.parent.gameObject.transform;
                _globContainerObj.transform.localPosition = Vector3.zero;
                _globContainerObj.transform.localScale = Vector3.one;
            }

        }
    }

    /// <summary>
    /// All emitter timings are counted in fixed steps, not seconds.
    /// </summary>
    void FixedUpdate()
    {
        UpdateLogic();
    }

    private void UpdateLogic()
    {
        // A global freeze stops every counter and also the stop and clear checks.
        if (EmitterGlobalData.FreezeEmmiter)
        {
            return;
        }

        // In edit mode the parent is detected again on every step, so reparenting in the editor
        // takes effect without re-enabling.
        if (!Application.isPlaying)
        {
            if (transform.parent != null)
            {
                parentEmitter = transform.parent.gameObject.GetComponent<Zennerel_emitter>();
                if (parentEmitter != null)
                {
                    _isChild = true;
                }
            }
            else
            {
                _isChild = false;
            }
        }

        if (_customTimerCnt > 0)
        {
            _customTimerCnt -= 1;
        }

        if (_lastParticleTimer > 0)
        {
            _lastParticleTimer -= 1;
        }

        if (EmmData.state)
        {
            // The delay phase counts up to StartDelay; after that, each step both counts down the
            // duration and builds up emission.
            if (EmmData.DelayCount >= EmmData.StartDelay)
            {
                Updateduration();
                UpdateEmission();
            }
            else
            {
                EmmData.DelayCount++;
            }

        }

        // The clear check runs before the stop check, so a clear action moves to a child before
        // any DestroyOnStop destruction.
        CheckOnClearActions();

        CheckOnStopActions();

    }

    private void CheckOnStopActions()
    {
        //StopActions
        if (!EmmData.state)
        {
            //This emmiter stopped
            if (OnStopAction != null)
            {
                OnStopAction();
            }

            //Waiting for all emmiters to stop. If has child, check them
            if (OnStopAllAction != null)
            {
                // With no recorded children, the stop-all action fires directly on every stopped
                // step.
                if (EmmData.childEmmitersList.Count <= 0)
                {
                    if (OnStopAllAction != null)
                    {
                        OnStopAllAction();
                    }
                }
                else
                {
                    // The candidate starts as this emitter, and a running child replaces it only
                    // when its remaining time is strictly larger. If no running child outlasts
                    // this emitter, stop-all fires here even while children still run. For
                    // example, with 100 here and running children at 80 and 150, the child at 150
                    // takes over.
                    bool childRunning = false;
                    Zennerel_emitter longestRunningEmitter = this; 
                    foreach (var ChildEmitter in EmmData.childEmmitersList)
                    {
                        if (!ChildEmitter.EmmData.state)
                        {
                            continue;
                        }
                        if (longestRunningEmitter.GetRemainingTime() < ChildEmitter.GetRemainingTime())
                        {
                            longestRunningEmitter = ChildEmitter;
                            childRunning = true;
                        }
                    }

                    if (!childRunning) 
                    {
                        if (OnStopAllAction != null)
                        {
                            OnStopAllAction();
                        }
                    }
                    else
                    {
                        // This overwrites that child's own OnStopAction. OnStopAllAction is not
                        // cleared here, so the same handoff repeats on each stopped step.
                        longestRunningEmitter.OnStopAction = OnStopAllAction;
                    }

                    
                }
            }

            if (Application.isPlaying && EmmData.DestroyOnStop)
            {
                // Destroys the whole object, including its ParticlesContainer with any particles
                // inside and its child emitters; OnDestroy then releases the data.
                DestroyImmediate(gameObject);
            }
        }
    }

    private void CheckOnClearActions()
    {
        // Among children that still have live particles, picks the one with the longest particle
        // life above the current candidate's, starting from this emitter.
        if (!EmmData.state && OnClearParticlesAction != null)
        {
            bool ChildClearRunning = false;
            //Action still running, check child
            Zennerel_emitter furthestRunningParticleEmitter = this;
            foreach (var ChildEmitter in EmmData.childEmmitersList)
            {
                if (ChildEmitter.CurrentParticleCount == 0)
                {
                    continue;
                }

                if (ChildEmitter.PartData.ParticleLifeFloat > furthestRunningParticleEmitter.PartData.ParticleLifeFloat)
                {
                    furthestRunningParticleEmitter = ChildEmitter;
                    ChildClearRunning = true;
                    Debug.Log(1);
                }
            }

            //Child emmiters is still running - Action will pas to the longest running
            if (ChildClearRunning)
            {
                // Nulling the action here moves it exactly once, so only the chosen child fires it
                // when its count reaches zero.
                furthestRunningParticleEmitter.OnClearParticlesAction = OnClearParticlesAction;
                OnClearParticlesAction = null;
            }
        }
    }


    //FlipParams change angle direction to oposite
    public void FlipParams()
    {
        // A locked emitter neither flips nor passes the flip down to its children; otherwise the
        // toggle recurses through all nested emitters.
        if (!PartData.LockFlipEmmiter)
        {
            PartData.FlipEmitter = !PartData.FlipEmitter;
            foreach (Transform child in transform)
            {
                var _childZennerelEmmitter = child.GetComponent<Zennerel_emitter>();
                if (_childZennerelEmmitter != null)
                {
                    _childZennerelEmmitter.FlipParams();  
                }
            }
        }
    }


    void OnDestroy()
    {
        // Drops references to the material, sprite prefabs, children and callbacks; the sprite
        // array entries are cleared in place.
        if ((PartData) != null)
        {
            PartData.renderMaterial = null;

            if (PartData.sprite != null && PartData.sprite.Length > 0)
            {
                for (int i = 0; i < PartData.sprite.Length; i++)
                {
                    PartData.sprite[i] = null;
                }
            }

            EmmData.childEmmitersList.Clear();

            _globContainerObj = null;
            EmmData = null;
            PartData = null;
            parentEmitter = null;

            OnPlayAction = null;
            OnStopAction = null;
            OnClearParticlesAction = null;
            OnIterationAction = null;
            OnStopAllAction = null;
        }
    }

    private void Updateduration()
    {
        // TimeLapse scales the speed: with Duration 100 and TimeLapse 2, a cycle ends after 50
        // steps.
        EmmData.DurartionCount -= 1f * EmitterGlobalData.TimeLapse;
        // Re-aims the emitter's Z angle on every active step when the random per-frame angle is
        // enabled.
        if (EmmData.RandomAngleEachFrame && EmmData.EmmStartRotationType == EmmiterData.EmmStartRotationE.Random)
        {
            gameObject.transform.eulerAngles = new Vector3(0, 0, UnityEngine.Random.Range(EmmData.EmmiterStartRotation.x,EmmData.EmmiterStartRotation.y));
        }
        if (EmmData.DurartionCount <= 0)
        {
            // A non-looping emitter stops here, but UpdateEmission still runs on this same step.
            EmmData.state = EmmData.Looping;
            EmmData.simulate_editor = EmmData.Looping;
            if (EmmData.Looping && OnIterationAction != null)
            {
                OnIterationAction();
            }


            if (EmmData.Looping && EmmData.EmmStartRotationType == EmmiterData.EmmStartRotationE.Random)
            {
                gameObject.transform.eulerAngles = new Vector3(0, 0, UnityEngine.Random.Range(EmmData.EmmiterStartRotation.x, EmmData.EmmiterStartRotation.y));
            }

            // Random values are redrawn and counters reloaded even when not looping, so the next
            // PlayEmitter starts with fresh values.
            if (EmmData.DurationType == EmmiterData.DurationEnum.Random)
            {
                EmmData.Duration = (int) UnityEngine.Random.Range(EmmData.DurationRnd.x, EmmData.DurationRnd.y);
            }

            if (EmmData.EmissionType == EmmiterData.EmissionEnum.Random)
            {
                EmmData.EmissionRate = UnityEngine.Random.Range(EmmData.EmissionRnd.x, EmmData.EmissionRnd.y);
            }

            if (EmmData.DelayType == EmmiterData.DelayEnum.Random)
            {
                EmmData.StartDelay = (int)UnityEngine.Random.Range(EmmData.StartDelayRnd.x, EmmData.StartDelayRnd.y);
            }

            EmmData.DurartionCount = EmmData.Duration;
            _customTimerCnt = EmmData.CustomTimer;

            // Loops restart the delay from zero rather than from DelayOffset, so each later cycle
            // waits the full StartDelay.
            EmmData.DelayCount = 0;
            _emissionRateCurr = 0;
        }
    }

    private void UpdateEmission()
    {
        // Each active step adds 0.1 to the accumulator, as described on the field.
        _emissionRateCurr += 0.1f;
        if (_emissionRateCurr >= EmmData.EmissionRate)
        {
            _emissionRateCurr = 0;
            if (Application.isPlaying)
            {
                // True when the emitter's world position lies outside the display rectangle from 0
                // to Width and 0 to Height. Edit mode skips this check.
                bool isLegacy = (transform.position.x > DisplayManager.DisplayController.Width || 
                                transform.position.x < 0 ||
                                transform.position.y > DisplayManager.DisplayController.Height ||
                                transform.position.y < 0);

                // The burst is skipped, but the accumulator has already been reset, so the next
                // attempt waits a full interval.
                if (EmmData.DestroyOnBorder && isLegacy)
                {
                    return;
                }
            }

            // Each burst spawns Denisty particles; a value of zero spawns none.
            for (int i = 0; i < EmmData.Denisty; i++)
            {
                CreateParticle();
            }
        }
    }

    private void CreateParticle()
    {
        if (PartData == null)
        {
            return;
        }


        // The variation index advances and then wraps. With SpriteVariation 3, spawns use indices
        // 1, 2, 0, 1 and so on; with 1 or less it stays at 0.
        PartData._countVariation++;
        if (PartData._countVariation > PartData.SpriteVariation - 1)
        {
            PartData._countVariation = 0;
        }

        if (PartData.sprite != null)
        {
            // An index past the array, or a null slot, spawns nothing, but the index has still
            // advanced.
            if (PartData.sprite.Length - 1 >= PartData._countVariation)
            {
                if (PartData.sprite[PartData._countVariation] != null)
                {
                    // The spawned object is classified in turn as a tk2d sprite, a GeneratedMesh
                    // or a nested emitter; a nested emitter starts playing at once, and anything
                    // else is destroyed.
                    GameObject instaSprite = (GameObject)Instantiate(PartData.sprite[PartData._countVariation]);
                    var sprite = instaSprite.GetComponent<tk2dBaseSprite>();

                    GeneratedMesh mesh = null;
                    bool isEmitter = false;
                    bool isMesh = false;

                    if (sprite == null)
                    {
                        mesh = instaSprite.GetComponent<GeneratedMesh>();

                        if (mesh == null)
                        {
                            var EmmTemp = instaSprite.GetComponent<Zennerel_emitter>();

                            if (EmmTemp == null)
                            {
                                //No tk2dSprite,GeneratedMesh or Zennerel_emitter detected, destroy
                                DestroyImmediate(instaSprite);
                                return;
                                
                            }
                            else
                            {
                                //This sprite is Zennerel_emitter
                                isEmitter = true;
                                EmmTemp.PartData.IsEmitter = true;
                                EmmTemp.PlayEmitter();
                            }
                        }
                        else
                        {
                            //This sprite is GeneratedMesh
                            isMesh = true;
                            PartData.IsMesh = true;
                        }
                    }


                    // Settings are cloned from the emitter first, and the per-particle fields
                    // below then overwrite the clone.
                    Zennerel_particle particleCompo = instaSprite.GetComponent<Zennerel_particle>();

                    if (particleCompo == null)
                    {
                        particleCompo = instaSprite.AddComponent<Zennerel_particle>();
                    }

                    particleCompo.PartData.CloneObject(PartData);
                    particleCompo.PartData._sprite = sprite;
                    particleCompo.PartData.Mesh = mesh;
                    if (PartData.renderMaterial != null && sprite != null)
                    {
                        sprite.GetComponent<Renderer>().sharedMaterial = PartData.renderMaterial;
                    }
                    particleCompo.PartData.IsEmitter = isEmitter;
                    particleCompo.PartData.IsMesh = isMesh;

                    // Without LockRootSize, the particle first takes unit scale under
                    // ParticlesContainer, picking up the emitter's scale. Reparenting to the root
                    // container then keeps that world scale. With the lock, it keeps its prefab
                    // scale.
                    if (EmmData.RootContainer)
                    {
                        if (_rootContainerObj == null)
                        {
                            InitRootContainer();
                        }
                        if (!EmmData.LockRootSize)
                        {
                            instaSprite.transform.parent = _particlesContainerObj.transform;
                            instaSprite.transform.localScale = Vector3.one;
                        }
                        instaSprite.transform.parent = _rootContainerObj.transform;
                    }
                    else if (EmmData.GlobalContainer)
                    {
                        if (_globContainerObj == null)
                        {
                            InitGlobalContainer();
                        }

                        GameObjectManager.GOManager.SetParent(_globContainerObj, instaSprite, false);
                        // Local scale is reset after parenting so the particle matches its
                        // container's scale.
                        instaSprite.transform.localScale = Vector3.one;
                    }
                    else
                    {

                        if (_particlesContainerObj == null)
                        {
                            InitParticlesContainer();
                        }

                        GameObjectManager.GOManager.SetParent(_particlesContainerObj, instaSprite, false);
                        instaSprite.transform.localScale = Vector3.one;
                    }

                    CurrentParticleCount++;
                    particleCompo.PartData.ParentEmitter = gameObject.GetComponent<Zennerel_emitter>();
                    instaSprite.name = PartData.sprite[PartData._countVariation].name + "_generated";
                    // The start offset is uniform within plus or minus ParticleRandomStart on each
                    // axis. The local variant adds it to the emitter's localPosition but writes
                    // the particle's localPosition inside its new container.
                    if (PartData.ParticleRandomStart.x != 0 || PartData.ParticleRandomStart.y != 0)
                    {
                        if (PartData.LocalOffsetPosition)
                        {
                            instaSprite.transform.localPosition = new Vector3(
                            transform.localPosition.x + UnityEngine.Random.Range(-PartData.ParticleRandomStart.x, PartData.ParticleRandomStart.x),
                            transform.localPosition.y + UnityEngine.Random.Range(-PartData.ParticleRandomStart.y, PartData.ParticleRandomStart.y),
                            transform.localPosition.z);
                        }
                        else
                        {
                            instaSprite.transform.position = new Vector3(
                            transform.position.x + UnityEngine.Random.Range(-PartData.ParticleRandomStart.x, PartData.ParticleRandomStart.x),
                            transform.position.y + UnityEngine.Random.Range(-PartData.ParticleRandomStart.y, PartData.ParticleRandomStart.y),
                            transform.position.z);
                        }
                    }
                    else
                    {                   
                        instaSprite.transform.position = new Vector3(transform.position.x, transform.position.y, transform.position.z);
                    }

                    // Normal applies the fixed start rotation; any other type adds a random 0 to
                    // RandomAngle on each axis. Unless LockParticleAngle is set, the emitter's Z
                    // angle is then added.
                    if (PartData.StartRotationType == ParticleData.PartcStartRotationE.Normal)
                    {
                        if (PartData.ParticleStartRotation != Vector3.zero)
                        {
                            instaSprite.transform.Rotate(PartData.ParticleStartRotation.x, PartData.ParticleStartRotation.y, PartData.ParticleStartRotation.z);
                        }
                    }
                    else
                    {
                        instaSprite.transform.Rotate(PartData.ParticleStartRotation.x + UnityEngine.Random.Range(0f, PartData.RandomAngle.x),
                            PartData.ParticleStartRotation.y + UnityEngine.Random.Range(0f, PartData.RandomAngle.y),
                            PartData.ParticleStartRotation.z + UnityEngine.Random.Range(0f, PartData.RandomAngle.z));
                    }

                    if (!PartData.LockParticleAngle)
                    {
                        instaSprite.transform.Rotate(0.0f, 0.0f, gameObject.transform.eulerAngles.z);
                    }
                    // The angle offset, in degrees, is drawn from the MiMaxSpeedVector range, with
                    // FlipAngle added when flipped and unlocked.
                    float angleOffset = UnityEngine.Random.Range(PartData.MiMaxSpeedVector.x, PartData.MiMaxSpeedVector.y);
                    if (PartData.FlipEmitter && !PartData.LockFlipEmmiter)
                    {
                        angleOffset += PartData.FlipAngle;
                    }
                    if (PartData.autoRotate)
                    {
                        instaSprite.transform.Rotate(0f, 0f, angleOffset);
                    }
                    // The emitter is turned briefly so that its transform.right gives the speed
                    // direction, then turned back so its net rotation is unchanged. At emitter Z 0
                    // with an offset of 90, the direction is (0, 1, 0).
                    gameObject.transform.Rotate(0f, 0f, angleOffset);
                    particleCompo.PartData.SpeedVector = gameObject.transform.right;

                    gameObject.transform.Rotate(0f, 0f, -angleOffset);
                    particleCompo.PartData.SpeedYFloat = PartData.SpeedFloat;
                    particleCompo.PartData.ZOrder = 0;
                    particleCompo.PartData.DestroyOnBorder = EmmData.DestroyOnBorder;
                    if (PartData.SortByFirst)
                    {
                        particleCompo.PartData.ZOrder = (float)(particleCompo.PartData.ZOrder + CurrentParticleCount * 0.001);
                    }
                    if (PartData.ParticleLifeType == ParticleData.ParticleLifeE.Random)
                    {
                       
                        // A random life is drawn between ParticleLife.x and y; a fixed life uses x
                        // only.
                        particleCompo.PartData.ParticleLifeFloat = UnityEngine.Random.Range(PartData.ParticleLife.x, PartData.ParticleLife.y);
                    }
                    else
                    {
                        particleCompo.PartData.ParticleLifeFloat = PartData.ParticleLife.x;
                    }
                    particleCompo.PartData.RotationSpeed = PartData.ParticleRotationSpeed;
                    particleCompo.PartData.ScaleSpeed = PartData.ParticleScaleSpeed;
                    particleCompo.PartData.GravityCurve = PartData.Gravity;

                    if (PartData.FloorParticleType == ParticleData.PartcFloorE.Normal)
                    {
                        // The floor is measured from the emitter's world Y: either a fixed x
                        // offset or a random value between x and y.
                        particleCompo.PartData.ParticleFloorVal = transform.position.y + PartData.ParticleFloor.x;
                    }
                    else
                    {
                        particleCompo.PartData.ParticleFloorVal = transform.position.y + UnityEngine.Random.Range(PartData.ParticleFloor.x, PartData.ParticleFloor.y);
                    }

                    particleCompo.PartData.AutoRotateAngleMod = PartData.ParticleStartRotation.z;

                    particleCompo.PartData.PrewarmFrames = EmmData.PrewarmFrames;
                    particleCompo.PartData.Fliped = PartData.FlipEmitter;
                    particleCompo.PartData.UseTweenAsUpdate = EmmData.UseTweenParticle;

                    if (PartData.FlipEmitter && PartData.LockFlipParticle)
                    {
                        // Mirrors the particle horizontally through a negative X scale.
                        instaSprite.transform.localScale = new Vector3(-1, 1, 1);
                    }
                    // ZOrder is the emitter's world Z plus 0.01 per variation index; for example,
                    // Z 5 with index 2 gives 5.02.
                    particleCompo.PartData.ZOrder = gameObject.transform.position.z + (PartData._countVariation * 0.01f);

                    if (sprite != null)
                    {
                        if (PartData.StartScaleType == ParticleData.StartScaleE.Random && PartData.ParticleRandomSize != Vector2.zero)
                        {
                            // Each axis is drawn between ParticleSize and ParticleRandomSize; a
                            // zero random size falls back to the fixed size. The colour uses
                            // ColorKeys[0], so at least one key must exist.
                            sprite.scale = new Vector3(UnityEngine.Random.Range(PartData.ParticleSize.x, PartData.ParticleRandomSize.x), UnityEngine.Random.Range(PartData.ParticleSize.y, PartData.ParticleRandomSize.y), 1f);
                        }
                        else
                        {
                            sprite.scale = new Vector3(PartData.ParticleSize.x, PartData.ParticleSize.y, 1f);
                        }

                        sprite.color = PartData.ColorKeys[0];
                    }

                    if (mesh != null)
                    {
                        if (PartData.StartScaleType == ParticleData.StartScaleE.Random && PartData.ParticleRandomSize != Vector2.zero)
                        {
                            mesh.Scale = new Vector3(UnityEngine.Random.Range(PartData.ParticleSize.x, PartData.ParticleRandomSize.x), UnityEngine.Random.Range(PartData.ParticleSize.y, PartData.ParticleRandomSize.y), 1f);
                        }
                        else
                        {
                            mesh.Scale = new Vector3(PartData.ParticleSize.x, PartData.ParticleSize.y, 1f);
                        }

                        mesh.ColorVerts = PartData.ColorKeys[0];
                    }


                    // The life is truncated to whole steps for GetEmmState's busy check.
                    _lastParticleTimer = (int)particleCompo.PartData.ParticleLifeFloat;

                }
            }
        }
     
    }

    public void RotateEmitter(Vector3 angle)
    {
        // Sets absolute angles on the helper objects; the min and max helpers are then offset by
        // the speed-angle range to show the spread, and only when all three exist.
        if (EmmData.Vector != null)
        {
            EmmData.Vector.transform.eulerAngles = angle;
        }

        if (EmmData.VectorMin != null && EmmData.VectorMax != null && EmmData.VectorMirror != null)
        {
            EmmData.VectorMin.transform.eulerAngles = angle;
            EmmData.VectorMax.transform.eulerAngles = angle;
            EmmData.VectorMirror.transform.eulerAngles = angle;
            EmmData.VectorMin.transform.Rotate(0f, 0f, PartData.MiMaxSpeedVector.x);
            EmmData.VectorMax.transform.Rotate(0f, 0f, PartData.MiMaxSpeedVector.y);
        }
    }

    public void RotateDynamicEmitter(Vector3 angle)
    {
        // Rotates relative to the current angles, and the min and max offsets are added again on
        // every call, so they accumulate.
        if (EmmData.Vector != null)
        {
            EmmData.Vector.transform.Rotate(angle);
        }

        if (EmmData.VectorMin != null && EmmData.VectorMax != null && EmmData.VectorMirror != null)
        {
            EmmData.VectorMin.transform.Rotate(angle);
            EmmData.VectorMax.transform.Rotate(angle);
            EmmData.VectorMirror.transform.Rotate(angle);
            EmmData.VectorMin.transform.Rotate(0f, 0f, PartData.MiMaxSpeedVector.x);
            EmmData.VectorMax.transform.Rotate(0f, 0f, PartData.MiMaxSpeedVector.y);
        }
    }

    private void UpdatePrewarm()
    {
        // Runs that many full logic steps at once, spawning particles and running the stop and
        // clear checks, so the emitter starts already advanced.
        if (EmmData.PrewarmFrames > 0)
        {
            for (int i = 0; i < EmmData.PrewarmFrames; i++)
            {
                UpdateLogic();
            }
        }
    }

    public void PlayEmitter()
    {
        // Returns early when already playing, so no callback fires and the counters are not reset.
        if (EmmData.state)
        {
            return;
        }


        if (OnPlayAction != null)
        {
            OnPlayAction();
        }

        EmmData.DurartionCount = EmmData.Duration;
        _customTimerCnt = EmmData.CustomTimer;
        // The delay starts at DelayOffset, so the first wait is StartDelay minus DelayOffset
        // steps.
        EmmData.DelayCount = EmmData.DelayOffset;
        //Initiate editor mode of emmiter - tricky because u don't want to stop emmiter when u pauze game running
        EmmData.simulate_editor = true;
        EmmData.state = true;


        if (EmmData.PrewarmEmission)
        {
            _emissionRateCurr = EmmData.EmissionRate;
        }

        // The child list is rebuilt from direct children only. Each child gets this emitter's
        // PrewarmFrames and runs its own prewarm before this emitter's prewarm; a child that is
        // already playing is still recorded.
        EmmData.childEmmitersList.Clear();
        foreach (Transform child in transform)
        {
            var childEmitterCom = child.GetComponent<Zennerel_emitter>();
            if (childEmitterCom != null)
            {
                childEmitterCom.EmmData.PrewarmFrames = EmmData.PrewarmFrames;
                childEmitterCom.PlayEmitter();
                EmmData.childEmmitersList.Add(childEmitterCom);
            }
        }

        UpdatePrewarm();
    }

    public void StopEmitter()
    {
        // Resets the counters and zeroes the custom timer, so TimerFinished becomes true.
        // Particles already spawned are left alone, and the stop cascades through all nested
        // emitters.
        EmmData.DurartionCount = EmmData.Duration;

        _customTimerCnt = 0;

        EmmData.DelayCount = EmmData.DelayOffset;
        EmmData.state = false;
        if (OnStopAction != null)
        {
            OnStopAction();
        }

        foreach (Transform child in transform)
        {
            var childEmitterCom = child.GetComponent<Zennerel_emitter>();
            if (childEmitterCom != null)
            {
                childEmitterCom.StopEmitter();
            }
        }
    }

    /// <summary>
    /// Returns state of emitter and its emitter childrens
    /// </summary>
    /// <param name="checkParticles"> false - ignore particles </param>
    public bool GetEmmState(bool checkParticles = true)
    {

  
        // Stays true only while no active child is busy; children inactive in the hierarchy are
        // ignored.
        bool childRunning = true;


        //Check if child emmiters are also done (last childs will always be 'done')
        if (EmmData.childEmmitersList.Count > 0)
        {
            foreach (var childEmm in EmmData.childEmmitersList)
            {
                if (childEmm.gameObject.activeInHierarchy)
                {
                    if (checkParticles)
                    {
                        // A child counts as busy when it is playing, still within its last
                        // particle's life, or has a busy descendant of its own.
                        if (childEmm.EmmData.state || childEmm._lastParticleTimer > 0 || childEmm.GetEmmState(checkParticles))
                        {
                            childRunning = false;
                            break;
                        }
                    }
                    else
                    {
                        if (childEmm.EmmData.state || childEmm.GetEmmState(checkParticles))
                        {
                            childRunning = false;
                            break;
                        }
                    }
                }


            }
        }

        if (checkParticles)
        {
            // Returns false only when every child is idle, this emitter is stopped and, when
            // checking particles, its last particle's life has run out; with no children, only its
            // own state counts.
            if (childRunning && !EmmData.state && _lastParticleTimer <= 0)
            {
                return false;
            }
        }
        else
        {
            if (childRunning && !EmmData.state)
            {
                return false;
            }
        }

        return true;
    }

    public bool TimerFinished()
    {
        // With CustomTimer set to zero, this is true from the start.
        return _customTimerCnt <= 0;
    }

}
