/*
 * Holds the view and mediator of an ice-cream machine scene and turns 1-based indexes into that
 * view's objects: balls 1–8, answer plates 1–4, judge plates 1–2 and option texts 1–4. With those
 * objects it shows drop effects, swaps plate materials between a default and correct or wrong
 * feedback, flashes the option that matches an answer, and plays short tweens and sounds. Two
 * fire-and-forget async loaders fill the three material fields on this proxy and the material,
 * texture and prefab slots on the mediator. The reset and feedback methods read those material
 * fields, and GetIceCreamBallMaterial reads the mediator's material slots, so those calls rely on
 * the loads having finished.
 */
using UnityEngine;
using System.Collections.Generic;
using App.Main;
using ILRuntime.Redstone;
using System;
using System.Collections;
using TMPro;
using DG.Tweening;
using static Hotfix.Audio;

namespace Hotfix.ChineseCharacter
{
    /// <summary>
    /// Proxy registered under NAME through the base constructor; all its state is the view and
    /// mediator passed in, the three loaded materials and a few string fields.
    /// </summary>
    public class IceCreamProxy : BaseProxy
    {
        /// <summary>
        /// Passed to the base constructor as this proxy's name.
        /// </summary>
        public const string NAME = "IceCreamProxy";

        public string currentWord;
        public Hotfix.ChineseCharacter.UnitTesting.UnitTestingIceCreamMechineSceneView _view;
        public Hotfix.ChineseCharacter.UnitTesting.UnitTestingIceCreamMechineSceneMediator _mediator;


        // 材质引用
        public Material _correctFeedbackMat;    
        /// <summary>
        /// Null until LoadFeedbackMaterials reaches its second load; ApplyFeedbackMaterial and
        /// ApplyJudgeFeedbackMaterial pick between this and the correct material.
        /// </summary>
        public Material _wrongFeedbackMat;        
        /// <summary>
        /// While this is null, every reset loop skips its material assignment, so a reset before
        /// LoadFeedbackMaterials finishes leaves plate materials as they are.
        /// </summary>
        public Material _defaultBrandMat;


        public string alreadyEnter = "alreadyEnter";
        public string disfirstEnter = "disfirstEnter";

        /// <summary>
        /// Only stores the references; every lookup below dereferences _view on each call, so the
        /// view must be set before any method is used.
        /// </summary>
        public IceCreamProxy(Hotfix.ChineseCharacter.UnitTesting.UnitTestingIceCreamMechineSceneView view, Hotfix.ChineseCharacter.UnitTesting.UnitTestingIceCreamMechineSceneMediator mediator) : base(NAME)
        {
            _view = view;
            _mediator = mediator;
        }

        protected override void OnRegistered()
        {

        }

        /// <summary>
        /// Picks one of the four drop effects on one ball's widget: ballIndex 1–8 selects the
        /// widget and effectType 0–3 selects brown, purple, pink or white. Any other value of
        /// either argument gives null. For example, (3, 2) returns
        /// IceCreamBall3_Widget.IceCreamDropEffectPink.
        /// </summary>
        private GameObject GetEffectByBallIndex(int ballIndex, int effectType)
        {
            switch (ballIndex)
            {
                case 1:
                    switch (effectType)
                    {
                        case 0: return _view.IceCreamBall1_Widget.IceCreamDropEffectBrown;
                        case 1: return _view.IceCreamBall1_Widget.IceCreamDropEffectPurple;
                        case 2: return _view.IceCreamBall1_Widget.IceCreamDropEffectPink;
                        case 3: return _view.IceCreamBall1_Widget.IceCreamDropEffectWhite;
                        default: return null;
                    }
                case 2:
                    switch (effectType)
                    {
                        case 0: return _view.IceCreamBall2_Widget.IceCreamDropEffectBrown;
                        case 1: return _view.IceCreamBall2_Widget.IceCreamDropEffectPurple;
                        case 2: return _view.IceCreamBall2_Widget.IceCreamDropEffectPink;
                        case 3: return _view.IceCreamBall2_Widget.IceCreamDropEffectWhite;
                        default: return null;
                    }
                case 3:
                    switch (effectType)
                    {
                        case 0: return _view.IceCreamBall3_Widget.IceCreamDropEffectBrown;
                        case 1: return _view.IceCreamBall3_Widget.IceCreamDropEffectPurple;
                        case 2: return _view.IceCreamBall3_Widget.IceCreamDropEffectPink;
                        case 3: return _view.IceCreamBall3_Widget.IceCreamDropEffectWhite;
                        default: return null;
                    }
                case 4:
                    switch (effectType)
                    {
                        case 0: return _view.IceCreamBall4_Widget.IceCreamDropEffectBrown;
                        case 1: return _view.IceCreamBall4_Widget.IceCreamDropEffectPurple;
                        case 2: return _view.IceCreamBall4_Widget.IceCreamDropEffectPink;
                        case 3: return _view.IceCreamBall4_Widget.IceCreamDropEffectWhite;
                        default: return null;
                    }
                case 5:
                    switch (effectType)
                    {
                        case 0: return _view.IceCreamBall5_Widget.IceCreamDropEffectBrown;
                        case 1: return _view.IceCreamBall5_Widget.IceCreamDropEffectPurple;
                        case 2: return _view.IceCreamBall5_Widget.IceCreamDropEffectPink;
                        case 3: return _view.IceCreamBall5_Widget.IceCreamDropEffectWhite;
                        default: return null;
                    }
                case 6:
                    switch (effectType)
                    {
                        case 0: return _view.IceCreamBall6_Widget.IceCreamDropEffectBrown;
                        case 1: return _view.IceCreamBall6_Widget.IceCreamDropEffectPurple;
                        case 2: return _view.IceCreamBall6_Widget.IceCreamDropEffectPink;
                        case 3: return _view.IceCreamBall6_Widget.IceCreamDropEffectWhite;
                        default: return null;
                    }
                case 7:
                    switch (effectType)
                    {
                        case 0: return _view.IceCreamBall7_Widget.IceCreamDropEffectBrown;
                        case 1: return _view.IceCreamBall7_Widget.IceCreamDropEffectPurple;
                        case 2: return _view.IceCreamBall7_Widget.IceCreamDropEffectPink;
                        case 3: return _view.IceCreamBall7_Widget.IceCreamDropEffectWhite;
                        default: return null;
                    }
                case 8:
                    switch (effectType)
                    {
                        case 0: return _view.IceCreamBall8_Widget.IceCreamDropEffectBrown;
                        case 1: return _view.IceCreamBall8_Widget.IceCreamDropEffectPurple;
                        case 2: return _view.IceCreamBall8_Widget.IceCreamDropEffectPink;
                        case 3: return _view.IceCreamBall8_Widget.IceCreamDropEffectWhite;
                        default: return null;
                    }
                default:
                    return null;
            }
        }


        /// <summary>
        /// Same 1–8 ball mapping as GetEffectByBallIndex, returning that ball's quick effect, or
        /// null outside 1–8.
        /// </summary>
        public GameObject GetQuickEffectByBallIndex(int ballIndex)
        {
            switch (ballIndex)
            {
                case 1: return _view.IceCreamBall1_Widget.IceCreamQuickEffect;
                case 2: return _view.IceCreamBall2_Widget.IceCreamQuickEffect;
                case 3: return _view.IceCreamBall3_Widget.IceCreamQuickEffect;
                case 4: return _view.IceCreamBall4_Widget.IceCreamQuickEffect;
                case 5: return _view.IceCreamBall5_Widget.IceCreamQuickEffect;
                case 6: return _view.IceCreamBall6_Widget.IceCreamQuickEffect;
                case 7: return _view.IceCreamBall7_Widget.IceCreamQuickEffect;
                case 8: return _view.IceCreamBall8_Widget.IceCreamQuickEffect;
                default: return null;
            }
        }


        /// <summary>
        /// randomIndex is 1-based into the four machine-level drop effects, so 2 selects the purple
        /// one; values outside 1–4 do nothing. The holder is hidden and then shown, so an effect
        /// that is already showing is shown again from a hidden state.
        /// </summary>
        public void ShowIceCreamEffect(int randomIndex)
        {
            // Each pair couples the effect name handed to EffectManager with the holder object it
            // applies to.
            var effectMappings = new[]
            {
                ("冰淇淋滴落特效棕", _view.IceCreamMechineDropEffectBrown),
                ("冰淇淋滴落特效紫", _view.IceCreamMechineDropEffectPurple),
                ("冰淇淋滴落特效粉", _view.IceCreamMechineDropEffectPink),
                ("冰淇淋滴落特效白", _view.IceCreamMechineDropEffectWhite)
            };
            if (randomIndex >= 1 && randomIndex <= effectMappings.Length)
            {
                var (name, view) = effectMappings[randomIndex - 1];
                App.Main.EffectManager.HideHolders(name, view);
                App.Main.EffectManager.ShowHolders(name, view);
            }
        }


        /// <summary>
        /// Maps materialIndex 1–4 to effect types 0–3, one lower, on the chosen ball. For example,
        /// (6, 3) shows GetEffectByBallIndex(6, 2), the pink effect on ball 6. Unlike the
        /// one-argument overload, nothing is hidden first.
        /// </summary>
        public void ShowIceCreamEffect(int ballIndex, int materialIndex)
        {
            string effectName = "";
            GameObject effectView = null;

            switch (materialIndex)
            {
                case 1: 
                    effectName = "冰淇淋球棕色特效";
                    effectView = GetEffectByBallIndex(ballIndex, 0);
                    break;
                case 2: 
                    effectName = "冰淇淋球紫色特效";
                    effectView = GetEffectByBallIndex(ballIndex, 1);
                    break;
                case 3: 
                    effectName = "冰淇淋球粉色特效";
                    effectView = GetEffectByBallIndex(ballIndex, 2);
                    break;
                case 4: 
                    effectName = "冰淇淋球白色特效";
                    effectView = GetEffectByBallIndex(ballIndex, 3);
                    break;
                // Material 5 has no ball effect, so the method returns before any lookup.
                case 5: 
                    return;
            }

            // Any other materialIndex, or a ball index outside 1–8, leaves effectView null, and
            // the call then does nothing.
            if (effectView != null)
            {
                App.Main.EffectManager.ShowHolders(effectName, effectView);
            }
        }

        /// <summary>
        /// Resets the four question plates and their texts first, then does the same steps as
        /// ResetJudgeBrandMaterials for the two judge plates and the two sprite colours.
        /// </summary>
        public void ResetAllBrandMaterials()
        {

            ResetBrandMaterials();


            // The widget's own reset runs before the loop. When the default material is loaded,
            // the judge renderers therefore end with _defaultBrandMat, whatever that reset
            // assigned.
            _view.IceCreamMechine_Widget.ResetJudgeBrands();


            // The null check in the loop only covers a plate that lacks a Renderer. JudgeBrand1
            // and JudgeBrand2 themselves are dereferenced here.
            var judgeBrands = new List<Renderer> {
                _view.IceCreamMechine_Widget.JudgeBrand1.GetComponent<Renderer>(),
                _view.IceCreamMechine_Widget.JudgeBrand2.GetComponent<Renderer>()
            };

            foreach (var brandRenderer in judgeBrands)
            {
                if (brandRenderer != null && _defaultBrandMat != null)
                {
                    brandRenderer.material = _defaultBrandMat;
                }
            }


            // The colours are 0–255 RGB values divided by 255, (126, 218, 65) and (249, 101, 98),
            // with alpha 1.
            _view.IceCreamMechine_Widget.Zheng_que_SpriteRenderer.color = new Color(126f / 255f, 218f / 255f, 65f / 255f, 1f);
            _view.IceCreamMechine_Widget.Cuo_wu_SpriteRenderer.color = new Color(249f / 255f, 101f / 255f, 98f / 255f, 1f);
        }


        /// <summary>
        /// Touches only the two judge plates and the two sprites. Question plates and option texts
        /// keep whatever ApplyFeedbackMaterial gave them.
        /// </summary>
        public void ResetJudgeBrandMaterials()
        {

            _view.IceCreamMechine_Widget.ResetJudgeBrands();


            var judgeBrands = new List<Renderer> {
                _view.IceCreamMechine_Widget.JudgeBrand1.GetComponent<Renderer>(),
                _view.IceCreamMechine_Widget.JudgeBrand2.GetComponent<Renderer>()
            };

            foreach (var brandRenderer in judgeBrands)
            {
                if (brandRenderer != null && _defaultBrandMat != null)
                {
                    brandRenderer.material = _defaultBrandMat;
                }
            }


            _view.IceCreamMechine_Widget.Zheng_que_SpriteRenderer.color = new Color(126f / 255f, 218f / 255f, 65f / 255f, 1f);
            _view.IceCreamMechine_Widget.Cuo_wu_SpriteRenderer.color = new Color(249f / 255f, 101f / 255f, 98f / 255f, 1f);
        }

        /// <summary>
        /// Puts the default material back on the four question plates and restores the option text
        /// colour that ApplyFeedbackMaterial changes to white.
        /// </summary>
        public void ResetBrandMaterials()
        {

            var questionBrands = new List<Renderer> {
                _view.IceCreamMechine_Widget.Brand1.GetComponent<Renderer>(),
                _view.IceCreamMechine_Widget.Brand2.GetComponent<Renderer>(),
                _view.IceCreamMechine_Widget.Brand3.GetComponent<Renderer>(),
                _view.IceCreamMechine_Widget.Brand4.GetComponent<Renderer>()
            };

            foreach (var brandRenderer in questionBrands)
            {
                if (brandRenderer != null && _defaultBrandMat != null)
                {
                    brandRenderer.material = _defaultBrandMat;
                }
            }


            // The three-argument Color constructor sets alpha to 1.
            Color resetTextColor = new Color(0.698f, 0.318f, 0.067f); 
            var textComponents = new List<TMPro.TextMeshPro> {
                _view.IceCreamMechine_Widget.Option1_TextMeshPro,
                _view.IceCreamMechine_Widget.Option2_TextMeshPro,
                _view.IceCreamMechine_Widget.Option3_TextMeshPro,
                _view.IceCreamMechine_Widget.Option4_TextMeshPro
            };
            
            // The text colour is reset even when _defaultBrandMat is not loaded yet, because this
            // loop does not depend on it.
            foreach (var textComp in textComponents)
            {
                if (textComp != null)
                {
                    textComp.color = resetTextColor;
                }
            }
        }


        /// <summary>
        /// Accepts only judge plates 1 and 2; any other index returns before a renderer is looked
        /// up. Unlike ApplyFeedbackMaterial, it leaves option text colours alone.
        /// </summary>
        public void ApplyJudgeFeedbackMaterial(bool isCorrect, int judgeBrandIndex)
        {

            if (judgeBrandIndex <= 0 || judgeBrandIndex > 2) return;
            

            Renderer brandRenderer = null;
            switch (judgeBrandIndex)
            {
                case 1: brandRenderer = _view.IceCreamMechine_Widget.JudgeBrand1.GetComponent<Renderer>(); break;
                case 2: brandRenderer = _view.IceCreamMechine_Widget.JudgeBrand2.GetComponent<Renderer>(); break;
            }
            
            if (brandRenderer == null) return;

            // The material is read from the field at call time, so whatever LoadFeedbackMaterials
            // has assigned by then is what the plate gets.
            Material feedbackMat = isCorrect ? _correctFeedbackMat : _wrongFeedbackMat;
            brandRenderer.material = feedbackMat;
            

        }


        /// <summary>
        /// Only non-positive indexes are rejected here. The upper bound is left to the widget's
        /// GetBrandRenderer, and a null renderer ends the call before anything changes.
        /// </summary>
        public void ApplyFeedbackMaterial(bool isCorrect, int brandIndex)
        {
            if (brandIndex <= 0) return; 


            Renderer brandRenderer = _view.IceCreamMechine_Widget.GetBrandRenderer(brandIndex);
            if (brandRenderer == null) return;


            Material feedbackMat = isCorrect ? _correctFeedbackMat : _wrongFeedbackMat;
            brandRenderer.material = feedbackMat;


            // Runs only once the material has been swapped. ResetBrandMaterials later sets this
            // text back to its brown reset colour.
            TextMeshPro optionTextComponent = _view.IceCreamMechine_Widget.GetOptionTextComponent(brandIndex);
            if (optionTextComponent != null)
            {

                optionTextComponent.color = Color.white;
            }

        }


        /// <summary>
        /// Coroutine that searches options 1–4 for the first text equal to correctAnswer, marks
        /// that plate with the correct material and white text, then pulses its transform three
        /// times. Each pulse grows to 1.2× over 0.25 s and shrinks back over 0.25 s, 1.5 s in all.
        /// If no option matches, it ends without changing anything. The material and text colour it
        /// sets stay until a reset method runs.
        /// </summary>
        public IEnumerator FlashCorrectOptionWithReset(string correctAnswer)
        {
            TextMeshPro correctOptionTextComponent = null;
            Transform correctTransform = null;


            for (int i = 1; i <= 4; i++)
            {
                if (_view.IceCreamMechine_Widget.GetOptionText(i) == correctAnswer)
                {

                    ApplyFeedbackMaterial(true, i);

                    correctOptionTextComponent = _view.IceCreamMechine_Widget.GetOptionTextComponent(i);
                    correctTransform = _view.IceCreamMechine_Widget.GetOptionTransform(i);
                    break;
                }
            }

            if (correctOptionTextComponent == null || correctTransform == null)
            {
                yield break;
            }
            
            // The scale is captured before any tween, so a transform at scale 1 pulses to 1.2 and
            // the final reset returns it to 1.
            Vector3 originalScale = correctTransform.localScale;
            Vector3 flashScale = originalScale * 1.2f;  
            int flashCount = 3;  


            for (int i = 0; i < flashCount; i++)
            {

                correctTransform.DOScale(flashScale, 0.25f).SetEase(Ease.OutQuad);
                // The wait equals the tween length, so each grow has run its full duration before
                // the shrink tween starts.
                yield return Coro.Wait(0.25f);
                

                correctTransform.DOScale(originalScale, 0.25f).SetEase(Ease.InQuad);
                yield return Coro.Wait(0.25f);
            }


            // Sets the scale exactly in case the last shrink tween has not reached its end value
            // when the wait ends.
            correctTransform.localScale = originalScale;

        }

        /// <summary>
        /// Sends the hide notification and starts the machine's produce animation. It then shows
        /// the given cabbage ball and hides both drop objects, so the caller must pass non-null
        /// objects.
        /// </summary>
        public void InitializeCabbageDrop(GameObject cabbageBall, GameObject normalDrop, GameObject cabbageDrop)
        {
            SendNotification("unittestingicecreammechinecmds_hide_ice_cream_mechine_imagine_box");


            _view.IceCreamMechine_Widget.PlayProduceAnimation();


            cabbageBall.SetActive(true);
            normalDrop.SetActive(false);
            cabbageDrop.SetActive(false);
        }

        /// <summary>
        /// async void, so callers cannot await it and get no signal of completion apart from the
        /// log. The three loads run one after another. An exception logs the error and skips the
        /// remaining loads, leaving their fields as they were.
        /// </summary>
        public async void LoadFeedbackMaterials()
        {
            try
            {

                var correctMatHolder = await AppCore.Res.LoadAsync<Material>("unittestingicecreammechine.seg/material/汉字主版本_测试_冰淇淋机_按钮_正确反馈.mat", AppCore.Token);
                _correctFeedbackMat = correctMatHolder.Result;
                

                var wrongMatHolder = await AppCore.Res.LoadAsync<Material>("unittestingicecreammechine.seg/material/汉字主版本_测试_冰淇淋机_按钮_错误反馈.mat", AppCore.Token);
                _wrongFeedbackMat = wrongMatHolder.Result;
                

                var defaultMatHolder = await AppCore.Res.LoadAsync<Material>("unittestingicecreammechine.seg/material/汉字主版本_测试_冰淇淋机_按钮.mat", AppCore.Token);
                _defaultBrandMat = defaultMatHolder.Result;

                // Logged only after all three fields are assigned.
                Debug.Log("反馈材质加载完成");
            }
            catch (Exception e)
            {
                Debug.LogError("加载反馈材质失败: " + e.Message);
            }
        }

        /// <summary>
        /// Loads, in order, the cabbage ball prefab into the mediator, materials into slots 1–5 of
        /// its material collection, and textures into slots 1–5 of its texture collection. Indexer
        /// assignment adds or replaces each slot. A failure logs the error and leaves every later
        /// slot untouched.
        /// </summary>
        public async void LoadIceCreamMaterialsAndTextures()
        {
            try
            {
                // A second local reference to the same mediator object, used only for the prefab
                // assignment.
                Hotfix.ChineseCharacter.UnitTesting.UnitTestingIceCreamMechineSceneMediator Mediator = _mediator;
                
                var cabbageBallHolder = await AppCore.Res.LoadAsync<GameObject>("unittestingicecreammechine.seg/material/汉字主版本_测试_冰淇淋机_包菜球.fbx", AppCore.Token);
                Mediator._cabbageBallPrefab = cabbageBallHolder.Result;

                var iceCreamMaterials = _mediator._iceCreamMaterials;
                var materialHolder1 = await AppCore.Res.LoadAsync<Material>("unittestingicecreammechine.seg/material/汉字主版本_测试_冰淇淋机_冰淇淋球01.mat", AppCore.Token);
                // Keys 1–5 are the values GetIceCreamBallMaterial can return, and the same range
                // of materialIndex that ShowIceCreamEffect handles.
                iceCreamMaterials[1] = materialHolder1.Result;
            
                // The collection is read from the mediator again before each assignment, so each
                // slot goes into the collection the mediator holds after the await.
                iceCreamMaterials = _mediator._iceCreamMaterials;
                var materialHolder2 = await AppCore.Res.LoadAsync<Material>("unittestingicecreammechine.seg/material/汉字主版本_测试_冰淇淋机_冰淇淋球02.mat", AppCore.Token);
                iceCreamMaterials[2] = materialHolder2.Result;
            
                iceCreamMaterials = _mediator._iceCreamMaterials;
                var materialHolder3 = await AppCore.Res.LoadAsync<Material>("unittestingicecreammechine.seg/material/汉字主版本_测试_冰淇淋机_冰淇淋球03.mat", AppCore.Token);
                iceCreamMaterials[3] = materialHolder3.Result;

                iceCreamMaterials = _mediator._iceCreamMaterials;
                var materialHolder4 = await AppCore.Res.LoadAsync<Material>("unittestingicecreammechine.seg/material/汉字主版本_测试_冰淇淋机_冰淇淋球04.mat", AppCore.Token);
                iceCreamMaterials[4] = materialHolder4.Result;

                iceCreamMaterials = _mediator._iceCreamMaterials;
                var materialHolder5 = await AppCore.Res.LoadAsync<Material>("unittestingicecreammechine.seg/material/汉字主版本_精灵岛_超市_果蔬区_葡萄玉米豆角西红柿 1.mat", AppCore.Token);
                // Slot 5 comes from a different asset family than slots 1–4, matching the separate
                // texture loaded into texture slot 5.
                iceCreamMaterials[5] = materialHolder5.Result;

                var iceCreamTextures = _mediator._iceCreamTextures;
                var texture1Holder = await AppCore.Res.LoadAsync<Texture2D>("unittestingicecreammechine.seg/texture/汉字主版本_测试_冰淇淋机_冰淇淋球01.png", AppCore.Token);
                iceCreamTextures[1] = texture1Holder.Result;

                iceCreamTextures = _mediator._iceCreamTextures;
                var texture2Holder = await AppCore.Res.LoadAsync<Texture2D>("unittestingicecreammechine.seg/texture/汉字主版本_测试_冰淇淋机_冰淇淋球02.png", AppCore.Token);
                iceCreamTextures[2] = texture2Holder.Result;

                iceCreamTextures = _mediator._iceCreamTextures;
                var texture3Holder = await AppCore.Res.LoadAsync<Texture2D>("unittestingicecreammechine.seg/texture/汉字主版本_测试_冰淇淋机_冰淇淋球03.png", AppCore.Token);
                iceCreamTextures[3] = texture3Holder.Result;

                iceCreamTextures = _mediator._iceCreamTextures;
                var texture4Holder = await AppCore.Res.LoadAsync<Texture2D>("unittestingicecreammechine.seg/texture/汉字主版本_测试_冰淇淋机_冰淇淋球04.png", AppCore.Token);
                iceCreamTextures[4] = texture4Holder.Result;

                iceCreamTextures = _mediator._iceCreamTextures;
                var texture5Holder = await AppCore.Res.LoadAsync<Texture2D>("unittestingicecreammechine.seg/texture/汉字主版本_测试_冰淇淋机_包菜球.png", AppCore.Token);
                iceCreamTextures[5] = texture5Holder.Result;
                
                Debug.Log("冰淇淋材质和纹理加载完成");
            }
            catch (Exception e)
            {
                Debug.LogError("加载冰淇淋材质或纹理失败: " + e.Message);
            }
        }

        /// <summary>
        /// Compares the given object by reference against the view's eight balls and returns its
        /// 1-based position, or -1 when nothing matches.
        /// </summary>
        public int GetIceCreamBallIndex(GameObject iceCreamBall)
        {
            if (iceCreamBall == _view.IceCreamBall1) return 1;
            if (iceCreamBall == _view.IceCreamBall2) return 2;
            if (iceCreamBall == _view.IceCreamBall3) return 3;
            if (iceCreamBall == _view.IceCreamBall4) return 4;
            if (iceCreamBall == _view.IceCreamBall5) return 5;
            if (iceCreamBall == _view.IceCreamBall6) return 6;
            if (iceCreamBall == _view.IceCreamBall7) return 7;
            if (iceCreamBall == _view.IceCreamBall8) return 8;
            return -1;
        }

        /// <summary>
        /// The reverse of GetIceCreamBallIndex for 1–8; any other index gives null.
        /// </summary>
        public GameObject GetIceCreamBall(int index)
        {
            switch (index)
            {
                case 1: return _view.IceCreamBall1;
                case 2: return _view.IceCreamBall2;
                case 3: return _view.IceCreamBall3;
                case 4: return _view.IceCreamBall4;
                case 5: return _view.IceCreamBall5;
                case 6: return _view.IceCreamBall6;
                case 7: return _view.IceCreamBall7;
                case 8: return _view.IceCreamBall8;
                default: return null;
            }
        }


        /// <summary>
        /// Ball-numbered 1–8 lookup of the view's CabbagelDrop objects, null outside that range.
        /// </summary>
        public GameObject GetCabbageDropByIndex(int index)
        {
            switch (index)
            {
                case 1: return _view.CabbagelDrop1;
                case 2: return _view.CabbagelDrop2;
                case 3: return _view.CabbagelDrop3;
                case 4: return _view.CabbagelDrop4;
                case 5: return _view.CabbagelDrop5;
                case 6: return _view.CabbagelDrop6;
                case 7: return _view.CabbagelDrop7;
                case 8: return _view.CabbagelDrop8;
                default: return null;
            }
        }

        /// <summary>
        /// Returns the drop object on ball widget 1–8, the same numbering as GetIceCreamBall.
        /// </summary>
        public GameObject GetIceCreamBallDrop(int index)
        {
            switch (index)
            {
                case 1: return _view.IceCreamBall1_Widget.IceCreamDrop;
                case 2: return _view.IceCreamBall2_Widget.IceCreamDrop;
                case 3: return _view.IceCreamBall3_Widget.IceCreamDrop;
                case 4: return _view.IceCreamBall4_Widget.IceCreamDrop;
                case 5: return _view.IceCreamBall5_Widget.IceCreamDrop;
                case 6: return _view.IceCreamBall6_Widget.IceCreamDrop;
                case 7: return _view.IceCreamBall7_Widget.IceCreamDrop;
                case 8: return _view.IceCreamBall8_Widget.IceCreamDrop;
                default: return null;
            }
        }

        /// <summary>
        /// Question plates 1–4, the same numbering used by ApplyFeedbackMaterial and
        /// ResetBrandMaterials.
        /// </summary>
        public GameObject GetBrandObject(int index)
        {
            switch (index)
            {
                case 1: return _view.IceCreamMechine_Widget.Brand1;
                case 2: return _view.IceCreamMechine_Widget.Brand2;
                case 3: return _view.IceCreamMechine_Widget.Brand3;
                case 4: return _view.IceCreamMechine_Widget.Brand4;
                default: return null;
            }
        }


        /// <summary>
        /// Next(0, 2) has an exclusive upper bound, so soundIndex is 0 or 1 and either clip is
        /// chosen. A new System.Random is created on every call.
        /// </summary>
        public void PlayRandomIceCreamSound()
        {
            var random = new System.Random();
            int soundIndex = random.Next(0, 2);
            if (soundIndex == 0)
            {
                Audio.Sound.Play("unittestingicecreammechine.seg/audio/sfxcgcs111.ogg", false);
            }
            else
            {
                Audio.Sound.Play("unittestingicecreammechine.seg/audio/sfxcgcs112.ogg", false);
            }
        }


        /// <summary>
        /// Squash-and-stretch of 0.9, then 1.1, then 1.0 on each axis, 0.1 s per step and 0.3 s in
        /// all. It always ends at Vector3.one, not at the starting scale. SetLink ties the sequence
        /// to the object, so destroying the object kills it, and onComplete then does not run.
        /// </summary>
        public void PlayScaleAnimation(GameObject iceCream, System.Action onComplete)
        {
            Sequence sequence = DOTween.Sequence();
            sequence.Append(iceCream.transform.DOScale(new Vector3(0.9f, 0.9f, 0.9f), 0.1f))
                   .Append(iceCream.transform.DOScale(new Vector3(1.1f, 1.1f, 1.1f), 0.1f))
                   .Append(iceCream.transform.DOScale(Vector3.one, 0.1f))
                   .SetLink(iceCream)
                   .OnComplete(() => onComplete?.Invoke());
        }


        /// <summary>
        /// Same ordinal text match as FlashCorrectOptionWithReset. It returns the first matching
        /// option 1–4, or -1 when none matches.
        /// </summary>
        public int GetCorrectOptionIndex(string correctAnswer)
        {
            for (int i = 1; i <= 4; i++)
            {
                if (_view.IceCreamMechine_Widget.GetOptionText(i) == correctAnswer)
                {
                    return i;
                }
            }
            return -1;
        }

        /// <summary>
        /// Fisher–Yates shuffle in place. Range(0, i + 1) on ints excludes the top, so j covers
        /// 0..i. For three items, i = 2 swaps with a j in 0..2, then i = 1 with a j in 0..1. Empty
        /// or single-item lists are left unchanged.
        /// </summary>
        public void SortRandomArray(List<string> array)
        {
            for (int i = array.Count - 1; i > 0; i--)
            {
                int j = UnityEngine.Random.Range(0, i + 1);
                var temp = array[i];
                array[i] = array[j];
                array[j] = temp;
            }
        }


        /// <summary>
        /// Reports which loaded material slot the ball's current material came from, or -1 when the
        /// mediator, its material collection, the ball, its renderer or its material is missing.
        /// </summary>
        public int GetIceCreamBallMaterial(int index)
        {
            if (_mediator == null || _mediator._iceCreamMaterials == null)
                return -1;

            GameObject iceCream = GetIceCreamBall(index);
            if (iceCream == null)
                return -1;

            Renderer renderer = iceCream.GetComponent<Renderer>();
            if (renderer == null || renderer.material == null)
                return -1;


            // The name test uses StartsWith because Unity's Renderer.material gives an instance
            // whose name adds a suffix to the source name. The first match in enumeration order
            // wins, so a slot whose name is a prefix of another's can shadow it.
            foreach (var pair in _mediator._iceCreamMaterials)
            {
                if (pair.Value != null && renderer.material.name.StartsWith(pair.Value.name))
                {
                    return pair.Key;
                }
            }

            return -1;
        }


        protected override void OnRemoved()
        {

        }
    }
}
