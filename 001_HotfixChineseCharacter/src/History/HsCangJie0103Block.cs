/*
 * On each right answer, hides the item and counts the round, then for each colour flies an effect
 * from the item to the screen point that OnSetPos derives from a rope's position and the scene
 * camera. When the effect arrives, the rope moves along a four-point arc into its target slot
 * while scaling and rotating to match that slot. The red and blue sequences run at the same time,
 * and both write the shared _paths array just before their path tween starts. Only the blue
 * sequence reports the answer to the base, 0.5 seconds after its path ends, and on the last round
 * the camera first moves to the end point.
 */
using static Hotfix.Audio;
using DG.Tweening;
using DG.Tweening.Core;
using Hotfix;
using Hotfix.ChineseCharacter.History;
using UnityEngine;
using XPI.Impl;

namespace Hotfix.ChineseCharacter.History
{
    public class HsCangJie0103Block : HsGameBaseBlock
    {
        public const string NAME = "HsCangJie0103Block";
        
        // 场景相机
        private Camera _sceneCamera;
        // 终点；
        private Transform _endPoint;
        // 特效
        private Transform _effect_1;
        private Transform _effect_2;
        
        // 红色道道位置
        private Transform[] _redBasket;
        // 蓝色道道位置
        private Transform[] _blueBasket;
        // 红色绳子
        private Transform[] _redRope;
        // 蓝色绳子
        private Transform[] _blueRope;
        
        // 当前红色绳子位置
        private int _currentRedIndex = 0;
        // 当前蓝色绳子位置
        private int _currentBlueIndex = 0;
        
        // 当前绳子路径
        private Vector3[] _paths = new Vector3[4];
        
        /// <summary>
        /// Uses the first effect and the current red rope, then carries that rope to the red target
        /// with the same index; the red counter advances only after the 1-second path finishes.
        /// </summary>
        private void SetRedRopeMove(HsGameItemBaseWidget item)
        {
            var tran = _redRope[_currentRedIndex];
            var endPos = OnSetPos(tran.position, _sceneCamera);
            
            // Turning the effect off and then on re-enables it even if it is still active from the
            // previous answer.
            _effect_1.gameObject.SetActive(false);
            _effect_1.gameObject.SetActive(true);
            _effect_1.position = item.transform.position;
            
            // SetLink ties each tween to that object so it is killed when the object is destroyed;
            // the rope tweens start only once the effect has arrived.
            _effect_1.DOMove(endPos, 1).SetLink(_effect_1.gameObject).OnComplete(() =>
            {
                Sound.PlayAsync("hscharactercangjie.seg/audio/sound/cjhd0103001.ogg", Token);
                // Scale, rotation and path all last 1 second, so the rope reaches the target's
                // position, scale and rotation together.
                SetPath(tran.position, _redBasket[_currentRedIndex].position);
                tran.DOScale(_redBasket[_currentRedIndex].localScale, 1.0f).SetLink(tran.gameObject);
                tran.DORotate(_redBasket[_currentRedIndex].eulerAngles, 1.0f).SetLink(tran.gameObject);
                tran.DOPath(_paths, 1.0f).SetLink(tran.gameObject).OnComplete(() =>
                {
                    _currentRedIndex++;
                });
            });
        }
        
        /// <summary>
        /// Follows the same flow as the red rope with the second effect, and it is the branch that
        /// finishes the answer, so base handling waits for this chain.
        /// </summary>
        private void SetBlueRopeMove(HsGameItemBaseWidget item)
        {
            var tran = _blueRope[_currentRedIndex];
            var endPos = OnSetPos(tran.position, _sceneCamera);
            
            _effect_2.gameObject.SetActive(false);
            _effect_2.gameObject.SetActive(true);
            _effect_2.position = item.transform.position;
            
            _effect_2.DOMove(endPos, 1).SetLink(_effect_2.gameObject).OnComplete(() =>
            {
                Sound.PlayAsync("hscharactercangjie.seg/audio/sound/cjhd0103001.ogg", Token);
                SetPath(tran.position, _blueBasket[_currentBlueIndex].position);
                tran.DOScale(_blueBasket[_currentBlueIndex].localScale, 1.0f).SetLink(tran.gameObject);
                tran.DORotate(_blueBasket[_currentBlueIndex].eulerAngles, 1.0f).SetLink(tran.gameObject);
                tran.DOPath(_paths, 1.0f).SetLink(tran.gameObject).OnComplete(() =>
                {
                    _currentBlueIndex++;
                    AddTimeOut(() =>
                    {
                        // _currentRoundCount was already raised in OnAnswerRight, so equality here
                        // means this answer completed the last round; the camera glides to the end
                        // point over 1.5 seconds before the base is told.
                        if (_currentRoundCount == RoundCount)
                        {
                            _sceneCamera.transform.DOMove(_endPoint.position, 1.5f).SetLink(_sceneCamera.gameObject).OnComplete(() =>
                            {
                                base.OnAnswerRight(item);
                            });
                            return;
                        }
                        // Calling base reaches HsGameBaseBlock's handling rather than this
                        // override, so no new rope move starts.
                        base.OnAnswerRight(item);
                    },0.5f);
                });
            });
        }
        
        protected override void InitData()
        {
            base.InitData();
            _itemEffectPath = GetCommonItemEffectPath();
            // Two effect instances are requested, one per rope colour; InitGameData takes them by
            // index.
            _itemEffectNum = 2;
        }
        
        protected override void InitGameData()
        {
            base.InitGameData();
            _effect_1 = _itemEffectTrans[0];
            _effect_2 = _itemEffectTrans[1];
            
        }
        
        /// <summary>
        /// The round counter rises at once, but base handling runs only when the blue chain ends,
        /// about 2.5 seconds later.
        /// </summary>
        protected override void OnAnswerRight(HsGameItemBaseWidget item)
        {
            item.SpecialHide();
            _currentRoundCount += 1;
            PlayItemEffectFlySound();
            SetRedRopeMove(item);
            SetBlueRopeMove(item);
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _sceneCamera = FindObjectInGame<Camera>("Camera");
            _endPoint = FindObjectInGame<Transform>("CameraEndPoint");
            // Children are copied in hierarchy order, so the n-th rope of a colour pairs with the
            // n-th target of that colour.
            var tran = FindObjectInGame<Transform>("绳子/红色目标");
            _redBasket = new Transform[tran.childCount];
            for (int i = 0; i < tran.childCount; i++)
            {
                _redBasket[i] = tran.GetChild(i);
            }
            
            tran = FindObjectInGame<Transform>("绳子/蓝色目标");
            _blueBasket = new Transform[tran.childCount];
            for (int i = 0; i < tran.childCount; i++)
            {
                _blueBasket[i] = tran.GetChild(i);
            }
            
            tran = FindObjectInGame<Transform>("绳子/Red");
            _redRope = new Transform[tran.childCount];
            for (int i = 0; i < tran.childCount; i++)
            {
                _redRope[i] = tran.GetChild(i);
            }
            
            tran = FindObjectInGame<Transform>("绳子/Blue");
            _blueRope = new Transform[tran.childCount];
            for (int i = 0; i < tran.childCount; i++)
            {
                _blueRope[i] = tran.GetChild(i);
            }
        }

        /// <summary>
        /// With start (0,0,0) and end (10,0,5), x is 6 and z is 3, so the path is (0,0,0),
        /// (6,1.6,3), (10,1.23,5), (10,0,5).
        /// </summary>
        private void SetPath(Vector3 startPoint, Vector3 endPoint)
        {
            var x = (endPoint.x - startPoint.x) * 0.6f + startPoint.x;
            var z = (endPoint.z - startPoint.z) * 0.6f + startPoint.z;
            
            _paths[0] = startPoint;
            // The fixed heights 1.6 and 1.23 are world y values, so the arc's height does not
            // depend on the endpoints' own y.
            _paths[1] = new Vector3(x, 1.6f, z);
            _paths[2] = new Vector3(endPoint.x,1.23f,endPoint.z);
            _paths[3] = endPoint;
        }
    }
}
