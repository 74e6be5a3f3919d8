namespace Hotfix.ChineseCharacter
{
    /// <summary>
    /// 权限Proxy
    /// <para>作用：检测权限</para>
    /// </summary>
    public class PermissionProxy : BaseProxy
    {
        public new const string NAME = "PermissionProxy";

        /// <summary>
        /// 相机权限
        /// </summary>
        public readonly string cameraPermission = "android.permission.CAMERA";

        /// <summary>
        /// 麦克风权限
        /// </summary>
        public readonly string microphonePermission = "android.permission.RECORD_AUDIO";

        /// <summary>
        /// android 读权限
        /// </summary>
        public readonly string readExternalPermission = "android.permission.READ_EXTERNAL_STORAGE";

        /// <summary>
        /// android 写权限
        /// </summary>
        public readonly string writeExternalPermission = "android.permission.WRITE_EXTERNAL_STORAGE";

        /// <summary>
        /// 写 读 相册权限  andorid13
        /// </summary>
        public readonly string readMediaImages = "android.permission.READ_MEDIA_IMAGES";

        /// <summary>
        /// iOS 相册权限
        /// </summary>
        public readonly string photolibaryPermission = "PhotoLibary";

        public PermissionProxy() : base(NAME) { }

        protected override void OnRegistered()
        {
        }

        protected override void OnRemoved()
        {
        }
    }
}
