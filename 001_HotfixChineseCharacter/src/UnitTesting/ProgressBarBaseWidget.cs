/*
 * Declares the progress-bar calls as no-ops: Init with the answer count, and UpdateAnswer or
 * EffectTrailUpdateAnswer once per answer. A subclass that skips one ignores it; ARProgressWidget
 * does this with the trail call.
 */
using UnityEngine;

namespace Hotfix.ChineseCharacter.UnitTesting {
    public class ProgressBarBaseWidget : BaseWidget {
        protected ProgressBarBaseWidget(Transform transform) : base(transform) {
        }

        /// <summary>
        /// 初始化参数
        /// </summary>
        public virtual void Init(int length) {
        }

        /// <summary>
        /// 答题正确
        /// </summary>
        public virtual void UpdateAnswer(bool isSuccess, bool isUseEffect = false) {
        }

        public virtual void EffectTrailUpdateAnswer(Vector3 targetPos, bool isSuccess) {
        }
    }
}
