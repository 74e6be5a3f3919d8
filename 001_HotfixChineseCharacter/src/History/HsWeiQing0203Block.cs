/*
 * Runs a spoon-and-bucket round. A spoon prefab is loaded, one instance is parented under each
 * item's transform as its UI spoon, and each item widget is paired with a scene spoon found by
 * index. On a right answer the UI spoon is hidden and the scene spoon is placed at the same screen
 * point. The scene spoon is then tweened to a scoop pose and a pour pose while the bucket water
 * rises. The base right-answer handling runs only when that chain ends, and on the last round only
 * after a final camera move.
 */
using System;
using static Hotfix.AppCore;
using static Hotfix.Audio;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using UnityEngine;
using static XPI.Res;

namespace Hotfix.ChineseCharacter.History
{
    public class HsWeiQing0203Block : HsGameBaseBlock
    {
        /// <summary>
        /// Distance from the scene camera's near plane at which the scene spoon is placed,
        /// recomputed on each right answer.
        /// </summary>
        private float _distance;
        /// <summary>
        /// Screen position of the UI spoon from the UI camera, reused as the screen point for the
        /// scene camera's ray.
        /// </summary>
        private Vector3 _pos;
        private GameObject _itemPre;
        public const string NAME = "HsWeiQing0203Block";

        private Camera _targetCamera;
        private Transform _spoonUpWaterTran;
        private Transform _pourWaterTran;
        private Transform _waterSurfaceTran;

        private Transform _cameraEndPoint;

        protected override void InitData()
        {
            base.InitData();
            _proxy.isLoadStayItemEffect = false;
        }

        protected override async UniTask Load()
        {
            // The prefab is awaited before base.Load is called. If loading gives no result,
            // _itemPre stays null and AddItemWidget creates no spoons.
            var res = await AppCore.Res.LoadAsync<GameObject>("hscharacterweiqing.seg/prefab/item/勺子.prefab", Token);
            if (!Destroyed)
            {
                if (res != null && res.Result != null)
                {
                    _itemPre = res.Result;
                }

                await base.Load().SuppressCancellationThrow();
            }
        }

        protected override void AddItemWidget(int index, Transform tran)
        {
            Items[index] = AddWidget<HsWeiQing0203ItemWidget>(tran);
            if (_itemPre != null)
            {
                var newItem = GameObject.Instantiate(_itemPre, tran);
                // Scene spoons are matched by a one-based suffix, so index 0 pairs with 勺子1.
                var spoon3dTran = FindObjectInGame<Transform>($"勺子{index + 1}");
                (Items[index] as HsWeiQing0203ItemWidget).SetItem(spoon3dTran.transform, newItem.transform);
            }
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget itemBase)
        {
            itemBase.SpecialHide();
            var item = itemBase as HsWeiQing0203ItemWidget;
            // The dot product with the camera's forward gives the spoon's depth along the view
            // axis. The near plane is subtracted because ScreenPointToRay starts its ray on the
            // near plane. Example: depth 5 and near plane 0.3 give 4.7.
            _distance = Vector3.Dot(item.Spoon3dTran.position - _targetCamera.transform.position,
                _targetCamera.transform.forward) - _targetCamera.nearClipPlane;
            _pos = AppCore.UI.UICamera.WorldToScreenPoint(item.SpoonUITran.position);
            // 隐藏道具，切换层级
            item.SpoonUITran.gameObject.SetActive(false);
            // The scene spoon appears under the screen point where the UI spoon was, at about its
            // previous depth.
            item.Spoon3dTran.position = _targetCamera.ScreenPointToRay(_pos).GetPoint(_distance);
            item.Spoon3dTran.gameObject.SetActive(true);
            // Scoop phase: position, rotation and scale all tween over 0.8 s to the scoop marker,
            // and only the scale tween carries the completion callback.
            item.Spoon3dTran.DOMove(_spoonUpWaterTran.position, 0.8f).SetLink(item.Spoon3dTran.gameObject);
            item.Spoon3dTran.DORotate(_spoonUpWaterTran.eulerAngles, 0.8f).SetLink(item.Spoon3dTran.gameObject);
            item.Spoon3dTran.DOScale(_spoonUpWaterTran.lossyScale, 0.8f).SetLink(item.Spoon3dTran.gameObject)
                .OnComplete(() =>
                {
                    Audio.Sound.PlayAsync("historystory.seg/audio/sound/hdty05001.ogg", Token, false);
                    App.Main.EffectManager.PlayHolders(item.GetWaterObj.name, item.GetWaterObj);
                    item.SpoonAnim.SetTrigger("舀水");
                });

            // The pour phase starts 2.3 s after the scoop tweens, leaving 1.5 s after they end for
            // the scoop animation.
            item.Spoon3dTran.DOMove(_pourWaterTran.position, 0.8f).SetDelay(2.3f).SetLink(item.Spoon3dTran.gameObject);
            item.Spoon3dTran.DORotate(_pourWaterTran.eulerAngles, 0.8f).SetDelay(2.3f).SetLink(item.Spoon3dTran.gameObject);
            item.Spoon3dTran.DOScale(_pourWaterTran.lossyScale, 0.8f).SetDelay(2.3f).SetLink(item.Spoon3dTran.gameObject).OnComplete(() =>
            {
                item.GetWaterObj.SetActive(false);
                item.SpoonAnim.SetTrigger("倒水");
                // The pour effect is shown 0.5 s and hidden 1.5 s after the pour tween ends.
                AddTimeOut(()=> { App.Main.EffectManager.PlayHolders(item.PourEffect.name, item.PourEffect); }, 0.5f);
                AddTimeOut(()=> { App.Main.EffectManager.HideHolders(item.PourEffect.name, item.PourEffect); }, 1.5f);
                
                // The water surface's local Y rises relative to its current value, so the rises
                // add up over rounds. With 0.015 per round, three rounds raise it by 0.045.
                _waterSurfaceTran.DOLocalMoveY(_riseHigh, 2.5f).SetRelative().SetLink(_waterSurfaceTran.gameObject).OnComplete(() =>
                {
                    App.Main.EffectManager.HideHolders(item.PourEffect.name, item.PourEffect);
                    item.Spoon3dTran.gameObject.SetActive(false);
                    // The round counter advances only at the end of the animation chain. On the
                    // last round the camera first moves to CameraEndPoint over 1.2 s, while other
                    // rounds call the base handler at once.
                    _currentRoundCount++;
                    if (_currentRoundCount == RoundCount)
                    {
                        _targetCamera.transform.DOMove(_cameraEndPoint.transform.position, 1.2f).SetLink(_targetCamera.gameObject).OnComplete(() =>
                        {
                            base.OnAnswerRight(item);
                        });
                    }
                    else
                    {
                        base.OnAnswerRight(item);
                    }
                });
            });
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _targetCamera = FindObjectInGame<Camera>("Camera");
            _spoonUpWaterTran = FindObjectInGame<Transform>("舀水位置");
            _pourWaterTran = FindObjectInGame<Transform>("倒水位置");
            _waterSurfaceTran = FindObjectInGame<Transform>("新汉字-水桶/新汉字-水桶水001");

            _cameraEndPoint = FindObjectInGame<Transform>("CameraEndPoint");
        }

        /// <summary>
        /// Per-round rise of the water surface in local units, used as a relative tween offset.
        /// </summary>
        private float _riseHigh = 0.015f;
    }

    public class HsWeiQing0203ItemWidget : HsGameItemBaseWidget
    {
        public Transform Spoon3dTran { get; private set; }
        public Transform SpoonUITran { get; private set; }
        public GameObject PourEffect { get; private set; }
        public GameObject GetWaterObj { get; private set; }
        public Animator SpoonAnim { get; private set; }

        /// <summary>
        /// Original local pose of the scene spoon, captured in SetItem so that ShowItem can undo
        /// the moves made in OnAnswerRight.
        /// </summary>
        private Vector3 _oriLoSpoon3dPos;
        
        private Vector3 _oriLoSpoon3dScale;
        private Vector3 _oriLoSpoonEuler3dAngle;

        protected HsWeiQing0203ItemWidget(Transform transform) : base(transform)
        { }

        /// <summary>
        /// The UI spoon gets a fixed local pose and becomes the base widget's _shakeTran. The scene
        /// spoon's current local pose is stored, and its effect children and Animator are looked
        /// up.
        /// </summary>
        public void SetItem(Transform spoon3dTran, Transform spoonUITran)
        {
            SpoonUITran = spoonUITran;
            // 具体的缩放跟ui关卡那边的获取水值相关
            SpoonUITran.localPosition = new Vector3(-27.3273f, -126.9537f, -98.83989f);
            SpoonUITran.localEulerAngles = new Vector3(-9.724f, -181.558f, -19.446f);
            SpoonUITran.localScale = Vector3.one * 658f;
            
            _shakeTran = SpoonUITran;
            Spoon3dTran = spoon3dTran;
            _oriLoSpoon3dPos = Spoon3dTran.localPosition;
            _oriLoSpoonEuler3dAngle = Spoon3dTran.localEulerAngles;
            _oriLoSpoon3dScale = Spoon3dTran.localScale;
            PourEffect = Spoon3dTran.Find("shaozi_00/倒水特效").gameObject;
            GetWaterObj = Spoon3dTran.Find("舀水特效").gameObject;
            SpoonAnim = Spoon3dTran.GetComponent<Animator>();
        }
        
        /// <summary>
        /// Shows the UI spoon again and restores the scene spoon's stored pose. The scene spoon's
        /// active state is left as it is.
        /// </summary>
        public override void ShowItem()
        {
            SpoonUITran.gameObject.SetActive(true);
            Spoon3dTran.localPosition = _oriLoSpoon3dPos;
            Spoon3dTran.localEulerAngles = _oriLoSpoonEuler3dAngle;
            Spoon3dTran.localScale = _oriLoSpoon3dScale;
            base.ShowItem();
        }
    }
}
