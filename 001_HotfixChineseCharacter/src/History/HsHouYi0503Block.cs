/*
 * Runs a bow-shooting round. Each item widget is paired with the bubble child of the same index
 * under "气泡", is moved on the UI over that bubble and gets a fixed bow rotation for its index. A
 * right answer starts ShootBubble: the bow turns, shoots and pops the bubble, then turns back and
 * counts the round. On the last round the remaining bubbles pop one after another; otherwise a
 * spare arrow slides in and re-arms the bow. The base right-answer handler runs after a fixed
 * wait. The bubble-break effect loads in the background and is used only once present. Each item
 * grows its bubble on its first show after a right answer.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using App.Main;
using ILRuntime.Redstone;
using UnityEngine;
using DG.Tweening;

namespace Hotfix.ChineseCharacter.History
{
    /// <summary>
    /// 模块  射箭。
    /// </summary>
    public class HsHouYi0503Block : HsGameBaseBlock
    {
        public const string NAME = "HsHouYi0503Block";

        private Transform _bowParent;
        private Animator _bowAnim;
        private GameObject _animArrow;
        private Transform _supplementArrow;
        private Transform _supplementArrowOriPoint;
        private GameObject _shootEffect;

        /// <summary>
        /// 射箭前要等待的时间
        /// </summary>
        private float _shootEffectDelay = 0.35f;

        /// <summary>
        /// 泡泡破裂特效
        /// </summary>
        private GameObject _bubbleBreackEffect;

        private Transform _bubbleTran;

        private Camera _camera;

        private Vector3 _bowOriRot;

        protected override void InitData()
        {
            base.InitData();
            _proxy.isLoadStayItemEffect = false;
        }

        protected override void InitGameData()
        {
            base.InitGameData();
            // Set after base.InitGameData, so these values are the ones in force afterwards.
            _showItemWaitTime = 1.2f;
            _allowClickWaitTime = 1;
            // async void is not awaited, so the effect may not exist yet when the first shot
            // happens.
            LoadBubbleBreackEffect();
        }

        protected override void AddItemWidget(int index, Transform tran)
        {
            // Looked up once on the first call and reused for every later index.
            if (_bubbleTran == null)
            {
                _bubbleTran = FindObjectInGame<Transform>("气泡");
            }
            if (_camera == null)
            {
                _camera = FindObjectInGame<Camera>("Camera");
            }
            Items[index] = AddWidget<HsHouYi0503ItemWidget>(tran);
            ((HsHouYi0503ItemWidget)Items[index]).SetItem(index, _bubbleTran.GetChild(index), _camera);
        }

        private async void LoadBubbleBreackEffect()
        {
            var res = await AppCore.Res.LoadAsync<GameObject>("hscharacterhouyi.seg/effect/气泡破裂/气泡破裂.prefab", Token);
            // The effect stays null if the load fails or is still pending, so its uses check for
            // it first.
            if (!Destroyed && res != null && res.Result != null)
            {
                // Parented under the UI object and kept inactive until a bubble is hit.
                _bubbleBreackEffect = UnityEngine.Object.Instantiate(res.Result, _uiProfile.uiObj.transform);
                _bubbleBreackEffect.SetActive(false);
            }
        }

        protected override void OnFirstInitItem()
        {
            base.OnFirstInitItem();
            // The start rotation is saved before the first shot, so ShootBubble can turn the bow
            // back after each shot.
            _bowOriRot = _bowParent.eulerAngles;
            _bowAnim.SetTrigger("Shoot");
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget itemBase)
        {
            itemBase.SpecialHide();
            if (_bubbleBreackEffect != null)
            {
                // Deactivated before it moves, so turning it on in ShootBubble restarts it at the
                // new bubble.
                _bubbleBreackEffect.gameObject.SetActive(false);
                _bubbleBreackEffect.transform.position = itemBase.transform.position;
            }
            HsHouYi0503ItemWidget item = (HsHouYi0503ItemWidget)itemBase;
            // The base handler becomes the callback, run at the end of ShootBubble.
            AddCoroutine(ShootBubble(item, () => { base.OnAnswerRight(item); }));
        }

        IEnumerator ShootBubble(HsHouYi0503ItemWidget item, Action callback)
        {
            // Timeline from the start: the bow turns for 0.3 s and then fires and plays its sound.
            // At 0.5 s the arrow hides. The shot effect starts at 0.35 s and the bubble pops at
            // 0.85 s. The bow turns back from 1.35 s to 1.65 s, and the callback runs at 3.35 s.
            _bowParent.DORotate(item.BowAngle, 0.3f).SetLink(_bowParent.gameObject).OnComplete(() =>
            {
                Audio.Sound.PlayAsync("hscharacterhouyi.seg/audio/sound/hy0503001.ogg", Token);
                _bowAnim.SetTrigger("ShootOut");
                AddTimeOut(()=>{_animArrow.SetActive(false);}, 0.2f);
            });
            yield return Coro.Wait(_shootEffectDelay);
            // Turning it off and then on restarts the effect even if it is still playing.
            _shootEffect.SetActive(false);
            _shootEffect.SetActive(true);

            yield return Coro.Wait(0.5f);
            if (_bubbleBreackEffect != null)
            {
                _bubbleBreackEffect.gameObject.SetActive(true);
            }
            // Scale zero hides the popped bubble until ShowItem grows it again.
            item.Bubble.localScale = Vector3.zero;
            Audio.Sound.PlayAsync("hscharacterhouyi.seg/audio/sound/hy0503002.ogg", Token);
            yield return Coro.Wait(0.5f);
            _bowParent.DORotate(_bowOriRot, 0.3f).SetLink(_bowParent.gameObject).OnComplete(() =>
            {
                _currentRoundCount++;
                // The round is counted when the bow is back, about 1.3 s before the callback runs.
                if (_currentRoundCount >= RoundCount)
                {
                    //在最后一轮的时候，把剩余的泡泡都给炸掉。
                    float delayTime = 0;
                    for (int i = 0; i < Items.Length; i++)
                    {
                        if (item != Items[i])
                        {
                            HsHouYi0503ItemWidget leftItem = (HsHouYi0503ItemWidget)Items[i];
                            // Each remaining bubble gets its own clone of the break effect, so
                            // overlapping pops can play together.
                            AddTimeOut(() =>
                            {
                                if (_bubbleBreackEffect != null)
                                {
                                    GameObject bubbkeBreakItem = UnityEngine.Object.Instantiate(_bubbleBreackEffect.gameObject, leftItem.CurrentTrans.position, Quaternion.identity, _bubbleBreackEffect.transform.parent);
                                    bubbkeBreakItem.SetActive(true);
                                }
                                leftItem.Bubble.localScale = Vector3.zero;
                                Audio.Sound.PlayAsync("hscharacterhouyi.seg/audio/sound/hy0503002.ogg", Token);
                            }, delayTime);
                            // With four items, the three others pop at 0, 0.3 and 0.6 s.
                            delayTime += 0.3f;
                        }
                    }
                }
                else
                {
                    // 每射击一次 【或者】 不为最后一轮的时候 在补充一个箭
                    _supplementArrow.gameObject.SetActive(true);
                    // From() slides the spare arrow from the original point back to where it sits.
                    // After 0.4 s the bow's arrow reappears and Shoot re-arms the bow.
                    _supplementArrow.DOMove(_supplementArrowOriPoint.position, 0.4f).SetLink(_supplementArrow.gameObject).From().OnComplete(() =>
                    {
                        _animArrow.SetActive(true);
                        _supplementArrow.gameObject.SetActive(false);
                        _bowAnim.SetTrigger("Shoot");
                    });
                }
            });
            // The fixed 2-second wait does not depend on the tweens, which have ended by then.
            yield return Coro.Wait(2f);
            callback?.Invoke();
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _bowParent = FindObjectInGame<Transform>("弓箭");
            _bowAnim = FindObjectInGame<Animator>("弓箭/汉字@弓箭_互动_射箭");
            _animArrow = FindObjectInGame("弓箭/汉字@弓箭_互动_射箭/新汉字-箭");
            _supplementArrow = FindObjectInGame<Transform>("弓箭/补箭");
            _supplementArrowOriPoint = FindObjectInGame<Transform>("弓箭/补箭 (1)");
            _shootEffect = FindObjectInGame("弓箭/射箭特效");
        }
    }

    /// <summary>
    /// 射箭模块里的物体。
    /// </summary>
    public class HsHouYi0503ItemWidget : HsGameItemBaseWidget
    {
        public Transform Bubble { get; private set; }

        public Vector3 BowAngle { get; private set; }

        private bool _isNeedShowBubble = true;

        protected HsHouYi0503ItemWidget(Transform transform) : base(transform)
        {
        }

        public void SetItem(int index, Transform bubble, Camera camera)
        {
            // Indices 0 to 2 get their own bow angle; any other index uses the last one.
            Bubble = bubble;
            if (index == 0)
            {
                BowAngle = new Vector3(-34f, -31.161f, 16f);
            }
            else if (index == 1)
            {
                BowAngle = new Vector3(-22.53f, -8.45f, 5f);
            }
            else if (index == 2)
            {
                BowAngle = new Vector3(-23, 20f, -10.77f);
            }
            else
            {
                BowAngle = new Vector3(-32f, 42.6f, -21);
            }
            // The bubble's world position goes to the screen through the scene camera and then
            // back to world space through the UI camera. z is zeroed, so the item's parent sits
            // over the bubble on the UI.
            Vector3 ourScreenPos = camera.WorldToScreenPoint(bubble.transform.position);
            ourScreenPos = AppCore.UI.UICamera.ScreenToWorldPoint(ourScreenPos);
            ourScreenPos.z = 0;
            transform.parent.position = ourScreenPos;
            Bubble.localScale = Vector3.zero;
            // Points the base class's shake at the bubble, with 0.2 on x and y.
            _shakeVec3 = new Vector3(0.2f, 0.2f, 0);
            _shakeTran = Bubble;
        }

        public override void ShowItem()
        {
            // The bubble rises from y = -4 with an overshoot and grows to full size in 0.4 s. The
            // item itself shows through a scene timeout after the same 0.4 s.
            if (_isNeedShowBubble)
            {
                Bubble.DOMoveY(-4, 0.4f).From().SetEase(Ease.OutBack).SetLink(Bubble.gameObject);
                Bubble.DOScale(1, 0.4f).SetLink(Bubble.gameObject);
                _isNeedShowBubble = false;
                SGlobal.CurrentScene.Time.AddTimeout(SGlobal.CurrentScene, () => { base.ShowItem(); }, 0.4f, true);
            }
            else
            {
                base.ShowItem();
            }
        }

        public override void SelectRight(Action callback)
        {
            // Reset so the next ShowItem regrows the bubble that ShootBubble shrank to zero.
            _isNeedShowBubble = true;
            base.SelectRight(callback);
        }
        
    }
}
