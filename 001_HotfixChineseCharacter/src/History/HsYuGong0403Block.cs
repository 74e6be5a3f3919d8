/*
 * Runs the reward sequence for each right answer in a multi-round game. A trail effect flies back
 * from the chosen item, then the DOTweenPath root carrying the character walks to this round's
 * waypoint in two timed legs. The round counter indexes the waypoints and also decides the ending:
 * after the last round the carried mount arcs to a drop point and is scaled and turned to match it
 * before the base handler runs. The scene lookups in InitData and FindGameObject fill the fields
 * that the later steps use.
 */
using DG.Tweening;
using ILRuntime.Redstone;
using App.Main;
using System.Collections;
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{
    public class HsYuGong0403Block : HsGameBaseBlock
    {
        private Animator _characterAnim;

        private Animator _mountAnim;

        private Vector3 _magitEffectOriPos;

        private DOTweenPath _wayPointsPath;

        private Transform _mountEndPoint;

        private GameObject _moveEffect;

        private Transform _bgTf;

        /// <summary>
        /// Each walking leg lasts half of _moveDuration. With 0.3, 0.6 and 2.2, the first leg runs
        /// from 0.3 to 1.4 and the second from 2.0 to 3.1.
        /// </summary>
        private float _moveDelay = 0.3f;

        private float _stepMoveDelay = 0.6f;

        private float _moveDuration = 2.2f;

        /// <summary>
        /// These offsets lift the mount's arc control point above the halfway point of its drop
        /// path.
        /// </summary>
        private float _moutMoveUpOffset = 5f;

        private float _moutMoveForwardOffset = 0.3f;

        private float _moutMoveRightOffset = 0.5f;

        /// <summary>
        /// The arc waits 0.6 and lasts 1.5, so it lands at 2.1, which is when the scale tween
        /// starts.
        /// </summary>
        private float _moutMoveDelay = 0.6f;

        private float _moutMoveDuration = 1.5f;

        /// <summary>
        /// ShowMoveEffect waits these one after another, so the effect restarts after 0.8 and again
        /// after a further 1.6.
        /// </summary>
        private readonly float[] _moveEffectShowDelays = new float[2] { 0.8f, 1.6f };

        public const string NAME = "HsYuGong0403Block";

        public HsYuGong0403Block()
        {
        }

        protected override void InitData()
        {
            base.InitData();
            // Only one trail effect is configured, and only index 0 of _itemEffectTrans is ever
            // used.
            _itemEffectPath = "historystory.seg/effect/魔法拖尾特效/魔法拖尾特效.prefab";
            _itemEffectNum = 1;
            _characterAnim = FindObjectInGame<Animator>("路径/多宝_NOani_0");
            // The mount sits under the character's pelvis bone, so it follows the walk until it is
            // reparented at the drop.
            _mountAnim = FindObjectInGame<Animator>("路径/多宝_NOani_0/pelvis/山位置/山_NOani_0");
        }

        protected override void InitGameData()
        {
            base.InitGameData();
            AddWidget<ZhuiZhu_HillWidget>(_sceneObj.transform).InitBackgroundAutoMove(_bgTf, 2);
            // Stores the trail's resting position so every answer restarts the flight from the
            // same place.
            _magitEffectOriPos = _itemEffectTrans[0].position;
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget item)
        {
            item.SpecialHide();
            Audio.Sound.PlayAsync("historystory.seg/audio/sound/hdty10007.ogg", Token, false);
            _itemEffectTrans[0].gameObject.SetActive(false);
            _itemEffectTrans[0].gameObject.SetActive(true);
            _itemEffectTrans[0].position = _magitEffectOriPos;
            // From() makes the trail jump to the chosen item and fly back to the stored position
            // over 1 s.
            _itemEffectTrans[0].DOMove(item.CurrentTrans.position, 1f).From().SetLink(_itemEffectTrans[0].gameObject);
            AddTimeOut(delegate
            {
                var id = AddCoroutine(ShowMoveEffect());
                Audio.Sound.PlayAsync("hscharacteryugong.seg/audio/sound/yghd0403001.ogg", Token, true);
                _characterAnim.SetTrigger("搬山");
                // This is the halfway point between the path root and this round's waypoint: a
                // root at (0,0,0) and a waypoint at (4,0,2) give (2,0,1). _currentRoundCount must
                // stay below the length of wps.
                Vector3 vector = (_wayPointsPath.wps[_currentRoundCount] - _wayPointsPath.transform.position) * 0.5f + _wayPointsPath.transform.position;
                _wayPointsPath.transform.DOMove(vector, _moveDuration * 0.5f).SetEase(Ease.Linear).SetDelay(_moveDelay).SetLink(_wayPointsPath.gameObject);
                // The delay covers the first leg and its start delay plus _stepMoveDelay, so the
                // character pauses at the midpoint.
                _wayPointsPath.transform.DOMove(_wayPointsPath.wps[_currentRoundCount], _moveDuration * 0.5f).SetEase(Ease.Linear).SetDelay(_moveDuration * 0.5f + _moveDelay + _stepMoveDelay)
                    .OnComplete(delegate
                    {
                        var info = Audio.Sound.GetInfo("hscharacteryugong.seg/audio/sound/yghd0403001.ogg");
                        // Stops the sound that was started with the true flag when the walk began.
                        info?.Stop(false, true);
                        _characterAnim.SetTrigger("Idle");
                        if (id != null)
                        {
                            RemoveCoroutine(id);
                        }
                        // The count is raised only after the walk, so the waypoint index used
                        // above belongs to the round just answered.
                        _currentRoundCount++;
                        if (_currentRoundCount >= RoundCount)
                        {
                            Audio.Sound.PlayAsync("hscharacteryugong.seg/audio/sound/yghd0403002.ogg", Token, false);
                            _characterAnim.SetTrigger("放下");
                            // Shows the drop marker 0.2 before the arc lands at 2.1.
                            AddTimeOut(() =>
                            {
                                _mountEndPoint.gameObject.SetActive(true);
                            }, _moutMoveDuration + _moutMoveDelay - 0.2f);
                            Transform mountParent = _mountAnim.transform.parent;
                            Vector3 startPos = mountParent.position;
                            Vector3 vector2 = _mountEndPoint.position;
                            // The control point is halfway to the drop point, raised 5 and shifted
                            // 0.3 forward and 0.5 right, which makes an arc over the gap.
                            Vector3 vector3 = startPos + Vector3.up * _moutMoveUpOffset + Vector3.forward * _moutMoveForwardOffset + Vector3.right * _moutMoveRightOffset + (vector2 - startPos) * 0.5f;
                            Vector3[] path = new Vector3[3] { startPos, vector3, vector2 };
                            mountParent.DOPath(path, _moutMoveDuration).SetDelay(_moutMoveDelay).OnStart(() =>
                            {
                                // Reparenting takes the mount off the pelvis bone so the
                                // character's animation no longer moves it. SetParent keeps the
                                // world position by default.
                                _mountAnim.transform.parent.SetParent(_characterAnim.transform.parent);
                            }).SetLink(mountParent.gameObject);
                            // The scale tween starts as the arc lands, and when it completes it
                            // triggers Happy, the sound, and then the base handler one second
                            // later.
                            mountParent.DOScale(_mountEndPoint.localScale, 0.5f).SetDelay(_moutMoveDelay + _moutMoveDuration).OnComplete(delegate
                            {
                                _characterAnim.SetTrigger("Happy");
                                PlayDuoBaoHappySound();
                                AddTimeOut(() =>
                                {
                                    base.OnAnswerRight(item);
                                }, 1f);
                            }).SetLink(mountParent.gameObject);
                            mountParent.DORotate(_mountEndPoint.eulerAngles, _moutMoveDuration).SetDelay(_moutMoveDelay).SetLink(mountParent.gameObject);
                        }
                        else
                        {
                            base.OnAnswerRight(item);
                        }
                    }).SetLink(_wayPointsPath.gameObject);
            }, 1.5f);
        }

        private IEnumerator ShowMoveEffect()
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
            _moveEffect = FindObjectInGame<Transform>("路径/多宝_NOani_0/移动特效").gameObject;
        }
    }
}
