/*
 * Registers under the name "ZTestProxy" with empty lifecycle hooks; its nested EffectType lists
 * the effects that the test window's buttons send.
 */
namespace Hotfix.ChineseCharacter
{
    public class ZTestProxy : BaseProxy
    {
        public const string NAME = "ZTestProxy";

        public ZTestProxy() : base(NAME)
        {
        }

        protected override void OnRegistered()
        {
            
        }

        protected override void OnRemoved()
        {
           
        }

        public enum EffectType
        {
            /// <summary>
            /// Declared first, so its numeric value is 0.
            /// </summary>
            空,
            火焰特效,
            冰块特效,
            放屁特效,
            喷火特效,
            脚底着火特效,
            泡沫特效,
        }
    }
}
