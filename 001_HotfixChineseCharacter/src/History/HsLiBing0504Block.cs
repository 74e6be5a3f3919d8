/*
 * Runs a fireball answer round against a fogged character. Each right answer flies a loaded effect
 * from the chosen item to a point above the character and plays its hurt animation. Every third
 * answer also thins the fog by lowering its tint alpha. Setup runs in this order: FindGameObject
 * stores the scene references, Load creates the fog and finds its three renderers, then
 * InitGameData reads both. On the last answer the fog stops, the character plays its exhausted
 * trigger and the camera moves to its end point before the base handler runs.
 */
using System;
using System.Collections.Generic;
using App.Main;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Hotfix.ChineseCharacter.History
{
       public class HsLiBing0504Block : HsGameBaseBlock
    {
        public const string NAME = "HsLiBing0504Block";
        private Transform _itemEffectTran;
        private Camera _targetCamera;
        private List<Material> _materialList;
        private Transform _cameraEndPoint;
        private Transform _chunFen;
        private Animator _animalAnima;
        private Vector3 _moveEnd;
        private Color _color;
        private ParticleSystem _fog;

        /// <summary>
        /// Filled in Load only when the fog prefab loads. InitGameData iterates it to give each
        /// renderer its own material copy.
        /// </summary>
        private ParticleSystemRenderer[] _fogRenders;

        
        protected override void InitData()
        {
       
            base.InitData();
            _itemEffectPath = "historystory.seg/effect/火球弹道/火球弹道.prefab";
            // One effect instance is requested, so InitGameData takes index 0 of the loaded
            // effects as the fireball.
            _itemEffectNum = 1;

        }

        protected  override async UniTask Load()
        {
            // Cancellation of the base load is swallowed here. The Destroyed check below stops the
            // rest of the setup once the block is gone.
            await base.Load().SuppressCancellationThrow();
            
            var loadFog = await AppCore.Res.LoadAsync<GameObject>("hscharacterlibing.seg/effect/雾气环绕特效/雾气环绕特效.prefab", Token);

            if (Destroyed)
                return;

            if (loadFog!=null&&loadFog.Result!=null)
            {
                // The fog is parented to the same character transform that FindGameObject stores,
                // so it moves with the character. Its three smoke renderers are looked up by fixed
                // child paths.
                var fog = Object.Instantiate(loadFog.Result, FindObjectInGame<Transform>("春分_NOani_0"));
                _fog=fog.GetComponent<ParticleSystem>();
                _fogRenders=new ParticleSystemRenderer[3];
                _fogRenders[0]=fog.transform.Find("空层/smoke").GetComponent<ParticleSystemRenderer>();
                _fogRenders[1] = fog.transform.Find("空层/smoke (1)").GetComponent<ParticleSystemRenderer>();
                _fogRenders[2] = fog.transform.Find("空层/smoke (2)").GetComponent<ParticleSystemRenderer>();
            }
            
            

            
        }

        protected override void InitGameData()
        {
            base.InitGameData();
            _itemEffectTran = _itemEffectTrans[0];
            // The three explosion children are enlarged to 180 times unit scale.
            _itemEffectTran.Find("Eff_bao01").localScale = 180*Vector3.one;
            _itemEffectTran.Find("Eff_bao02").localScale = 180 * Vector3.one;
            _itemEffectTran.Find("Eff_bao04").localScale = 180 * Vector3.one;
            
            // The target is the character's position converted by OnSetPos with the scene camera,
            // then lifted 50 units on y.
            _moveEnd = OnSetPos(_chunFen.position, _targetCamera);
            _moveEnd.y += 50;
            // Gray at half alpha. Only the alpha changes later, and it starts equal to _mixValue.
            _color=new Color(0.5f,0.5f,0.5f,0.5f);
            var index = 0;

            _materialList=new List<Material>();
            foreach (var fogRender in _fogRenders)
            {
                // Each renderer gets a new material copy held in _materialList, so the fade tween
                // reaches all three through one list.
                _materialList.Add(new Material(fogRender.material));
                fogRender.material = _materialList[index];
                index++;
            }

        }

        protected override void PlayRightSound()
        {
            base.PlayRightSound();
            PlayItemEffectRightSound();

        }

        /// <summary>
        /// Current fog alpha. Each fade lowers it by 0.15, for example 0.5 to 0.35 after the third
        /// answer and 0.35 to 0.2 after the sixth.
        /// </summary>
        private float _mixValue = 0.5f;
        protected override void OnAnswerRight(HsGameItemBaseWidget item)
        {
           PlayMagicCircleItemEffectSound(MagicCircleType.火魔法阵);
            
            _itemEffectTran.position = item.transform.position;
            _itemEffectTran.gameObject.SetActive(true);

            _itemEffectTran.DOMove(_moveEnd, 1).SetLink(_itemEffectTran.gameObject).OnComplete(() =>
            {
                // Compared before the increment below, so the hurt trigger fires unless the count
                // already equals RoundCount.
                if (_currentRoundCount != RoundCount)
                {
                    _animalAnima.SetTrigger("Hurt");
                }
                _currentRoundCount++;
                // Half a second after impact the fireball is hidden and the round outcome is
                // decided.
                AddTimeOut(() =>
                {
                    _itemEffectTran.gameObject.SetActive(false);
                    if (_currentRoundCount == RoundCount)
                    {
                        _fog.Stop();
                        _animalAnima.SetTrigger("春分累趴");
                        // Linked to the camera object, so the tween is killed if the camera is
                        // destroyed.
                        _targetCamera.transform.DOMove(_cameraEndPoint.position, 1.2f).SetLink(_targetCamera.gameObject);
                        base.OnAnswerRight(item);
                        return;
                    }

                    // The fog fades only on multiples of three that are not the final round, since
                    // the final round returns above.
                    if (_currentRoundCount % 3 == 0)
                    {
                        // Each tween frame copies the animated value into the tint alpha of every
                        // material in the list. The tween is tied to the game prefab's lifetime.
                        DOTween.To(() => _mixValue, x => _mixValue = x, _mixValue - 0.15f, 0.5f).OnUpdate(() =>
                        {
                            _color.a = _mixValue;
                            for (var i = 0; i < _materialList.Count; i++)
                            {
                                _materialList[i].SetColor("_TintColor",_color);
                                _materialList[i].SetColor("_TintColor",_color);
                            }
                            
                        }).SetLink(_view.GamePrefab);
                    }



                    base.OnAnswerRight(item);
                }, 0.5f);
                
            });
            
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _targetCamera = FindObjectInGame<Camera>("Camera");
            _cameraEndPoint = FindObjectInGame<Transform>("CameraEndPoint");
            // The character transform supplies both the fireball target and the Animator that
            // drives Hurt and the exhausted trigger.
            _chunFen=FindObjectInGame<Transform>("春分_NOani_0");
            _animalAnima=_chunFen.GetComponent<Animator>();
            
        }
    }
}
