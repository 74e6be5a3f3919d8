/*
 * Binds one entry of a progress track to its UI. The entry is either a 节点 node, shown by toggling
 * two child objects, or a 道具 tool slot, shown by swapping the sprite on four background images.
 * InitNode or InitTool must run first, to set nodeType and find the children under the given
 * transform. SetGotState and SetEmptyState then branch on nodeType and touch only the objects that
 * the matching Init found.
 */
using Hotfix.ChineseCharacter.Homeland;
using UnityEngine;
using XPI;

namespace Hotfix.ChineseCharacter
{
    public class NodeData
    {
        public int finishIndex;
        public NodeType nodeType;
        public int nodeIndex;

        public GameObject _gotNode;
        public GameObject _emptyNode;

        public int toolIndex;

        public UnityEngine.UI.Image[] toolBgImages;
        public UnityEngine.UI.Image toolImage;

        public void InitNode(int fIndex, Transform trans, int index, int tIndex)
        {
            nodeType = NodeType.节点;
            finishIndex = fIndex;
            toolIndex = tIndex;
            nodeIndex = index;
            // Children are found by name with nodeIndex appended; for example, index 2 looks up
            // 打钩2 and 节点2. Find must succeed for both.
            _gotNode = trans.Find(string.Format("打钩{0}", nodeIndex)).gameObject;
            _emptyNode = trans.Find(string.Format("节点{0}", nodeIndex)).gameObject;
        }

        public void InitTool(int fIndex, Transform trans, int tIndex)
        {
            nodeType = NodeType.道具;
            finishIndex = fIndex;
            toolIndex = tIndex;
            // The tool layout is expected to have exactly four backgrounds, named 底部0 to 底部3, plus
            // a 奖励 image.
            toolBgImages = new UnityEngine.UI.Image[4];
            for (int j = 0; j < toolBgImages.Length; j++)
            {
                toolBgImages[j] = trans.Find(string.Format("底部{0}", j)).GetComponent<UnityEngine.UI.Image>();
            }
            toolImage = trans.Find("奖励").GetComponent<UnityEngine.UI.Image>();
        }

        /// <summary>
        /// For a node, shows the got child and hides the empty one, and the sprite argument is
        /// ignored. For a tool, puts gotSprite on every background.
        /// </summary>
        public void SetGotState(Sprite gotSprite)
        {
            if(nodeType == NodeType.节点)
            {
                _gotNode.SetActive(true);
                _emptyNode.SetActive(false);
            }
            else
            {
                for (int i = 0; i < toolBgImages.Length; i++)
                {
                    toolBgImages[i].sprite = gotSprite;
                }
            }
        }

        /// <summary>
        /// Mirror of SetGotState: a node shows its empty child, and a tool puts emptySprite on all
        /// four backgrounds.
        /// </summary>
        public void SetEmptyState(Sprite emptySprite)
        {
            if(nodeType == NodeType.节点)
            {
                _gotNode.SetActive(false);
                _emptyNode.SetActive(true);
            }
            else
            {
                for (int i = 0; i < toolBgImages.Length; i++)
                {
                    toolBgImages[i].sprite = emptySprite;
                }
            }
        }
    }
}
