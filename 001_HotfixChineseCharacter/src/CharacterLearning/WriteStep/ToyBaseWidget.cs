/*
 * Builds a seven-part desk toy from the widget's child transforms and animates it being assembled.
 * InitToy uses the toy type to choose which children are the parts, the per-part scales, the
 * fly-to-UI scale and any effect transforms. RaiseToy pops the whole toy up with every part
 * greyed, then SetShowParts and SetChangeColorParts reveal parts or restore their colour by part
 * index. All colour changes go through one shared MaterialPropertyBlock applied to a renderer list
 * that is filled lazily from toyParts, so InitToy must run before any other call.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using Hotfix;
using TMPro;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.WriteStep
{
    public class ToyBaseWidget : BaseWidget
    {
        /// <summary>
        /// Positive infinity means the rest position has not been captured yet. RaiseToy stores it
        /// on the first call and reuses it afterwards, so repeated raises do not sink 0.2 lower
        /// each time.
        /// </summary>
        private Vector3 _toyPostion = Vector3.positiveInfinity;
        public GameObject[] toyParts;
            
        /// <summary> 桌面玩具组件缩放 </summary>
        public float[] toyPartScales;
        
        /// <summary> 飞到 UI 上玩具的大小 </summary>
        public float flyToUIDScale = 0.6f;
        
        /// <summary>
        /// Only the Jean, PoliceCar and AirPlane cases set this. For Bear and Robot it stays null,
        /// and IsShowEffect then has nothing to toggle.
        /// </summary>
        private Transform[] _showEffectTfs;
        /// <summary>
        /// Filled once from toyParts and never cleared, so entry i is the renderer of toyParts[i]
        /// as it was at that first fill.
        /// </summary>
        private List<Renderer> _partsRender= new List<Renderer>();
        private MaterialPropertyBlock _matBlock;
        /// <summary>
        /// Part indices are logical, not child order: each case maps a part index to a child index,
        /// for example Bear part 0 is child 4. toyPartScales lines up with toyParts by index.
        /// </summary>
        public void InitToy(WriteToyType type)
        {
            // 大熊
            // 7个部分
            // 0 :左上身体右手
            // 1 :左下身体左手
            toyParts = new GameObject[7];
            // A type with no case leaves all seven toyParts entries null and keeps the previous
            // scale values.
            switch (type)
            {
                case WriteToyType.Bear:
                    toyParts[0] = transform.GetChild(4).gameObject;
                    toyParts[1] = transform.GetChild(5).gameObject;
                    toyParts[2] = transform.GetChild(2).gameObject;
                    toyParts[3] = transform.GetChild(3).gameObject;
                    toyParts[4] = transform.GetChild(1).gameObject;
                    toyParts[5] = transform.GetChild(0).gameObject;
                    toyParts[6] = transform.GetChild(6).gameObject;
                    toyPartScales = new float[] {1.5f, 1.5f, 1.5f, 1.5f, 0.5f, 0.5f, 0.7f};
                    flyToUIDScale = 0.3f;
                    break;
                // 牛仔裤
                // 7个部分
                // 0 :左上大腿
                // 1 :右上大腿
                // 2 :左下大腿
                // 3 :右下大腿
                // 4 :拉带
                // 5 :裤头
                case WriteToyType.Jean:
                    toyParts[0] = transform.GetChild(0).gameObject;
                    toyParts[1] = transform.GetChild(1).gameObject;
                    toyParts[2] = transform.GetChild(2).gameObject;
                    toyParts[3] = transform.GetChild(3).gameObject;
                    toyParts[4] = transform.GetChild(4).gameObject;
                    toyParts[5] = transform.GetChild(5).gameObject;
                    toyParts[6] = transform.GetChild(6).gameObject;
                    toyPartScales = new float[] { 0.8f, 0.8f, 1.2f, 1.2f, 1.2f, 1.2f, 1.2f };
                    flyToUIDScale = 0.6f;
                    // The Jean effect is child 8, so that hierarchy needs at least nine children.
                    _showEffectTfs = new []{ transform.GetChild(8) };
                    break;
                // 机器人
                // 7个部分
                // 0 :身体
                // 1 :右下臂
                // 2 :左下臂
                // 3 :左上臂
                // 4 :左下腿
                // 5 :右上臂
                // 6 :右下腿
                case WriteToyType.Robot:
                    toyParts[0] = transform.GetChild(1).gameObject;
                    toyParts[1] = transform.GetChild(5).gameObject;
                    toyParts[2] = transform.GetChild(6).gameObject;
                    toyParts[3] = transform.GetChild(7).gameObject;
                    toyParts[4] = transform.GetChild(3).gameObject;
                    toyParts[5] = transform.GetChild(2).gameObject;
                    toyParts[6] = transform.GetChild(4).gameObject;
                    toyPartScales = new float[] { 0.55f, 1.75f, 1.75f, 1.3f, 0.8f, 0.65f, 0.8f };
                    flyToUIDScale = 0.3f;
                    break;
                // 警车
                // 7个部分
                // 0 :车身
                // 1 :车轮
                // 2 :传感器
                // 3 :后视镜
                // 4 :前灯
                // 5 :灯
                // 6 :车牌
                case WriteToyType.PoliceCar:
                    toyParts[0] = transform.GetChild(0).gameObject;
                    toyParts[1] = transform.GetChild(1).gameObject;
                    toyParts[2] = transform.GetChild(2).gameObject;
                    toyParts[3] = transform.GetChild(3).gameObject;
                    toyParts[4] = transform.GetChild(5).gameObject;
                    toyParts[5] = transform.GetChild(6).gameObject;
                    toyParts[6] = transform.GetChild(7).gameObject;
                    toyPartScales = new float[] { 1.1f, 1.1f, 1.1f, 1.1f, 1.2f, 1.2f,1.5f };
                    flyToUIDScale = 0.7f;
                    // The police car effect sits three levels down, under child 4.
                    _showEffectTfs = new []{ transform.GetChild(4).GetChild(0).GetChild(1) };
                    break;
                // 飞机
                // 7个部分
                // 0 :车身
                // 1 :机翼
                // 2 :天线
                // 3 :方向舵
                // 4 :左引擎
                // 5 :右引擎
                // 6 :玻璃
                case WriteToyType.AirPlane:
                    toyParts[0] = transform.GetChild(0).gameObject;
                    toyParts[1] = transform.GetChild(3).gameObject;
                    toyParts[2] = transform.GetChild(6).gameObject;
                    toyParts[3] = transform.GetChild(4).gameObject;
                    toyParts[4] = transform.GetChild(5).gameObject;
                    toyParts[5] = transform.GetChild(1).gameObject;
                    toyParts[6] = transform.GetChild(7).gameObject;
                    toyPartScales = new float[] { 2.0f, 0.8f, 1.3f, 1.5f, 1.5f, 1.2f, 1.3f };
                    flyToUIDScale = 0.6f;
                     // The airplane has two effect objects, reached through two branches under
                     // child 2.
                     _showEffectTfs = new []{
                             transform.GetChild(2).GetChild(0).GetChild(0).GetChild(0).GetChild(0).GetChild(0),
                             transform.GetChild(2).GetChild(0).GetChild(0).GetChild(1).GetChild(0).GetChild(0)
                         };
                    break;
                         
            }
            _matBlock = new MaterialPropertyBlock();
            // Fills the renderer list now, so later colour calls index it by part number.
            SetPartsRender();
        }
        
        /// <summary>
        /// Scale tweens from 0 to 1 over 0.5 s with an OutBack overshoot. Over the same 0.5 s the
        /// position rises from 0.2 units below the saved point up to it. SetLink ties both tweens
        /// to this GameObject's lifetime.
        /// </summary>
        public void RaiseToy()
        {
            if (_toyPostion.Equals(Vector3.positiveInfinity))
            {
                _toyPostion = transform.localPosition;
            }
            // Greys every part before the toy grows into view.
            SetGrayToy();
            transform.localScale = Vector3.zero;
            transform.DOScale(Vector3.one, 0.5f).SetEase(Ease.OutBack).SetLink(gameObject);
            transform.localPosition = _toyPostion - Vector3.up * 0.2f;
            transform.DOLocalMove(_toyPostion, 0.5f).SetLink(gameObject);
        }

        public void SetGrayToy()
        {
            SetPartsRender();
            for (int i = 0; i < _partsRender.Count; i++)
            {
                SetPartColor(_partsRender[i]);
            }
        }
        /// <summary>
        /// index is a toyParts index and must be below the part count.
        /// </summary>
        public void SetPartsNormalColor(int index)
        {
            SetPartsRender();
            SetPartColor(_partsRender[index], false);
        }

        /// <summary>
        /// For each part, the code scans indexs. A match activates the part and restores its
        /// colour. Each non-matching entry seen before a match deactivates it. For example, with
        /// [2,5], part 5 is hidden at j=0 and shown again at j=1, while part 3 ends hidden. An
        /// empty list changes nothing. Listed parts are recoloured, but unlisted parts keep
        /// whatever colour they had.
        /// </summary>
        public void SetShowParts(List<int> indexs)
        {
            for (int i = 0; i < toyParts.Length; i++)
            {
                for (int j = 0; j < indexs.Count; j++)
                {
                    if (i == indexs[j])
                    {
                        toyParts[i].SetActive(true);
                        SetPartsNormalColor(i);
                        break;
                    }
                    else
                    {
                        toyParts[i].SetActive(false);
                    }
                }
            }
        }
        /// <summary>
        /// Restores colour only and leaves active state alone. Duplicate indices just apply the
        /// same values again.
        /// </summary>
        public void SetChangeColorParts(List<int> indexs)
        {
            for (int i = 0; i < indexs.Count; i++)
            {
                SetPartsNormalColor(indexs[i]);
            }
        }
        
        /// <summary>
        /// The Count check makes this run only once per widget.
        /// </summary>
        private void SetPartsRender()
        {
            if (_partsRender.Count == 0)
            {
                for (int i = 0; i < toyParts.Length; i++)
                {
                    _partsRender.Add(toyParts[i].GetComponent<Renderer>());
                }
            }
        }
        /// <summary>
        /// GetPropertyBlock first copies the renderer's current overrides into the shared block, so
        /// values other than these two floats are kept. Grey sets _BlendRange 1 and _Alpha 0.43;
        /// normal sets 0 and 1.
        /// </summary>
        private void SetPartColor(Renderer renderer, bool isGray = true)
        {
            if (_matBlock == null)
                _matBlock = new MaterialPropertyBlock();
            renderer.GetPropertyBlock(_matBlock);
            if (isGray)
            {
                _matBlock.SetFloat("_BlendRange", 1.0f);
                _matBlock.SetFloat("_Alpha", 0.43f);
            }
            else
            {
                _matBlock.SetFloat("_BlendRange", 0.0f);
                _matBlock.SetFloat("_Alpha", 1.0f);
            }
            renderer.SetPropertyBlock(_matBlock);
        }

        /// <summary>
        /// Toggles every effect object for the current toy. It does nothing when the toy type set
        /// none.
        /// </summary>
        public void IsShowEffect(bool isShow)
        {
            if (_showEffectTfs == null)
            {
                return;
            }
            for (int i = 0; i < _showEffectTfs.Length; i++)
            {
                _showEffectTfs[i].gameObject.SetActive(isShow);
            }
        }

        #region 生命周期

        /// <summary>组件生命周期，只掉用一次</summary>
        protected ToyBaseWidget(Transform transform) : base(transform)
        {

        }
        /// <summary>
        /// Adds nothing beyond the base lookup.
        /// </summary>
        protected override void InitFinder()
        {
            base.InitFinder();
        }
        #endregion
    }

    

}
