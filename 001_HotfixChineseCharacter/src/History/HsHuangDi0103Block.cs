/*
 * Runs a round-based puzzle in which each right answer flies two effect objects from the chosen
 * item to the next two points of a magic circle and then lights those points. Load places the
 * circle under the game prefab, FindGameObject supplies the camera, camera target and dragon, and
 * InitGameData turns on black fog. The _index field carries across rounds, so each answer uses the
 * next pair of circle points. After the final round the circle finish effect, a camera move and
 * the dragon's entrance all play before the base right-answer handling runs.
 */
using System.Collections;
using System.Collections.Generic;
using App.Main;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using ILRuntime.Redstone;
using UnityEngine;
using static XPI.Res;

namespace Hotfix.ChineseCharacter.History
{
    public class HsHuangDi0103Block : HsGameBaseBlock
    {
        /// <summary>
        /// Set in Load only when the circle prefab loads; its Points are the flight targets for the
        /// item effects.
        /// </summary>
        private MagicCircleWidget _magicCircle;
        private HsGameBaseBlock.MagicCircleType _magicType;
        /// <summary>
        /// Count of circle points used so far, increased once per effect, so the third answer uses
        /// points 4 and 5.
        /// </summary>
        private int _index;
        public const string NAME = "HsHuangDi0103Block";
        private Camera _sceneCamera;
        private Transform _cameraEndPoint;
        private Transform _dragon;


        protected override void InitData()
        {
            base.InitData();
            this._itemEffectPath = this.GetMagicCircleItemEffectPath(this._magicType);
            // Must stay 2, because LightMagicCircle lights exactly points _index - 2 and _index -
            // 1 after the loop.
            this._itemEffectNum = 2;
        }

        protected async override UniTask Load()
        {
            // Cancellation of the base load is swallowed rather than thrown, and the Destroyed
            // check after the next await stops a torn-down block from building the circle.
            await base.Load().SuppressCancellationThrow();
            IRes<GameObject> magicCircleRes = await AppCore.Res.LoadAsync<GameObject>(this.GetMagicCirclePath(this._magicType), this.Token);
            if (this.Destroyed) return;
            if (magicCircleRes != null && magicCircleRes.Result != null)
            {
                GameObject gameObject = UnityEngine.Object.Instantiate<GameObject>(magicCircleRes.Result, this._view.GamePrefab.transform);
                gameObject.transform.localScale = Vector3.one * 1.35f;
                gameObject.transform.localPosition = Vector3.zero;
                // Tilts the circle 25 degrees about X at 1.35 times its prefab size, centred on
                // the game prefab.
                gameObject.transform.localEulerAngles = new Vector3(25, 0, 0);
                this._magicCircle = this.AddWidget<MagicCircleWidget>(gameObject.transform);
            }
        }

        protected override void InitGameData()
        {
            base.InitGameData();
            RenderSettings.fog = true;
            RenderSettings.fogColor = Color.black;
            // A negative start distance means fog is already partly applied at the camera, and it
            // reaches full black at 25 units.
            RenderSettings.fogStartDistance = -3;
            RenderSettings.fogEndDistance = 25;
        }

        protected override void PlayRightSound()
        {
            base.PlayRightSound();
            PlayItemEffectRightSound();
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget item)
        {
            // The item is hidden immediately, but base handling is deferred to the end of the
            // coroutine.
            item.SpecialHide();
            AddCoroutine(this.LightMagicCircle(item));
        }

        private IEnumerator LightMagicCircle(HsGameItemBaseWidget item)
        {
            for (int i = 0; i < this._itemEffectNum; i++)
            {
                PlayMagicCircleItemEffectSound(this._magicType);
                // The target is the current circle point mapped through OnSetPos with the scene
                // camera.
                Vector3 pos = this.OnSetPos(this._magicCircle.Points[this._index].transform.position, this._sceneCamera);
                this._itemEffectTrans[i].position = item.transform.position;
                this._itemEffectTrans[i].gameObject.SetActive(false);
                // Deactivating and then reactivating the pooled effect restarts it from the item's
                // position.
                this._itemEffectTrans[i].gameObject.SetActive(true);
                _itemEffectTrans[i].DOMove(pos, 1).SetLink(_itemEffectTrans[i].gameObject);
                this._index++;
            }
            // Waits for the 1 second move tweens to finish before lighting the two points they
            // reached.
            yield return Coro.Wait(1);
            this._magicCircle.PlayPoint(this._index - 2);
            this._magicCircle.PlayPoint(this._index - 1);
            this._currentRoundCount += 1;
            yield return Coro.Wait(0.5f);
            if (this._currentRoundCount == this.RoundCount)
            {
                this._magicCircle.PlayFinishEffect();
                this._sceneCamera.transform.DOMove(this._cameraEndPoint.position, 1.2f).SetLink(this._sceneCamera.gameObject);
                _dragon.GetComponent<Animator>().SetTrigger("Show");
                // The base right-answer call waits for the 1.2 second dragon scale to complete, so
                // the round ends only after the entrance.
                _dragon.DOScale(1.5f, 1.2f).SetLink(_dragon.gameObject).OnComplete(() =>
                {
                    base.OnAnswerRight(item);
                });
            }
            else
            {
                base.OnAnswerRight(item);
            }
        }


        protected override void FindGameObject()
        {
            base.FindGameObject();
            this._sceneCamera = base.FindObjectInGame<Camera>("Camera");
            this._cameraEndPoint = base.FindObjectInGame<Transform>("CameraEndPoint");
            this._dragon = base.FindObjectInGame<Transform>("应龙_NOani_0");
        }
    }
}
