/*
 * Lets the player slice falling wood by touch, mouse drag or a TV remote, and shows a character
 * effect and its pronunciation at each cut. Init stores the camera and the Wood_GameTick that owns
 * the wood list, builds a drag plane through the finger's start position, and registers Update.
 * FindOutside must supply CharacterEffect before ShowCharacterEffect or LoadCharacterEffect run.
 * Update turns pointer input into CheckWood calls, which raycast from the pointer, tell the hit
 * WoodController_017 or BombController_045 to break, and remove it from the manager's list. Two
 * Invoke timers limit how often effects repeat, and Dis cancels both.
 */
using System;
using System.Collections.Generic;
using Babybus.Evo;
using ILRuntime.Redstone;
using UnityEngine;
using static XPI.Res;
using RemoteControl = Babybus.Evo.RemoteControl;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x7ea2
{
    public class FingerController_017 : BaseWidgetWithSObject
    {
        public GameObject TailEffect { get; private set; }
        public GameObject CharacterEffect { get; private set; }

        /// <summary>
        /// Lower and upper world-space y bounds for the character effect: LimitCharacterPos uses x
        /// as the minimum and y as the maximum.
        /// </summary>
        public Vector2 limitChracter = new Vector2(-0.44f, 2.43f);
        /// <summary>
        /// Seconds after a character effect before another one can be shown.
        /// </summary>
        public float characterTime = 0.8f;
        /// <summary>
        /// When true, every cut uses the non-row split, and for the character 红 a fixed voice clip
        /// plays instead of the pronunciation notification.
        /// </summary>
        public bool isFixed = true;

        /// <summary>
        /// Built once in Init and never rebuilt, so later moves of the finger do not shift it;
        /// CheckWood projects the pointer ray onto it.
        /// </summary>
        private Plane _dragPlane;
        private Transform _thisTrans;
        private bool _isBegin;
        private string _audioKey;

        /// <summary>
        /// Cleared when a character effect starts and set again by _waitCharacterCor, so cuts made
        /// within characterTime seconds of each other show only one effect.
        /// </summary>
        private bool _isNeedCharacterEffect = true;
        private bool _isAudioAlready = true;

        private ITimeHandler _waitCharacterCor;
        private ITimeHandler _waitAudioCor;

        private Camera _mainCamera;
        private Wood_GameTick _gameManage;
        private string _character;

        private bool _isTv;

        public void Init(string audioKey, string character, Camera mainCamera, Wood_GameTick gameManage)
        {
            _audioKey = audioKey;
            _thisTrans = transform;
            // The plane passes through the finger's current position, and its normal is the
            // finger's negated forward axis at this moment.
            _dragPlane = new Plane(-_thisTrans.forward, _thisTrans.position);
            _isBegin = true;
            _character = character;
            _gameManage = gameManage;
            _mainCamera = mainCamera;
            // Update runs only through this registration, so input is ignored until Init has been
            // called.
            gameObject.HandleUpdateEvent(Update);

            _isTv = ChineseCharacterUtility.IsTV();
            if (_isTv)
            {
                BindTvButton();
            }
        }

        /// <summary>
        /// 判断切割角度
        /// </summary>
        private bool CalculateAngle(Vector3 pos)
        {
            // True when the finger and the wood differ in y by at most 0.2. A finger at 1.0 and
            // wood at 1.15 gives 0.15, which is a row split; wood at 1.3 gives 0.3, which is not.
            if (Mathf.Abs((_thisTrans.position - pos).y) > 0.2f)
                return false;
            return true;
        }

        private void ShowCharacterEffect(Vector3 pos)
        {
            if (!_isNeedCharacterEffect)
                return;
            _isNeedCharacterEffect = false;

            // Picks the voice: the fixed clip only when isFixed is set and the character is 红;
            // otherwise a notification asks for the current character's pronunciation.
            if (isFixed && _character == "红")
            {
                Audio.Voice.Play("z_0x7ea2.seg/audio/voice/vxzhong003.ogg");
            }
            else
            {
                AppCore.Facade.SendNotification("characterlearningcmds_play_character_pronunciation"); //不需要 换 _character
            }

            // Deactivating before reactivating makes an effect that is already visible go through
            // enabling again at the new spot.
            CharacterEffect.SetActive(false);
            var pointPos = CharacterEffect.transform.position;
            pointPos = pos + new Vector3(0f, 0.1f, 0f);
            // Example: wood at y 2.4 gives 2.5, which is clamped to 2.43; wood at -1 gives -0.9,
            // which is clamped to -0.44.
            LimitCharacterPos(ref pointPos);
            CharacterEffect.transform.position = pointPos;
            CharacterEffect.SetActive(true);
            // The handle is kept so that Dis can cancel the pending reset.
            _waitCharacterCor = ChineseCharacterUtility.Invoke(RefSObject, characterTime, () =>
            {
                _isNeedCharacterEffect = true;
            });
        }

        private void BindTvButton()
        {
            RemoteControl.RemoteControlManager.Caster.Add("HandlePress", OnEnterButtonPress);
        }
        private void UnBindTvButton()
        {
            RemoteControl.RemoteControlManager.Caster.Remove("HandlePress", OnEnterButtonPress);
        }

        private void OnEnterButtonPress(object o)
        {
            // Presses are ignored unless the default remote manifest is active.
            if (RemoteControl.RemoteControlManager.CurrentManifest.key != TVRemoteProxy.DefaultManifestName)
            {
                return;
            }
            if ((RemoteControl.RemoteControlButton)o == RemoteControl.RemoteControlButton.OK)
            {
                // The remote cuts only the first wood in the manager's list, and only when
                // CheckWoodCount returns true.
                if (_gameManage.CheckWoodCount())
                {
                    WoodController_017 woodCon = _gameManage.GetWoodByIndex(0);
                    // With isFixed set this is false; otherwise it is a 50% pick, because Range(0,
                    // 2) returns 0 or 1.
                    bool isRow = isFixed ? !isFixed : UnityEngine.Random.Range(0, 2) == 0;
                    // With its collider disabled, this wood is no longer returned by Physics
                    // raycasts.
                    woodCon.Box.enabled = false;
                    woodCon.Hit(isRow);
                    ShowCharacterEffect(woodCon.transform.position);
                    _gameManage.RemoveWoodByIndex(0);
                }
            }
        }

        /// <summary>
        /// 检查是否切到木头
        /// </summary>
        private void CheckWood()
        {
            //检测屏幕射线穿透的碰撞器
            float distance;
            Ray rayTemp = _mainCamera.ScreenPointToRay(Input.mousePosition);
            _dragPlane.Raycast(rayTemp, out distance);
            // The pointer ray meets the drag plane here, and the finger is moved to that point so
            // it and its blade effect follow the pointer.
            _thisTrans.position = rayTemp.GetPoint(distance);
            // Collects every collider up to 100 units along the ray. The loop stops at the first
            // wood but keeps going past bombs, so one pass can break several bombs and at most one
            // wood.
            RaycastHit[] results = Physics.RaycastAll(rayTemp, 100.0f);
            for (int i = 0; i < results.Length; i++)
            {
                if (results[i].collider.gameObject.name.Contains("木头"))
                {
                    int index = _gameManage.GetWoodInListIndex(results[i].transform);
                    //没有找到
                    if (index < 0)
                    {
                        // An object missing from the manager's list ends the whole scan, including
                        // any later hits.
                        break;
                    }
                    WoodController_017 woodCon = _gameManage.GetWoodByIndex(index);
                    // Row split when the finger is within 0.2 in y of the wood's centre (see
                    // CalculateAngle); always the non-row split when isFixed is set.
                    bool isRow = isFixed ? !isFixed : CalculateAngle(results[i].transform.position);
                    woodCon.Box.enabled = false;
                    woodCon.Hit(isRow);
                    ShowCharacterEffect(woodCon.transform.position);
                    _gameManage.RemoveWoodByIndex(index);
                    break;
                }
                else if (results[i].collider.gameObject.name.Contains("炸弹"))
                {
                    int index = _gameManage.GetWoodInListIndex(results[i].transform);
                    //没有找到
                    if (index < 0)
                    {
                        break;
                    }
                    BombController_045 bombCon = _gameManage.GetWoodByIndex(index) as BombController_045;
                    bombCon.Hit(false);
                    // Bombs always break with isRow false and, unlike wood, show no character
                    // effect.
                    _gameManage.RemoveWoodByIndex(index);
                }
            }
        }

        /// <summary>
        /// 限制特效位置
        /// </summary>
        private void LimitCharacterPos(ref Vector3 pos)
        {
            float y = pos.y;
            y = Mathf.Clamp(y, limitChracter.x, limitChracter.y);
            pos = new Vector3(pos.x, y, pos.z);
        }

        /// <summary>
        /// 取消
        /// </summary>
        public void Dis()
        {
            // Clears _isBegin so Update stops handling input, then hides the finger and cancels
            // both timers so no pending callback resets the flags afterwards.
            _isBegin = false;
            gameObject.SetActive(false);
            if (_waitCharacterCor != null)
            {
                ChineseCharacterUtility.CancelInvoke(_waitCharacterCor);
            }
            if (_waitAudioCor != null)
            {
                ChineseCharacterUtility.CancelInvoke(_waitAudioCor);
            }
            gameObject.SetActive(false);
            if (_isTv)
            {
                UnBindTvButton();
            }
        }

        private void Update()
        {
            // While the pointer is over UI nothing happens on that frame: no slicing and no change
            // to the blade effect.
            if (ChineseCharacterUtility.IsPointerOverUIObject())
            {
                return;
            }
            if (_isBegin)
            {
                // Press, hold and release are tested in that order, so a frame that starts a touch
                // only slices and does not turn on the blade effect.
                if (Input.GetMouseButtonDown(0) || (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Began))
                {
                    CheckWood();
                }
                else if (Input.GetMouseButton(0) || (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Moved))
                {
                    //特效显示
                    TailEffect.SetActive(true);
                    CheckWood();
                    // _isAudioAlready is cleared while dragging and set back 0.5 seconds later
                    // through _waitAudioCor, which Dis can cancel.
                    if (_isAudioAlready)
                    {
                        _isAudioAlready = false;
                        _waitAudioCor = ChineseCharacterUtility.Invoke(RefSObject, 0.5f, () =>
                        {
                            _isAudioAlready = true;
                        });
                    }
                }
                else if (Input.GetMouseButtonUp(0) || (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Ended))
                {
                    //特效隐藏
                    TailEffect.SetActive(false);
                }
            }
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            // The remote handler is removed here as well as in Dis, because it was only added when
            // running on TV.
            if (_isTv)
            {
                UnBindTvButton();
            }
        }

        public async void LoadCharacterEffect(string character)
        {
            // CharacterEffect is shown while the prefab loads and is instantiated as its child,
            // then hidden once the effect is configured.
            CharacterEffect.SetActive(true);
            IRes<GameObject> iRes = await AppCore.Res.LoadAsync<GameObject>("_segment#interaction/prefab/charactereffect.prefab", Token, ReleasePolicy.GameObject);
            if (iRes != null && iRes.Result != null)
            {
                GameObject charater = UnityEngine.Object.Instantiate(iRes.Result, CharacterEffect.transform);
                CharacterEffectWidget characterEffect = AddWidget<CharacterEffectWidget>(charater.transform);
                // Configured for the given character with the 叠字 effect type, a 粉色 face and a
                // white outline.
                characterEffect.GetCharacterEffect(character, CharacterEffectType.叠字);
                characterEffect.SetFaceColor(ColorType.粉色);
                characterEffect.SetOutLineColor(Color.white);

                CharacterEffect.SetActive(false);
            }
        }

        protected FingerController_017(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            // TailEffect is a child of this finger; CharacterEffect sits outside it and comes from
            // FindOutside.
            TailEffect = BaseView.FindObject("刀光效果", transform);
        }

        public void FindOutside(Transform outParent)
        {
            CharacterEffect = BaseView.FindObject("字特效", outParent);
        }
    }
}
