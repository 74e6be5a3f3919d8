/*
 * Plays a pillar scene in which two steps fade in and the character then walks along a path of
 * points. Load caches transforms and takes the first material of each step's renderer. It sets
 * both to alpha 0 at once, so the steps start invisible. PlayAnimation moves the cameras and fades
 * the steps in one after another. Once both are visible, it walks the character through
 * PathParent's children on layer 13, also raising two neighbouring objects to that layer on map
 * index 2. When the walk completes, it restores the layers, turns the character, and invokes the
 * callback.
 */
using ILRuntime.Redstone;
using UnityEngine;
using UnityEngine.Events;
using DG.Tweening;

namespace Hotfix.ChineseCharacter.OpenGift
{
    public class PillarBridgeWidget : PillarWidget
    {
        /// <summary> 台阶 </summary>
        public GameObject Tai_jie { get; private set; }

        /// <summary> 台阶1 </summary>
        public GameObject PlotOne { get; private set; }

        /// <summary> 台阶2 </summary>
        public GameObject PlotTwo { get; private set; }
        

        /// <summary> 指示灯动画</summary>
        public GameObject LightAni { get; private set; }

        public Animator LightAni_Animator { get; private set; }

        /// <summary> 运动轨迹主节点</summary>
        public GameObject PathParent { get; private set; }

        /// <summary> 附加镜头点 </summary>
        public GameObject PlayAniCamPoint { get; private set; }

        /// <summary> 多宝卡带镜头点 </summary>
        public GameObject TalkCamPoint { get; private set; }

        /// <summary>
        /// Filled and restored only when the map index is 2; the two objects share the character's
        /// raised layer during the walk.
        /// </summary>
        private Transform[] _changeLayers;

        /// <summary>
        /// Index 0 belongs to PlotOne and index 1 to PlotTwo; reading Renderer.materials gives
        /// per-renderer material instances, so the fades affect only these steps.
        /// </summary>
        private Material[] _materials;

        protected PillarBridgeWidget(Transform transform) : base(transform)
        {
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            Tai_jie = BaseView.FindObject("汉字主版本-开礼物6-旋转柱子/台阶", transform);
            PlotOne = BaseView.FindObject("汉字主版本-开礼物6-旋转柱子/台阶/汉字主版本-开礼物6-台阶 (1)", transform);
            PlotTwo = BaseView.FindObject("汉字主版本-开礼物6-旋转柱子/台阶/汉字主版本-开礼物6-台阶 (2)", transform);
            LightAni = BaseView.FindObject("汉字主版本-开礼物6-旋转柱子/汉字@指示灯_NOani_0", transform);
            LightAni_Animator = LightAni.GetComponent<Animator>();
            PathParent = BaseView.FindObject("汉字主版本-开礼物6-旋转柱子/PathParent", transform);
            PlayAniCamPoint = BaseView.FindObject("汉字主版本-开礼物6-旋转柱子/PlayAniCamPoint", transform);
            TalkCamPoint = BaseView.FindObject("汉字主版本-开礼物6-旋转柱子/TalkCamPoint", transform);
        }

        public override void Load()
        {
            _talkCamPoint = TalkCamPoint.transform;
            _startPoint = PathParent.transform.GetChild(0);
            _lightAni = LightAni_Animator;
            _materials = new Material[2];
            _materials[0] = PlotOne.GetComponent<MeshRenderer>().materials[0];
            _materials[1] = PlotTwo.GetComponent<MeshRenderer>().materials[0];
            // A zero-duration fade sets alpha to 0 immediately.
            _materials[0].DOFade(0,0).SetLink(PlotOne);
            _materials[1].DOFade(0,0).SetLink(PlotTwo);
        }


        /// <summary>
        /// 桥梁动画
        /// </summary>
        public override void PlayAnimation(Animator duoBaoAni, Animator duoBaoHeadAni, Camera mainCamera,
            Camera propCamera, Camera highestCamera,
            System.Action callBack)
        {
            CameraMove(mainCamera, propCamera, highestCamera, PlayAniCamPoint.transform.position, 3.8f);
            // With two materials, step 0 fades from 0 to 0.5 s and step 1 from 0.5 to 1 s, and
            // each plays the step sound as its fade starts. walkDelay is 2 × 0.5 = 1 s, so the
            // walk begins once both steps are shown.
            int l = _materials.Length;
            float walkDelay = l * 0.5f;
            for (int i = 0; i < l; i++)
            {
                _materials[i].DOFade(1f, 0.5f).OnStart(() =>
                { 
                    Audio.Sound.Play("opengiftmap.seg/audio/sound/sfxcggg01046.ogg"); 
                }).SetDelay(0.5f * i).SetLink(gameObject);
            }

            // l is reused as the number of path points. The path includes child 0, and the walk
            // lasts 0.9 s per point, so four children give 3.6 s.
            l = PathParent.transform.childCount;
            var posArray = new Vector3[l];
            for (int i = 0; i < l; i++)
            {
                posArray[i] = PathParent.transform.GetChild(i).position;
            }
            var duobaoTf = duoBaoAni.transform;
            // The character's current layer is saved so it can be restored after the walk; on map
            // 2 the two extra objects are also set to this value.
            var defaultlayer = duobaoTf.gameObject.layer;
            const int targetLayer = 13;
            ChangeLayer(duobaoTf, targetLayer);
            if (_mapIndex == 2)
            {
                _changeLayers = new Transform[2];
                // Both objects are found by name under this widget's parent, so they must exist
                // there whenever the map index is 2.
                Transform tf = BaseView.FindObject("PillarSlide/汉字主版本-开礼物6-滑梯柱子01", transform.parent).transform;
                _changeLayers[0] = tf;
                ChangeLayer(tf,targetLayer);
                tf = BaseView.FindObject("汉字主版本-开礼物6-前景云02 (1)",transform.parent).transform;
                _changeLayers[1] = tf;
                ChangeLayer(tf, targetLayer);
            }
            duobaoTf.DOPath(posArray, 0.9f * l).SetDelay(walkDelay).OnStart(() =>
            {
                duoBaoAni.SetTrigger("Walk");
                duoBaoHeadAni.SetTrigger("Walk");
                Audio.Sound.Play("opengiftmap.seg/audio/sound/sfxcggg01047.ogg",true);
            }).SetEase(Ease.Linear).SetLink(duobaoTf.gameObject).OnComplete(() =>
            {
                // Stops the walk sound that was started by name when the path tween began.
                Audio.Sound.GetInfo("opengiftmap.seg/audio/sound/sfxcggg01047.ogg").Stop(false,true);
                ChangeLayer(duobaoTf, defaultlayer);
                // The character's last child is snapped to 90 degrees on x, and the character then
                // turns to 180 degrees on y over 0.3 s.
                duobaoTf.GetChild(duobaoTf.childCount-1)
                    .DOLocalRotate(new Vector3(90, 0, 0), 0).SetLink(duobaoTf.gameObject);
                duobaoTf.DOLocalRotate(new Vector3(0, 180, 0), 0.3f).SetEase(Ease.Linear)
                    .SetLink(duobaoTf.gameObject);
                duoBaoAni.SetTrigger("Idle");
                duoBaoHeadAni.SetTrigger("Idle");
                if (_mapIndex == 2)
                {
                    for (int i = 0; i < _changeLayers.Length; i++)
                    {
                        ChangeLayer(_changeLayers[i].transform, defaultlayer);
                    }
                }
                if (!_isLastPillar)
                {
                    // For pillars that are not last, the callback runs after a 1 s interval whose
                    // sequence is linked to this widget's gameObject; for the last pillar it runs
                    // at once.
                    DOTween.Sequence().AppendInterval(1f).AppendCallback(()=> { callBack?.Invoke(); })
                        .SetLink(gameObject);
                }
                else
                {
                    callBack?.Invoke();    
                }
                
            });
           
            
        }
    }
}
