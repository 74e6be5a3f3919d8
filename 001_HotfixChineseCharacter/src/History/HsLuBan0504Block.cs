/*
 * Runs a round where each correct answer sends a basin from the tapped item's on-screen spot into
 * the 3D scene, and the character then jumps onto it. A basin prefab is loaded before the base
 * load, and a copy is attached to each item widget as its Effect. On a right answer, the Effect's
 * UI-camera screen position is turned into a scene point. The next child of the basin root flies
 * from there along a three-point arc, and the character turns and moves onto it. Round counting
 * and the final camera move happen in tween callbacks, so base.OnAnswerRight runs only after those
 * animations finish.
 */
namespace Hotfix.ChineseCharacter.History
{
    using System.Collections.Generic;
    using System;
    using UnityEngine;
    using DG.Tweening;
    using Cysharp.Threading.Tasks;
    using App.Main;
    using static XPI.Res;
    using static Hotfix.Audio;
    using static Hotfix.AppCore;

    /// <summary>
    /// 鲁班释字
    /// </summary>
    public class HsLuBan0504Block : HsGameBaseBlock
    {
        public const string NAME = nameof(HsLuBan0504Block);
        // 组件

        private Animator _characterAnima;
        private Transform _root;
        private Camera _sceneCamera;
        private Transform _cameraEndPoint;
        private Transform _fallEffect;
        // 配置发射的偏移深度
        private readonly float _depth = 35.0f;
        /// <summary>
        /// Height in world units added to the arc's middle point, above the straight line from
        /// start to end.
        /// </summary>
        private readonly float _high = 1.6f;
        /// <summary>
        /// Fraction of the way from start to end at which the arc's middle point sits.
        /// </summary>
        private readonly float _scale = 0.6f;
        /// <summary>
        /// Index into _parts and _penAnima of the next basin to fly in; children before index 6 are
        /// never moved here, and each right answer advances it by one.
        /// </summary>
        private int _currentIndex = 6;
        /// <summary>
        /// Shared by every GetPath call and handed straight to DOPath, so each new path overwrites
        /// the previous one.
        /// </summary>
        private Vector3[] _paths = new Vector3[3];
        private GameObject _itemPre;

        private List<Transform> _parts = new List<Transform>();
        /// <summary>
        /// Filled in the same loop as _parts, so index i of both lists refers to the same basin
        /// child.
        /// </summary>
        private List<Animator> _penAnima = new List<Animator>();

        protected override void InitData()
        {
            base.InitData();
            _proxy.isLoadStayItemEffect = false;
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _characterAnima = FindObjectInGame<Animator>("子鼠/子鼠_NOani_0 (1)");
            _root = FindObjectInGame<Transform>("盆");
            _sceneCamera = FindObjectInGame<Camera>("Camera");
            _cameraEndPoint = FindObjectInGame<Transform>("CameraEndPoint");
            _fallEffect = FindObjectInGame<Transform>("入水特效1");
            foreach (Transform item in _root)
            {
                _parts.Add(item);
                // An entry is added for every child even when GetComponent finds no Animator,
                // which keeps the two lists aligned.
                _penAnima.Add(item.GetComponent<Animator>());
            }
        }

        protected override async UniTask Load()
        {
            // Awaited before base.Load; if the block is destroyed meanwhile, nothing further runs,
            // and if the load gives no result, _itemPre stays null.
            var itemPreRes = await AppCore.Res.LoadAsync<GameObject>("hscharacterluban.seg/prefab/item/盆.prefab", Token);
            if (Destroyed) return;
            var itemRes = itemPreRes as IRes<GameObject>;
            if (itemRes != null && itemRes.Result != null)
            {
                _itemPre = itemRes.Result;
            }

            await base.Load().SuppressCancellationThrow();
        }

        protected override void AddItemWidget(int index, Transform tran)
        {
            Items[index] = AddWidget<HsLuBan0504ItemWidget>(tran);
            // Without a loaded prefab the widget gets no basin copy and its Effect stays unset.
            if (_itemPre != null)
            {
                GameObject item = GameObject.Instantiate(_itemPre, tran);
                ((HsLuBan0504ItemWidget)Items[index]).SetItem(item.transform);
            }
        }

        protected override void InitGameData()
        {
            base.InitGameData();
            Sound.PlayAsync("hscharacterluban.seg/audio/sound/gsp0404002.ogg", Token, true).Forget();
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget itemBase)
        {
            itemBase.SpecialHide();
            HsLuBan0504ItemWidget item = (HsLuBan0504ItemWidget)itemBase;
            Vector3 des;
            des = AppCore.UI.UICamera.WorldToScreenPoint(item.Effect.position);
            // ScreenToWorldPoint takes z as a depth, so a scene camera at z = -10 gives a depth of
            // 25 with _depth 35.
            des.z = _sceneCamera.transform.position.z + _depth;
            des = _sceneCamera.ScreenToWorldPoint(des);

            // The UI copy is hidden as the 3D basin takes its place; ShowItem turns it back on.
            item.Effect.gameObject.SetActive(false);
            // The splash is stopped, moved under the basin about to fly, and restarted after 0.9
            // s, just before the 1 s flight ends.
            App.Main.EffectManager.HideHolders(_fallEffect.name, _fallEffect.gameObject);
            _fallEffect.SetParent(_parts[_currentIndex]);
            _fallEffect.localPosition = Vector3.zero;
            AddTimeOut(() => { App.Main.EffectManager.PlayHolders(_fallEffect.name, _fallEffect.gameObject); }, 0.9f);
            // The arc must be computed from the basin's resting position before the next line
            // moves the basin to the start point.
            GetPath(des, _parts[_currentIndex].position);
            _parts[_currentIndex].position =des;
            _parts[_currentIndex].gameObject.SetActive(true);
            _parts[_currentIndex].DOPath(_paths, 1f, PathType.Linear, PathMode.Full3D).SetLink(_parts[_currentIndex].gameObject)
                .OnComplete(()=>
                {
                    Sound.PlayAsync("hscharacterluban.seg/audio/sound/gsp0504002.ogg", Token, false).Forget();
                    _characterAnima.transform.parent.DOLookAt(_parts[_currentIndex].position, 0.3f).SetLink(_characterAnima.gameObject);
                    _characterAnima.SetTrigger("跳水");
                    // Lambdas read the _currentIndex field when they run, and it rises only after
                    // the character's move completes, so this 0.4 s trigger and the move target
                    // still refer to the same basin.
                    AddTimeOut(() => { _penAnima[_currentIndex].SetTrigger("跳"); }, 0.4f);
                    _characterAnima.transform.parent.DOMove(_parts[_currentIndex].position, 0.84f).SetLink(_characterAnima.gameObject).
                        OnComplete(()=>
                        {
                            _currentIndex++;
                            _currentRoundCount++;
                            // On the last round the character jumps from the final basin to a
                            // fixed point. After that, the camera adapter is removed, the field of
                            // view narrows to 10 over 1 s, and the camera moves to
                            // _cameraEndPoint. base.OnAnswerRight waits for that camera move.
                            if (_currentRoundCount==RoundCount)
                            {
                                _characterAnima.transform.parent.DOLookAt(new Vector3(-5.865f,-0.239f,0.292f), 0.3f).SetLink(_characterAnima.gameObject);
                                _characterAnima.SetTrigger("跳水");
                                _characterAnima.transform.parent.DOMove(new Vector3(-5.865f,-0.239f,0.292f), 0.84f).SetLink(_characterAnima.gameObject).
                                    OnComplete(() => {
                                        RemoveCameraScreenAdapter(_sceneCamera);
                                        DOTween.To(() => {return _sceneCamera.fieldOfView; }, x => { _sceneCamera.fieldOfView = x; }, 10f, 1f).SetLink(_sceneCamera.gameObject);
                                        _characterAnima.SetTrigger("开心反馈2");
                                        _characterAnima.transform.parent.DOLocalRotate(new Vector3(0f,191.935f,0f), 0.3f).SetLink(_characterAnima.gameObject);
                                        _sceneCamera.transform.DOMove(_cameraEndPoint.position, 1f).SetLink(_sceneCamera.gameObject).OnComplete(() => {
                                            base.OnAnswerRight(item);
                                        });

                                    });
                                return;
                            }
                            // Non-final rounds hand over as soon as the character lands.
                            base.OnAnswerRight(item);
                        });
                });
                
              

        }
        /// <summary>
        /// Fills _paths with start, a raised middle point and end; e.g. start (0,0,0) and end
        /// (10,0,0) give a middle of (6,1.6,0) with _scale 0.6 and _high 1.6.
        /// </summary>
        private Vector3[] GetPath(Vector3 starPos, Vector3 endPos)
        {
            _paths[0] = starPos;
            Vector3 pos = (endPos - starPos) * _scale + starPos;
            _paths[1] = pos + Vector3.up * _high;
            _paths[2] = endPos;
            return _paths;
        }

    }

    public class HsLuBan0504ItemWidget : HsGameItemBaseWidget
    {
        public Transform Effect { get; private set; }

        protected HsLuBan0504ItemWidget(Transform transform) : base(transform)
        {
        }


        /// <summary>
        /// Stores the basin copy as both Effect and shake target, with a fixed local offset, a
        /// fixed rotation and a uniform scale of -294, negative on all three axes.
        /// </summary>
        public void SetItem(Transform item)
        {
            Effect = item;
            item.localPosition = new Vector3(0.0f, -40.0f, 100);
            item.localEulerAngles = new Vector3(163, 0, 0);
            item.localScale = Vector3.one*(-294.0f);
            _shakeTran = item;
        }
        /// <summary>
        /// Re-enables the basin copy that OnAnswerRight hid, before the base shows the item.
        /// </summary>
        public override void ShowItem()
        {
            Effect.gameObject.SetActive(true);
            base.ShowItem();
        }
    }
}
