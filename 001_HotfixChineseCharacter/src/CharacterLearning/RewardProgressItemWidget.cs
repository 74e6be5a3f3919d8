/*
 * Wraps one reward slot prefab holding a masked reward image and a gift marker; InitFinder finds
 * the rewardMask, rewardMask/reward and gift children by path. SetReward swaps the reward sprite,
 * while ShowReward and ShowGift only activate objects, and nothing here hides them again.
 */
using UnityEngine;
using UnityEngine.UI;
using Image = UnityEngine.UI.Image;

namespace Hotfix.ChineseCharacter.CharacterLearning
{
    public class RewardProgressItemWidget : BaseWidget
    {
        public const string AB = "_segment#characterlearningmanager/prefab/rewardprogressitem.prefab";
        public GameObject RewardMask { get; private set; }
        public Image RewardMask_Image { get; private set; }
        public GameObject Reward { get; private set; }
        public Image Reward_Image { get; private set; }
        public GameObject Gift { get; private set; }
        public Image Gift_Image { get; private set; }

        public void ShowGift()
        {
            Gift.SetActive(true);
        }

        public void SetReward(Sprite sprite)
        {
            Reward_Image.sprite = sprite;
            // Resizing to the sprite's native size keeps rewards of different sizes from being
            // stretched to the previous one's rect.
            Reward_Image.SetNativeSize();
        }

        public void ShowReward()
        {
            RewardMask.SetActive(true);
        }

        protected RewardProgressItemWidget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            this.RewardMask = BaseView.FindObject("rewardMask", transform);
            this.RewardMask_Image = RewardMask.GetComponent<UnityEngine.UI.Image>();
            this.Reward = BaseView.FindObject("rewardMask/reward", transform);
            this.Reward_Image = Reward.GetComponent<UnityEngine.UI.Image>();
            this.Gift = BaseView.FindObject("gift", transform);
            this.Gift_Image = Gift.GetComponent<UnityEngine.UI.Image>();
        }
    }
}
