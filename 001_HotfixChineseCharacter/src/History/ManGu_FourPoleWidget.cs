/*
 * Animates a scene in which pairs of pillars rise out of the sea. Each OnTakeSceneChange call
 * pushes one step to two pillars and their splash effects, tilts the sea and brightens the
 * mountains. Initialize gathers the pillars and effects in child order and derives every per-step
 * increment from the end values set in the constructor. Each pair takes three steps before the
 * counters move on to the next pair. The caller's callback fires once, when the sea tilt finishes.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

namespace Hotfix.ChineseCharacter.History {
    public class ManGu_FourPoleWidget : BaseWidget
    {
        public const string AB = "hsmapmangu.seg/prefab/mangu_fourpole.prefab";
        
        /// <summary>
        /// Filled in the child order of the pillar group, so pillars 0 and 1 form the first pair
        /// and 2 and 3 the second; zhuZiEffects follows the same order.
        /// </summary>
        public Transform[] zhuZis;
        public Transform[] zhuZiEffects;
        public Transform ocean;
        public MeshRenderer mountMeshRender; 
        public MeshRenderer skyMeshRender; 
        public MeshRenderer smallMountainMeshRender_1; 
        public MeshRenderer smallMountainMeshRender_2; 
        
        private List<float> _deltaYLists;
        /// <summary>
        /// Index into _deltaYLists for the first effect of the current pair; the second effect
        /// reads three entries further on.
        /// </summary>
        private int _currentDeltaYIndex;
        private int _currentZhuZiIndex;
        /// <summary>
        /// Finished steps on the current pair, compared against _maxCount to move on to the next
        /// pair.
        /// </summary>
        private int _zhuZiCount;
        private int _maxCount;
        
        private float[] _endValueY;
        /// <summary>
        /// Each pillar's rise per step, a third of the distance from its starting Y to its
        /// _endValueY entry.
        /// </summary>
        private float[] _deltaY;
        
        private Vector3 _oriRotate;
        private float _deltaRotateX;

        private float _mountOriValue;
        private float _mountEndValue;
        private float _mountDelta;
        private Color _mountColor;
        
        private float _skyOriValue;
        private float _skyEndValue;
        private float _skyDelta;
        private Color _skyColor;
        
        private float _smallOriValue;
        private float _smallEndValue;
        private float _smallDelta;
        private Color _smallColor;
        
        private float _deltaTime;
        private Action _action;

        /// <summary>
        /// Colours are set through property blocks, so the shared material assets are left
        /// unchanged.
        /// </summary>
        private MaterialPropertyBlock _mountMaterialBlock; 
        private MaterialPropertyBlock _skyMaterialBlock; 
        private MaterialPropertyBlock _smallMountainMaterialBlock; 
        
        protected override void Initialize()
        {
            var parent = FindObject("场景/天柱们", transform).transform;
            var count = parent.childCount;
            zhuZis = new Transform[count];
            for (int i = 0; i < count; i++)
            {
                zhuZis[i] = parent.GetChild(i);
            }

            parent = FindObject("场景/出水特效", transform).transform;
            count = parent.childCount;
            zhuZiEffects = new Transform[count];
            for (int i = 0; i < count; i++)
            {
                zhuZiEffects[i] = parent.GetChild(i);
            }

            ocean = FindObject("场景/海面", transform).transform;

            mountMeshRender = FindObject("场景/新汉字-远山（142-255）", transform).GetComponent<MeshRenderer>();
            skyMeshRender = FindObject("场景/通用背景（0-200）", transform).GetComponent<MeshRenderer>();
            smallMountainMeshRender_1 = FindObject("场景/sc_大山01 (1)（150-255）", transform).GetComponent<MeshRenderer>();
            smallMountainMeshRender_2 = FindObject("场景/sc_大山01 (2)", transform).GetComponent<MeshRenderer>();
            
            _mountMaterialBlock = new MaterialPropertyBlock();
            _skyMaterialBlock = new MaterialPropertyBlock();
            _smallMountainMaterialBlock = new MaterialPropertyBlock();

            // Bounded by the four end values. An index with no pillar keeps a delta of 0, and
            // pillars past the fourth get none. Example: a pillar at Y 0.3 that ends at 0.9 rises
            // 0.2 per step.
            for (int i = 0; i < _deltaY.Length; i++)
            {
                if (i < zhuZis.Length && zhuZis[i] != null)
                {
                    _deltaY[i] = (_endValueY[i] - zhuZis[i].localPosition.y) / 3;
                }
            }
            
            // Six steps take each colour from its start to its end; the far mountain gains (1 -
            // 0.56) / 6 ≈ 0.073 per step.
            _mountDelta = (_mountEndValue - _mountOriValue) / 6;
            _skyDelta = (_skyEndValue - _skyOriValue) / 6;
            _smallDelta = (_smallEndValue - _smallOriValue) / 6;

            // Sets the starting grey in the block, which the tweens later read back as their start
            // value.
            _mountColor = new Color(_mountOriValue, _mountOriValue, _mountOriValue, 1);
            _mountMaterialBlock.SetColor("_Color", _mountColor);
            // 使用MaterialPropertyBlock设置材质属性
            if (mountMeshRender != null)
            {
                mountMeshRender.SetPropertyBlock(_mountMaterialBlock);
            }

            _skyColor = new Color(_skyOriValue, _skyOriValue, _skyOriValue, 1);
            _skyMaterialBlock.SetColor("_Color", _skyColor);
            if (skyMeshRender != null)
            {
                skyMeshRender.SetPropertyBlock(_skyMaterialBlock);
            }
            
            _smallColor = new Color(_smallOriValue, _smallOriValue, _smallOriValue, 1);
            _smallMountainMaterialBlock.SetColor("_Color", _smallColor);
            if (smallMountainMeshRender_1 != null)
            {
                smallMountainMeshRender_1.SetPropertyBlock(_smallMountainMaterialBlock);
            }
            if (smallMountainMeshRender_2 != null)
            {
                smallMountainMeshRender_2.SetPropertyBlock(_smallMountainMaterialBlock);
            }
        }
        
        public void OnTakeSceneChange(Action action)
        {
            // All the changes start together and last _deltaTime; only the sea tilt reports
            // completion.
            _action = action;
            ZhuZiChange();
            OceanChange();
            MountainChange();
            SkyChange();
            SmallMountainChange();
        }
        
        private void ZhuZiChange()
        {
            // After three finished steps on a pair, moves to the next pair. Trace: pair 0 uses
            // list indices 0–2 for effect 0 and 3–5 for effect 1. The index has then reached 3,
            // and adding 3 gives 6, so pair 1 uses 6–8 and 9–11.
            if (_zhuZiCount == _maxCount)
            {
                _currentDeltaYIndex += 3;
                _currentZhuZiIndex += 2;
                _zhuZiCount = 0;
            }
            
            var effect = zhuZiEffects[_currentZhuZiIndex];
            var effectGameObject = effect.gameObject;
            // Deactivating and then reactivating makes the effect go through enable again, so it
            // replays on each step.
            effectGameObject.SetActive(false);
            effectGameObject.SetActive(true);
            // The effect moves to an absolute Y from the list, while the pillar moves relative to
            // its current height.
            effect.DOLocalMoveY(_deltaYLists[_currentDeltaYIndex], _deltaTime).SetLink(effectGameObject);
                
            var zhuZi = zhuZis[_currentZhuZiIndex];
            // Shaking the first child on X and Z keeps the shake off the pillar's own transform,
            // so it does not fight the vertical move.
            zhuZi.GetChild(0).DOShakePosition(_deltaTime, new Vector3(0.1f, 0, 0.1f), 30, 90.0f, false, true).SetLink(zhuZi.gameObject);
            zhuZi.DOLocalMoveY(zhuZi.localPosition.y + _deltaY[_currentZhuZiIndex], _deltaTime).SetLink(zhuZi.gameObject);
                
            var effect2 = zhuZiEffects[_currentZhuZiIndex + 1];
            var effectGameObject2 = effect2.gameObject;
            effectGameObject2.SetActive(false);
            effectGameObject2.SetActive(true);
            effect2.DOLocalMoveY(_deltaYLists[_currentDeltaYIndex + 3], _deltaTime).SetLink(effectGameObject2);
                
            var zhuZi2 = zhuZis[_currentZhuZiIndex + 1];
            zhuZi2.GetChild(0).DOShakePosition(_deltaTime, new Vector3(0.1f, 0, 0.1f), 30, 90.0f, false, true).SetLink(zhuZi2.gameObject);
            // The counters advance only when this second pillar's move completes, so a call made
            // before then reuses the same indices.
            zhuZi2.DOLocalMoveY(zhuZi2.localPosition.y + _deltaY[_currentZhuZiIndex + 1], _deltaTime).OnComplete(() =>
            {
                _currentDeltaYIndex++;
                _zhuZiCount++;
            }).SetLink(zhuZi2.gameObject);
        }

        private void OceanChange()
        {
            var targetRotate = Quaternion.identity;
            // Adds -1 degree about X to the sea's current world rotation, so each step tilts it
            // further.
            targetRotate.eulerAngles = new Vector3(_deltaRotateX, 0, 0);
            targetRotate.eulerAngles += ocean.eulerAngles;
            ocean.DORotateQuaternion(targetRotate, _deltaTime).OnComplete(() =>
            {
                // Cleared after running, so the callback fires at most once per OnTakeSceneChange.
                if (_action != null)
                {
                    _action();                    
                }
                _action = null;
            }).SetLink(ocean.gameObject);
        }
        
        private void MountainChange()
        {
            // _mountColor holds the running target and is raised by one step per call; alpha stays
            // 1.
            _mountColor += new Color(_mountDelta, _mountDelta, _mountDelta, 0);
            // The tween drives the property block, which overrides the material colour.
            DOTween.To(() => _mountMaterialBlock.GetColor("_Color"), c =>
            {
                _mountMaterialBlock.SetColor("_Color", c);
                // Reapplied on every update because the renderer takes block values only when
                // SetPropertyBlock is called.
                mountMeshRender.SetPropertyBlock(_mountMaterialBlock);
            }, _mountColor, _deltaTime).SetLink(mountMeshRender.gameObject);
        }
        
        private void SkyChange()
        {
            _skyColor += new Color(_skyDelta, _skyDelta, _skyDelta, 0);
        }
        
        private void SmallMountainChange()
        {
            _smallColor += new Color(_smallDelta, _smallDelta, _smallDelta, 0);
            // One block serves both small mountains, so they show the same colour. The tween is
            // linked only to the first one's GameObject.
            DOTween.To(() => _smallMountainMaterialBlock.GetColor("_Color"), c =>
            {
                _smallMountainMaterialBlock.SetColor("_Color", c);
                smallMountainMeshRender_1.SetPropertyBlock(_smallMountainMaterialBlock);
                smallMountainMeshRender_2.SetPropertyBlock(_smallMountainMaterialBlock);
            }, _smallColor, _deltaTime).SetLink(smallMountainMeshRender_1.gameObject);
        }
        
        protected ManGu_FourPoleWidget(Transform transform) : base(transform)
        {
            // Twelve effect heights: six for the first pair, then six for the second, three per
            // effect.
            _deltaYLists = new List<float>
            {
                2.14f, 1.86f, 1.65f,0.97f, 0.85f, 0.75f,
                -0.11f, -0.23f, -0.29f, -0.58f, -0.51f, -0.53f
            };
            _maxCount = 3;
            // Final local Y for pillars 0 to 3.
            _endValueY = new[]
            {
            0.9f,
            0.61f,
            -0.92f,
            -0.93f
            };
            _deltaY = new float[4];
            _oriRotate = new Vector3(-96, 0, 180);
            _deltaRotateX = -1f;
            _mountOriValue = 0.56f;
            _mountEndValue = 1f;
            _skyEndValue = 0.8f;
            _smallOriValue = 0.557f;
            _smallEndValue = 1f;
            _deltaTime = 1.5f;
        }
        
        protected override void InitFinder()
        {
            base.InitFinder();
            
        }
    }
}
