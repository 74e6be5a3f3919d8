/*
 * Runs a cannon-firing minigame in which each right answer sends a shell from the chosen item into
 * the cannon and then fires it at the current pirate ship. Load fetches the shell prefab,
 * FindGameObject caches the scene parts, AddItemWidget gives each item its own shell copy, and
 * InitGameData builds the ship and fire lists from the children of _shipRoot in the same order.
 * OnAnswerRight chains tweens and timeouts, and only the final timeout calls the base handler. Two
 * counters, _index and _fireCount, both reset on every third hit, so _ship[0] and _fires[0] always
 * point at the same ship.
 */
using System;
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using UnityEngine;
using static XPI.Res;

namespace Hotfix.ChineseCharacter.History
{
    public class HsZhengHe0205Block : HsGameBaseBlock
    {
        /// <summary>
        /// Template for each item's shell object, loaded in Load. It stays null if the load gives
        /// nothing, and then AddItemWidget attaches no effect.
        /// </summary>
        private GameObject _itemPre;

        /// <summary>
        /// 相机距离场景中心的相对位置
        /// </summary>
        private readonly float _relativeDep = 30f;

        /// <summary>
        /// 火迸发的系数
        /// </summary>
        private readonly float _scale = 0.75f;

        /// <summary>
        /// 抛火球时Y轴偏移量
        /// </summary>
        private readonly float _offestY = 2f;

        /// <summary>
        /// Local position of the shell, saved just before each launch and restored one second after
        /// the hit, so the next answer's reverse move starts from the same place.
        /// </summary>
        private Vector3 _oriPos;
        /// <summary>
        /// Fire stage on the current target ship: 0, 1 or 2. OnControlFire steps it and resets it
        /// to 0 after the third stage.
        /// </summary>
        private float _fireCount;
        /// <summary>
        /// Hits on _ship[0]. The third hit sinks that ship and resets this to 0.
        /// </summary>
        private int _index;
        public const string NAME = "HsZhengHe0205Block";
        private Camera _sceneCamera;
        private SkinnedMeshRenderer _cannon;
        private Animator _shellAnim;
        private Transform _shell;
        private Transform _shellFirePoint;
        private Transform _shipRoot;
        private GameObject _fireEffect;
        private Transform[] _fireTrans;
        private List<Transform> _fires = new List<Transform>();
        private List<Transform> _ship = new List<Transform>();
        /// <summary>
        /// Buffer reused by GetPath; each call overwrites all three points.
        /// </summary>
        private Vector3[] _paths = new Vector3[3];

        protected override void InitData()
        {
            base.InitData();
            _proxy.isLoadStayItemEffect = false;
        }

        protected override async UniTask Load()
        {
            var preb = await AppCore.Res.LoadAsync<GameObject>(
                "hscharacterzhenghe.seg/prefab/item/炮弹.prefab", Token);
            // The block can be destroyed while the load is awaited, so returning here keeps the
            // rest of loading off a destroyed block.
            if (Destroyed)
            {
                return;
            }

            if (preb?.Result != null)
            {
                _itemPre = preb.Result;
            }

            await base.Load().SuppressCancellationThrow();
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _sceneCamera = this.FindObjectInGame<Camera>("Camera");
            _cannon = this.FindObjectInGame<SkinnedMeshRenderer>(
                "炮/虎蹲炮/汉字@虎蹲炮_互动_发射炮弹/新汉字-戚继光关卡-炮");
            _shellAnim = this.FindObjectInGame<Animator>("炮/虎蹲炮/汉字@虎蹲炮_互动_发射炮弹");
            _shell = this.FindObjectInGame<Transform>(
                "炮/虎蹲炮/汉字@虎蹲炮_互动_发射炮弹/新汉字-戚继光关卡-炮弹");
            _shellFirePoint = this.FindObjectInGame<Transform>(
                "炮/虎蹲炮/汉字@虎蹲炮_互动_发射炮弹/炮弹发射点");
            _shipRoot = this.FindObjectInGame<Transform>("海盗船");
            _fireEffect = FindObjectInGame(
                "炮/虎蹲炮/汉字@虎蹲炮_互动_发射炮弹/新汉字-戚继光关卡-炮弹/炮弹拖尾");
            // One slot per ship child. Transform.Find gives null for a ship that has no 着火特效
            // child.
            _fireTrans = new Transform[_shipRoot.childCount];
            for (var i = 0; i < _shipRoot.childCount; i++)
            {
                _fireTrans[i] = _shipRoot.GetChild(i).Find("着火特效");
            }
        }

        protected override void AddItemWidget(int index, Transform tran)
        {
            Items[index] = AddWidget<HsZhengHe0205ItemWidget>(tran);
            if (_itemPre != null)
            {
                var effect = UnityEngine.Object.Instantiate(_itemPre, tran);
                ((HsZhengHe0205ItemWidget)Items[index]).SetItem(effect.transform);
            }
        }


        protected override void InitGameData()
        {
            base.InitGameData();
            foreach (Transform tr in _shipRoot)
            {
                _ship.Add(tr);
            }

            // Turns the cannon mount toward the first ship over one second.
            _shellAnim.transform.parent.DOLookAt(_ship[0].position, 1f).SetLink(_shellAnim.transform.parent.gameObject);
            for (var i = 0; i < _fireTrans.Length; i++)
            {
                _fires.Add(_fireTrans[i]);
            }

            // Dropped once its entries are copied into _fires, which OnControlFire shortens as
            // ships sink.
            _fireTrans = null;
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget itemBase)
        {
            var item = (HsZhengHe0205ItemWidget)itemBase;
            // Maps the item's effect from UI space into the scene. Its screen point gets a z equal
            // to the scene camera's z plus _relativeDep, and ScreenToWorldPoint reads that z as
            // distance from the camera.
            var endPos = AppCore.UI.UICamera.WorldToScreenPoint(item.Effect.position);
            endPos.z = _sceneCamera.transform.position.z + _relativeDep;
            endPos = _sceneCamera.ScreenToWorldPoint(endPos);
            Audio.Sound.PlayAsync("hscharacterzhenghe.seg/audio/sound/zh0205001.ogg", Token);

            // Drives blend shape 0 of the cannon mesh from 0 to 100 over one second, then hides
            // the item's effect.
            DOTween.To(() => 0, x => { _cannon.SetBlendShapeWeight(0, x); }, 100, 1)
                .SetLink(_cannon.gameObject).OnComplete(() => { item.Effect.gameObject.SetActive(false); });
            _shell.gameObject.SetActive(true);
            // With From, the shell travels from the item's projected position back to where it
            // sits, after a one-second delay, so it looks as if it flies from the answer into the
            // cannon.
            _shell.DOMove(endPos, 1).SetDelay(1f).From().SetLink(_shell.gameObject).OnComplete(() =>
            {
                DOTween.To(() => 100, x => { _cannon.SetBlendShapeWeight(0, x); }, 0, 1)
                    .SetLink(_cannon.gameObject)
                    .OnComplete(() =>
                    {
                        _oriPos = _shell.localPosition;
                        _shell.position = _shellFirePoint.position;
                        _shellAnim.SetTrigger("Launch");
                        AddTimeOut(() =>
                        {
                            Audio.Sound.PlayAsync("hscharacterzhenghe.seg/audio/sound/zh0205002.ogg", Token);
                            App.Main.EffectManager.PlayHolders(_fireEffect.name, _fireEffect);
                        }, 0.22f);
                        // Flies the shell along a three-point CatmullRom curve to the current
                        // ship. It starts 0.22 seconds late to match the launch sound and trail.
                        _shell.DOPath(GetPath(_shell.position, _ship[0]), 1f,
                            PathType.CatmullRom, PathMode.Full3D, 10).SetDelay(0.22f)
                            .SetLink(_shell.gameObject).OnComplete(() =>
                            {
                                _index++;
                                _shell.gameObject.SetActive(false);
                                OnControlFire();
                                // The first and second hits lower the ship by 0.15 each. The third
                                // drops it by 3, hides it at the end and moves aim to the next
                                // ship. For example, after hits 1, 2 and 3 the ship sits 0.15,
                                // 0.30 and 3.30 below its start.
                                if (_index != 3)
                                {
                                    _ship[0].DOMoveY(-0.15f, 1)
                                        .SetRelative().SetLink(_ship[0].gameObject);
                                }
                                else
                                {
                                    // Kept in a local because _ship[0] changes a few lines below,
                                    // before the sink tween completes.
                                    var tempShip = _ship[0];
                                    tempShip.DOMoveY(-3, 1)
                                        .SetRelative().SetLink(tempShip.gameObject).OnComplete(() =>
                                        {
                                            tempShip.gameObject.SetActive(false);
                                        });
                                    _ship.RemoveAt(0);
                                    _index = 0;
                                    if (_ship.Count > 0)
                                    {
                                        _shellAnim.transform.parent
                                            .DOLookAt(_ship[0].position, 1f)
                                            .SetLink(_shellAnim.transform.parent.gameObject);
                                    }
                                }

                                // Base right-answer handling waits one second after the hit, until
                                // the trail is hidden and the shell is reset.
                                AddTimeOut(() =>
                                {
                                    App.Main.EffectManager.HideHolders(_fireEffect.name, _fireEffect);
                                    _shell.localPosition = _oriPos;
                                    base.OnAnswerRight(item);
                                }, 1);
                            });
                    });
            });
        }


        private Vector3[] GetPath(Vector3 starPos, Transform endPoint)
        {
            // The control point lies _scale of the way from start to target and is lifted _offestY
            // along the target's up axis. For example, start (0,0,0) and target (10,0,0) with up
            // (0,1,0) give (7.5,2,0).
            var calPos = ((endPoint.position - starPos) * _scale) + starPos;
            _paths[0] = starPos;
            _paths[1] = calPos + (endPoint.up * _offestY);
            _paths[2] = endPoint.position;
            return _paths;
        }

        private void OnControlFire()
        {
            // Stage 0 starts this ship's fire at half size and stage 1 grows it to 0.8. Stage 2
            // sets it to full size and removes it from the list, so the next ship's fire becomes
            // _fires[0].
            if (_fireCount == 0f)
            {
                _fireCount++;
                App.Main.EffectManager.PlayHolders(_fires[0].name, _fires[0].gameObject);
                _fires[0].localScale = Vector3.one * 0.5f;
            }
            else if (_fireCount == 1f)
            {
                _fireCount++;
                _fires[0].localScale = Vector3.one * 0.8f;
            }
            else if (_fireCount == 2f)
            {
                _fireCount++;
                _fires[0].localScale = Vector3.one;
                _fires.RemoveAt(0);
                _fireCount = 0f;
            }
        }
    }
}
