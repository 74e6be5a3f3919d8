/*
 * Event keys for the welcome page: setting it up and showing it, entering the member center with
 * scene and TV animations, leaving for the next scene, and binding TV buttons.
 */
namespace Hotfix
{
    public static class WelcomeCmds
    {
        // 初始化页面
        public const string INIT_UI = "welcomecmds_init_ui"; // 初始化页面
        
        // 展示界面
        public const string START_SHOW = "welcomecmds_start_show";
        
        // 播放近场景动画并播放电视机动画
        public const string ENTER_MEMBER_CENTER =  "welcomecmds_enter_member_center";
        
        // 离开页面，到下一个场景
        public const string ON_DESTORY_SCENE = "welcomecmds_on_destory_scene"; // 离开页面，到下一个场景
        
        //绑定Tv按键
        public const string BIND_TV_BUTTON = "welcomecmds_bind_tv_button";  //绑定Tv按键 
       
    }
}
