/*
 * Runs a bow-assembly round: each right answer sends two effect objects from the chosen item to
 * two bow pieces, then moves those pieces onto their slots on the bow, and after the final round
 * shows the finished bow wobbling in place. FindGameObject builds the piece and slot lists and the
 * first drag-trail slot, InitGameData clones the second trail and loads the trail visuals, and
 * OnAnswerRight chains FlyItem into CreateBowEnd before handing back to the base answer logic.
 */
using App.Main;
using DG.Tweening;
using ILRuntime.Redstone;
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
namespace Hotfix.ChineseCharacter.History
{
    public class HsShenNong0303Block : HsGameBaseBlock
    {
    
        public const string NAME = "HsShenNong0303Block";
    
        /// <summary>
        /// Two trail holders, one per flying piece; slot 1 is a clone of slot 0 made in
        /// InitGameData.
        /// </summary>
        GameObject[] _dragEffects;
        Transform _endShowBow;//最后弓的展示
        Transform _bowEndPoint;
        Camera _sceneCamera;
        /// <summary>
        /// Loose bow pieces, paired by index with the slots in _bowMaterialTargetList.
        /// </summary>
        Transform[] _bowMaterialList;
        Transform[] _bowMaterialTargetList;
        protected override void InitData()
        {
            base.InitData();
            _itemEffectPath = "historystory.seg/effect/汉字魔法特效/汉字魔法特效.prefab";
            // Two effects per answer, matching the two bow pieces moved each round.
            _itemEffectNum = 2;
        }
        protected override void InitGameData()
        {
            base.InitGameData();
            // The array and slot 0 come from FindGameObject, so that must already have run or this
            // line throws.
            _dragEffects[1] = GameObject.Instantiate(_dragEffects[0], _view.GamePrefab.transform);
            LoadDragEffect();
        }
        
        /// <summary>
        /// Fire-and-forget load; if the object is destroyed while waiting, it returns without
        /// touching the trail holders.
        /// </summary>
        private async void LoadDragEffect()
        {
            var asset = await AppCore.Res.LoadAsync<GameObject>("historystory.seg/effect/物件拖尾/物件拖尾.prefab",Token);
            if (Destroyed) return;
            if (asset != null && asset.Result!=null)
            {
                var trail = GameObject.Instantiate(asset.Result, _dragEffects[0].transform);
                var trailTwo = GameObject.Instantiate(asset.Result, _dragEffects[1].transform);
                trail.transform.localEulerAngles = new Vector3(-40, 0, 0);
                trailTwo.transform.localEulerAngles = new Vector3(-40, 0, 0);
                Transform tran = trail.transform.Find("Eff_baokai");
                if (tran!=null) tran.localScale = Vector3.one * 2f;
                tran = trailTwo.transform.Find("Eff_baokai");
                if (tran != null) tran.localScale = Vector3.one * 2f;
                // Layer 2 is Unity's built-in Ignore Raycast layer, so the trails do not block
                // picking.
                _dragEffects[0].SetLayer(2);
                _dragEffects[1].SetLayer(2);
            }
        }

        protected override void PlayRightSound()
        {
            base.PlayRightSound();
            PlayItemEffectRightSound();
        }
        protected override void OnAnswerRight(HsGameItemBaseWidget item)
        {
            item.SpecialHide();
            FlyItem(item, () =>
            {
                AddCoroutine(CreateBowEnd(item));
            });
        }

        /// <summary>
        /// Starts one flight per effect and calls callback once, only after the last piece has
        /// finished its move onto the bow.
        /// </summary>
        private void FlyItem(HsGameItemBaseWidget item,Action callback)
        {
            var index = 0;
            for (var i = 0; i < _itemEffectTrans.Length; i++)
            {
                // Two pieces per round: in round 1 (count 1) with i = 0 and 1 this picks pieces 2
                // and 3. _currentRoundCount is still the pre-increment value here because
                // CreateBowEnd bumps it later.
                Transform bowMat = _bowMaterialList[_currentRoundCount * 2 + i];
                Transform bowMatTarget = _bowMaterialTargetList[_currentRoundCount * 2 + i];
                var dragEffects = _dragEffects[i];
                // Turning the object off and on restarts its effect from the beginning.
                _itemEffectTrans[i].gameObject.SetActive(false);
                _itemEffectTrans[i].gameObject.SetActive(true);
                _itemEffectTrans[i].position = item.transform.position;
                PlayItemColorEffectFlySound();
                // The piece lives in the 3D scene but the effect flies in UI space, so the point
                // goes through screen coordinates from one camera to the other.
                Vector3 vector3 = _sceneCamera.WorldToScreenPoint(bowMat.position);
                vector3 = AppCore.UI.UICamera.ScreenToWorldPoint(vector3);
                _itemEffectTrans[i].DOMove(vector3, 0.8f).SetLink(_itemEffectTrans[i].gameObject).OnComplete(() =>
                {
                    // Reparenting to the slot's parent makes the slot's rotation and scale
                    // directly usable as the piece's end values.
                    bowMat.parent = bowMatTarget.parent;
                    dragEffects.transform.SetParent(bowMat);
                    dragEffects.transform.localPosition = Vector3.zero;
                    dragEffects.transform.localEulerAngles = Vector3.zero;
                    dragEffects.SetActive(false);
                    dragEffects.SetActive(true);
                    bowMat.DORotateQuaternion (bowMatTarget.rotation, 1.2f).SetLink(bowMat.gameObject);
                    bowMat.DOScale(bowMatTarget.localScale, 1.2f).SetLink(bowMat.gameObject);
                    // While the piece flies it is kept out of raycasts; after 1 s it returns to
                    // the default layer and gives a short pulse (1.35 and back, 0.14 s in all).
                    bowMat.gameObject.layer = 2;
                    Audio.Sound.PlayAsync("historystory.seg/audio/sound/hdty0000017.ogg",Token);
                    AddTimeOut(() =>
                    {
                        bowMat.gameObject.layer = 0;
                        bowMat.DOScale(1.35f, 0.07f).SetLoops(2, LoopType.Yoyo).SetLink(bowMat.gameObject);
                    }, 1f);
                    bowMat.DOMove(bowMatTarget.position, 1.2f).SetLink(bowMat.gameObject)
                     .OnComplete(()=>
                    {
                        // Shared counter across all the flights of this call; callback fires when
                        // it reaches the effect count.
                        index++;
                        if (index == _itemEffectTrans.Length)
                        {
                            callback();
                        }
                    });
                });
            }
        }

        /// <summary>
        /// Waits 0.2 s, advances the round and either finishes the level with the bow display or
        /// goes straight to the base right-answer handling.
        /// </summary>
        IEnumerator CreateBowEnd(HsGameItemBaseWidget item)
        {   
            yield return Coro.Wait(0.2f);
            _currentRoundCount++;
            // Last round: the assembled bow turns and moves to the display point over 1 s before
            // the idle animation starts.
            if (_currentRoundCount >= RoundCount)
            {
                _endShowBow.DORotate(_bowEndPoint.eulerAngles, 1).SetLink(_endShowBow.gameObject);
                _endShowBow.DOMove(_bowEndPoint.position, 1).SetLink(_endShowBow.gameObject);
                yield return Coro.Wait(1f);
                // The sequence runs about 3.2 s (two 1.6 s yoyo halves per axis plus a 0.02
                // downward bob) and restarts forever; SetLink stops it when the bow object is
                // destroyed.
                DOTween.Sequence()
                       .Append(_endShowBow.DOBlendableLocalRotateBy(_endShowBow.forward * 1f, 0.8f).SetLoops(2, LoopType.Yoyo).SetEase(Ease.Linear))
                       .Append(_endShowBow.DOBlendableLocalRotateBy(_endShowBow.forward * -1f, 0.8f).SetLoops(2, LoopType.Yoyo).SetEase(Ease.Linear))
                       .Insert(0, _endShowBow.DOBlendableLocalRotateBy(_endShowBow.up * 1f, 0.8f).SetLoops(2, LoopType.Yoyo).SetEase(Ease.Linear))
                       .Insert(0.8f, _endShowBow.DOBlendableLocalRotateBy(_endShowBow.up * -1f, 0.8f).SetLoops(2, LoopType.Yoyo).SetEase(Ease.Linear))
                       .Insert(0 , _endShowBow.DOBlendableLocalRotateBy(_endShowBow.right * 1f, 0.8f).SetLoops(2, LoopType.Yoyo).SetEase(Ease.Linear))
                       .Insert(0.8f, _endShowBow.DOBlendableLocalRotateBy(_endShowBow.right * -1f, 0.8f).SetLoops(2, LoopType.Yoyo).SetEase(Ease.Linear))
                       .Insert(0, _endShowBow.DOBlendableLocalMoveBy(Vector3.up * -0.02f, 1.6f).SetLoops(2, LoopType.Yoyo).SetEase(Ease.Linear))
                       .SetEase(Ease.Linear).SetLink(_endShowBow.gameObject).SetLoops(-1, LoopType.Restart);
                // Gives the wobble 1 s on screen before the base class moves on.
                yield return Coro.Wait(1f);
                base.OnAnswerRight(item);
            }
            else
            {
                base.OnAnswerRight(item);
            }
        }


        protected override void FindGameObject()
        {
            base.FindGameObject();
            _dragEffects = new GameObject[2];
            _dragEffects[0] = FindObjectInGame("物件拖尾");
            _endShowBow = FindObjectInGame<Transform>("弓");
            _bowEndPoint = FindObjectInGame<Transform>("弓展示");
            _sceneCamera = FindObjectInGame<Camera>("Camera");
            Transform targetMat = FindObjectInGame<Transform>("碎片");
            _bowMaterialList = new Transform[targetMat.childCount];
            for (int i = 0; i < targetMat.childCount; i++)
            {
                _bowMaterialList[i] = targetMat.GetChild(i);
            }
            // Slot order follows the bow's child order, so it must match the order of the pieces
            // under the piece root.
            _bowMaterialTargetList = new Transform[_endShowBow.childCount];
            for (int i = 0; i < _endShowBow.childCount; i++)
            {
                _bowMaterialTargetList[i] = _endShowBow.GetChild(i);
            }
        }
    }
}
