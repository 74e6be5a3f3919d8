/*
 * Drives one candy box in a character-learning interaction: it drops the box into view, lets candy
 * slots be tracked in UI space, closes the lid and then plays the character effect and
 * pronunciation. InitBox must run first, since it stores the camera and the resting position and
 * scale that FallDown, ResetBox and the lid animation return to. The box's first child holds the
 * lid (child 0) and a part toggled by FallDown (child 1), while its second child holds the candy
 * slots. All tweens are linked to game objects so they stop when those objects are destroyed.
 */
using System;
using System.Collections.Generic;
using static Hotfix.Audio;
using DG.Tweening;
using UnityEngine;
using XPI;
using static XPI.Res;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x4e5d
{
    public class CandyBoxAI_Widget : BaseWidgetWithSObject
    {
        private Camera _mainCam;
        
        public GameObject CharacterEffect { get; private set; }

        private Vector3 _oriBoxScale;
        private Vector3 _oriBoxPos;
        
        public int collectNum;
        public Vector3 curCandyBoxVec;
        private GameObject _characterEffect;
        public List<Transform> collectCandyPosList = new List<Transform>();
        public List<Vector3> collectWorldToUIList = new List<Vector3>();

        protected CandyBoxAI_Widget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            CharacterEffect = BaseView.FindObject("CharacterEffect", transform);
        }

        public void InitBox(Camera camera,string character)
        {
            // Stores the rest pose, then parks the box 8 units above it, hides the lid, builds the
            // effect, empties the slots and hides the box until FallDown.
            _mainCam = camera;
            _oriBoxScale = transform.localScale;
            _oriBoxPos = transform.localPosition;
            transform.localPosition = _oriBoxPos + Vector3.up * 8;
            transform.GetChild(0).GetChild(0).gameObject.SetActive(false);
            LoadCharacterEffect(character);
            ReSetBoxCandyPos();
            gameObject.SetActive(false);
        }

        private void LoadCharacterEffect(string character)
        {
            CharacterEffect.SetActive(true);
            // Result blocks until the prefab is loaded, and the Persist policy keeps it loaded
            // after this call.
            var item= AppCore.Res.Load<GameObject>("_segment#interaction/prefab/charactereffect.prefab", ReleasePolicy.Persist).Result;
            _characterEffect = GameObject.Instantiate(item, CharacterEffect.transform);
            var effectui = AddWidget<CharacterEffectWidget>(_characterEffect.transform);
            effectui.GetCharacterEffect(character, CharacterEffectType.叠字);
            // The face colour comes from the game object's name: names containing 红色 get
            // ColorType.红色, and every other name gets ColorType.绿色.
            if (gameObject.name.Contains("红色"))
            {
                effectui.SetFaceColor(ColorType.红色);
            }
            else
            {
                effectui.SetFaceColor(ColorType.绿色);
            }
            effectui.SetOutLineColor(Color.white);
            // Kept hidden until PlayCharacterEFandAudio shows it.
            _characterEffect.SetActive(false);
        }

        /// <summary>
        /// Uses _mainCam, so it only works after InitBox. The collect count restarts at 0 and both
        /// lists are rebuilt in slot order, so index i in each list refers to the same slot.
        /// </summary>
        public void SetBoxCandyListPos()
        {
            collectNum = 0;
            collectCandyPosList.Clear();
            collectWorldToUIList.Clear();
            for (int i = 0; i < transform.GetChild(1).childCount; i++)
            {
                var candyPos=transform.GetChild(1).GetChild(i);
                collectCandyPosList.Add(candyPos);

                var uiPos = WorldPosToRectPos(candyPos.position, _mainCam, AppCore.UI.UICamera);
                collectWorldToUIList.Add(uiPos);
            }

            // The last slot's position becomes curCandyBoxVec. If there are no slots, GetChild(-1)
            // throws.
            curCandyBoxVec = WorldPosToRectPos(transform.GetChild(1).GetChild(transform.GetChild(1).childCount-1).position,_mainCam,AppCore.UI.uiCamera);
        }

        public Vector3 WorldPosToRectPos(Vector3 worldPos, Camera mainCamera, Camera uiCamera)
        {
            // Assigning to a Vector2 drops the depth. When it is passed back as a Vector3, z is 0.
            Vector2 screenPos = mainCamera.WorldToScreenPoint(worldPos);
            return AppCore.UI.UICamera.ScreenToWorldPoint(screenPos);
        }

        public void ReSetBoxCandyPos()
        {
            // Removes only the first child of each slot. Unity's Destroy takes effect at the end
            // of the frame, so childCount does not change during this loop.
            for (int i = 0; i < transform.GetChild(1).childCount; i++)
            {
                if(transform.GetChild(1).GetChild(i).childCount>0)
                    GameObject.Destroy(transform.GetChild(1).GetChild(i).GetChild(0).gameObject);
            }
        }

        public void FallDown(bool isShow=false)
        {
            gameObject.SetActive(true);
            Sound.Play("z_0x4e5d.seg/audio/sound/sfxcgxzjiu03003.ogg");
            // Drops linearly to the rest height in 0.45s. It then squashes to 1.2× width and 0.9×
            // height over 0.12s and springs back with OutBack over 0.18s, for about 0.75s in all.
            DOTween.Sequence().Append(transform.DOLocalMoveY(_oriBoxPos.y, 0.45f).SetEase(Ease.Linear).SetLink(gameObject)).AppendCallback(() =>
            {
                // Guards against the box having been destroyed or disposed before the callback
                // runs.
                if (gameObject && transform.childCount > 0 && !IsDisposed)
                {
                    transform.GetChild(0).GetChild(1).gameObject.SetActive(isShow);
                }
            }).Append(transform.DOScale(new Vector3(1.2f * _oriBoxScale.x, 0.9f * _oriBoxScale.y, 1.2f * _oriBoxScale.z),0.12f).SetEase(Ease.Linear).SetLink(gameObject)).Append(transform.DOScale(_oriBoxScale, 0.18f).SetEase(Ease.OutBack).SetLink(gameObject)).SetLink(gameObject);
        }

        public void ResetBox()
        {
            // Returns the box to the raised, unsquashed state InitBox left it in, ready for
            // another FallDown.
            transform.localPosition = _oriBoxPos + Vector3.up * 8;
            transform.localScale = _oriBoxScale;
            transform.GetChild(0).GetChild(1).gameObject.SetActive( false);
        }

        /// <summary>
        /// 放下盖子
        /// </summary>
        public void PutDownBoxLip(Action action,Action outCallBack)
        {
            var curLip = transform.GetChild(0).GetChild(0);
            curLip.gameObject.SetActive(true);
            // Steps are chained through OnComplete: lid 0.35s, squash 0.12s, restore 0.18s. Then
            // action runs at 1.2s and a sound plays at 1.4s. The box moves out to local z 8 over
            // 0.5s after a 1.4s delay, so outCallBack fires about 1.9s after the restore ends.
            curLip.DOLocalMove(Vector3.zero, 0.35f).SetEase(Ease.Linear).OnComplete(() =>
            {
                Sound.Play("z_0x4e5d.seg/audio/sound/sfxcgxzjiu03004.ogg");
                transform.DOScale(new Vector3(1.3f * _oriBoxScale.x, 0.7f * _oriBoxScale.y, 1.3f * _oriBoxScale.z),0.12f).SetEase(Ease.Linear).OnComplete(()=>
                {
                    transform.DOScale(_oriBoxScale,0.18f).SetEase(Ease.OutBack).OnComplete(()=>
                    {
                        PlayCharacterEFandAudio();
                        ChineseCharacterUtility.Invoke(RefSObject, () =>
                        {
                            action?.Invoke();
                        }, 1.2f);

                        ChineseCharacterUtility.Invoke(RefSObject,() =>  Sound.Play("z_0x4e5d.seg/audio/sound/sfxcgxzjiu03002.ogg"),1.4f);
                       
                        transform.DOLocalMoveZ(8, 0.5f).SetDelay(1.4f).OnComplete(()=>
                        {
                            outCallBack?.Invoke();
                        }).SetLink(gameObject);
                    }).SetLink(gameObject);
                }).SetLink(gameObject);
            }).SetLink(curLip.gameObject);
        }

        public void PlayCharacterEFandAudio()
        {
            AppCore.Facade.SendNotification("characterlearningcmds_play_character_pronunciation");
            // Turning the effect off before turning it on makes the object enable again even if it
            // is already active, so anything that starts on enable replays.
            if (_characterEffect.activeSelf)
            {
                _characterEffect.SetActive(false);
            }
            _characterEffect.SetActive(true);
        }

        public void FindOutside(Transform outParent)
        {
            
        }
    }
}
