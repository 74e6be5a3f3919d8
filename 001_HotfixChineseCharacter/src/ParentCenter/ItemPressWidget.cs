/*
 * Shows one item's download state through three child objects (a wave progress image, a waiting
 * marker and a completed marker) and the widget's own copy of a fill material. An Init method
 * records whether a download is needed and starts loading the material. UpdateDownloadPress then
 * shows the waiting state on first use and drives the fill, and DownloadComplete switches to the
 * completed marker. The _isNeedDownload and _isStart flags carry state between these calls, and
 * fill changes are dropped until the material has loaded.
 */
namespace Hotfix.ChineseCharacter.ParentCenter
{
    using System;
    using XPI;
    using static XPI.Res;
    using UnityEngine;
    using UnityEngine.UI;
    using Cysharp.Threading.Tasks;
    
    public class ItemPressWidget : BaseWidget
    {
        public GameObject PressObj { get; private set; }
        public Image Press_Image { get; private set; }
        public GameObject WaitObj { get; private set; }
        public GameObject CompletedObj { get; private set; }
        
        /// <summary>
        /// Copy made with new Material from the loaded asset, so that this item's fill and wave
        /// values do not change other users of the same source material.
        /// </summary>
        private Material _material;
        
        private bool _isNeedDownload;
        
        /// <summary>
        /// True once the waiting state has been shown; UpdateDownloadPress then hides the waiting
        /// marker on its next call instead of showing it again.
        /// </summary>
        private bool _isStart;
        
        private bool _isSetMaterial;
        
        protected override void OnDispose()
        {
            base.OnDispose();
            _material = null;
        }
        
        /// <summary>
        /// Runs fire-and-forget, so the Init methods return before the material exists. It loads
        /// only while _material is null, so the name, height and range of the first call stay for
        /// the widget's life.
        /// </summary>
        private async void InitMaterial(string name, float height = 0.05f, float range = 6f)
        {
            if (_material == null)
            {
                var srcMatRes = await AppCore.Res.LoadAsync<Material>(
                    "parentcenter.seg/material/downloadpress.mat", this.Token);
                if (srcMatRes?.Result != null)
                {
                    _material = new Material(srcMatRes.Result); // 拷贝一份用
                    _material.name = name;
                    Press_Image.material = _material;
                    _material.SetFloat("_WaveHeight", height);
                    _material.SetFloat("_WaveRange", range);
                }
            }
        }
        
        public void InitCourse(int checkpoint, bool download, bool isPay)
        {
            // The material is named after the checkpoint padded to three digits, e.g. 7 gives
            // "007".
            InitMaterial(checkpoint.ToString("000"), 0.09f, 7.5f);
            
            _isStart = false;
            
            _isNeedDownload = download;
            
            CompletedObj.SetActive(!download && isPay);
        }
        
        
        public void InitTrainingData(bool download, bool isPay)
        {
            InitMaterial("training", 0.05f, 6f);
            
            _isStart = false;
            
            _isNeedDownload = download;
            
            // Unlike InitCourse and InitHistory, nothing changes here when the item still needs a
            // download or is unpaid, so the objects keep their earlier state.
            if (!download && isPay)
            {
                PressObj.SetActive(false);
                WaitObj.SetActive(false);
                CompletedObj.SetActive(true);
            }
        }
        
        public void InitHistory(int checkpoint, bool download, bool isPay)
        {
            InitMaterial(checkpoint.ToString("000"), 0.05f, 6f);
            
            _isStart = false;
            
            _isNeedDownload = download;
            
            CompletedObj.SetActive(!download && isPay);
        }
        
        #region 设置Press
        
        public void Reset()
        {
            PressObj.SetActive(false);
            WaitObj.SetActive(false);
            CompletedObj.SetActive(false);
            SetPress(1.2f);
        }
        
        public void UpdateWaitDownloadState()
        {
            if (!_isNeedDownload)
            {
                return;
            }

            _isStart = true;
            PressObj.SetActive(true);
            WaitObj.SetActive(true);
        }
        
        public void UpdateDownloadPress(float value)
        {
            // The first update shows the waiting state only if a download is needed; otherwise
            // _isStart stays false and every update comes back through this branch.
            if (!_isStart)
            {
                UpdateWaitDownloadState();
            }
            else
            {
                if (WaitObj.activeSelf)
                {
                    WaitObj.SetActive(false);
                }
            }

            // Fill is the inverse of progress, clamped to 0.1..1: value 0.3 gives 0.7, value 1
            // gives 0 and then 0.1, and a negative value gives more than 1 and then 1.
            var temp = 1f - value;
            
            if (temp > 1)
            {
                temp = 1f;
            }

            if (temp < 0.1f)
            {
                temp = 0.1f;
            }
            
            SetPress(temp);
        }
        
        
        private void SetPress(float press)
        {
            if (_material == null)
            {
                return;
            }
            _material.SetFloat("_FillAmount", press);
        }
        
        #endregion



        #region 下载完成
        

        public void DownloadComplete()
        {
            _isStart = false;
            _isNeedDownload = false;
            
            PressObj.SetActive(false);
            WaitObj.SetActive(false);
            CompletedObj.SetActive(true);
        }
        
        #endregion
        
        #region Finder

        protected ItemPressWidget(UnityEngine.Transform trans) : 
                base(trans)
        {
        }
        
        protected override void InitFinder()
        {
            base.InitFinder();
            PressObj = BaseView.FindObject("下载波浪", this.transform);
            Press_Image = PressObj.GetComponent<Image>();
            WaitObj = BaseView.FindObject("等待下载", this.transform);
            CompletedObj = BaseView.FindObject("下载完成", this.transform);
        }
        #endregion
    }
}
