/*
 * Runs a rope-swing catching game. Update swings the rope root back and forth around its z axis,
 * and a screen press or a TV OK/Back button stretches the rope so the trigger at its tip can hit
 * one of six fruits spawned at shuffled points. A hit cancels the stretch, plays a bounce and hit
 * effect, and hauls the fruit back. The fruit then flies into the basket and a slot picked by its
 * type, and the rope swings again; a miss retracts the rope and can slow the swing. The flags
 * _isPause (rope swinging) and _isClick (press accepted) gate these phases, and the sixth
 * harvested fruit ends the game and runs the callback given to Init, which must be called before
 * StartGame.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using App.Main;
using Babybus.CodingTools;
using Babybus.Evo.RemoteControl;
using DG.Tweening;
using Hotfix.ChineseCharacter;
using ILRuntime.Redstone;
using UnityEngine;
using static XPI.Res;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x4e0b
{
    /// <summary>
    /// Initialize reads Baskets and TriggerObj, so InitFinder must have resolved them before it
    /// runs.
    /// </summary>
    public class Xia_GameController : BaseWidgetWithSObject
    {
        /// <summary>
        /// Second child of the rope root; its Y scale is what stretches and retracts the rope.
        /// </summary>
        public Transform RopeTf { get; private set; }
        public Transform RopeMainTf { get; private set; }
        public GameObject CharacterEffect { get; private set; }
        public Transform CameraPoint { get; private set; }
        public Transform GuidePos { get; private set; }
        public Transform Parent { get; private set; }
        public GameObject EffectObj { get; private set; }
        public GameObject TriggerObj { get; private set; }
        public Transform Target { get; private set; }
        public Transform Baskets { get; private set; }
        public Transform RoleTf { get; private set; }
        public Transform FollowTarget { get; private set; }
        /// <summary>
        /// Moved onto FollowTarget every frame, carrying the trigger, the hit effect and the fruit
        /// parent that hang under it.
        /// </summary>
        public Transform HeadTf { get; private set; } //绳子上的根部

        private GameObject[] _prefabs; //预制体
        private Transform[] _posArray; //水果出生位置集
        private Transform[] _positions; //篮子的位置集
        /// <summary>
        /// Fruits still waiting to be caught; OnCatch removes them and Shake picks from them.
        /// </summary>
        private List<GameObject> _creatFruitLists; //生成水果的list
        private Xia_Role _roleCtrl;


        private GameObject _characterEffect;
        private BoxCollider _triggerObjCollider;

        /// <summary>
        /// Harvest increments this before the fruit flies; MoveCatch ends the game when it reads 6.
        /// </summary>
        private int _succeedCount; //完成场景的数量
        /// <summary>
        /// Slot counters are pre-incremented before indexing _positions: this one starts at 0, and
        /// _enterCountP is set to 2 in Initialize.
        /// </summary>
        private int _enterCountQ; //葡萄
        private int _enterCountP; //苹果
        /// <summary>
        /// Set at game end to 1 or -1, choosing which half of the rotation range the rope must
        /// reach before Update stops it.
        /// </summary>
        private int _flag; //正反向效验
        /// <summary>
        /// Swing rate in degrees per second: 30 normally, 20 once two misses are outstanding.
        /// </summary>
        private int _speed; //速度
        /// <summary>
        /// +1 or -1, the sign of the rotation applied in Update.
        /// </summary>
        private int _distance; //方向
        /// <summary>
        /// Misses minus catches; StretchRope raises it and HaulBack lowers it, floored at 0.
        /// </summary>
        private int _wrongCount;

        private bool _isGameOver; //是否已经抓完所有水果
        private bool _isPause; //绳子是否摇晃 true 摇晃 false 静止
        private bool _isClick; //是否下屏有效 true 有效 false 无效 下屏到结束动画这段时间无效

        /// <summary>
        /// Holds the stretch tween so OnCatch can kill it before its OnComplete treats the press as
        /// a miss.
        /// </summary>
        private Tween _tweens;
        private Action _finishFunction;
        private ILRuntime.Redstone.ILRSCoroutine.CoroutineID _guideCor;

        //特效的材质以及贴图
        private Material _effectMat; //材质
        /// <summary>
        /// Index 0 is filled lazily in PlayScale from the material's own texture; indices 1 and 2
        /// are filled by LoadEffectTexture.
        /// </summary>
        private Texture[] _effectTextures; //贴图


        protected Xia_GameController(Transform transform) : base(transform)
        {
        }

        /// <summary>
        /// Finds the guide point, character holder and camera point under this widget, then the
        /// rest under the parent.
        /// </summary>
        protected override void InitFinder()
        {
            base.InitFinder();
            GuidePos = BaseView.FindObject("GuidePostion", transform).transform;
            CharacterEffect = BaseView.FindObject("字", transform);
            CameraPoint = BaseView.FindObject("游戏镜头", transform).transform;
            /*---------根据父级下找不同游戏父级下的物体---------*/
            FindOutside(transform.parent);
        }

        /// <summary>
        /// Resolves the objects that sit under outParent's PageItems rather than under this widget.
        /// RopeTf is taken by child index, so the order of the rope root's children matters.
        /// </summary>
        public void FindOutside(Transform outParent)
        {
            RoleTf = BaseView.FindObject("PageItems/汉字新字教学@新男孩2_蓝衣_NOani_0", outParent).transform;
            Baskets = BaseView.FindObject("PageItems/篮子", outParent).transform;
            Target = BaseView.FindObject("新汉字-新字教学-第10课场景-汉字上下-箩筐/目标", Baskets).transform;
            RopeMainTf = BaseView.FindObject("PageItems/汉字新字教学@男童_汉字-下_伸绳子_dj/绳子整体", outParent).transform;
            RopeTf = RopeMainTf.GetChild(1);
            HeadTf = BaseView.FindObject("下字", RopeMainTf).transform; //绳子上的根部
            Parent = BaseView.FindObject("粽子父物体", HeadTf).transform;
            EffectObj = BaseView.FindObject("插中水果特效", HeadTf);
            TriggerObj = BaseView.FindObject("新汉字-新字教学-第10课场景-汉字上下-字", HeadTf);
            FollowTarget = BaseView.FindObject("绳子拉伸部分/新汉字-新字教学-第10课场景-汉字上下-绳子直线/FollowPoint", RopeMainTf)
                .transform;
        }

        protected override void Initialize()
        {
            base.Initialize();
            // Starting direction -1 and 30 degrees per second; _enterCountP = 2 puts the first
            // non-葡萄, non-西瓜 fruit in slot 3.
            _distance = -1;
            _speed = 30;
            _enterCountP = 2;
            // Entry i spawns at _posArray[i]. Children 3, 4 and 5 are reused, so child 3 spawns
            // three times, child 5 twice and child 4 once.
            _prefabs = new GameObject[6] { transform.GetChild(3).gameObject, transform.GetChild(4).gameObject, transform.GetChild(5).gameObject, transform.GetChild(5).gameObject, transform.GetChild(3).gameObject, transform.GetChild(3).gameObject };
            // Spawn points come from child 1; Creat indexes the first six after shuffling, so at
            // least six are needed.
            var pos = transform.GetChild(1);
            int count = pos.childCount;
            _posArray = new Transform[count];
            for (int i = 0; i < count; i++)
            {
                _posArray[i] = pos.GetChild(i);
            }

            // Slots skip the first child of the basket's child 0; with 8 children there,
            // _positions gets 7 entries, starting at the second child.
            var pos1 = Baskets.GetChild(0);
            int count1 = pos1.childCount - 1;
            _positions = new Transform[count1];
            for (int i = 0; i < count1; i++)
            {
                _positions[i] = pos1.GetChild(i + 1);
            }

            _creatFruitLists = new List<GameObject>();
            _triggerObjCollider = TriggerObj.GetComponent<BoxCollider>();
            gameObject.HandleUpdateEvent(Update);
            TriggerObj.HandleOnTriggerEnterEvent(OnTriggerEnter);
            // Role widget driving the Speak, Idle, In and Back animations used across the game.
            _roleCtrl = AddWidget<Xia_Role>(RoleTf);
        }

        /// <summary>
        /// Runs the base disposal first; if the Unity object is already destroyed, unhooking is
        /// skipped.
        /// </summary>
        protected override void OnDispose()
        {
            base.OnDispose();
            if (null == gameObject)
            {
                return;
            }

            TVListenSwitch(false);
            gameObject.UnHandleUpdateEvent(Update);
            TriggerObj.UnHandleOnTriggerEnterEvent(OnTriggerEnter);
        }

        /// <summary>
        /// Stores the end-of-game callback and prepares the character effect and hit-effect
        /// textures that the catch path uses later.
        /// </summary>
        public void Init(string character, Action finishFunction)
        {
            _finishFunction = finishFunction;
            LoadCharacterEffect(character);
            LoadEffectTexture();
        }

        public void StartGame()
        {
            // The rope swings at once, but presses are ignored because _isClick stays false until
            // the 5.4 s callback below.
            _isPause = true;
            AppCore.Facade.SendNotification("scenecameracmds_move_to_point", CameraPoint);
            ChineseCharacterUtility.StartCor(RefSObject, Creat());
            _roleCtrl.Speak();
            // The role returns to idle 0.3 s after the intro voice ends.
            ChineseCharacterUtility.Invoke(RefSObject, () =>
            {
                _roleCtrl.Idle();
            }, Audio.Voice.Play("z_0x4e0b.seg/audio/voice/vxzxia001.ogg").Length + 0.3f);
            // After 5.4 s it enables screen-down input, TV input, the repeating guide and the
            // click hint, then allows presses.
            ChineseCharacterUtility.Invoke(RefSObject, () =>
            {
                AppCore.UI.Show(UIs.FrmScreenDownCheck);
                AppCore.Facade.SendNotification("screendowncmds_register_down_screen_event");
                TVListenSwitch(true);
                StartGuide();
                AppCore.Facade.SendNotification("guidecmds_show_click_guide", GuidePos.position);
                _isPause = true; //绳子可以活动
                _isClick = true; //下屏有效
            }, 5.4f);
        }

        #region 引导相关

        /// <summary>
        /// Keeps the coroutine id so StopGuide can cancel it; each press stops the guide and each
        /// miss restarts it.
        /// </summary>
        private void StartGuide()
        {
            _guideCor = ChineseCharacterUtility.StartCor(RefSObject, GuideCor());
        }

        private void StopGuide()
        {
            ChineseCharacterUtility.RemoveCor(_guideCor);
        }
        #endregion

        private void LoadCharacterEffect(string character)
        {
            // The holder is activated, and the instantiated effect is hidden at the end until
            // ShowCharacterEffect places it.
            CharacterEffect.SetActive(true);

            var prefabHolder = AppCore.Res.Load<GameObject>("_segment#interaction/prefab/charactereffect.prefab").Result;
            _characterEffect = GameObject.Instantiate<GameObject>(prefabHolder, CharacterEffect.transform);

            var characterEffectWidget = AddWidget<CharacterEffectWidget>(_characterEffect.transform);
            characterEffectWidget.GetCharacterEffect(character, CharacterEffectType.少位移字);
            characterEffectWidget.SetFaceColor(ColorType.粉色);
            characterEffectWidget.SetOutLineColor(Color.white);

            _characterEffect.transform.localScale = Vector3.one * 0.7f; //刚好紧挨角色的大小

            _characterEffect.SetActive(false);
        }

        /// <summary>
        /// The array is created before the first await, so PlayScale can write index 0 at once;
        /// entries 1 and 2 stay null until their loads finish.
        /// </summary>
        private async void LoadEffectTexture()
        {
            EffectManager.HideHolders(EffectObj.name, EffectObj); //特效加载

            _effectTextures = new Texture[3];

            var texture_apple = await AppCore.Res.LoadAsync<Texture>("z_0x4e0b.seg/texture/2eff_lizi29.png", Token);
            _effectTextures[1] = texture_apple.Result;
            var texture_water = await AppCore.Res.LoadAsync<Texture>("z_0x4e0b.seg/texture/2eff_lizi37_01.png", Token);
            _effectTextures[2] = texture_water.Result;
        }

        //绳子上字体的trigger检测碰撞
        private void OnTriggerEnter(object obj)
        {
            // The event argument is the Collider that entered the rope tip's trigger.
            OnCatch(((Collider)obj).gameObject);
            Audio.Sound.Play("z_0x4e0b.seg/audio/sound/sfxcgxzxia08301.ogg", false);
        }


        /// <summary>
        /// 生成水果
        /// </summary>
        /// <returns></returns>
        private IEnumerator Creat()
        {
            // Shuffles the spawn points so the six fruits land in a different layout each run.
            ChineseCharacterUtility.OutOfOrder(_posArray);
            Vector3 rot = new Vector3(90, 0, -90);
            for (int i = 0; i < 6; i++)
            {
                yield return Coro.Wait(0.1f);
                var game_object = GameObject.Instantiate<GameObject>(_prefabs[i], _posArray[i]);
                game_object.SetActive(false);
                // Each fruit pops in from zero scale to 1.4 for 西瓜 or 1.1 otherwise, the same
                // scales PlayScale's bounce ends on.
                game_object.transform.localScale = Vector3.zero;
                // A zero-length looping rotate linked to the fruit sets its inner child, the one
                // OnCatch hides, to rot.
                game_object.transform.GetChild(0).GetChild(0).DORotate(rot, 0, RotateMode.Fast).SetLoops(-1)
                    .SetLink(game_object);
                game_object.SetActive(true);
                if (game_object.name.Contains("西瓜"))
                {
                    game_object.transform.DOScale(1.4f, 0.2f).SetLink(game_object);
                }
                else
                {
                    game_object.transform.DOScale(1.1f, 0.2f).SetLink(game_object);
                }

                // Appending the spawn point's name keeps the fruit names distinct when the point
                // names differ, which OnCatch relies on to find the fruit in the list.
                game_object.name += _posArray[i].name;
                RotateFunction(game_object);
                _creatFruitLists.Add(game_object);
            }
        }

        /// <summary>
        /// 旋转方法
        /// </summary>
        /// <param name="obj"></param>
        private void RotateFunction(GameObject obj)
        {
            // The integer Range excludes its max, so the tilt is -15 to 15 degrees.
            var angle = UnityEngine.Random.Range(-15, 16);
            obj.transform.localEulerAngles = new Vector3(0, 180, angle);

            if (obj.name.Contains("葡萄"))
            {
                // 葡萄 is shifted down and tipped -18° on x, and 西瓜 is raised; the others stay at
                // the spawn point's origin.
                obj.transform.localPosition = new Vector3(0, -0.205f, 0);
                obj.transform.localEulerAngles = new Vector3(-18, 180, angle);
            }
            else if (obj.name.Contains("西瓜"))
            {
                obj.transform.localPosition = new Vector3(0, 0.1f, 0);
            }
        }


        /// <summary>
        /// 引导,每五秒引导一次
        /// </summary>
        /// <returns></returns>
        IEnumerator GuideCor()
        {
            // After the prompt voice, it waits 5 s, shakes a random fruit and replays the prompt,
            // repeating until the game ends.
            yield return Coro.Wait(Audio.Voice.Play("z_0x4e0b.seg/audio/voice/vxzxia003.ogg").Length);
            while (!_isGameOver)
            {
                yield return Coro.Wait(5);
                Shake();
                yield return Coro.Wait(Audio.Voice.Play("z_0x4e0b.seg/audio/voice/vxzxia003.ogg").Length);
            }
        }


        private void Shake()
        {
            Transform tf = _creatFruitLists.GetRandom().transform;
            if (tf != null)
            {
                Vector3 startpos = tf.localEulerAngles;
                // The fruit snaps to +15° in 0.05 s, then swings between -15° and +15° three times
                // in 0.1 s legs, and is restored to its saved angle.
                tf.DOLocalRotate(new Vector3(0, 180, 15), 0.05f, RotateMode.Fast).SetLink(tf.gameObject).OnComplete(
                    () =>
                    {
                        tf.DOLocalRotate(new Vector3(0, 180, -15), 0.1f, RotateMode.Fast).SetLink(tf.gameObject)
                            .SetLoops(3, LoopType.Yoyo).OnComplete(() =>
                            {
                                tf.localEulerAngles = startpos;
                            });
                    });
            }
        }

        private void Update()
        {
            // Keeps the rope tip's subtree pinned to the stretching rope's follow point before any
            // swing logic.
            HeadTf.position = FollowTarget.position;
            Vector3 angle = RopeMainTf.transform.localEulerAngles;
            // Once the game is over, the rope keeps swinging until it reaches the half chosen by
            // _flag, then clearing _isPause stops it and later frames return early.
            if (_isGameOver)
            {
                if (!_isPause)
                {
                    return;
                }

                if (_flag == 1)
                {
                    if (angle.z <= 180)
                    {
                        angle = new Vector3(angle.x, angle.y, 0);
                        _isPause = false;
                    }
                }
                else if (_flag == -1)
                {
                    if (angle.z >= 180)
                    {
                        angle = new Vector3(angle.x, angle.y, 0);
                        _isPause = false;
                    }
                }
            }

            if (_isPause)
            {
                // Between 180 and 300 the rope turns positive, up through 360 which wraps to 0;
                // between 60 and 180 it turns negative. In the 300–360 and 0–60 zones the
                // direction is kept, so the swing spans about 300° through 0° to 60°.
                if (angle.z < 300 && angle.z > 180)
                {
                    _distance = 1;
                }
                else if (angle.z > 60 && angle.z < 180)
                {
                    _distance = -1;
                }

                // At 30°/s and a 0.016 s frame, the rope turns about 0.48° per frame.
                RopeMainTf.transform.Rotate(Vector3.forward * Time.deltaTime * _distance * _speed);
            }
        }


        /// <summary>
        /// Called as each harvested fruit reaches the basket, restoring swinging and press input;
        /// the sixth fruit instead blocks input and starts the ending.
        /// </summary>
        private void MoveCatch()
        {
            _isClick = true;
            _isPause = true;
            _roleCtrl.Idle();
            if (_succeedCount == 6)
            {
                _roleCtrl.Speak();
                AppCore.UI.Hide(UIs.FrmScreenDownCheck);
                _isGameOver = true;
                _isClick = false;
                // A z above 180 on this widget's own transform gives _flag = 1, otherwise -1.
                if (transform.localEulerAngles.z > 180)
                {
                    _flag = 1;
                }
                else
                {
                    _flag = -1;
                }

                // After the closing voice plus 0.3 s, the role idles and the finish effect shows;
                // 1 s later the Init callback runs. The sequence is linked to gameObject, so it
                // dies with the widget.
                DOTween.Sequence().AppendInterval(Audio.Voice.Play("z_0x4e0b.seg/audio/voice/vxzxia002.ogg").Length + 0.3f)
                    .AppendCallback(() =>
                    {
                        _roleCtrl.Idle();
                        AppCore.Facade.SendNotification("characterlearningcmds_show_finish_effect");
                    })
                    .AppendInterval(1f).AppendCallback(() => { _finishFunction?.Invoke(); }).SetLink(gameObject);
            }
        }

        /// <summary>
        /// Shared entry for screen presses and TV buttons; it is ignored while a stretch is in
        /// flight or after the game ends.
        /// </summary>
        public void DownScreen()
        {
            if (!_isClick)
            {
                return;
            }

            if (_isGameOver)
            {
                return;
            }

            StopGuide();
            _isPause = false;
            AppCore.Facade.SendNotification("guidecmds_hide_guide");
            StretchRope();
            // Input stays blocked until the rope retracts after a miss or a caught fruit reaches
            // the basket.
            _isClick = false;
        }

        private void StretchRope()
        {
            _roleCtrl.In();
            Audio.Sound.Play("z_0x4e0b.seg/audio/sound/sfxcgxzxia08302.ogg", false);
            // Extends in 1 s to 2.3, then retracts in 0.5 s to 0.6. This OnComplete runs only when
            // no catch killed _tweens first, so it is the miss path.
            _tweens = RopeTf.DOScaleY(2.3f, 1f).SetLink(RopeTf.gameObject).OnComplete(() =>
            {
                _roleCtrl.Back();
                Audio.Sound.Play("z_0x4e0b.seg/audio/sound/sfxcgxzxia08302.ogg", false);
                RopeTf.DOScaleY(0.6f, 0.5f).SetLink(RopeTf.gameObject).OnComplete(() =>
                {
                    //收回的时间里增加难度
                    _wrongCount++;
                    // Starting from 0, two misses in a row give _wrongCount 2 and drop the speed
                    // to 20.
                    if (_wrongCount >= 2)
                    {
                        _speed = 20;
                    }

                    _isClick = true;
                    _isPause = true;
                    _roleCtrl.Idle();
                    StartGuide();
                });
            });
        }

        private void HaulBack(Action action)
        {
            //这里的收是接下水果时  其实也是在1s里面收回来的
            _wrongCount--;
            if (_wrongCount <= 0)
            {
                _wrongCount = 0;
                _speed = 30;
            }

            _roleCtrl.Back();
            Audio.Sound.Play("z_0x4e0b.seg/audio/sound/sfxcgxzxia08302.ogg", false);
            RopeTf.DOScaleY(0.6f, 0.5f).SetLink(RopeTf.gameObject)
                .OnComplete(() => { action?.Invoke(); });
        }

        private void ShowCharacterEffect(Vector3 pos)
        {
            pos.x += 0.3f;
            pos.y += 0.3f;
            _characterEffect.transform.position = pos;
            // Toggling off then on makes the effect's enable logic run again even when it is
            // already showing.
            _characterEffect.SetActive(false);
            _characterEffect.SetActive(true);
            AppCore.Facade.SendNotification("characterlearningcmds_play_character_pronunciation");
        }


        private void OnCatch(GameObject obj)
        {
            _tweens.Kill();
            obj.transform.GetChild(0).GetChild(0).gameObject.SetActive(false);
            // Looks the fruit up by name, since the collider's object may not be the listed
            // instance itself.
            _creatFruitLists.Remove(_creatFruitLists.Find(x => x.name == obj.name));
            ShowCharacterEffect(obj.transform.position); //插中显示角色和笔顺
            _triggerObjCollider.enabled = false; //先让这个碰撞体失效，延迟1秒再让他生效
            // After the bounce, the fruit is attached to the rope tip, hauled back and harvested;
            // the trigger is re-enabled 1 s after the bounce ends.
            PlayScale(obj, () =>
            {
                obj.transform.SetParent(Parent);
                obj.transform.localPosition = Vector3.zero;
                HaulBack(() =>
                {
                    Harvest(obj.gameObject);
                });
                ChineseCharacterUtility.Invoke(RefSObject,
                    () => { _triggerObjCollider.enabled = true; }, 1);
            });
        }

        private void PlayScale(GameObject obj, Action action)
        {
            if (_effectMat == null)
            {
                // Renderer.material gives this renderer its own material instance, cached on first
                // use along with its original texture in slot 0.
                _effectMat = EffectObj.transform.GetChild(0).GetChild(0).GetChild(0).GetComponent<Renderer>().material;
                _effectTextures[0] = _effectMat.mainTexture; //默认苹果的贴图
            }

            // 西瓜 uses texture 1, 葡萄 texture 2 and 苹果 texture 0. A name containing none of these
            // starts no sequence, so action is not called for it.
            if (obj.name.Contains("西瓜"))
            {
                _effectMat.SetTexture("_MainTex", _effectTextures[1]);
                DOTween.Sequence().SetLink(obj).Append(obj.transform.DOScale(1.5f, 0.2f).SetLink(obj))
                    .Append(obj.transform.DOScale(1.3f, 0.2f).SetLink(obj))
                    .Append(obj.transform.DOScale(1.4f, 0.2f).SetLink(obj)).OnComplete(() =>
                    {
                        action?.Invoke();
                    });
            }
            else if (obj.name.Contains("葡萄"))
            {
                _effectMat.SetTexture("_MainTex", _effectTextures[2]);
                DOTween.Sequence().SetLink(obj).Append(obj.transform.DOScale(1.2f, 0.2f).SetLink(obj))
                    .Append(obj.transform.DOScale(0.8f, 0.2f).SetLink(obj))
                    .Append(obj.transform.DOScale(1.1f, 0.2f).SetLink(obj)).OnComplete(() =>
                    {
                        action?.Invoke();
                    });
            }
            else if (obj.name.Contains("苹果"))
            {
                _effectMat.SetTexture("_MainTex", _effectTextures[0]); //默认苹果的贴图
                DOTween.Sequence().SetLink(obj).Append(obj.transform.DOScale(1.2f, 0.2f).SetLink(obj))
                    .Append(obj.transform.DOScale(0.8f, 0.2f).SetLink(obj))
                    .Append(obj.transform.DOScale(1.1f, 0.2f).SetLink(obj)).OnComplete(() =>
                    {
                        action?.Invoke();
                    });
            }

            // Hiding and then showing restarts the hit effect for each catch.
            EffectManager.HideHolders(EffectObj.name, EffectObj);
            EffectManager.ShowHolders(EffectObj.name, EffectObj);
        }


        /// <summary>
        /// 下水果
        /// </summary>
        private void Harvest(GameObject obj)
        {
            // Reparents the fruit to the basket target and removes its Rigidbody before shrinking
            // it to its basket size.
            obj.transform.SetParent(Target);
            GameObject.Destroy(obj.GetComponent<Rigidbody>());
            if (obj.name.Contains("苹果"))
            {
                obj.transform.DOScale(0.8f, 0.5f).SetLink(obj);
            }
            else if (obj.name.Contains("西瓜"))
            {
                obj.transform.DOScale(1.2f, 0.5f).SetLink(obj);
            }
            else
            {
                obj.transform.DOScale(0.8f, 0.5f).SetLink(obj);
            }

            _succeedCount++;
            Audio.Sound.Play("z_0x4e0b.seg/audio/sound/sfxcgxzxia08303.ogg", false);
            EffectManager.HideHolders("通用道具拖尾01", obj);
            EffectManager.ShowHolders("通用道具拖尾01", obj);
            // Flies the fruit on a curve to Target over 0.5 s, with a trail that is hidden on
            // arrival before Move seats it.
            CurveMover.Move(obj, Target.position, 0.5f, () =>
            {
                EffectManager.HideHolders("通用道具拖尾01", obj);
                Move(obj);
            }, 0.99f, Ease.Linear, false, false);
        }

        private void Move(GameObject obj)
        {
            // Input and swinging are restored as soon as the fruit arrives, while it is still
            // sliding into its slot.
            MoveCatch();
            // 西瓜 goes to slot 0, 葡萄 to slots from 1, and others to slots from 3; for example, the
            // second 葡萄 lands in _positions[2] and the third other fruit in _positions[5].
            if (obj.name.Contains("西瓜"))
            {
                obj.transform.localEulerAngles = Vector3.zero;
                obj.transform.DOMove(_positions[0].position, 0.2f).SetLink(obj).OnComplete(() =>
                {
                    ScaleChange(Baskets);
                });
            }
            else if (obj.name.Contains("葡萄"))
            {
                _enterCountQ++;
                obj.transform.DOLocalRotate(new Vector3(0, 0, 90), 0.2f, RotateMode.Fast).SetLink(obj);
                obj.transform.DOMove(_positions[_enterCountQ].position, 0.2f).SetLink(obj).OnComplete(() =>
                {
                    ScaleChange(Baskets);
                });
            }
            else
            {
                _enterCountP++;
                obj.transform.DOMove(_positions[_enterCountP].position, 0.2f).SetLink(obj).OnComplete(() =>
                {
                    ScaleChange(Baskets);
                });
            }
        }

        //篮子的放大动效
        private void ScaleChange(Transform tf)
        {
            // Pulses the basket to 1.2 and back to 1 over 0.4 s for each fruit placed.
            tf.DOScale(1.2f, 0.2f).SetLink(tf.gameObject).OnComplete(() =>
            {
                tf.DOScale(1, 0.2f).SetLink(tf.gameObject);
            });
        }

        #region tv遥控器相关

        private void OnPressTVButton(object buttonObject)
        {
            // Buttons are acted on only while the default remote-control manifest is current.
            if (RemoteControlManager.CurrentManifest.key != TVRemoteProxy.DefaultManifestName)
            {
                return;
            }

            var button = (RemoteControlButton)buttonObject;
            if (button == RemoteControlButton.Back || button == RemoteControlButton.OK)
            {
                DownScreen();
            }
        }

        private void TVListenSwitch(bool enable)
        {
            // Does nothing off TV. It is enabled in StartGame's delayed callback and disabled on
            // dispose with the same handler, so the pair must stay matched.
            if (!Hotfix.ChineseCharacter.ChineseCharacterUtility.IsTV())
            {
                return;
            }

            if (enable)
            {
                RemoteControlManager.Caster.Add("HandlePress", OnPressTVButton);
            }
            else
            {
                RemoteControlManager.Caster.Remove("HandlePress", OnPressTVButton);
            }
        }

        #endregion
    }
}
