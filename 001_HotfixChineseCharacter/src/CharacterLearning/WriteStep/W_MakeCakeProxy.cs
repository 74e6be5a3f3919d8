/*
 * Registers under the name W_MakeCakeProxy and builds animation names for the cake interaction's
 * sprite character. GetAnimName appends a fixed suffix for the requested animation type to the
 * sprite name; a type with no suffix here yields an empty string rather than the bare sprite name.
 */
using System.Linq;
using System.Text;
using Cysharp.Threading.Tasks;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.WriteStep
{
    public class W_MakeCakeProxy :BaseProxy
    {
        public const string NAME = "W_MakeCakeProxy";

        public W_MakeCakeProxy():base(NAME)
        {
        }

        protected override void OnRegistered()
        {
        }

        protected override void OnRemoved()
        {
        }

        /// <summary>
        /// spriteName is appended as given; a null string adds nothing, since StringBuilder.Append
        /// ignores null.
        /// </summary>
        public string GetAnimName(SpriteAnimType animType , string spriteName)
        {
            StringBuilder animName=new StringBuilder();

            // For example, spriteName "X" with Speak gives "X-写字蛋糕互动-说话动作".
            animName.Append(spriteName);
            switch (animType)
            {
                case SpriteAnimType.FlyIdle:
                    animName.Append("-写字蛋糕互动-飞行待机");
                    break;
                case SpriteAnimType.Speak:
                    animName.Append("-写字蛋糕互动-说话动作");
                    break;
                case SpriteAnimType.Fly:
                    animName.Append("-写字蛋糕互动-飞");
                    break;
                case SpriteAnimType.EatShow:
                    animName.Append("-写字蛋糕互动-吃东西吃饱表演");
                    break;
                case SpriteAnimType.Hungry:
                    animName.Append("-写字蛋糕互动-饥饿嘴馋");
                    break;
                case SpriteAnimType.Happy1:
                    animName.Append("-写字蛋糕互动-吃东西小开心");
                    break;
                case SpriteAnimType.Happy2:
                    animName.Append("-写字蛋糕互动-吃东西大开心");
                    break;
                case SpriteAnimType.Eat:
                    animName.Append("-写字蛋糕互动-吃蛋糕");
                    break;
                case SpriteAnimType.Eat1:
                    animName.Append("-写字蛋糕互动-吃两层蛋糕");
                    break;
                case SpriteAnimType.Eat2:
                    animName.Append("-写字蛋糕互动-吃三层蛋糕");
                    break;
                case SpriteAnimType.WriteFeedBack:
                    animName.Append("-写字蛋糕互动-写字反馈");
                    break;
                default:
                    // Returns before ToString, so an unmapped type gives an empty string, not the
                    // sprite name.
                    return string.Empty;
            }


            return animName.ToString();
        }
    }
}
