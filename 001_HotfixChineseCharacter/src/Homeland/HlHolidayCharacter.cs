/*
 * Wraps a protagonist widget for holiday dialogue: InitCharacter awaits the base load, shows face
 * and body on layer 5 and then reports completion, while PlayTalk and StopTalk set the "Talk" bool
 * on both the face and body animators.
 */
using Cysharp.Threading.Tasks;
using System;

namespace Hotfix.ChineseCharacter.Homeland
{
    public class HlHolidayCharacter : NewProtagonistWidget
    {
        public async void InitCharacter(Action endCallback)
        {
            await Init(false);
            FaceCharacter.SetActive(true);
            Character.SetActive(true);
            ChineseCharacterUtility.ChangeLayer(transform, 5);
            // When the character object has any other name, the holiday animator controller is
            // swapped in, and the load's Result is read directly rather than awaited.
            if (Character.name!="汉字@新多宝_日常服_NOani_0")
            {
                Character.GetComponent<UnityEngine.Animator>().runtimeAnimatorController = AppCore.Res.Load<UnityEngine.RuntimeAnimatorController>("homelandholiday.seg/animator/汉字@新多宝_日常服_noani_0.controller").Result;
            }

            XPI.Log.Info("节日说话角色加载结束",UnityEngine.Color.yellow);
            // The callback runs only after the awaited Init and the controller setup, so callers
            // get a visible, animated character.
            endCallback?.Invoke();
        }

        public void PlayTalk()
        {
            faceAnimator.SetBool("Talk",true);
            bodyAnimator.SetBool("Talk",true);
        }

        public void StopTalk()
        {
            faceAnimator.SetBool("Talk",false);
            bodyAnimator.SetBool("Talk",false);
        }

        protected HlHolidayCharacter(UnityEngine.Transform transform) : base(transform)
        {
        }
    }
}
