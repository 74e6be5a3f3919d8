/*
 * Runs a history game block where each correct answer flies the item effect to a tent picked at
 * random. That tent pulses and then shrinks to nothing with a transform effect and smoke sound,
 * and it is then taken out of the pool. Load fetches a night ground material. InitGameData swaps
 * it onto the terrain and turns on fog, and only does so when the material loaded. Earlier rounds
 * hand off to the base answer logic after a 0.5 s timeout. The last round first moves the camera
 * to its end point and then opens the tent by driving its blend shape.
 */
using System.Collections.Generic;
using App.Main;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using UnityEngine;

namespace Hotfix.ChineseCharacter.History
{
    public class HsWeiQing0303Block : HsGameBaseBlock
    {
        public const string NAME = nameof(HsWeiQing0303Block);


        private Camera _targetCamera;
        private SkinnedMeshRenderer _tentRenderer;
        private Transform _cameraEndPoint;
        private Transform _tentEffect;
        private List<Transform> _tentTrans = new List<Transform>();

        private Transform _itemEffectTran;
        private Material _groundNightMaterial;
        private Vector3 _endPos;
        protected override void InitData()
        {
            base.InitData();
            _itemEffectPath = "historystory.seg/effect/汉字魔法特效/汉字魔法特效.prefab";
            _itemEffectNum = 1;
        }

        protected override async UniTask Load()
        {
            await base.Load().SuppressCancellationThrow();
            var groundNight =
                await AppCore.Res.LoadAsync<Material>("hscharacterweiqing.seg/material/夜晚沙漠.mat", Token);
            if (Destroyed) return;
            if (groundNight != null && groundNight.Result != null)
            {
                _groundNightMaterial = groundNight.Result;
            }
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _targetCamera = FindObjectInGame<Camera>("Camera");
            _tentRenderer = FindObjectInGame<SkinnedMeshRenderer>("汉字@帐篷_互动_打开_NOani_0/沙漠营帐");
            _cameraEndPoint = FindObjectInGame<Transform>("CameraEndPoint");

            var tentParent = FindObjectInGame<Transform>("帐篷");
            // Collects every child of the tent parent as a tent that can be picked, once, when
            // objects are found.
            for (int i = 0; i < tentParent.childCount; i++)
            {
                _tentTrans.Add(tentParent.GetChild(i));
            }

            _tentEffect = FindObjectInGame<Transform>("通用变身效果01_场景层");
        }
        protected override void InitGameData()
        {
            base.InitGameData();
            // Caches the single effect instance made from the one-entry _itemEffectNum.
            _itemEffectTran = _itemEffectTrans[0];

            // This early return also skips the fog setup, so fog is only turned on when the night
            // material loaded.
            if (_groundNightMaterial == null) return;
            Transform terrain = _sceneObj.transform.Find("场景/地表02");
            if (terrain != null)
            {
                // Assigning renderer.material gives the terrain its own material instance.
                terrain.GetComponent<MeshRenderer>().material = _groundNightMaterial;
            }

            // RenderSettings is scene-wide, so these fog values affect the whole scene and not
            // just this block.
            RenderSettings.fog = true;
            RenderSettings.fogColor = new Color32((byte)46, (byte)41, (byte)87, (byte)255);
            RenderSettings.fogStartDistance = -2.66f;
            RenderSettings.fogEndDistance = 80f;
        }

        protected override void PlayRightSound()
        {
            base.PlayRightSound();
            _itemEffectTran.gameObject.SetActive(false);
            PlayItemEffectRightSound();
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget item)
        {
            PlayItemColorEffectFlySound();
            item.SpecialHide();
            // Unlike the magic circle flow, the count goes up before the animation, so the later
            // check sees the finished round.
            _currentRoundCount++;
            // Random.Range with ints excludes the upper bound, so index is a valid slot among the
            // tents still left. There must be at least one tent left each round.
            var index = Random.Range(0, _tentTrans.Count);
            _endPos = OnSetPos(_tentTrans[index].position, _targetCamera);
            _tentEffect.position = _tentTrans[index].position;
            // Keeps the tent's x and z but pins the effect to height -0.6.
            _tentEffect.position = new Vector3(_tentEffect.position.x, -0.6f, _tentEffect.position.z);
            _itemEffectTran.position = item.transform.position;
            _itemEffectTran.gameObject.SetActive(true);
            _itemEffectTran.DOMove(_endPos, 1)
                .SetLink(_itemEffectTran.gameObject)
                .OnComplete(() =>
                {
                    Sequence seq = DOTween.Sequence();
                    // Two pulses to 1.2x and back take 0.6 s, and then the 0.3 s shrink to zero
                    // follows. The smoke effect and sound start at the shrink, 0.6 s in.
                    seq.Append(_tentTrans[index].DOScale(Vector3.one * 1.2f, 0.2f));
                    seq.Append(_tentTrans[index].DOScale(Vector3.one, 0.1f));
                    seq.Append(_tentTrans[index].DOScale(Vector3.one * 1.2f, 0.2f));
                    seq.Append(_tentTrans[index].DOScale(Vector3.one, 0.1f));
                    seq.Append(_tentTrans[index].DOScale(Vector3.zero, 0.3f)
                        .OnStart(() =>
                        {
                            EffectManager.PlayHolders(_tentEffect.name, _tentEffect.gameObject);
                            PlayChangeSmokeSound();
                        })
                    );

                    seq.SetLink(_tentTrans[index].gameObject).OnComplete(() =>
                    {
                        // Taking the shrunken tent out of the list keeps it from being picked in
                        // later rounds.
                        _tentTrans.RemoveAt(index);
                        AddTimeOut(() =>
                        {
                            if (_currentRoundCount == RoundCount)
                            {
                                _targetCamera.transform.DOMove(_cameraEndPoint.transform.position, 1.2f)
                                    .SetLink(_targetCamera.gameObject).OnComplete(() =>
                                    {
                                        // The getter always returns 0, so blend shape 0 goes from
                                        // 0 to 100 over 1.5 s. The base answer logic runs only
                                        // once it finishes.
                                        DOTween.To(() => 0, x => { _tentRenderer.SetBlendShapeWeight(0, x); }, 100,
                                            1.5f).OnComplete(() => base.OnAnswerRight(item)).SetLink(_tentRenderer.gameObject);
                                    });
                            }
                            else
                            {
                                base.OnAnswerRight(item);
                            }
                        }, 0.5F);
                    });
                });
        }
    }
}
