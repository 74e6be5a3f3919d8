/*
 * Plays a round-based hit sequence. Each correct answer flies one shared effect from the chosen
 * item to a target transform and makes the stone animator react. On the last round the stone
 * breaks and the end object pops out. FindGameObject resolves the scene references, InitData asks
 * for a single item effect, and InitGameData caches that effect, so OnAnswerRight depends on all
 * three having run. The base OnAnswerRight runs only inside tween and timeout callbacks, so the
 * base class advances after the animation ends.
 */
using DG.Tweening;
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{
    public class HsYuGong0503Block : HsGameBaseBlock
    {
        public const string NAME = "HsYuGong0503Block";

        private Camera _sceneCamera;

        private Animator _stoneAnima; //石头动画
        private Transform _endShowTrans;

        private Transform _itemEffect;
        private GameObject _shakeEffect; //石头抖动特效
        private GameObject _endEffect; //石头碎裂特效

        protected override void InitData()
        {
            base.InitData();
            _itemEffectPath = GetCommonItemEffectPath();
            // One effect instance is enough because every round reuses the same flying transform.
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
            // Hides the shake effect holder that the flight callback starts.
            App.Main.EffectManager.HideHolders(_shakeEffect.name,_shakeEffect);
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget item)
        {
            item.SpecialHide();
            // The count goes up before the flight, so the check in the timeout already includes
            // this answer. With RoundCount 3, the third correct answer makes the count 3 and takes
            // the breaking branch.
            _currentRoundCount++;
            PlayItemEffectFlySound();
            //飞行
            _itemEffect.position = item.transform.position;
            _itemEffect.gameObject.SetActive(true);
            _itemEffect.DOMove(_endShowTrans.position, 1).SetLink(_itemEffect.gameObject).OnComplete(() =>
            {
                App.Main.EffectManager.PlayHolders(_shakeEffect.name,_shakeEffect);
                Audio.Sound.PlayAsync("hscharacteryugong.seg/audio/sound/yghd0503001.ogg", Token);
                _stoneAnima.SetTrigger("Hit");
                // Waits one second for the hit reaction, then hides the effect and chooses between
                // breaking and going back to idle.
                AddTimeOut(() =>
                {
                    _itemEffect.gameObject.SetActive(false);
                    if (_currentRoundCount == RoundCount)
                    {
                        _stoneAnima.SetTrigger("Broken");
                        App.Main.EffectManager.PlayHolders(_endEffect.name,_endEffect);
                        Audio.Sound.PlayAsync("hscharacteryugong.seg/audio/sound/yghd0503002.ogg", Token);
                        _endShowTrans.GetComponent<Animator>().SetTrigger("JumpOut");
                        // The end object grows to scale 2 over 1.5 s after a 0.4 s delay, and the
                        // base handler runs only when that tween completes.
                        _endShowTrans.DOScale(2, 1.5f).SetDelay(0.4f).SetLink(_endShowTrans.gameObject)
                            .OnStart(() => { Audio.Sound.PlayAsync("hscharacteryugong.seg/audio/sound/yghd0503003.ogg", Token); })
                            .OnComplete(() =>
                            {
                                base.OnAnswerRight(item);
                            });
                    }
                    else
                    {
                        _stoneAnima.SetTrigger("Idle");
                        base.OnAnswerRight(item);
                    }
                }, 1);
            });
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _sceneCamera = FindObjectInGame<Camera>("Camera");
            _stoneAnima = FindObjectInGame<Animator>("汉字@石头鸡蛋_互动_击碎_1");
            _endShowTrans = FindObjectInGame<Transform>("亥猪_NOani_0 (1)");
            _shakeEffect = FindObjectInGame("汉字@石头鸡蛋_互动_击碎_1/石头抖动");
            _endEffect = FindObjectInGame("汉字@石头鸡蛋_互动_击碎_1/石头打开");
        }
    }
}
