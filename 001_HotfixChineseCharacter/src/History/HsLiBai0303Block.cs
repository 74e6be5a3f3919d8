/*
 * Plays a ladle-and-flagon animation for each correct answer, then hands the answer to the base
 * block. Load fetches a ladle prefab, and AddItemWidget puts a copy of it on each item widget.
 * FindGameObject collects scene objects, and InitGameData reads them, so it must run after. On a
 * right answer, the item is hidden and a coroutine flies the scene ladle from the item's screen
 * position into the scene, dips it, opens the flagon, pours with an effect, covers the flagon and
 * sends the ladle away. Only then does the base OnAnswerRight run. Every fourth round, the filled
 * flagon moves to the next free slot point and a fresh flagon slides in if rounds remain.
 */
using DG.Tweening;

using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using ILRuntime.Redstone;
using static XPI.Res;
using static UnityEngine.ParticleSystem;
using static Hotfix.Audio;

namespace Hotfix.ChineseCharacter.History
{
    public class HsLiBai0303Block : HsGameBaseBlock
    {
        private Camera _sceneCamera;
        private Animator _wineSpoonAnim;
        private Animator _flagonAnim;
        private GameObject _flagonOriginal;
        private Transform _flyStartPoint;
        private Transform _getWinePoint;
        private Transform _pourWinePoint;
        private Transform[] _flagonPoints;

        private Transform _winespoon;
        private GameObject _flagon;
        private Vector3 _getWinePos;
        private Vector3 _pourWinePos;
        private GameObject _pourEffect;
        private List<Transform> _flagonPointList;

        private GameObject _itemPre;
        public const string NAME = "HsLiBai0303Block";

        protected override void InitData()
        {
            base.InitData();
            _proxy.isLoadStayItemEffect = false;
        }

        protected override async UniTask Load()
        {
            var resHandle = await AppCore.Res.LoadAsync<GameObject>("hscharacterlibai.seg/prefab/item/酒勺.prefab", Token);
            // The block can be destroyed during the await; returning here avoids touching fields
            // or running the base load on a dead block.
            if (Destroyed)
                return;
            if (resHandle != null)
            {
                if(resHandle.Result != null)
                    _itemPre = resHandle.Result;
            }
            // Cancellation of the base load ends quietly instead of throwing out of Load.
            await base.Load().SuppressCancellationThrow();
        }

        protected override void AddItemWidget(int index, Transform tran)
        {
            // The widget is created even if the ladle prefab failed to load; the ladle copy is
            // only attached when the prefab exists.
            Items[index] = AddWidget<HsLiBai0303ItemWidget>(tran);
            if (_itemPre != null)
            {
                var obj = Object.Instantiate(_itemPre, tran);
                ((HsLiBai0303ItemWidget)Items[index]).SetItem(obj.transform);
            }
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _sceneCamera = FindObjectInGame<Camera>("Camera");
            _wineSpoonAnim = FindObjectInGame<Animator>("酒勺");
            _flagonOriginal = FindObjectInGame("酒壶Original");
            _flyStartPoint = FindObjectInGame<Transform>("新汉字-李白互动-酒勺 (3)");
            _getWinePoint = FindObjectInGame<Transform>("装酒点");
            _pourWinePoint = FindObjectInGame<Transform>("倒酒点");
            Transform flagonParent = FindObjectInGame<Transform>("酒壶位置点");
            // Slot points are the children of the position parent, in hierarchy order, which is
            // the order filled flagons take them.
            _flagonPoints = new Transform[flagonParent.childCount];
            for (int i = 0; i < _flagonPoints.Length; i++)
            {
                _flagonPoints[i] = flagonParent.GetChild(i);
            }
        }
        protected override void InitGameData()
        {
            base.InitGameData();
            _winespoon = _wineSpoonAnim.transform;
            // The pour effect is expected to be the ladle's third child (index 2).
            _pourEffect = _winespoon.GetChild(2).gameObject;
            _getWinePos = _getWinePoint.position;
            _pourWinePos = _pourWinePoint.position;
            _winespoon.gameObject.SetActive(false);
            // The template flagon is never filled itself; each filled flagon is a fresh clone, so
            // the template stays available for later clones.
            _flagon = Object.Instantiate(_flagonOriginal, _flagonOriginal.transform.parent);
            _flagon.SetActive(true);
            _flagonAnim = _flagon.GetComponent<Animator>();
            // Because of From(), the flagon starts 5 units toward -z and slides into its placed
            // position over 1.5 seconds.
            _flagon.transform.DOBlendableMoveBy(Vector3.forward * -5, 1.5f, false).From().SetLink(_flagon.gameObject);
            // The array is copied into a list so used points can be removed from the front without
            // changing the array.
            _flagonPointList = new List<Transform>();//酒壶抵达位置列表
            for (int i = 0; i < _flagonPoints.Length; i++)
            {
                _flagonPointList.Add(_flagonPoints[i]);
            }
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget itemBase)
        {
            itemBase.SpecialHide();
            // base.OnAnswerRight is deferred to the end of the coroutine, so round handling waits
            // for the whole animation.
            AddCoroutine(WineSpoon((HsLiBai0303ItemWidget)itemBase));
           
        }

        private Vector3 GetWorldPosition(Vector3 uiPos)
        {
            // The UI position is projected to the screen and then unprojected through the scene
            // camera. ScreenToWorldPoint takes the z value as depth, so the point lands at a fixed
            // depth set from the camera's z.
            var pos = AppCore.UI.UICamera.WorldToScreenPoint(uiPos);
            pos.z = _sceneCamera.transform.position.z - 6f;
            return _sceneCamera.ScreenToWorldPoint(pos);
        }

        private IEnumerator WineSpoon(HsLiBai0303ItemWidget item)
        {
            // The ladle is first set at the fill point. The three From() tweens then make it start
            // with the fly-start rotation and scale and at the item's ladle position, and reach
            // the fill point over 1 second.
            _winespoon.position = _getWinePos;
            _winespoon.gameObject.SetActive(true);
            _winespoon.DORotate(_flyStartPoint.eulerAngles, 1).From().SetLink(_winespoon.gameObject);
            _winespoon.DOScale(_flyStartPoint.localScale, 1).From().SetLink(_winespoon.gameObject);
            _winespoon.DOMove(GetWorldPosition(item.WineSpoon.position), 1).From().SetLink(_winespoon.gameObject);
            // The item's own ladle is hidden, so only the flying scene ladle is visible.
            item.WineSpoon.gameObject.SetActive(false);
            yield return Coro.Wait(1);
            Sound.PlayAsync($"hscharacterlibai.seg/audio/sound/lb0303001.ogg", Token);
            // The ladle dips 0.4 down and comes back up. The waits of 0.9 and 0.8 seconds let each
            // 0.8-second tween finish.
            _winespoon.DOBlendableLocalMoveBy(Vector3.up * -0.4f, 0.8f, false).SetEase(Ease.InOutBack).SetLink(_winespoon.gameObject);
            yield return Coro.Wait(0.9f);
            _winespoon.DOBlendableLocalMoveBy(Vector3.up * 0.4f, 0.8f, false).SetEase(Ease.InOutBack).SetLink(_winespoon.gameObject);
            yield return Coro.Wait(0.8f);
            _flagonAnim.SetTrigger("Open");
            Sound.PlayAsync($"hscharacterlibai.seg/audio/sound/lb0303002.ogg", Token);
            yield return Coro.Wait(0.2f);
            // The 0.8-second wait that follows matches this move, so the pour trigger fires once
            // the ladle has arrived.
            _winespoon.DOMove(_pourWinePos, 0.8f);
            yield return Coro.Wait(0.8f);
            _wineSpoonAnim.SetTrigger("Pour");
            yield return Coro.Wait(0.75f);
            App.Main.EffectManager.PlayHolders(_pourEffect.name, _pourEffect);
            yield return Coro.Wait(2.45f);         
            _flagonAnim.SetTrigger("Cover");
            // The ladle leaves 5 units toward -z. Only when that tween completes is it hidden, the
            // pour effect released and the base answer handling run.
            _winespoon.DOBlendableMoveBy(Vector3.forward * -5, 0.8f, false).SetLink(_winespoon.gameObject).OnComplete(() => 
            {
                _winespoon.gameObject.SetActive(false);
                App.Main.EffectManager.HideHolders(_pourEffect.name, _pourEffect);
                base.OnAnswerRight(item);
            });

            // The count rises now, about 0.8 seconds before base.OnAnswerRight runs in the
            // callback above.
            _currentRoundCount++;
            // On rounds 4, 8 and so on, the current flagon moves to the first remaining slot after
            // 0.4 seconds, and that slot is removed. A new flagon is made only if rounds remain.
            // For example, with RoundCount 8, round 4 spawns one and round 8 does not.
            if (_currentRoundCount % 4 == 0) 
            {
                _flagon.transform.DOMove(_flagonPointList[0].position, 0.5f).SetDelay(0.4f).SetLink(_flagon.gameObject).OnComplete(()=>
                { 
                    _flagonPointList.RemoveAt(0);
                    // This is read when the move completes, not when it was scheduled.
                    if (_currentRoundCount < RoundCount) 
                    {
                        _flagon = Object.Instantiate(_flagonOriginal, _flagonOriginal.transform.parent);
                        _flagon.SetActive(true);
                        _flagonAnim = _flagon.GetComponent<Animator>();
                        _flagon.transform.DOBlendableMoveBy(Vector3.forward * -5, 1.5f, false).From().SetLink(_flagon.gameObject);
                    }
                });
            }
        }
    }
}
