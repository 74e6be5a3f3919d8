/*
 * Base for scene-area widgets: InitSceneArea and SetIsCanInteractive are virtual and do nothing
 * here.
 */
using System.Collections.Generic;
using App.Main;
using Cysharp.Threading.Tasks;
using UnityEngine;

namespace Hotfix.ChineseCharacter.Homeland
{
    public class HlSceneAreaBaseWidget : BaseWidget
    {
        /// <summary>
        /// 创建自定义区域
        /// </summary>
        /// <param name="name">区域的名字</param>
        public virtual async UniTask InitSceneArea(List<string> name)
        {
            // Awaiting an already completed task returns at once, so the default setup is a no-op.
            await UniTask.CompletedTask.SuppressCancellationThrow();
        }

        public virtual void SetIsCanInteractive(bool isCan)
        {
            
        }

        protected HlSceneAreaBaseWidget(Transform transform) : base(transform)
        {
        }
    }
}
