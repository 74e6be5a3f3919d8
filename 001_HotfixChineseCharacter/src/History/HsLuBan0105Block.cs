using System.Collections;
using System.Collections.Generic;
using ILRuntime.Redstone;
using DG.Tweening;
using UnityEngine;
using App.Main;

namespace Hotfix.ChineseCharacter.History
{
    public class HsLuBan0105Block : HsGameBaseBlock
    {
        public GameObject[] _fuTou;
        
        public Transform[] _replaceFuTou;

        public Transform _itemPrefab;

        public Animator[] _animators;

        /// <summary>
        /// All three effects start under the first stage. OnAnswerRight moves them to the active
        /// stage while keeping their local positions.
        /// </summary>
        public GameObject[] _effect;

        /// <summary>
        /// The stage in use. It advances after rounds 2 and 4, which gives two answers per stage.
        /// </summary>
        private int _currentIndex = 0;

        public const string NAME = "HsLuBan0105Block";

        private const string ChopSoundPath = "hscharacterluban.seg/audio/sound/gsp0105001.ogg";

        protected override void InitData()
        {
            base.InitData();

            _itemPrefab = this.FindObjectInGame<Transform>("新汉字-孟母关卡5-斧头");
        }

        protected override void InitGameData()
        {
            base.InitGameData();
        
            _fuTou = new GameObject[] { 
                this.FindObjectInGame<Transform>("汉字@斧头_互动_砍树/新汉字-孟母关卡5-斧头").gameObject, 
                this.FindObjectInGame<Transform>("汉字@斧头_互动_砍树 (1)/新汉字-孟母关卡5-斧头").gameObject , 
                this.FindObjectInGame<Transform>("汉字@斧头_互动_砍树 (2)/新汉字-孟母关卡5-斧头").gameObject};

            _replaceFuTou = new Transform[]
            {
                this.FindObjectInGame<Transform>("汉字@斧头_互动_砍树/Pos/新汉字-孟母关卡5-斧头 (1)"),
                this.FindObjectInGame<Transform>("汉字@斧头_互动_砍树 (1)/Pos/新汉字-孟母关卡5-斧头 (1)"),
                this.FindObjectInGame<Transform>("汉字@斧头_互动_砍树 (2)/Pos/新汉字-孟母关卡5-斧头 (1)")
            };

            _animators = new Animator[]
            {
                this.FindObjectInGame<Animator>("汉字@斧头_互动_砍树"),
                this.FindObjectInGame<Animator>("汉字@斧头_互动_砍树 (1)"),
                this.FindObjectInGame<Animator>("汉字@斧头_互动_砍树 (2)")
            };

            _effect = new GameObject[]
            {
                this.FindObjectInGame<Transform>("汉字@斧头_互动_砍树/砍树特效").gameObject ,
                this.FindObjectInGame<Transform>("汉字@斧头_互动_砍树/砍树特效 (1)").gameObject ,
                this.FindObjectInGame<Transform>("汉字@斧头_互动_砍树/砍树特效 (2)").gameObject
            };
        }

        protected override void AddItemWidget(int index, Transform tran)
        {
            HsLuBan0105ItemWidget _itemWidget = AddWidget<HsLuBan0105ItemWidget>(tran);

            // Each item gets its own copy of the prop prefab, parented under the item transform.
            _itemWidget.SetProp(Object.Instantiate(_itemPrefab, tran).transform);

            Items[index] = _itemWidget;
        }

        /// <summary>
        /// Added to the camera's z to give the depth for ScreenToWorldPoint. With the camera at z =
        /// -10, the depth is 13.
        /// </summary>
        private readonly float _relativeDep = 23f;
        private Camera _sceneCamera;
        /// <summary>
        /// The first "Play" value for the next chop coroutine. Each coroutine sets three
        /// consecutive values, so the first run uses 1–3 and the second uses 4–6.
        /// </summary>
        private int _animaIndex = 1;
        protected override void FindGameObject()
        {
            base.FindGameObject();
            _sceneCamera = this.FindObjectInGame<Camera>("Camera");
        }
        protected override void OnAnswerRight(HsGameItemBaseWidget item)
        {
            _currentRoundCount++;

            var itemWidget = (HsLuBan0105ItemWidget)item;

            var localpos = AppCore.UI.UICamera.WorldToScreenPoint(itemWidget.Prop.position);
            localpos.z = _sceneCamera.transform.position.z + _relativeDep;
            localpos = _sceneCamera.ScreenToWorldPoint(localpos);

            // The stage is copied to a local now, because `_currentIndex` may change before the
            // delayed callbacks run.
            var index = _currentIndex;

            itemWidget.Prop.gameObject.SetActive(false);

            _replaceFuTou[index].gameObject.SetActive(true);

            
            _replaceFuTou[index].DOMove(localpos, 1f).From().OnComplete(() =>
            {
                _fuTou[index].SetActive(true);
                _replaceFuTou[index].gameObject.SetActive(false);

                // The first sequence takes 0.08+0.58+0.44 = 1.10s, so the second one, started at
                // 1.58s, doesn't overlap it.
                AddCoroutine(WaitSomeTimeToEffect(_animators[index] , _animaIndex));
                _animaIndex += 3;

                AddTimeOut(() => {
                    AddCoroutine(WaitSomeTimeToEffect(_animators[index] , _animaIndex));
                    _animaIndex += 3;
                } , 1.58f);
                
                //back
                AddTimeOut(() =>
                {
                    _fuTou[index].SetActive(false);

                    _replaceFuTou[index].gameObject.SetActive(true);

                    _replaceFuTou[index].DOMoveX(10, 1f).SetRelative().OnComplete(() => { 
                        _replaceFuTou[index].gameObject.SetActive(false);
                        
                        _replaceFuTou[index].position -= Vector3.right * 10;

                        // Rounds 2 and 4 finish a stage. `_animaIndex` goes back to 1 so the next
                        // stage's sequence starts from the top.
                        if (_currentRoundCount == 2 || _currentRoundCount == 4)
                        {
                            _animaIndex = 1;

                            _currentIndex++;

                            for (int i = 0; i < _effect.Length; i++)
                            {
                                var localVector3 = _effect[i].transform.localPosition;

                                // Keeps each effect's local position and only changes its parent,
                                // so it sits in the same place relative to the new axe.
                                _effect[i].transform.SetParent(_animators[_currentIndex].transform);

                                _effect[i].transform.localPosition = localVector3;
                            }
                        }
                        base.OnAnswerRight(item);
                    }).SetLink(_replaceFuTou[index].gameObject);
                }, 3.08f);
            }).SetLink(_replaceFuTou[index].gameObject);
        }

        /// <summary>
        /// Sets three consecutive "Play" values, each with a chop sound and an effect from 0 to 2.
        /// The value 1 waits 0.08s before its first chop, while later starts chop immediately and
        /// use a shorter 0.42s gap.
        /// </summary>
        private IEnumerator WaitSomeTimeToEffect(Animator anima, int index)
        {
            if (index == 1)
            {
                // Post-increment passes the current value and then advances it, so `index` is 1
                // going in and 2 afterwards.
                anima.SetInteger("Play", index++);
                yield return Coro.Wait(0.08f);
                PlayChopSound();
                ReplayEffect(0);
                yield return Coro.Wait(0.58f);
            }
            else
            {
                PlayChopSound();
                anima.SetInteger("Play", index++);
                ReplayEffect(0);
                yield return Coro.Wait(0.42f);
            }

            PlayChopSound();
            anima.SetInteger("Play", index++);
            ReplayEffect(1);
            yield return Coro.Wait(0.44f);

            PlayChopSound();
            anima.SetInteger("Play", index++);
            ReplayEffect(2);
        }

        private void PlayChopSound()
        {
            Audio.Sound.PlayAsync(ChopSoundPath, Token);
        }

        /// <summary>
        /// Turning the effect off and on restarts it, even if it is still playing.
        /// </summary>
        private void ReplayEffect(int effectIndex)
        {
            _effect[effectIndex].SetActive(false);
            _effect[effectIndex].SetActive(true);
        }
    }





    public class HsLuBan0105ItemWidget : HsGameItemBaseWidget
    {
        private Vector3 _oriScale;
        private Vector3 _oriPos;

        public Transform Prop { get; private set; }

        protected HsLuBan0105ItemWidget(Transform transform) : base(transform)
        {
        }

        /// <summary>
        /// Applies a fixed local pose and scale to the prop, then stores them so ShowItem can
        /// restore them after the prop has moved or been hidden.
        /// </summary>
        public void SetProp(Transform prop)
        {
            Prop = prop;
            prop.localPosition = new Vector3(-15.85f, -46, 1.5f);
            prop.localEulerAngles = new Vector3(-1, 187, 42);
            prop.localScale = Vector3.one * 250;
            // Puts the prop on the widget's layer so it renders with the item.
            prop.gameObject.SetLayer(gameObject.layer, true);

            _oriScale = prop.localScale;
            _oriPos = prop.localPosition;

            // Makes the prop the transform the base widget shakes.
            _shakeTran = prop;
        }

        /// <summary>
        /// Resets the prop to its stored pose and reactivates it, undoing the hide done in
        /// OnAnswerRight.
        /// </summary>
        public override void ShowItem()
        {
            Prop.localPosition = _oriPos;
            Prop.localScale = _oriScale;
            Prop.gameObject.SetActive(true);
            base.ShowItem();
        }

    }
}
