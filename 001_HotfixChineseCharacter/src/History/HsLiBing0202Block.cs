/*
 * Runs a bamboo-cutting answer game in which each correct answer turns the chosen item's on-screen
 * axe into a 3D axe. That axe flies to the front bamboo, plays a chop, and then the bamboo's top
 * half slides away. Load fetches the axe prefab before the base load so that AddItemWidget can
 * attach a UI copy to each item. FindGameObject builds the bamboo queue from the children of one
 * transform, in child order. Each round consumes the head of that queue. The camera moves to a
 * second position at the halfway round and returns to its starting position on the last.
 */
using System.Collections.Generic;
using App.Main;
using static Hotfix.AppCore;
using static Hotfix.Audio;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{
    public class HsLiBing0202Block : HsGameBaseBlock
    {
        public new const string NAME = "HsLiBing0202Block";

        private GameObject _itemPre;
        private Camera _targetCamera;
        private Transform _cameraSecondPos;

        private float _distance;
        private Vector3 _pos;

        private GameObject _kanEffect;
        private Vector3 _oriCameraPos;

        private List<Bamboo> _bambooList = new List<Bamboo>();

        protected override void InitData()
        {
            base.InitData();
            // Turns off the base class's stay-item effect, because the axes themselves stand in
            // for it.
            _proxy.isLoadStayItemEffect = false;
        }

        protected override async UniTask Load()
        {
            var item = await AppCore.Res.LoadAsync<GameObject>("hscharacterlibing.seg/prefab/item/斧头.prefab", Token);
            // A block destroyed while the prefab loaded skips the base load. A failed load leaves
            // _itemPre null, so items get no axes.
            if (!Destroyed)
            {
                if (item != null && item.Result != null)
                {
                    _itemPre = item.Result;
                }

                await base.Load().SuppressCancellationThrow();
            }
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();

            _targetCamera = FindObjectInGame<Camera>("Camera");
            _cameraSecondPos = FindObjectInGame<Transform>("CameraSecondPos");
            _kanEffect = FindObjectInGame("砍树特效02");
            var bambooTran = FindObjectInGame<Transform>("竹子");
            for (int i = 0; i < bambooTran.childCount; i++)
            {
                var bamboo = new Bamboo();
                bamboo.bambooAnim = bambooTran.GetChild(i).GetComponent<Animator>();
                bamboo.axePosTran = bamboo.bambooAnim.transform.Find("caifu_00/caifu_01/caifu_02");
                bamboo.axeObj = bamboo.bambooAnim.transform.Find("新汉字-孟母关卡5-斧头").gameObject;
                bamboo.topHalfBambooTran = bamboo.bambooAnim.transform.Find("zuzi_00/zuzi_01/zuzi_02/zuzi_03/上半截");
                _bambooList.Add(bamboo);
            }
        }

        protected override void AddItemWidget(int index, Transform tran)
        {
            // When the prefab is missing, the widget is still added but SetItem is never called.
            Items[index] = AddWidget<HsLiBing0202ItemWidget>(tran);
            if (_itemPre != null)
            {
                var itemUI = UnityEngine.Object.Instantiate(_itemPre, tran);
                // The 3D axe names count from 1, so item index 0 pairs with the axe ending in 1.
                var item3D = FindObjectInGame<Transform>($"Camera/斧头{index + 1}").gameObject;
                (Items[index] as HsLiBing0202ItemWidget).SetItem(itemUI.transform, item3D.transform);
            }
        }

        protected override void InitGameData()
        {
            base.InitGameData();
            // Captured after setup so the final round can bring the camera back here.
            _oriCameraPos = _targetCamera.transform.position;
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget itemBase)
        {
            // Incremented before any tweens, so the halfway and last-round checks in the callback
            // see this round's count.
            _currentRoundCount++;
            var item = itemBase as HsLiBing0202ItemWidget;
            // Depth of the 3D axe along the camera's view axis. The near clip distance is
            // subtracted because the ray from ScreenPointToRay starts at the near plane.
            _distance = Vector3.Dot(item.Axe3dTran.position - _targetCamera.transform.position, _targetCamera.transform.forward) - _targetCamera.nearClipPlane;
            _pos = AppCore.UI.UICamera.WorldToScreenPoint(item.AxeUITran.position);
            // Places the 3D axe on the target camera's ray through the UI axe's screen point at
            // the same depth. The swap to 3D therefore shows no jump on screen.
            item.Axe3dTran.position = _targetCamera.ScreenPointToRay(_pos).GetPoint(_distance);
            // The chop effect is reattached to the front bamboo each round, so it plays at the
            // bamboo being cut.
            _kanEffect.transform.SetParent(_bambooList[0].bambooAnim.transform);
            _kanEffect.transform.localPosition = Vector3.zero;
            _kanEffect.transform.localEulerAngles = Vector3.zero;
            item.SpecialHide();
            item.Axe3dTran.gameObject.SetActive(true);
            item.AxeUITran.gameObject.SetActive(false);

            item.Axe3dTran.DORotate(_bambooList[0].axePosTran.eulerAngles, 1f).SetLink(item.Axe3dTran.gameObject);
            item.Axe3dTran.DOScale(_bambooList[0].axePosTran.lossyScale, 1f).SetLink(item.Axe3dTran.gameObject);
            // Over one second the axe matches the position, rotation and world scale of the front
            // bamboo's axe anchor, then hands over to that bamboo's own axe.
            item.Axe3dTran.DOMove(_bambooList[0].axePosTran.position, 1f).SetLink(item.Axe3dTran.gameObject).OnComplete(() =>
            {
                item.Axe3dTran.gameObject.SetActive(false);
                _bambooList[0].axeObj.SetActive(true);
                _bambooList[0].bambooAnim.SetFloat("Speed", 1);
                Sound.PlayAsync("hscharacterlibing.seg/audio/sound/lb0202001.ogg", Token);
                // The chop effect is restarted at 0.2, 0.7 and 1.1 s, and each time it is hidden
                // first so it plays again from the start.
                AddTimeOut(() =>
                {
                    App.Main.EffectManager.HideHolders(_kanEffect.name, _kanEffect);
                    App.Main.EffectManager.PlayHolders(_kanEffect.name, _kanEffect);
                }, 0.2f);
                AddTimeOut(() =>
                {
                    App.Main.EffectManager.HideHolders(_kanEffect.name, _kanEffect);
                    App.Main.EffectManager.PlayHolders(_kanEffect.name, _kanEffect);
                }, 0.7f);
                AddTimeOut(() =>
                {
                    App.Main.EffectManager.HideHolders(_kanEffect.name, _kanEffect);
                    App.Main.EffectManager.PlayHolders(_kanEffect.name, _kanEffect);
                }, 1.1f);
                AddTimeOut(() =>
                {
                    _bambooList[0].axeObj.SetActive(false);
                    _bambooList[0].bambooAnim.SetFloat("Speed", 0);
                    // Reparenting frees the top half from the bamboo's animated hierarchy before
                    // it slides to world X of -10.
                    _bambooList[0].topHalfBambooTran.SetParent(_view.GamePrefab.transform.parent);
                    _bambooList[0].topHalfBambooTran.DOMoveX(-10, 0.5f).SetLink(_bambooList[0].topHalfBambooTran.gameObject).OnComplete(() =>
                   {
                       // Removing the head makes the next bamboo the target for the next round.
                       _bambooList.RemoveAt(0);
                       // Integer division: with RoundCount 6 the camera moves at round 3, and with
                       // 5 it moves at round 2.
                       if (_currentRoundCount == RoundCount / 2)
                       {
                           _targetCamera.transform.DOMove(_cameraSecondPos.position, 1.2f).SetLink(_targetCamera.gameObject).OnComplete(() =>
                           {
                               base.OnAnswerRight(item);
                           });
                       }
                       else
                       if (_currentRoundCount == RoundCount)
                       {
                           _targetCamera.transform.DOMove(_oriCameraPos, 1.2f).SetLink(_targetCamera.gameObject).OnComplete(() =>
                           {
                               base.OnAnswerRight(item);
                           });
                       }
                       else
                       {
                           base.OnAnswerRight(item);
                       }
                   });
                }, 2.5f);
            });
        }

        /// <summary>
        /// Cached references for one bamboo, built in FindGameObject from its child transforms.
        /// </summary>
        private class Bamboo
        {
            public Animator bambooAnim;
            public Transform axePosTran;
            public GameObject axeObj;
            public Transform topHalfBambooTran;
        }
    }
}
