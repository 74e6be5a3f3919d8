/*
 * Runs an answer mini-game in which each right answer fires a fireball effect at a creature and
 * shrinks it by a fixed step along a data-driven curve. After the last round the creature is
 * removed with a disappear effect, a hidden character is revealed and the camera moves to its end
 * point. The base right-answer handler runs only after these tweens finish.
 */
namespace Hotfix.ChineseCharacter.History
{
    using App.Main;
    using DG.Tweening;
    using UnityEngine;
    using static Hotfix.Audio;

    public class HsHouYi0204Block : HsGameBaseBlock
    {
        private AnimationCurve _curve;

        private Vector3 _dogPos;

        private Transform _itemEffect;

        public const string NAME = "HsHouYi0204Block";

        private Camera _sceneCamera;

        private Transform _cameraEndPoint;

        private Transform _dog;
        private GameObject _houyi;
        private GameObject _dispearEffect;

        protected override void InitData()
        {
            base.InitData();
            // One effect instance is loaded from this path; InitGameData takes the first.
            _itemEffectPath = "historystory.seg/effect/火球弹道/火球弹道.prefab";
            _itemEffectNum = 1;
        }

        protected override void InitGameData()
        {
            base.InitGameData();
            _itemEffect = _itemEffectTrans[0];
            // The shrink curve comes from shared complex data when available; otherwise a flat
            // zero curve over 0 to 1 is used.
            if (AppCore.ComplexData != null)
            {
                _curve = AppCore.ComplexData.GetCurve("后羿_关卡2-4");
            }
            else
            {
                _curve = AnimationCurve.Constant(0f, 1f, 0f);
            }
            // The character stays hidden until the last round and gets the common animator setup
            // before then.
            _houyi.SetActive(false);
            LoadDuobaoCommonAnimator(_houyi.GetComponent<Animator>());
        }

        protected override void PlayRightSound()
        {
            base.PlayRightSound();
            PlayItemEffectRightSound();
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget item)
        {
            item.SpecialHide();
            PlayMagicCircleItemEffectSound(HsGameBaseBlock.MagicCircleType.火魔法阵);
            // The aim point is 0.5 units above the creature's position, passed through the scene
            // camera with OnSetPos.
            _dogPos = OnSetPos(_dog.position + Vector3.up * 0.5f, _sceneCamera);
            _itemEffect.position = item.transform.position;
            _itemEffect.gameObject.SetActive(true);
            _itemEffect.DOMove(_dogPos, 1.2f, false).SetLink(_itemEffect.gameObject).OnComplete(delegate ()
            {
                _itemEffect.gameObject.SetActive(false);
                Sound.PlayAsync("hscharacterhouyi.seg/audio/sound/hy0204001.ogg", Token, false);
                // SetRelative adds -0.5 to each scale axis per hit: a creature at scale 2 goes to
                // 1.5, then to 1 after two hits.
                _dog.DOScale(-0.5f, 0.5f).SetRelative(true).SetEase(_curve).SetLink(_dog.gameObject)
                    .OnComplete(delegate ()
                    {
                        _currentRoundCount++;
                        // Reaching or passing RoundCount ends the game: the creature scales to 0
                        // with a back-ease before the character appears, and the camera moves
                        // after a 0.5 s delay.
                        if (_currentRoundCount >= base.RoundCount)
                        {
                            _dispearEffect.SetActive(true);
                            _dog.DOScale(0f, 0.5f).SetEase(Ease.InBack).SetLink(_dog.gameObject)
                                .OnComplete(delegate ()
                                {
                                    _houyi.SetActive(true);
                                    _houyi.GetComponent<Animator>().SetTrigger("Happy");
                                    PlayDuoBaoHappySound();
                                    _sceneCamera.transform.DOMove(_cameraEndPoint.position, 1f, false).SetDelay(0.5f).SetLink(_sceneCamera.gameObject)
                                        .OnComplete(delegate
                                        {
                                            base.OnAnswerRight(item);
                                        });
                                });
                            return;
                        }

                        base.OnAnswerRight(item);
                    });
            });
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _sceneCamera = this.FindObjectInGame<Camera>("Camera");
            _cameraEndPoint = this.FindObjectInGame<Transform>("CameraEndPoint");
            _dog = this.FindObjectInGame<Transform>("天狗");
            _houyi = FindObjectInGame("多宝");
            _dispearEffect = FindObjectInGame("通用变身效果01_场景层");
        }
    }
}
