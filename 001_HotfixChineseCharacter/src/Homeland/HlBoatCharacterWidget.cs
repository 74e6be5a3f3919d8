/*
 * Sets up and poses the rider figure of a dragon boat. InitCharacter runs the base protagonist
 * setup and shows the face and body objects. If the loaded body is not the 日常服 model, it assigns
 * that model's animator controller from the dragon-boat bundle, then shows the widget. Each pose
 * method sets the same trigger or bool on both the face and body animators, keeping the two in
 * step.
 */
using UnityEngine;
using App.Main;
using XPI;
using static XPI.Res;

namespace Hotfix.ChineseCharacter.Homeland
{
    public class HlBoatCharacterWidget : NewProtagonistWidget
    {
        protected HlBoatCharacterWidget(Transform transform) : base(transform)
        {
        }

        /// <summary>
        /// Because this is async void, callers cannot await it and may call the pose methods before
        /// loading has finished.
        /// </summary>
        public async void InitCharacter()
        {
            await Init(false, true);
            FaceCharacter.SetActive(true);
            Character.SetActive(true);
            if (Character.name != "汉字@新多宝_日常服_NOani_0")
            {
                var runtimeAnimatorController = AppCore.Res.Load<RuntimeAnimatorController>("homelanddragonboat.seg/animator/汉字@新多宝_日常服_noani_0.controller", ReleasePolicy.Conditional).Result;
                Character.GetComponent<Animator>().runtimeAnimatorController = runtimeAnimatorController;
            }
    
            gameObject.SetActive(true);
            Log.Info("多宝加载结束");
        }

        /// <summary>
        /// 待机
        /// </summary>
        public void PlayIdle()
        {
            faceAnimator.SetTrigger("待机");
            bodyAnimator.SetTrigger("待机");
        }
        
        /// <summary>
        /// 答题待机
        /// </summary>
        /// <param name="isPlay"></param>
        public void PlayQuestionIdle(bool isPlay)
        {
            //趴着的动画
            faceAnimator.SetBool("答题待机", isPlay);
            // A bool rather than a trigger, so the question pose holds until
            // PlayQuestionIdle(false) is called.
            bodyAnimator.SetBool("答题待机", isPlay);
        }
        
        /// <summary>
        /// 开心
        /// </summary>
        public void PlayHappy(bool isPlaySound = false)
        {
            faceAnimator.SetTrigger("开心");
            bodyAnimator.SetTrigger("开心");
        }
        
        /// <summary>
        /// 失败
        /// </summary>
        public void PlayDis()
        {
            faceAnimator.SetTrigger("失望");
            bodyAnimator.SetTrigger("失望");
        }
    }
}
