/*
 * Runs a round-based answer game. On each right answer a trail effect flies from the chosen item
 * to a point 50 units below the position that `OnSetPos` derives from the bubble and camera. The
 * bubble then grows and the character plays its struggle trigger. On a non-final round, the bubble
 * resets after 2 seconds with a burst effect. On the final round, the character collapses and play
 * waits 4 seconds before the base right-answer handling. `FindGameObject` must run before
 * `InitGameData`, because the latter reads `_bubbleTran` and `_targetCamera`.
 */
using App.Main;
using static Hotfix.AppCore;
using DG.Tweening;
using ILRuntime.Redstone;
using UnityEngine;
using static XPI.Res;
using Ease = DG.Tweening.Ease;

namespace Hotfix.ChineseCharacter.History
{
    public class HsWeiQing0504Block : HsGameBaseBlock
    {
        public const string NAME = "HsWeiQing0504Block";
        private Camera _targetCamera;
        private Transform _bubbleTran;
        private Animator _chushuAnim;

        private GameObject _bubbleEffect;

        private Transform _itemEffectTran;

        private Vector3 _moveEnd;

        protected override void InitData()
        {
            base.InitData();
            _itemEffectPath = "historystory.seg/effect/水魔法拖尾/水魔法拖尾.prefab";
            // `InitGameData` reads `_itemEffectTrans[0]`, so at least one trail effect is
            // required.
            _itemEffectNum = 1;
        }

        protected override void InitGameData()
        {
            base.InitGameData();
            _itemEffectTran = _itemEffectTrans[0];
            var pos = OnSetPos(_bubbleTran.position, _targetCamera);
            _moveEnd = pos;
            // The trail stops 50 units below the bubble's derived position, not on it.
            _moveEnd.y -= 50;
            LoadEffect();
        }

        private async void LoadEffect()
        {
            var resBubbleEffect = await AppCore.Res.LoadAsync<GameObject>("hscharacterweiqing.seg/effect/大气泡破裂/大气泡破裂.prefab",Token);
            // The block can be torn down while the load awaits; returning here avoids
            // instantiating under a destroyed UI.
            if(Destroyed) return;
            if (resBubbleEffect != null && resBubbleEffect.Result != null)
            {
                _bubbleEffect = Object.Instantiate(resBubbleEffect.Result, _uiProfile.uiObj.transform);
                var pos = OnSetPos(_bubbleTran.position, _targetCamera);
                _bubbleEffect.transform.position = pos;
                // Kept hidden until a non-final right answer switches it on.
                _bubbleEffect.SetActive(false);
            }
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _targetCamera = this.FindObjectInGame<Camera>("Camera");
            _bubbleTran = this.FindObjectInGame<Transform>("气泡");
            _chushuAnim = this.FindObjectInGame<Animator>("处暑_NOani_0");
        }
        protected override void PlayRightSound()
        {
            base.PlayRightSound();
            PlayItemEffectRightSound();
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget item)
        {
            PlayItemWaterEffectFlySound();
            _itemEffectTran.position = item.transform.position;
            _itemEffectTran.gameObject.SetActive(true);
            _itemEffectTran.DOMove(_moveEnd, 1).SetLink(_itemEffectTran.gameObject).OnComplete(() =>
            {
                Audio.Sound.PlayAsync("hscharacterweiqing.seg/audio/sound/wq0504002.ogg",base.Token);
                // The count rises when the trail lands, before the bubble grows. For example, with
                // RoundCount 3 the third answer makes it 3 and takes the final branch.
                _currentRoundCount++;
                // The bubble grows to scale 7 over 0.8 seconds, and the 1.2 overshoot makes it
                // briefly pass 7 before settling.
                _bubbleTran.DOScale(7, 0.8f).SetEase(Ease.OutBack, 1.2f).SetLink(_bubbleTran.gameObject).OnComplete(() =>
                {
                    _chushuAnim.SetTrigger("挣扎");
                    if (_currentRoundCount == RoundCount)
                    {
                        _chushuAnim.SetBool("挣扎累趴", true);
                        AddTimeOut(()=>
                        {
                            _itemEffectTran.gameObject.SetActive(false);
                            base.OnAnswerRight(item);
                        },4);
                    }
                    else
                    {
                        // Switching the burst off here and on again after the delay restarts it
                        // each round.
                        _bubbleEffect.SetActive(false);
                        AddTimeOut(() =>
                        {
                            // Shrinking the bubble to zero lets the next round grow it from
                            // nothing.
                            _bubbleTran.localScale = Vector3.zero;
                            _bubbleEffect.SetActive(true);
                            Audio.Sound.PlayAsync("hscharacterweiqing.seg/audio/sound/wq0504001.ogg",base.Token);
                            _itemEffectTran.gameObject.SetActive(false);
                            base.OnAnswerRight(item);
                        },2);
                    }
                });
            });
        }
    }
}
