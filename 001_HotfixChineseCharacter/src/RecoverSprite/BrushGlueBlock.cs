/*
 * Runs a glue-brushing choice step: LoadInfo builds three brush options from a prefab and caches
 * each one's hint transform, collider, animator and word material in parallel arrays that share
 * one index, then places the camera. Start attaches 3D drag handlers to every hint and slides the
 * group and paper in, opening input only once the paper arrives. Releasing a brush maps it back to
 * its index and passes that to CheckOption. RightOption flies the brush to the current paper
 * sprite, brushes glue for 2.133 seconds, resets it and then calls AddCount, while GlueMove cycles
 * the group out and back with new word textures.
 */
using UnityEngine;
using PureMVC.Patterns.Proxy;
using DG.Tweening;
using PureMVC.Patterns.Observer;
using Babybus.Evo.InformationSave;
using Babybus.Evo.DrawMask;
using App.Main;
using Babybus.Evo.ScreenAdapter;
using Babybus.Evo.Gestures;

namespace Hotfix.ChineseCharacter.RecoverSprite
{
    public class BrushGlueBlock : ApplyGlueBaseBlock
    {
        private Vector3 _dragRot;
        /// <summary>
        /// 加载对象
        /// </summary>
        protected override void LoadInfo()
        {
            // Tilt given to a brush the moment it is picked up, in OnDragDown.
            _dragRot = new Vector3(47, 16f, -122f);

            Transform tf_brushGlue;
            Transform tf_brushGlue_group1;
            tf_brushGlue = LoadPrefab("recoversprite.seg/prefab/brushglue.prefab", _parentObj.transform).transform;
            tf_brushGlue.name = "刷胶水";
            _thisTf = tf_brushGlue.transform;

            // Every array below uses this length and index, and GetChild(i) is read for each
            // index, so the prefab needs at least this many children.
            int optionCount = 3;

            _glueTf = new Transform[optionCount];
            _glueHintTf = new Transform[optionCount];
            _glueCollider = new BoxCollider[optionCount];
            _glueAnimator = new Animator[optionCount];
            _glueWordMats = new Material[optionCount];
            // Dividing by 255 maps the bytes into the 0–1 range Color expects, e.g. 245 becomes
            // about 0.96.
            Color wordColor = new Color(245, 100, 100, 255) / 255f;
            // 加载分组
            for (int i = 0; i < optionCount; i++)
            {
                tf_brushGlue_group1 = tf_brushGlue.GetChild(i);
                _glueTf[i] = tf_brushGlue_group1;
                _glueHintTf[i] = tf_brushGlue_group1.GetChild(0);
                _glueCollider[i] = _glueHintTf[i].GetComponent<BoxCollider>();
                _glueAnimator[i] = _glueHintTf[i].GetChild(0).GetComponent<Animator>();

                // Renderer.materials hands back per-renderer instances, so the colour set next
                // changes only this brush's second material.
                _glueWordMats[i] = _glueAnimator[i].transform.GetChild(0).
                    GetComponent<SkinnedMeshRenderer>().
                    materials[1];
                _glueWordMats[i].SetColor("_Color", wordColor);
            }

            // The camera pose is read from a stored entry keyed by name and applied to both
            // rotation and position.
            CameraInfo.Information camerainfo = _mainCamera.transform.GetCameraInformation("刷子");
            _mainCamera.transform.eulerAngles = camerainfo.eulerAngles;
            _mainCamera.transform.position = camerainfo.position;
        }

        protected override void Start()
        {
            base.Start();

            for (int i = 0; i < _glueHintTf.Length; i++)
            {
                DragEvent3D dragEvent3D = _glueHintTf[i].OnDrag3D(_mainCamera, OnDragDown, OnDrag, OnDragUp);
                dragEvent3D.SetPositionLimit(250, 250, 250, 250, ScreenAdapterType.RoundInScreen);
                dragEvent3D.SetBannerLimitAreaScale(1f);
                dragEvent3D.OnOffset(dragEvent =>
                {
                    // The offset is scaled from a 1920×1080 reference with integer math, so on a
                    // 1280×720 screen it becomes (-33, 33) because -64000/1920 truncates.
                    dragEvent.SetOffset(new Vector2(-50 * Screen.width / 1920, 50 * Screen.height / 1080));
                });
            }
            _thisTf.DOLocalMoveZ(4.4f, 0.5f).SetEase(Ease.OutBack).SetLink(_parentObj);
            // Colliders, guidance and the default button wait for the paper to finish sliding in,
            // so no option can be picked during the entrance.
            _paperSpriteTfs[0].DOLocalMoveX(0, 0.5f).SetEase(Ease.OutBack).OnComplete(() =>
            {
                if (_recoverSpriteProxy.isHasSamePinYin == false)
                {
                    SendNotification("recoverspritecmds_show_quest_board", _recoverSpriteProxy.GetCurrentWord());
                }
                ColliderSwitch(true);
                BeginGuidance();
                // 设置默认按钮
                SetDefaultButton(_glueCollider[0].gameObject);
            }).SetLink(_parentObj);
        }

        protected override void OnDrag(DragEvent3D dragEvent3D)
        {

        }

        protected override void OnDragDown(DragEvent3D dragEvent3D)
        {
            base.OnDragDown(dragEvent3D);
            dragEvent3D.transform.localEulerAngles = _dragRot;
        }
        protected override void OnDragUp(DragEvent3D dragEvent3D)
        {
            // The released transform is turned back into its option index before the answer is
            // checked.
            CheckOption(GetDragObjectIndex(dragEvent3D.transform));
        }

        protected override void GlueMove()
        {
            base.GlueMove();
            PlayMoveOutSound();
            // Both Z tweens last 0.3 seconds and the second is delayed by 0.3, so the group
            // reaches Z 0, swaps word textures there, and then returns to 4.4.
            _thisTf.DOLocalMoveZ(0, 0.3f).OnComplete(() =>
            {
                SetGlueWordTexture();
                PlayMoveInSound();
            }).SetLink(_parentObj);

            _thisTf.DOLocalMoveZ(4.4f, 0.3f).SetDelay(0.3f).SetLink(_parentObj).OnComplete(() =>
            {
                // The default button is reset only after the group is back in place.
                SetDefaultButton(_glueCollider[0].gameObject);
            });
        }

        protected override void ErrorOption(int optionIndex)
        {
            base.ErrorOption(optionIndex);
            DoHint(_glueHintTf[optionIndex], Vector3.right, () =>
            {
                _glueHintTf[optionIndex].DOLocalRotate(Vector3.zero, 0.3f).SetLink(_parentObj);
                _glueHintTf[optionIndex].DOLocalMove(Vector3.zero, 0.3f).SetLink(_parentObj);
                // A returning hint regains its collider only while input is not globally closed,
                // so a wrong answer cannot reopen input during a closure.
                if (_isAllColliderClose == false)
                    _glueCollider[optionIndex].enabled = true;
            });
        }

        protected override void RightOption(int optionIndex)
        {
            base.RightOption(optionIndex);
            Transform tf = _glueHintTf[optionIndex];
            Vector3 targetPos = Vector3.zero;
            targetPos.z = -60;
            // The brush moves to another layer while it works and is put back on TransparentFX
            // once reset.
            tf.gameObject.SetLayer(LayerMask.NameToLayer("Layer12"), true);
            DOTween.Sequence().
                Append(tf.DOLocalRotate(targetPos, 0.3f)).            // 旋转
                Join(tf.DOMove(_paperSpriteTfs[_currentSpriteIndex].position, 0.3f)).    // 移动
                AppendCallback(() => {
                    // 播放音效
                    Audio.Sound.Play("recoversprite.seg/audio/sound/sfxcggg01095.ogg", false);
                    // Hiding before showing restarts the effect even if it is still on this brush.
                    EffectManager.HideHolders("刷浆糊效果", tf.gameObject);
                    EffectManager.ShowHolders("刷浆糊效果", tf.gameObject);

                    // This 2.133-second glue time matches the delay before the brush slides away.
                    ApplyGlue(_currentSpriteIndex, 0, 2.133f);
                    _glueAnimator[optionIndex].Play("刷子_恢复精灵_刷动");
                    tf.DOLocalMoveX(10, 0.3f).SetDelay(2.133f).OnStart(() =>
                    {
                        EffectManager.HideHolders("刷浆糊效果", tf.gameObject);
                    }).OnComplete(() =>
                    {
                        tf.gameObject.SetLayer(LayerMask.NameToLayer("TransparentFX"), true);
                        tf.localEulerAngles = Vector3.zero;
                        tf.localPosition = Vector3.zero;
                        // The wait before counting comes from CheckNeedStreakOfCorrectAnswers, so
                        // a streak can lengthen the pause before AddCount.
                        DOVirtual.DelayedCall(CheckNeedStreakOfCorrectAnswers(false), () =>
                        {
                            AddCount();
                        }, false).SetLink(_parentObj);
                    }).SetLink(_parentObj);
                }).SetLink(_parentObj);
        }

        protected override void Finish()
        {
            base.Finish();
            // The group leaves by moving past its start to Z -4.
            _thisTf.DOLocalMoveZ(-4, 0.5f).SetEase(Ease.InBack).SetLink(_parentObj);
        }

        private int GetDragObjectIndex(Transform tf)
        {
            for (int i = 0; i < _glueHintTf.Length; i++)
            {
                if (_glueHintTf[i] == tf)
                {
                    return i;
                }
            }
            // A transform that matches no hint falls back to option 0.
            return 0;
        }

        protected override void Guidance()
        {
            base.Guidance();
            PlayLoopVoice("recoversprite.seg/audio/voice/vgg02004.ogg", 5);
        }
    }
}
