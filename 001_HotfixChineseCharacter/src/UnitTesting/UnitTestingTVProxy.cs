/*
 * Named proxy that the TV block registers; its registration and removal hooks are empty, so it
 * holds no state or behavior.
 */
using XPI;

namespace Hotfix.ChineseCharacter.UnitTesting {
    
    /// <summary>
    /// 遥控器按键代理处理类
    /// </summary>
    public class UnitTestingTVProxy : BaseProxy {
        public const string NAME = "UnitTestingTVProxy";

        public UnitTestingTVProxy() : base(NAME) {
            
        }
        
        /// <summary>
        /// 初始化
        /// </summary>
        protected override void OnRegistered() {
            
        }
        
        protected override void OnRemoved() {
            
        }
    }
}
