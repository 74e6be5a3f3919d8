/*
 * Runs one caterpillar through its growth stages as it is fed leaves, then turns it into a cocoon
 * and a butterfly. SetData gathers the stage animators, renderers, eat positions and character
 * effects, and InitCaterpillar loads the queue of wanted leaves and shows the first stage. Each
 * round, ShowThinkBox shows the leaf at the head of the queue and enables the collider. EatChange
 * removes that leaf, plays the eat and character effects, and after a delay either moves
 * statusType to the next stage or, once it reaches the length of caterpillarAnims, switches to the
 * cocoon and sets isFeedOver. ChangeButterFly, ButterflyMovePath and HideButterfly then play the
 * ending. statusType is cast to int to index caterpillarAnims, allEatPos and eatEf; _curStatusTf
 * and _curStatusAnim follow whichever model is currently shown.
 */
using System.Collections.Generic;
using Babybus.Evo.RemoteControl;
using DG.Tweening;
using UnityEngine;
using XPI;
using static XPI.Res;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x7247
{
    /// <summary>
    /// One caterpillar in the 0x7247 interaction; the widget drives it through SetData,
    /// InitCaterpillar and then repeated ShowThinkBox and EatChange calls.
    /// </summary>
    public class PieceCaterpillarItem : BaseWidgetWithSObject
    {
        /// <summary>
        /// Set to the head leaf's type only when the think box finishes showing, and put back to
        /// None after each eat; PlayCharacterEFandAudio does nothing while it is None.
        /// </summary>
        public PianLeafType wantLeafType = PianLeafType.None;

        public PianStatusType statusType;

        public PieceThinkBoxItem thinkBoxItem;
        /// <summary>
        /// Queue of wanted leaves: index 0 is the leaf currently wanted, and the last entry chooses
        /// which butterfly appears at the end.
        /// </summary>
        public List<PieceLeafItem> wantEatLeafList = new();

        public Animator[] caterpillarAnims;
        public Animator CocoonAnim { get; private set; }
        public Renderer CocoonRender { get; private set; }

        public Transform ButterflyParent { get; private set; }
        public Transform FlyPathParent { get; private set; }
        public Transform EatPos { get; private set; }

        private Transform _butterfly;

        /// <summary>
        /// Body and eye renderers of the second and third stage models; a texture passed to
        /// ResetCaterpiller is applied to all of them through mat.
        /// </summary>
        public List<Renderer> caterpillarRender;

        /// <summary>
        /// A new material built from the first renderer's material, so texture changes affect only
        /// this item's renderers.
        /// </summary>
        public Material mat;

        private Transform _curStatusTf;
        private Animator _curStatusAnim;
        private Collider _collider;

        /// <summary>
        /// Holds one eat position per caterpillar stage; ResetCaterpiller picks the entry at
        /// statusType.
        /// </summary>
        public Transform[] allEatPos;
        /// <summary>
        /// Becomes true when the cocoon appears; after that EatChange returns at once.
        /// </summary>
        public bool isFeedOver;
        /// <summary>
        /// Lets the first ShowThinkBox leave the think box where it is, while each later call
        /// raises it.
        /// </summary>
        private bool _isFirstFeedOver;

        public GameObject UpLevelEF1 { get; private set; }
        public GameObject UpLevelEF2 { get; private set; }
        public GameObject ChangeCocoonEF { get; private set; }
        public GameObject ChangeButterflyEF { get; private set; }

        public GameObject[] eatEf;
        public Transform ChineseEF { get; private set; }

        private Interaction_0x7247_Widget _widget;

        /// <summary>
        /// Reads ChineseEF and ButterflyParent, so the InitFinder lookups must already have run.
        /// index selects one of the widget's three eat-position sets.
        /// </summary>
        public PieceCaterpillarItem SetData(Interaction_0x7247_Widget widget, int index, string word)
        {
            _widget = widget;

            caterpillarAnims = new[]
            {
                BaseView.FindObject("汉字新字教学@初级毛毛虫_NOani_0", transform).GetComponent<Animator>(),
                BaseView.FindObject("汉字新字教学@二级毛毛虫_NOani_0", transform).GetComponent<Animator>(),
                BaseView.FindObject("汉字新字教学@三级毛毛虫_NOani_0", transform).GetComponent<Animator>()
            };

            caterpillarRender = new List<Renderer>
            {
                BaseView.FindObject("汉字新字教学@二级毛毛虫_NOani_0/35课-毛毛虫-二级", transform)
                    .GetComponent<SkinnedMeshRenderer>(),
                BaseView.FindObject("汉字新字教学@二级毛毛虫_NOani_0/35课-毛毛虫-二级-右眼", transform)
                    .GetComponent<SkinnedMeshRenderer>(),
                BaseView.FindObject("汉字新字教学@二级毛毛虫_NOani_0/35课-毛毛虫-二级-左眼", transform)
                    .GetComponent<SkinnedMeshRenderer>(),
                BaseView.FindObject("汉字新字教学@三级毛毛虫_NOani_0/35课-毛毛虫-三级", transform)
                    .GetComponent<SkinnedMeshRenderer>(),
                BaseView.FindObject("汉字新字教学@三级毛毛虫_NOani_0/35课-毛毛虫-三级-右眼", transform)
                    .GetComponent<SkinnedMeshRenderer>(),
                BaseView.FindObject("汉字新字教学@三级毛毛虫_NOani_0/35课-毛毛虫-三级-左眼", transform)
                    .GetComponent<SkinnedMeshRenderer>()
            };

            // Only 1, 2 and 3 are handled; any other index leaves allEatPos as it was.
            switch (index)
            {
                case 1:
                    allEatPos = new[]
                    {
                        widget.PieAllEatPos0.transform,
                        widget.PieAllEatPos1.transform,
                        widget.PieAllEatPos2.transform
                    };
                    break;
                case 2:
                    allEatPos = new[]
                    {
                        widget.PieAllEatPos0_Clone.transform,
                        widget.PieAllEatPos1_Clone.transform,
                        widget.PieAllEatPos2_Clone.transform
                    };
                    break;
                case 3:
                    allEatPos = new[]
                    {
                        widget.PieAllEatPos0_Clone_Clone.transform,
                        widget.PieAllEatPos1_Clone_Clone.transform,
                        widget.PieAllEatPos2_Clone_Clone.transform
                    };
                    break;
            }

            // Kept in the same order as caterpillarAnims, so ShowEatEf can index it by statusType.
            eatEf = new[]
            {
                BaseView.FindObject(
                    "汉字新字教学@初级毛毛虫_NOani_0/35课-毛毛虫-幼虫_1/35课-毛毛虫-幼虫_2/35课-毛毛虫-幼虫_3/Point001/35课-毛毛虫-幼虫_29/35课-毛毛虫-幼虫_4/35课-毛毛虫-幼虫_5/35课-毛毛虫-幼虫_11/35课-毛毛虫-幼虫_12/吃树叶特效_初",
                    transform).gameObject,
                BaseView.FindObject(
                    "汉字新字教学@二级毛毛虫_NOani_0/35课-毛毛虫-二级/35课-毛毛虫-二级_1/35课-毛毛虫-二级_2/35课-毛毛虫-二级_3/35课-毛毛虫-二级_4/35课-毛毛虫-二级_5/35课-毛毛虫-二级_6/35课-毛毛虫-二级_7/35课-毛毛虫-二级_25/35课-毛毛虫-二级_26/吃树叶特效",
                    transform).gameObject,
                BaseView.FindObject(
                    "汉字新字教学@三级毛毛虫_NOani_0/35课-毛毛虫-三级_1/35课-毛毛虫-三级_2/35课-毛毛虫-三级_3/35课-毛毛虫-三级_4/35课-毛毛虫-三级_5/35课-毛毛虫-三级_6/35课-毛毛虫-三级_26/吃树叶特效",
                    transform).gameObject
            };

            // Builds five copies of the character under ChineseEF children 0 to 4, each with a
            // different face colour; PlayCharacterEFandAudio later picks one child by leaf type.
            LoadCharacter(word, ChineseEF.GetChild(0), "#40B7E1");
            LoadCharacter(word, ChineseEF.GetChild(1), "#55A738");
            LoadCharacter(word, ChineseEF.GetChild(2), "#FDD452");
            LoadCharacter(word, ChineseEF.GetChild(3), "#FB8E39");
            LoadCharacter(word, ChineseEF.GetChild(4), "#CF4E3E");
            mat = new Material(caterpillarRender[0].material);
            // Hides every butterfly; SetLastButterfly chooses which one ChangeButterFly shows
            // later.
            for (var i = 0; i < ButterflyParent.childCount; i++)
            {
                ButterflyParent.GetChild(i).gameObject.SetActive(false);
            }

            ShowUpLevelEf(false, PianStatusType.初级);
            // Sends index and this item with the notification; thinkBoxItem, which ShowThinkBox
            // and EatChange use, is not assigned anywhere else in this file.
            AppCore.Facade.SendNotification("z_0x7247cmds_get_think_box", index, this);
            return this;
        }

        /// <summary>
        /// Activates parent while the effect is created and coloured, then deactivates it so the
        /// character stays hidden until PlayCharacter toggles it. outname is an HTML colour string
        /// for the face; the outline is always white.
        /// </summary>
        private void LoadCharacter(string name, Transform parent, string outname)
        {
            parent.gameObject.SetActive(true);
            AppCore.Facade.SendNotification("scenecameracmds_enable_prop_camera");
            var effect = Object.Instantiate(
                AppCore.Res
                    .Load<GameObject>("_segment#interaction/prefab/charactereffect.prefab", ReleasePolicy.Scene)
                    .Result, parent);
            var widget = AddWidget<CharacterEffectWidget>(effect.transform);
            widget.GetCharacterEffect(name, CharacterEffectType.少位移字);
            var color2 = Color.white;
            var color3 = Color.white;
            ColorUtility.TryParseHtmlString(outname, out color2);
            ColorUtility.TryParseHtmlString("#FFFFFF", out color3);
            widget.SetFaceColor(color2);
            widget.SetOutLineColor(color3);
            parent.gameObject.SetActive(false);
        }

        /// <summary>
        /// Copies the given leaves so later RemoveAt calls do not change the caller's list. The
        /// list must not be empty, because SetLastButterfly reads its last element.
        /// </summary>
        public void InitCaterpillar(List<PieceLeafItem> eatLeafList)
        {
            wantEatLeafList.Clear();
            wantEatLeafList.AddRange(eatLeafList);
            SetLastButterfly();
            statusType = PianStatusType.初级;
            ResetCaterpiller();
        }

        /// <summary>
        /// The last queued leaf picks the butterfly child: 蓝色叶子 gives child 1, 翠绿色叶子 child 0, and
        /// any other type child 2. ButterflyParent therefore needs at least three children.
        /// </summary>
        private void SetLastButterfly()
        {
            switch (wantEatLeafList[^1].pianLeafType)
            {
                case PianLeafType.蓝色叶子:
                    _butterfly = ButterflyParent.GetChild(1).transform;
                    break;
                case PianLeafType.翠绿色叶子:
                    _butterfly = ButterflyParent.GetChild(0).transform;
                    break;
                default:
                    _butterfly = ButterflyParent.GetChild(2).transform;
                    break;
            }
        }

        /// <summary>
        /// Only acts once statusType has reached the length of caterpillarAnims. It shrinks every
        /// stage model away and grows the cocoon from zero to 1.3 over 0.6 s. The cocoon's animator
        /// stays disabled until ChangeButterFly turns it on.
        /// </summary>
        private void ResetCocoon()
        {
            if (statusType < (PianStatusType)caterpillarAnims.Length)
            {
                return;
            }

            for (var i = 0; i < caterpillarAnims.Length; i++)
            {
                CaterpillarDisappear(caterpillarAnims[i].transform);
            }

            CocoonAnim.gameObject.SetActive(true);
            _curStatusTf = CocoonAnim.transform;
            _curStatusTf.localScale = Vector3.zero;
            _curStatusTf.DOScale(1.3f, 0.6f).SetLink(_curStatusTf.gameObject);
            _curStatusAnim = _curStatusTf.GetComponent<Animator>();
            _curStatusAnim.enabled = false;
            Audio.Sound.Play("z_0x7247.seg/audio/sound/sfxcgxzpian11304.ogg");
            isFeedOver = true;
        }

        /// <summary>
        /// Scales the model to zero over 0.6 s and deactivates it when done; SetLink ties the tween
        /// to the GameObject's lifetime.
        /// </summary>
        private void CaterpillarDisappear(Transform tf)
        {
            tf.DOScale(0, 0.6f).OnComplete(delegate { tf.gameObject.SetActive(false); })
                .SetLink(tf.gameObject);
        }

        /// <summary>
        /// Shows only the model whose index equals statusType and hides the others, then takes that
        /// model's Animator, BoxCollider and eat position. For example, statusType 1 shows
        /// caterpillarAnims[1] and sets EatPos to allEatPos[1]. The collider stays off until
        /// ShowThinkBox's callback turns it on.
        /// </summary>
        private void ResetCaterpiller(Texture texture = null)
        {
            if (statusType >= (PianStatusType)caterpillarAnims.Length)
            {
                return;
            }

            for (var i = 0; i < caterpillarAnims.Length; i++)
            {
                if (statusType == (PianStatusType)i)
                {
                    caterpillarAnims[i].gameObject.SetActive(true);
                    _curStatusTf = caterpillarAnims[i].transform;
                }
                else
                {
                    caterpillarAnims[i].gameObject.SetActive(false);
                }
            }

            _curStatusAnim = _curStatusTf.GetComponent<Animator>();
            _collider = _curStatusTf.GetComponent<BoxCollider>();
            // Unity's bool test on an Object skips null; InitCaterpillar passes no texture, so the
            // first stage keeps its existing material.
            if (texture)
            {
                mat.SetTexture("_MainTex", texture);
                for (var i = 0; i < caterpillarRender.Count; i++)
                {
                    caterpillarRender[i].material = mat;
                }
            }

            EatPos = allEatPos[(int)statusType];
            _collider.enabled = false;
            SetBoolAnim(_curStatusAnim, "Idle");
        }

        /// <summary>
        /// Registers the head leaf with the widget's curWantLeafItem right away. wantLeafType and
        /// the collider are set only in the callback after the think box's 0.4 s show, so the
        /// caterpillar cannot be fed before then.
        /// </summary>
        public void ShowThinkBox(TweenCallback callback = null)
        {
            _widget.curWantLeafItem.Add(wantEatLeafList[0]);
            if (!_isFirstFeedOver)
            {
                _isFirstFeedOver = true;
            }
            else
            {
                // The offset adds up: the second call raises the box 15 units and the third call
                // 30 units above where it started.
                thinkBoxItem.transform.localPosition += Vector3.up * 15;
            }

            thinkBoxItem.ShowThinkContext(wantEatLeafList[0].transform.name);
            thinkBoxItem.ShowThinkBox(delegate
            {
                wantLeafType = wantEatLeafList[0].pianLeafType;
                if (_collider)
                {
                    _collider.enabled = true;
                }

                callback?.Invoke();
            }, 0.4f);
        }

        /// <summary>
        /// First the head leaf is removed from both the widget and the queue. Then the think box
        /// hides, the eat animation and effect play while still a caterpillar, and the character
        /// for the eaten leaf plays. After 3.3 s the stage advances.
        /// </summary>
        public void EatChange(Texture texture)
        {
            if (isFeedOver)
            {
                return;
            }

            _widget.curWantLeafItem.Remove(wantEatLeafList[0]);
            wantEatLeafList.RemoveAt(0);
            thinkBoxItem.HideThinkBox(0.2f);
            if (statusType < (PianStatusType)caterpillarAnims.Length)
            {
                ShowEatEf();
                SetBoolAnim(_curStatusAnim, "Eat");
            }

            Audio.Sound.Play("z_0x7247.seg/audio/sound/sfxcgxzpian11305.ogg");
            // Must come before wantLeafType is reset on the next line, because the call returns
            // early on None.
            PlayCharacterEFandAudio(wantLeafType);
            wantLeafType = PianLeafType.None;
            _widget.ShowOtherThinkBox(this);
            RefSObject.Invoke(delegate
            {
                // For example, going from stage index 2 to 3 equals caterpillarAnims.Length, so
                // the else branch builds the cocoon instead of another caterpillar.
                statusType += 1;
                if (statusType < (PianStatusType)caterpillarAnims.Length)
                {
                    Audio.Sound.Play("z_0x7247.seg/audio/sound/sfxcgxzpian11306.ogg");
                    ShowUpLevelEf(true, statusType);
                    ResetCaterpiller(texture);
                    // The next wanted leaf is requested one second after the new stage is shown.
                    RefSObject.Invoke(delegate { _widget.ShowNextThinkLeaf(this); }, 1f);
                }
                else
                {
                    ShowChangeXxxef(ChangeCocoonEF, true);
                    ResetCocoon();
                    // Runs each time a caterpillar becomes a cocoon, so the widget can check
                    // whether all of them have finished.
                    _widget.JudgeGameOverMethod();
                }
            }, 3.3f);
        }

        /// <summary>
        /// Expects the cocoon stage, so that _curStatusAnim is the cocoon's animator that
        /// ResetCocoon disabled. After time, it swaps in the widget's cocoonMat, fades it out while
        /// scaling to 1.8 over 0.3 s, and 0.1 s later replaces the cocoon with the butterfly chosen
        /// by SetLastButterfly.
        /// </summary>
        public void ChangeButterFly(float time)
        {
            _curStatusAnim.enabled = true;
            RefSObject.Invoke(delegate
            {
                ShowChangeXxxef(ChangeButterflyEF, true);
                CocoonRender.material = _widget.cocoonMat;
                CocoonRender.material.DOFade(0, 0.3f);
                CocoonAnim.transform.DOScale(1.8f, 0.3f).SetLink(CocoonAnim.gameObject);
                RefSObject.Invoke(delegate
                {
                    CocoonAnim.gameObject.SetActive(false);
                    _butterfly.gameObject.SetActive(true);
                    _curStatusTf = _butterfly;
                    _curStatusAnim = _curStatusTf.GetComponent<Animator>();
                }, 0.1f);
            }, time);
        }

        /// <summary>
        /// Flies the butterfly through the FlyPath children in 2 s while spinning it once around
        /// the world Y axis. It then bobs 0.5 up and back; five yoyo loops end on an up leg, so it
        /// finishes 0.5 above where the path ended.
        /// </summary>
        public void ButterflyMovePath()
        {
            var path = GetChildrenVectors(FlyPathParent);
            _butterfly.DOPath(path.ToArray(), 2f, PathType.CatmullRom).SetEase(Ease.Linear)
                .SetLink(_butterfly.gameObject);
            _butterfly.DORotate(new Vector3(0, -360, 0), 2f, RotateMode.WorldAxisAdd)
                .SetEase(Ease.Linear).SetLink(_butterfly.gameObject).OnComplete(delegate
                {
                    _butterfly.DOLocalMoveY(0.5f, 1f).SetRelative()
                        .SetLoops(5, LoopType.Yoyo).SetLink(_butterfly.gameObject);
                });
        }

        /// <summary>
        /// Returns world positions in sibling order, or null rather than an empty list when tf has
        /// no children.
        /// </summary>
        public List<Vector3> GetChildrenVectors(Transform tf)
        {
            if (tf.childCount == 0)
            {
                return null;
            }

            var v3 = new List<Vector3>();
            for (var i = 0; i < tf.childCount; i++)
            {
                v3.Add(tf.GetChild(i).position);
            }

            return v3;
        }

        /// <summary>
        /// After time, hides the butterfly and this item's first child.
        /// </summary>
        public void HideButterfly(float time)
        {
            RefSObject.Invoke(delegate
            {
                _butterfly.gameObject.SetActive(false);
                ShowDisappearEF();
            }, time);
        }

        private void ShowDisappearEF()
        {
            transform.GetChild(0).gameObject.SetActive(false);
            RefSObject.Invoke(delegate { }, 0.5f);
        }

        /// <summary>
        /// 绿色叶子, 深绿色叶子 and any unlisted type all use child 1. None returns before the widget's
        /// piece sound plays.
        /// </summary>
        public void PlayCharacterEFandAudio(PianLeafType leafType)
        {
            if (leafType == PianLeafType.None)
            {
                return;
            }

            _widget.PlayPieceSound();
            switch (leafType)
            {
                case PianLeafType.蓝色叶子:
                    PlayCharacter(ChineseEF.GetChild(0));
                    break;
                case PianLeafType.绿色叶子:
                    PlayCharacter(ChineseEF.GetChild(1));
                    break;
                case PianLeafType.黄色叶子:
                    PlayCharacter(ChineseEF.GetChild(2));
                    break;
                case PianLeafType.橙黄色叶子:
                    PlayCharacter(ChineseEF.GetChild(3));
                    break;
                case PianLeafType.深绿色叶子:
                    PlayCharacter(ChineseEF.GetChild(1));
                    break;
                case PianLeafType.枫叶:
                    PlayCharacter(ChineseEF.GetChild(4));
                    break;
                default:
                    PlayCharacter(ChineseEF.GetChild(1));
                    break;
            }
        }

        /// <summary>
        /// Turning the object off and then on makes it run its enable handling again, even if it
        /// was already active.
        /// </summary>
        private void PlayCharacter(Transform tf)
        {
            tf.gameObject.SetActive(false);
            tf.gameObject.SetActive(true);
        }

        /// <summary>
        /// Clears both Idle and Eat first, so only the requested bool is true.
        /// </summary>
        public void SetBoolAnim(Animator anim, string animName)
        {
            ResetAnim(anim);
            anim.SetBool(animName, true);
        }

        public void ResetAnim(Animator anim)
        {
            anim.SetBool("Idle", false);

            anim.SetBool("Eat", false);
        }

        /// <summary>
        /// Only 二级 maps to UpLevelEF1 and 三级 to UpLevelEF2; any other stage does nothing. Showing
        /// turns the effect off and on so that it restarts.
        /// </summary>
        public void ShowUpLevelEf(bool isShow, PianStatusType statusType)
        {
            GameObject ef = null;
            if (statusType == PianStatusType.二级)
            {
                ef = UpLevelEF1;
            }
            else if (statusType == PianStatusType.三级)
            {
                ef = UpLevelEF2;
            }

            if (ef == null)
            {
                return;
            }

            if (isShow)
            {
                ef.SetActive(false);
                ef.SetActive(true);
            }
            else
            {
                ef.SetActive(false);
            }
        }

        /// <summary>
        /// Showing also schedules a call that hides the effect after time seconds, 3 by default.
        /// </summary>
        public void ShowChangeXxxef(GameObject ef, bool isShow, float time = 3)
        {
            if (ef == null)
            {
                return;
            }

            if (isShow)
            {
                ef.SetActive(true);
                RefSObject.Invoke(delegate { ShowChangeXxxef(ef, false); }, time);
            }
            else
            {
                ef.SetActive(false);
            }
        }

        /// <summary>
        /// 茧 has no eat effect; otherwise statusType indexes eatEf, whose three entries match the
        /// caterpillar stages.
        /// </summary>
        public void ShowEatEf()
        {
            if (statusType == PianStatusType.茧)
            {
                return;
            }

            eatEf[(int)statusType].SetActive(true);
        }

        protected PieceCaterpillarItem(Transform transform) : base(transform)
        {
        }

        /// <summary>
        /// Fills the properties that SetData, ResetCocoon and the butterfly methods read, by
        /// searching under this item's transform by name.
        /// </summary>
        protected override void InitFinder()
        {
            base.InitFinder();
            CocoonAnim = BaseView.FindObject("汉字新字教学@茧_NOani_0", transform).GetComponent<Animator>();
            CocoonRender = BaseView.FindObject("汉字新字教学@茧_NOani_0/蛛丝球", transform).GetComponent<Renderer>();
            ButterflyParent = BaseView.FindObject("蝴蝶", transform).transform;
            FlyPathParent = BaseView.FindObject("FlyPath", transform).transform;
            UpLevelEF1 = BaseView.FindObject("变身初级特效", transform);
            UpLevelEF2 = BaseView.FindObject("变身中级特效", transform);
            ChangeCocoonEF = BaseView.FindObject("变蝉蛹特效", transform);
            ChangeButterflyEF = BaseView.FindObject("变成蝴蝶特效", transform);
            ChineseEF = BaseView.FindObject("ChineseEFPos", transform).transform;
        }
    }
}
