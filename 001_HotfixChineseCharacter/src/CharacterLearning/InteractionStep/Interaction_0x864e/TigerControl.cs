/*
 * Drives a tiger whose ears or tail are painted by the child. InitTiger picks the parts by the
 * object's name, starts their materials transparent and registers a LateUpdate hook.
 * ShowPaintStrokes reveals the outlines and, for the tail, bakes the animated mesh into its
 * collider. While painting is on, LateUpdate rebakes it every frame so hits follow the moving
 * tail. The shine coroutines blink outlines on unpainted parts, and AutoPaint and ShowPaintPart
 * fade parts in and turn off their colliders. The remaining methods fire animator triggers.
 */
using System.Collections;
using System.Collections.Generic;
using App.Main;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using ILRuntime.Redstone;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x864e
{
    public class TigerControl : BaseWidgetWithSObject
    {
        public List<SkinnedMeshRenderer> paintPartRenderers;
        public List<MeshCollider> meshCollList;
        /// <summary>
        /// A value of 1 marks a part as painted; ShineOnce and GetUnPaintIndex skip such parts. Two
        /// slots cover the two ears.
        /// </summary>
        public int[] earPaintStateMarks = new int[2];
        /// <summary>
        /// True only for the tail variant, whose collider must follow the skinned mesh.
        /// </summary>
        public bool isUpdateMesh;

        public bool isPaintAll;
        public Animator TigerAnim { get; private set; }
        public Transform TigerTransform { get; private set; }
        public EffectHolder ShowPaintPartEffectObj { get; set; }
        public MeshCollider UpdateMeshColl { get; private set; }
        public GameObject DisappearEffectObj { get; private set; }

        public string targetPaintName = "耳朵";
        public float targetPercent = 0.03f;
        public Vector3 localRightPos=new Vector3(0,0,0);
        public int PaintCount => paintPartRenderers.Count;
        public Transform[] paintPoints;
        public int currentPaintCount;


        private bool _isPainting;
        private Mesh _colliderMesh;
        private ILRSCoroutine.CoroutineID _shineOnceCor;
        private ILRSCoroutine.CoroutineID _shineConstantlyCor;
        private bool _isShowStroke;
        private List<Material> _paintPartMats = new List<Material>();
        /// <summary>
        /// Picks between the two completion sounds; 0 plays the first.
        /// </summary>
        private int _voiceIndex;
        protected TigerControl(Transform transform) : base(transform)
        {
        }

        protected override void Initialize()
        {
            base.Initialize();
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            TigerAnim = FindObject("汉字新字教学@虎1_NOani_0", transform).GetComponent<Animator>();
            TigerTransform = transform;
        }

        public void FindOutside(Transform outParent)
        {
        }

        public void InitTiger()
        {
            paintPartRenderers = new List<SkinnedMeshRenderer>();
            meshCollList = new List<MeshCollider>();
            // The object name decides the variant: "Tiger1" paints two ears, and any other name
            // paints one tail.
            if (gameObject.name.Equals("Tiger1"))
            {
                paintPartRenderers.Add(transform.Find("汉字新字教学@虎1_NOani_0/耳朵左").GetComponent<SkinnedMeshRenderer>());
                paintPartRenderers.Add(transform.Find("汉字新字教学@虎1_NOani_0/耳朵右").GetComponent<SkinnedMeshRenderer>());
                meshCollList.Add(transform.Find("汉字新字教学@虎1_NOani_0/老虎_68/老虎_69/老虎_70/老虎_71/老虎_72/老虎_73/老虎_74/头_41/耳朵0").GetComponent<MeshCollider>());
                meshCollList.Add(transform.Find("汉字新字教学@虎1_NOani_0/老虎_68/老虎_69/老虎_70/老虎_71/老虎_72/老虎_73/老虎_74/头_41/耳朵1").GetComponent<MeshCollider>());
            }
            else
            {
                isUpdateMesh = true;
                paintPartRenderers.Add(transform.Find("汉字新字教学@虎1_NOani_0/尾巴").GetComponent<SkinnedMeshRenderer>());
                meshCollList.Add(transform.Find("汉字新字教学@虎1_NOani_0/老虎_68/尾巴0 (1)").GetComponent<MeshCollider>());
                UpdateMeshColl = meshCollList[0];
            }
            _paintPartMats.Clear();
            for (int i = 0; i < paintPartRenderers.Count; i++)
            {
                // Reading .material gives each renderer its own material instance, so these color
                // changes affect only this tiger.
                _paintPartMats.Add(paintPartRenderers[i].material);
                // Both fill and outline start at zero alpha, so nothing shows until strokes are
                // revealed or painted.
                _paintPartMats[i].SetColor("_Color", new Color(1f, 1f, 1f, 0f));
                _paintPartMats[i].SetColor("_OutlineColor", new Color(1f, 1f, 1f, 0f));
            }
            // Unregistered in OnDispose.
            gameObject.HandleLateUpdateEvent(LateUpdate);
        }

        protected override void OnDispose()
        {
            base.OnDispose();
            gameObject.UnHandleLateUpdateEvent(LateUpdate);
        }

        public void ShowPaintStrokes()
        {
            for (int i = 0; i < _paintPartMats.Count; i++)
            {
                _paintPartMats[i].SetColor("_OutlineColor", new Color(1f, 1f, 1f, 1f));
            }
            if (isUpdateMesh)
            {
                // Bakes the tail's current pose so the collider matches what is on screen when
                // strokes appear.
                _colliderMesh = new Mesh();
                paintPartRenderers[0].BakeMesh(_colliderMesh);
                UpdateMeshColl.sharedMesh = _colliderMesh;
            }
            _isShowStroke = true;
        }

        public void AutoPaint(int index,float d = 1f)
        {
            // Turning off the collider stops further paint hits on this part while it fades in
            // over d seconds.
            meshCollList[index].enabled = false;
            _paintPartMats[index].DOFade(1, d).SetLink(paintPartRenderers[index].gameObject);
        }

        public void ShowPaintPart()
        {
            for (int i = 0; i < _paintPartMats.Count; i++)
            {
                meshCollList[i].enabled = false;
                _paintPartMats[i].DOFade(1, 0.5f).SetLink(paintPartRenderers[i].gameObject);
                // An outline width of 0 removes the stroke once the part is filled.
                _paintPartMats[i].SetFloat("_Outline", 0);
            }
            isPaintAll = true;
            ShowPaintPartEffectObj.Show();
            // Both branches play a sound and then send the character notice below.
            if (_voiceIndex==0)
            {
                Audio.Sound.Play("z_0x864e.seg/audio/sound/sfxcgxzhu11803.ogg", false);
            }else
            {
                Audio.Sound.Play("z_0x864e.seg/audio/sound/sfxcgxzhu11804.ogg", false);
            }
            AppCore.Facade.SendNotification("interactionstepcmds_play_interaction_character");
        }

        public void SetIsPainting(bool isPainting)
        {
            _isPainting = isPainting;
        }

        public void SetPaintTexure(int index, Texture tex)
        {
            _paintPartMats[index].SetTexture("_AlphaTex", tex); 
        }

        private void LateUpdate()
        {
            if (isUpdateMesh && _isPainting)
            {
                // A new mesh is baked every frame while painting; the previous shared mesh is
                // destroyed before the swap, so only one baked mesh stays alive.
                _colliderMesh = new Mesh();
                paintPartRenderers[0].BakeMesh(_colliderMesh);
                UnityEngine.Object.DestroyImmediate(UpdateMeshColl.sharedMesh, true);
                UpdateMeshColl.sharedMesh = _colliderMesh;
            }
        }

        public void ShineStrokeConstantly()
        {
            _shineConstantlyCor = ChineseCharacterUtility.StartCor(RefSObject, ShinConstantly());
        }

        public void StopShineConstantly()
        {
            // Stopping the repeater also stops any blink in progress, through StopShine.
            if (_shineConstantlyCor != null)
            {
                ChineseCharacterUtility.RemoveCor(_shineConstantlyCor);
            }
            StopShine();
        }
        public void ShineStrokeOnce()
        {
            _shineOnceCor =  ChineseCharacterUtility.StartCor(RefSObject, ShineOnce());
        }

        public void StopShine()
        {
            // Outlines are reset to fully visible only if a blink was ever started.
            if (_shineOnceCor != null)
            {
                ChineseCharacterUtility.RemoveCor(_shineOnceCor);
                for (int i = 0; i < _paintPartMats.Count; i++)
                {
                    _paintPartMats[i].SetColor("_OutlineColor", new Color(1f, 1f, 1f, 1f));
                }
            }

        }

        private IEnumerator ShineOnce()
        {
            // Two blinks, each 0.15 s toggled off and 0.2 s restored, about 0.7 s in total. When
            // strokes are not yet shown, the toggle runs the other way: visible, then hidden.
            for (int shineCount = 0; shineCount < 2; shineCount++)
            {
                for (int i = 0; i < _paintPartMats.Count; i++)
                {
                    if (earPaintStateMarks[i] != 1)
                    {
                        _paintPartMats[i].SetColor("_OutlineColor", _isShowStroke ? new Color(1f, 1f, 1f, 0f) : new Color(1f, 1f, 1f, 1f));
                    }
                }
                yield return Coro.Wait(0.15f);
                for (int i = 0; i < _paintPartMats.Count; i++)
                {
                    if (earPaintStateMarks[i] != 1)
                    {
                        _paintPartMats[i].SetColor("_OutlineColor", _isShowStroke ? new Color(1f, 1f, 1f, 1f) : new Color(1f, 1f, 1f, 0f));
                    }
                }
                yield return Coro.Wait(0.2f);
            }
        }

        private IEnumerator ShinConstantly()
        {
            while (true)
            {
                // Starts a new blink every 3 s, overwriting _shineOnceCor each time.
                ShineStrokeOnce();
                yield return Coro.Wait(3f);
            }
        }

        public int GetUnPaintIndex()
        {
            for (int i = 0; i < _paintPartMats.Count; i++)
            {
                if (earPaintStateMarks[i] != 1)
                {
                    return i;
                }
            }
            // Also returns 0 when every part is painted, so a result of 0 does not by itself mean
            // part 0 is unpainted.
            return 0;
        }


        public void Hide()
        {
            // Hides only the animator's object, not this widget's root.
            TigerAnim.gameObject.SetActive(false);
        }

        public void PlayIdle()
        {
            TigerAnim.SetTrigger("Idle");
        }

        public void PlayPaintIdle()
        {
            TigerAnim.SetTrigger("PaintIdle");
        }

        public void PlayFeedback()
        {
            TigerAnim.SetTrigger("HappyFeedback");
        }

        public void PlayExcited()
        {
            TigerAnim.SetTrigger("Excited");
        }

        public void PlayHappy()
        {
            TigerAnim.SetTrigger("Happy");
        }

        public void PlayTalk()
        {
            TigerAnim.SetTrigger("Talk");
        }

        public void PlayExplain()
        {
            TigerAnim.SetTrigger("Explain");
        }
    }
}
