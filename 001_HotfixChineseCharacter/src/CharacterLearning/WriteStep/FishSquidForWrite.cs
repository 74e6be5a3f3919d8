/*
 * Gives a squid fishing item for the write step its dirt effect. Init copies a base material
 * loaded by LoadDirtyMat and blends a per-sprite dirt texture into the sprite's skinned meshes.
 * PlayFishFeedback flies the squid clone into a bowl and plays the spray. It then raises and
 * lowers the copied material's _Transitions value around the sprite's black animation and a shake
 * effect, settles the clone in the bowl and calls finish. Stop puts the shake effect back and
 * resets _Transitions.
 */
using UnityEngine;
using DG.Tweening;
using System.Collections;
using Cysharp.Threading.Tasks;
using ILRuntime.Redstone;

namespace Hotfix.ChineseCharacter.CharacterLearning.WriteStep
{
    public class FishSquidForWrite : FishItemForWriteBase
    {
        public Animator Anim { get; private set; }
        public GameObject SquidSprayEffect { get; private set; }
        public GameObject ShakeEffect { get; private set; }
        public Material dirtyMatOri;
        public Texture bubbleTex;
        public Ease ease = Ease.OutSine;

        /// <summary>
        /// Copy of dirtyMatOri, created once and reused by every renderer ChangeMaterial touches,
        /// so its _Transitions tweens affect all of them together.
        /// </summary>
        private Material _dirtMat;

        protected override void Initialize()
        {
            base.Initialize();
            // LoadDirtyMat is async void and not awaited, so Initialize returns before dirtyMatOri
            // is set; Init skips the dirt setup while it is still null.
            LoadDirtyMat();
            fishFlyDuration = 0.45f;
            moveSpeed = 6.5f;
            inBasketScale = 0.55f;
            inBasketAngles = new Vector3(0, 90, 0);
            inBasketOffset = Vector3.zero;
            isLookAtPath = false;
        }

        private async void LoadDirtyMat()
        {
            var handle = await AppCore.Res.LoadAsync<Material>("writestep_fishing.seg/material/spritemat.mat", Token);
            // The disposal check keeps a late load from writing into an item that has already been
            // torn down.
            if (!IsDisposed)
                dirtyMatOri = handle.Result;
        }

        public override void Init()
        {
            base.Init();
            if (null == dirtyMatOri)
            {
                return;
            }
            // Only the first Init with a loaded base material creates the copy; later calls reuse
            // it.
            if (null == _dirtMat)
            {
                _dirtMat = new Material(dirtyMatOri);
            }
            LoadTexes(spriteIndex);
        }

        private async void LoadTexes(int index)
        {
            string[] textureNames =
            {
                "writestep_fishing.seg/texture/dirttex/taiyi.png",
                "writestep_fishing.seg/texture/dirttex/dituhe.png",
                "writestep_fishing.seg/texture/dirttex/haizhu.png",
                "writestep_fishing.seg/texture/dirttex/zishu.png",
                "writestep_fishing.seg/texture/dirttex/feifei.png",
                "writestep_fishing.seg/texture/dirttex/fangritu.png",
            };
            // An index outside the six entries, such as -1 or 6, loads nothing and leaves the
            // renderers unchanged.
            if (index >= 0 && index < textureNames.Length)
            {
                var txHandle = AppCore.Res.LoadAsync<Texture>(textureNames[index], Token);
                // Cancellation is swallowed and the handle released, so the code continues only
                // when the item is still alive and a result exists.
                await txHandle.AsUniTask(releaseOnCancel: true).SuppressCancellationThrow();
                if (!IsDisposed && null != txHandle.Result)
                    ApplyTextureToMeshRenderers(txHandle.Result.Result);
            }
        }

        private void ApplyTextureToMeshRenderers(Texture texture)
        {
            // Names containing "太一" put the dirt on two fixed mesh names; any other sprite uses a
            // mesh named after the sprite itself.
            if (spriteName.Contains("太一"))
            {
                string[] meshNames = {"XiaoDiDa_body", "XiaoDiDa_toufa"};
                foreach (var meshName in meshNames)
                {
                    ChangeMaterial(GetSkinnedMeshRenderer(SpritePrefab.transform, meshName), texture);
                }
            }
            else
            {
                ChangeMaterial(GetSkinnedMeshRenderer(SpritePrefab.transform, spriteName), texture);
            }
        }

        private SkinnedMeshRenderer GetSkinnedMeshRenderer(Transform parent, string name)
        {
            return GetTransform(parent, name).GetComponent<SkinnedMeshRenderer>();
        }

        /// <summary>
        /// Slot 0 is replaced by the shared dirt material, with the renderer's own main texture as
        /// _MainTex and the dirt texture as _MainTex2. The property block keeps each renderer's own
        /// _MainTex, since the shared material's _MainTex is overwritten on every call. The array
        /// is assigned back because Renderer.materials hands out a copy.
        /// </summary>
        private void ChangeMaterial(SkinnedMeshRenderer rd, Texture task)
        {
            var mats = rd.materials;
            _dirtMat.SetTexture("_MainTex", mats[0].GetTexture("_MainTex"));
            var block = new MaterialPropertyBlock();
            block.SetTexture("_MainTex", mats[0].GetTexture("_MainTex"));
            rd.SetPropertyBlock(block, 0);
            _dirtMat.SetTexture("_MainTex2", task);
            mats[0] = _dirtMat;
            rd.materials = mats;
        }

        protected override IEnumerator PlayFishFeedback(Vector3 endP, System.Action cb, System.Action finish)
        {
            // Anim is re-read from the clone's hierarchy, replacing the animator InitFinder found
            // on the item.
            Anim = _itemCloneTrans.GetChild(0).GetChild(0).GetComponent<Animator>();
            Anim.enabled = true;
            // The clone stays hidden while it is moved and reparented under the bowl's food point,
            // and is shown once its tweens are set.
            _itemClone.SetActive(false);
            ChineseCharacterUtility.ChangeLayer(_itemClone.transform, 13);
            _itemCloneTrans.position = endP;
            var bowl = bowlsManagerForWrite.GetBowl();
            var bowlTrans = bowl.GetFoodPoint();
            _itemCloneTrans.SetParent(bowlTrans);
            Vector3[] paths = new Vector3[3];
            paths[0] = _itemCloneTrans.position;
            // The landing point sits 0.8 units above the bowl.
            paths[2] = bowl.Bowl.position + new Vector3(0, 0.8f, 0);
            paths[1] = paths[0] + (paths[2] - paths[0]) * 0.65f + Vector3.up * 0.7f;
            
            // With fishFlyDuration 0.45 the flight takes 0.45 s; the rotation below starts at
            // 0.225 s and lasts 0.225 s, so it ends as the squid lands.
            DoPathBesier(_itemCloneTrans, paths[0], paths[2], fishFlyDuration, Vector3.up,0.7f,0.65f).SetLink(_itemCloneTrans.gameObject);

            _itemCloneTrans.DORotate(new Vector3(0, -90, 0), fishFlyDuration * 0.5f)
                .SetDelay(fishFlyDuration * 0.5f).SetLink(_itemCloneTrans.gameObject);
            _itemCloneTrans.gameObject.SetActive(true);

            Audio.Sound.Play("writestep_fishing.seg/audio/sound/sfxcgxzty043.ogg", false);
            bowlsManagerForWrite.AddFood(_itemClone);
            // The fields are cleared once the bowl owns the clone; the rest of the sequence works
            // through this local.
            var tempItemTrans = _itemCloneTrans;
            _itemClone = null;
            _itemCloneTrans = null;
            // Waits 0.35 s, so cb fires and the spray starts just before the 0.45 s flight ends.
            yield return Coro.Wait(fishFlyDuration - 0.1f);
            cb?.Invoke();
            Audio.Sound.Play("writestep_fishing.seg/audio/sound/sfxcgxzty046.ogg", false); //喷墨
            Anim.SetTrigger("Play");
            SquidSprayEffect = GetTransform(tempItemTrans, "乌贼喷墨特效").gameObject;
            SquidSprayEffect.SetActive(true);

            yield return Coro.Wait(1f);
            // One second after the spray, _Transitions rises to 1 over 0.1 s while the sprite
            // plays its black animation.
            _dirtMat?.DOFloat(1, "_Transitions", 0.1f).SetLink(gameObject);
            
            SpriteAnimator.SetTrigger("PlayBlack");
            switch (spriteName)
            {
                case "太一":
                    Audio.Sound.Play("writestep_fishing.seg/audio/sound/sfxcgxzty056.ogg", false);
                    break;
                case "氐土貉":
                    Audio.Sound.Play("writestep_fishing.seg/audio/sound/sfxcgxzty045.ogg", false);
                    break;
                case "腓腓":
                    Audio.Sound.Play("writestep_fishing.seg/audio/sound/sfxcgxzty051.ogg", false);
                    break;
                case "亥猪":
                    Audio.Sound.Play("writestep_fishing.seg/audio/sound/sfxcgxzty053.ogg", false);
                    break;
                case "子鼠":
                    Audio.Sound.Play("writestep_fishing.seg/audio/sound/sfxcgxzty058.ogg", false);
                    break;
            }
            yield return Coro.Wait(0.3f);
            // The shake effect is attached to the sprite's mouth with an identity local transform;
            // Stop reparents it to this item.
            ShakeEffect.transform.SetParent(GetTransform(SpritePrefab.transform, "mouth"));
            ShakeEffect.transform.localPosition = Vector3.zero;
            ShakeEffect.transform.localEulerAngles = Vector3.zero;
            ShakeEffect.transform.localScale = Vector3.one;
            ShakeEffect.SetActive(true);

            yield return Coro.Wait(0.8f);
            // The dirt fades back over 0.8 s. After 0.5 s more, the clone eases into its basket
            // pose over 0.3 s.
            _dirtMat?.DOFloat(0, "_Transitions", 0.8f).SetLink(gameObject);
            yield return Coro.Wait(0.5f);
            tempItemTrans.DOLocalMove(Vector3.zero, 0.3f).SetLink(tempItemTrans.gameObject);
            tempItemTrans.DOScale(inBasketScale, 0.3f).SetLink(tempItemTrans.gameObject);
            tempItemTrans.DOLocalRotate(inBasketAngles, 0.3f).SetLink(tempItemTrans.gameObject);
            bowl.ShowBasketEffect();
            yield return Coro.Wait(0.3f);
            // finish is invoked without a null check, so callers must pass one.
            finish.Invoke();
            // The sprite returns to Idle only when the item has not been marked finished.
            if (!isFinish)
                SpriteAnimator.SetTrigger("Idle");
        }

        public override void Stop()
        {
            base.Stop();
            ShakeEffect.transform.SetParent(transform);
            ShakeEffect.SetActive(false);
            if (null != _dirtMat)
            {
                // Running _Transitions tweens are killed without completing, then the value is
                // forced to 0.
                _dirtMat.DOKill(false);
                _dirtMat.SetFloat("_Transitions", 0);
            }
        }

        protected FishSquidForWrite(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            // All parts are found by hierarchy paths under this item's transform; ItemTrans is the
            // squid root.
            Anim = BaseView.FindObject("乌贼/乌贼缩放/汉字新字教学@乌贼_NOani_0", transform)
                .GetComponent<Animator>();
            SquidSprayEffect = BaseView.FindObject(
                "乌贼/乌贼缩放/汉字新字教学@乌贼_NOani_0/章鱼_1/章鱼_2/章鱼_3/章鱼_4/乌贼喷墨特效", transform);
            ShakeEffect = BaseView.FindObject("甩乌贼汁特效", transform);
            ItemTrans = BaseView.FindObject("乌贼", transform).transform;
        }

        public void FindOutside(Transform outParent)
        {
        }
    }
}
