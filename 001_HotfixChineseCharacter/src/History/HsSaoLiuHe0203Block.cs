/*
 * Runs one round of the field-clearing game. A right answer sends a fly effect from the chosen
 * item to just above the character, then the character walks to the waypoint for the current
 * round. On every round but the last, the character hoes the obstacle with the same index, which
 * then vanishes in smoke. On the last round, the character celebrates while the scene camera moves
 * to its end point. The base answer handling runs only after each sequence finishes, and the
 * shared round counter picks both the waypoint and the obstacle.
 */
using ILRuntime.Redstone;
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{
    public class HsSaoLiuHe0203Block : HsGameBaseBlock
    {
        public const string NAME = "HsSaoLiuHe0203Block";
        private Camera _sceneCamera;//场景相机
        private Transform _cameraEndPoint;//摄像机终点
        private Transform _obstacleParent;//障碍父物体
        private Transform _dispearEffect;//障碍物消失特效
        private DOTweenPath _wayPointsPath;//路径
        public Animator _duoBaoAnim;//多宝动画器
        public Animator _chuTouAnim;//锄头动画器
        public GameObject _hoeEffect;//锄地特效
        private List<Transform> _obstacleList = new List<Transform>();
        private Transform _itemEffectTran;
        private Vector3 _pos;

        protected override void InitData()
        {
            base.InitData();
            _itemEffectPath = GetCommonItemEffectPath();
            _itemEffectNum = 1;

            // 获取 Animator 组件
            _duoBaoAnim = FindObjectInGame<Animator>("路径/多宝_NOani_0");
            // The hoe animator and the hoe effect are found under the character's own node, so
            // they move with it when the path node moves.
            _chuTouAnim = FindObjectInGame<Animator>("路径/多宝_NOani_0/锄头_NOani_0");
            // 获取 _hoeEffect
            _hoeEffect = FindObjectInGame<Transform>("路径/多宝_NOani_0/锄头_NOani_0/锄地特效").gameObject;
        }

        /// <summary>
        /// This reads _obstacleParent, so FindGameObject must already have assigned it. Children
        /// are added in sibling order, so obstacle i is the one cleared in round i.
        /// </summary>
        protected override void InitGameData()
        {
            base.InitGameData();
            //添加障碍物
            for (int i = 0; i < _obstacleParent.childCount; i++)
            {
                _obstacleList.Add(_obstacleParent.GetChild(i));
            }
            _itemEffectTran = _itemEffectTrans[0];
        }
        protected override void FindGameObject()
        {
            base.FindGameObject();
            _sceneCamera = FindObjectInGame<Camera>("路径/Camera");
            _cameraEndPoint = FindObjectInGame<Transform>("路径/CameraEndPoint (1)");
            _obstacleParent = FindObjectInGame<Transform>("路障");
            _dispearEffect = FindObjectInGame<Transform>("帐篷消失特效");
            _wayPointsPath = FindObjectInGame<DOTweenPath>("路径");
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget item)
        {
            item.SpecialHide();
            AddCoroutine(ItemEffectFly(item));
        }

        /// <summary>
        /// 选中的物体飞到指定位置
        /// </summary>
        private IEnumerator ItemEffectFly(HsGameItemBaseWidget item)
        {
            PlayItemEffectFlySound();
            // The point 0.3 units above the character is projected to the screen by the scene
            // camera and then back into the UI camera's world space, so the UI effect flies to
            // where the character appears on screen.
            _pos = AppCore.UI.UICamera.ScreenToWorldPoint(_sceneCamera.WorldToScreenPoint(_duoBaoAnim.transform.position + Vector3.up * 0.3f));
            _itemEffectTran.transform.position = item.transform.position;
            // Turning the effect off and then on again re-triggers its enable-time behaviour when
            // the object is already active from an earlier round.
            _itemEffectTran.gameObject.SetActive(false);
            _itemEffectTran.gameObject.SetActive(true);

            _itemEffectTran.DOMove(_pos, 1f);

            yield return Coro.Wait(1);
            PlayDuoBaoWalkSound(true);
            _duoBaoAnim.SetTrigger("Walk");
            _chuTouAnim.SetTrigger("Walk");
            // The Y constraint limits the turn to a yaw rotation, so the character does not tilt
            // toward the waypoint.
            _duoBaoAnim.transform.DOLookAt(_wayPointsPath.wps[_currentRoundCount], 0.2f, AxisConstraint.Y).SetLink(_duoBaoAnim.gameObject);
            // The whole "路径" node is moved, and the character and the scene camera are both its
            // children, so both travel to the waypoint together.
            _wayPointsPath.transform.DOMove(_wayPointsPath.wps[_currentRoundCount], 1.5f).SetEase(Ease.InOutQuad).SetLink(_wayPointsPath.gameObject);
            yield return Coro.Wait(1.5f);
            PlayDuoBaoWalkSound(false);

            // Only rounds before the last have an obstacle. With RoundCount 3, rounds 0 and 1
            // clear obstacles 0 and 1, and round 2 takes the celebration branch, so the obstacle
            // list needs at least RoundCount - 1 entries.
            if (_currentRoundCount < RoundCount - 1)
            {
                _duoBaoAnim.transform.DOLookAt(_obstacleList[_currentRoundCount].position, 0.2f, AxisConstraint.Y).SetLink(_duoBaoAnim.gameObject);
                _duoBaoAnim.SetTrigger("除草");
                _chuTouAnim.SetTrigger("除草");
                yield return Coro.Wait(0.63f);
                Audio.Sound.PlayAsync("hscharactersaoliuhe.seg/audio/sound/slh0203001.ogg", Token);
                // Hiding the effect holders before showing them restarts the hoe effect even if it
                // is still playing from a previous round.
                App.Main.EffectManager.HideHolders(_hoeEffect.name, _hoeEffect);
                App.Main.EffectManager.ShowHolders(_hoeEffect.name, _hoeEffect);
                yield return Coro.Wait(2);
                PlayChangeSmokeSound();
                _dispearEffect.position = _obstacleList[_currentRoundCount].position;
                App.Main.EffectManager.HideHolders(_dispearEffect.name, _dispearEffect.gameObject);
                App.Main.EffectManager.ShowHolders(_dispearEffect.name, _dispearEffect.gameObject);
                //让障碍消失
                _obstacleList[_currentRoundCount].localScale = Vector3.zero;
                yield return Coro.Wait(2.2f);
                // The counter is advanced before the base call, so the next answer targets the
                // next waypoint and obstacle. The last-round branch does not advance it.
                _currentRoundCount++;
                base.OnAnswerRight(item);
            }
            else
            {
                _duoBaoAnim.transform.DOLookAt(_sceneCamera.transform.position, 0.3f, AxisConstraint.Y).SetLink(_duoBaoAnim.gameObject);
                _duoBaoAnim.SetTrigger("Happy");
                _chuTouAnim.SetTrigger("Happy");
                PlayDuoBaoHappySound();

                // The base answer handling runs only when the camera move completes. SetLink ties
                // the tween to the camera's object.
                _sceneCamera.transform.DOMove(_cameraEndPoint.position, 1f).OnComplete(() =>
                {
                    base.OnAnswerRight(item);
                }).SetLink(_sceneCamera.gameObject);
            }
        }
    }
}
