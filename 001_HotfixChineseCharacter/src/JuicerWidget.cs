/*
 * Runs one juicer round. Each Init hides everything and shows the next of four ingredients from a
 * shuffled order. The level set by the owning widget decides how many sprites appear and whether
 * the strong juice output plays. StartDownPlunger starts a coroutine that plays sounds, swaps the
 * ingredient for its pop effect plus either juice or corn pieces, and at levels above zero fires
 * the machine animation and strong effects. A LateUpdate hook pins the plunger to a raised or
 * pressed local position according to downPlunger. InitFinder must have filled the object fields
 * before Init, ResetJuicer or any press runs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using App.Main;
using Hotfix.ChineseCharacter.CharacterLearning;
using Hotfix.ChineseCharacter.CharacterLearning.ReadStep;
using ILRuntime.Redstone;
using UnityEngine;
using static XPI.Aud;

namespace Hotfix.ChineseCharacter
{
    public partial class JuicerWidget : ReadInteractionBase
    {
        public const string AB = "readstepmakejuice.seg/prefab/juicer.prefab";

        #region 变量

        /// <summary>
        /// SetLevel overwrites this value with 1 + level * 3.
        /// </summary>
        public float downDis = 1f;

        public float downDrt = 0.18f;

        public Animator juicerAnim;

        public List<Animator> spriteAnims;

        public List<GameObject> juiceMaterials;

        public SkinnedMeshRenderer juiceRenderer;

        public Material[] juiceMats;

        public GameObject cornPieces;

        public Transform plunger;

        public GameObject smokeEffectObj;

        public GameObject[] matPopEffect;

        public GameObject[] strongOutEffects;

        public GameObject[] strongOutEffects2;

        public GameObject showSpriteEffect;

        public bool downPlunger;

        /// <summary>
        /// Holds the shuffled order of ingredient indexes. _currentMatIndex points into this list,
        /// not into juiceMaterials directly.
        /// </summary>
        private List<int> _materialIndexList = new List<int>();
        private bool _isInited;
        private int _currentMatIndex;
        private Vector3 _endPlungerPos;
        private float _downFactor;
        /// <summary>
        /// Limits each Init to one press: StartDownPlunger sets it, and only Init clears it.
        /// </summary>
        private bool _isDown;

        private ILRSCoroutine.CoroutineID _downCor;

        #endregion

        protected JuicerWidget(Transform transform) : base(transform)
        {
        }

        #region 方法

        public void Init()
        {
            // Playback info from Down and PlayBreak is appended to this list.
            if (_soundList == null)
            {
                _soundList = new List<IAudioPlaybackInfo>();
            }
            ResetJuicer();
            LoadJuiceMat();
            // The order is built and shuffled only on the first Init, so later calls keep
            // advancing through it via ShowMaterial. The value -1 lets the first ShowMaterial step
            // to slot 0 without hiding anything.
            if (!_isInited)
            {
                _isInited = true;
                for (var i = 0; i < juiceMaterials.Count; i++)
                {
                    _materialIndexList.Add(i);
                }
                ChineseCharacterUtility.OutOfOrder(_materialIndexList);
                _currentMatIndex = -1;
            }
            ShowMaterial();
            _isDown = false;
            // LateUpdate is hooked here and unhooked in OnDispose.
            gameObject.HandleLateUpdateEvent(LateUpdate);
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            gameObject.UnHandleLateUpdateEvent(LateUpdate);
        }

        private void LoadJuiceMat()
        {
            // Only three juice materials are loaded, for ingredients 0–2. Ingredient 3 uses
            // cornPieces, so Down never reads juiceMats[3].
            juiceMats = new Material[3];
            juiceMats[0] = AppCore.Res.Load<Material>("readstepmakejuice.seg/material/juicemat02.mat").Result;
            juiceMats[1] = AppCore.Res.Load<Material>("readstepmakejuice.seg/material/juicemat03.mat").Result;
            juiceMats[2] = AppCore.Res.Load<Material>("readstepmakejuice.seg/material/juicemat04.mat").Result;
        }

        /// <summary>
        /// Hides the previous ingredient and advances one slot. On wrap-around it reshuffles and
        /// keeps the new round from starting with the ingredient just shown. Example: the order
        /// ends with 2 and the new shuffle starts with 2; _currentMatIndex is 4, so slot 0 is
        /// swapped with slot 3 and 2 moves to the end.
        /// </summary>
        private void ShowMaterial()
        {
            gameObject.SetActive(true);
            if (_currentMatIndex >= 0)
            {
                juiceMaterials[_materialIndexList[_currentMatIndex]].SetActive(false);
            }
            _currentMatIndex++;
            if (_currentMatIndex >= _materialIndexList.Count)
            {
                var lastMatIndex = _materialIndexList[_currentMatIndex - 1];
                ChineseCharacterUtility.OutOfOrder(_materialIndexList);
                if (_materialIndexList[0] == lastMatIndex)
                {
                    _materialIndexList[0] = _materialIndexList[_currentMatIndex - 1];
                    _materialIndexList[_currentMatIndex - 1] = lastMatIndex;
                }
                _currentMatIndex = 0;
            }
            juiceMaterials[_materialIndexList[_currentMatIndex]].SetActive(true);
        }

        public void ResetJuicer()
        {
            downPlunger = false;
            for (var i = 0; i < spriteAnims.Count; i++)
            {
                spriteAnims[i].gameObject.SetActive(false);

                // Sprites 0 and 1 get x = 0 and 0.47, and sprite 2 gets -0.47. This also undoes
                // the relative shift that ShowSprite applies at level 1.
                if (i < 2)
                {
                    spriteAnims[i].transform.localPosition = new Vector3(0.47f * i, 0, 0);
                }
                else
                {
                    spriteAnims[i].transform.localPosition = new Vector3(-0.47f, 0, 0);
                }
            }
            for (var i = 0; i < juiceMaterials.Count; i++)
            {
                juiceMaterials[i].SetActive(false);
            }
            for (var i = 0; i < matPopEffect.Length; i++)
            {
                matPopEffect[i].SetActive(false);
            }
            for (var i = 0; i < strongOutEffects.Length; i++)
            {
                strongOutEffects[i].SetActive(false);
                strongOutEffects2[i].SetActive(false);
            }
            juiceRenderer.gameObject.SetActive(false);
            cornPieces.SetActive(false);
            showSpriteEffect.SetActive(false);
            smokeEffectObj.SetActive(false);
        }

        public void SetLevel(int level)
        {
            _level = level;
            // The derived value is 1 for level 0, 4 for level 1 and 7 for level 2.
            downDis = 1f + _level * 3;
        }

        public void ShowSpriteEffectObj()
        {
            showSpriteEffect.SetActive(true);
        }

        public void ShowSprite()
        {
            // Shows level + 1 sprites. At level 1 both shown sprites move -0.32 along local x (0 →
            // -0.32, 0.47 → 0.15). Translate is relative, so calling this twice without
            // ResetJuicer shifts them again.
            for (var i = 0; i <= _level; i++)
            {
                spriteAnims[i].gameObject.SetActive(true);
                if (_level == 1)
                {
                    spriteAnims[i].transform.Translate(Vector3.right * -0.32f, Space.Self);
                }
            }
        }

        public void StartDownPlunger()
        {
            if (_isDown)
            {
                return;
            }

            _isDown = true;
            _endPlungerPos = plunger.position + Vector3.up * -downDis;
            // With downDis 4, downDrt 0.18 and a 0.02 s frame, this gives 4 / 0.18 * 0.02 ≈ 0.44.
            _downFactor = downDis / downDrt * Time.deltaTime;
            // The id is kept so that Stop can cancel the press.
            _downCor = ChineseCharacterUtility.StartCor(RefSObject, Down());
        }

        private IEnumerator Down()
        {
            for (var i = 0; i <= _level; i++)
            {
                // Triggers Jump on the same level + 1 sprites that ShowSprite activated.
                spriteAnims[i].SetTrigger("Jump");
            }
            IAudioPlaybackInfo info = Audio.Sound.Play("readstepmakejuice.seg/audio/sound/sfxcgxzty111.ogg", false);
            _soundList.Add(info);
            yield return Coro.Wait(0.252f);
            info = Audio.Sound.Play("readstepmakejuice.seg/audio/sound/sfxcgxzty112.ogg", false);
            _soundList.Add(info);
            // From the next LateUpdate on, the plunger is held at local zero.
            downPlunger = true;
            juiceMaterials[_materialIndexList[_currentMatIndex]].SetActive(false);
            matPopEffect[_materialIndexList[_currentMatIndex]].SetActive(true);
            // Ingredient 3 shows corn pieces, while 0–2 show juice. The juice uses a new Material
            // copied from juiceMats, so the loaded asset is not modified.
            if (_materialIndexList[_currentMatIndex] >= 3)
            {
                cornPieces.SetActive(true);
            }
            else
            {
                juiceRenderer.material = new Material(juiceMats[_materialIndexList[_currentMatIndex]]);
                juiceRenderer.gameObject.SetActive(true);
            }
            // At level 0 the coroutine ends once the juice appears. At higher levels it fires
            // Play1 or Play2, then after 0.15 s shows the pair of strong effects at the
            // ingredient's index and picks a separate sound for index 3.
            if (_level > 0)
            {
                juicerAnim.SetTrigger($"Play{_level}");
                yield return Coro.Wait(0.15f);
                strongOutEffects[_materialIndexList[_currentMatIndex]].SetActive(true);
                strongOutEffects2[_materialIndexList[_currentMatIndex]].SetActive(true);
                if (_materialIndexList[_currentMatIndex] == 3)
                {
                    info = Audio.Sound.Play("readstepmakejuice.seg/audio/sound/sfxcgxzty155.ogg", false);
                    _soundList.Add(info);
                }
                else
                {
                    info = Audio.Sound.Play("readstepmakejuice.seg/audio/sound/sfxcgxzty109.ogg", false);
                    _soundList.Add(info);
                }
            }
        }

        public void PlayBreak()
        {
            juicerAnim.SetTrigger("Break");
            smokeEffectObj.SetActive(true);
            IAudioPlaybackInfo info = Audio.Sound.Play("readstepmakejuice.seg/audio/sound/sfxcgxzty110.ogg", false);
            _soundList.Add(info);
        }

        /// <summary>
        /// The plunger's local position is rewritten every late update, so any other change to it
        /// during the frame is overwritten: 0.99 up while raised, zero once pressed.
        /// </summary>
        private void LateUpdate()
        {
            if (downPlunger)
            {
                plunger.localPosition = Vector3.zero;
            }
            else
            {
                plunger.localPosition = new Vector3(0, 0.99f, 0);
            }
        }

        public override void Stop()
        {
            base.Stop();
            // _downCor stays null until the first StartDownPlunger.
            if (_downCor != null)
            {
                ChineseCharacterUtility.RemoveCor(_downCor);
            }
        }

        public void HideJuicer()
        {
            gameObject.SetActive(false);
        }

        #endregion
    }
}
