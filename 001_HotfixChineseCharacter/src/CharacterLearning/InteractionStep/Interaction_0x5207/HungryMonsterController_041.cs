/*
 * Controls a monster that eats a fruit and then changes its skin texture. PreInit starts an
 * asynchronous texture load and caches the animator and the skinned mesh. Init takes the material
 * instance and scales the monster in. HungryEat maps a fruit name to a texture slot, an animator
 * trigger and an extra delay, then hands off to PlayEat. PlayEat plays the eat animation, effect
 * and sound, waits 2 s, swaps the texture, fires the trigger and then the caller's callback after
 * a further wait. LoadRes is async void, so PreInit returns before the textures arrive, and each
 * slot stays null until its load completes.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using XPI;
namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5207
{
    public class HungryMonsterController_041 : BaseWidgetWithSObject
    {
        private SkinnedMeshRenderer _skmr;
        private Texture[] _colorTex ;
        private Animator _anim;

        private Material _mat;

        private Transform _thisTrans;

        private string _hitName;

        /// <summary>
        /// This maps each skin texture's asset name to its slot in _colorTex, so every loaded
        /// texture's name must be one of these keys.
        /// </summary>
        private Dictionary<string, int> _dataDic = new Dictionary<string, int>
        {
            { "MonsterSkin_Pink", 0 }, { "MonsterSkin_Purple", 1 }, { "MonsterSkin_Green", 2 },
            { "MonsterSkin_Blue", 3 }, { "MonsterSkin_Yellow", 4 }

        };

        protected HungryMonsterController_041(Transform trans) : base(trans)
        {
        }

        public void PreInit()
        {
            _colorTex = new Texture[5];
            LoadRes();
            _skmr = transform.GetChild(0).GetChild(6).GetComponent<SkinnedMeshRenderer>();
            _anim = transform.GetChild(0).GetComponent<Animator>();
        }
        private async void LoadRes()
       {
           List < string > strList= new List<string>();
           //动态加载贴图
           foreach (var name in R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x5207.z_0x5207_seg.texture.all)
           {
               // Contains is case-sensitive, so only resource names that hold the lowercase text
               // are loaded.
               if(name.Contains("monsterskin")) strList.Add(name);
           }
           if (strList.Count>0)
           {
               for (int i = 0; i < strList.Count; i++)
               {
                   var texRes = await AppCore.Res.LoadAsync<Texture>(strList[i], Token);
                   // Failed loads are skipped and leave their slot null.
                   if (null!=texRes.Result)
                   {
                       // The slot comes from the loaded asset's name; a texture named
                       // MonsterSkin_Blue, for example, goes to slot 3.
                       _colorTex[_dataDic[texRes.Result.name]] = texRes.Result;
                   }
               }
           }
       }

        public void Init()
        {
            // Renderer.materials returns per-renderer material instances, so the texture swap
            // changes only this monster.
            _mat = _skmr.materials[0];
            _thisTrans = transform;
            _thisTrans.DOScale(1.5f, 0.3f).SetLink(gameObject);
        }

        //播放怪物状态方法
        private void PlayAnimState(string stateName)
        {
            _anim.SetTrigger(stateName);
        }

        //吃东西
        private void PlayEat(int texNum, Action callBack)
        {
            PlayAnimState("eat");
            App.Main.EffectManager.HideHolders("通用精灵吃东西", gameObject);
            App.Main.EffectManager.ShowHolders("通用精灵吃东西", gameObject);
            Vector3 localScale = transform.localScale;
            // The monster grows by 10% of its current scale, from 1.5 to 1.65 after Init.
            transform.DOScale(localScale * 1.1f, 0.5f).SetEase(Ease.OutBack).SetLink(gameObject);
            Audio.Sound.Play("z_0x5207.seg/audio/sound/sfxcgxzqie15604.ogg");
            float ApTime = 0;
            
            // ApTime is 0, so the texture swap and the hit trigger come 2 s after eating starts.
            RefSObject.Invoke(() =>
            {
                App.Main.EffectManager.HideHolders("通用开心特效01", gameObject);
                App.Main.EffectManager.ShowHolders("通用开心特效01", gameObject);
                Audio.Sound.Play("z_0x5207.seg/audio/sound/sfxcgxzqie15609.ogg");
                ChangeColor(_colorTex[texNum]);
                PlayAnimState(_hitName);
                callBack?.Invoke();
            }, 2 + ApTime);
        }

        //怪物吃水果
        public void HungryEat(string name, Action callBack)
        {
            // A name that matches no case keeps slot 0 and no extra delay, and _hitName keeps its
            // value from the previous call.
            int texNum = 0;
            float appendTime = 0;
            switch (name)
            {
                case "苹果":
                    _hitName = "apple";
                    break;
                case "橘子":
                    texNum = 4;
                    _hitName = "orange";
                    break;
                case "蓝莓":
                    texNum = 3;
                    _hitName = "orange";
                    break;
                case "草莓":
                    _hitName = "berry";
                    appendTime = 1;
                    break;
                case "西瓜":
                    _hitName = "melon";
                    appendTime = 3;
                    break;
            }

            // The caller's callback runs 1 + appendTime seconds after the swap; for 西瓜 that is 2 +
            // 1 + 3 = 6 s after HungryEat is called.
            PlayEat(texNum, () => { RefSObject.Invoke(() => { callBack?.Invoke(); }, 1f + appendTime); });
        }

        //改变颜色
        private void ChangeColor(Texture tex)
        {
            _mat.SetTexture("_MainTex", tex);
            Audio.Sound.Play("z_0x5207.seg/audio/sound/sfxcgxzqie15608.ogg");
        }

        public void SetDis()
        {
            gameObject.SetActive(false);
        }
    }
}
