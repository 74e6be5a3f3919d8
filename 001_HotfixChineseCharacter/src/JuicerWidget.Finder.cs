/*
 * Looks up the juicer prefab's child objects by hierarchy path under this widget's transform and
 * stores them in the JuicerWidget fields that ResetJuicer, ShowMaterial and Down later index. Each
 * effect object is handed to EffectManager.ShowHolders and then deactivated, so it starts hidden.
 * Most slots are filled by child position rather than by name, so the prefab's child order decides
 * which Animator, material or effect each index gets. The material index 0–3 is the shared key
 * across juiceMaterials, matPopEffect and both strong-out arrays.
 */
using Hotfix.ChineseCharacter.CharacterLearning.ReadStep;
using UnityEngine;

namespace Hotfix.ChineseCharacter
{
    public partial class JuicerWidget : ReadInteractionBase
    {
        protected override void InitFinder()
        {
            base.InitFinder();
            Transform spriteParent = BaseView.FindObject("汉字新字教学@榨汁机_NOani_0/榨汁机01_1/榨汁机01_2/榨汁机01_3/榨汁机01_20/榨汁机01_21/精灵", transform).transform;
            spriteAnims = new System.Collections.Generic.List<Animator>();
            
            // Exactly three sprite Animators are collected, and GetChild throws if the node has
            // fewer children; ShowSprite and Down use indexes 0 to level, so level has to stay at
            // 2 or below.
            for (int i = 0; i < 3; i++)
            {
                spriteAnims.Add(spriteParent.GetChild(i).GetComponent<Animator>());
            }
            juicerAnim = BaseView.FindObject("汉字新字教学@榨汁机_NOani_0", transform).transform.GetComponent<Animator>();
            juiceMaterials = new System.Collections.Generic.List<GameObject>();
            Transform materialParent =
                BaseView.FindObject("汉字新字教学@榨汁机_NOani_0/榨汁机01_1/榨汁机01_2/榨汁机01_3/材料", transform).transform;
            // Four material slots are filled. Their index is also the key into juiceMats,
            // matPopEffect and both strong-out arrays in Down, and index 3 shows cornPieces
            // instead of the juice mesh.
            for (int i = 0; i < 4; i++)
            {
                juiceMaterials.Add(materialParent.GetChild(i).gameObject);
            }
            juiceRenderer = BaseView.FindObject("汉字新字教学@榨汁机_NOani_0/果汁01", transform).transform.GetComponent<SkinnedMeshRenderer>();
            cornPieces = BaseView.FindObject("玉米块", transform);
            plunger = BaseView.FindObject("汉字新字教学@榨汁机_NOani_0/榨汁机01_1/榨汁机01_2/榨汁机01_3/榨汁机01_20/榨汁机01_21", transform).transform;

            smokeEffectObj = BaseView.FindObject("汉字新字教学@榨汁机_NOani_0/冒烟特效", transform);
            // ShowHolders runs while the object is still active, and the object is then hidden
            // until PlayBreak turns it on.
            App.Main.EffectManager.ShowHolders("冒烟特效", smokeEffectObj);
            smokeEffectObj.SetActive(false);
            
            Transform parent1 =  BaseView.FindObject("汉字新字教学@榨汁机_NOani_0/榨汁机01", transform).transform;
            // Unlike the fixed-size arrays, matPopEffect is sized from the real child count; Down
            // indexes it by material index, so this node needs at least four children.
            matPopEffect = new GameObject[parent1.childCount];
            for (var i = 0; i < parent1.childCount; i++)
            {
                matPopEffect[i] = parent1.GetChild(i).gameObject;
                App.Main.EffectManager.ShowHolders("变化效果", matPopEffect[i]);
                matPopEffect[i].SetActive(false);
            }

            // Each array gets four slots to match the four materials: slots 0–2 come from the two
            // juice-node parents and slot 3 from one level higher.
            strongOutEffects = new GameObject[4];
            strongOutEffects2 = new GameObject[4];
            Transform parent2 =
                BaseView.FindObject("汉字新字教学@榨汁机_NOani_0/榨汁机01_1/榨汁机01_2/榨汁机01_3/榨汁机02_1/榨汁机02_2/榨汁机02_3/榨汁机02_4/榨汁机02_5/榨汁机02_6/榨汁机02_7/榨汁机02_8/榨汁机01_13/果汁节点02", transform).transform;
            Transform parent3 =
                BaseView.FindObject("汉字新字教学@榨汁机_NOani_0/榨汁机01_1/榨汁机01_2/榨汁机01_3/榨汁机02_10/榨汁机02_11/榨汁机02_12/榨汁机02_13/榨汁机02_14/榨汁机02_15/榨汁机02_16/榨汁机02_17/榨汁机01_11/果汁节点01", transform).transform;
            Transform parent4 =
                BaseView.FindObject("汉字新字教学@榨汁机_NOani_0/榨汁机01_1/榨汁机01_2/榨汁机01_3/榨汁机02_1/榨汁机02_2/榨汁机02_3/榨汁机02_4/榨汁机02_5/榨汁机02_6/榨汁机02_7/榨汁机02_8/榨汁机01_13", transform).transform;
            Transform parent5 =
                BaseView.FindObject("汉字新字教学@榨汁机_NOani_0/榨汁机01_1/榨汁机01_2/榨汁机01_3/榨汁机02_10/榨汁机02_11/榨汁机02_12/榨汁机02_13/榨汁机02_14/榨汁机02_15/榨汁机02_16/榨汁机02_17/榨汁机01_11", transform).transform;
            for (var i = 0; i < 3; i++)
            {
                // The i + 5 offset skips the first five children, so i = 0 takes child 5 and i = 2
                // takes child 7.
                strongOutEffects[i] = parent2.GetChild(i + 5).gameObject;
                App.Main.EffectManager.ShowHolders("果汁反馈强", strongOutEffects[i]);
                strongOutEffects[i].SetActive(false);
            }
            for (var i = 0; i < 3; i++)
            {
                strongOutEffects2[i] = parent3.GetChild(i + 5).gameObject;
                App.Main.EffectManager.ShowHolders("果汁反馈强", strongOutEffects2[i]);
                strongOutEffects2[i].SetActive(false);
            }

            // Slot 3 of each array is taken from child 2 of the nodes that contain the juice
            // nodes, not from the juice nodes themselves.
            strongOutEffects[3] = parent4.GetChild(2).gameObject;
            App.Main.EffectManager.ShowHolders("果汁反馈强", strongOutEffects[3]);
            strongOutEffects[3].SetActive(false);
            strongOutEffects2[3] = parent5.GetChild(2).gameObject;
            App.Main.EffectManager.ShowHolders("果汁反馈强", strongOutEffects2[3]);
            strongOutEffects2[3].SetActive(false);
            // This effect stays hidden until ShowSpriteEffectObj turns it on.
            showSpriteEffect = BaseView.FindObject("通用变身效果", transform);
            App.Main.EffectManager.ShowHolders("通用变身效果", showSpriteEffect);
            showSpriteEffect.SetActive(false);
        }
    }
}
