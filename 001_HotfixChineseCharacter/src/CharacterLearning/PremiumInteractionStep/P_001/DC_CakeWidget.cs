/*
 * Drives a cake-decorating step: the cake base tweens a shader value for chocolate sauce, cream
 * pieces pop in, and each DoRotate call turns the cake 36 degrees and reveals one waiting cream
 * renderer, so ten turns make a full circle. When ten turns are counted, FinishRotate ends the
 * circle. It runs the caller's callback, makes the remaining cream of the current kind opaque, and
 * switches between small and big cream after the first circle; at most two circles are accepted.
 * Guide methods choose which kind is active, fade preview renderers in and out, and loop a voice
 * plus click-guide notification until StopGuide. Decorations appear either at once or after the
 * dragged item flies to their projected position.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using ILRuntime.Redstone;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.PremiumInteractionStep.P_001
{
    /// <summary>
    /// 蛋糕（物体二）控制
    /// </summary>
    public class DC_CakeWidget : BaseWidgetWithSObject
    {
        // 蛋糕材质
        private Material[] _cakeMaterials;
        // 大奶油对象
        private GameObject _bigCream;
        // 大奶油的蛋糕材质列表
        private List<MeshRenderer> _bigCreamRenderers;
        // 小奶油对象
        private GameObject _smallCream;
        // 装饰对象
        private GameObject[] _decorations;
        // 小奶油的蛋糕材质列表
        private List<MeshRenderer> _smallCreamRenderers;
        // 完成生长的奶油
        private List<MeshRenderer> _finishCreamRenderers;
        // 小奶油对象
        private List<Transform> _smallCreams;
        // 大奶油对象
        private List<Transform> _bigCreams;
        // 已使用的奶油的数量
        private int _creamCount = 0;
        // 已完成的挤奶油次数
        private int _rotCount = 0;

        // 是否当前闪烁的是大奶油
        private bool _isBigShine = false;
        // 是否已经进行过引导
        private bool _isFirstGuided = false;
        // 是否需要增加挤奶油次数
        private bool _isNeedAdd = false;
        // 完成一圈的回调函数
        private Action _finishRotateCallback;
        // 蛋糕的装饰动画
        private GameObject _cakeAniObj;
        // 蛋糕的原画
        private GameObject _cakeOriObj;
        // 引导Tween
        private Tween _guideTween;

        protected DC_CakeWidget(Transform transform) : base(transform)
        {
        }

        protected override void Initialize()
        {
            base.Initialize();

            // The original cake holds the base, both cream groups and the decorations; the
            // animated cake object is separate and is only swapped in by ShowFinalCake.
            Transform tf = transform.Find("多宝蛋糕");
            _cakeOriObj = tf.gameObject;
            _cakeAniObj = transform.Find("汉字@蛋糕_NOani_0").gameObject;

            _bigCream = tf.Find("大奶油").gameObject;
            _smallCream = tf.Find("小奶油").gameObject;
            var tempRenders = tf.Find("汉字主版本_P6装饰蛋糕互动_多宝蛋糕胚").GetComponentsInChildren<MeshRenderer>();
            var tempCount = tempRenders.Length;
            _cakeMaterials = new Material[tempCount];
            for (int i = 0; i < tempCount; i++)
            {
                // Reading .material gives each renderer its own material instance, so the
                // _Transitions value set to 0 here, and later tweened by DoCakeChocolateSauce,
                // affects only this cake.
                _cakeMaterials[i] = tempRenders[i].material;
                _cakeMaterials[i].SetFloat("_Transitions", 0f);
            }

            // Both renderer lists act as queues of cream not yet piped. Rotate removes from the
            // front of the current list, so the fade methods later touch only pieces still
            // waiting.
            tempRenders = _bigCream.GetComponentsInChildren<MeshRenderer>();
            tempCount = tempRenders.Length;
            _bigCreamRenderers = new List<MeshRenderer>();
            for (int i = 0; i < tempCount; i++)
            {
                _bigCreamRenderers.Add(tempRenders[i]);
            }

            tempRenders = _smallCream.GetComponentsInChildren<MeshRenderer>();
            tempCount = tempRenders.Length;
            _smallCreamRenderers = new List<MeshRenderer>();
            for (int i = 0; i < tempCount; i++)
            {
                _smallCreamRenderers.Add(tempRenders[i]);
            }

            // Every cream child starts hidden at zero scale so that ShowCreams can pop them in one
            // by one.
            _bigCreams = new List<Transform>();
            for (int i = 0; i < _bigCream.transform.childCount; i++)
            {
                Transform child = _bigCream.transform.GetChild(i);
                _bigCreams.Add(child);
                child.gameObject.SetActive(false);
                child.localScale = Vector3.zero;
            }

            _smallCreams = new List<Transform>();
            for (int i = 0; i < _smallCream.transform.childCount; i++)
            {
                Transform child = _smallCream.transform.GetChild(i);
                _smallCreams.Add(child);
                child.gameObject.SetActive(false);
                child.localScale = Vector3.zero;
            }

            tf = tf.Find("装饰");
            tempCount = tf.childCount;
            _decorations = new GameObject[tempCount];
            for (int i = 0; i < tempCount; i++)
            {
                _decorations[i] = tf.GetChild(i).gameObject;
            }

            _finishCreamRenderers = new List<MeshRenderer>();

            // Lets the first circle complete without an earlier SetNeedAdd call.
            SetNeedAdd();
        }

        public void DoCakeChocolateSauce()
        {
            for (int i = 0; i < _cakeMaterials.Length; i++)
            {
                // Tweens each base material's _Transitions from 0 to 1 over 0.3 s; the link kills
                // the tweens if this widget's object is destroyed.
                _cakeMaterials[i].DOFloat(1, "_Transitions", 0.3f).SetLink(gameObject);
            }
        }

        public void ShowCreams()
        {
            ChineseCharacterUtility.StartCor(RefSObject, ShowCreamOneByOne());
        }

        private IEnumerator ShowCreamOneByOne()
        {
            // Waits 0.8 s, then pops every small piece and then every big piece 0.05 s apart. For
            // example, with 6 small and 4 big pieces, the last pop starts 0.8 + 9 × 0.05 = 1.25 s
            // after the call.
            yield return Coro.Wait(0.8f);

            for (int i = 0; i < _smallCreams.Count; i++)
            {
                CreamDuang(_smallCreams[i]);
                yield return Coro.Wait(0.05f);
            }
            for (int i = 0; i < _bigCreams.Count; i++)
            {
                CreamDuang(_bigCreams[i]);
                yield return Coro.Wait(0.05f);
            }
        }

        /// <summary>
        /// 设置完成转动一圈的方法
        /// </summary>
        /// <param name="callback"></param>
        public void SetFinishRotateCallback(Action callback)
        {
            _finishRotateCallback = callback;
        }

        /// <summary>
        /// Activates the cream group of the current kind before turning, so the renderer revealed
        /// by Rotate can be seen.
        /// </summary>
        public void DoRotate()
        {
            (_isBigShine ? _bigCream.gameObject : _smallCream.gameObject).SetActive(true);

            Rotate();
        }

        private void Rotate()
        {
            // Two finished circles make _creamCount 2; after that every further turn is ignored
            // entirely, including its sound and rotation.
            if (_creamCount > 1)
            {
                return;
            }

            List<MeshRenderer> renders = _isBigShine ? _bigCreamRenderers : _smallCreamRenderers;

            MeshRenderer finishedRenderer = null;
            if (renders.Count > 0)
            {
                // The first waiting renderer moves to the finished list at once. Once a list is
                // empty, the cake still turns and counts but reveals nothing.
                finishedRenderer = renders[0];
                _finishCreamRenderers.Add(finishedRenderer);
                renders.Remove(finishedRenderer);
            }

            Audio.Sound.Play("p_001.seg/audio/sound/sfxhzjq05101.ogg");
            // Each turn adds 36 degrees about Y relative to the current angle, so ten turns at 0.5
            // s each make one full 360-degree circle.
            transform.DOLocalRotate(Vector3.up * 36f, 0.5f).SetRelative().SetEase(Ease.Linear).OnComplete((() =>
            {
                if (finishedRenderer != null)
                {
                    finishedRenderer.DOKill();
                    // Kills any fade still running on the material before forcing full alpha, then
                    // bounces the piece's parent.
                    finishedRenderer.material.DOKill();
                    finishedRenderer.material.DOFade(1, 0).SetLink(finishedRenderer.gameObject);
                    DoDuang(finishedRenderer.transform.parent);
                }

                // If _isNeedAdd is false when the count reaches 10, FinishRotate returns without
                // resetting _rotCount, so each later turn retries. The first turn after SetNeedAdd
                // is called then ends the circle.
                _rotCount++;
                if (_rotCount >= 10)
                {
                    FinishRotate();
                }
            })).SetLink(gameObject);
        }

        private void CreamDuang(Transform tf)
        {
            tf.gameObject.SetActive(true);
            // The piece is raised 0.03, then tweened to local Y 0 while it stretches, then
            // squashed and returned to unit scale, about 0.25 s in total.
            tf.localPosition += new Vector3(0, 0.03f, 0);
            DOTween.Sequence().Append(tf.DOScale(new Vector3(0.85f, 1.2f, 0.85f), 0.15f).SetLink(tf.gameObject)).
                Join(tf.DOLocalMoveY(0, 0.1f).SetLink(tf.gameObject)).
                Append(tf.DOScale(new Vector3(1.15f, 0.9f, 1.15f), 0.05f).SetLink(tf.gameObject)).
                Append(tf.DOScale(Vector3.one, 0.05f).SetLink(tf.gameObject)).SetLink(tf.gameObject);
        }

        private void DoDuang(Transform tf)
        {
            // Drops the target to local Y 0, then squashes, stretches, squashes and settles at
            // unit scale, 0.9 s in total.
            DOTween.Sequence().
                Append(tf.transform.DOLocalMoveY(0, 0.15f).SetLink(tf.gameObject)).
                Append(tf.DOScale(new Vector3(1.1f, 0.75f, 1.1f), 0.1f).SetLink(tf.gameObject)).
                Append(tf.DOScale(new Vector3(0.8f, 1.4f, 0.8f), 0.2f).SetLink(tf.gameObject)).
                Append(tf.DOScale(new Vector3(1.1f, 0.9f, 1.1f), 0.25f).SetLink(tf.gameObject)).
                Append(tf.DOScale(Vector3.one, 0.2f).SetLink(tf.gameObject)).SetLink(tf.gameObject);
        }

        /// <summary>
        /// 停止转动
        /// </summary>
        public void StopRotate()
        {
            for (int i = 0; i < _finishCreamRenderers.Count; i++)
            {
                MeshRenderer r = _finishCreamRenderers[i];
                // Kills tweens on each revealed renderer and sets its _Color to white, which also
                // sets its alpha to 1.
                r.DOKill();
                r.material.SetColor("_Color", Color.white);
            }
        }

        private void FinishRotate()
        {
            if (!_isNeedAdd)
            {
                return;
            }

            // The callback runs before the counters change, so it still sees _creamCount at the
            // number of earlier circles.
            _finishRotateCallback?.Invoke();
            _isNeedAdd = false;
            _rotCount = 0;
            _creamCount++;

            StopRotate();

            // Stops any turn still tweening and snaps the cake back to zero rotation, then fades
            // the remaining pieces of this kind fully in.
            transform.DOKill();
            transform.localEulerAngles = Vector3.zero;
            FinishCream(_isBigShine);

            // Only the first circle switches kind. For example, starting with small: circle one
            // makes _creamCount 1 and switches to big; circle two makes it 2, and the kind stays
            // big.
            if (_creamCount <= 1)
            {
                _isBigShine = !_isBigShine;
            }
        }

        public void SetNeedAdd()
        {
            _isNeedAdd = true;
        }

        public void ShineCream(bool isBig)
        {
        }

        /// <summary>
        /// Sets the still-waiting pieces of the given kind to zero alpha at once; pieces already
        /// revealed by Rotate are no longer in the lists and keep their look.
        /// </summary>
        public void StopShineCream(bool isBig)
        {
            if (isBig)
            {
                for (int i = 0; i < _bigCreamRenderers.Count; i++)
                {
                    var renderer = _bigCreamRenderers[i].transform;
                    renderer.DOKill();
                    _bigCreamRenderers[i].material.DOFade(0, 0).SetLink(renderer.gameObject);
                }

                return;
            }

            for (int i = 0; i < _smallCreamRenderers.Count; i++)
            {
                var renderer = _smallCreamRenderers[i].transform;
                renderer.DOKill();
                _smallCreamRenderers[i].material.DOFade(0, 0).SetLink(renderer.gameObject);
            }
        }

        /// <summary>
        /// Shows the still-waiting pieces of the given kind at 0.45 alpha as a preview of where the
        /// cream will go.
        /// </summary>
        public void ShowTips(bool isBig)
        {
            if (isBig)
            {
                for (int i = 0; i < _bigCreamRenderers.Count; i++)
                {
                    var renderer = _bigCreamRenderers[i].transform;
                    renderer.DOKill();
                    _bigCreamRenderers[i].material.DOFade(0.45f, 0).SetLink(renderer.gameObject);
                }

                return;
            }

            for (int i = 0; i < _smallCreamRenderers.Count; i++)
            {
                var renderer = _smallCreamRenderers[i].transform;
                renderer.DOKill();
                _smallCreamRenderers[i].material.DOFade(0.45f, 0).SetLink(renderer.gameObject);
            }
        }

        /// <summary>
        /// Makes every still-waiting piece of the given kind fully opaque, completing that cream
        /// without further turns.
        /// </summary>
        public void FinishCream(bool isBig)
        {
            if (isBig)
            {
                for (int i = 0; i < _bigCreamRenderers.Count; i++)
                {
                    _bigCreamRenderers[i].material.DOFade(1, 0).SetLink(_bigCreamRenderers[i].gameObject);
                }

                return;
            }

            for (int i = 0; i < _smallCreamRenderers.Count; i++)
            {
                _smallCreamRenderers[i].material.DOFade(1, 0).SetLink(_smallCreamRenderers[i].gameObject);
            }
        }

        public void StartGuide(bool isBigShine, Transform didaTf)
        {
            // _isBigShine is set before StopGuide, so the shine cleared there belongs to the newly
            // chosen kind, and later turns use this kind.
            _isBigShine = isBigShine;
            StopGuide();

            // The first guide plays the voice and click hint at once, then starts the loop after
            // 1.5 s. Later calls start the loop directly, so their first hint comes after 5 s.
            if (!_isFirstGuided)
            {
                Audio.Voice.Play("p_001.seg/audio/voice/vhzjq05061.ogg");
                AppCore.Facade.SendNotification("guidecmds_show_click_guide", didaTf.transform.position);
                ShineCream(isBigShine);
                _isFirstGuided = true;
                _guideTween = DOTween.Sequence().AppendInterval(1.5f).AppendCallback(() => 
                { 
                    StartGuide(didaTf); 
                    return; 
                }).SetLink(gameObject);
                return;
            }

            StartGuide(didaTf);
        }

        private void StartGuide(Transform didaTf)
        {
            // Loops forever: wait 5 s, play the voice and click hint at didaTf's position, then
            // wait 1.5 s. Hints therefore repeat every 6.5 s until StopGuide kills _guideTween or
            // this object is destroyed.
            _guideTween = DOTween.Sequence().AppendInterval(5f).
                AppendCallback(() => 
                { 
                    Audio.Voice.Play("p_001.seg/audio/voice/vhzjq05061.ogg");
                    AppCore.Facade.SendNotification("guidecmds_show_click_guide", didaTf.transform.position);
                    ShineCream(_isBigShine); 
                    return; 
                }).
                AppendInterval(1.5f).SetLoops(-1).SetLink(gameObject);
        }

        public void StopGuide()
        {
            // Kills the current loop, hides any click hint and fades out the preview of the
            // current kind.
            _guideTween?.Kill();
            AppCore.Facade.SendNotification("guidecmds_hide_guide");
            StopShineCream(_isBigShine);
        }

        /// <summary>
        /// 展示装饰品
        /// </summary>
        /// <param name="index"></param>
        public void ShowDecorations(Transform dragTf, int index)
        {
            // Indexes 0 and 1 appear at once and the dragged item is hidden. Any higher index must
            // be a valid array position, or the access throws.
            if (index < 2)
            {
                Audio.Sound.Play("p_001.seg/audio/sound/sfxhzjq05105.ogg");
                _decorations[index].SetActive(true);
                dragTf.gameObject.SetActive(false);
                return;
            }

            // The decoration is lifted 0.05 before its position goes through the scene camera to
            // screen space and back through the UI camera. This gives the point in UI space that
            // the dragged item flies to.
            _decorations[index].transform.localPosition += new Vector3(0, 0.05f, 0);
            Vector3 pos = AppCore.Facade.GetProxy<SceneCameraProxy>("SceneCameraProxy").SceneCamera.WorldToScreenPoint(_decorations[index].transform.position);
            Vector3 newPos = AppCore.UI.UICamera.ScreenToWorldPoint(pos);
            dragTf.DOMove(newPos, 0.25f).SetEase(Ease.Linear)
                .OnComplete(() =>
                {
                    Audio.Sound.Play("p_001.seg/audio/sound/sfxhzjq05105.ogg");
                    dragTf.gameObject.SetActive(false);
                    _decorations[index].SetActive(true);
                    var tf = _decorations[index].transform;
                    // Once the dragged item arrives, the decoration pops to 1.2 scale, settles,
                    // squashes while rising to local Y 0.45, stretches and settles, 0.5 s in
                    // total.
                    DOTween.Sequence().Append(tf.DOScale(new Vector3(1.2f, 1.2f, 1.2f), 0.1f).SetLink(tf.gameObject))
                        .Append(tf.DOScale(Vector3.one, 0.1f).SetEase(Ease.OutBack).SetLink(tf.gameObject))
                        .Append(tf.DOScale(new Vector3(1.1f, 0.9f, 1.15f), 0.1f).SetLink(tf.gameObject))
                        .Join(tf.DOLocalMoveY(0.45f, 0.1f).SetLink(tf.gameObject))
                        .Append(tf.DOScale(new Vector3(0.9f, 1.1f, 0.9f), 0.1f).SetLink(tf.gameObject))
                        .Append(tf.DOScale(Vector3.one, 0.1f).SetEase(Ease.OutBack).SetLink(tf.gameObject)).SetLink(tf.gameObject);
                }).SetLink(dragTf.gameObject);
        }

        public void ShowFinalCake()
        {
            // Replaces the built cake with the animated version in one step; nothing here restores
            // the original.
            _cakeOriObj.SetActive(false);
            _cakeAniObj.SetActive(true);
        }
    }
}
