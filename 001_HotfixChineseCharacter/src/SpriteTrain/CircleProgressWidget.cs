/*
 * Shows a row of circle slots that mark each answer as right or wrong. Init clones the first child
 * of the content container until there are sum slots and widens the widget to fit them. It also
 * loads the right and wrong sprites asynchronously. ProgerssUp then runs a coroutine on the
 * current scene that changes one slot's sprite, with a sound and a one-second effect for right
 * answers. Slots are addressed one-based through count, so count 1 is the first slot.
 */
using static Hotfix.Audio;
using ILRuntime.Redstone;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter.SpriteTrain
{
    /// <summary>
    /// 进度条
    /// </summary>
    public class CircleProgressWidget : BaseWidget
    {
        public const string AB = "spritetraincommon.seg/prefab/circleprogress.prefab";

        public Transform content;

        public Image[] circleImage;
        private Sprite _rightSprite;
        private Sprite _wrongSprite;

        private GameObject _circleEffect;

        public void Init(int sum)
        {
            circleImage = new Image[sum];
            // The first existing child is both slot 0 and the template for every clone, so the
            // prefab needs at least one child under Content.
            var go = content.GetChild(0).gameObject;
            circleImage[0] = go.GetComponent<Image>();
            if (sum > 1)
            {
                for (int i = 1; i < sum; i++)
                {
                    var cgo = GameObject.Instantiate(go, content);
                    circleImage[i] = cgo.GetComponent<Image>();
                }
            }
            var rect = transform.GetComponent<RectTransform>();
            // Width is 50 per slot, plus 15 per gap, plus 25 padding, and the height is kept. For
            // example, sum 4 gives 200 + 45 + 25 = 270.
            rect.sizeDelta = new Vector2(50 * sum + 15 * (sum - 1) + 25, rect.sizeDelta.y);

            LoadSprite();
        }

        public void Init(int sum, List<bool> isRights)
        {
            Init(sum);
            // Slots are coloured only after both sprite loads finish. Entries of isRights beyond
            // the slot count are skipped.
            LoadSprite(() =>
            {
                for (int i = 0; i < isRights.Count; i++)
                {
                    if (i < circleImage.Length)
                    {
                        circleImage[i].sprite = isRights[i] ? _rightSprite : _wrongSprite;
                    }
                }
            });
        }

        /// <summary>
        /// Loads the right sprite and then the wrong sprite one after the other. If the widget is
        /// disposed during either await, it returns without running the callback. A null result
        /// leaves that sprite field unchanged, and the callback still runs.
        /// </summary>
        private async void LoadSprite(System.Action callback = null)
        {
            var result = await AppCore.Res.LoadAsync<Sprite>("_segment/ui/正确格子.png", Token);
            if (IsDisposed)
                return;
            if (result != null)
            {
                _rightSprite = result.Result;
            }

            var result2 = await AppCore.Res.LoadAsync<Sprite>("_segment/ui/错误格子.png", Token);
            if (IsDisposed)
                return;
            if (result2 != null)
            {
                _wrongSprite = result2.Result;
            }
            callback?.Invoke();
        }

        //进度条增长动画
        public void ProgerssUp(bool isAnswerRighrt, int count, int maxCount)
        {
            // Count is clamped to maxCount, and zero or negative counts are ignored. For example,
            // count 7 with maxCount 5 marks slot 5.
            if (count > maxCount)
            {
                count = maxCount;
            }
            if (count <= 0) return;

            SGlobal.CurrentScene.Coroutine.Add(SGlobal.CurrentScene, SetProgressValue(isAnswerRighrt, count));
        }

        System.Collections.IEnumerator SetProgressValue(bool isAnswerRighrt, int count)
        {
            // A count beyond the slot array does nothing.
            if (count <= circleImage.Length)
            {
                if (isAnswerRighrt)
                {
                    Sound.PlayAsync("commonsegaddition.seg/audio/sound/sfxcgszb00003.ogg", Token);
                    // The effect is moved onto the slot before it plays, and it is hidden again
                    // after one second.
                    _circleEffect.transform.position = circleImage[count - 1].transform.position;
                    if (_rightSprite != null)
                    {
                        circleImage[count - 1].sprite = _rightSprite;
                    }
                    App.Main.EffectManager.PlayHolders(_circleEffect.name, _circleEffect);
                    yield return Coro.Wait(1f);
                    App.Main.EffectManager.HideHolders(_circleEffect.name, _circleEffect);
                }
                else
                {
                    if (_wrongSprite != null)
                    {
                        circleImage[count - 1].sprite = _wrongSprite;
                    }
                    // A wrong answer gets no sound or effect, only a half-second wait.
                    yield return Coro.Wait(0.5f);
                }
            }
        }

        protected CircleProgressWidget(Transform transform) : base(transform) { }
        protected override void InitFinder()
        {
            _circleEffect = BaseView.FindObject("通用打钩点亮效果", transform);
            content = BaseView.FindObject("Content", transform).transform;
        }
    }
}
