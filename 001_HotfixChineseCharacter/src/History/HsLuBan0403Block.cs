/*
 * Runs a round-based answer game in which each correct answer flies the next pier of a bridge into
 * the scene. InitGameData gathers the pier children of _root into _parts. AddItemWidget attaches a
 * copy of the loaded prefab to each answer widget. OnAnswerRight maps that copy's UI position into
 * the scene, animates the pier in from there, and then advances _currentRoundCount.
 */
using Cysharp.Threading.Tasks;
using DG.Tweening;
using UnityEngine;
using static XPI.Res;

namespace Hotfix.ChineseCharacter.History
{
    public class HsLuBan0403Block : HsGameBaseBlock
    {
        private GameObject _itemPre;
        public const string NAME = "HsLuBan0403Block";
        private Transform _root;
        private Camera _sceneCamera;//主相机
        private Transform _cameraEndPoint;
        /// <summary>
        /// The screen z is set to the scene camera's world z plus this value and passed to
        /// ScreenToWorldPoint as the depth of the pier's start point.
        /// </summary>
        private readonly float _relativeDep = 25;
        private GameObject _effect;
        /// <summary>
        /// Piers are indexed by _currentRoundCount, so the child order under _root must match the
        /// round order.
        /// </summary>
        private System.Collections.Generic.List<Transform> _parts = new System.Collections.Generic.List<Transform>();
        protected override void InitData()
        {
            base.InitData();
            _proxy.isLoadStayItemEffect = false;
        }

        protected override async UniTask Load()
        {
            IRes<GameObject> itemPre = await AppCore.Res.LoadAsync<GameObject>("hscharacterluban.seg/prefab/item/桥墩.prefab", Token);
            // If the block was destroyed during the await, base.Load is skipped.
            if (Destroyed)
                return;
            if (itemPre != null && itemPre.Result != null)
            {
                _itemPre = itemPre.Result;
            }
            await base.Load().SuppressCancellationThrow();
        }

        protected override void InitGameData()
        {
            base.InitGameData();
            foreach (Transform item in _root)
            {
                _parts.Add(item);
            }
            Audio.Sound.PlayAsync("hscharacterluban.seg/audio/sound/gsp0404002.ogg", Token, true);
        }
        protected override void FindGameObject()
        {
            base.FindGameObject();
            _root = FindObjectInGame<Transform>("新汉字-鲁班关卡-桥墩");
            _sceneCamera = FindObjectInGame<Camera>("Camera");
            _cameraEndPoint = FindObjectInGame<Transform>("CameraEndPoint");
            _effect = FindObjectInGame("入水特效2");


        }

        protected override void AddItemWidget(int index, Transform tran)
        {
            Items[index] = AddWidget<HsLuBan0403ItemWidget>(tran);
            // Without a loaded prefab, SetItem is never called and the widget's Effect stays
            // unset.
            if (_itemPre != null)
            {
                var item = Object.Instantiate(_itemPre, tran);
                ((HsLuBan0403ItemWidget)Items[index]).SetItem(item.transform);
            }
        }
        protected override void OnAnswerRight(HsGameItemBaseWidget itemBase)
        {
            itemBase.SpecialHide();
            HsLuBan0403ItemWidget item = (HsLuBan0403ItemWidget)itemBase;
            Vector3 screenPos = AppCore.UI.UICamera.WorldToScreenPoint(item.Effect.position);//获取UI相机的屏幕坐标
            screenPos.z = _sceneCamera.transform.position.z + _relativeDep;
            screenPos = _sceneCamera.ScreenToWorldPoint(screenPos);//将屏幕坐标转换到场景相机的世界坐标
            // The widget's copy is hidden here, and its ShowItem reactivates it later.
            item.Effect.gameObject.SetActive(false);
            // The pier is shown first; DOMove with From then animates it from the mapped point
            // back to its placed position over one second.
            _parts[_currentRoundCount].gameObject.SetActive(true);
            //桥墩飞入动画
            _parts[_currentRoundCount].DOMove(screenPos, 1f).From().SetLink(_parts[_currentRoundCount].gameObject).OnComplete(() =>
            {
                // The counter advances only after the tween completes, so the splash below uses
                // the pier just placed at count minus one.
                _currentRoundCount++;

                Audio.Sound.PlayAsync("hscharacterluban.seg/audio/sound/gsp0403001.ogg", Token);
                // The splash is skipped when the new count is 6, 7 or 12; for example, no effect
                // plays after the sixth pier lands.
                if (_currentRoundCount != 6 && _currentRoundCount != 7 && _currentRoundCount != 12)
                {
                    //播放入水特效
                    _effect.transform.position = _parts[_currentRoundCount - 1].position;
                    App.Main.EffectManager.PlayHolders(_effect.name, _effect);
                }

                // On the last round, base answer handling waits until the camera has moved to the
                // end point, which takes a 0.5 s delay plus 1.5 s.
                if (_currentRoundCount == RoundCount)
                {
                    //镜头移动到终点
                    _sceneCamera.transform.DOMove(_cameraEndPoint.position, 1.5f).SetDelay(0.5f).SetLink(_sceneCamera.gameObject).OnComplete(() =>
                    {
                        base.OnAnswerRight(item);
                    });
                }
                else
                {
                    base.OnAnswerRight(item);
                }
            });

        }
    }
}
