/*
 * Runs a two-horse race: each correct answer flies the item effect to a point above the player's
 * horse, then the horse speeds up, surges forward and eases back. On the last round the rival
 * horse runs off instead. Both horses are set running as soon as they are found, and the scene
 * widget keeps the background moving. The fly target is computed once in OnFirstInitItem and
 * reused for every answer, and the base answer handler runs only when the round's movement
 * finishes.
 */
using static XPI.Res;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using App.Main;
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{
    public class HsSunBin0304Block : HsGameBaseBlock
    {
        public const string NAME = "HsSunBin0304Block";
        /// <summary>
        /// Local X distance of each forward surge and of the return that follows it.
        /// </summary>
        readonly float _moveDistance = 2.5f;  

        private UnityEngine.Camera _sceneCamera;
        private UnityEngine.Animator _tianHorse;    //田马
        private UnityEngine.Animator _qiHorse;  //齐马

        private UnityEngine.GameObject _speedUpEffect;  //加速特效
        /// <summary>
        /// A UI-space point, so item effects flying from UI items end above the horse on screen.
        /// </summary>
        private UnityEngine.Vector3 _horcePosition;

        protected override void InitData()
        {
            base.InitData();
            //物品特效资源
            _itemEffectPath = GetCommonItemEffectPath();
            _itemEffectNum = 1;
        }
        protected override void FindGameObject()
        {
            base.FindGameObject();
            _sceneCamera = FindObjectInGame<Camera>("Camera");
            _tianHorse = FindObjectInGame<Transform>("田马").GetComponent<Animator>();
            _tianHorse.SetTrigger("Run");
            _qiHorse = FindObjectInGame<Transform>("齐马").GetComponent<Animator>();
            _qiHorse.SetTrigger("Run");
            _speedUpEffect = FindObjectInGame("田马/马加速特效");
        }

        protected override void InitGameData()
        {
            base.InitGameData();
            // The widget is attached to the scene object; the background movement it starts keeps
            // the race looking in motion while the horses run in place.
            _sceneWidget = AddWidget<ZhanGuoChunQiu_Prairie1Widget>(_sceneObj.transform);
            _sceneWidget.InitBackgroundAutoMove();
        }
        ZhanGuoChunQiu_Prairie1Widget _sceneWidget;
        protected override void OnFirstInitItem()
        {
            base.OnFirstInitItem();
            // The point 0.2 above the horse is projected to the screen with the scene camera, then
            // back into the UI camera's world, and lifted 50 units there. It is not recomputed
            // later, so it does not follow the horse's surges.
            _horcePosition = _sceneCamera.WorldToScreenPoint(_tianHorse.transform.position + UnityEngine.Vector3.up * 0.2f);
            _horcePosition = AppCore.UI.UICamera.ScreenToWorldPoint(_horcePosition);
            _horcePosition.y += 50;
        }

        protected override void PlayRightSound()
        {
            base.PlayRightSound();
            PlayItemEffectRightSound();
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget item)
        {
            //语音，特效
            PlayItemEffectFlySound();
            UnityEngine.Transform itemEffect = _itemEffectTrans[0];
            itemEffect.position = item.transform.position;
            itemEffect.gameObject.SetActive(false);
            itemEffect.gameObject.SetActive(true);
            itemEffect.DOMove(_horcePosition, 1f).SetLink(itemEffect.gameObject).OnComplete(delegate ()
            {
                PlayPursueFlyFeedbackEffectSound();
                AddTimeOut(delegate ()
                {
                    Audio.Sound.Play("hscharactersunbin.seg/audio/sound/sb0304001.ogg");
                    App.Main.EffectManager.HideHolders(_speedUpEffect.name, _speedUpEffect);
                    // Hiding the speed-up effect before showing it restarts it on every answer.
                    App.Main.EffectManager.ShowHolders(_speedUpEffect.name, _speedUpEffect);
                    // Ramps the animator's Speed parameter from 0 to 1 over one second.
                    DOTween.To(() => 0f, x => _tianHorse.SetFloat("Speed", x), 1f, 1).SetLink(_tianHorse.gameObject);

                    _currentRoundCount++;
                    // With RoundCount 3, rounds 1 and 2 surge forward for 2.2 seconds and return
                    // over 2 seconds before the base handler runs; round 3 moves the rival horse
                    // instead.
                    if (_currentRoundCount < RoundCount)  //小于游戏轮次
                    {
                        _tianHorse.transform.DOLocalMoveX(_tianHorse.transform.localPosition.x + _moveDistance, 2.2f).SetLink(_tianHorse.gameObject).SetEase(Ease.InOutQuad)
                            .OnComplete(() =>
                            {
                                AddTimeOut(()=>App.Main.EffectManager.HideHolders(_speedUpEffect.name, _speedUpEffect),0.5f);
                                DOTween.To(() => 1f, x => _tianHorse.SetFloat("Speed", x), 0f, 1);
                                _tianHorse.transform.DOLocalMoveX(_tianHorse.transform.localPosition.x - _moveDistance, 2f)
                                .SetLink(_tianHorse.gameObject).SetEase(Ease.InOutQuad)
                                .OnComplete(() => { base.OnAnswerRight(item); });
                            });
                    }
                    else
                    {
                        //播放对方马移动
                        _qiHorse.transform.DOMove(UnityEngine.Vector3.right * -12, 1.5f)
                            .SetRelative().SetLink(_qiHorse.gameObject).SetEase(Ease.InQuad).OnComplete(() => { base.OnAnswerRight(item); });
                    }
                }, 0.3f);
            });
        }
    }
}
