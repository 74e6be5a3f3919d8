/*
 * Runs a pair-matching game with shoes. MoveCabinet animates the cabinet into place and collects
 * every child BoxCollider as a shoe template. SetCharacter stores the effect and text used on a
 * match. Init picks a layout row by progress, spawns two clones of one template for each entry,
 * then enables clicks and starts guidance. Each shoe press returns through ClickCallBack, which
 * handles presses in twos: the first is remembered and the second is compared by type. A match
 * plays feedback, animates the line effect and then hands the pair to the caller. A mismatch
 * resets both shoes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Babybus.Evo.Gestures;
using Babybus.Evo.RemoteControl;
using DG.Tweening;
using Hotfix.ChineseCharacter;
using ILRuntime.Redstone;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x53cc
{
    /// <summary>
    /// 鞋柜控制器
    /// </summary>
    public class ShoeCabinetController_040 : BaseWidgetWithSObject
    {
        public Transform ShoeCabinetTrans { get; private set; }
        public Transform ShoeCabinetShadowTrans { get; private set; }
        public GameObject LineEffect { get; private set; }
        [Header("鞋子生成间隔")]
        public float intervalTime = 0.5f;//鞋子生成间隔时间

        public ShoeController_040[] shoes;//鞋子
        /// <summary>
        /// True while no shoe is waiting for a partner. Every press flips it.
        /// </summary>
        private bool _isSingleClick = true;
        /// <summary>
        /// Stays true until the first correct match. While it is true, a finger guide is shown and
        /// presses do not restart the hint.
        /// </summary>
        private bool _isFirstGuidance = true;
        /// <summary>
        /// Filled by MoveCabinet, which must run before Init; otherwise InstanceShoes has no
        /// templates to index.
        /// </summary>
        public BoxCollider[] shoesGameObject;//预设物
        /// <summary>
        /// Each PosData is one layout. Each Vector4 is one pair: (x, y) is the grid cell of the
        /// first shoe and (z, w) the cell of the second.
        /// </summary>
        public List<PosData> data;//数据
        private List<Vector4> _currentData;//当前数据
        /// <summary>
        /// Counts the matches in the current round and chooses the voice clip for the next one.
        /// </summary>
        private int _correctNum;
        private int _tempRandomNum;//临时随机值
        /// <summary>
        /// The type of the first shoe of the pending pair, compared against the second press.
        /// </summary>
        private int _lastClickShoe;//上个点击的鞋子

        private ShoeController_040 _tempShoe;//临时缓存
        /// <summary>
        /// Spawned shoes in spawn order, so indices 2k and 2k+1 are always one pair. ShakeGuidance,
        /// Finger and OnPressEnter depend on this layout.
        /// </summary>
        public List<ShoeController_040> shoesList;

        private Action<List<ShoeController_040>> _clickCorrectCallBack;//鞋子连线配置成功回调
        private List<Tween> _tweenList;
        public GameObject characterEffect;//动态元素
        private AudioHintManagerWidget _audioHintManager;
        private string _characterText;
        private bool _isTv;


        public void MoveCabinet()
        {
            // Each call starts a new list. OnDispose kills every tween in it.
            _tweenList = new List<Tween>();
            var sequence = DOTween.Sequence().SetLink(gameObject);
            // The cabinet rises to y 2.24 in 0.5 s, dips to 2, then settles at 2.126. That totals
            // 0.9 s, the same length as the shadow scale inserted at time 0.
            sequence.Append(ShoeCabinetTrans.DOLocalMoveY(2.24f, 0.5f).SetEase(Ease.Linear).SetLink(gameObject))
                .Append(ShoeCabinetTrans.DOLocalMoveY(2f, 0.2f).SetEase(Ease.Linear).SetLink(gameObject))
                .Append(ShoeCabinetTrans.DOLocalMoveY(2.126f, 0.2f).SetEase(Ease.Linear).SetLink(gameObject));
            sequence.Insert(0,ShoeCabinetShadowTrans.DOScale(1f,.9f).SetEase(Ease.OutBack).SetLink(gameObject));
            _tweenList.Add(sequence);
            
            shoesGameObject = transform.GetComponentsInChildren<BoxCollider>();
        }

        public void SetCharacter(GameObject character,string characterText)
        {
            characterEffect = character;
            _characterText = characterText;
            _isTv = ChineseCharacterUtility.IsTV();
        }
        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="progress"></param>
        public void Init(int progress,Action<List<ShoeController_040>> clickCorrectCallBack)
        {
            _audioHintManager = this.AddWidget<AudioHintManagerWidget>(transform);
            // Rebuilt on every call. Progress 0 gives three pairs and progress 1 gives four;
            // progress must be 0 or 1 for data[progress].
            data = new List<PosData>()
            {
                new PosData()
                {
                    pos = new List<Vector4>()
                    {
                        new Vector4(1,0,0,3),
                        new Vector4(0,1,3,3),
                        new Vector4(1,3,3,1)
                    }
                },
                new PosData()
                {
                    pos = new List<Vector4>()
                    {
                        new Vector4(1,0,3,2),
                        new Vector4(0,1,3,0),
                        new Vector4(0,2,3,3),
                        new Vector4(1,3,2,1),
                    }
                }
            };

            if (shoesList == null)
            {
                // The list is cleared rather than replaced, and indices restart at zero so the
                // even/odd pairing holds for the new round.
                shoesList = new List<ShoeController_040>();
            }
            else
            {
                shoesList.Clear();
            }
            _clickCorrectCallBack = clickCorrectCallBack;
            _currentData = data[progress].pos;

            ChineseCharacterUtility.StartCor(RefSObject, InstanceShoes(() =>
            {
                // Runs only after all shoes have spawned.
                _correctNum = 0;
                if (_isFirstGuidance)
                {
                    // The first round waits 1 s, then plays the voice and finger guide. Later
                    // rounds go straight to the looping hint with the shake callback.
                    ChineseCharacterUtility.Invoke(RefSObject, 1f, () =>
                    {
                        GuideShoes();
                        SetAllShoesBox(true);
                        if (_isTv)
                        {
                            BindTvButton();
                        }
                    });
                }
                else
                {
                    Guidance(true);
                    SetAllShoesBox(true);

                    if (_isTv)
                    {
                        BindTvButton();
                    }
                }
            }));
        }

        IEnumerator InstanceShoes(Action callBack)
        {
            for (int i = 0; i < _currentData.Count; i++)
            {
                // A random template is used only for the first pair. Later pairs take the next
                // index cyclically, so with 5 templates and a start of 3, three pairs use
                // templates 3, 4 and 0.
                int randomNo = UnityEngine.Random.Range(0, shoesGameObject.Length);
                if (i == 0)
                {
                    _tempRandomNum = randomNo;
                }
                else
                {
                    _tempRandomNum++;
                    _tempRandomNum %= shoesGameObject.Length;
                }

                var firstShoe = this.AddWidget<ShoeController_040>(UnityEngine.Object.Instantiate(shoesGameObject[_tempRandomNum].gameObject).transform);
                var firstShoeTrans = firstShoe.transform;
                firstShoeTrans.SetParent(this.transform);
                firstShoeTrans.localPosition = SetShoePos(_currentData[i].x, _currentData[i].y);
                firstShoeTrans.localEulerAngles = new Vector3(0, 30, 0);
                // Both clones receive the same template index as their type, which is the value
                // ClickCallBack compares.
                firstShoe.Init(_tempRandomNum, ClickCallBack);

                var secondShoe = this.AddWidget<ShoeController_040>(UnityEngine.Object.Instantiate(shoesGameObject[_tempRandomNum].gameObject).transform);
                var secondShoeTrans = secondShoe.transform;
                secondShoeTrans.SetParent(this.transform);
                secondShoeTrans.localPosition = SetShoePos(_currentData[i].z, _currentData[i].w);
                secondShoeTrans.localEulerAngles = new Vector3(0, 30, 0);
                secondShoe.Init(_tempRandomNum, ClickCallBack);

                Audio.Sound.Play("z_0x53cc.seg/audio/sound/sfxcgxzshuang15101.ogg", false);

                // The first shoe is added before the second so partners end up at neighbouring
                // even/odd indices.
                shoesList.Add(firstShoe);
                shoesList.Add(secondShoe);
                yield return Coro.Wait(intervalTime);
            }

            callBack?.Invoke();
        }

        /// <summary>
        /// 设置鞋子位置
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <returns></returns>
        Vector3 SetShoePos(float x, float y)
        {
            // Maps a grid cell to a local position: each x step moves -0.8 from -0.35, each y step
            // moves +0.85 from 0.53, and z is fixed. For example, (1, 3) gives (-1.15, 3.08,
            // 0.858).
            float posX = x * -.8f - .35f;
            float posY = y * 0.85f + .53f;

            return new Vector3(posX, posY, .858f);
        }

        public void ClickCallBack(int type, ShoeController_040 shoe)
        {
            // After the first match, each press stops the hint and restarts it via
            // Guidance(false), which passes no clip and no callback.
            if (!_isFirstGuidance)
            {
                StopGuidance();
                Guidance(false);
            }

            if (_isSingleClick)
            {
                // The first shoe moves to layer 12, the same layer later given to its partner and
                // to the line effect.
                shoe.transform.ChangeLayer(12);
                _isSingleClick = false;
                _lastClickShoe = type;
                _tempShoe = shoe;
                if (_isFirstGuidance)
                    Finger();
            }
            else
            {
                _isSingleClick = true;
                // A match means equal types, and only clones of one template share a type. A shoe
                // cannot be compared with itself because its collider is disabled on press.
                if (type == _lastClickShoe)
                {
                    // Turning the effect off and then on restarts it.
                    characterEffect.SetActive(false);
                    characterEffect.SetActive(true);
                    if (AppCore.Facade.GetProxy<InteractionStepProxy>("InteractionStepProxy").CheckIsReuseInteraction(_characterText))
                    {
                        AppCore.Facade.SendNotification("characterlearningcmds_play_character_pronunciation");
                    }
                    else
                    {
                        // A reused interaction plays the character's pronunciation instead.
                        // Otherwise the first match plays clip 005, the second 006, and so on.
                        string voicePath = "z_0x53cc.seg/audio/voice/vxzshuang00" + (5 + _correctNum).ToString() + ".ogg";
                        Audio.Voice.Play(voicePath, false);
                    }
                    _correctNum++;
                    if (_isFirstGuidance)
                    {
                        // The first success ends the finger phase. The guide is hidden and the
                        // hint restarts with the shake callback.
                        _isFirstGuidance = false;
                        AppCore.Facade.SendNotification("guidecmds_hide_guide");
                        StopGuidance();
                        Guidance(true);
                    }


                    shoe.MatchingResult(true);
                    _tempShoe.MatchingResult(true);
                    // Colliders of unmatched shoes are turned off during the line animation.
                    // Matched shoes are skipped because SetBoxCol ignores state 10.
                    SetAllShoesBox(false);

                    List<ShoeController_040> transList = new List<ShoeController_040>()
                    {
                        shoe,
                        _tempShoe
                    };
                    shoe.transform.ChangeLayer( 12);
                    var shoe1Pos = shoe.transform.position;
                    var shoe2Pos = _tempShoe.transform.position;
                    // The effect starts 0.3 above the first-pressed shoe and moves to the second
                    // over 0.2 s after a 0.1 s delay. 0.3 s after that it is destroyed and the
                    // pair goes to _clickCorrectCallBack.
                    LineEffect.transform.position = shoe2Pos + new Vector3(0, 0.3f, 0);
                    App.Main.EffectManager.ShowHolders("鞋子连接特效", LineEffect);
                    LineEffect.transform.ChangeLayer(12);

                    Audio.Sound.Play("z_0x53cc.seg/audio/sound/sfxcgxzshuang15102.ogg", false);

                    LineEffect.transform.DOMove(shoe1Pos, 0.2f).SetLink(LineEffect.gameObject).SetDelay(.1f)
                        .OnComplete(() =>
                        {
                            ChineseCharacterUtility.Invoke(RefSObject,
                                () =>
                                {
                                    App.Main.EffectManager.DestoryHolders("鞋子连接特效", LineEffect);
                                    _clickCorrectCallBack?.Invoke(transList);
                                }, .3f);
                        });
                }
                else
                {
                    // Only the first shoe was moved to layer 12 in this branch, so only it is put
                    // back. MatchingResult(false) re-enables both colliders after their animation.
                    _tempShoe.transform.ChangeLayer( 0);
                    
                    App.Main.EffectManager.DestoryHolders("鞋子连接特效", LineEffect);

                    Audio.Voice.Play("z_0x53cc.seg/audio/voice/vxzshuang003.ogg", false);
                    shoe.MatchingResult(false);
                    _tempShoe.MatchingResult(false);
                }
            }
        }

        /// <summary>
        /// 设置鞋子碰撞体
        /// </summary>
        public void SetAllShoesBox(bool isEnable)
        {
            // Also gates the TV Enter key, so clicks and remote presses are enabled together.
            _canPressEnter = isEnable;
            for (int i = 0; i < shoesList.Count; i++)
            {
                shoesList[i].SetBoxCol(isEnable);
            }
        }

        #region 引导系统

        void GuideShoes()
        {
            // Called only from Init's first-round path. It plays the voice and finger guide, then
            // starts the hint loop with the same clip and no callback.
            if (_isFirstGuidance)
            {
                Audio.Voice.Play("z_0x53cc.seg/audio/voice/vxzshuang002.ogg", false);
                Finger();
            }
            _audioHintManager.StartHint("z_0x53cc.seg/audio/voice/vxzshuang002.ogg",0);
        }


        public void Guidance(bool isSetCallBack = false)
        {
            if (isSetCallBack)
            {
                _audioHintManager.StartHint("z_0x53cc.seg/audio/voice/vxzshuang002.ogg",0);
                _audioHintManager.SetHintCallback(ShakeGuidance);
            }
            else
            {
                _audioHintManager.StartHint();
            }
        }

        public void StopGuidance()
        {
            _audioHintManager.StopHint();
        }


        void ShakeGuidance()
        {
            //如果当前只有一只鞋被点击
            if (!_isSingleClick)
            {
                for (int i = 0; i < shoesList.Count; i++)
                {
                    //适配性的改变，寻找暂存值下标查看奇偶性
                    if (shoesList[i] == _tempShoe)
                    {
                        if (i % 2 == 1)
                        {
                            shoesList[i - 1].Shake();
                        }
                        else
                        {
                            shoesList[i + 1].Shake();
                        }
                    }
                }
            }
            else
            {
                for (int i = 0; i < shoesList.Count; i++)
                {
                    if (shoesList[i].state != 10)
                    {
                        shoesList[i].Shake();
                        shoesList[i + 1].Shake();
                        break;
                    }
                }
            }
        }

        //手指动画
        void Finger()
        {
            // Uses the same parity rule to place the click guide on the pending shoe's partner.
            // With no shoe pending, it points at the first spawned shoe.
            if (!_isSingleClick)
            {
                for (int i = 0; i < shoesList.Count; i++)
                {
                    if (shoesList[i] == _tempShoe)
                    {
                        if (i % 2 == 1)
                        {
                            AppCore.Facade.SendNotification("guidecmds_show_click_guide", shoesList[i - 1].transform.position);
                        }
                        else
                        {
                            AppCore.Facade.SendNotification("guidecmds_show_click_guide", shoesList[i + 1].transform.position);
                        }
                    }
                }
            }
            else
            {
                AppCore.Facade.SendNotification("guidecmds_show_click_guide", shoesList[0].transform.position);
            }
        }
        #endregion

        protected override void OnDispose()
        {
            if (_tweenList != null && _tweenList.Count > 0)
            {
                for (int i = 0; i < _tweenList.Count; i++)
                {
                    _tweenList[i]?.Kill();
                }
            }

            // Removes the remote handler that Init bound on TV.
            if (_isTv)
            {
                UnBindTvButton();
            }
        }
        #region TV遥控

        void BindTvButton(GameObject obj = null)
        {
            RemoteControlManager.Caster.Add("HandlePress", OnPressEnter);
        }

        void OnPressEnter(object o)
        {
            // Presses are ignored unless the default remote manifest is active and clicks are
            // enabled.
            if (RemoteControlManager.CurrentManifest.key != TVRemoteProxy.DefaultManifestName)
            {
                return;
            }
            if ((RemoteControlButton)o == RemoteControlButton.Enter)
            {
                if (!_canPressEnter)
                {
                    return;
                }
                // The first shoe in state 0 and its next neighbour are pressed in turn, which
                // completes one pair per Enter. The index stays 0 if none is found.
                int index = 0;
                for (int i = 0; i < shoesList.Count; i++)
                {
                    if (shoesList[i].state == 0)
                    {
                        index = i;
                        break;
                    }
                }

                shoesList[index].OnPointerDown();
                shoesList[index + 1].OnPointerDown();
            }
        }
        public void UnBindTvButton()
        {
            RemoteControlManager.Caster.Remove("HandlePress", OnPressEnter);
        }
        private bool _canPressEnter = false;
        #endregion
        protected ShoeCabinetController_040(Transform transform) : base(transform)
        {
        }

        #region Finder
        protected override void InitFinder()
        {
            base.InitFinder();
            // These lookups search under this object's transform, unlike the FindOutside methods
            // in this step.
            ShoeCabinetTrans = BaseView.FindObject("新汉字-新字教学-第40课场景-汉字双-鞋柜", transform).transform;
            ShoeCabinetShadowTrans = BaseView.FindObject("第40课场景-汉字双-鞋柜影子", transform).transform;
            LineEffect = BaseView.FindObject("鞋子连接特效", transform);
        }
        public void FindOutside(Transform outParent)
        {

        }
        #endregion

        [Serializable]
        public struct PosData
        {
            public List<Vector4> pos;
        }
    }
}
