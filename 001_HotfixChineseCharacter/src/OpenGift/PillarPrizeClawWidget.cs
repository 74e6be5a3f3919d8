/*
 * Plays a claw-machine pillar sequence in which a jointed arm carries a character rig from a start
 * node to an end node. InitFinder resolves scene nodes by hierarchy path, Load copies them into
 * inherited and local fields, and PlayAnimation moves the camera and starts one of two coroutines
 * chosen by the inherited _mapIndex. Each coroutine hands the arm from its Animator to DOTween
 * tweens and records local poses before moving. It then seats the character under the jump node so
 * it rides the arm, drops it at the target, invokes the callback, and finally tweens the arm back
 * through the recorded poses. InitFinder must run before Load, and Load before PlayAnimation,
 * since each reads what the earlier one set.
 */
using DG.Tweening;
using ILRuntime.Redstone;
using System;
using System.Collections;
using UnityEngine;

namespace Hotfix.ChineseCharacter.OpenGift
{
    public class PillarPrizeClawWidget : PillarWidget
    {
        public GameObject LightAni { get; private set; }
        public Animator LightAni_Animator { get; private set; }
        public GameObject PlayAniCamPoint { get; private set; }
        public GameObject Han_zi__ji_xie_shou_NOani_0 { get; private set; }
        public Animator Han_zi__ji_xie_shou_NOani_0_Animator { get; private set; }
        public GameObject ArmSkinOne { get; private set; }
        public GameObject ArmSkinTwo { get; private set; }
        public GameObject JumpPoint { get; private set; }
        public GameObject Arm2Point4 { get; private set; }
        public GameObject Arm2Point5 { get; private set; }
        public GameObject Arm2Point2 { get; private set; }
        public GameObject Arm2Point3 { get; private set; }
        public GameObject TalkCamPoint { get; private set; }
        public GameObject PathParent { get; private set; }
        public GameObject Arm2Point1 { get; private set; }
        public GameObject TargetTf { get; private set; }

        /// <summary>
        /// Claw Animator, enabled only for the Catch and Back clips and disabled while tweens drive
        /// the arm nodes, so clip playback does not compete with the tweened transforms.
        /// </summary>
        Animator _armAni;
        Transform _targetTf;
        Transform _jumpPoint;
        protected PillarPrizeClawWidget(Transform transform) : base(transform)
        {

        }

        /// <summary>
        /// ArmSkinOne, ArmSkinTwo and JumpPoint are nested inside one another, so moving ArmSkinOne
        /// carries the other two. Each marker shares a parent with the node it is matched to, which
        /// keeps the local-space tweens below in one coordinate space: Arm2Point2 with ArmSkinOne,
        /// Arm2Point4 and Arm2Point5 with ArmSkinTwo, and Arm2Point3 with the claw root's children.
        /// Arm2Point1 lies outside the arm.
        /// </summary>
        protected override void InitFinder()
        {
            base.InitFinder();
            LightAni = BaseView.FindObject(@"汉字主版本-开礼物6-游戏柱子01/汉字@指示灯_NOani_0", transform);
            LightAni_Animator = LightAni.GetComponent<Animator>();
            PlayAniCamPoint = BaseView.FindObject(@"汉字主版本-开礼物6-游戏柱子01/PlayAniCamPoint", transform);
            Han_zi__ji_xie_shou_NOani_0 = BaseView.FindObject(@"汉字主版本-开礼物6-游戏柱子01/汉字主版本-开礼物6-抓娃娃机/汉字@机械手_NOani_0", transform);
            Han_zi__ji_xie_shou_NOani_0_Animator = Han_zi__ji_xie_shou_NOani_0.GetComponent<Animator>();
            ArmSkinOne = BaseView.FindObject(@"汉字主版本-开礼物6-游戏柱子01/汉字主版本-开礼物6-抓娃娃机/汉字@机械手_NOani_0/jixieshou_1/jixieshou_2/程序控制节点1", transform);
            ArmSkinTwo = BaseView.FindObject(@"汉字主版本-开礼物6-游戏柱子01/汉字主版本-开礼物6-抓娃娃机/汉字@机械手_NOani_0/jixieshou_1/jixieshou_2/程序控制节点1/jixieshou_3/jixieshou_4/程序控制节点2", transform);
            JumpPoint = BaseView.FindObject(@"汉字主版本-开礼物6-游戏柱子01/汉字主版本-开礼物6-抓娃娃机/汉字@机械手_NOani_0/jixieshou_1/jixieshou_2/程序控制节点1/jixieshou_3/jixieshou_4/程序控制节点2/jixieshou_5/jixieshou_6/jixieshou_7/JumpPoint", transform);
            Arm2Point4 = BaseView.FindObject(@"汉字主版本-开礼物6-游戏柱子01/汉字主版本-开礼物6-抓娃娃机/汉字@机械手_NOani_0/jixieshou_1/jixieshou_2/程序控制节点1/jixieshou_3/jixieshou_4/节点2位置2", transform);
            Arm2Point5 = BaseView.FindObject(@"汉字主版本-开礼物6-游戏柱子01/汉字主版本-开礼物6-抓娃娃机/汉字@机械手_NOani_0/jixieshou_1/jixieshou_2/程序控制节点1/jixieshou_3/jixieshou_4/节点2位置3", transform);
            Arm2Point2 = BaseView.FindObject(@"汉字主版本-开礼物6-游戏柱子01/汉字主版本-开礼物6-抓娃娃机/汉字@机械手_NOani_0/jixieshou_1/jixieshou_2/节点1位置", transform);
            Arm2Point3 = BaseView.FindObject(@"汉字主版本-开礼物6-游戏柱子01/汉字主版本-开礼物6-抓娃娃机/汉字@机械手_NOani_0/轴心节点", transform);
            TalkCamPoint = BaseView.FindObject(@"汉字主版本-开礼物6-游戏柱子01/TalkCamPoint", transform);
            PathParent = BaseView.FindObject(@"汉字主版本-开礼物6-游戏柱子01/PathParent", transform);
            Arm2Point1 = BaseView.FindObject(@"汉字主版本-开礼物6-游戏柱子01/节点2位置1", transform);
            TargetTf = BaseView.FindObject(@"汉字主版本-开礼物6-游戏柱子01/EndPoint", transform);
        }

        /// <summary>
        /// Reads the properties set by InitFinder, so it throws if InitFinder has not run or a path
        /// failed to resolve.
        /// </summary>
        public override void Load()
        {
            _talkCamPoint = TalkCamPoint.transform;
            _startPoint = PathParent.transform;
            _lightAni = LightAni_Animator;
            _armAni = Han_zi__ji_xie_shou_NOani_0_Animator;
            _targetTf = TargetTf.transform;
            _jumpPoint = JumpPoint.transform;
        }

        public override void PlayAnimation(Animator duoBaoAni, Animator duoBaoHeadAni, Camera mainCamera, Camera propCamera, Camera highestCamera, Action callBack)
        {
            // The camera move runs alongside the coroutine; nothing here waits for it.
            CameraMove(mainCamera, propCamera, highestCamera, PlayAniCamPoint.transform.position, 3.8f);
            // Map index 2 takes a shorter route that skips the Arm2Point5 swing. Every other index
            // plays the default sequence.
            if (_mapIndex == 2)
            {
                ILRSTunnel.CurrentScene?.Coroutine.Add(_refSObject, DoPlayAnimation3(duoBaoAni, duoBaoHeadAni,callBack));
                return;
            }
            ILRSTunnel.CurrentScene?.Coroutine.Add(_refSObject, DoPlayAnimationDefault(duoBaoAni, duoBaoHeadAni, callBack));
        }

        IEnumerator DoPlayAnimation3(Animator duoBaoAni, Animator duoBaoHeadAni, Action callBack)
        {
            Audio.Sound.Play(@"opengiftmap.seg/audio/sound/sfxcggg01052.ogg", false);
            _armAni.SetTrigger("Catch");
            yield return Coro.Wait(1.2f);
            // Stops the Animator after the Catch clip so the tweens below own the arm transforms.
            _armAni.enabled = false;
            // Relies on child order: the second child of the claw root is the pivot that swings
            // the arm.
            Transform centerTf = _armAni.transform.GetChild(1);
            // Pose before any tweening; it is restored as the very last tween before Back plays.
            Vector3 armSkin1Pos3 = ArmSkinTwo.transform.localPosition;
            // Uses a world-space move because Arm2Point1 sits outside the arm's hierarchy, so its
            // local coordinates would not match.
            ArmSkinTwo.transform.DOMove(Arm2Point1.transform.position, 0.5f).SetEase(Ease.Linear).SetLink(ArmSkinTwo);
            yield return Coro.Wait(0.5f);
            duoBaoAni.SetTrigger("Jump");
            duoBaoHeadAni.SetTrigger("Jump");
            Transform duobaoTf = duoBaoAni.transform;
            // Snaps the character to the start node first, so the hop begins there wherever the
            // character was.
            duobaoTf.position = PathParent.transform.position;
            // One hop 0.4 high lasting 0.5. The wait below leaves slack after it ends before the
            // character is reparented.
            duobaoTf.DOJump(_jumpPoint.position, 0.4f, 1, 0.5f).SetLink(duobaoTf.gameObject);
            duobaoTf.DOLocalRotate(_jumpPoint.localEulerAngles, 0.5f).SetEase(Ease.Linear).SetLink(duobaoTf.gameObject);
            yield return Coro.Wait(2f);
            Transform parent = duobaoTf.parent;
            // The earlier parent is kept in parent for release. SetParent keeps world position by
            // default, so the character stays put but now follows every later arm tween.
            duobaoTf.SetParent(_jumpPoint);
            // Resting pose of the first segment, restored during retraction.
            Vector3 armSkin0Pos = ArmSkinOne.transform.localPosition;
            Vector3 armSkin0Rot = ArmSkinOne.transform.localEulerAngles;
            ArmSkinOne.transform.DOLocalMove(Arm2Point2.transform.localPosition, 1f).SetEase(Ease.Linear).SetLink(ArmSkinOne);
            ArmSkinOne.transform.DOLocalRotate(Arm2Point2.transform.localEulerAngles, 1f).SetEase(Ease.Linear).SetLink(ArmSkinOne);
            yield return Coro.Wait(1f);
            // Poses captured after the first segment has moved, so retraction returns to this mid
            // position before undoing the first segment.
            Vector3 centerRot = centerTf.localEulerAngles;
            Vector3 armSkin1Pos2 = ArmSkinTwo.transform.localPosition;
            Vector3 armSkin1Rot2 = ArmSkinTwo.transform.localEulerAngles;
            centerTf.DOLocalRotate(Arm2Point3.transform.localEulerAngles, 0.5f).SetEase(Ease.Linear).SetLink(centerTf.gameObject);
            ArmSkinTwo.transform.DOLocalMove(Arm2Point4.transform.localPosition, 0.5f).SetEase(Ease.Linear).SetLink(ArmSkinTwo);
            ArmSkinTwo.transform.DOLocalRotate(Arm2Point4.transform.localEulerAngles, 0.5f).SetEase(Ease.Linear).SetLink(ArmSkinTwo);
            yield return Coro.Wait(0.7f);
            // Detaches the character back to its earlier parent at its current world position
            // before the final hop.
            duobaoTf.SetParent(parent);
            duoBaoAni.SetTrigger("JumpDown");
            duoBaoHeadAni.SetTrigger("JumpDown");
            yield return Coro.Wait(0.2f);
            duobaoTf.DOJump(_targetTf.position, 0.4f, 1, 0.5f).SetLink(duobaoTf.gameObject);
            // Ends facing 180 degrees on Y. The zero-length scale tween matches the target's X
            // scale, which may flip the model.
            duobaoTf.DOLocalRotate(new Vector3(0, 180, 0), 0.5f).SetLink(duobaoTf.gameObject);
            duobaoTf.DOScaleX(_targetTf.localScale.x, 0).SetLink(duobaoTf.gameObject);
            // A shorter pause before the callback on the last pillar lets the next step start
            // sooner.
            if (!_isLastPillar)
            {
                yield return Coro.Wait(1.5f);
            }
            else
            {
                yield return Coro.Wait(0.3f);
            }
            // The callback fires while the arm is still extended; retraction below continues in
            // parallel with whatever the callback starts.
            callBack?.Invoke();
            // Retraction undoes the moves in reverse: the pivot and second segment first, then the
            // first segment, then the second segment's original pose.
            centerTf.DOLocalRotate(centerRot, 0.5f).SetEase(Ease.Linear).SetLink(centerTf.gameObject);
            ArmSkinTwo.transform.DOLocalMove(armSkin1Pos2, 0.5f).SetEase(Ease.Linear).SetLink(ArmSkinTwo);
            ArmSkinTwo.transform.DOLocalRotate(armSkin1Rot2, 0.5f).SetEase(Ease.Linear).SetLink(ArmSkinTwo);
            yield return Coro.Wait(0.5f);
            ArmSkinOne.transform.DOLocalMove(armSkin0Pos, 1f).SetEase(Ease.Linear).SetLink(ArmSkinOne);
            ArmSkinOne.transform.DOLocalRotate(armSkin0Rot, 1f).SetEase(Ease.Linear).SetLink(ArmSkinOne);
            yield return Coro.Wait(1f);
            ArmSkinTwo.transform.DOLocalMove(armSkin1Pos3, 0.5f).SetEase(Ease.Linear).SetLink(ArmSkinOne);
            yield return Coro.Wait(0.5f);
            // Re-enables the Animator only long enough to play Back, then stops it again so the
            // arm stays idle until the next Catch.
            _armAni.enabled = true;
            _armAni.SetTrigger("Back");
            yield return Coro.Wait(1.7f);
            _armAni.enabled = false;
        }

        /// <summary>
        /// Matches DoPlayAnimation3 until the second segment reaches Arm2Point4, then adds a swing
        /// to Arm2Point5. Retraction therefore has one more step, returning to the Arm2Point4 pose
        /// before the pivot resets.
        /// </summary>
        IEnumerator DoPlayAnimationDefault(Animator duoBaoAni, Animator duoBaoHeadAni, Action callBack)
        {
            Audio.Sound.Play(@"opengiftmap.seg/audio/sound/sfxcggg01052.ogg", false);
            _armAni.SetTrigger("Catch");
            yield return Coro.Wait(1.2f);
            _armAni.enabled = false;
            Transform centerTf = _armAni.transform.GetChild(1);
            Vector3 armSkin1Pos3 = ArmSkinTwo.transform.localPosition;
            ArmSkinTwo.transform.DOMove(Arm2Point1.transform.position, 0.5f).SetEase(Ease.Linear).SetLink(ArmSkinTwo);
            yield return Coro.Wait(0.5f);
            duoBaoAni.SetTrigger("Jump");
            duoBaoHeadAni.SetTrigger("Jump");
            Transform duobaoTf = duoBaoAni.transform;
            duobaoTf.position = PathParent.transform.position;
            duobaoTf.DOJump(_jumpPoint.position, 0.4f, 1, 0.5f).SetLink(duobaoTf.gameObject);
            duobaoTf.DOLocalRotate(_jumpPoint.localEulerAngles, 0.5f).SetEase(Ease.Linear).SetLink(duobaoTf.gameObject);
            yield return Coro.Wait(2f);
            Transform parent = duobaoTf.parent;
            duobaoTf.SetParent(_jumpPoint);
            Vector3 armSkin0Pos = ArmSkinOne.transform.localPosition;
            Vector3 armSkin0Rot = ArmSkinOne.transform.localEulerAngles;
            ArmSkinOne.transform.DOLocalMove(Arm2Point2.transform.localPosition, 1f).SetEase(Ease.Linear).SetLink(ArmSkinOne);
            ArmSkinOne.transform.DOLocalRotate(Arm2Point2.transform.localEulerAngles, 1f).SetEase(Ease.Linear).SetLink(ArmSkinOne);
            yield return Coro.Wait(1f);
            Vector3 centerRot = centerTf.localEulerAngles;
            Vector3 armSkin1Pos2 = ArmSkinTwo.transform.localPosition;
            // The second segment moves to Arm2Point4 without rotating here, so armSkin1Rot below
            // still holds its rotation from before this step.
            centerTf.DOLocalRotate(Arm2Point3.transform.localEulerAngles, 0.5f).SetEase(Ease.Linear).SetLink(centerTf.gameObject);
            ArmSkinTwo.transform.DOLocalMove(Arm2Point4.transform.localPosition, 0.5f).SetEase(Ease.Linear).SetLink(ArmSkinTwo);
            yield return Coro.Wait(0.5f);
            // Pose at Arm2Point4, recorded after the 0.5 tween, so the first retraction step can
            // return to it from Arm2Point5.
            Vector3 armSkin1Pos = ArmSkinTwo.transform.localPosition;
            Vector3 armSkin1Rot = ArmSkinTwo.transform.localEulerAngles;
            ArmSkinTwo.transform.DOLocalRotate(Arm2Point5.transform.localEulerAngles, 1f).SetEase(Ease.Linear).SetLink(ArmSkinTwo);
            ArmSkinTwo.transform.DOLocalMove(Arm2Point5.transform.localPosition, 1f).SetEase(Ease.Linear).SetLink(ArmSkinTwo);
            // Waits 1.2 against a 1.0 swing, so the character is released only after the arm has
            // stopped.
            yield return Coro.Wait(1.2f);
            duobaoTf.SetParent(parent);
            duoBaoAni.SetTrigger("JumpDown");
            duoBaoHeadAni.SetTrigger("JumpDown");
            yield return Coro.Wait(0.2f);
            duobaoTf.DOJump(_targetTf.position, 0.4f, 1, 0.5f).SetLink(duobaoTf.gameObject);
            duobaoTf.DOLocalRotate(new Vector3(0, 180, 0), 0.5f).SetLink(duobaoTf.gameObject);
            duobaoTf.DOScaleX(_targetTf.localScale.x, 0).SetLink(duobaoTf.gameObject);
            if (!_isLastPillar)
            {
                yield return Coro.Wait(1.5f);
            }
            else
            {
                yield return Coro.Wait(0.3f);
            }
            callBack?.Invoke();
            // Goes back from Arm2Point5 to the Arm2Point4 pose. The next step then resets the
            // pivot and the second segment to their mid poses.
            ArmSkinTwo.transform.DOLocalRotate(armSkin1Rot, 0.5f).SetEase(Ease.Linear).SetLink(ArmSkinTwo);
            ArmSkinTwo.transform.DOLocalMove(armSkin1Pos, 0.5f).SetEase(Ease.Linear).SetLink(ArmSkinTwo);
            yield return Coro.Wait(0.5f);
            centerTf.DOLocalRotate(centerRot, 0.5f).SetEase(Ease.Linear).SetLink(centerTf.gameObject);
            ArmSkinTwo.transform.DOLocalMove(armSkin1Pos2, 0.5f).SetEase(Ease.Linear).SetLink(ArmSkinTwo);
            yield return Coro.Wait(0.5f);
            ArmSkinOne.transform.DOLocalMove(armSkin0Pos, 1f).SetEase(Ease.Linear).SetLink(ArmSkinOne);
            ArmSkinOne.transform.DOLocalRotate(armSkin0Rot, 1f).SetEase(Ease.Linear).SetLink(ArmSkinOne);
            yield return Coro.Wait(1f);
            // Restores the second segment's pose from before the first world-space move, undoing
            // the move to Arm2Point1.
            ArmSkinTwo.transform.DOLocalMove(armSkin1Pos3, 0.5f).SetEase(Ease.Linear).SetLink(ArmSkinTwo);
            yield return Coro.Wait(0.5f);
            _armAni.enabled = true;
            _armAni.SetTrigger("Back");
            yield return Coro.Wait(1.7f);
            _armAni.enabled = false;
        }
    }
}
