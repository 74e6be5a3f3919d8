/*
 * Loads a whip prefab, puts one copy beside each item widget, and on every correct answer flies
 * that item's whip onto a UI anchor that sits over a whip marker in the 3D scene. It then plays
 * the whip's lash animation, a sound and a hit effect, and drives the carriage and mud animators.
 * Rounds before the last trigger "Struggle" and hand back to the base after 4 seconds. The last
 * round triggers "Leave", slides the carriage to its end point, then moves the camera, and only
 * then calls the base. InitGameData reads the carriage, whip marker and camera that FindGameObject
 * looks up, so it relies on that lookup having run first.
 */
using static Hotfix.Audio;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using App.Main;
using ILRuntime.Redstone;
using System.Collections;
using UnityEngine;
using Object = UnityEngine.Object;
using static XPI.Res;

namespace Hotfix.ChineseCharacter.History
{
    public class HsCheYin0104Block : HsGameBaseBlock
    {
        #region 数据缓存
        //马鞭的Tran
        private Transform _whipUITran;
        //马鞭prefab
        private GameObject _itemPre;
        #endregion

        #region 脚本缓存
        //马车Animator
        private Animator _carriageAnim;
        #endregion

        /// <summary>
        /// block名称
        /// </summary>
        public const string NAME = "HsCheYin0104Block";


        /// <summary>
        /// 目标相机
        /// </summary>
        private Camera _targetCamera; 
        /// <summary>
        /// 马车trasnform
        /// </summary>
        private Transform _carriageTran;
        /// <summary>
        /// 马车终点
        /// </summary>
        private Transform _endPointTran;
        /// <summary>
        /// 泥泞Animator
        /// </summary>
        private Animator _muddyAnimator;
        /// <summary>
        /// 马鞭Transform
        /// </summary>
        private Transform _whip3dTran;
        /// <summary>
        /// CameraEndPoint
        /// </summary>
        private Transform _cameraEndPoint; 
        /// <summary>
        /// 马鞭hit特效
        /// </summary>
        private GameObject _hitEffect; 
        /// <summary>
        /// 初始化数据
        /// </summary>
        protected override void InitData()
        {
            base.InitData();
            _proxy.isLoadStayItemEffect = false;
        }

        /// <summary>
        /// 加载block资源
        /// </summary>
        protected override async UniTask Load()
        {
            // The prefab is awaited with the block's Token; the result may be empty, so each use
            // below is guarded.
            var itemRes = await AppCore.Res.LoadAsync<GameObject>("hscharactercheyin.seg/prefab/item/马鞭.prefab", Token);

            // If the block was destroyed while the load was pending, stop before touching fields
            // or loading the base resources.
            if (Destroyed)
                return;

            // A missing prefab leaves _itemPre null, and AddItemWidget then creates widgets
            // without whips.
            if (itemRes != null && itemRes.Result != null)
                _itemPre = itemRes.Result;

            // SuppressCancellationThrow turns a cancelled base load into a normal return instead
            // of an exception.
            await base.Load().SuppressCancellationThrow();
        }

        /// <summary>
        /// 创建道具
        /// </summary>
        /// <param name="index"></param> 序列
        /// <param name="tran"></param> 挂载父物体
        protected override void AddItemWidget(int index, Transform tran)
        {
            Items[index] = AddWidget<HsCheYin0104ItemWidget>(tran);
            //创建马鞭
            if (_itemPre != null)
            {
                // The whip becomes a sibling of the widget under the same parent, and SetItem then
                // fixes its local pose.
                var temp = Object.Instantiate(_itemPre, tran);
                ((HsCheYin0104ItemWidget)Items[index]).SetItem(temp.transform);
            }
        }

        /// <summary>
        /// 初始化游戏数据
        /// </summary>
        protected override void InitGameData()
        {
            base.InitGameData();
            // A runtime anchor under the UI object marks where each whip flies to; CarriageMove
            // tweens position, rotation and lossy scale toward it.
            _whipUITran = new GameObject("马鞭位置").transform;
            _whipUITran.SetParent(_uiProfile.uiObj.transform);
            _whipUITran.localPosition = new Vector3(35, -23, -54);
            _whipUITran.localEulerAngles = new Vector3(0, -7.528f, 0);
            // Dividing by the UI root's x scale offsets that root: with a root scale of 0.01 the
            // local scale becomes 70, so the world scale stays near 0.7 when the parents in
            // between are unscaled.
            _whipUITran.localScale = Vector3.one * 0.7f / AppCore.UI.UIRoot.transform.localScale.x;
            _carriageAnim = _carriageTran.GetComponent<Animator>();

            // Setting the world position last replaces the local position set above with the point
            // OnSetPos derives from the 3D whip marker and the target camera.
            _whipUITran.position = OnSetPos(_whip3dTran.position, _targetCamera);
        }

        /// <summary>
        /// 选对后
        /// </summary>
        /// <param name="itemBase"></param>
        protected override void OnAnswerRight(HsGameItemBaseWidget itemBase)
        {
            // Counting before the coroutine starts lets CarriageMove compare this answer's count
            // with RoundCount.
            _currentRoundCount++;
            AddCoroutine(CarriageMove((HsCheYin0104ItemWidget)itemBase));
        }
        /// <summary>
        /// 马鞭飞出
        /// </summary>
        /// <param name="item"></param> 道具
        /// <returns></returns>
        IEnumerator CarriageMove(HsCheYin0104ItemWidget item)
        {
            // Position, rotation and scale tween together for 1 second, matching the wait below;
            // SetLink kills each tween if the whip object is destroyed.
            item.Whip.DOMove(_whipUITran.position, 1).SetLink(item.Whip.gameObject);
            item.Whip.DORotate(_whipUITran.eulerAngles, 1).SetLink(item.Whip.gameObject);
            item.Whip.DOScale(_whipUITran.lossyScale, 1).SetLink(item.Whip.gameObject);

            yield return Coro.Wait(1);

            // The lash plays only once the whip has arrived; the sound and hit effect follow 0.5 s
            // into it.
            item.WhipAnima.enabled = true;
            item.WhipAnima.SetTrigger("Play");
            yield return Coro.Wait(0.5f);
            Sound.PlayAsync("hscharactercheyin.seg/audio/sound/cy0104001.ogg", Token);
            EffectManager.PlayHolders(_hitEffect.name, _hitEffect);
            yield return Coro.Wait(0.5f);

            // After another 0.5 s the animator is switched off and the whip hidden at zero scale;
            // the widget's ShowItem restores the recorded scale.
            item.WhipAnima.enabled = false;
            item.Whip.localScale = Vector3.zero;

            // Last round: a 2.2 s delay, a 1 s carriage move, then a 1.2 s camera move, so the
            // base is called about 4.4 s after the whip hides.
            if (_currentRoundCount == RoundCount)
            {
                _carriageAnim.SetTrigger("Leave");
                _muddyAnimator.SetTrigger("Leave");
                Sound.PlayAsync("hscharactercheyin.seg/audio/sound/cy0104003.ogg", Token);
                _carriageTran.DOMove(_endPointTran.position, 1).SetDelay(2.2f).SetLink(_carriageTran.gameObject)
                    .OnComplete(() =>
                    {
                        //派发相机动画
                        _targetCamera.transform.DOMove(_cameraEndPoint.position, 1.2f).SetLink(_targetCamera.gameObject).
                        OnComplete(() => { base.OnAnswerRight(item); });
                    });
            }
            else
            {
                // Other rounds keep the carriage stuck and wait a fixed 4 seconds before the base
                // continues.
                _carriageAnim.SetTrigger("Struggle");
                _muddyAnimator.SetTrigger("Struggle");
                Sound.PlayAsync("hscharactercheyin.seg/audio/sound/cy0104002.ogg", Token);
                yield return Coro.Wait(4);
                base.OnAnswerRight(item);
            }
        }
        protected override void FindGameObject()
        {
            base.FindGameObject();
            _targetCamera = FindObjectInGame<Camera>("Camera"); 
            _carriageTran = FindObjectInGame<Transform>("马车");
            _endPointTran = FindObjectInGame<Transform>("马车终点");
            _muddyAnimator = FindObjectInGame<Animator>("泥泞");
            _whip3dTran = FindObjectInGame<Transform>("马鞭位置");
            _cameraEndPoint = FindObjectInGame<Transform>("CameraEnPoint");
            // The hit effect is found by a path under the carriage object, so renaming that
            // hierarchy breaks this lookup.
            _hitEffect = FindObjectInGame("马车/马车的马/马鞭抽马特效");
        }
    }
}
