/*
 * Plays the opening cutscene. The camera moves to a point, seven spirits are taken from a pool and
 * placed at spawn points, and one spirit picked at random is spared. A demon then flies in,
 * speaks, and fires a flying effect at each remaining spirit, which turns that spirit into a cube.
 * The demon leaves, the spared spirit speaks, and the callback runs. FindOutside must be called
 * before PlayOpenning, because the coroutine reads the spawn points it finds.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using App.Main;
using DG.Tweening;
using ILRuntime.Redstone;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x84dd
{
    public class BlueOpenningControl : BaseWidgetWithSObject
    {
        public DemonChangeBlueSpiritControl demon;
        public ItemPoolWidget spiritPool;
        /// <summary>
        /// After the opening this holds only the attacked spirits, since the spared one is removed;
        /// the block hands this list on to the next stage.
        /// </summary>
        public List<BlueSpiritControl> spiritList;
        /// <summary>
        /// The spared spirit; its canBeHit is false.
        /// </summary>
        public BlueSpiritControl leftSpirit;

        public Transform DemonInPathParent { get; private set; }
        public Transform DemonOutPathParent { get; private set; }
        public Transform CameraPoint { get; private set; }
        public Transform SpiritPointParent { get; private set; }
        public Transform AttackFlyEffectParent { get; private set; }
        public Transform ChangeToCubeEffectParent { get; private set; }

        protected BlueOpenningControl(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            DemonInPathParent = FindObject("恶魔入画路径", transform).transform;
            DemonOutPathParent = FindObject("恶魔出画路径", transform).transform;
            CameraPoint = FindObject("相机点", transform).transform;
            AttackFlyEffectParent = FindObject("小恶魔/汉字新字教学@小恶魔_NOani_0/小恶魔_1/小恶魔_2/小恶魔_69/[攻击特效]", transform).transform;
            ChangeToCubeEffectParent = FindObject("[精灵变石头特效]", transform).transform;
        }

        public void FindOutside(Transform outParent)
        {
            // Looked up under an outer parent rather than this widget; its children 0 to 6 are the
            // spawn positions, so it needs at least seven children.
            SpiritPointParent = FindObject("精灵生成点", outParent).transform;
        }

        public void PlayOpenning(Action callback)
        {
            // The pool is a sibling of this widget under the same parent, not a child of it.
            demon = AddWidget<DemonChangeBlueSpiritControl>(transform.Find("小恶魔"));
            spiritPool = AddWidget<ItemPoolWidget>(transform.parent.Find("蓝精灵池子"));
            // The sequence runs as a coroutine tied to RefSObject.
            ChineseCharacterUtility.StartCor(RefSObject, Openning(callback));
        }

        private IEnumerator Openning(Action callback)
        {
            // The 0.5 s wait below matches this 0.5 s camera move, so the spirits appear after the
            // camera arrives.
            AppCore.Facade.SendNotification("scenecameracmds_move_to_point", CameraPoint, 0.5f);
            yield return Coro.Wait(0.5f);
            spiritList = new List<BlueSpiritControl>();
            for (int i = 0; i < 7; i++)
            {
                spiritList.Add(spiritPool.GetItemByType<BlueSpiritControl>());
                spiritList[i].transform.name = "蓝精灵" + i.ToString();
                spiritList[i].SetToPos(SpiritPointParent.GetChild(i).position);
                spiritList[i].ShowFromZero();
                spiritList[i].PlayRandomDance();
                spiritList[i].canBeHit = true;
                // Collider tweaks by slot: slots 0 and 6 get a bigger collider, slots 1 and 2 an
                // offset of 1, slots 4 and 5 an offset of -1, and slot 3 is left unchanged.
                if (i == 0 || i == 6)
                {
                    spiritList[i].SetBiggerCollider();
                }
                else if (i < 3)
                {
                    spiritList[i].SetColliderOffset(1);
                }
                else if (i > 3)
                {
                    spiritList[i].SetColliderOffset(-1);
                }
            }
            // Random.Range with int bounds excludes the maximum, so any of the seven spirits can
            // be picked; removing it leaves six, which matches attack indices 0 to 5.
            leftSpirit = spiritList[UnityEngine.Random.Range(0, spiritList.Count)];
            leftSpirit.canBeHit = false;
            spiritList.Remove(leftSpirit);
            Audio.Sound.Play("z_0x84dd.seg/audio/sound/sfxcgxzlan16608.ogg", false);
            yield return Coro.Wait(0.8f);
            Audio.Sound.Play("z_0x84dd.seg/audio/sound/sfxcgxzhuang16501.ogg", false);
            // PlayPath returns its travel time; the extra 0.3 s lets the demon settle before it
            // talks.
            yield return Coro.Wait(demon.PlayPath(DemonInPathParent, false) + 0.3f);
            demon.PlayTalk();
            // Waits exactly as long as the voice clip.
            yield return Coro.Wait(Audio.Voice.Play("z_0x84dd.seg/audio/voice/vxzlan004.ogg", false).Length);
            demon.PlayIdle();
            yield return Coro.Wait(0.2f);
            demon.PlayAttack();
            yield return Coro.Wait(0.43f);
            // Indices here are positions in the shortened list, so effect children 0 to 5 are used
            // no matter which spirit was spared.
            for (int i = 0; i < spiritList.Count; i++)
            {
                PlayAttackEffect(i, spiritList[i]);
            }
            yield return Coro.Wait(0.2f);
            leftSpirit.PlayIdle();
            yield return Coro.Wait(1.5f);
            // Hides the flying effects 1.5 s after the attack, by which time their tweens have
            // finished.
            for (int i = 0; i < AttackFlyEffectParent.childCount; i++)
            {
                AttackFlyEffectParent.GetChild(i).gameObject.SetActive(false);
            }
            yield return Coro.Wait(0.5f);
            // Bounded by the flying-effect child count, so the cube-effect parent needs at least
            // as many children.
            for (int i = 0; i < AttackFlyEffectParent.childCount; i++)
            {
                AttackFlyEffectParent.GetChild(i).gameObject.SetActive(false);
                ChangeToCubeEffectParent.GetChild(i).gameObject.SetActive(false);
            }
            // The return value is ignored here; a fixed 2 s wait covers the exit.
            demon.PlayPath(DemonOutPathParent, true);
            yield return Coro.Wait(2f);
            leftSpirit.PlaySadTalk();
            yield return Coro.Wait(Audio.Voice.Play("z_0x84dd.seg/audio/voice/vxzlan003.ogg", false).Length);
            leftSpirit.PlayIdle();
            // Hand-off to the caller happens only after the spared spirit's voice line ends.
            callback.Invoke();
        }

        private void PlayAttackEffect(int index, BlueSpiritControl s)
        {
            EffectManager.ShowHolders("施法特效", gameObject);
            // Three-point curve: start at the demon's mouth, end at the spirit, and a middle point
            // 35% of the way along, pushed sideways and up by 0.3. For example, with a start x of
            // 0 and a target x of 4, the push is 1 + (4 - 2.7) * 0.25 = 1.325, so the middle x is
            // 1.4 + 1.325 = 2.725.
            Vector3[] attackPath = new Vector3[3];
            // Kept hidden while it is moved; OnStart shows it once the delay has passed.
            AttackFlyEffectParent.GetChild(index).gameObject.SetActive(false);
            AttackFlyEffectParent.GetChild(index).position = demon.MousePos.position;
            attackPath[0] = AttackFlyEffectParent.GetChild(index).position;
            attackPath[2] = s.SpiritUnit.position;
            attackPath[1] = attackPath[0] + (attackPath[2] - attackPath[0]) * 0.35f + new Vector3(1 * ((attackPath[2].x > 0) ? 1 : -1) + ((attackPath[2].x - 2.7f) * 0.25f), 0.3f, 0);
            var ce = ChangeToCubeEffectParent.GetChild(index);
            ce.position = attackPath[2];
            // Staggers the six shots; any index above 5 keeps a delay of 0.
            float delay = 0;
            switch (index)
            {
                case 0:
                    delay = 0f;
                    break;
                case 1:
                    delay = 0.2f;
                    break;
                case 2:
                    delay = 0.6f;
                    break;
                case 3:
                    delay = 0.8f;
                    break;
                case 4:
                    delay = 0.3f;
                    break;
                case 5:
                    delay = 0.45f;
                    break;
            }
            // A 0.4 s linear Catmull-Rom path with resolution 10; SetLink kills the tween if the
            // effect parent is destroyed.
            AttackFlyEffectParent.GetChild(index).DOPath(attackPath, 0.4f, PathType.CatmullRom, PathMode.Full3D, 10).SetDelay(delay).SetEase(Ease.Linear).SetLink(AttackFlyEffectParent.gameObject).OnStart(() => {
                AttackFlyEffectParent.GetChild(index).gameObject.SetActive(true);
            }).OnComplete(() => {
                // The spirit changes only if it still exists and this widget is still active; the
                // effect holder is looked up by the cube effect's name.
                if (s != null && gameObject.activeInHierarchy)
                {
                    s.ChangeToCube();
                    EffectManager.ShowHolders(ce.transform.name, ce.gameObject);
                }
            });
        }
    }
}
