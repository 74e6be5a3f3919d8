/*
 * Runs a dodging round game in which a flying character carrying a rider alternates between a high
 * and a low position while an enemy fires at it. Each correct answer flies an effect from the item
 * to just below the rider. The character then moves up or down, the enemy's attack is triggered,
 * and after _attackTime the attack effect is launched at where the character was. Ordinary rounds
 * return to the base OnAnswerRight shortly after. The final round first slows the background,
 * moves the camera and enemy, and plays the winners' animations.
 */
using App;
using App.Main;
using DG.Tweening;
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{
    public class HsDaYu0204Block : HsGameBaseBlock
    {
        public const string NAME = "HsDaYu0204Block";
        private Camera _sceneCamera;
        private Transform _cameraEndPoint;
        private GameObject _attackEffect;
        private Animator _characteraAni;
        public Animator _duoBaoAni;
        private readonly float _localUpY = 1.5f;
        private readonly float _localDownY = -0.5f;
        private readonly float _deltaTime = 1f;
        private readonly float _attackTime = 0.52f;
        private ZhuiZhu_SkyWidget _sceneWidget;
        /// <summary>
        /// Starts false, so the first answer moves the character up and later answers alternate
        /// down, up, down.
        /// </summary>
        private bool _isUp;
        private Vector3 _cameraOffset;
        public Animator _enemyAnima;
        private Vector3 _oriEffectPos;

        protected override void InitData()
        {
            base.InitData();
            _itemEffectPath = GetCommonItemEffectPath();
            _itemEffectNum = 1;
        }

        protected override void InitGameData()
        {
            base.InitGameData();
            _sceneWidget = AddWidget<ZhuiZhu_SkyWidget>(_sceneObj.transform);
            _sceneWidget.InitBackgroundAutoMove();
            _cameraOffset = _cameraEndPoint.position - _characteraAni.transform.position;
            // Remembered so each answer can return the attack effect, moved by the previous
            // attack, to its starting local position.
            _oriEffectPos = _attackEffect.transform.localPosition;
        }

        protected override void OnFirstInitItem()
        {
            PlayLoopFlySound(true);
        }

        protected override void PlayRightSound()
        {
            base.PlayRightSound();
            PlayItemEffectRightSound();
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget item)
        {
            item.SpecialHide();
            _currentRoundCount++;
            PlayItemEffectFlySound();
            var effect = _itemEffectTrans[0].gameObject;
            effect.transform.position = item.transform.position;
            effect.SetActive(false);
            effect.SetActive(true);
            // The target is half a unit below the rider, passed through OnSetPos with no camera.
            effect.transform.DOMove(OnSetPos(_duoBaoAni.transform.position + new Vector3(0, -0.5f, 0), null), 1f).OnComplete(() =>
            {
                App.Main.EffectManager.HideHolders(_attackEffect.name, _attackEffect);
                _attackEffect.transform.localPosition = _oriEffectPos;
                // Read before the character moves, so the attack aims at the spot being left.
                // Example: with _isUp false the character climbs to local Y 1.5 and the shot goes
                // to its old low position; with _isUp true the target is raised by 1 to the head,
                // and the character drops to -0.5.
                Vector3 targetPos = _characteraAni.transform.position;
                if (_isUp)
                {
                    targetPos.y += 1f;//对准游戏者头顶（高度+1）
                    _isUp = false;
                    Audio.Sound.PlayAsync("hscharacterdayu.seg/audio/sound/dyhd0204002.ogg", Token);
                    _characteraAni.transform.DOLocalMoveY(_localDownY, _deltaTime).SetLink(_characteraAni.gameObject); //下
                }
                else
                {
                    _isUp = true;
                    Audio.Sound.PlayAsync("hscharacterdayu.seg/audio/sound/dyhd0204001.ogg", Token);
                    _characteraAni.transform.DOLocalMoveY(_localUpY, _deltaTime).SetLink(_characteraAni.gameObject); //上
                }
                _enemyAnima.SetTrigger("RunAttack");
                Audio.Sound.PlayAsync("hscharacterdayu.seg/audio/sound/dyhd0204003.ogg", Token);
                // The attack effect is shown and sent to targetPos 0.52 after the enemy's attack
                // trigger, matching _attackTime.
                DG.Tweening.DOTween.Sequence().AppendInterval(_attackTime).AppendCallback(() =>
                {
                    App.Main.EffectManager.ShowHolders(_attackEffect.name, _attackEffect);
                    _attackEffect.transform.DOMove(targetPos, 1f);
                }).SetLink(_attackEffect.gameObject);
                // Fires 0.8 + 0.52 = 1.32 after the effect lands, before the attack flight that
                // started at 0.52 and lasts 1 has finished.
                DG.Tweening.DOTween.Sequence().AppendInterval(0.8f + _attackTime).AppendCallback(() =>
                {
                    if (_currentRoundCount == RoundCount)
                    {
                        _sceneWidget.backgroundAutoMoveCtrl.OnSpeed(() =>
                        {
                            _sceneWidget.backgroundAutoMoveCtrl.OnStop(null, 0.2f);
                        }, 1f, 1f);
                        // Rebuilds the camera end point from the character's present position plus
                        // the offset captured in InitGameData.
                        _cameraEndPoint.position = _characteraAni.transform.position + _cameraOffset;
                        _sceneCamera.transform.DOMove(_cameraEndPoint.position, 1.0f).SetLink(_sceneCamera.gameObject);
                        _enemyAnima.transform.DOBlendableMoveBy(new Vector3(-2f, 0, 0), 0.5f).SetLink(_enemyAnima.gameObject); //敌人后退
                        // Idle and Happy start 1 after the final-round moves begin, and the base
                        // handler runs 0.7 later.
                        DG.Tweening.DOTween.Sequence().AppendInterval(1f).AppendCallback(() =>
                        {
                            _characteraAni.SetTrigger("Idle");
                            _duoBaoAni.SetTrigger("Happy");
                            PlayDuoBaoHappySound(); //角色胜利
                        }).AppendInterval(0.7f).AppendCallback(() =>
                        {
                            base.OnAnswerRight(item);
                        }).SetLink(_characteraAni.gameObject).SetLink(_duoBaoAni.gameObject);
                    }
                    else
                    {
                        base.OnAnswerRight(item);
                    }
                });
            }).SetLink(effect);
        }

        public override void OnRemove()
        {
            base.OnRemove();
            // Stops the looping fly sound started in OnFirstInitItem.
            PlayLoopFlySound(false);
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _sceneCamera = FindObjectInGame<Camera>("Camera");
            _attackEffect = FindObjectInGame("祝融_NOani_0/祝融攻击弹道");
            _cameraEndPoint = FindObjectInGame<Transform>("CameraEnd");
            _characteraAni = FindObjectInGame<Animator>("汉字@毕月乌_互动_带人飞行");
            _enemyAnima = FindObjectInGame<Animator>("祝融_NOani_0");
            _duoBaoAni = FindObjectInGame<Animator>("汉字@毕月乌_互动_带人飞行/all_point/pelvis/Spine2/ribcage/end_18/head/多宝_NOani_0");
        }
    }
}
