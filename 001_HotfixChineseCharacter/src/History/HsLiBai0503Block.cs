/*
 * Runs one level of a round-based answer game in which each right answer sends a character along a
 * waypoint path while carrying a mount. A right answer first replays the item trail effect, and
 * 1.5 seconds later starts the walk tweens and the ShowMoveEffect coroutine. When the walk ends,
 * the completion callback stops the walk sound and cancels the coroutine, then advances
 * _currentRoundCount. On the last round it flies the mount to its end point before handing off to
 * the base class; on other rounds it hands off at once. _currentRoundCount is read as the waypoint
 * index, so the path needs at least RoundCount waypoints.
 */
using System.Collections;
using App.Main;
using static Hotfix.Audio;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using DG.Tweening.Plugins.Options;
using ILRuntime.Redstone;
using UnityEngine;
using static XPI.Aud;

namespace Hotfix.ChineseCharacter.History
{
    public class HsLiBai0503Block : HsGameBaseBlock
    {
        private Animator _characterAnim;
        private Animator _mountAnim;
        private DOTweenPath _wayPointsPath;
        private Transform _mountEndPoint;
        private GameObject _moveEffect;
        private Transform _bgTf;
        /// <summary>
        /// Start position of the trail effect, saved in InitGameData; each right answer resets the
        /// effect here before tweening it in from the item.
        /// </summary>
        private Vector3 _magitEffectOriPos;
        public const string NAME = "HsLiBai0503Block";
        /// <summary>
        /// Delays consumed in order by ShowMoveEffect, each one followed by a restart of the move
        /// effect.
        /// </summary>
        private readonly float[] _moveEffectShowDelays = { 0.8f, 1.6f };

        private float _moveDelay = 0.3f;
        private float _stepMoveDelay = 0.6f;
        /// <summary>
        /// Split into two halves around a pause, so 2.2 gives two 1.1 second legs.
        /// </summary>
        private float _moveDuration = 2.2f;

        private float _moutMoveUpOffset = 5;
        private float _moutMoveForwardOffset = 0.3f;
        private float _moutMoveRightOffset = 0.5f;
        private float _moutMoveDelay = 0.6f;
        private float _moutMoveDuration = 1.5f;

        protected override void InitData()
        {
            base.InitData();
            _itemEffectPath = "historystory.seg/effect/魔法拖尾特效/魔法拖尾特效.prefab";
            _itemEffectNum = 1;
            _characterAnim = FindObjectInGame<Animator>("路径/多宝_NOani_0");
            _mountAnim = FindObjectInGame<Animator>("路径/多宝_NOani_0/pelvis/山位置/山_NOani_0");
        }

        protected override void InitGameData()
        {
            base.InitGameData();
            // Relies on FindGameObject having already set _bgTf.
            AddWidget<ZhuiZhu_HillWidget>(_sceneObj.transform).InitBackgroundAutoMove(_bgTf, 2);
            // Index 0 is the only trail effect, since InitData sets _itemEffectNum to 1.
            _magitEffectOriPos = _itemEffectTrans[0].position;
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget item)
        {
            item.SpecialHide();
            //播音效
            Sound.PlayAsync("hscharacterlibai.seg/audio/sound/lb0503001.ogg", Token);
            // Toggling the object off and on restarts the effect before it is moved back to its
            // saved start.
            _itemEffectTrans[0].gameObject.SetActive(false);
            _itemEffectTrans[0].gameObject.SetActive(true);
            _itemEffectTrans[0].position = _magitEffectOriPos;
            // From() makes the effect travel from the answered item to its saved start over one
            // second.
            _itemEffectTrans[0].DOMove(item.CurrentTrans.position, 1).From().SetLink(_itemEffectTrans[0].gameObject);

            AddTimeOut(() =>
            {
                var id = AddCoroutine(ShowMoveEffect());
                Sound.PlayAsync("hscharacterlibai.seg/audio/sound/lb0503003.ogg", Token, true);
                _characterAnim.SetTrigger("搬山");
                // The midpoint between the path root's current position and this round's waypoint
                // splits the walk into two legs.
                var middle = (_wayPointsPath.wps[_currentRoundCount] - _wayPointsPath.transform.position) * 0.5f +
                             _wayPointsPath.transform.position;
                _wayPointsPath.transform.DOMove(middle, _moveDuration * 0.5f).SetDelay(_moveDelay).SetEase(Ease.Linear)
                    .SetLink(_wayPointsPath.gameObject);
                // With the default values the first leg runs from 0.3 to 1.4 seconds, and this leg
                // waits 1.1 + 0.3 + 0.6 = 2.0 seconds, so it runs from 2.0 to 3.1 seconds after a
                // 0.6 second pause at the midpoint.
                _wayPointsPath.transform
                    .DOMove(_wayPointsPath.wps[_currentRoundCount], _moveDuration * 0.5f)
                    .SetDelay(_moveDuration * 0.5f + _moveDelay + _stepMoveDelay).SetEase(Ease.Linear)
                    .OnComplete(() =>
                    {
                        var info1 = Sound.GetInfo("hscharacterlibai.seg/audio/sound/lb0503003.ogg");
                        info1?.Stop(false, true);
                        _characterAnim.SetTrigger("Idle");
                        // Cancels the coroutine, so no further effect restarts happen after the
                        // walk ends.
                        if (id != null) RemoveCoroutine(id);
                        _currentRoundCount++;
                        if (_currentRoundCount >= RoundCount)
                        {
                            Sound.PlayAsync("hscharacterlibai.seg/audio/sound/lb0503002.ogg", Token);
                            _characterAnim.SetTrigger("放下");
                            // With the defaults the end point is shown at 1.5 + 0.6 - 0.2 = 1.9
                            // seconds, just before the path tween finishes at 2.1 seconds.
                            AddTimeOut(() => { _mountEndPoint.gameObject.SetActive(true); },
                                _moutMoveDuration + _moutMoveDelay - 0.2f);
                            var tween = _mountAnim.transform.parent;
                            var lValue = new Vector3[3];
                            lValue[0] = tween.position;
                            lValue[2] = _mountEndPoint.position;
                            // The middle control point is the start-to-end midpoint lifted by 5
                            // up, 0.3 forward and 0.5 right, giving the flight an arc.
                            lValue[1] = lValue[0] + Vector3.up * _moutMoveUpOffset + Vector3.forward *
                                _moutMoveForwardOffset + Vector3.right * _moutMoveRightOffset +
                                (lValue[2] - lValue[0]) * 0.5f;
                            tween.DOPath(lValue, _moutMoveDuration).SetDelay(_moutMoveDelay).OnStart(() =>
                            {
                                // Moves the mount's holder out from under the character, so the
                                // character's animation no longer drives it during the flight.
                                _mountAnim.transform.parent.SetParent(_characterAnim.transform.parent);
                            }).SetLink(tween.gameObject);
                            // The scale change starts only once the path and rotation tweens are
                            // over, at 2.1 seconds, and the base handler runs one second after it
                            // ends.
                            tween.DOScale(_mountEndPoint.localScale, 0.5f).SetDelay(_moutMoveDelay + _moutMoveDuration)
                                .OnComplete(() =>
                                {
                                    _characterAnim.SetTrigger("Happy");
                                    PlayDuoBaoHappySound();
                                    AddTimeOut(() =>
                                    {
                                        base.OnAnswerRight(item);
                                    }, 1);
                                }).SetLink(tween.gameObject);
                            tween.DORotate(_mountEndPoint.eulerAngles, _moutMoveDuration).SetDelay(_moutMoveDelay)
                                .SetLink(tween.gameObject);
                        }
                        else
                        {
                            base.OnAnswerRight(item);
                        }
                    })
                    .SetLink(_wayPointsPath.gameObject);
            }, 1.5f);
        }

        /// <summary>
        /// Each pass hides then shows the effect holders, replaying the move effect once per listed
        /// delay while the walk is under way.
        /// </summary>
        IEnumerator ShowMoveEffect()
        {
            for (int i = 0; i < _moveEffectShowDelays.Length; i++)
            {
                yield return Coro.Wait(_moveEffectShowDelays[i]);
                EffectManager.HideHolders(_moveEffect.name, _moveEffect);
                EffectManager.ShowHolders(_moveEffect.name, _moveEffect);
            }
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _bgTf = FindObjectInGame<Transform>("场景");
            _wayPointsPath = FindObjectInGame<DOTweenPath>("路径");
            _mountEndPoint = FindObjectInGame<Transform>("路径/山放下位置");
            _moveEffect = FindObjectInGame<Transform>("路径/多宝_NOani_0/搬山特效").gameObject;
        }
    }
}
