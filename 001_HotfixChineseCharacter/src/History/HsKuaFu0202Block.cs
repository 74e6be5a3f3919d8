/*
 * Runs the correct-answer sequence for a round game in which each right answer moves the path
 * object to its next waypoint. On a correct answer the item is hidden and a coroutine flies the
 * single item effect to the screen point of the waypoint at the current round index. It then shows
 * the target markers, moves the path object there and advances `_currentRoundCount`. After the
 * last round the camera's parent tweens to an end pose before the base answer logic runs. In
 * earlier rounds the base logic runs right away.
 */
using Cysharp.Threading.Tasks;
using DG.Tweening;
using ILRuntime.Redstone;
using System.Collections;
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{
    public class HsKuaFu0202Block : HsGameBaseBlock
    {
        public const string NAME = "HsKuaFu0202Block";

        private Animator _characterAnim;    // 多宝动画
        private Camera _sceneCamera;    // 摄像机
        private Transform _cameraEndPoint;  // 摄像机动画结束点
        private DOTweenPath _wayPointsPath; // 移动路径
        private Transform _itemEffectTran;  // 飞物品的特效

        private GameObject _targetEffect;   // 目标点特效
        private GameObject _targetDisapearEffect;   // 目标点消失特效
        /// <summary>
        /// Holds the `OnSetPos` result for the current waypoint; the flying effect's `DOMove` aims
        /// at it.
        /// </summary>
        private Vector3 _pos;   // 获取屏幕坐标

        protected override void InitData()
        {
            base.InitData();

            _itemEffectPath = GetCommonItemEffectPath();
            // Only one item effect is requested; `InitGameData` reads index 0 of the resulting
            // list.
            _itemEffectNum = 1;
            _characterAnim = FindObjectInGame<Animator>("路径/多宝");
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _sceneCamera = FindObjectInGame<Camera>("路径/Camera/Camera");
            _cameraEndPoint = FindObjectInGame<Transform>("路径/CameraEndPoint");
            _wayPointsPath = FindObjectInGame<DOTweenPath>("路径");
            _targetEffect = FindObjectInGame("目标点标识");
            _targetDisapearEffect = FindObjectInGame("目标点标识消失");
        }

        protected override async UniTask Load()
        {
            // `SuppressCancellationThrow` turns a cancelled base load into a discarded result, so
            // the animator replacement below still runs.
            await base.Load().SuppressCancellationThrow();

            // 替换角色预制件动画库
            await LoadDuobaoCommonAnimator(_characterAnim).SuppressCancellationThrow();
        }

        protected override void InitGameData()
        {
            base.InitGameData();
            _itemEffectTran = _itemEffectTrans[0];//记录物品特效
        }

        protected override void PlayRightSound()
        {
            base.PlayRightSound();//播放基类的正确音效（吉祥话，掌声）
            PlayItemEffectRightSound();//播报物品放入反馈音效
        }

        //答对后
        protected override void OnAnswerRight(HsGameItemBaseWidget item)
        {
            item.SpecialHide();//隐藏答对的物品
            // Kept hidden until the coroutine has moved it onto the item, so it never appears at
            // its previous spot.
            _itemEffectTran.gameObject.SetActive(false);//隐藏飞行飞的特效
            AddCoroutine(ItemEffectFly(item));//启动物品飞行协程
        }

        /// <summary>
        /// 飞特效到目的地
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        private IEnumerator ItemEffectFly(HsGameItemBaseWidget item)
        {
            PlayItemEffectFlySound();//物品飞行飞反馈音效

            // `_currentRoundCount` is still the zero-based index of this answer, so the first
            // correct answer targets `wps[0]`; `wps` needs at least `RoundCount` points.
            _pos = OnSetPos(_wayPointsPath.wps[_currentRoundCount], _sceneCamera);
            _itemEffectTran.transform.position = item.transform.position;//把物品飞行效果放到物体上
            _itemEffectTran.gameObject.SetActive(true);//打开物品飞行特效
            // `SetLink` ties the tween to the effect's GameObject, so destroying that object kills
            // the tween.
            _itemEffectTran.DOMove(_pos, 1f).SetLink(_itemEffectTran.gameObject);//飞行特效飞入容器

            // Matches the 1-second fly tween before the target marker appears.
            yield return Coro.Wait(1f);
            _targetEffect.transform.position = _wayPointsPath.wps[_currentRoundCount];//把目标点的位置放到下一个节点上来
            _targetEffect.SetActive(true);//显示下一个目标点的当前节点
            _targetDisapearEffect.transform.position = _wayPointsPath.wps[_currentRoundCount];
            _targetDisapearEffect.SetActive(false);//隐藏下一个目标消失特效
            PlayDuoBaoWalkEffectSound(true);//播放前往目标点的特效音效（嗖一）
            yield return Coro.Wait(0.5f);
            _characterAnim.SetTrigger("Walk");//角色播放行走动画
            PlayDuoBaoWalkSound(true);//播放多宝走路的语音和特效（噔噔）
            _characterAnim.transform.DOLookAt(_wayPointsPath.wps[_currentRoundCount], 0.2f).SetLink(_characterAnim.gameObject);//角色朝下一个目标点转向
            // The waits of 1.4 and 0.4 seconds below add up to this 1.8-second move, so the round
            // index only advances after the walk ends.
            _wayPointsPath.transform.DOMove(_wayPointsPath.wps[_currentRoundCount], 1.8f).SetLink(_wayPointsPath.gameObject);//多宝开始移动
            yield return Coro.Wait(1.4f);
            _targetEffect.SetActive(false);//隐藏目标点的当前节点
            _targetDisapearEffect.SetActive(true);//播放目标点的消失特效
            PlayDuoBaoWalkEffectSound(false);//播放前往目标点的特效音效（噗）
            yield return Coro.Wait(0.4f);

            // Incremented only after every use of the old index above; the check below then
            // compares the count of completed rounds.
            _currentRoundCount++;
            PlayDuoBaoWalkSound(false);//播放音效（喀喀）
            if (_currentRoundCount == RoundCount)
            {
                _characterAnim.SetTrigger("Happy");//多宝播放开心的动画
                PlayDuoBaoHappySound();//播放多宝开心的音效
                _characterAnim.transform.DOLookAt(_sceneCamera.transform.position, 0.3f, AxisConstraint.Y).SetLink(_characterAnim.gameObject);//多宝头部朝向摄像机
                // Both camera-parent tweens share a 0.5-second delay and a 1-second duration, so
                // they finish together about 1.5 seconds after this line.
                _sceneCamera.transform.parent.DORotate(_cameraEndPoint.eulerAngles, 1)//摄像机的姿态转来                    
                    .SetDelay(0.5f).SetLink(_sceneCamera.transform.parent.gameObject);//延迟播放摄像机移动
                _sceneCamera.transform.parent.DOMove(_cameraEndPoint.position, 1)//摄像机的父级移动到结束的位置
                    .SetDelay(0.5f).SetLink(_sceneCamera.transform.parent.gameObject).OnComplete(() =>
                {
                    // On the last round the base handler waits for the camera move, so whatever it
                    // starts follows the final camera pose.
                    base.OnAnswerRight(item);//回答正确
                });
            }
            else
            {
                _characterAnim.SetTrigger("Idle");//恢复站立
                base.OnAnswerRight(item);//不是最后一个物品，走基类的逻辑
            }
        }
    }
}
