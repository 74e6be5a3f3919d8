/*
 * Runs a round-based music game in which each item is bound to a numbered note-trail object. A
 * right answer plays that trail with a burst effect, then stuns the snake. Between rounds the
 * snake's dizzy effect is cleared and play goes on. After the last round the snake turns sad, its
 * animator freezes after 2 s, and the camera moves to its end point. Base answer handling runs
 * only after the coroutine's timings are done.
 */
using System.Collections;
using App.Main;
using static Hotfix.Audio;
using DG.Tweening;
using UnityEngine;
using ILRuntime.Redstone;

namespace Hotfix.ChineseCharacter.History
{
    public class HsShenNong0203Block : HsGameBaseBlock
    {
        public const string NAME = "HsShenNong0203Block";
        
        private Animator _harpAnim;
        private Animator _snakeAnim;
        private GameObject _effectBoom;
        private GameObject _snakeDizzyEffect;
        private Transform _sceneCamera;
        private Transform _cameraEndPoint;

        protected override void InitData()
        {
            base.InitData();

            _proxy.isLoadStayItemEffect = false;
        }

        protected override void AddItemWidget(int index, Transform tran)
        {
            Items[index] = AddWidget<HsShenNong0203ItemWidget>(tran);
            // Items map to children named with a two-digit suffix, so index 0 binds to the trail
            // ending 01. The pattern only fits up to nine items because the leading 0 is fixed.
            var itemTran = FindObjectInGame<Transform>("音符").Find($"音符拖尾0{index + 1}");
            ((HsShenNong0203ItemWidget)Items[index]).SetItem(itemTran);
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget itemBase)
        {
            var item = (HsShenNong0203ItemWidget) itemBase;
            // Hides the item, then plays the reward sequence, and base.OnAnswerRight waits until
            // the end of PlayItemEffect.
            item.SpecialHide();
            AddCoroutine(PlayItemEffect(item));
        }

        private IEnumerator PlayItemEffect(HsShenNong0203ItemWidget item)
        {
            EffectManager.PlayHolders(item.MusicEffect.name, item.MusicEffect);
            EffectManager.PlayHolders(_effectBoom.name, _effectBoom);
            
            Sound.PlayAsync("hscharactershennong.seg/audio/sound/snhd0203001.ogg", Token);
            // The note and burst effects play for 1.6 s before the snake reacts and they are
            // hidden.
            yield return Coro.Wait(1.6f);
            _snakeAnim.SetTrigger("Play");
            EffectManager.PlayHolders(_snakeDizzyEffect.name, _snakeDizzyEffect);
            Sound.PlayAsync("hscharactershennong.seg/audio/sound/snhd0203002.ogg", Token);
            EffectManager.HideHolders(item.MusicEffect.name, item.MusicEffect);
            EffectManager.HideHolders(_effectBoom.name, _effectBoom);
            
            // The round is counted before the 1 s wait, so the last-round check below already
            // includes this round.
            _currentRoundCount++;
            
            yield return Coro.Wait(1f);
            
            
            if (_currentRoundCount >= RoundCount)
            {
                _sceneCamera.DORotate(_cameraEndPoint.eulerAngles, 1f).SetDelay(0.5f).SetLink(_sceneCamera.gameObject);
                _sceneCamera.DOMove(_cameraEndPoint.position, 1f).SetDelay(0.5f).SetLink(_sceneCamera.gameObject).OnComplete(() =>
                {
                    base.OnAnswerRight(item);
                });
                _snakeAnim.SetTrigger("Sad");
                AddTimeOut(() =>
                {
                    // Setting speed to 0 freezes the snake on its sad pose 2 s after the trigger.
                    _snakeAnim.speed = 0;
                }, 2f);
            }
            else
            {
                // The dizzy effect is cleared only between rounds, so on the last round it stays
                // on.
                EffectManager.HideHolders(_snakeDizzyEffect.name, _snakeDizzyEffect);
                base.OnAnswerRight(item);
            }
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _harpAnim = FindObjectInGame<Animator>("巴蛇_NOani_0 (1)");
            _snakeAnim = FindObjectInGame<Animator>("巴蛇_NOani_0 (1)");
            _effectBoom = FindObjectInGame("汉字@五弦琴_互动_弹奏/新汉字-古琴/音效特效");
            _snakeDizzyEffect = FindObjectInGame("巴蛇_NOani_0 (1)/蛇眩晕特效");
            _sceneCamera = FindObjectInGame<Transform>("Camera");
            _cameraEndPoint = FindObjectInGame<Transform>("GameObject");
        }
    }

    public class HsShenNong0203ItemWidget : HsGameItemBaseWidget
    {
        public GameObject MusicEffect { get; private set; }
        
        protected HsShenNong0203ItemWidget(Transform transform) : base(transform)
        {
            
        }

        /// <summary>
        /// Reparents the trail under the item, centres it, and gives it a fixed turn and scale so
        /// it plays from the item's position.
        /// </summary>
        public void SetItem(Transform item)
        {
            MusicEffect = item.gameObject;
            item.SetParent(transform);
            item.localPosition = Vector3.zero;
            item.localEulerAngles = new Vector3(0f, 180f, 0f);
            item.localScale = new Vector3(203.489f, 203.489f, 1.36f);
        }
    }
}
