/*
 * Binds a prefab hierarchy with four brand boards, each holding a text option, and a two-board
 * judge panel, then drives its input, text and animations. InitFinder resolves every child by a
 * fixed path relative to the widget's transform and caches its components. Initialize then wires
 * pointer clicks on the brands, options and judge boards, except when the UnitTestingProxy reports
 * an AR entry. Each click is resolved to an index from 1 to 4, or to a judge result, and sent as a
 * facade notification with a world-space point from GetWorldClickPosition. The other public
 * methods are called from outside: index accessors map 1 to 4 onto the numbered fields, coroutines
 * scale, fade or hide boards, and DOTween sequences are linked to the objects they animate.
 */
using UnityEngine;
using UnityEngine.UI;
using ILRuntime.Redstone.UGUIProxies;
using System.Collections;
using System;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using DG.Tweening;
using UnityEngine.EventSystems;

namespace Hotfix.ChineseCharacter.UnitTesting
{
    public class IceCreamMechineWidget : BaseWidget
    {
        /// <summary>
        /// Invoked with this widget at the end of both click handlers, after any notification has
        /// been sent; the null-conditional call turns a null value into a no-op.
        /// </summary>
        private Action<IceCreamMechineWidget> _clickCallback;
        
        public const string AB = "unittestingicecreammechine.seg/prefab/icecreammechine.prefab";
        /// <summary>
        /// Root of the machine hierarchy; its position is tweened by IceCreamMechineMove and its
        /// Animator receives the "Produce" trigger.
        /// </summary>
        public GameObject Mechine { get; private set; }
        public Animator Mechine_Animator { get; private set; }

        /// <summary>
        /// Parent of the four brand boards; ShowJudgPanel hides it when the judge panel is shown.
        /// </summary>
        public GameObject Select { get; private set; }

        /// <summary>
        /// The numeric suffix of every Brand, Option and Click member matches the 1 to 4 index used
        /// by the accessor methods; OptionN and ClickN are children of BrandN.
        /// </summary>
        public GameObject Brand4 { get; private set; }
        public Button Brand4_Button { get; private set; }
        public GameObject Option4 { get; private set; }
        public TextMeshPro Option4_TextMeshPro { get; private set; }

        public GameObject Click4 { get; private set; }
        public CapsuleCollider Click4_CapsuleCollider { get; private set; }
        public GameObject Brand3 { get; private set; }
        public Button Brand3_Button { get; private set; }
        public GameObject Option3 { get; private set; }
        public TextMeshPro Option3_TextMeshPro { get; private set; }

        public GameObject Click3 { get; private set; }
        public CapsuleCollider Click3_CapsuleCollider { get; private set; }
        public GameObject Brand2 { get; private set; }
        public Button Brand2_Button { get; private set; }
        public GameObject Option2 { get; private set; }
        public TextMeshPro Option2_TextMeshPro { get; private set; }

        public GameObject Click2 { get; private set; }
        public CapsuleCollider Click2_CapsuleCollider { get; private set; }
        public GameObject Brand1 { get; private set; }
        public Button Brand1_Button { get; private set; }
        public GameObject Option1 { get; private set; }
        public TextMeshPro Option1_TextMeshPro { get; private set; }

        public GameObject Click1 { get; private set; }
        public CapsuleCollider Click1_CapsuleCollider { get; private set; }
        /// <summary>
        /// Container of the two judge boards; OnClickJudgeItem treats a hit on JudgeBrand1 as true
        /// and a hit on JudgeBrand2 as false.
        /// </summary>
        public GameObject Judge { get; private set; }
        public GameObject JudgeBrand1 { get; private set; }
        public GameObject Zheng_que { get; private set; }
        public SpriteRenderer Zheng_que_SpriteRenderer { get; private set; }
        public GameObject JudgeBrand2 { get; private set; }
        public GameObject Cuo_wu { get; private set; }
        public SpriteRenderer Cuo_wu_SpriteRenderer { get; private set; }

        public IceCreamMechineWidget(Transform transform) : base(transform)
        {
        }

        protected IceCreamMechineWidget(Transform transform, object parent) : base(transform, parent)
        {
        }
        
        /// <summary>
        /// Index values outside 1 to 4 match no case, so the call changes nothing; for example,
        /// SetOptionText(2, "x") writes only Option2's text.
        /// </summary>
        public void SetOptionText(int optionIndex, string text)
        {
            switch (optionIndex)
            {
                case 1:
                    Option1_TextMeshPro.text = text;
                    break;
                case 2:
                    Option2_TextMeshPro.text = text;
                    break;
                case 3:
                    Option3_TextMeshPro.text = text;
                    break;
                case 4:
                    Option4_TextMeshPro.text = text;
                    break;
            }
        }
        
        /// <summary>
        /// Returns null for any index outside 1 to 4, so callers must check the result before using
        /// it.
        /// </summary>
        public TextMeshPro GetOptionTextComponent(int optionIndex)
        {
            switch (optionIndex)
            {
                case 1:
                    return Option1_TextMeshPro;
                case 2:
                    return Option2_TextMeshPro;
                case 3:
                    return Option3_TextMeshPro;
                case 4:
                    return Option4_TextMeshPro;
                default:
                    return null;
            }
        }

        /// <summary>
        /// Returns null outside 1 to 4; ScaleInNewOptions, HideAllWrongOptionsExcept and
        /// ShowAllBrands loop over 1 to 4 through this method and null-check each result.
        /// </summary>
        public GameObject GetBrandObject(int index)
        {
            switch (index)
            {
                case 1:
                    return Brand1;
                case 2:
                    return Brand2;
                case 3:
                    return Brand3;
                case 4:
                    return Brand4;
                default:
                    return null;
            }
        }

        /// <summary>
        /// Returns string.Empty rather than null for an index outside 1 to 4, so a caller can
        /// compare the result without a null check.
        /// </summary>
        public string GetOptionText(int optionIndex)
        {
            switch (optionIndex)
            {
                case 1:
                    return Option1_TextMeshPro.text;
                case 2:
                    return Option2_TextMeshPro.text;
                case 3:
                    return Option3_TextMeshPro.text;
                case 4:
                    return Option4_TextMeshPro.text;
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Calls GetComponent on every call instead of caching; yields null both for an
        /// out-of-range index and for a board that has no Renderer.
        /// </summary>
        public Renderer GetBrandRenderer(int brandIndex)
        {
            switch (brandIndex)
            {
                case 1:
                    return Brand1.GetComponent<Renderer>();
                case 2:
                    return Brand2.GetComponent<Renderer>();
                case 3:
                    return Brand3.GetComponent<Renderer>();
                case 4:
                    return Brand4.GetComponent<Renderer>();
                default:
                    return null;
            }
        }

        /// <summary>
        /// The null-conditional access makes an unset text component yield null instead of
        /// throwing.
        /// </summary>
        public Transform GetOptionTransform(int optionIndex)
        {
            switch (optionIndex)
            {
                case 1:
                    return Option1_TextMeshPro?.transform;
                case 2:
                    return Option2_TextMeshPro?.transform;
                case 3:
                    return Option3_TextMeshPro?.transform;
                case 4:
                    return Option4_TextMeshPro?.transform;
                default:
                    return null;
            }
        }
        
        /// <summary>
        /// Relies on InitFinder having already assigned the boards it dereferences. In AR mode no
        /// handlers are attached here at all. A brand and its option share OnClickItem, which tells
        /// them apart by the object the raycast hit.
        /// </summary>
        protected override void Initialize()
        {
            // The proxy is looked up by its string name, so that name must match the one the proxy
            // is registered under.
            bool isAR = AppCore.Facade.GetProxy<UnitTestingProxy>("UnitTestingProxy").CheckIsAREnter();
            if (!isAR)
            {
                Brand1.HandleUGUIEvent(new UGUIEventHandleData(UGUIEventName.OnPointerClick, OnClickItem));
                Option1.HandleUGUIEvent(new UGUIEventHandleData(UGUIEventName.OnPointerClick, OnClickItem));
                Brand2.HandleUGUIEvent(new UGUIEventHandleData(UGUIEventName.OnPointerClick, OnClickItem));
                Option2.HandleUGUIEvent(new UGUIEventHandleData(UGUIEventName.OnPointerClick, OnClickItem));
                Brand3.HandleUGUIEvent(new UGUIEventHandleData(UGUIEventName.OnPointerClick, OnClickItem));
                Option3.HandleUGUIEvent(new UGUIEventHandleData(UGUIEventName.OnPointerClick, OnClickItem));
                Brand4.HandleUGUIEvent(new UGUIEventHandleData(UGUIEventName.OnPointerClick, OnClickItem));
                Option4.HandleUGUIEvent(new UGUIEventHandleData(UGUIEventName.OnPointerClick, OnClickItem));
                JudgeBrand1.HandleUGUIEvent(new UGUIEventHandleData(UGUIEventName.OnPointerClick, OnClickJudgeItem));
                JudgeBrand2.HandleUGUIEvent(new UGUIEventHandleData(UGUIEventName.OnPointerClick, OnClickJudgeItem));
            }
        }
        
        /// <summary>
        /// Starts from optionResult 1 and isTrue false. A hit on JudgeBrand1 gives (true, 1), a hit
        /// on JudgeBrand2 gives (false, 2), and any other hit object, such as a child sprite, gives
        /// (false, 1). The notification is sent in every case.
        /// </summary>
        public void OnClickJudgeItem(PointerEventData eventData)
        {
            // The raycast target is the object actually hit, which can be a child of the board the
            // handler is registered on, so only an exact match with a cached board counts.
            GameObject pressedObject = eventData.pointerCurrentRaycast.gameObject;
            Vector3 worldPosition = GetWorldClickPosition(eventData);
            
            int optionResult = 1;
            
            bool isTrue = false;
            if (pressedObject == JudgeBrand1)
            {
                isTrue = true;
            }

            if (pressedObject == JudgeBrand2)
            {
                isTrue = false;
                optionResult = 2;
            }
            
            AppCore.Facade.SendNotification("unittestingicecreammechinecmds_click_judge_option", isTrue, worldPosition, optionResult);
            _clickCallback?.Invoke(this);
        }

        /// <summary>
        /// Maps the hit object to a board index. A click on Option3 gives 3. A hit on any other
        /// child, such as Click3, leaves the index at 0, so no notification is sent, but the
        /// callback still runs.
        /// </summary>
        public void OnClickItem(PointerEventData eventData)
        {
            GameObject pressedObject = eventData.pointerCurrentRaycast.gameObject;
            Vector3 worldPosition = GetWorldClickPosition(eventData);
            
            int optionIndex = 0;
            
            if (pressedObject == Brand1 || pressedObject == Option1)
                optionIndex = 1;
            else if (pressedObject == Brand2 || pressedObject == Option2)
                optionIndex = 2;
            else if (pressedObject == Brand3 || pressedObject == Option3)
                optionIndex = 3;
            else if (pressedObject == Brand4 || pressedObject == Option4)
                optionIndex = 4;
            
            if (optionIndex > 0)
                AppCore.Facade.SendNotification("unittestingicecreammechinecmds_click_option", optionIndex, worldPosition);
            
            _clickCallback?.Invoke(this);
        }
        
        /// <summary>
        /// Casts a ray from Camera.main through the pointer's screen position and intersects it
        /// with the plane z = 0, whose normal is Vector3.forward. With a camera at z = -10 looking
        /// down +z, a centre click gives distance 10 and a point with z = 0. Plane.Raycast returns
        /// false when the ray is parallel to the plane or points away from it. In that case the
        /// point is placed one unit beyond the near clip plane along that screen position.
        /// </summary>
        private Vector3 GetWorldClickPosition(PointerEventData eventData)
        {
            // Camera.main requires an enabled camera tagged MainCamera; both this line and the
            // fallback depend on it.
            Ray ray = Camera.main.ScreenPointToRay(eventData.position);
            
            float distance;
            Plane plane = new Plane(Vector3.forward, Vector3.zero);
            
            if (plane.Raycast(ray, out distance))
            {
                return ray.GetPoint(distance);
            }
            
            // 如果射线检测失败，使用默认投影距离
            return Camera.main.ScreenToWorldPoint(new Vector3(
                eventData.position.x, 
                eventData.position.y, 
                Camera.main.nearClipPlane + 1f));
        }

        /// <summary>
        /// Runs only when a caller drives it with StartCoroutine, and onComplete fires only if it
        /// reaches its end. It first reactivates all four boards at unit scale. It then animates
        /// each option text from half size and alpha 0 back to its stored scale and full alpha over
        /// 0.3 seconds of frame time. For example, with frames of 0.1 seconds, t goes 0.33, 0.67,
        /// 1.0 across three frames.
        /// </summary>
        public IEnumerator ScaleInNewOptions(Action onComplete = null)
        {
            // 显示所有选项
            for (int i = 1; i <= 4; i++)
            {
                GameObject brand = GetBrandObject(i);
                if (brand != null)
                {
                    brand.SetActive(true);
                    brand.transform.localScale = Vector3.one;
                }
            }
            
            // 获取文本组件列表
            var optionTexts = new List<TextMeshPro> {
                Option1_TextMeshPro, Option2_TextMeshPro, 
                Option3_TextMeshPro, Option4_TextMeshPro
            };
            
            // 存储原始缩放
            var originalScales = optionTexts.Select(t => t.transform.localScale).ToList();
            
            // 将所有文字缩小一半
            foreach (var text in optionTexts)
            {
                if (text != null)
                {
                    text.transform.localScale = originalScales[0] * 0.5f;
                    // 初始透明
                    var textColor = text.color;
                    textColor.a = 0f;
                    text.color = textColor;
                }
            }
            
            // 缩放与淡入动画
            float duration = 0.3f;
            // Time.deltaTime accumulates real frame time, so the number of frames depends on the
            // frame rate rather than being fixed.
            float elapsed = 0f;
            
            // 进行缩放动画
            while (elapsed < duration)
            {
                elapsed += Time.deltaTime;
                // On the last frame t can exceed 1, but Vector3.Lerp and Mathf.Lerp clamp t to [0,
                // 1], so values never overshoot their targets.
                float t = elapsed / duration;
                for (var i = 0; i < optionTexts.Count; i++)
                {
                    if (optionTexts[i] != null)
                    {
                        // 使用Lerp平滑过渡
                        optionTexts[i].transform.localScale = Vector3.Lerp(
                            originalScales[i] * 0.5f, 
                            originalScales[i], 
                            t);
                        
                        // 透明度动画
                        var textColor = optionTexts[i].color;
                        textColor.a = Mathf.Lerp(0f, 1f, t);
                        optionTexts[i].color = textColor;
                    }
                }
                // Yielding null resumes the loop on the next frame, which spreads the animation
                // across frames.
                yield return null;
            }
            
            // 确保最终状态正确
            for (var i = 0; i < optionTexts.Count; i++)
            {
                if (optionTexts[i] != null)
                {
                    optionTexts[i].transform.localScale = originalScales[i];
                    var textColor = optionTexts[i].color;
                    textColor.a = 1f;
                    optionTexts[i].color = textColor;
                }
            }
            
            // 完成回调
            onComplete?.Invoke();
        }
        
        /// <summary>
        /// Plays the voice clip, then gives each active board a 0.6-second sequence of two pulses
        /// up to scale 1.1 and back to 1. activeSelf checks only the board's own flag, so boards
        /// under an inactive parent still receive the tween.
        /// </summary>
        public void PlayIdlePrompt()
        {
            Audio.Voice.Play("unittestingicecreammechine.seg/audio/vcs06004.ogg", false);
            var brands = new List<GameObject> {
                Brand1, Brand2, Brand3, Brand4
            };

            foreach (var brand in brands)
            {
                if (brand != null && brand.activeSelf)
                {
                    var sequence = DOTween.Sequence();
                    
                    // 轻微放大缩小两次的提示动画
                    sequence.Append(brand.transform.DOScale(new Vector3(1.1f, 1.1f,1.1f), 0.15f).SetEase(Ease.OutQuad));
                    sequence.Append(brand.transform.DOScale(Vector3.one,0.15f).SetEase(Ease.InQuad));
                    sequence.Append(brand.transform.DOScale(new Vector3(1.1f, 1.1f,1.1f), 0.15f).SetEase(Ease.OutQuad));
                    sequence.Append(brand.transform.DOScale(Vector3.one,0.15f).SetEase(Ease.InQuad));
                    
                    // Links the sequence to the board so that DOTween kills it when the board's
                    // GameObject is destroyed.
                    sequence.SetLink(brand);
                }
            }
        }

        /// <summary>
        /// Only swaps which panel is active; the scale and visibility of the judge boards are
        /// restored separately by ResetJudgeBrands.
        /// </summary>
        public void ShowJudgPanel()
        {
            Select.SetActive(false);
            Judge.SetActive(true);
        }
        
        /// <summary>
        /// Captures each text's current alpha so the fade starts from wherever it is now. For
        /// example, a text at alpha 0.6 reaches 0.3 when t = 0.5. Like ScaleInNewOptions, it must
        /// be run as a coroutine for onComplete to fire.
        /// </summary>
        public IEnumerator FadeOutOptions(Action onComplete = null)
        {
            // 存储文本组件
            List<TextMeshPro> optionTexts = new List<TextMeshPro> {
                Option1_TextMeshPro, Option2_TextMeshPro,
                Option3_TextMeshPro, Option4_TextMeshPro
            };
            
            // 获取原始透明度
            var originalAlphas = optionTexts.Select(t => t.color.a).ToList();
            
            // 逐渐变为完全透明
            float duration = 0.3f;
            float elapsed = 0f;
            
            // Driven by the same frame-time loop as the scale-in, so Mathf.Lerp clamping keeps
            // alpha inside the range between the start value and 0.
            while (elapsed < duration)
            {
                elapsed += Time.deltaTime;
                float t = elapsed / duration;
                
                for (int i = 0; i < optionTexts.Count; i++)
                {
                    if (optionTexts[i] != null)
                    {
                        Color textColor = optionTexts[i].color;
                        textColor.a = Mathf.Lerp(originalAlphas[i], 0f, t);
                        optionTexts[i].color = textColor;
                    }
                }
                
                yield return null;
            }

            // 确保完全透明
            foreach (var text in optionTexts)
            {
                if (text != null)
                {
                    Color textColor = text.color;
                    // Rebuilds the colour with alpha 0, keeping RGB, so the end state does not
                    // depend on the last frame's t.
                    text.color = new Color(textColor.r, textColor.g, textColor.b, 0f);
                }
            }
            
            // 完成回调
            onComplete?.Invoke();
        }
        
        /// <summary>
        /// Restores only the active flag and unit scale, not the material colour, of each judge
        /// board; each board is null-checked on its own.
        /// </summary>
        public void ResetJudgeBrands()
        {
            // 确保判断题的牌子可见且大小正常
            if (JudgeBrand1 != null)
            {
                JudgeBrand1.SetActive(true);
                JudgeBrand1.transform.localScale = Vector3.one;
            }
            
            if (JudgeBrand2 != null)
            {
                JudgeBrand2.SetActive(true);
                JudgeBrand2.transform.localScale = Vector3.one;
            }
        }
        
        /// <summary>
        /// Hides the boards one after another, because each yield waits for the previous
        /// HideWrongBrand to finish. With a correct index of 2, boards 1, 3 and 4 are hidden in
        /// that order. An index outside 1 to 4 hides all four.
        /// </summary>
        public IEnumerator HideAllWrongOptionsExcept(int correctOptionIndex)
        {
            for (int i = 1; i <= 4; i++)
            {
                if (i != correctOptionIndex)
                {
                    GameObject wrongBrand = GetBrandObject(i);

                    yield return HideWrongBrand(wrongBrand);
                }
            }
        }
        
        /// <summary>
        /// Plays the sound and starts the shake only when target is non-null. DOShakePosition moves
        /// the transform around its current position during the shake, and the link kills the
        /// sequence if the target is destroyed.
        /// </summary>
        public void ApplyShakeEffect(GameObject target)
        {
            if (target != null)
            {
                Audio.Sound.Play("unittestingicecreammechine.seg/audio/sfxcgcs114.ogg", false);
                // 创建震动效果序列
                Sequence sequence = DOTween.Sequence();
                
                // 震动动画 - 轻微震动
                sequence.Append(target.transform.DOShakePosition(
                    0.3f,           // 持续时间
                    0.1f,           // 震动强度
                    20,             // 震动频率
                    90,             // 随机性
                    false,          // 是否吸附整数值
                    false           // 是否淡出
                ));
                sequence.SetLink(target); // 绑定到物体生命周期
            }
        }
        
        /// <summary>
        /// Accessing .material gives this renderer its own material instance, so the fade leaves
        /// other boards that share the source material untouched. Both tweens are joined at the
        /// start of the sequence. The coroutine resumes only after WaitForCompletion.
        /// </summary>
        public IEnumerator HideWrongBrand(GameObject wrongBrand)
        {
            if (wrongBrand != null)
            {
                // 直接获取material实例化版本（而非共享材质）
                Material individualMaterial = (wrongBrand.GetComponent<Renderer>())?.material;
                // The colour is saved before the fade and is only used when the material exposes
                // _Color; the white fallback is never written back.
                Color originalColor = individualMaterial != null && individualMaterial.HasProperty("_Color") ? individualMaterial.color : Color.white;
                
                // 创建Sequence动画序列
                Sequence seq = DOTween.Sequence();
            
                // 添加缩小动画
                seq.Join(wrongBrand.transform.DOScale(Vector3.zero, 0.4f)
                    .SetDelay(0.5f)
                    .SetEase(Ease.InBack)
                );
            
                // 如果存在实例化的材质，添加渐变消失动画
                if (individualMaterial != null && individualMaterial.HasProperty("_Color"))
                {
                    // DOFade animates the alpha of the material's main colour, so it runs only
                    // when that colour property exists.
                    seq.Join(individualMaterial.DOFade(0, 0.4f)
                        .SetEase(Ease.InQuad)
                    );
                }
            
                // 设置完成回调和生命周期绑定
                seq.OnComplete(() => {
                        // 隐藏物体
                        wrongBrand.SetActive(false);
                        // Restores the saved colour after the board has been deactivated, so a
                        // later ShowAllBrands shows it opaque again rather than faded.
                        if (individualMaterial != null && individualMaterial.HasProperty("_Color"))
                            individualMaterial.color = originalColor;
                    })
                    .SetLink(wrongBrand);
                
                // 等待动画完成
                yield return seq.WaitForCompletion();
            }
        }
        
        // 恢复所有选项
        public void ShowAllBrands()
        {
            // Reverses HideWrongBrand's scale-to-zero and deactivation for all four boards,
            // matching the first step of ScaleInNewOptions.
            for (int i = 1; i <= 4; i++)
            {
                GameObject brand = GetBrandObject(i);
                if (brand != null)
                {
                    brand.SetActive(true);
                    brand.transform.localScale = Vector3.one;
                }
            }
        }

        /// <summary>
        /// Setting the trigger only has an effect if the machine's Animator controller defines a
        /// "Produce" trigger parameter.
        /// </summary>
        public void PlayProduceAnimation()
        {
            Audio.Sound.Play("unittestingicecreammechine.seg/audio/sfxcgcs110.ogg", false);
            Mechine_Animator.SetTrigger("Produce");
        }
        
        /// <summary>
        /// Keeps the machine's current world x and z and tweens y to 9.6 over 1.5 seconds with an
        /// OutQuad ease. The caller's onComplete runs through the tween's OnComplete.
        /// </summary>
        public void IceCreamMechineMove(Action onComplete)
        {
            Vector3 targetPosition = Mechine.transform.position;
            targetPosition.y = 9.6f;

            Mechine.transform.DOMove(targetPosition, 1.5f)
                .SetEase(Ease.OutQuad)
                .SetLink(Mechine)
                .OnComplete(() =>
                {
                    onComplete?.Invoke();
                });
        }
        
        /// <summary>
        /// Calls the base lookup first, then finds each object by its path under this widget's
        /// transform and reads its component at once. An object therefore has to be found before
        /// the GetComponent call that follows it, and a path that finds nothing fails here, during
        /// setup.
        /// </summary>
        protected override void InitFinder()
        {
            base.InitFinder();
            Mechine = BaseView.FindObject("汉字@冰淇淋机_冰淇淋测试_NOani_0", transform);
            // The Animator is read from the root object found on the line above, which is the
            // target of PlayProduceAnimation.
            Mechine_Animator = Mechine.GetComponent<Animator>();
            Select = BaseView.FindObject("汉字@冰淇淋机_冰淇淋测试_NOani_0/冰淇淋000/冰淇淋001/冰淇淋002/选字", transform);
            Brand4 = BaseView.FindObject("汉字@冰淇淋机_冰淇淋测试_NOani_0/冰淇淋000/冰淇淋001/冰淇淋002/选字/汉字主版本_测试_冰淇淋机_牌子04", transform);
            Brand4_Button = Brand4.GetComponent<Button>();
            Option4 = BaseView.FindObject("汉字@冰淇淋机_冰淇淋测试_NOani_0/冰淇淋000/冰淇淋001/冰淇淋002/选字/汉字主版本_测试_冰淇淋机_牌子04/Option4", transform);
            Option4_TextMeshPro = Option4.GetComponent<TextMeshPro>();
            Click4 = BaseView.FindObject("汉字@冰淇淋机_冰淇淋测试_NOani_0/冰淇淋000/冰淇淋001/冰淇淋002/选字/汉字主版本_测试_冰淇淋机_牌子04/Click4", transform);
            Click4_CapsuleCollider = Click4.GetComponent<CapsuleCollider>();
            Brand3 = BaseView.FindObject("汉字@冰淇淋机_冰淇淋测试_NOani_0/冰淇淋000/冰淇淋001/冰淇淋002/选字/汉字主版本_测试_冰淇淋机_牌子03", transform);
            Brand3_Button = Brand3.GetComponent<Button>();
            Option3 = BaseView.FindObject("汉字@冰淇淋机_冰淇淋测试_NOani_0/冰淇淋000/冰淇淋001/冰淇淋002/选字/汉字主版本_测试_冰淇淋机_牌子03/Option3", transform);
            Option3_TextMeshPro = Option3.GetComponent<TextMeshPro>();
            Click3 = BaseView.FindObject("汉字@冰淇淋机_冰淇淋测试_NOani_0/冰淇淋000/冰淇淋001/冰淇淋002/选字/汉字主版本_测试_冰淇淋机_牌子03/Click3", transform);
            Click3_CapsuleCollider = Click3.GetComponent<CapsuleCollider>();
            Brand2 = BaseView.FindObject("汉字@冰淇淋机_冰淇淋测试_NOani_0/冰淇淋000/冰淇淋001/冰淇淋002/选字/汉字主版本_测试_冰淇淋机_牌子02 ", transform);
            Brand2_Button = Brand2.GetComponent<Button>();
            Option2 = BaseView.FindObject("汉字@冰淇淋机_冰淇淋测试_NOani_0/冰淇淋000/冰淇淋001/冰淇淋002/选字/汉字主版本_测试_冰淇淋机_牌子02 /Option2", transform);
            Option2_TextMeshPro = Option2.GetComponent<TextMeshPro>();
            Click2 = BaseView.FindObject("汉字@冰淇淋机_冰淇淋测试_NOani_0/冰淇淋000/冰淇淋001/冰淇淋002/选字/汉字主版本_测试_冰淇淋机_牌子02 /Click2", transform);
            Click2_CapsuleCollider = Click2.GetComponent<CapsuleCollider>();
            Brand1 = BaseView.FindObject("汉字@冰淇淋机_冰淇淋测试_NOani_0/冰淇淋000/冰淇淋001/冰淇淋002/选字/汉字主版本_测试_冰淇淋机_牌子01", transform);
            Brand1_Button = Brand1.GetComponent<Button>();
            Option1 = BaseView.FindObject("汉字@冰淇淋机_冰淇淋测试_NOani_0/冰淇淋000/冰淇淋001/冰淇淋002/选字/汉字主版本_测试_冰淇淋机_牌子01/Option1", transform);
            Option1_TextMeshPro = Option1.GetComponent<TextMeshPro>();
            Click1 = BaseView.FindObject("汉字@冰淇淋机_冰淇淋测试_NOani_0/冰淇淋000/冰淇淋001/冰淇淋002/选字/汉字主版本_测试_冰淇淋机_牌子01/Click1", transform);
            Click1_CapsuleCollider = Click1.GetComponent<CapsuleCollider>();
            // The judge panel and its two boards are resolved here, along with one SpriteRenderer
            // child under each board.
            Judge = BaseView.FindObject("汉字@冰淇淋机_冰淇淋测试_NOani_0/冰淇淋000/冰淇淋001/冰淇淋002/判断题", transform);
            JudgeBrand1 = BaseView.FindObject("汉字@冰淇淋机_冰淇淋测试_NOani_0/冰淇淋000/冰淇淋001/冰淇淋002/判断题/汉字主版本_测试_冰淇淋机_判断题牌子01", transform);
            Zheng_que = BaseView.FindObject("汉字@冰淇淋机_冰淇淋测试_NOani_0/冰淇淋000/冰淇淋001/冰淇淋002/判断题/汉字主版本_测试_冰淇淋机_判断题牌子01/正确", transform);
            Zheng_que_SpriteRenderer = Zheng_que.GetComponent<SpriteRenderer>();
            JudgeBrand2 = BaseView.FindObject("汉字@冰淇淋机_冰淇淋测试_NOani_0/冰淇淋000/冰淇淋001/冰淇淋002/判断题/汉字主版本_测试_冰淇淋机_判断题牌子02", transform);
            Cuo_wu = BaseView.FindObject("汉字@冰淇淋机_冰淇淋测试_NOani_0/冰淇淋000/冰淇淋001/冰淇淋002/判断题/汉字主版本_测试_冰淇淋机_判断题牌子02/错误", transform);
            Cuo_wu_SpriteRenderer = Cuo_wu.GetComponent<SpriteRenderer>();
        }
    }
}
