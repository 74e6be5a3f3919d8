/*
 * In this medicine-making game, each right answer sends one effect from the item to the pestle and
 * then advances the bowl's Step animator parameter. _aniIndex counts steps across rounds. With six
 * or more rounds, each answer plays one step at normal speed; with fewer rounds, each answer plays
 * two steps at double animator speed. After the last round the pestle is hidden, and the camera
 * moves, rotates and zooms to the CEP point before the base answer handling runs.
 */
using System.Collections;
using static Hotfix.Audio;
using DG.Tweening;
using ILRuntime.Redstone;
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{
    public class HsPanGu0103Block : HsGameBaseBlock
    {
        private Transform _itemEffectTran;
        private Vector3 _moveEnd;
        public const string NAME = nameof(HsPanGu0103Block);

        private Camera _sceneCamera;
        private Transform _cameraEndPoint;
        private Animator _toolAnim, _bowlAnim;
        private Transform _toolPos;
        private GameObject _makeEffect;
        private readonly float _endOrthographicSize = 0.6f;
        private int _aniIndex = 1; // 动画帧

        protected override void InitData()
        {
            base.InitData();
            _itemEffectPath = GetCommonItemEffectPath();
            _itemEffectNum = 1;
        }

        protected override void InitGameData()
        {
            base.InitGameData();
            // The flight target is computed once here from the pestle's pos child, so every round
            // flies to the same point.
            _moveEnd = OnSetPos(_toolPos.position, _sceneCamera);
            _itemEffectTran = _itemEffectTrans[0];
        }

        protected override void OnFirstInitItem()
        {
            base.OnFirstInitItem();
            // 捣药动画速度
            if (RoundCount >= 6)
            {
                // Six or more rounds play one step per answer at normal speed; fewer rounds play
                // two steps each, so the else branch doubles the speed to fit 1.4s waits instead
                // of 2.8s.
                _bowlAnim.SetFloat("Speed", 1f);
            }
            else
            {
                _bowlAnim.SetFloat("Speed", 2f);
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
            // Incremented before the coroutine starts, so the check at its end compares against a
            // count that already includes this answer.
            _currentRoundCount++;
            AddCoroutine(MakeMedicine(item));
        }

        private IEnumerator MakeMedicine(HsGameItemBaseWidget item)
        {
            PlayItemEffectFlySound();
            _itemEffectTran.position = item.transform.position;
            _itemEffectTran.gameObject.SetActive(false);
            _itemEffectTran.gameObject.SetActive(true);
            Tween tween = _itemEffectTran.DOMove(_moveEnd, 1f).SetLink(_itemEffectTran.gameObject);
            yield return Coro.Wait(1f); 
            // _aniIndex is 1 only before the first step, so the pestle is shown just once.
            if (_aniIndex == 1)
            {
                _toolAnim.gameObject.SetActive(true);
            }
            yield return Coro.Wait(0.2f);
            // 生成药材动画
            if (RoundCount >= 6)
            {
                // Steps 1 to 3 use the first sound and later steps use the second.
                if (_aniIndex <= 3)
                {
                    Sound.PlayAsync("hscharacterpangu.seg/audio/sound/pghd0103001.ogg", Token);
                }
                else
                {
                    Sound.PlayAsync("hscharacterpangu.seg/audio/sound/pghd0103002.ogg", Token);
                }
                _toolAnim.SetTrigger("Play");
                _bowlAnim.SetInteger("Step", _aniIndex);
                App.Main.EffectManager.PlayHolders(_makeEffect.name, _makeEffect);
                yield return Coro.Wait(2.8f);
                _aniIndex++;
            }
            else
            {
                // Only the very first step gets the first sound here, since each answer consumes
                // two steps.
                if (_aniIndex <= 1)
                {
                    Sound.PlayAsync("hscharacterpangu.seg/audio/sound/pghd0103001.ogg", Token);
                }
                else
                {
                    Sound.PlayAsync("hscharacterpangu.seg/audio/sound/pghd0103002.ogg", Token);
                }
                _toolAnim.SetTrigger("Play");
                // With RoundCount 3, the answers play steps 1–2, 3–4 and 5–6, the same six steps
                // the slow path reaches in six rounds.
                for (var i = 0; i < 2; i++)
                {
                    _bowlAnim.SetInteger("Step", _aniIndex);
                    App.Main.EffectManager.PlayHolders(_makeEffect.name, _makeEffect);
                    yield return Coro.Wait(1.4f);
                    // The splash is stopped between steps so the next PlayHolders call starts it
                    // again.
                    App.Main.EffectManager.StopHolders(_makeEffect.name, _makeEffect);
                    _aniIndex++;
                }
            }
            // Equality works because the counter was raised exactly once per answer in
            // OnAnswerRight.
            if (_currentRoundCount == RoundCount)
            {
                _toolAnim.gameObject.SetActive(false);
                RemoveCameraScreenAdapter(_sceneCamera);
                _sceneCamera.transform.DOMove(_cameraEndPoint.position, 1f)
                    .SetLink(_sceneCamera.gameObject);
                _sceneCamera.transform.DORotate(_cameraEndPoint.eulerAngles, 1f)
                    .SetLink(_sceneCamera.gameObject);
                _sceneCamera.DOOrthoSize(_endOrthographicSize, 1.2f)
                    .SetLink(_sceneCamera.gameObject)
                    .OnComplete(() =>
                    {
                        // Deferred to the end of the 1.2s zoom, the longest of the three camera
                        // tweens.
                        base.OnAnswerRight(item);
                    });
            }
            else
            {
                // Intermediate rounds finish as soon as the step animation waits end.
                base.OnAnswerRight(item);
            }
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _sceneCamera = FindObjectInGame<Camera>("Camera");
            _cameraEndPoint = FindObjectInGame<Transform>("CEP");
            _toolAnim = FindObjectInGame<Animator>("药杵");
            _bowlAnim = FindObjectInGame<Animator>("药碗");
            _toolPos = FindObjectInGame<Transform>("药杵/pos");
            _makeEffect = FindObjectInGame("药碗/汁液飞溅特效");
        }
    }
}
