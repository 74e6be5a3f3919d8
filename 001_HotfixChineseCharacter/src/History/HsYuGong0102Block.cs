/*
 * Plays one round of striking a big stone. On a right answer the item is hidden, the round count
 * goes up, and a single impact effect flies from the item to the stone's end point in 1 s. When it
 * lands, the camera shakes, a hit sound plays and the stone animator receives the round count.
 * After 1.2 s the effect is hidden and base handling takes over. InitData asks for one effect from
 * the impact prefab path, and InitGameData takes it from _itemEffectTrans.
 */
using App.Main;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using UnityEngine;
using static Hotfix.Audio;

namespace Hotfix.ChineseCharacter.History
{
    public class HsYuGong0102Block : HsGameBaseBlock
    {
        public const string NAME = "HsYuGong0102\uFEFFBlock";
        private Animator _anima;
        private Transform _endPoint;
        private Camera _sceneCamera;
        private Transform _itemEffect;
        private Tweener _shakeCameraTweener;

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _anima = FindObjectInGame<Animator>("汉字@大石头_NOani_0");
            _endPoint = FindObjectInGame<Transform>("汉字@大石头_NOani_0/EndPoint");
            _sceneCamera = FindObjectInGame<Camera>("Camera");
        }

        protected override void InitData()
        {
            base.InitData();
            _itemEffectPath = "hscharacteryugong.seg/effect/撞击特效/撞击特效.prefab";
            _itemEffectNum = 1;
        }

        protected override void InitGameData()
        {
            base.InitGameData();
            _itemEffect = _itemEffectTrans[0];
        }

        protected override void PlayRightSound()
        {
            base.PlayRightSound();
            PlayItemEffectRightSound();
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget item)
        {
            item.SpecialHide();
            // The count rises before the animation, so the crack parameter receives the new value:
            // the first right answer sets it to 1, the second to 2.
            _currentRoundCount++;
            Sound.PlayAsync("historystory.seg/audio/sound/hdty0000016_4.ogg",Token);
            // Stops a shake still running from an earlier answer, so it does not overlap the one
            // started when this effect lands.
            if (_shakeCameraTweener != null && _shakeCameraTweener.IsActive() && _shakeCameraTweener.IsPlaying())
            {
                _shakeCameraTweener.Kill();
            }

            _itemEffect.position = item.transform.position;
            _itemEffect.gameObject.SetActive(true);
            _itemEffect.DOMove(OnSetPos(_endPoint.position, _sceneCamera), 1f).SetLink(_itemEffect.gameObject)
                .OnComplete(() =>
                {
                    // The shake lasts 0.5 s with strength 0.05, vibrato 20 and randomness 30, and
                    // is linked to the camera object.
                    _shakeCameraTweener = _sceneCamera.transform.DOShakePosition(0.5f, 0.05f, 20, 30).SetLink(_sceneCamera.gameObject);
                    Sound.PlayAsync("hscharacteryugong.seg/audio/sound/yghd0102001.ogg",Token);
                    _anima.SetInteger("石头裂开", _currentRoundCount);
                    // The effect stays visible for 1.2 s after landing; only then is it hidden and
                    // the base right-answer handling runs.
                    AddTimeOut(()=>
                    {
                        _itemEffect.gameObject.SetActive(false);
                        base.OnAnswerRight(item);
                    }, 1.2f);
                });
        }
    }
}
