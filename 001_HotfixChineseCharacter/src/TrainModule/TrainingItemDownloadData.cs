/*
 * Drives one training item's download button through its visual states and reports whether the
 * item's segments are already downloaded. Each state setter records the state, shows at most one
 * of the download icon, wait icon or fill object, and sets isDownloading; the finish setter also
 * calls the stored callback. Progress is drawn by SetDownloadingState, which tweens a _FillAmount
 * float on a per-instance copy of the fill image's material. downloadFillImage must be assigned
 * before the fill first changes.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using Hotfix.ChineseCharacter.Download;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

namespace Hotfix.ChineseCharacter.TrainModule
{
    public class TrainingItemDownloadData
    {
        public List<string> segNames = new List<string>();
        public DownloadButtonTipState state;

        public GameObject downloadIcon;
        public GameObject waitIcon;
        public GameObject fillObj;
        public Image downloadFillImage;
        public bool isDownloading = false;
        public int downloadTime = 0;
        /// <summary>
        /// Fill range: progress 0 maps to _max and progress 1 maps to _min.
        /// </summary>
        private readonly float _max = 1.2f;
        private readonly float _min = -0.1f;
        /// <summary>
        /// Because the fill starts at _max, the state setters' FillValue = _max does nothing until
        /// the fill has moved, so no material copy is made before then.
        /// </summary>
        private float _value = 1.2f;
        private Material _material;
        private Action _finishCallback;
        private Tween _fillTween;
        private float _tem;
        private float _time;

        public string downItemName;
        public SpriteRoomTrainingType type;

        protected float FillValue
        {
            get => _value;
            set
            {
                // Writes only on a change, and creates the material copy on first use.
                if (_value != value)
                {
                    if (_material == null)
                    {
                        InitDownloadMaterial();
                    }

                    _material.SetFloat("_FillAmount", value);
                    _value = value;
                }
            }
        }

        public void InitDownloadMaterial()
        {
            // Copying the material keeps _FillAmount changes on this button from reaching other
            // images that share the original.
            _material = new Material(downloadFillImage.material);
            downloadFillImage.material = _material;
        }

        /// <summary>
        /// True when there are no segments or none needs an update; the loop stops at the first
        /// segment that does.
        /// </summary>
        public bool IsDownload()
        {
            if (segNames.Count == 0)
            {
                return true;
            }

            SegmentDownloadProxy downloadProxy =
                AppCore.Facade.GetProxy<SegmentDownloadProxy>(SegmentDownloadProxy.NAME);
            for (int i = 0; i < segNames.Count; i++)
            {
                if (downloadProxy.CheckNeedUpdateSegment(segNames[i], true))
                {
                    return false;
                }
            }

            return true;
        }

        public void SetFinishCallback(Action callback)
        {
            _finishCallback = callback;
        }

        public void SetReadyStartDownloadState()
        {
            state = DownloadButtonTipState.初始状态;
            SetObjActive(downloadIcon, true);
            SetObjActive(waitIcon, false);
            SetObjActive(fillObj, false);
            FillValue = _max;
            isDownloading = false;
        }

        public void SetStartDownloadState()
        {
            state = DownloadButtonTipState.开始状态;
            SetObjActive(downloadIcon, false);
            SetObjActive(waitIcon, false);
            SetObjActive(fillObj, true);
            FillValue = _max;
            isDownloading = true;
        }

        public void SetDownloadingState(float value)
        {
            // Calls within 0.1 seconds of the last started tween are dropped, and _time moves only
            // when a tween starts.
            if (Time.realtimeSinceStartup - _time < 0.1f)
            {
                return;
            }

            // Progress is inverted onto the fill range: a value of 0.25 gives Lerp(-0.1, 1.2,
            // 0.75) = 0.875.
            _tem = Mathf.Lerp(_min, _max, 1 - value);
            if (FillValue == _tem)
            {
                return;
            }

            _time = Time.realtimeSinceStartup;
            // Killing the running tween keeps two tweens from writing FillValue at once. SetLink
            // ties the new tween to fillObj's lifetime.
            if (_fillTween != null && _fillTween.IsActive())
            {
                _fillTween.Kill();
            }

            _fillTween = DOTween.To(() => FillValue, x => { FillValue = x; }, _tem, 0.1f).SetLink(fillObj);
        }

        public void SetWaitState()
        {
            state = DownloadButtonTipState.等待中;
            SetObjActive(downloadIcon, false);
            SetObjActive(waitIcon, true);
            SetObjActive(fillObj, false);
            FillValue = _max;
            isDownloading = true;
        }

        /// <summary>
        /// The fill value is left as it is, and the callback runs while isDownloading still holds
        /// its previous value.
        /// </summary>
        public void SetDownloadFinishState()
        {
            state = DownloadButtonTipState.下载完成;
            SetObjActive(downloadIcon, false);
            SetObjActive(waitIcon, false);
            SetObjActive(fillObj, false);
            _finishCallback?.Invoke();
            isDownloading = false;
        }

        public void SetNoneState()
        {
            state = DownloadButtonTipState.None;
            SetObjActive(downloadIcon, false);
            SetObjActive(waitIcon, false);
            SetObjActive(fillObj, false);
            isDownloading = false;
        }

        /// <summary>
        /// Null objects are ignored, and SetActive is called only when the active state actually
        /// changes.
        /// </summary>
        private void SetObjActive(GameObject obj, bool value)
        {
            if (obj == null)
            {
                return;
            }

            if (value == obj.activeSelf)
            {
                return;
            }

            obj.SetActive(value);
        }
    }
}
