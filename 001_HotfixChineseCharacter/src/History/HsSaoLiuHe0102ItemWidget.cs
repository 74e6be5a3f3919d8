/*
 * Holds one answer item's tool model and dig effect. SetItem places and scales the tool and
 * records its rest position, which ShowItem restores. MoveToTarget runs a timed sequence: a 0.6
 * second move to the target, then the dig trigger and sound. After another 0.32 seconds the effect
 * appears and the caller's callback runs. After a further 0.8 seconds the tool slides to world x
 * 1200.
 */
using System;
using Babybus.CodingTools;
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using ILRuntime.Redstone;
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{
    public class HsSaoLiuHe0102ItemWidget : HsGameItemBaseWidget
    {
        public Animator ToolAnima { get; private set; }

        public GameObject Effect { get; private set; }

        protected HsSaoLiuHe0102ItemWidget(Transform transform) : base(transform)
        {
        }

        public void SetItem(Transform tool, GameObject effect)
        {
            tool.localPosition = new Vector3(-118, -208f, 4f);
            tool.localEulerAngles = new Vector3(0, 200, 15f);
            tool.localScale = Vector3.one * 350;
            ToolAnima = tool.GetComponent<Animator>();
            // Read back right after the line that sets it, so it equals the fixed local offset.
            // ShowItem uses it to bring the tool back after it has left the screen.
            _oriToolPos = ToolAnima.transform.localPosition;
            Effect = effect;
            Effect.SetActive(false);
            Effect.transform.localScale = Vector3.one * 0.4f;
            _shakeTran = tool;
        }

        private Vector3 _oriToolPos;

        public override void ShowItem()
        {
            // The position is reset and the tool reactivated, with the effect hidden, before the
            // base show. A shown item therefore starts from its rest pose even after a dig.
            ToolAnima.transform.localPosition = _oriToolPos;
            ToolAnima.gameObject.SetActive(true);
            Effect.SetActive(false);
            base.ShowItem();
        }

        public void MoveToTarget(Vector3 targetPos, Action callback)
        {
            ToolAnima.transform.DOMove(targetPos, 0.6f).OnComplete(() =>
            {
                ToolAnima.SetTrigger("挖土");
                Audio.Sound.PlayAsync("historystory.seg/audio/sound/hdty08001.ogg", Token);
                // The delay is measured from when the move finishes, not from the call.
                SGlobal.CurrentScene.Time.AddTimeout(SGlobal.CurrentScene, () =>
                {
                    Effect.SetActive(true);
                    callback?.Invoke();
                    SGlobal.CurrentScene.Time.AddTimeout(SGlobal.CurrentScene, () =>
                    {
                        // 铲子移动出屏幕外
                        ToolAnima.transform.DOMoveX(1200, 1f).SetLink(ToolAnima.gameObject);
                    }, 0.8f);
                }, 0.32f);
            }).SetLink(ToolAnima.gameObject);
        }
    }
}
