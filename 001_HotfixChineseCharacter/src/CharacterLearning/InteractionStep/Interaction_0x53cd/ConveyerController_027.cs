/*
 * Scrolls a conveyor belt by tweening the texture offset of the third material on its
 * MeshRenderer, and keeps a looping belt sound in step with it. SetData must run before Init,
 * because Init parents the belt under the widget's belt transform and resets the offset of mat.
 * Pausing stops the sound and pauses the tween, and continuing restarts both. ChangeConveyerSpeed
 * replaces the tween with one of a new duration.
 */
using DG.Tweening;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x53cd
{
    public class ConveyerController_027 : BaseWidgetWithSObject
    {
        private const XPI.Aud.PlayPolicy BeltSoundPolicy = (XPI.Aud.PlayPolicy)6;
        public float moveTime = 1.9f;
        public Material mat;
        public Transform ParentTrans { get; private set; }
        private Tween _t;

        public ConveyerController_027 SetData(Interaction_0x53cd_Widget widget)
        {
            ParentTrans = widget.Chuan_song_dai.transform;
            mat = transform.GetComponent<MeshRenderer>().materials[2];
            return this;
        }

        public void Init()
        {
            gameObject.HandleOnDisableEvent(OnDisable);
            transform.SetParent(ParentTrans);
            mat.SetTextureOffset("_MainTex", new Vector2(0, 0));
            BeginMoveConveyerBelt();
        }

        public void BeginMoveConveyerBelt()
        {
            Audio.Sound.Play("z_0x53cd.seg/audio/sound/sfxcgxzfan14701.ogg", BeltSoundPolicy, false).Loop = true;
            // Each loop moves the offset by -2 over moveTime, and SetLoops(-1) repeats it without
            // end.
            _t = mat.DOOffset(new Vector2(-2f, 0), moveTime)
                .SetEase(Ease.Linear)
                .SetLoops(-1);
        }

        public void PauseMoveConveyerBelt()
        {
            Audio.Sound.GetInfo("z_0x53cd.seg/audio/sound/sfxcgxzfan14701.ogg")?.Stop(false, true);
            _t.Pause();
        }

        public void ContinueMoveConveyerBelt()
        {
            Audio.Sound.Play("z_0x53cd.seg/audio/sound/sfxcgxzfan14701.ogg", BeltSoundPolicy, false).Loop = true;
            _t.PlayForward();
        }

        public void ChangeConveyerSpeed(float moveTime)
        {
            _t?.Kill();
            // The new tween starts from the current offset so a speed change does not snap the
            // belt back. For example, at x = -0.5 it runs from -0.5 to -2.5 over the new moveTime.
            var offset = mat.GetTextureOffset("_MainTex");

            Audio.Sound.Play("z_0x53cd.seg/audio/sound/sfxcgxzfan14701.ogg", BeltSoundPolicy, false).Loop = true;
            _t = mat.DOOffset(new Vector2(offset.x - 2, 0), moveTime)
                .SetEase(Ease.Linear)
                .SetLoops(-1);
        }

        private void OnDisable()
        {
            Audio.Sound.GetInfo("z_0x53cd.seg/audio/sound/sfxcgxzfan14701.ogg")?.Stop(false, true);
            // The tween is killed only if it is still active.
            if (_t != null && _t.active)
            {
                _t?.Kill(false);
            }
        }

        protected ConveyerController_027(Transform transform) : base(transform)
        {
        }
    }
}
