/*
 * Item widget that looks up the parts of a whirlpool object that the block animates: the fish, the
 * ring animator, the spawn point and the splash effect.
 */
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{
    public class HsZhengHe0302ItemWidget : HsGameItemBaseWidget
    {
        public GameObject Fish { get; private set; }
        public Animator Anim { get; private set; }

        public Transform SpawnPos { get; private set; }

        public GameObject OutEffect { get; private set; }


        protected HsZhengHe0302ItemWidget(Transform transform) : base(transform)
        {
        }


        public void PlayAnim()
        {
            Anim.SetTrigger("Play");
            Fish.SetActive(true);
        }

        /// <summary>
        /// Every path must exist under item, because the results are used without a null check.
        /// </summary>
        public void SetItem(Transform item)
        {
            Fish = item.Find("水圈/鱼/新汉字-燧人关卡2-活鱼").gameObject;
            Anim = item.Find("水圈/鱼").GetComponent<Animator>();
            SpawnPos = item.Find("水圈/pos");
            OutEffect = item.Find("出水特效").gameObject;
        }
    }
}
