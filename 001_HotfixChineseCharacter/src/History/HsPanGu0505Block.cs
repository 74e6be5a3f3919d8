/*
 * Drives a six-round answer sequence in a history scene. Each correct answer starts the Change
 * coroutine. It flies an effect from the answered item to a start marker, raises the Pan Gu
 * figure's shader "_length" value, and sends two trail effects to the next pair of scene targets,
 * which are then revealed with a round-specific fade. FindGameObject fills the paired target
 * arrays, InitGameData clones the trail and end effects and works out the per-round step, and
 * Change walks both arrays two slots at a time. The counters and _nextStartPos advance once per
 * call, and only after the animation ends does Change pass the answer to the base class.
 */
using System.Collections;
using static Hotfix.AppCore;
using Cinemachine;
using DG.Tweening;
using ILRuntime.Redstone;
using UnityEngine;
using static XPI.Res;

namespace Hotfix.ChineseCharacter.History
{
    public class HsPanGu0505Block : HsGameBaseBlock
    {
        public const string NAME = "HsPanGu0505Block";
        private Camera _sceneCamera;

        /// <summary>
        /// Objects switched on two per round in slot order: slots 0 and 1 after the first answer,
        /// up to slots 10 and 11 after the sixth.
        /// </summary>
        private Transform[] _showSomeThing;
        private int _showSomeThingIndex;

        /// <summary>
        /// Flight targets for the trail and end effects, read in the same pairs as _showSomeThing;
        /// slot 12 is an extra target used only in round 5.
        /// </summary>
        private Transform[] _effectEndPoint;
        private int _effectEndPointIndex;
        /// <summary>
        /// Pan Gu's "_length" starts at -1.1 and climbs toward 0.8 in six equal steps of
        /// _changeDelta.
        /// </summary>
        private readonly float _endValue = 0.8f;
        private float _currentValue = -1.1f;
        private float _changeDelta;

        /// <summary>
        /// Each round places the start effect at _nextStartPos and then moves that point by this
        /// offset, so successive start points step 0.34 units along negative x.
        /// </summary>
        private readonly Vector3 _nextStartPosValue = new(-0.34f, 0, 0);
        private Vector3 _nextStartPos;


        private Transform[] _yzZi;

        private MeshRenderer _taiYang;
        private MeshRenderer _yueLiang;
        private MeshRenderer _shan_1;
        private MeshRenderer _shan_2;
        private MeshRenderer _zhuZi_1;
        private MeshRenderer _zhuZi_2;
        private MeshRenderer _zhuZi_31;
        private MeshRenderer _zhuZi_32;
        private MeshRenderer _heLiuRender;

        private MeshRenderer _zhiWuRender;

        private MeshRenderer _panGuMeshRender;
        private GameObject _startEffect;
        private GameObject _moveEffect;
        private GameObject _endEffect;
        private GameObject _tempMoveEffect1;
        private GameObject _tempEndEffect1;
        private GameObject _tempMoveEffect2;
        private GameObject _tempEndEffect2;
        /// <summary>
        /// Counts answers handled by Change, starting at 1 on the first; the switch and the round-5
        /// checks key on it.
        /// </summary>
        private int _currentIndex;

        protected override void InitData()
        {
            base.InitData();
            // One item effect is requested; Change reuses _itemEffectTrans[0] every round.
            _itemEffectPath = "historystory.seg/effect/汉字魔法特效/汉字魔法特效.prefab";
            _itemEffectNum = 1;
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _sceneCamera = FindObjectInGame<Camera>("Camera");

            // Twelve shown objects and thirteen flight targets; the extra target, slot 12, is
            // filled last from the second pillar-9 position.
            _showSomeThing = new Transform[12];
            _effectEndPoint = new Transform[13];

            _taiYang = FindObjectInGame<MeshRenderer>("场景/1新汉字-太阳");
            _showSomeThing[0] = _taiYang.transform;
            _effectEndPoint[0] = _taiYang.transform;

            _yueLiang = FindObjectInGame<MeshRenderer>("场景/2新汉字-月亮");
            _showSomeThing[1] = _yueLiang.transform;
            _effectEndPoint[1] = _yueLiang.transform;

            // For the mountain, water, plant, flower and pillar-9 groups, the shown object and the
            // flight target are the same container transform, and the renderers faded later sit
            // inside it.
            _showSomeThing[2] = FindObjectInGame<Transform>("场景/3山位置");
            _effectEndPoint[2] = _showSomeThing[2];
            _shan_1 = FindObjectInGame<MeshRenderer>("场景/3山位置/3山/新汉字-远山");
            _shan_2 = FindObjectInGame<MeshRenderer>("场景/3山位置/3山/新汉字-绿山");

            _zhuZi_1 = FindObjectInGame<MeshRenderer>("场景/4新汉字-柱子01");
            _showSomeThing[3] = _zhuZi_1.transform;
            // The first two pillars get a separate position transform as their flight target,
            // distinct from the renderer that is shown.
            _effectEndPoint[3] = FindObjectInGame<Transform>("场景/4新汉字-柱子01位置");
            _zhuZi_2 = FindObjectInGame<MeshRenderer>("场景/5新汉字-柱子02");
            _showSomeThing[4] = _zhuZi_2.transform;
            _effectEndPoint[4] = FindObjectInGame<Transform>("场景/5新汉字-柱子02位置");


            _showSomeThing[5] = FindObjectInGame<Transform>("场景/6水位置");
            _effectEndPoint[5] = _showSomeThing[5];
            _heLiuRender = FindObjectInGame<MeshRenderer>("场景/6水位置/新汉字-河流");

            _showSomeThing[6] = FindObjectInGame<Transform>("场景/7植物位置");
            _effectEndPoint[6] = _showSomeThing[6];
            _zhiWuRender = FindObjectInGame<MeshRenderer>("场景/7植物位置/7植物/新汉字-草坪");
            // Two leaf transforms, switched on in round 4 after the lawn has been fading for 1.6
            // seconds.
            _yzZi = new Transform[2];
            _yzZi[0] = FindObjectInGame<Transform>("场景/7植物位置/7植物/叶子02");
            _yzZi[1] = FindObjectInGame<Transform>("场景/7植物位置/7植物/叶子01");

            _showSomeThing[7] = FindObjectInGame<Transform>("场景/8花位置");
            _effectEndPoint[7] = _showSomeThing[7];

            _showSomeThing[8] = FindObjectInGame<Transform>("场景/9柱子1位置");
            _zhuZi_31 = FindObjectInGame<MeshRenderer>("场景/9柱子1位置/9柱子/新汉字-柱子03");
            _zhuZi_32 = FindObjectInGame<MeshRenderer>("场景/9柱子1位置/9柱子/新汉字-柱子04");
            _effectEndPoint[8] = _showSomeThing[8];

            _showSomeThing[9] = FindObjectInGame<Transform>("场景/10风");
            _effectEndPoint[9] = FindObjectInGame<Transform>("场景/10风位置");

            _showSomeThing[10] = FindObjectInGame<Transform>("场景/11雨");
            _effectEndPoint[10] = FindObjectInGame<Transform>("场景/11雨位置");

            _showSomeThing[11] = FindObjectInGame<Transform>("场景/12雷电");
            _effectEndPoint[11] = FindObjectInGame<Transform>("场景/12雷电位置");

            _effectEndPoint[12] = FindObjectInGame<Transform>("场景/9柱子2位置");

            _panGuMeshRender = FindObjectInGame<MeshRenderer>("盘古休息");
            _startEffect = FindObjectInGame("生命力聚集");
            _moveEffect = FindObjectInGame("生命力拖尾");
            _endEffect = FindObjectInGame("盘古生命力化身");
        }

        protected override void InitGameData()
        {
            base.InitGameData();
            // Moves the tip button up one level in the hierarchy, makes it the first sibling and
            // centres it on its new parent.
            var tipButtonRect = _proxy.currentTipbutton.GetComponent<RectTransform>();
            tipButtonRect.SetParent(tipButtonRect.parent.parent);
            tipButtonRect.SetAsFirstSibling();
            tipButtonRect.anchorMin = Vector2.one * 0.5f;
            tipButtonRect.anchorMax = Vector2.one * 0.5f;
            tipButtonRect.localPosition = Vector3.zero;
            // The originals start hidden. The two clones of each effect serve the two targets of a
            // round at once, while the originals serve only the extra round-5 target.
            _moveEffect.SetActive(false);
            _endEffect.SetActive(false);
            _tempMoveEffect1 = Object.Instantiate(_moveEffect);
            _tempMoveEffect1.transform.parent = _moveEffect.transform.parent;
            _tempMoveEffect1.SetActive(false);
            
            _tempEndEffect1 = Object.Instantiate(_endEffect);
            _tempEndEffect1.transform.parent = _endEffect.transform.parent;
            _tempEndEffect1.SetActive(false);
            
            _tempMoveEffect2 = Object.Instantiate(_moveEffect);
            _tempMoveEffect2.transform.parent = _moveEffect.transform.parent;
            _tempMoveEffect2.SetActive(false);
            
            _tempEndEffect2 = Object.Instantiate(_endEffect);
            _tempEndEffect2.transform.parent = _endEffect.transform.parent;
            _tempEndEffect2.SetActive(false);
            // Step = (0.8 - (-1.1)) / 6 = 1.9 / 6, about 0.317, so round 1 sets about -0.783 and
            // round 5 about 0.483.
            _changeDelta = (_endValue - _currentValue) / 6;
            // The first start point is already one offset to the left of the start effect's
            // initial position.
            _nextStartPos = _startEffect.transform.position + _nextStartPosValue;
        }

        protected override void PlayRightSound()
        {
            base.PlayRightSound();
            PlayItemEffectRightSound();
        }

        /// <summary>
        /// Does not call the base here; Change calls base.OnAnswerRight only after its animation
        /// ends.
        /// </summary>
        protected override void OnAnswerRight(HsGameItemBaseWidget item)
        {
            AddCoroutine(Change(item));
        }

        private IEnumerator Change(HsGameItemBaseWidget item)
        {
            _currentIndex++;
            // The item effect flies to what OnSetPos returns for this round's start point and the
            // scene camera; _nextStartPos is not advanced until further down.
            var startPos = OnSetPos(_nextStartPos, _sceneCamera);
            PlayItemColorEffectFlySound();
            // Hidden before being moved and shown again, so it reappears at the answered item and
            // not at last round's end point.
            _itemEffectTrans[0].gameObject.SetActive(false);
            _itemEffectTrans[0].position = item.transform.position;
            _itemEffectTrans[0].localEulerAngles = new Vector3(0, 90, 0);

            _itemEffectTrans[0].gameObject.SetActive(true);
            _itemEffectTrans[0].DOMove(startPos, 1).SetLink(_itemEffectTrans[0].gameObject);
            //播放特效
            //播放声音
            yield return Coro.Wait(1);
            // On round 6 the computed value is replaced by 1.4, above _endValue.
            _currentValue += _changeDelta;
            if (_currentIndex == 6)
            {
                _currentValue = 1.4f;
            }

            Audio.Sound.PlayAsync("hscharacterpangu.seg/audio/sound/pghd0505001.ogg", Token);
            _panGuMeshRender.material.DOFloat(_currentValue, "_length", 1).SetLink(_panGuMeshRender.gameObject);

            // The start effect marks this round's point, and the next round's point moves one
            // offset further left.
            _startEffect.transform.position = _nextStartPos;
            _startEffect.SetActive(true);
            _nextStartPos += _nextStartPosValue;
            //播放特效(长度)
            //播放声音
            yield return Coro.Wait(1);
            _startEffect.SetActive(false);
            //播放声音

            Audio.Sound.PlayAsync("hscharacterpangu.seg/audio/sound/pghd0505001_1.ogg", Token);

            // Both trail clones leave from the start marker toward the current target pair at a
            // fixed z of -2; in round 1 that is slots 0 and 1, sun and moon.
            _tempMoveEffect1.transform.position = _startEffect.transform.position;
            _tempMoveEffect1.SetActive(true);

            _tempMoveEffect2.transform.position = _startEffect.transform.position;
            _tempMoveEffect2.SetActive(true);
            _tempMoveEffect1.transform
                .DOMove(
                    new Vector3(_effectEndPoint[_effectEndPointIndex].position.x,
                        _effectEndPoint[_effectEndPointIndex].position.y, -2), 0.8f)
                .SetLink(_tempMoveEffect1.gameObject);
            _tempMoveEffect2.transform
                .DOMove(
                    new Vector3(_effectEndPoint[_effectEndPointIndex + 1].position.x,
                        _effectEndPoint[_effectEndPointIndex + 1].position.y, -2), 0.8f)
                .SetLink(_tempMoveEffect2.gameObject);

            // Round 5 also sends the original trail to slot 12, the second pillar-9 position,
            // matching the two pillar renderers faded in that round.
            if (_currentIndex == 5)
            {

                _moveEffect.transform.position = _startEffect.transform.position;
                _moveEffect.SetActive(true);
                _moveEffect.transform.DOMove(
                    new Vector3(_effectEndPoint[12].position.x, _effectEndPoint[12].position.y, -2), 0.8f).SetLink(_moveEffect.gameObject);
            }


            //播放带动画的飞行特效(坐标)
            yield return Coro.Wait(0.8f);
            // Trails are hidden on arrival, just as the end effects take their place.
            _tempMoveEffect1.SetActive(false);
            _tempMoveEffect2.SetActive(false);
            if (_currentIndex == 5)
            {
                _moveEffect.SetActive(false);
            }

            // Each end effect is disabled, moved to its target with z lowered by 3 and enabled
            // again, so it starts afresh at the new spot.
            _tempEndEffect1.SetActive(false);
            _tempEndEffect1.transform.position = _effectEndPoint[_effectEndPointIndex].position + new Vector3(0, 0, -3);
            _tempEndEffect1.SetActive(true);

            _tempEndEffect2.SetActive(false);
            _tempEndEffect2.transform.position = _effectEndPoint[_effectEndPointIndex + 1].position +
                                                 new Vector3(0, 0, -3);
            _tempEndEffect2.SetActive(true);

            if (_currentIndex == 5)
            {
                _endEffect.SetActive(false);
                _endEffect.transform.position = _effectEndPoint[12].position + new Vector3(0, 0, -3);
                _endEffect.SetActive(true);
            }

            // Both pair indices advance by two; after round 6 they stand at 12.
            _effectEndPointIndex += 2;

            // Reveals the pair of objects that matches the pair of targets just reached.
            _showSomeThing[_showSomeThingIndex].gameObject.SetActive(true);
            _showSomeThing[_showSomeThingIndex + 1].gameObject.SetActive(true);
            _showSomeThingIndex += 2;

            //结束位置特效
            //物体出现轮廓,飞行效果结束
            switch (_currentIndex)
            {
                // Round 1 fades in the sun and moon by tweening their "_length" to -0.5 over 1.2
                // seconds after a 0.3 second pause.
                case 1:
                    yield return Coro.Wait(0.3f);
                    _yueLiang.material.DOFloat(-0.5f, "_length", 1.2f).SetLink(_yueLiang.gameObject);
                    _taiYang.material.DOFloat(-0.5f, "_length", 1.2f).SetLink(_taiYang.gameObject);
                    Audio.Sound.PlayAsync("hscharacterpangu.seg/audio/sound/pghd0505002.ogg", Token);
                    yield return Coro.Wait(1.2f);
                    break;
                // Round 2 fades in both mountain layers and the first pillar, which take different
                // end values.
                case 2:
                    yield return Coro.Wait(0.3f);
                    _shan_1.material.DOFloat(-.77f, "_length", 1.2f).SetLink(_shan_1.gameObject);
                    _shan_2.material.DOFloat(-.77f, "_length", 1.2f).SetLink(_shan_2.gameObject);
                    _zhuZi_1.material.DOFloat(-1, "_length", 1.2f).SetLink(_zhuZi_1.gameObject);
                    Audio.Sound.PlayAsync("hscharacterpangu.seg/audio/sound/pghd0505002.ogg", Token);
                    yield return Coro.Wait(1.2f);
                    break;
                // Round 3 starts the two-second river tween and its sound before the pause, then
                // fades in the second pillar.
                case 3:
                    Audio.Sound.PlayAsync("hscharacterpangu.seg/audio/sound/pghd0505003.ogg", Token);
                    _heLiuRender.material.DOFloat(1.42f, "_length", 2).SetLink(_heLiuRender.gameObject);
                    yield return Coro.Wait(0.3f);
                    _zhuZi_2.material.DOFloat(-1, "_length", 1.2f).SetLink(_zhuZi_2.gameObject);
                    Audio.Sound.PlayAsync("hscharacterpangu.seg/audio/sound/pghd0505002.ogg", Token);
                    yield return Coro.Wait(1.2f);
                    break;
                // Round 4 has no pause: the lawn tween starts at once and the leaves appear 1.6
                // seconds in, before the 2 second tween ends.
                case 4:
                    Audio.Sound.PlayAsync("hscharacterpangu.seg/audio/sound/pghd0505002.ogg", Token);
                    _zhiWuRender.material.DOFloat(1.26f, "_length", 2).SetLink(_zhiWuRender.gameObject);
                    yield return Coro.Wait(1.6f);
                    for (int i = 0; i < _yzZi.Length; i++)
                    {
                        _yzZi[i].gameObject.SetActive(true);
                    }

                    break;
                case 5:
                    yield return Coro.Wait(0.3f);
                    Audio.Sound.PlayAsync("hscharacterpangu.seg/audio/sound/pghd0505004.ogg", Token, true);
                    Audio.Sound.PlayAsync("hscharacterpangu.seg/audio/sound/pghd0505002.ogg", Token);
                    _zhuZi_31.material.DOFloat(-1, "_length", 1.2f).SetLink(_zhuZi_31.gameObject);
                    _zhuZi_32.material.DOFloat(-1, "_length", 1.2f).SetLink(_zhuZi_32.gameObject);
                    yield return Coro.Wait(1.2f);
                    break;
                // Round 6 starts the rain load without waiting for it; the closing wait below
                // covers the rest of the round.
                case 6:
                    yield return Coro.Wait(0.3f);
                    LoadRainEffect();
                    Audio.Sound.PlayAsync("hscharacterpangu.seg/audio/sound/pghd0505005.ogg", Token, true);
                    Audio.Sound.PlayAsync("hscharacterpangu.seg/audio/sound/pghd0505006.ogg", Token);

                    break;
            }

            // The final wait is 1 second, or 2 seconds when this answer brings the count to
            // RoundCount, giving the last reveal extra time before base.OnAnswerRight.
            _currentRoundCount++;
            yield return Coro.Wait(1 + (_currentRoundCount == RoundCount ? 1 : 0));
            base.OnAnswerRight(item);
        }

        /// <summary>
        /// Loads and places the rain effect; round 6 calls it and carries on at once without
        /// waiting for the load.
        /// </summary>
        private async void LoadRainEffect()
        {
            var res = await Res.LoadAsync<GameObject>("historystory.seg/effect/下雨特效/下雨特效.prefab", Token,
                ReleasePolicy.AutoLoadOrInstantiate);

            // The block can be destroyed while the load is pending, and then nothing is
            // instantiated.
            if (Destroyed)
            {
                return;
            }

            // A null handle or result is skipped. Otherwise the effect is parented to the UI
            // object and given a fixed local pose, turned 90 degrees about x.
            if (res != null && res.Result != null)
            {
                var rainEffect = Object.Instantiate(res.Result, _uiProfile.uiObj.transform);
                rainEffect.transform.localPosition = new Vector3(-0.06f, 1.195f, -1.45f);
                rainEffect.transform.localEulerAngles = new Vector3(90, 0, 0);
            }
        }
    }
}
