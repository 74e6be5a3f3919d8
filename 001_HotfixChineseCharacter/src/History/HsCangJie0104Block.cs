/*
 * Moves one red and one blue rope from an origin list to a target list on each right answer. The
 * lists hold both colours interleaved: red takes even indices from 0, blue takes odd indices from
 * 1, and each step adds 2. For each colour, an effect flies from the item to the rope's screen
 * point, then the rope rotates and follows a four-point path. When the path ends, the rope is
 * hidden and the target object with the same index is shown. Only the blue chain calls the base
 * answer handling.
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
    public class HsCangJie0104Block : HsGameBaseBlock
    {
        public const string NAME = "HsCangJie0104Block";
        
        // 场景相机
        private Camera _sceneCamera;
        // 特效
        private Transform _effect1;
        private Transform _effect2;
        
        // 传递中的原绳列表
        private Transform[] _oriRopeLists;
        // 目标绳列表
        private Transform[] _targetRopeLists;
        
        // 当前选择的红色绳子
        private int _currentRedIndex = 0;
        // 当前选择的蓝色绳子
        private int _currentBlueIndex = 1;
        // 当前绳子路径
        private Vector3[] _paths = new Vector3[4];
        protected override void InitData()
        {
            base.InitData();
            _itemEffectPath = GetCommonItemEffectPath();
            _itemEffectNum = 2;
        }
        
        protected override void InitGameData()
        {
            base.InitGameData();
            _effect1 = _itemEffectTrans[0];
            _effect2 = _itemEffectTrans[1];   
        }
        
        /// <summary>
        /// The item is neither hidden nor counted here, and both rope chains start together.
        /// </summary>
        protected override void OnAnswerRight(HsGameItemBaseWidget item)
        {
            PlayItemEffectFlySound();
            SetRedRopeMove(item);
            SetBlueRopeMove(item);
        }
        
        /// <summary>
        /// Handles the red half: it flies the first effect to the rope at _currentRedIndex, then
        /// moves that rope to the target with the same index.
        /// </summary>
        private void SetRedRopeMove(HsGameItemBaseWidget item)
        {
            var tran = _oriRopeLists[_currentRedIndex];
            var endPos = OnSetPos(tran.position, _sceneCamera);
            _effect1.transform.position = item.transform.position;
            
            _effect1.gameObject.SetActive(false);
            _effect1.gameObject.SetActive(true);
            
            _effect1.DOMove(endPos, 1).SetLink(tran.gameObject).OnComplete(() =>
            {
                Sound.PlayAsync("hscharactercangjie.seg/audio/sound/cjhd0104001.ogg", Token);
                // The origin and target lists share an index, so target i is the slot for rope i.
                SetPath(tran.position, _targetRopeLists[_currentRedIndex].position);
                
                tran.DORotate(_targetRopeLists[_currentRedIndex].eulerAngles, 1.0f).SetLink(tran.gameObject);
                tran.DOPath(_paths, 1.0f).SetLink(tran.gameObject).OnComplete(() =>
                {
                    // Swapping the travelling rope for the target object leaves the final look to
                    // the target, so the rope does not need to match its scale.
                    tran.gameObject.SetActive(false);
                    _targetRopeLists[_currentRedIndex].gameObject.SetActive(true);
                    // A step of 2 keeps red on even slots: 0, 2, 4 and so on.
                    _currentRedIndex += 2;
                });
            });
        }
        
        /// <summary>
        /// Handles the blue half on odd slots with the second effect, and it is the chain that
        /// completes the answer.
        /// </summary>
        private void SetBlueRopeMove(HsGameItemBaseWidget item)
        {
            var tran = _oriRopeLists[_currentBlueIndex];
            var endPos = OnSetPos(tran.position, _sceneCamera);
            _effect2.transform.position = item.transform.position;
            
            _effect2.gameObject.SetActive(false);
            _effect2.gameObject.SetActive(true);
            
            _effect2.DOMove(endPos, 1).SetLink(tran.gameObject).OnComplete(() =>
            {
                Sound.PlayAsync("hscharactercangjie.seg/audio/sound/cjhd0104001.ogg", Token);
                SetPath(tran.position, _targetRopeLists[_currentBlueIndex].position);
                
                tran.DORotate(_targetRopeLists[_currentBlueIndex].eulerAngles, 1.0f).SetLink(tran.gameObject);
                tran.DOPath(_paths, 1.0f).SetLink(tran.gameObject).OnComplete(() =>
                {
                    tran.gameObject.SetActive(false);
                    _targetRopeLists[_currentBlueIndex].gameObject.SetActive(true);
                    _currentBlueIndex += 2;
                    // Base handling runs about 2 seconds after the answer: 1 second for the effect
                    // flight plus 1 second for the path.
                    base.OnAnswerRight(item);
                });
            });
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _sceneCamera = FindObjectInGame<Camera>("Camera");
            // Children are read in hierarchy order, and this order decides which slots red and
            // blue use.
            var tran = FindObjectInGame<Transform>("OriRopeLists");
            _oriRopeLists = new Transform[tran.childCount];
            for (int i = 0; i < tran.childCount; i++)
            {
                _oriRopeLists[i] = tran.GetChild(i);
            }
            tran = FindObjectInGame<Transform>("TargetRopeLists");
            _targetRopeLists = new Transform[tran.childCount];
            for (int i = 0; i < tran.childCount; i++)
            {
                _targetRopeLists[i] = tran.GetChild(i);
            }
        }
        
        /// <summary>
        /// With start (0,0,0) and end (10,0,5), the path is (0,0,0), (0,0.8,0), (6,1.3,3),
        /// (10,0,5): the rope rises straight up, then arcs across.
        /// </summary>
        private void SetPath(Vector3 startPoint, Vector3 endPoint)
        {
            var x = (endPoint.x - startPoint.x) * 0.6f + startPoint.x;
            var z = (endPoint.z - startPoint.z) * 0.6f + startPoint.z;
            
            _paths[0] = startPoint;
            _paths[1] = new Vector3(startPoint.x, 0.8f, startPoint.z);
            _paths[2] = new Vector3(x,1.3f,z);
            _paths[3] = endPoint;
        }
    }
}
