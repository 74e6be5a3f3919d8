/*
 * PureMVC proxy that builds animation names for the drink step's sprite: it appends a fixed suffix
 * for each DrinkSpriteAnimType to the sprite's name. Its register and remove hooks do nothing.
 */
using System.Text;
using PureMVC.Interfaces;

namespace Hotfix.ChineseCharacter.CharacterLearning.WriteStep
{
    public class MakeDrinkProxy : BaseProxy
    {
        /// <summary>
        /// Declared with new to hide the base constant, so registering and looking up this proxy
        /// use this name.
        /// </summary>
        public new const string NAME = "MakeDrinkProxy";
        
        public MakeDrinkProxy()
            : base(NAME)
        {
            
        }
        
        protected override void OnRegistered()
        {
            
        }

        protected override void OnRemoved()
        {
            
        }

        /// <summary>
        ///     生成动画通用名称
        /// </summary>
        /// <param name="animType"></param>
        /// <param name="spriteName"></param>
        /// <returns></returns>
        public string GetAnimName(DrinkSpriteAnimType animType, string spriteName)
        {
            // Output is the sprite name followed by the suffix; for example, Speak with sprite
            // name A gives "A-写字果汁互动-说话".
            var sb = new StringBuilder();
            sb.Append(spriteName);
            switch (animType)
            {
                case DrinkSpriteAnimType.FlyIdle:
                    sb.Append("-写字果汁互动-飞行待机");
                    break;
                case DrinkSpriteAnimType.Speak:
                    sb.Append("-写字果汁互动-说话");
                    break;
                case DrinkSpriteAnimType.Fly:
                    sb.Append("-写字果汁互动-飞");
                    break;
                case DrinkSpriteAnimType.DrinkShow:
                    sb.Append("-写字果汁互动-喝饱表演");
                    break;
                case DrinkSpriteAnimType.Thirst:
                    sb.Append("-写字果汁互动-口渴");
                    break;
                case DrinkSpriteAnimType.Drink:
                    sb.Append("-写字果汁互动-喝果汁");
                    break;
                case DrinkSpriteAnimType.Drink1:
                    sb.Append("-写字果汁互动-喝果汁反馈1");
                    break;
                case DrinkSpriteAnimType.Drink2:
                    sb.Append("-写字果汁互动-喝果汁反馈2");
                    break;
                case DrinkSpriteAnimType.WriteFeedBack:
                    sb.Append("-写字果汁互动-写字反馈");
                    break;
                case DrinkSpriteAnimType.DrinkIdle:
                    sb.Append("-写字果汁互动-飞行开心待机");
                    break;
                // Any enum value without a case returns an empty string, not the bare sprite name,
                // so callers get nothing to play.
                default:
                    return string.Empty;
            }

            return sb.ToString();
        }
    }
}
