/*
 * Runs a tap-to-help round: two clouds drop in with rain, then a coroutine spawns pooled mice from
 * a hole that walk along one of two alternating paths. Tapping a mouse plays the character effect
 * and pronunciation and gives the mouse an umbrella, sometimes a broken one. Initialize finds
 * scene objects and starts the asset loads, Init fills the path points, character effects and
 * progress bar, and StartInteraction starts spawning; Generate reads fields set by both earlier
 * calls, so that order is needed. The help count picks the active speed rule and spawn interval,
 * stops spawning at targetCount, and lets the scene close once the last mouse leaves. Off TV, a
 * hint pauses a walking mouse after 5 seconds without a click; on TV, the remote OK button clicks
 * a mouse instead.
 */
using System.Collections;
using System.Collections.Generic;
using Animancer;
using Babybus.Evo.RemoteControl;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using ILRuntime.Redstone;
using UnityEngine;
using UnityEngine.Audio;
using static XPI.Aud;
using static XPI.Res;
using App.Main;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x4f1e
{
    public class HelpMouseOpenUmbrellaControl : BaseWidgetWithSObject
    {
        /// <summary>
        /// Candidate walk durations; GetDuration returns x, y or z depending on where a random roll
        /// falls against the active rule's thresholds.
        /// </summary>
        public Vector3 durations = new Vector3(3f, 3f, 4f);
        /// <summary>
        /// Each rule holds the help count that moves to the next rule (x), and the roll upper
        /// bounds for durations.x (y) and durations.y (z); Initialize replaces whatever was
        /// serialized.
        /// </summary>
        public List<Vector4> showSpeedRules = new List<Vector4>();
        /// <summary>
        /// Chance, from the fourth help on, that the umbrella shown is the broken one; a broken
        /// umbrella is never shown twice in a row.
        /// </summary>
        public float showBadUmbrellaRate = 0.3f;
        public float interval = 2f;
        /// <summary>
        /// Wait between spawns, indexed by _currentRuleIndex, so it needs at least as many entries
        /// as showSpeedRules.
        /// </summary>
        public float[] intervals;
        public int targetCount = 5;
        public Transform[] clouds;
        public GameObject[] rainEffect;
        public Transform[] beneathCloudPoints;
        public Transform[] holePoints;
        public Transform[] outHolePoints;
        public Transform[] outScreenPoints;
        /// <summary>
        /// While true, Generate holds after spawning a mouse until the first valid click clears it.
        /// </summary>
        public bool isNeedGuide = true;
        public ItemPoolWidget pool;
        public GameObject[] cEffects;
        public ParticleSystem InEffect { get; private set; }
        /// <summary>
        /// True while a hint mouse is paused; it freezes the spawn interval timer in Generate.
        /// </summary>
        public bool isHint;


        private List<MouseHoldUmbrellaControl> _mouseList = new List<MouseHoldUmbrellaControl>();

        /// <summary>
        /// Picks which of the two beneath-cloud, out-hole and out-screen points the next mouse
        /// uses; Init sets it to 1 and each spawn toggles it, giving 1, 0, 1, 0.
        /// </summary>
        private int _pathIndex;
        /// <summary>
        /// Round-robin slot in cEffects for the next character effect; wraps to 0 at the end.
        /// </summary>
        private int _cEffectIndex;
        /// <summary>
        /// Clicks on mice not yet holding an umbrella; drives rule changes, broken umbrellas and
        /// the end of spawning.
        /// </summary>
        private int _currentHelpCount;
        private int _currentGetInCount;
        private int _currentRuleIndex;
        private int _mouseCountFlag;

        public Renderer[] wetSpotRenderers;
        private ILRuntime.Redstone.ILRSCoroutine.CoroutineID _generateCor;

        private System.Action _finish;

        private Material[] _wetSpotMats;

        private ILRuntime.Redstone.ILRSCoroutine.CoroutineID _waitToHintCor;
        private MouseHoldUmbrellaControl _hintMouse;

        /// <summary>
        /// True when the previous help showed the broken umbrella, which forces the next help to a
        /// normal one.
        /// </summary>
        private bool _isShowedBadUmbrella;
        private Material _brokenUmMat;
        private bool _isTv;

        protected HelpMouseOpenUmbrellaControl(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
        }

        public void FindOutside(Transform outParent)
        {
        }

        protected override void Initialize()
        {
            base.Initialize();

            showSpeedRules = new List<Vector4>
            {
                new Vector4(2, 0, 0, 1),
                new Vector4(3, 0, 1, 1),
            };

            intervals = new[] { 2f, 1.5f, 2f };

            clouds = new Transform[2];
            rainEffect = new GameObject[2];
            // Clouds are the first two children of this transform and stay hidden until Generate;
            // each rain effect is looked up under its own cloud.
            for (int i = 0; i < clouds.Length; i++)
            {
                clouds[i] = transform.GetChild(i);
                clouds[i].gameObject.SetActive(false);
                rainEffect[i] = FindObject("汉字新字教学@乌云_NOani_0/Point001/Point002/Point003/下雨特效",clouds[i]);
            }

            wetSpotRenderers = new Renderer[2];
            _wetSpotMats = new Material[wetSpotRenderers.Length];
            wetSpotRenderers[0] = FindObject("新字教学-第6课场景-汉字伞-湿草地02", transform).GetComponent<Renderer>();
            wetSpotRenderers[1] = FindObject("新字教学-第6课场景-汉字伞-湿草地01", transform).GetComponent<Renderer>();
            // Renderer.material gives each renderer its own material instance; alpha starts at 0
            // so Generate can fade the wet spots in.
            for (int i = 0; i < wetSpotRenderers.Length; i++)
            {
                _wetSpotMats[i] = wetSpotRenderers[i].material;
                _wetSpotMats[i].SetColor("_Color", new Color(1, 1, 1, 0));
            }

            holePoints = new Transform[2];
            holePoints[0] = FindObject("起始点", transform).transform;
            holePoints[1] = FindObject("终点", transform).transform;

            // LoadMat finishes asynchronously, so _brokenUmMat stays null until then and early
            // mice receive whatever value is current.
            LoadMat();
            var effect = FindObject("终点/尘土效果", transform).GetComponent<EffectHolder>();
            // The dust effect's content loads asynchronously; CheckInEffect later looks for its
            // ParticleSystem.
            EffectManager.LoadAsync(effect.Address, effect.transform, default);

            _isTv = ChineseCharacterUtility.IsTV();

        }
        /// <summary>
        /// Caches the dust ParticleSystem on first success; while the async content is not there
        /// yet it returns false, and the next spawn tries again.
        /// </summary>
        private bool CheckInEffect()
        {
            if (null == InEffect)
            {
                var go = FindObject("终点/尘土效果", transform);
                go.SetActive(true);
                InEffect = go.GetComponentInChildren<ParticleSystem>(true);
                if (null != InEffect)
                {
                    // Stopped with its children so it plays only when a mouse triggers it.
                    InEffect.Stop(true);
                }
            }
            return InEffect != null;
        }

        private async void LoadMat()
        {
            var res = await AppCore.Res.LoadAsync<Material>("z_0x4f1e.seg/material/brokenumbrella.mat", Token);
            // If the widget was disposed or the load failed, the field stays null.
            if (IsDisposed || null == res.Result)
            {
                return;
            }
            _brokenUmMat = res.Result;
        }

        public void Init(System.Action finish,string c)
        {
            _finish = finish;

            // The first mouse therefore uses the index 1 points and gets the small size in
            // Generate.
            _pathIndex = 1;

            beneathCloudPoints = new Transform[2];
            beneathCloudPoints[0] = FindObject("云下点后", transform).transform;
            beneathCloudPoints[1] = FindObject("云下点前", transform).transform;

            outHolePoints = new Transform[2];
            outHolePoints[0] = FindObject("坑前点后", transform).transform;
            outHolePoints[1] = FindObject("坑前点前", transform).transform;

            outScreenPoints = new Transform[2];
            outScreenPoints[0] = FindObject("出去点0", transform).transform;
            outScreenPoints[1] = FindObject("出去点0 (1)", transform).transform;


            var tParent = FindObject("字特效", transform).transform;
            cEffects = new GameObject[tParent.childCount];
            for (int i = 0; i < tParent.childCount; i++)
            {
                cEffects[i] = tParent.GetChild(i).gameObject;
            }
            LoadCharacterEffect(c);

            // The progress bar anchor is 1 unit right and 2 units up from the end hole, projected
            // to screen space and then converted to canvas coordinates.
            var pos = holePoints[1].position + new Vector3(1, 2, 0);
            var camera = AppCore.Facade.GetProxy<SceneCameraProxy>("SceneCameraProxy").SceneCamera;
            var screenPos = camera.WorldToScreenPoint(pos);
            Vector3 canvasPos = AppCore.Facade.GetProxy<ProgressBarProxy>("ProgressBarProxy").ScreenPosToAnchoredPos(screenPos);
            AppCore.Facade.SendNotification("interactionstepcmds_init_progress_bar", canvasPos, "z_0x4f1e.seg/texture/mousemark.png", 5, true);
            AppCore.Facade.SendNotification("interactionstepcmds_init_progress_bar_icon", new Vector2(16, 0), 1.6f);
        }

        /// <summary>
        /// Creates one effect instance per cEffects slot, 100 ms apart, and checks for disposal
        /// after each await so it never builds into a disposed widget.
        /// </summary>
        private async void LoadCharacterEffect(string character)
        {
            var resObj = await AppCore.Res.LoadAsync<GameObject>("_segment#interaction/prefab/charactereffect.prefab", Token);
            if (IsDisposed)
            {
                return;
            }
            for (int i = 0; i < cEffects.Length; i++)
            {
                var effectGo = UnityEngine.GameObject.Instantiate(resObj.Result, cEffects[i].transform);

                var effectWidget = AddWidget<CharacterEffectWidget>(effectGo.transform);
                effectWidget.GetCharacterEffect(character, CharacterEffectType.少位移字);
                effectWidget.SetFaceColor(ColorType.深紫色);
                effectWidget.SetOutLineColor(Color.white);
                ChineseCharacterUtility.ChangeLayer(effectGo.transform, 12);

                await UniTask.Delay(100).SuppressCancellationThrow();
                if (IsDisposed)
                {
                    return;
                }
            }
        }

        public void StartInteraction()
        {
            _generateCor = ChineseCharacterUtility.StartCor(RefSObject, Generate());
            if (_isTv)
            {
                // OnDispose removes this handler again, under the same TV check.
                RemoteControlManager.Caster.Add("HandlePress", OnPress);
            }
        }

        /// <summary>
        /// Each OK press clicks only the first mouse, in spawn order, that isWork and is not yet
        /// holding an umbrella.
        /// </summary>
        private void OnPress(object buttonObj)
        {
            var button = (RemoteControlButton)buttonObj;

            if (button == RemoteControlButton.OK && _mouseList.Count > 0)
            {
                for (int i = 0; i < _mouseList.Count; i++)
                {
                    if (_mouseList[i].isWork && _mouseList[i].isHoldUmbrella == false)
                    {
                        _mouseList[i].OnClick();
                        break;
                    }
                }
            }
        }

        private IEnumerator Generate()
        {
            for (int i = 0; i < clouds.Length; i++)
            {
                clouds[i].gameObject.SetActive(true);
                // From() makes each cloud drop from 3 units above into its placed position, 0.1 s
                // apart.
                clouds[i].DOBlendableMoveBy(Vector3.up * 3, 0.3f).From().SetEase(Ease.OutBack)
                    .SetLink(clouds[i].gameObject);
                rainEffect[i].SetActive(true);
                yield return Coro.Wait(0.1f);
            }
            yield return Coro.Wait(0.2f);

            for (int i = 0; i < _wetSpotMats.Length; i++)
            {
                _wetSpotMats[i].DOFade(1, 0.5f).SetLink(gameObject);
            }
            Audio.Sound.Play("z_0x4f1e.seg/audio/sound/sfxcgxzsan01403.ogg", true);


            pool = AddWidget<ItemPoolWidget>(FindObject("鼠池子", transform).transform);

            AppCore.Facade.SendNotification("scenecameracmds_enable_prop_camera");
            AppCore.Facade.SendNotification("interactionstepcmds_show_progress_bar");

            // The index moves on only once that rain effect has a child; otherwise the loop
            // retries every 0.1 s, so spawning waits until both rain effects are loaded.
            for (int i = 0; i < rainEffect.Length;)
            {
                if (rainEffect[i].transform.childCount > 0)
                {
                    rainEffect[i].GetComponentInChildren<ParticleSystem>().Play();
                    i++;
                }
                else
                {
                    yield return Coro.Wait(0.1f);
                }
            }


            // Runs until OnClickMouse removes this coroutine on reaching targetCount.
            while (true)
            {
                _mouseCountFlag++;
                MouseHoldUmbrellaControl m = pool.GetItemByType<MouseHoldUmbrellaControl>();
                m.SetMat(_brokenUmMat);
                m.isTv = _isTv;
                // Each mouse walks from the start hole, under the cloud on its side, to the point
                // in front of the hole, and is then sent toward holePoints[1].
                Vector3[] pathPoints = new Vector3[]
                {
                    holePoints[0].position,
                    beneathCloudPoints[_pathIndex].position,
                    outHolePoints[_pathIndex].position,
                };
                // OnMouseGetIn serves as both exit callbacks; its isGetIn flag tells them apart.
                m.Init(AppCore.Facade.GetProxy<SceneCameraProxy>("SceneCameraProxy").SceneCamera, pathPoints, GetDuration(), holePoints[1].position, OnClickMouse, OnMouseGetIn, OnMouseGetIn, outScreenPoints[_pathIndex]);
                if (_pathIndex == 1)
                {
                    m.SetSmallSize();
                }

                if (CheckInEffect())
                {
                    m.InEffect = InEffect;
                }

                m.StartPath(false);
                _pathIndex = _pathIndex == 0 ? 1 : 0;
                _mouseList.Add(m);

                if (isNeedGuide)
                {
                    m.isNeedGuide = true;
                    while (isNeedGuide)
                    {
                        yield return null;
                    }
                }

                // The timer advances only while no hint is shown, so a paused hint mouse also
                // delays the next spawn.
                float time = 0;
                while (time < intervals[_currentRuleIndex])
                {
                    if (isHint == false)
                    {
                        time += Time.deltaTime;
                    }
                    yield return null;
                }
            }
        }

        /// <summary>
        /// Example with rule (2,0,0,1): only a roll of exactly 0 passes the y or z bound, so the
        /// result is almost always durations.z = 4; with (3,0,1,1) every roll passes z = 1, so it
        /// is durations.y = 3.
        /// </summary>
        public float GetDuration()
        {
            float rand = Random.Range(0f, 1f);

            Vector4 rule = showSpeedRules[_currentRuleIndex];

            if (rand <= rule.y)
            {
                return durations.x;
            }
            else if (rand <= rule.z)
            {
                return durations.y;
            }
            else
            {
                return durations.z;
            }
        }

        /// <summary>
        /// Each click cancels and, off TV, restarts the 5 second hint timer, and removes any shown
        /// guide.
        /// </summary>
        void OnClickMouse(MouseHoldUmbrellaControl m)
        {
            if (_waitToHintCor != null)
            {
                ChineseCharacterUtility.RemoveCor(_waitToHintCor);
            }

            AppCore.Facade.SendNotification("guidecmds_hide_guide");

            isHint = false;
            if (_hintMouse != null)
            {
                // A paused hint mouse that was not the one clicked starts walking again.
                if (_hintMouse != m)
                {
                    _hintMouse.isPause = false;
                    _hintMouse.PlayWalk();
                }
                _hintMouse = null;
            }

            if (!_isTv)
            {
                _waitToHintCor = ChineseCharacterUtility.StartCor(RefSObject, WaitToStartHint());
            }

            m.StopClickCallback();
            m.SetInteractable(false);

            // Clicking a mouse that already holds an umbrella only hides it and does not count as
            // a help.
            if (m.isHoldUmbrella)
            {
                m.PlayHideUmbrella();
                return;
            }

            if (isNeedGuide)
            {
                isNeedGuide = false;
                m.isNeedGuide = false;
            }

            // Toggling the object off and on restarts the effect at 1.75 units above the clicked
            // mouse.
            cEffects[_cEffectIndex].gameObject.SetActive(false);
            cEffects[_cEffectIndex].transform.position = m.Mouse.position + Vector3.up * 1.75f;
            cEffects[_cEffectIndex].gameObject.SetActive(true);
            _cEffectIndex++;
            if (_cEffectIndex >= cEffects.Length)
            {
                _cEffectIndex = 0;
            }
            AppCore.Facade.SendNotification("characterlearningcmds_play_character_pronunciation");

            // Counts 0 to 2 always give a normal umbrella, so a broken one can first appear on the
            // fourth help.
            if (_currentHelpCount > 2)
            {
                if (_isShowedBadUmbrella)
                {
                    m.PlayHoldUmbrella(false);
                    _isShowedBadUmbrella = false;
                }
                else
                {
                    _isShowedBadUmbrella = Random.Range(0, 1f) <= showBadUmbrellaRate;
                    m.PlayHoldUmbrella(_isShowedBadUmbrella);
                }
            }
            else
            {
                m.PlayHoldUmbrella(false);
            }

            _currentHelpCount++;
            // At targetCount, spawning stops and the rule check is skipped; mice already walking
            // still finish their paths.
            if (_currentHelpCount >= targetCount)
            {
                ChineseCharacterUtility.RemoveCor(_generateCor);
                return;
            }
            // Example with rules x = 2 and 3: after the second help the index goes to 1, and it
            // stays on the last rule after that.
            if (_currentHelpCount >= showSpeedRules[_currentRuleIndex].x)
            {
                if (_currentRuleIndex < showSpeedRules.Count - 1)
                {
                    _currentRuleIndex++;
                }
            }
        }

        /// <summary>
        /// Returns the mouse to the pool; once the list is empty after targetCount, the clouds, wet
        /// spots and rain are removed and the finish callback runs before this mouse's get-in is
        /// counted.
        /// </summary>
        void OnMouseGetIn(MouseHoldUmbrellaControl m, bool isGetIn)
        {
            m.Recycle();
            _mouseList.Remove(m);


            if (_mouseList.Count == 0 && _currentHelpCount >= targetCount)
            {
                if (_waitToHintCor != null)
                {
                    ChineseCharacterUtility.RemoveCor(_waitToHintCor);
                }

                for (int i = 0; i < clouds.Length; i++)
                {
                    _wetSpotMats[i].DOFade(0, 0.3f).SetLink(gameObject);
                    Transform cloud = clouds[i];
                    // The cloud rises 3 units and is hidden only when the tween completes.
                    cloud.DOBlendableMoveBy(Vector3.up * 3, 0.3f).SetEase(Ease.InBack)
                        .SetLink(cloud.gameObject).OnComplete(() =>
                        {
                            cloud.gameObject.SetActive(false);
                        });
                    rainEffect[i].SetActive(false);
                }

                Audio.Sound.GetInfo("z_0x4f1e.seg/audio/sound/sfxcgxzsan01403.ogg")?.Stop(false,true);

                AppCore.Facade.SendNotification("scenecameracmds_disable_prop_camera");
                _finish();
            }


            if (isGetIn)
            {
                _currentGetInCount++;
                AppCore.Facade.SendNotification("interactionstepcmds_upprecent_progress_bar");
            }
        }

        /// <summary>
        /// Waits 5 seconds, then each frame picks the first mouse that is walking, has no umbrella
        /// and is neither panicked nor out of control; it pauses that mouse, shows the click guide
        /// near it and plays the prompt voice.
        /// </summary>
        private IEnumerator WaitToStartHint()
        {
            yield return Coro.Wait(5f);
            _hintMouse = null;

            while (_hintMouse == null)
            {
                yield return null;
                for (int i = 0; i < _mouseList.Count; i++)
                {
                    if (_mouseList[i].isWalking && !_mouseList[i].isHoldUmbrella && !_mouseList[i].isPanic && !_mouseList[i].isOutOfControl)
                    {
                        _hintMouse = _mouseList[i];
                        break;
                    }
                }
            }

            isHint = true;
            _hintMouse.isPause = true;
            _hintMouse.PlayIdle();

            AppCore.Facade.SendNotification("guidecmds_show_click_guide", _hintMouse.Mouse.position + new Vector3(-0.1f, 0.2f, 0f));
            Audio.Voice.Play("z_0x4f1e.seg/audio/voice/vxzsan003.ogg",false);
            if (_mouseList.Count == 1)
            {
                Audio.Sound.GetInfo("z_0x4f1e.seg/audio/sound/sfxcgxzsan01401.ogg")?.Stop(false, true);
            }
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            // Turns the prop camera off even when the round ended early.
            AppCore.Facade.SendNotification("scenecameracmds_disable_prop_camera");
            if (_isTv)
            {
                RemoteControlManager.Caster.Remove("HandlePress", OnPress);
            }
        }
    }
}
