/*
 * Runs a round-based block in which each correct answer sends one fire effect to a frozen fish,
 * fades its ice, and flies the fish into a bag. FindGameObject pairs each child of the "冰块" root
 * (the fish) with that child's second child (its ice), so both arrays share indices with
 * _currentRoundCount. InitGameData takes the single effect instance, re-anchors the tip button and
 * starts loading the bag's animator controller. OnAnswerRight chains tweens and a timeout, and
 * calls the base handler only at the end. On the last round, the base handler waits until the bag
 * has moved to its show point.
 */
using System;
using System.Collections.Generic;
using App;
using static Hotfix.Audio;
using Babybus.CodingTools;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using Hotfix.ChineseCharacter.History;
using UnityEngine;
using UnityEngine.UI;
using XPI;
using static XPI.Res;
using Vector3 = UnityEngine.Vector3;

namespace Hotfix.ChineseCharacter.History
{
    public class HsZhengHe0304Block : HsGameBaseBlock
    {
        public const   string     NAME = "HsZhengHe0304Block";
        private        Camera     _sceneCamera;
        private        Transform _pathPos;
        private        Transform _endPos;
        private        Transform _itemEffectTran;
        private        Animator   _bagAnim;
        private        Transform _bagShowPoint;
        private        Transform[]      _fish;
        private        Transform[]      _ices;
        protected override void InitData()
        {
            base.InitData();
            // One effect is requested here, and InitGameData reuses _itemEffectTrans[0] for every
            // round.
            _itemEffectPath = GetMagicCircleItemEffectPath(MagicCircleType.火魔法阵);
            _itemEffectNum = 1;
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _sceneCamera = FindObjectInGame<Camera>("Camera");
            _pathPos = FindObjectInGame<Transform>("Camera/汉字@背包_剧情_NOani_0 (1)/PathPos");
            _endPos = FindObjectInGame<Transform>("Camera/汉字@背包_剧情_NOani_0 (1)/EndPoint");
            _bagAnim = FindObjectInGame<Animator>("Camera/汉字@背包_剧情_NOani_0 (1)");
            _bagShowPoint = FindObjectInGame<Transform>("Camera/背包展示点");
            Transform iceRoot = FindObjectInGame<Transform>("冰块");
            // Every child of the root must have at least two children, because GetChild(1) is read
            // as its ice.
            _fish=new Transform[iceRoot.childCount];
            _ices=new Transform[iceRoot.childCount];
            for (int i = 0; i < iceRoot.childCount; i++)
            {
                _fish[i] = iceRoot.GetChild(i);
                _ices[i] = iceRoot.GetChild(i).GetChild(1);
            }
        }

        protected override void InitGameData()
        {
            base.InitGameData();
            _itemEffectTran = _itemEffectTrans[0];
            RectTransform tipButtonRect = _proxy.currentTipbutton.GetComponent<RectTransform>();
            // Centred anchors make anchoredPosition3D relative to the parent's centre, which puts
            // the button 112 units above it.
            tipButtonRect.anchorMin = Vector2.one * 0.5f;
            tipButtonRect.anchorMax = Vector2.one * 0.5f;
            tipButtonRect.anchoredPosition3D= new Vector3(0, 112, 0);
            LoadBag();
        }

        protected override void InitItems(List<string> words)
        {
            // Fixed x positions (-510, -225, 55, 340) are set on the item parents before the base
            // fills them; this needs at least four items.
            Items[0].transform.parent.localPosition = new Vector3(-510, 0,0);
            Items[1].transform.parent.localPosition = new Vector3(-225, 0,0);
            Items[2].transform.parent.localPosition = new Vector3(55, 0, 0);
            Items[3].transform.parent.localPosition = new Vector3(340, 0, 0);
            base.InitItems(words);
        }

        /// <summary>
        /// Fire-and-forget: errors are not awaited by callers, and it stops if the block was
        /// destroyed while loading.
        /// </summary>
        private async void LoadBag()
        {
            var loadAssert = await AppCore.Res.LoadAsync<RuntimeAnimatorController>("historystory.seg/animator/背包 1.controller",Token);
            if(this.Destroyed) return;
            if (loadAssert != null)
            {
                // The override controller wraps the loaded controller and sets no overrides here.
                AnimatorOverrideController bagOverrideController = new AnimatorOverrideController(loadAssert.Result);
                _bagAnim.runtimeAnimatorController = bagOverrideController;
            }
        }

        protected override void PlayRightSound()
        {
            base.PlayRightSound();
            PlayItemEffectRightSound();
            // A right answer also fires the bag's Play trigger and opening sound, on top of the
            // base sound.
            _bagAnim.SetTrigger("Play");
            PlayOpenBagSound();
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget item)
        {
            PlayMagicCircleItemEffectSound(MagicCircleType.火魔法阵);
            // The current fish's position is converted with the scene camera and used as the
            // effect's target.
            var vector = OnSetPos(_fish[_currentRoundCount].position, _sceneCamera);
            _itemEffectTran.position = item.transform.position;
            // Switching the effect off and on again makes components that start on enable run
            // again for this round.
            _itemEffectTran.gameObject.SetActive(false);
            _itemEffectTran.gameObject.SetActive(true);
            _itemEffectTran.DOMove(vector, 1).SetLink(_itemEffectTran.gameObject).OnComplete(() =>
            {
                // The callbacks read _currentRoundCount when they run. It only rises inside the
                // timeout, so the ice and the fish match the round the effect flew to. The ice
                // material fades to transparent white over 1 second.
                _ices[_currentRoundCount].GetComponent<MeshRenderer>().material.DOColor(new Color(1, 1, 1, 0),1).SetLink(_ices[_currentRoundCount].gameObject).OnComplete(() =>
                {
                    Vector3[] path = {_pathPos.position, _endPos.position};
                    var fish = _fish[_currentRoundCount];
                    // Shrinking starts after 0.5 seconds and lasts 0.5 seconds, so it ends with
                    // the 1-second path through PathPos to EndPoint.
                    fish.DOScale(0.2f, 0.5f).SetDelay(0.5f).SetLink(fish.gameObject);
                    fish.DOPath(path, 1,PathType.CatmullRom,PathMode.Full3D)
                        .SetLink(fish.gameObject)
                        .OnComplete(() =>
                        {
                            PlayPutBagSound();
                            _bagAnim.SetTrigger("Play");
                            AddTimeOut(() =>
                            {
                                // After the 2-second wait the fish is hidden by zero scale, and
                                // the round advances before it is compared with RoundCount; with 4
                                // rounds, the fourth fish makes the count 4 and sends the bag to
                                // its show point.
                                fish.localScale = Vector3.zero;
                                _currentRoundCount++;
                                if (_currentRoundCount == RoundCount)
                                {
                                    // The rotate, scale and move tweens all last 1 second, and
                                    // only the move's completion fires Shake and the base handler.
                                    _bagAnim.transform.DORotate(_bagShowPoint.eulerAngles, 1).SetLink(_bagAnim.gameObject);
                                    _bagAnim.transform.DOScale(_bagShowPoint.localScale, 1).SetLink(_bagAnim.gameObject);
                                    _bagAnim.transform.DOMove(_bagShowPoint.position, 1).SetLink(_bagAnim.gameObject).OnComplete(() =>
                                    {
                                        _bagAnim.SetTrigger("Shake");
                                        base.OnAnswerRight(item);
                                    });
                                }
                                else
                                {
                                    base.OnAnswerRight(item);
                                }
                            },2f);
                        });
                });
            });
        }
    }
}
