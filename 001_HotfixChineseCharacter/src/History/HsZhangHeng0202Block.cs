/*
 * Runs a star-map tracing round in which each correct answer reveals the next star-map child,
 * fading in a star or growing a line. Load fetches the brush prefab that AddItemWidget clones onto
 * each item. InitGameData starts the asynchronous material load that builds the ordered star-map
 * list, which OnAnswerRight consumes from the front. After each reveal, OnAnswerRight hands back
 * to the base answer flow. FindGameObject must run before LoadMaterial and OnAnswerRight, because
 * both read the transforms it finds.
 */
using System.Collections.Generic;
using App.Main;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using Hotfix.ChineseCharacter.Misc;
using UnityEngine;
using XPI;

namespace Hotfix.ChineseCharacter.History
{
    public class HsZhangHeng0202Block : HsGameBaseBlock
    {
        /// <summary>
        /// Target values for the line shader's _length float, picked by _index. Only line answers
        /// advance _index, so entry n belongs to the n-th line in child order; the second line
        /// drawn tweens toward 108.4.
        /// </summary>
        private float[] _lineMatEndLengthList;
        private GameObject _itemPre;
        private Material _startMat;
        /// <summary>
        /// Holds the star-map children in hierarchy order. OnAnswerRight always reveals element 0
        /// and then removes it, so answers reveal the children strictly front to back.
        /// </summary>
        private List<Transform> _starMapItemsList;

        public const string NAME = "HsZhangHeng0202Block";

        private int _index;

        private Transform _starMapItemsParent;
        private Transform _writingBrushForStar;
        private Transform _writingBrushForLine;
        private Animator _starBrushAnim;
        private Transform _starBrushPoint;
        private Transform _lineBrushPoint;

        protected override void InitData()
        {
            base.InitData();
            _proxy.isLoadStayItemEffect = false;
            _uiProfile = UIs.FrmZhangHeng0202;
        }

        protected override async UniTask Load()
        {
            // If the block is destroyed while awaiting, the result is dropped and base.Load is
            // skipped.
            var item = await AppCore.Res.LoadAsync<GameObject>("hscharacterzhangheng.seg/prefab/item/毛笔.prefab", Token);
            if (!Destroyed)
            {
                if (item != null && item.Result != null) _itemPre = item.Result;
                await base.Load().SuppressCancellationThrow();
            }
        }

        protected override void AddItemWidget(int index, Transform tran)
        {
            Items[index] = this.AddWidget<HsZhangHeng0202ItemWidget>(tran);
            // Without a loaded prefab the widget gets no brush, SetItem is never called, and its
            // WritingBrush stays null.
            if (_itemPre != null)
            {
                var item = Object.Instantiate(_itemPre, tran);
                ((HsZhangHeng0202ItemWidget)Items[index]).SetItem(item.transform);
            }
        }

        protected override void InitGameData()
        {
            base.InitGameData();
            _lineMatEndLengthList = new float[] { -15.1f, 108.4f, -38.5f, 104.6f, 45.2f, -50 };
            LoadMaterial();
        }

        private async void LoadMaterial()
        {
            var startMat = await AppCore.Res.LoadAsync<Material>("hscharacterzhangheng.seg/material/星图星星.mat", Token);
            if (!Destroyed)
            {
                if (startMat != null && startMat.Result != null) _startMat = startMat.Result;

                _starMapItemsList = new List<Transform>();
                for (int i = 0; i < _starMapItemsParent.childCount; i++)
                {
                    _starMapItemsList.Add(_starMapItemsParent.GetChild(i));
                    // Only children whose name contains 星星 get this material, each as its own
                    // copy, so fading one star leaves the others untouched.
                    if (_startMat != null && _starMapItemsList[i].name.Contains("星星"))
                    {
                        _starMapItemsList[i].GetComponent<Renderer>().material = new Material(_startMat);
                    }
                }
            }

        }

        protected override void OnAnswerRight(HsGameItemBaseWidget itemBase)
        {
            var item = (HsZhangHeng0202ItemWidget)itemBase;
            item.SpecialHide();
            // Captured locally because RemoveAt(0) at the end of this method runs at once, before
            // any callback. The callbacks keep animating this pattern while the next answer
            // already sees the following child.
            var targetPattern = _starMapItemsList[0];
            var mat = targetPattern.GetComponent<Renderer>().material;
            if (targetPattern.name.Contains("星星"))
            {
                _writingBrushForStar.position = targetPattern.position;
                item.WritingBrushMoveTo(_starBrushPoint.position, _starBrushPoint.eulerAngles, _view.GamePrefab.transform, () =>
                {
                    _writingBrushForStar.gameObject.SetActive(true);
                    Audio.Sound.PlayAsync("hscharacterzhangheng.seg/audio/sound/zh0202001.ogg", Token, true);
                    _starBrushAnim.SetTrigger(AnimatorName.Play.ToString());
                    AddTimeOut(() =>
                    {
                        targetPattern.gameObject.SetActive(true);
                        // From() runs the fade from alpha 0 back to the current alpha over 0.9 s,
                        // starting 0.5 s after the star brush starts playing.
                        mat.DOFade(0f, 0.9f).From().SetLink(targetPattern.gameObject);
                    }, 0.5f);
                    AddTimeOut(() =>
                    {
                        _writingBrushForStar.gameObject.SetActive(false);
                        _starBrushAnim.SetTrigger(AnimatorName.Idle.ToString());
                        AddTimeOut(() => { Audio.Sound.GetInfo("hscharacterzhangheng.seg/audio/sound/zh0202001.ogg")?.Stop(false, true); }, 0.5f);
                        base.OnAnswerRight(item);
                    }, 1.44f);
                });
            }
            else
            {
                // The pattern's first child marks where the line starts and its second child where
                // it ends. The brush travels between them over 1 s while _length tweens over the
                // same second, so the stroke and the brush stay in step.
                _writingBrushForLine.position = targetPattern.GetChild(0).position;
                item.WritingBrushMoveTo(_lineBrushPoint.position, _lineBrushPoint.eulerAngles, _view.GamePrefab.transform, () =>
                {
                    Audio.Sound.PlayAsync("hscharacterzhangheng.seg/audio/sound/zh0202001.ogg", Token, true);
                    _writingBrushForLine.gameObject.SetActive(true);
                    _writingBrushForLine.DOMove(targetPattern.GetChild(1).position, 1f).SetLink(_writingBrushForLine.gameObject);
                    targetPattern.gameObject.SetActive(true);
                    var value = mat.GetFloat("_length");
                    DOTween.To(() => value, (x) =>
                    {
                        value = x;
                    }, _lineMatEndLengthList[_index], 1).OnUpdate(() => { mat.SetFloat("_length", value); }).SetLink(targetPattern.gameObject);
                    AddTimeOut(() =>
                    {
                        Audio.Sound.GetInfo("hscharacterzhangheng.seg/audio/sound/zh0202001.ogg")?.Stop(false, true);
                        _writingBrushForLine.gameObject.SetActive(false);
                        // Advanced only after 1.4 s, once this line has finished, so _index counts
                        // completed lines.
                        _index++;
                        base.OnAnswerRight(item);
                    }, 1.4f);
                });
            }

            _starMapItemsList.RemoveAt(0);
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _starMapItemsParent = this.FindObjectInUI<Transform>("星图");
            _writingBrushForStar = this.FindObjectInUI<Transform>("毛笔-星星");
            _writingBrushForLine = this.FindObjectInUI<Transform>("毛笔-连线");
            _starBrushPoint = _writingBrushForStar.GetChild(0);
            _lineBrushPoint = _writingBrushForLine.GetChild(0);
            _starBrushAnim = _writingBrushForStar.GetComponentInChildren<Animator>();
        }
    }
}
