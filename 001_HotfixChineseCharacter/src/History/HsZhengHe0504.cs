/*
 * Loads three item prefabs and a `_tornado` effect, then gives each answer slot a widget holding a
 * copy of one prefab chosen by slot index. A right answer flies that copy into `_tornado` along a
 * curved three-point path while it scales up and rotates to zero. The tornado then shrinks, or
 * collapses on the final round, before the base handler runs. `_path` is shared by every answer
 * and rebuilt before each flight. The item widget records its copy's starting pose so `ShowItem`
 * can undo the flight.
 */
namespace Hotfix.ChineseCharacter.History
{
    using System;
    using System.Runtime.CompilerServices;
    using Cysharp.Threading.Tasks;
    using DG.Tweening;
    using DG.Tweening.Plugins.Options;
    using ILRuntime.Redstone;
    using UnityEngine;
    using DOTween = DG.Tweening.DOTween;

    public class HsZhengHe0504Block : HsGameBaseBlock
    {
        public const string NAME = "HsZhengHe0504Block";

        private GameObject _itemPre1;

        private GameObject _itemPre13;

        private GameObject _itemPre3;

        private Transform _tornado;

        /// <summary>
        /// Reused for every flight and overwritten by `OnSetPath`, so it only holds the most recent
        /// answer's path.
        /// </summary>
        private Vector3[] _path = new Vector3[3];

        protected override void InitData()
        {
            base.InitData();
            _proxy.isLoadStayItemEffect = false;
        }

        protected override async UniTask Load()
        {
            var res1 = await AppCore.Res.LoadAsync<GameObject>("hscharacterzhenghe.seg/prefab/item/冰块1.prefab",Token);
            // Each await can end after the block is torn down, so this check stops the loading
            // from touching a destroyed block.
            if (Destroyed) return;
            if (res1 != null && res1.Result != null)
            {
                _itemPre1 = res1.Result;
            }
            var res3 = await AppCore.Res.LoadAsync<GameObject>("hscharacterzhenghe.seg/prefab/item/冰块3.prefab",Token);
            if (Destroyed) return;
            if (res3 != null && res3.Result != null)
            {
                _itemPre3 = res3.Result;
            }
            var res13 = await AppCore.Res.LoadAsync<GameObject>("hscharacterzhenghe.seg/prefab/item/冰块13.prefab",Token);
            if (Destroyed) return;
            if (res13 != null && res13.Result != null)
            {
                _itemPre13 = res13.Result;
            }
            // Cancellation inside the base load does not throw here; the `Destroyed` check after
            // the next load covers teardown.
            await base.Load().SuppressCancellationThrow();
            var resTornado = await AppCore.Res.LoadAsync<GameObject> ( "hscharacterzhenghe.seg/effect/龙卷风特效/龙卷风特效.prefab",Token);
            if (Destroyed) return;
            if(resTornado != null && resTornado.Result != null)
            {
                // Parented under the UI object so its world position can serve as the flight
                // target.
                var effT = UnityEngine.Object.Instantiate(resTornado.Result , _uiProfile.uiObj.transform);
                _tornado = effT.transform;
            }
        }


        protected override void AddItemWidget(int index, Transform tran)
        {
            Items[index] = this.AddWidget<HsZhengHe0504ItemWidget>(tran);
            // Slots 0 and 3 share `_itemPre3`, slot 1 uses `_itemPre1` and slot 2 uses
            // `_itemPre13`. Any other index gets a widget but no effect.
            if (index == 0 || index == 3)
            {
                if (_itemPre3 != null)
                {
                    GameObject eff = UnityEngine.Object.Instantiate(_itemPre3, tran);
                    ((HsZhengHe0504ItemWidget)Items[index]).SetItem(eff.transform);
                }
            }
            else if (index == 1)
            {
                if (_itemPre1 != null)
                {
                    GameObject eff = UnityEngine.Object.Instantiate(_itemPre1, tran);
                    ((HsZhengHe0504ItemWidget)Items[index]).SetItem(eff.transform);
                }
            }
            else if (index == 2)
            {
             
                if (_itemPre13 != null)
                {
                    GameObject eff = UnityEngine.Object.Instantiate(_itemPre13, tran);
                    ((HsZhengHe0504ItemWidget)Items[index]).SetItem(eff.transform);
                }
            }
        }
    
        protected override void InitGameData()
        {
            base.InitGameData();
            // This sound keeps playing across rounds until the final flight stops it 0.7 s after
            // landing.
            Audio.Sound.PlayAsync("hscharacterzhenghe.seg/audio/sound/zh0504001.ogg", Token, true);
        }
        protected override void OnAnswerRight(HsGameItemBaseWidget itemBase)
        {
            HsZhengHe0504ItemWidget item = (HsZhengHe0504ItemWidget)itemBase;

            // The copy moves 200 units back along local z before its world position is read, so
            // the path starts from the shifted point.
            item.Effect.localPosition = new Vector3(item.Effect.localPosition.x, item.Effect.localPosition.y, item.Effect.localPosition.z - 200f);
            OnSetPath(item.Effect.position, _tornado.position);
            Audio.Sound.PlayAsync("hscharacterzhenghe.seg/audio/sound/zh0504002.ogg", Token, false);
           
            item.Effect.DOScale(72f, 1f).SetLink(item.Effect.gameObject);
            item.Effect.DORotate(Vector3.zero, 1f).SetLink(item.Effect.gameObject);
            // Scale, rotation and path all last 1 s and run together. `SetLink` ends each tween if
            // the effect's object is destroyed.
            item.Effect.DOPath(_path, 1f, PathType.CatmullRom).SetLink(item.Effect.gameObject).OnComplete(() =>
            {
                // The round only counts once the flight lands, not when the answer is chosen.
                _currentRoundCount++;
                if (_currentRoundCount == RoundCount)
                {
                    AddTimeOut(() =>
                    {
                        XPI.Aud.IAudioPlaybackInfo info = Audio.Sound.GetInfo("hscharacterzhenghe.seg/audio/sound/zh0504001.ogg");
                        if (info != null)
                        {
                            info.Stop(false, true);
                        }
                    }, 0.7f);
                    _tornado.DOScale(0f, 1f).SetLink(_tornado.gameObject);
                }
                else
                {
                    // Each non-final round shrinks every axis to the current x scale minus 0.07.
                    // For example, 1.0 becomes 0.93 and then 0.86.
                    _tornado.DOScale(_tornado.localScale.x - 0.07f, 1f).SetLink(_tornado.gameObject);
                }
                
                item.Effect.DOScale(0, 1f).SetLink(item.Effect.gameObject).OnComplete(() =>
                {
                    // The base handler runs about 2 s after the answer: 1 s of flight plus 1 s of
                    // shrinking.
                    base.OnAnswerRight(item);
                });
            });
        }

        private void OnSetPath(Vector3 startPos, Vector3 endPos)
        {
            _path[0] = startPos;
            // The control point lies 70% of the way from start to end, raised 350 units. For
            // example, start (0,0,0) and end (100,0,0) give (70,350,0), and the Catmull-Rom curve
            // passes through it.
            _path[1] = (endPos - startPos) * 0.7f + startPos + new Vector3(0, 350f, 0);
            _path[2] = endPos;
        }
    }

    public class HsZhengHe0504ItemWidget : HsGameItemBaseWidget
    {
        protected HsZhengHe0504ItemWidget(Transform transform) : base(transform)
        {
        }

        public Transform Effect { get; private set; }

        private Vector3 _oriPos;
        private Vector3 _oriSca;
        private Quaternion _oriRot;

        /// <summary>
        /// Must be called before `ShowItem` or `OnAnswerRight`, because both use `Effect`. Rotation
        /// is stored in world space, while position and scale are stored in local space.
        /// </summary>
        public void SetItem(Transform item)
        {
            Effect = item;
            _oriPos = Effect.localPosition;
            _oriRot = Effect.rotation;
            _oriSca = Effect.localScale;
            _shakeTran = item;
        }

        /// <summary>
        /// Undoes the flight's move, rotation and scale so a reshown item starts from its recorded
        /// pose.
        /// </summary>
        public override void ShowItem()
        {
            Effect.rotation = _oriRot;
            Effect.localPosition = _oriPos;
            Effect.localScale = _oriSca;
            base.ShowItem();
        }
    }
}
