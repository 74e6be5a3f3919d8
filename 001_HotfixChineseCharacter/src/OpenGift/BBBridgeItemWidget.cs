/*
 * Builds one level of the bridge and reveals it in animation. InitBridgeItem takes each child
 * whose name contains "木桥" as one direction. At level 0 it skips names that also contain "中间". It
 * caches four fixed child slots for each direction and places the level along z. Levels above 0
 * start hidden, and ShowFixedBridge then brings them in with coroutines. SetBridgeItem picks a
 * direction and shows its effect holders, and SetEffMesh should follow it. InitBridgeItem reads
 * circlePlatformRef and startPoint, which InitFinder fills in.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using ILRuntime.Redstone;
using UnityEngine;
using XPI;

namespace Hotfix.ChineseCharacter.OpenGift
{
    public class BBBridgeItemWidget : BaseWidget
    {
        /// <summary>
        /// One entry per direction bridge, taken from child 0 of each, and rebuilt by every
        /// InitBridgeItem call.
        /// </summary>
        public Transform[] hammerPosTFs; //锤子起始点

        private Transform[] _paths;

        private Transform[] _fixedBridgeItems;
        private Transform[] _animBridgeItems;
        /// <summary>
        /// Maps a direction index, counted from 0, to every renderer under that direction's child
        /// 2/child 0. ShowFixedBridge and InitBridgeItem loop from 0 to Count, so the keys must
        /// stay contiguous.
        /// </summary>
        private Dictionary<int, Renderer[]> _bridgeBroadDic = new Dictionary<int, Renderer[]>();
        /// <summary>
        /// Only directions whose fixed-bridge slot has more than one child add a stack, so this
        /// list can be shorter than directionBridgeRefs.
        /// </summary>
        private List<Transform> _woodStackTFs = new List<Transform>();
        private Renderer _circleRender;
        /// <summary>
        /// Spacing between levels along z, which is also the z of a raised circle platform.
        /// </summary>
        private float _distance = 4.8f;
        private int _curBridgeLevel;

        public Transform curPathObj;
        public List<Animator> curBridgeAnim = new List<Animator>();

        /// <summary>
        /// Coroutine handles kept so that OnDispose can remove them.
        /// </summary>
        private ILRSCoroutine.CoroutineID _showWoodStackCor;
        private ILRSCoroutine.CoroutineID _showBroadCor;

        private BridgeTypes _bridgeType;
        public GameObject[] directionBridgeRefs; //生成的道木桥集合
        private Mesh _bridgeMesh;
        private List<Transform> _effPar;

        public GameObject circlePlatformRef;
        public GameObject startPoint;

        protected BBBridgeItemWidget(Transform transform) : base(transform)
        {
        }

        /// <summary>
        /// Must run once for each instance, after InitFinder, and before ShowFixedBridge or
        /// SetBridgeItem.
        /// </summary>
        public void InitBridgeItem(int level, BridgeTypes bridgeType)
        {
            _bridgeType = bridgeType;
            _curBridgeLevel = level;
            List<Transform> tempList = new List<Transform>();
            for (int i = 0; i < transform.childCount; i++)
            {
                if (transform.GetChild(i).name.Contains("木桥"))
                {
                    // At level 0, children whose names contain "中间" are left out, so direction
                    // indices follow the child order of what remains.
                    if (level == 0)
                    {
                        if (!transform.GetChild(i).name.Contains("中间"))
                        {
                            tempList.Add(transform.GetChild(i));
                        }
                    }
                    else
                    {
                        tempList.Add(transform.GetChild(i));
                    }
                }
            }
            
            directionBridgeRefs = new GameObject[tempList.Count];
            for (int i = 0; i < tempList.Count; i++)
            {
                directionBridgeRefs[i] = tempList[i].gameObject;
            }
            
            // Example: level 3 sits at z = 3 * 4.8 = 14.4.
            transform.localPosition = new Vector3(0f, 0f, level * _distance);
            int length = directionBridgeRefs.Length;
            hammerPosTFs = new Transform[length];
            _paths = new Transform[length];
            _fixedBridgeItems = new Transform[length];
            _animBridgeItems = new Transform[length];
            //循环生成的道木桥
            for (int i = 0; i < length; i++)
            {
                Transform tf = directionBridgeRefs[i].transform;
                // Each direction bridge must have children in this fixed order: hammer start, path
                // anchor, fixed bridge, animated bridge.
                hammerPosTFs[i] = tf.GetChild(0); //获取初始的锤子位置
                _paths[i] = tf.GetChild(1); //汉字问题路径挂点
                var fixedBridgeItemsTF = tf.GetChild(2); //固定的桥挂点
                _fixedBridgeItems[i] = fixedBridgeItemsTF;
                if (fixedBridgeItemsTF.childCount > 1)
                {
                    _woodStackTFs.Add(fixedBridgeItemsTF.GetChild(1));
                }

                // Dictionary.Add throws on a repeated key, and the dictionary is never cleared,
                // which is why this method can run only once per instance.
                _bridgeBroadDic.Add(i, fixedBridgeItemsTF.GetChild(0).GetComponentsInChildren<Renderer>());
                Transform animBridgeItemsTF = tf.GetChild(3);
                _animBridgeItems[i] = animBridgeItemsTF; //动画挂点的方向桥
                // Every animated piece starts inactive, whatever the level.
                for (int j = 0; j < animBridgeItemsTF.childCount; j++)
                {
                    animBridgeItemsTF.GetChild(j).gameObject.SetActive(false);
                }
            }

            _circleRender = circlePlatformRef.GetComponent<Renderer>();

            // Upper levels start hidden so that ShowWoodStack and ShowBroad can reveal them.
            // Renderers are switched off, stacks are inactive and 5 units up, and the platform
            // sits at y 5 until it is tweened down to -0.68.
            if (_curBridgeLevel > 0)
            {
                for (int i = 0; i < _bridgeBroadDic.Count; i++)
                {
                    for (int j = 0; j < _bridgeBroadDic[i].Length; j++)
                    {
                        _bridgeBroadDic[i][j].enabled = false;
                    }
                }

                for (int i = 0; i < _woodStackTFs.Count; i++)
                {
                    _woodStackTFs[i].gameObject.SetActive(false);
                    _woodStackTFs[i].localPosition = Vector3.up * 5;
                }

                circlePlatformRef.transform.localPosition = new Vector3(0f, 5f, _distance);
                _circleRender.enabled = false;
                startPoint.SetActive(false);
            }
            else
            {
                // Level 0 keeps its fixed bridge visible and only hides the "中间木桥" object.
                transform.Find("中间木桥").gameObject.SetActive(false);
            }
        }

        public void ShowFixedBridge()
        {
            // The wood-stack coroutine and one board coroutine per direction all run at the same
            // time; each board coroutine lasts 1.5 s.
            _showWoodStackCor = ChineseCharacterUtility.StartCor(ShowWoodStack());
            for (int i = 0; i < _bridgeBroadDic.Count; i++)
            {
                _showBroadCor = ChineseCharacterUtility.StartCor(ShowBroad(_bridgeBroadDic[i], 1.5f));
            }
        }

        public IEnumerator ShowWoodStack()
        {
            _circleRender.enabled = true;
            // SetLink ties the tween to the platform, so destroying that object kills the tween.
            circlePlatformRef.transform.DOLocalMoveY(-0.68f, 0.3f).SetEase(Ease.OutBack)
                .SetLink(circlePlatformRef);
            for (int i = 0; i < _woodStackTFs.Count; i++)
            {
                Transform tf = _woodStackTFs[i];
                tf.gameObject.SetActive(true);
                tf.DOLocalMove(Vector3.zero, 0.3f).SetEase(Ease.OutBack)
                    .SetLink(tf.gameObject);
                // Stacks start 0.15 s apart, so each 0.3 s drop overlaps the next one.
                yield return Coro.Wait(0.15f);
            }
        }

        /// <summary>
        /// Spreads the given time evenly over the renderers. Example: 1.5 s over 10 renderers
        /// enables one every 0.15 s. An empty array ends at once without dividing.
        /// </summary>
        public IEnumerator ShowBroad(Renderer[] broadRender, float time)
        {
            for (int i = 0; i < broadRender.Length; i++)
            {
                broadRender[i].enabled = true;
                yield return Coro.Wait(time / broadRender.Length);
            }
        }

        /// <summary>
        /// The enum value is used directly as a direction index. It must be below
        /// directionBridgeRefs.Length and must match the child order chosen in InitBridgeItem.
        /// </summary>
        public void SetBridgeItem(BridgeType bridgeType)
        {
            if (directionBridgeRefs.Length == 0)
            {
                Log.Warning("不存在DirectionBridges子集");
                return;
            }

            int index = (int) bridgeType;
            curPathObj = _paths[index];
            curBridgeAnim.Clear();
            for (int i = 0; i < _animBridgeItems[index].transform.childCount; i++)
            {
                curBridgeAnim.Add(_animBridgeItems[index].transform.transform.GetChild(i).GetComponent<Animator>());
            }

            // Runs after curPathObj is set, because LoadBuildBridgeEff searches the siblings of
            // curPathObj.
            LoadBuildBridgeEff(bridgeType);
        }

        private void LoadBuildBridgeEff(BridgeType bridgeType)
        {
            string name = "";
            switch (bridgeType)
            {
                case BridgeType.左:
                    name = "左-动画桥段";
                    break;
                case BridgeType.右:
                    name = "右-动画桥段";
                    break;
                case BridgeType.中:
                    name = "中-动画桥段";
                    break;
            }

            // Passing true includes inactive children. Every transform named "造桥特效" under the
            // chosen direction's anchor is collected, at any depth.
            Transform[] tfs = curPathObj.parent.Find(name).GetComponentsInChildren<Transform>(true);
            List<Transform> tempTfs = new List<Transform>();
            foreach (var tf in tfs)
            {
                if (tf.name.Equals("造桥特效"))
                {
                    tempTfs.Add(tf);
                }
            }

            // Returning here leaves _effPar and _bridgeMesh as they were; on a first call they
            // stay null, and SetEffMesh then does nothing.
            if (tempTfs.Count <= 0)
            {
                return;
            }

            for (int i = 0; i < tempTfs.Count; i++)
            {
                App.Main.EffectManager.ShowHolders("造桥特效",  tempTfs[i].gameObject);
            }

            _effPar = new List<Transform>();
            _effPar.AddRange(tempTfs);

            _bridgeMesh = transform.Find("汉字主版本_新字巩固_造桥_Mesh").GetComponent<MeshFilter>().mesh;
        }

        /// <summary>
        /// Puts the bridge mesh on the "eff_qiao" particle renderer under child 0 of each effect
        /// holder. It does nothing for piano and flower bridges, or when no holders or mesh were
        /// found.
        /// </summary>
        public void SetEffMesh()
        {
            if (_effPar == null || (_effPar != null && _effPar.Count <= 0) || _bridgeMesh == null ||
                _bridgeType == BridgeTypes.PianoBridge || _bridgeType == BridgeTypes.FlowerBridge)
            {
                return;
            }

            for (int i = 0; i < _effPar.Count; i++)
            {
                _effPar[i].GetChild(0).Find("eff_qiao").GetComponent<ParticleSystemRenderer>().mesh = _bridgeMesh;
            }
        }

        public BridgeTypes GetBridgeType()
        {
            return _bridgeType;
        }

        /// <summary>
        /// Removes any coroutine still being tracked and clears its handle, so a second dispose
        /// skips it.
        /// </summary>
        protected override void OnDispose()
        {
            base.OnDispose();
            if (_showBroadCor != null)
            {
                ChineseCharacterUtility.RemoveCor(_showBroadCor);
                _showBroadCor = null;
            }

            if (_showWoodStackCor != null)
            {
                ChineseCharacterUtility.RemoveCor(_showWoodStackCor);
                _showWoodStackCor = null;
            }
        }

        /// <summary>
        /// Finds the platform and start point that InitBridgeItem relies on.
        /// </summary>
        protected override void InitFinder()
        {
            base.InitFinder();
            circlePlatformRef = BaseView.FindObject("汉字主版本-开礼物3-圆台", transform);
            startPoint = BaseView.FindObject("起点", transform);
        }
    }
}
