/*
 * Holds the progress bar's transforms and a single reaction effect object, and converts their
 * positions between world, screen and bar-local space. Callers first hand in the bar icon and the
 * NPC and player fill transforms; GetBarIconScreenPos and GetMarkImagePos then project those
 * through the UI camera. InitReactionEffect builds the effect object, picks its prefab address by
 * effect type, hides it, and sets its size, position and rotation from the optional arguments.
 * ShowReactionEffect and HideReactionEffect then toggle it by the type name.
 * ScreenPosToAnchoredPos maps a screen point into barRectTrans local coordinates.
 */
using static Hotfix.AppCore;
using App.Main;
using DG.Tweening;
using UnityEngine;
using XPI;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep
{
    public class ProgressBarProxy : BaseProxy
    {
        public const string NAME = "ProgressBarProxy";

        /// <summary>
        /// While this is null, ScreenPosToAnchoredPos logs and returns its input instead of
        /// converting.
        /// </summary>
        public RectTransform barRectTrans;

        private Transform _barIcon;
        private Transform _npcFillTrans;
        private Transform _playFillTrans;
        private GameObject _reactionEffect; //目标点特效

        public ProgressBarProxy() : base(NAME)
        {
        }

        protected override void OnRegistered()
        {
        }

        protected override void OnRemoved()
        {
        }

        public void SetBarIcon(Transform icon)
        {
            _barIcon = icon;
        }

        public void SetNpcPlayer(Transform npc, Transform player)
        {
            _npcFillTrans = npc;
            _playFillTrans = player;
        }

        public Transform GetBarIconTf()
        {
            return _barIcon;
        }

        public Vector3 GetBarIconScreenPos()
        {
            // Requires SetBarIcon to have been called first, since _barIcon is read directly.
            return UI.UICamera.WorldToScreenPoint(_barIcon.position);
        }

        public Vector2 GetMarkImagePos(bool isPlayer)
        {
            if (isPlayer)
            {
                return UI.UICamera.WorldToScreenPoint(_playFillTrans.position);
            }

            return UI.UICamera.WorldToScreenPoint(_npcFillTrans.position);
        }

        /// <summary>
        /// args[0] must be a boxed ProgressBarReactionEffectType. The array length then selects how
        /// much of the transform is given: 1 uses a default size, 2 adds a size, 3 adds a local
        /// position and 4 adds a local rotation.
        /// </summary>
        public void InitReactionEffect(object[] args, Transform parent)
        {
            ProgressBarReactionEffectType type = (ProgressBarReactionEffectType) args[0];
            InitReactionEffect(type, parent);

            int index = args.Length;
            switch (index)
            {
                // Default size is 120 for 通用UI拖尾反馈01 and 250 for the other types; position and
                // rotation stay zero.
                case 1: //默认
                    if (type == ProgressBarReactionEffectType.通用UI拖尾反馈01)
                    {
                        SetRreactionEffectTf(120f, Vector3.zero, Vector3.zero);
                    }
                    else
                    {
                        SetRreactionEffectTf(250, Vector3.zero, Vector3.zero);
                    }

                    break;
                case 2:
                    // args[1] is unboxed to float, so it must be boxed as a float; a boxed int or
                    // double throws InvalidCastException. Lengths above 4 set no transform at all.
                    SetRreactionEffectTf((float) args[1], Vector3.zero, Vector3.zero);
                    break;
                case 3:
                    SetRreactionEffectTf((float) args[1], (Vector3) args[2], Vector3.zero);
                    break;
                case 4:
                    SetRreactionEffectTf((float) args[1], (Vector3) args[2], (Vector3) args[3]);
                    break;
            }
        }

        private void InitReactionEffect(ProgressBarReactionEffectType type, Transform parent)
        {
            // Each call creates a new object and overwrites _reactionEffect, so Show and Hide act
            // on the most recent one only.
            _reactionEffect = new GameObject();
            _reactionEffect.transform.SetParent(parent);
            EffectHolder holder = _reactionEffect.AddComponent<EffectHolder>();
            holder.IsLoadAsync = true;
            // The name is the type's ToString, the same string passed to HideHolders here and to
            // HideHolders and ShowHolders in ShowReactionEffect and HideReactionEffect.
            _reactionEffect.name = type.ToString();
            // A type without a case here gets no address.
            switch (type)
            {
                case ProgressBarReactionEffectType.通用UI光球拖尾反馈01:
                    holder.SetAddress(
                        "globalassets.seg/prefab/progressbareffectobjs/progressbarreactioneffectobj01.prefab");
                    break;
                case ProgressBarReactionEffectType.通用UI光球拖尾反馈02:
                    holder.SetAddress(
                        "globalassets.seg/prefab/progressbareffectobjs/progressbarreactioneffectobj02.prefab");
                    break;
                case ProgressBarReactionEffectType.通用UI拖尾反馈01:
                    holder.SetAddress(
                        "globalassets.seg/prefab/progressbareffectobjs/progressbarreactioneffectobj03.prefab");
                    break;
            }

            // HideHolders runs right after creation, so a freshly built effect goes through a hide
            // before any ShowReactionEffect.
            EffectManager.HideHolders(_reactionEffect.name, _reactionEffect);
        }

        private void SetRreactionEffectTf(float size, Vector3 pos, Vector3 rot)
        {
            Transform tf = _reactionEffect.transform;
            tf.localPosition = pos;
            tf.localEulerAngles = rot;
            // Size scales uniformly; for example, 250 gives a localScale of (250, 250, 250).
            tf.localScale = Vector3.one * size;
        }

        public void ShowReactionEffect(ProgressBarReactionEffectType type)
        {
            string name = type.ToString();
            // Hiding first means every show is preceded by a hide with the same name.
            EffectManager.HideHolders(name, _reactionEffect);
            EffectManager.ShowHolders(name, _reactionEffect);
        }

        public void HideReactionEffect(ProgressBarReactionEffectType type)
        {
            EffectManager.HideHolders(type.ToString(), _reactionEffect);
        }


        /// <summary>
        /// The result is in the local space of barRectTrans, as computed by
        /// ScreenPointToLocalPointInRectangle with UI.UICamera.
        /// </summary>
        public Vector2 ScreenPosToAnchoredPos(Vector3 screenPos)
        {
            if (null == barRectTrans)
            {
                Log.Info("----未赋值----");
                // Falls back to the screen point itself, with z dropped by the Vector3 to Vector2
                // conversion.
                return screenPos;
            }

            screenPos.z = barRectTrans.position.z;
            Vector2 uiLocalPos;
            RectTransformUtility.ScreenPointToLocalPointInRectangle(barRectTrans, screenPos, UI.UICamera,
                out uiLocalPos);
            return uiLocalPos;
        }
    }
}
