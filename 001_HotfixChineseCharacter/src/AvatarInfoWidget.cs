using System;
using Cysharp.Threading.Tasks;
using UnityEngine;
using XPI;
using UnityEngine.UI;

namespace Hotfix.ChineseCharacter
{
    /// <summary>
    /// Badge that shows a child's avatar image and a gender icon, loaded from the avatarinfo
    /// prefab.
    /// </summary>
    public class AvatarInfoWidget : BaseWidget
    {

        public const string AB = "_com/prefab/global/avatarinfo.prefab";

        /// <summary>
        /// Gender 1 shows Xing_bie_nan and 2 shows Xing_bie_nu; any other value changes neither.
        /// Init never hides an icon, so calling it again with another gender can leave both icons
        /// active.
        /// </summary>
        public void Init(string avatarUrl, int gender)
        {
            LoadAvatar(avatarUrl);
            switch (gender)
            {
                case 1:
                    Xing_bie_nan.SetActive(true);
                    break;
                case 2:
                    Xing_bie_nu.SetActive(true);
                    break;
            }
        }

        /// <summary>
        /// This is async void, so Init returns before the sprite arrives and no caller can await or
        /// catch a failure here.
        /// </summary>
        private async void LoadAvatar(string avatarUrl)
        {
            var resourceUtilityProxy =
                AppCore.Facade.GetProxy<ResourceUtilityProxy>("ResourceUtilityProxy");
            var (load, spriteHead) = await resourceUtilityProxy.LoadAvatar(avatarUrl).SuppressCancellationThrow();
            // The widget may have been disposed during the load, so the Image must not be touched
            // after that.
            if(IsDisposed) return;
            Tou_xiang_Image.sprite = spriteHead;
        }
        
        #region Component Declaration
        /// <summary>
        /// Auto Generate Field , Please Don't Modify !
        /// <summary>
        public GameObject Tou_xiang { get; private set; }
        /// <summary>
        /// Auto Generate Field , Please Don't Modify !
        /// <summary>
        public Image Tou_xiang_Image { get; private set; }
        /// <summary>
        /// Auto Generate Field , Please Don't Modify !
        /// <summary>
        public GameObject Xing_bie_nan { get; private set; }
        /// <summary>
        /// Auto Generate Field , Please Don't Modify !
        /// <summary>
        public Image Xing_bie_nan_Image { get; private set; }
        /// <summary>
        /// Auto Generate Field , Please Don't Modify !
        /// <summary>
        public GameObject Xing_bie_nu { get; private set; }
        /// <summary>
        /// Auto Generate Field , Please Don't Modify !
        /// <summary>
        public Image Xing_bie_nu_Image { get; private set; }
        #endregion

        protected AvatarInfoWidget(Transform transform) : base(transform)
        {

        }

        protected override void InitFinder()
        {
            base.InitFinder();
            Tou_xiang = FindObject("头像Mask/头像", transform);
            Tou_xiang_Image = Tou_xiang.GetComponent<Image>();
            Xing_bie_nan = FindObject("性别男", transform);
            Xing_bie_nan_Image = Xing_bie_nan.GetComponent<Image>();
            Xing_bie_nu = FindObject("性别女", transform);
            Xing_bie_nu_Image = Xing_bie_nu.GetComponent<Image>();
        }


    }

}
