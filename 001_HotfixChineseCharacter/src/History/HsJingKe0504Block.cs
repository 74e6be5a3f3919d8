/*
 * Runs a rain-and-fog round game in which a dragon swallows one wind per right answer.
 * `FindGameObject` gathers the camera, dragon parts and wind transforms, and `InitGameData` then
 * reads them to store the wind start positions and the dragon's rotation and screen target. At the
 * round equal to half of `RoundCount`, every wind flies back from a spawn point, and the items
 * appear only after the last wind lands. Each right answer starts a coroutine: the item effect
 * flies to the dragon, the dragon grows, turns, inhales and pulls the wind at `_currentIndex`
 * along a curve into its mouth, then resets. `_currentRoundCount` and `_currentIndex` both advance
 * at the end of each answer.
 */
using System.Collections;
using System.Collections.Generic;
using ILRuntime.Redstone;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{
    public class HsJingKe0504Block : HsGameBaseBlock
    {
        public const string NAME = "HsJingKe0504Block";
        
        private Camera _targetCamera;
        private Animator _dragonAnim;
        private Transform _dragonMouthTran;
        private Transform _windBornPos;
        private Transform _cameraEndPoint;
        private Transform _dragonEffectTran;
        /// <summary>
        /// Children of the spawn container, in child order; that order is the order in which the
        /// dragon swallows them.
        /// </summary>
        private Transform[] _winds;
        
        /// <summary>
        /// World positions captured in `InitGameData`; they are the destinations when the winds fly
        /// back at the halfway round.
        /// </summary>
        private Vector3[] _windsOriPos;
        private Vector3 _dragonScreenPos;
        private Transform _dragonTran;
        private Vector3 _oriDragonEuler;
        /// <summary>
        /// Separate from `_currentRoundCount` because it restarts at 0 at the halfway round while
        /// the round count keeps going.
        /// </summary>
        private int _currentIndex;
        /// <summary>
        /// Reused start, middle and end points for the curve each swallowed wind follows.
        /// </summary>
        private Vector3[] _path = new Vector3[3];

        
        protected override void InitData()
        {
            base.InitData();
            _itemEffectPath = "historystory.seg/effect/汉字魔法特效/汉字魔法特效.prefab";
            _itemEffectNum = 1;
        }

        
        protected override void InitGameData()
        {
            base.InitGameData();
            // Reads `_winds` and `_dragonAnim`, so `FindGameObject` must already have run.
            _windsOriPos = new Vector3[_winds.Length];
            _dragonTran = _dragonAnim.transform;
            _oriDragonEuler = _dragonTran.eulerAngles;
            for (int i = 0; i < _winds.Length; i++)
            {
                _windsOriPos[i] = _winds[i].position;
            }
            _dragonScreenPos = OnSetPos(_dragonTran.position, _targetCamera);
            // The fly target is raised 100 units in the space `OnSetPos` returns, so the effect
            // lands above the dragon's own point.
            _dragonScreenPos.y += 100;

            RenderSettings.fog = true;
            RenderSettings.fogColor = Color.black;
            // These start and end distances are the ones Unity uses for linear fog; a negative
            // start fogs even the nearest objects.
            RenderSettings.fogStartDistance = -10f;
            RenderSettings.fogEndDistance = 45f;
            LoadRainEffect();
        }


        /// <summary>
        /// Fire-and-forget: `InitGameData` does not wait for the rain, which is parented under the
        /// UI object once loaded.
        /// </summary>
        private async  void LoadRainEffect()
        {
            var loadRes = await AppCore.Res.LoadAsync<GameObject>("historystory.seg/effect/下雨特效/下雨特效.prefab", Token);
            if (Destroyed)
                return;
            if (loadRes != null && loadRes.Result != null)
            {
                GameObject go = GameObject.Instantiate(loadRes.Result, _uiProfile.uiObj.transform);
                go.transform.localPosition = Vector3.zero;
                go.transform.localEulerAngles = new Vector3(90, 0, 0);
                go.transform.localScale = Vector3.one;
            }
        }


        protected override void InitItems(List<string> words)
        {
            // Hidden before the halfway check so the effect is off during the wind return as well.
            _itemEffectTrans[0].gameObject.SetActive(false);
            // Holds only when `RoundCount` is even; with 6 rounds it runs at round 3, restarting
            // `_currentIndex` so swallowing begins again from the first wind.
            if (_currentRoundCount == RoundCount * 0.5f)
            {
                _currentIndex = 0;
                // Counts finished wind tweens so the base item setup runs once, when the last of
                // the 0.5-second moves completes.
                int winNum = 0;
                Audio.Sound.PlayAsync("hscharacterjingke.seg/audio/sound/jk0504001.ogg",Token,false);
                for (int i = 0; i < _winds.Length; i++)
                {
                    _winds[i].position = _windBornPos.position;
                    _winds[i].localScale = Vector3.one;
                    _winds[i].gameObject.SetActive(true);
                    _winds[i].DOMove(_windsOriPos[i], 0.5f).SetLink(_winds[i].gameObject).OnComplete(() =>
                    {
                        winNum++;
                        if (winNum == _winds.Length)
                        {
                            base.InitItems(words);
                        }
                    });
                }
            }
            else
            {
                base.InitItems(words);
            }
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget item)
        {
            // The base answer handling is deferred to the end of the coroutine, about 6.3 seconds
            // later (1 + 1 + 0.5 + 1 + 0.15 + 2.65).
            AddCoroutine(ItemEffectFly(item));
        }


        private IEnumerator ItemEffectFly( HsGameItemBaseWidget item)
        {
            PlayItemColorEffectFlySound();
            _itemEffectTrans[0].position = item.transform.position;
            _itemEffectTrans[0].gameObject.SetActive(true);
            _itemEffectTrans[0].DOMove(_dragonScreenPos, 1).SetLink(_itemEffectTrans[0].gameObject);
            yield return Coro.Wait(1);
            _dragonTran.DOScale(2.85f, 1).SetEase(Ease.OutBack).SetLink(_dragonTran.gameObject);
            yield return Coro.Wait(1);
            _dragonTran.DOLookAt(_winds[_currentIndex].position, 0.5f, AxisConstraint.Y).SetLink(_dragonTran.gameObject);
            yield return Coro.Wait(0.5f);
            _dragonAnim.SetTrigger("吞风");
            yield return Coro.Wait(1);
            App.Main.EffectManager.PlayHolders(_dragonEffectTran.name, _dragonEffectTran.gameObject);
            _dragonEffectTran.DOLocalMoveY(0.15f, 1.5f).SetRelative().SetDelay(0.5f).SetLink(_dragonEffectTran.gameObject);
            yield return Coro.Wait(0.15f);
            _path[0] = _winds[_currentIndex].position;
            _path[2] = _dragonMouthTran.position;
            // The midpoint is lifted 0.5 so the Catmull-Rom path arcs. For example, a wind at
            // (0,0,0) and a mouth at (2,1,0) give a middle point of (1,1,0).
            _path[1] = (_path[2] + _path[0]) * 0.5f;
            _path[1].y += 0.5f;
            Audio.Sound.PlayAsync("hscharacterjingke.seg/audio/sound/jk0504001.ogg",Token,false);
            App.Main.EffectManager.StopHolders(_winds[_currentIndex].name, _winds[_currentIndex].gameObject);
            _winds[_currentIndex].DOPath(_path, 1.8f, PathType.CatmullRom, PathMode.Full3D).SetLink(_winds[_currentIndex].gameObject);
            // This callback reads `_currentIndex` at 1.8 seconds, before the increment at 2.65
            // seconds, so it hides the same wind that moved.
            _winds[_currentIndex].DOScale(_dragonMouthTran.localScale, 1.8f).SetLink(_winds[_currentIndex].gameObject).OnComplete(() =>
            {
                _winds[_currentIndex].gameObject.SetActive(false);
            });
            yield return Coro.Wait(2.65f);
            App.Main.EffectManager.StopHolders(_dragonEffectTran.name, _dragonEffectTran.gameObject);
            _dragonEffectTran.localPosition -= new Vector3(0, 0.15f, 0);
            // The dragon shrinks from 2.85 back to 2.5 and turns back to the rotation stored in
            // `InitGameData`.
            _dragonTran.DOScale(2.5f, 0.5f).SetLink(_dragonTran.gameObject);
            _dragonTran.DORotate(_oriDragonEuler, 0.5f).SetLink(_dragonTran.gameObject);
            _currentRoundCount++;
            _currentIndex++;
            // On the last round the base handling waits for the 1.2-second camera move; unlike the
            // previous block, the camera is not rotated.
            if (_currentRoundCount == RoundCount)
            {
                _dragonAnim.SetTrigger("跳舞");
                _targetCamera.transform.DOMove(_cameraEndPoint.position, 1.2f).SetLink(_targetCamera.gameObject).OnComplete(() =>
                {
                    base.OnAnswerRight(item);
                });
            }
            else
            {
                base.OnAnswerRight(item);
            }
        }
        


        protected override void FindGameObject()
        {
            base.FindGameObject();
            _targetCamera = this.FindObjectInGame<Camera>("Camera");
            _dragonAnim = this.FindObjectInGame<Animator>("亢金龙_NOani_0");
            _dragonMouthTran = this.FindObjectInGame<Transform>("亢金龙_NOani_0/吞风坐标点");
            _windBornPos = this.FindObjectInGame<Transform>("WindBornPoint");
            _cameraEndPoint = this.FindObjectInGame<Transform>("CameraEndPOint");
            _dragonEffectTran = this.FindObjectInGame<Transform>("亢金龙_NOani_0/bone_control/pelvis1/Spine1/Spine2/head/head1/龙吸气特效");
            // The `_winds` array is sized from the container's child count.
            Transform windsTran = this.FindObjectInGame<Transform>("生成位置");
            _winds = new Transform[windsTran.childCount];
            for (int i = 0; i < windsTran.childCount; i++)
            {
                _winds[i] = windsTran.GetChild(i);
            }
        }
    }
}
