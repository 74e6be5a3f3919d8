/*
 * Drives one sprite character that moves, is hit by a bullet and turns into a new model.
 * Initialize loads three body textures and three tail textures, reads three waypoint paths from
 * the scene, and caches the old model's three renderers and the new model's two. Init must follow
 * it: Init picks a random body texture, builds one path and stores the hit callback. BeginMove
 * then uses that path and the cached transform. A bullet hit pauses the shared tween and runs the
 * hit animation. It then calls ChangeSprite, which swaps the models and finally hands this
 * controller to the hit callback.
 */
using Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x5df2;
using App.Main;
using DG.Tweening;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5df2
{
    public class SpriteController_033 : BaseWidgetWithSObject
    {
        public Transform Shadow { get; private set; }
        public Transform SugarTrans { get; private set; }

        public SkinnedMeshRenderer SKMR_New { get; private set; }
        public GameObject Sprite_Old { get; private set; }
        public GameObject Sprite_New { get; private set; }
        public GameObject ChangeEffect { get; private set; }
        public GameObject HitEffect { get; private set; }
        public Animator Anim { get; private set; }
        public BoxCollider Box { get; private set; }

        public Texture[] spriteTex;
        public Texture[] spriteTailTex;
        public TransPathArr[] arr;
        public SkinnedMeshRenderer[] sKMR_Olds;
        public SkinnedMeshRenderer[] sKMR_New_Head;
        List<Vector3> _path;
        Transform _thisTrans;
        /// <summary>
        /// Index of the body texture chosen in Init. ChangeSprite reuses it so that the new model
        /// keeps the old model's color.
        /// </summary>
        int _instanceMatNum;

        public enum MoveStyle
        {
            Idle, Liner, Path
        }

        /// <summary>
        /// The single movement tween shared by BeginMove and ContinueStopMove. It stays null, and
        /// ContinueStopMove does nothing, until BeginMove starts a Liner or Path move.
        /// </summary>
        Tween _t;

        protected override void Initialize()
        {
            base.Initialize();
            spriteTex = new Texture[3];
            for (int i = 0; i < 3; i++)
            {
                spriteTex[i] = AppCore.Res.Load<Texture>(z_0x5df2_seg.texture.sprite.all[i]).Result;
            }
            spriteTailTex = new Texture[3];
            spriteTailTex[0] = AppCore.Res.Load<Texture>("z_0x5df2.seg/texture/新汉字-新字教学-第32课角色-已精灵-紫.jpg").Result;
            spriteTailTex[1] = AppCore.Res.Load<Texture>("z_0x5df2.seg/texture/新汉字-新字教学-第32课角色-已精灵-绿.jpg").Result;
            spriteTailTex[2] = AppCore.Res.Load<Texture>("z_0x5df2.seg/texture/新汉字-新字教学-第32课角色-已精灵-黄.jpg").Result;
            arr = new TransPathArr[3];
            // Each of the first three children of this scene object is one path. The children of
            // each path, in hierarchy order, are its waypoints.
            Transform paths = GameObject.Find("第三阶段路径").transform;
            for (int j = 0; j < 3; j++)
            {
                Transform[] temp = new Transform[paths.GetChild(j).childCount];
                for (int i = 0; i < paths.GetChild(j).childCount; i++)
                {
                    temp[i] = paths.GetChild(j).GetChild(i);
                }
                // arr[j] is an array element, so assigning its field writes into the stored struct
                // itself rather than into a copy.
                arr[j].transPath = temp;
            }

            sKMR_Olds = new SkinnedMeshRenderer[3];
            // Child 1 holds the old model and child 0 holds the new one, so these lookups depend
            // on the prefab's child order.
            sKMR_Olds[0] = transform.GetChild(1).Find("头").GetComponent<SkinnedMeshRenderer>();
            sKMR_Olds[1] = transform.GetChild(1).Find("尾巴").GetComponent<SkinnedMeshRenderer>();
            sKMR_Olds[2] = transform.GetChild(1).Find("身体").GetComponent<SkinnedMeshRenderer>();
            sKMR_New_Head = new SkinnedMeshRenderer[2];
            sKMR_New_Head[0] = transform.GetChild(0).Find("头001").GetComponent<SkinnedMeshRenderer>();
            sKMR_New_Head[1] = transform.GetChild(0).Find("身体001").GetComponent<SkinnedMeshRenderer>();
        }
        public void Init(int num, Action<SpriteController_033> hitCallBack)
        {
            // Random.Range with int bounds excludes the upper bound, so the index is 0, 1 or 2,
            // matching the three loaded textures.
            int randomNum = UnityEngine.Random.Range(0, spriteTex.Length);
            _instanceMatNum = randomNum;
            for (int i = 0; i < sKMR_Olds.Length; i++)
            {
                // Reading .material gives each renderer its own material instance, so the texture
                // change affects only this sprite.
                sKMR_Olds[i].material.SetTexture("_MainTex", spriteTex[randomNum]);
            }
            _path = new List<Vector3>();
            _thisTrans = transform;
            // For a num of 3 or more, no path is built and _path stays empty.
            if (num < 3)
            {
                for (int i = 0; i < arr[num].transPath.Length; i++)
                {
                    _path.Add(arr[num].transPath[i].position);
                }
            }
            _hitCallBack = hitCallBack;
        }
        public void Hit(Transform bulletTrans, int randomNum)
        {
            ContinueStopMove(false);

            // Parenting the bullet to SugarTrans makes its local jump end at (0.4, 0.95, 0) on the
            // body and makes it follow the body. The jump has power 0.8, one bounce and a duration
            // of 0.3.
            bulletTrans.SetParent(SugarTrans);
            // The delays chain: Hit(int) runs after 0.1, ChangeSprite runs 0.9 after that, and the
            // callback runs 0.8 after ChangeSprite. That is about 1.8 after the bullet lands.
            ChineseCharacterUtility.Invoke(RefSObject, 0.1f, () =>
            {
                Hit(randomNum);
            });
            bulletTrans.DOLocalJump(new Vector3(0.4f, 0.95f, 0f), 0.8f, 1, 0.3f).SetEase(Ease.Linear).SetLink(bulletTrans.gameObject).OnComplete(() =>
            {
                Audio.Sound.Play("z_0x5df2.seg/audio/sound/sfxcgxzyi13402.ogg");
            });
        }
        public bool isClick;
        Action<SpriteController_033> _hitCallBack;
        public void PlayAnimState(string stateName)
        {
            Anim.SetTrigger(stateName);
        }
        public void ContinueStopMove(bool isContinue)
        {
            if (_t == null)
            {
                return;
            }
            if (isContinue)
            {
                _t.PlayForward();
            }
            else
            {
                _t.Pause();
            }
        }
        public void BeginMove(MoveStyle style)
        {
            // The previous tween is killed first so that only one movement drives the transform at
            // a time.
            _t?.Kill();
            switch (style)
            {
                case MoveStyle.Idle:
                    PlayAnimState("Idle");
                    break;
                case MoveStyle.Liner:
                    PlayAnimState("Jump");
                    var settings = DOTween.Sequence().SetLink(gameObject);
                    // Both target x values are read when the sequence is built. Starting at x = 2,
                    // the sprite goes to 3 over 1 and back to 2 over 1, looping forever.
                    _t = settings.Append(_thisTrans.DOMoveX(_thisTrans.position.x + 1, 1f).SetEase(Ease.Linear).SetLink(gameObject))
                    .Append(_thisTrans.DOMoveX(_thisTrans.position.x, 1f).SetEase(Ease.Linear).SetLink(gameObject))
                     .SetLoops(-1);
                    break;
                case MoveStyle.Path:
                    PlayAnimState("Jump");
                    // One loop over the waypoints takes 6, with linear segments and a path
                    // resolution of 10, and it restarts forever.
                    _t = _thisTrans.DOPath(_path.ToArray(), 6, PathType.Linear, PathMode.Full3D, 10).SetEase(Ease.Linear).SetLoops(-1).SetLink(_thisTrans.gameObject);
                    break;
            }

        }
        public void ChangeSprite(int randomNum)
        {
            if (null != ChangeEffect)
            {
                ChangeEffect.GetComponent<EffectHolder>().Play();
            }

            Audio.Sound.Play("z_0x5df2.seg/audio/sound/sfxcgxzyi13403.ogg");
            AppCore.Facade.SendNotification("characterlearningcmds_play_character_pronunciation");
            Sprite_Old.SetActive(false);
            Sprite_New.SetActive(true);
            for (int i = 0; i < sKMR_New_Head.Length; i++)
            {
                // Head and body take the texture index picked in Init. The tail takes randomNum,
                // which must be 0, 1 or 2 to index spriteTailTex.
                sKMR_New_Head[i].material.SetTexture("_MainTex", spriteTex[_instanceMatNum]);
            }
            SKMR_New.material.SetTexture("_MainTex", spriteTailTex[randomNum]);


            ChineseCharacterUtility.Invoke(RefSObject, 0.8f, () =>
            {
                _hitCallBack?.Invoke(this);
            });
        }
        public void Hit(int randomNum)
        {

            PlayAnimState("Hit");
            ChineseCharacterUtility.Invoke(RefSObject, () =>
            {
                HitEffect.GetComponent<EffectHolder>().Play();
            }, 0.35f);
            ChineseCharacterUtility.Invoke(RefSObject, 0.9f, () =>
            {
                ChangeSprite(randomNum);
            });
        }

        [Serializable]
        public struct TransPathArr
        {
            public Transform[] transPath;
        }



        protected SpriteController_033(Transform transform) : base(transform) { }

        protected override void InitFinder()
        {
            base.InitFinder();

            Shadow = BaseView.FindObject("影子", transform).transform;
            SugarTrans = BaseView.FindObject("新汉字-新字教学-第32课角色-己精灵_NOani_0/Point001/身体总控", transform).transform;
            SKMR_New = BaseView.FindObject("新汉字-新字教学-第32课角色-已精灵_NOani_0/尾巴001", transform).GetComponent<SkinnedMeshRenderer>();
            Sprite_Old = BaseView.FindObject("新汉字-新字教学-第32课角色-己精灵_NOani_0", transform);
            Sprite_New = BaseView.FindObject("新汉字-新字教学-第32课角色-已精灵_NOani_0", transform);
            // Sprite_Old and Anim are the same object, so the Idle, Jump and Hit triggers play on
            // the old model.
            Anim = BaseView.FindObject("新汉字-新字教学-第32课角色-己精灵_NOani_0", transform).GetComponent<Animator>();
            HitEffect = BaseView.FindObject("己精灵受击", transform);
            // ChangeEffect is searched for only under child 0, the new model. It may be missing,
            // which ChangeSprite checks for.
            ChangeEffect = BaseView.FindObject("通用变身效果01_场景层", transform.GetChild(0));
            Box = gameObject.GetComponent<BoxCollider>();
        }

        public void FindOutside(Transform outParent) { }
    }
}
