/*
 * Runs the shopping cart version of the write step: each written stroke becomes a random prop that
 * flies into a cart, while a role character animates through the opening, the midway point and the
 * ending. Init records the character and stroke count, awaits the base setup, places one or two
 * carts, picks the props and starts the opening coroutine, which scales everything in and hands
 * off to the prologue. PlayFeedback launches one flight coroutine per stroke, with writes 1 to 11
 * filling the first cart and later ones the second. PlayFinishFeedback plays the ending animation
 * and then calls the caller's finish action.
 */
using System;
using System.Collections;
using System.Linq;
using static XPI.Res;
using DG.Tweening;

using Cysharp.Threading.Tasks;
using System.Collections.Generic;
using UnityEngine;
using UnityRandom = UnityEngine.Random;
using ILRuntime.Redstone;
using App.Main;
using static ILRuntime.Redstone.ILRSCoroutine;

namespace Hotfix.ChineseCharacter.CharacterLearning.WriteStep
{
    /// <summary>
    /// 写一写购物车互动视图
    /// </summary>
    public class W_ShoppingWidget : WriteInteractionBaseWidget
    {
        string _character;
        CoroutineID _startGameCor;
        CoroutineID _endCor;
        List<CoroutineID> _flyToAddItemsCor=new List<CoroutineID>();
        Animator _roleAnim;
        Animator _roleClothAnim;
        List<string> _useProp;
        int _currentWriteTimes = 0;
        int _finishTimes = 0;
        /// <summary>
        /// This is the single entry of _spriteNameList, and it prefixes every state name that
        /// SetRoleAnim passes to the animators.
        /// </summary>
        readonly string _roleName = "多宝";
        /// <summary>
        /// True when the character has more than 11 strokes, which is the slot count of one cart.
        /// The second cart is scaled in only in that case.
        /// </summary>
        bool _isStrokeThenEleven;

        public Transform ShoppingTrolleyOne { get; private set; }
        public Transform ShoppingTrolleyTwo { get; private set; }

        /// <summary>
        /// 购物车 通用AB
        /// </summary>
        public const string AB = "writestep_shopping.seg/prefab/w_shopping.prefab";

        protected W_ShoppingWidget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            // Both carts are looked up once here. Init, the opening coroutine,
            // SpriteFlyToWritePanel and every flight reuse them.
            ShoppingTrolleyOne = BaseView.FindObject("购物车/购物车1", transform).transform;
            ShoppingTrolleyTwo = BaseView.FindObject("购物车/购物车2", transform).transform;
        }

        /// <summary>
        /// 设置游戏参数
        /// </summary>
        protected override void SetGameParameter()
        {
            _wType = WritingInteractionType.Supermarket;
            _spriteNameList = new List<string> { _roleName };
        }

        /// <summary>
        /// 初始化时需要做的事
        /// </summary>
        /// <param name="strokeCount"></param>
        /// <param name="finish"></param>
        /// <returns></returns>
        public override async UniTask Init(int strokeCount, Action finish)
        {
            _character = WriteStepProxy.CurCharacter;
            _isStrokeThenEleven = strokeCount > 11;

            await base.Init(strokeCount, finish);
            // The awaited base setup can outlast the widget, so this returns before touching a
            // disposed or hidden object.
            if (IsDisposed || !gameObject.activeSelf) return;

            if (_roleName.Equals("多宝"))
            {
                // The outfit has its own Animator. SetRoleAnim drives it with the same state name
                // as the body.
                _roleClothAnim = _spritePrefab.transform.Find("汉字@新多宝_日常服_NOani_0").GetComponent<Animator>();
            }
            _roleAnim = _spriteAnimator;

            Vector3 shoppingTrolleyOnePosition = ShoppingTrolleyOne.localPosition;
            // With 11 strokes or fewer, only the first cart is used, so it is moved to x = -1.9
            // while keeping its y and z.
            if (!_isStrokeThenEleven) ShoppingTrolleyOne.localPosition = new Vector3(-1.9f, shoppingTrolleyOnePosition.y, shoppingTrolleyOnePosition.z);

            _mainCamera = CameraProxy.SceneCamera;
            InitPropDictionary();
            AddOpenAndEndingAudioKeys();

            // Removing an earlier opening coroutine lets Init run again without two openings
            // playing at once.
            if (_startGameCor != null)
            {
                ChineseCharacterUtility.RemoveCor(_startGameCor);
            }
            _startGameCor = ChineseCharacterUtility.StartCor(RefSObject, StartGame());
        }
        /// <summary>
        /// 加载贴图的方式
        /// </summary>
        /// <returns></returns>
        protected override async UniTask LoadSprites()
        {
            // The dictionary is replaced, so entries from any earlier load are dropped. It stays
            // empty if the widget is disposed during the load or the asset result is missing.
            _spriteLoadedPreDic = new Dictionary<string, GameObject>();

            IRes<GameObject> res = await AppCore.Res.LoadAsync<GameObject>("writestep_shopping.seg/prefab/多宝.prefab", Token).AsUniTask();
            if (IsDisposed || res == null || null == res.Result) return;

            //预设物体存字典
            _spriteLoadedPreDic.TryAdd("多宝", res.Result);
        }
        /// <summary>
        /// 得到预设物体的音频
        /// </summary>
        /// <returns>音频key列表</returns>
        protected override List<string> GetAllAudioClip()
        {
            List<string> audioKeyList = new List<string>();
            audioKeyList.AddRange(R.CharacterLearning.CharacterLearning.WriteStep.writestep_shopping_seg.audio.voice.all);
            return audioKeyList;
        }
        /// <summary>
        /// 添加 开启 和 结尾 音频key
        /// </summary>
        protected override void AddOpenAndEndingAudioKeys()
        {
            // GetEndingKey returns the first entry of _endingAudioKeys.
            _openAudioKeys = new string[] { "writestep_shopping.seg/audio/voice/vxzty2501.ogg" };
            _endingAudioKeys = new string[] { "writestep_shopping.seg/audio/voice/vxzty2502.ogg" };
        }


        //------------播放开场结尾的语音相关------------
        private IEnumerator StartGame()
        {
            // Timeline: the role scales in at 1 s, and the cart sound and cart scale-in follow at
            // 1.3 s. After that the panel, voice tip and write UI notifications go out, and the
            // prologue coroutine starts.
            yield return ILRuntime.Redstone.Coro.Wait(1f);
            ScaleShowSprite();
            yield return ILRuntime.Redstone.Coro.Wait(0.3f);
            Audio.Sound.PlayAsync("writestep_shopping.seg/audio/sound/sfxcgxie015.ogg", Token, false);
            ShoppingTrolleyOne.DOScale(1f, 0.3f).SetEase(Ease.OutBack).SetLink(ShoppingTrolleyOne.gameObject);
            if (_isStrokeThenEleven) ShoppingTrolleyTwo.DOScale(1f, 0.3f).SetEase(Ease.OutBack).SetLink(ShoppingTrolleyTwo.gameObject);
            AppCore.UI.Show(UIs.WndWriteStepPanel);
            AppCore.Facade.SendNotification("writestepcmds_interaction_voice_tip", "writestep_shopping.seg/audio/voice/vxzty2501.ogg");
            AppCore.Facade.SendNotification("writestepcmds_set_complete_a_stroke_delay_time");
            AppCore.Facade.SendNotification("writestepcmds_is_show_common_write_ui", true);

            // EndShow sets this flag to true, so every run after a completed ending passes true to
            // PlayOpenPrologueToWrite.
            bool isFirst = WriteStepProxy.StorageGuideDataProxy.IsFirstWriteStepShopping;
            ChineseCharacterUtility.StartCor(RefSObject,
                PlayOpenPrologueToWrite(isFirst));
        }

        protected override void ScaleShowSprite()
        {
            _spritePrefab.SetActive(true);
            // OutBack overshoots slightly before settling at 1.7. SetLink ties the tween's
            // lifetime to the prefab object.
            _spritePrefab.transform.DOScale(1.7f, 0.3f).SetEase(Ease.OutBack).SetLink(_spritePrefab);
        }

        protected override float PlayOpenPrologue()
        {

            SetRoleAnim("超市场景_说话");
            return base.PlayOpenPrologue();
        }

        public override void StopOpenPrologue()
        {
            // Without an opening audio name, nothing is stopped and the role's animation is left
            // unchanged.
            if (string.IsNullOrEmpty(_openKeyAudioName)) return;
            base.StopOpenPrologue();
            SetRoleAnim("通用_待机");
        }

        protected override IEnumerator SpriteFlyToWritePanel()
        {
            AppCore.Facade.SendNotification("characterlearningcmds_play_character_pronunciation");
            AppCore.Facade.SendNotification("writestepcmds_set_can_write_character");
            AppCore.Facade.SendNotification("scenecameracmds_enable_up_ui_camera");
            // The front part of each cart goes on layer 13, the same layer new props get while
            // flying. The second cart is changed even when it stays hidden.
            GameObjectExtension.SetLayer(ShoppingTrolleyOne.transform.Find("汉字幼儿园-写一写-购物反馈-购物车/汉字幼儿园-写一写-购物反馈-购物车2").gameObject, 13);
            GameObjectExtension.SetLayer(ShoppingTrolleyTwo.transform.Find("汉字幼儿园-写一写-购物反馈-购物车/汉字幼儿园-写一写-购物反馈-购物车2").gameObject, 13);
            yield break;
        }

        /// <summary>
        /// 初始化道具列表 并随机取出与笔画数等量的道具
        /// </summary>
        private void InitPropDictionary()
        {
            _useProp = new List<string>();
            var props = R.CharacterLearning.CharacterLearning.WriteStep.writestep_shopping_seg.prefab.itemsprop.all.ToList();
            props.Shuffle();
            // Shuffling and then taking the first _totalStrokeCount entries gives one random prop
            // per stroke, consumed in order by GetItems. GetRange throws if the list holds fewer
            // entries than strokes.
            _useProp.AddRange(props.GetRange(0, _totalStrokeCount));
        }

        public void SetRoleAnim(string anim)
        {
            // For example, "通用_待机" becomes the role name, an underscore, then "通用_待机". The cloth
            // animator gets the same state and is skipped when it is null.
            anim = _roleName + "_" + anim;
            _roleAnim.CrossFadeInFixedTime(anim, 0.2f);
            _roleClothAnim?.CrossFadeInFixedTime(anim, 0.2f);
        }

        /// <summary>
        /// 播放指定汉字的反馈
        /// </summary>
        public override void PlayFeedback(Vector3 pos, Vector3 rot, Action cb, Action finish)
        {
            // A stroke that arrives during the opening stops that coroutine, so its remaining
            // steps do not run.
            if (_startGameCor != null)
            {
                ChineseCharacterUtility.RemoveCor(_startGameCor);
            }
            // The position is projected to screen space with the UI camera and mapped back to
            // world space by UIPosToWorldPos. The result is the prop's starting position.
            Vector3 temPos = _uiCamera.WorldToScreenPoint(pos);
            pos=UIPosToWorldPos(temPos);
            // Strokes past the stroke count are ignored. The counter is incremented inside the
            // flight coroutine.
            if (_currentWriteTimes >= _totalStrokeCount) return;
            _flyToAddItemsCor.Add(ChineseCharacterUtility.StartCor(RefSObject, FlyToShoppingTrolle(pos, cb, finish)));
        }

        private IEnumerator FlyToShoppingTrolle(Vector3 pos, Action cb, Action finish)
        {
            _currentWriteTimes++;
            // Writes 1 to 11 use the first cart and writes from 12 on use the second. For example,
            // write 12 lands on child 12 - 12 = 0 of the second cart's 道具 node.
            Transform shoppingTrolle = _currentWriteTimes <= 11 ? ShoppingTrolleyOne.transform : ShoppingTrolleyTwo.transform;
            // The prop is instantiated under the cart's 道具 node and takes the front entry of
            // _useProp.
            Transform item = GetItems(shoppingTrolle.Find("道具"));
            GameObjectExtension.SetLayer(item.gameObject, 13);
            item.position = pos;
            // The prop starts at scale zero and grows to 1 in the sequence below.
            item.localScale = Vector3.zero;
            if (item == null) yield return null;
            yield return ILRuntime.Redstone.Coro.Wait(0.1f);
            Vector3 itemEndPos = Vector3.zero;
            if (_currentWriteTimes <= 11)
            {
                // Each child of 道具 is a slot, so write n lands on child n - 1 of the first cart.
                itemEndPos = shoppingTrolle.Find("道具").GetChild(_currentWriteTimes - 1).position;
            }
            else
            {
                itemEndPos = shoppingTrolle.Find("道具").GetChild(_currentWriteTimes - 12).position;
            }
            // DOTween's CubicBezier path takes the end waypoint followed by two control points.
            // Both controls sit three quarters of the way from start to end and one unit higher.
            // For example, going from (0,0,0) to (4,0,0) puts both controls at (3,1,0), an arc
            // that peaks late.
            Vector3[] vector = new Vector3[3];
            vector[0] = itemEndPos;
            vector[1] = (itemEndPos - item.position) * 0.75f + item.position + Vector3.up;
            vector[2] = vector[1];
            // The prop returns to layer 0 at 0.7 s, while its path (0.35 s to 1.15 s) is still
            // running.
            DOVirtual.DelayedCall(0.7f, () =>
            {
                GameObjectExtension.SetLayer(item.gameObject, 0);

            }).SetLink(item.gameObject);
            // The sequence lasts 0.25 + 0.1 + 0.8 = 1.15 s. _finishTimes counts landings,
            // separately from writes, so the 11th landing plays the cart sound and happy animation
            // once, and the landing that equals the stroke count calls finish.
            DOTween.Sequence().Append(item.DOScale(1f, 0.25f).SetEase(Ease.OutBack)).AppendInterval(0.1f).Append(item.DOPath(vector, 0.8f, PathType.CubicBezier, PathMode.TopDown2D)).AppendCallback(() =>
            {
                _finishTimes++;
                PlaceFeedback(item);
                if (_finishTimes == 11)
                {
                    ChangeShoppingTrolle();
                }
                if (_finishTimes == _totalStrokeCount)
                {
                    finish?.Invoke();
                }

            }).SetLink(item.gameObject);
        }

        /// <summary>
        /// 获取 道具物品
        /// </summary>
        /// <param name="parNode"></param>
        /// <returns></returns>
        Transform GetItems(Transform parNode)
        {
            Transform items = null;
            // Returns null when no props remain or the load fails. An entry is removed only after
            // a successful load, so a failed entry is tried again on the next call.
            if (_useProp.Count <= 0) return null;
            var res = AppCore.Res.Load<GameObject>(_useProp[0]);
            if (res == null || null == res.Result) return null;
            _useProp.RemoveAt(0);
            items = GameObject.Instantiate(res.Result, parNode).transform;
            return items;
        }

        void PlaceFeedback(Transform item)
        {
            // A 0.1 punch lasting 0.2 s, with 5 vibrations and elasticity 0.5, gives a small
            // bounce on landing.
            item.DOPunchScale(new Vector3(0.1f, 0.1f, 0.1f), 0.2f, 5, 0.5f).SetLink(item.gameObject);
        }

        void ChangeShoppingTrolle()
        {
            Audio.Sound.PlayAsync("writestep_shopping.seg/audio/sound/sfxcgxie016.ogg", Token, false);
            SetRoleAnim("超市场景_开心1");
        }

        //------------播放结尾反馈相关------------
        public override void PlayFinishFeedback(Action finish)
        {
            // Any ending coroutine still running is removed first, so only one EndShow is active
            // at a time.
            if (_endCor != null)
            {
                ChineseCharacterUtility.RemoveCor(_endCor);
            }
            _endCor = ChineseCharacterUtility.StartCor(RefSObject, EndShow(finish));
        }

        IEnumerator EndShow(Action finish)
        {
            // This sets the flag that StartGame reads on the next run, before the first wait.
            WriteStepProxy.StorageGuideDataProxy.IsFirstWriteStepShopping = true;
            _saveWordPicture?.Invoke();
            SetRoleAnim("通用_待机");
            yield return ILRuntime.Redstone.Coro.Wait(0.2f);
            SetRoleAnim("超市场景_开心2");
            Audio.Sound.PlayAsync("writestep_shopping.seg/audio/sound/sfxcgxie017.ogg", Token, false);
            // The wait equals the length of the role's happy clip, named the same way SetRoleAnim
            // builds state names, so finish fires once the clip has played.
            float animTime = GetAnimatorLength(_roleAnim, $"{_roleName}_超市场景_开心2");
            yield return ILRuntime.Redstone.Coro.Wait(animTime);
            finish?.Invoke();
        }

        /// <summary>
        /// Left empty. Happy animations in this widget come from ChangeShoppingTrolle and EndShow.
        /// </summary>
        public override void PlayHappy()
        {
        }
        public override void SpeakSentenceOver()
        {
            SetRoleAnim("通用_待机");
        }

        public override string GetEndingKey()
        {
            // Fetching the ending key also switches the role to its talking state.
            // SpeakSentenceOver switches it back to idle.
            SetRoleAnim("超市场景_说话");
            return _endingAudioKeys[0];
        }

        public override void Skip()
        {
            // Stops the opening and ending coroutines and hides the role before the base skip
            // runs.
            if (_startGameCor != null)
            {
                ChineseCharacterUtility.RemoveCor(_startGameCor);
            }
            if (_endCor != null)
            {
                ChineseCharacterUtility.RemoveCor(_endCor);
            }
            if (_roleAnim != null)
            {
                _roleAnim.gameObject.SetActive(false);
            }
            base.Skip();
        }
    }
}
