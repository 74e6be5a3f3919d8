/*
 * Builds the caterpillar from named child objects: eight body segments, eight ground shadows,
 * eight markers that the shadows follow, three face renderers, and a headpiece with its collider.
 * Init hides all but the two end segments, all faces and the headpiece, and shrinks the object to
 * zero scale. ShowCaterpillerInit then grows it back. While StartUpdateShadow runs, a repeating
 * callback keeps each shadow under its marker until CancelUpdateShadow stops it and hides the
 * shadows. ShowBody gives a segment a texture, shows it and reports the segment's position to
 * listeners.
 */
using System.Collections.Generic;
using DG.Tweening;
using ILRuntime.Redstone;
using UnityEngine;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x51e0
{
    public class JiCaterpiller : BaseWidgetWithSObject
    {
        public Renderer Tentacle { get; private set; }
        
        private UnityEngine.UI.Image[] _circleLines;

        private Renderer[] _bodyItems;

        private GameObject[] _bodyShadowItems;

        private Transform[] _allBodyShadow;

        private Collider _tentacleCol;
        
        private Renderer[] _faces;

        private Collider _faceCol;
        
        private List<ITimeHandler> _handlerList;
        
        protected override void Initialize()
        {
            base.Initialize();
            // 身体
            _bodyItems = new Renderer[8];
            _bodyItems[0] = transform.Find("新字教学@毛线团毛毛虫_NOani_0/毛线团毛毛虫").GetComponent<Renderer>();
            _bodyItems[1] = transform.Find("新字教学@毛线团毛毛虫_NOani_0/毛线团毛毛虫001").GetComponent<Renderer>();
            _bodyItems[2] = transform.Find("新字教学@毛线团毛毛虫_NOani_0/毛线团毛毛虫002").GetComponent<Renderer>();
            _bodyItems[3] = transform.Find("新字教学@毛线团毛毛虫_NOani_0/毛线团毛毛虫003").GetComponent<Renderer>();
            _bodyItems[4] = transform.Find("新字教学@毛线团毛毛虫_NOani_0/毛线团毛毛虫004").GetComponent<Renderer>();
            _bodyItems[5] = transform.Find("新字教学@毛线团毛毛虫_NOani_0/毛线团毛毛虫005").GetComponent<Renderer>();
            _bodyItems[6] = transform.Find("新字教学@毛线团毛毛虫_NOani_0/毛线团毛毛虫006").GetComponent<Renderer>();
            _bodyItems[7] = transform.Find("新字教学@毛线团毛毛虫_NOani_0/毛线团毛毛虫007").GetComponent<Renderer>();
            _bodyShadowItems = new GameObject[8];
            for (int i = 0; i < 8; i++)
            {
                _bodyShadowItems[i] = transform.Find("Shadow").GetChild(i).gameObject;
            }

            _allBodyShadow = new Transform[8];
            _allBodyShadow[0] = transform.Find("新字教学@毛线团毛毛虫_NOani_0/毛线团毛毛虫_21");
            _allBodyShadow[1] = transform.Find("新字教学@毛线团毛毛虫_NOani_0/毛线团毛毛虫_22");
            _allBodyShadow[2] = transform.Find("新字教学@毛线团毛毛虫_NOani_0/毛线团毛毛虫_23");
            _allBodyShadow[3] = transform.Find("新字教学@毛线团毛毛虫_NOani_0/毛线团毛毛虫_24");
            _allBodyShadow[4] = transform.Find("新字教学@毛线团毛毛虫_NOani_0/毛线团毛毛虫_25");
            _allBodyShadow[5] = transform.Find("新字教学@毛线团毛毛虫_NOani_0/毛线团毛毛虫_26");
            _allBodyShadow[6] = transform.Find("新字教学@毛线团毛毛虫_NOani_0/毛线团毛毛虫_27");
            _allBodyShadow[7] = transform.Find("新字教学@毛线团毛毛虫_NOani_0/毛线团毛毛虫_28");
            
            // 脸
            _faces = new Renderer[3];
            _faces[0] = transform.Find("新字教学@毛线团毛毛虫_NOani_0/表情01").GetComponent<Renderer>();
            _faces[1] = transform.Find("新字教学@毛线团毛毛虫_NOani_0/表情02").GetComponent<Renderer>();
            _faces[2] = transform.Find("新字教学@毛线团毛毛虫_NOani_0/表情03").GetComponent<Renderer>();
            // Tentacle is read here, so InitFinder must already have assigned it; if it is still
            // null this line throws.
            _tentacleCol = Tentacle.transform.GetComponent<BoxCollider>();
            // Only the first face carries the collider that IsShowFace toggles, so turning it on
            // or off affects all three expressions together.
            _faceCol = _faces[0].transform.GetComponent<Collider>();
        }
        
        protected JiCaterpiller(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            Tentacle = BaseView.FindObject("新字教学@毛线团毛毛虫_NOani_0/毛线团毛毛虫-头饰", transform).GetComponent<Renderer>();
        }

        public void FindOutside(Transform outParent)
        {
        }
        
        /// <summary>
        /// 初始化
        /// </summary>
        public void Init()
        {
            IsShowFace(false);
            for (int i = 0; i < _faces.Length; i++) _faces[i].enabled = false;
            // Indices run from 1 to Length - 2 (1 through 6 for eight segments), so the head and
            // tail segments at 0 and 7 stay visible from the start.
            for (int i = 1; i < _bodyItems.Length - 1; i++)
            {
                _bodyItems[i].enabled = false;
                _bodyShadowItems[i].SetActive(false);
            }
            ShowTentacle(false);
            // Zero scale hides the whole caterpillar until ShowCaterpillerInit tweens it back to
            // full size, so call Init first.
            transform.localScale = Vector3.zero;
        }

        public void ShowCaterpillerInit()
        {
            // SetLink ties the 0.3-second tween to this GameObject, so DOTween kills the tween if
            // the object is destroyed during it.
            transform.DOScale(Vector3.one, 0.3f).SetLink(transform.gameObject);
        }

        /// <summary>
        /// 开始虫子阴影
        /// </summary>
        public void StartUpdateShadow()
        {
            // The callback starts right away and then repeats every 0.05 seconds. The returned
            // handlers are kept so CancelUpdateShadow can stop exactly this repetition.
            _handlerList = ChineseCharacterUtility.InvokeRepeating(RefSObject, UpdateBodyShadow, 0, 0.05f);
        }

        /// <summary>
        /// 取消虫子阴影
        /// </summary>
        public void CancelUpdateShadow()
        {
            ChineseCharacterUtility.CancelInvokeRepeating(_handlerList);
            // Hides all eight shadows, including the two end ones that Init left alone.
            for (int i = 0; i < _bodyShadowItems.Length; i++)
            {
                _bodyShadowItems[i].SetActive(false);
            }
        }

        /// <summary>
        /// Each shadow keeps its own height and takes its x from the marker with the same index.
        /// Every shadow takes its z from marker 0, so all of them stay on one depth line while the
        /// body arches.
        /// </summary>
        private void UpdateBodyShadow()
        {
            for (int i = 0; i < _bodyShadowItems.Length; i++)
            {
                var temp = new Vector3(_allBodyShadow[i].position.x, _bodyShadowItems[i].transform.position.y,
                    _allBodyShadow[0].position.z);
                _bodyShadowItems[i].transform.position = temp;
            }
        }

        /// <summary>
        /// 隐藏虫子碰撞检测
        /// </summary>
        public void HideBodyCollider()
        {
            // Only the first child of segments 1 through 6 is turned off; the head and tail
            // segments keep theirs.
            for (int i = 1; i < _bodyItems.Length - 1; i++)
            {
                _bodyItems[i].transform.GetChild(0).gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// 显示当前照射身体
        /// </summary>
        /// <param name="tf"></param>
        public void ShowBody(Transform tf, Texture tex)
        {
            // Reads material, so the texture goes on this renderer's own material instance and not
            // on a shared one.
            tf.GetComponent<Renderer>().material.SetTexture("_MainTex", tex);
            tf.GetComponent<Renderer>().enabled = true;
            // If tf is not one of the eight segments, index is -1 and the shadow lookup below
            // throws.
            int index = GetHitBodyIndex(tf);
            // The listener gets the position shifted down by one. Segment 3 sends 2, which matches
            // segments 1 through 6 mapping to 0 through 5.
            AppCore.Facade.SendNotification("z_0x51e0cmds_ciecle_line", index - 1);
            _bodyShadowItems[index].SetActive(true);
        }

        /// <summary>
        /// 获取照射到第几个身体
        /// </summary>
        /// <param name="tf"></param>
        /// <returns></returns>
        private int GetHitBodyIndex(Transform tf)
        {
            // A plain linear search that returns the first matching index, or -1 when tf is none
            // of the segments.
            int temp = -1;
            for (int i = 0; i < _bodyItems.Length; i++)
            {
                if (_bodyItems[i].transform.Equals(tf))
                {
                    temp = i;
                    break;
                }
            }

            return temp;
        }

        /// <summary>
        /// 隐藏提示毛线图圈
        /// </summary>
        public void RefreshShowLine(int index = -1)
        {
            if (index >= 0)
            {
                _circleLines[index].enabled = false;
                return;
            }

            for (int i = 0; i < _circleLines.Length; i++)
            {
                _circleLines[i].enabled = true;
            }
        }

        /// <summary>
        /// 显示触角
        /// </summary>
        /// <param name="isShow"></param>
        public void ShowTentacle(bool isShow = false)
        {
            // The renderer and the collider always switch together, so a hidden headpiece cannot
            // be hit.
            Tentacle.enabled = isShow;
            IsShowTentacleCol(isShow);
        }

        public void  IsShowTentacleCol(bool isShow = false)
        {
            _tentacleCol.enabled = isShow;
        }
        
        public void IsShowFace(bool isShow = false)
        {
            _faceCol.enabled = isShow;
        }

        /// <summary>
        /// 显示哪张表情
        /// </summary>
        public void ShowFace(int index)
        {
            // Exactly one expression is left enabled. An index outside 0 to 2 hides all three.
            for (int i = 0; i < _faces.Length; i++)
            {
                if (index == i) _faces[i].enabled = true;
                else _faces[i].enabled = false;
            }
        }
    }
}
