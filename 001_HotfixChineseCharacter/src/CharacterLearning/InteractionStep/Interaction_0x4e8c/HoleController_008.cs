/*
 * Runs one hole that reacts to a hit from the dragged tool according to progressNum: an animal
 * comes out, a seed drops in, or the seed shrinks away and the plant appears. Instance creates
 * copies of the animal, plant and seed under the hole and wires up their controllers. It must run
 * before the hit, query and animal methods, which use those controllers. isHit makes a hit count
 * only once; this code only ever sets it to true. The animal's move-over callback is forwarded to
 * the action given to Init.
 */
using System;
using DG.Tweening;
using UnityEngine;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x4e8c
{
    public class HoleController_008 : BaseWidget
    {
        public GameObject holeObj;

        /// <summary>
        /// HitDragObj reads this: 0 brings the animal out, 1 drops the seed, 2 grows the plant.
        /// </summary>
        public int progressNum;//当前进度

        /// <summary>
        /// The height above its resting spot from which ScaleSeed drops the seed.
        /// </summary>
        public float tempDis = 0.8f;

        public Transform[] plants;
        public Transform[] animals;
        public Transform[] seeds;
        
        //动物
        private AnimalController_008 _animCtrl;
        //植物
        private PlantController_008 _plantCtrl;
        //种子
        private Transform _seed;
        
        private Transform _thisTrans;
        
        //飞出的道具
        private Transform _flyout;

        public bool isHit = false;

        private Action _moveOver;

        protected HoleController_008(Transform trans) : base(trans)
        {
        }

        public void PreInit(Transform[] plantArr, Transform[] animalArr, Transform[] seedArr, Transform flyout)
        {
            plants = plantArr;
            animals = animalArr;
            seeds = seedArr;
            _flyout = flyout;
        }

        public void Init(Action moveOver)
        {
            _thisTrans = transform;
            // The first child of the hole's transform.
            holeObj = _thisTrans.GetChild(0).gameObject;
            
            gameObject.SetActive(true);
            _moveOver = moveOver;
        }

        public void StopAnim()
        {
            // Freezes the plant's animation by setting the animator speed to zero; needs Instance
            // to have run.
            if(null != _plantCtrl.anim)
            {
                _plantCtrl.anim.speed = 0;
            }
        }

        public bool IsPlantOut()
        {
            // True once the plant is out and its feedback is not playing.
            return _plantCtrl.isOut && !_plantCtrl.isShowingFeedback;
        }

        public void PlantFinish()
        {
            _plantCtrl.isFinish = true;
        }

        public void AnimalMove()
        {
            _animCtrl.MoveRight();
        }

        public void CheckMoveOut(Action callBack)
        {
            _animCtrl.CheckMoveOut(callBack);
        }

        public bool CheckMoveOut()
        {
            // True once the animal has jumped and its feedback is not playing.
            return _animCtrl.isJump && !_animCtrl.isShowingFeedback;
        }

        private void AnimalOut(int num)
        {
            // Maps num 3 to 5 onto 0 to 2 (so 4 → 1); 6 and 7 become 3 and 4. Any other value
            // leaves clip null.
            if(num > 2)
            {
                num -= 3;
            }
            
            string clip = null;
            
            switch (num)
            {
                case 0:
                    clip = "z_0x4e8c.seg/audio/sound/sfxcgxzer00502.ogg";
                    break;
                case 1:
                    clip = "z_0x4e8c.seg/audio/sound/sfxcgxzer00503.ogg";
                    break;
                case 2:
                    clip = "z_0x4e8c.seg/audio/sound/sfxcgxzer00504.ogg";
                    break;
                case 3:
                    clip = "z_0x4e8c.seg/audio/sound/sfxcgxzer00505.ogg";
                    break;
                case 4:
                    clip = "z_0x4e8c.seg/audio/sound/sfxcgxzer00506.ogg";
                    break;
            }
            
            Audio.Sound.Play(clip);
            
            _animCtrl.MoveOut();
        }
        
        private void PlantOut()
        {
            Audio.Sound.Play("z_0x4e8c.seg/audio/sound/sfxcgxzer00512.ogg");
            _seed.DOScale(0, 0.2f).OnComplete(() =>
            {
                _plantCtrl.PlantOut();
            }).SetLink(_seed.gameObject);
        }

        public void HitDragObj(int num)
        {
            // Only the first hit counts. A progressNum outside 0 to 2 still sets isHit but does
            // nothing else.
            if(isHit)
            {
                return;
            }

            isHit = true;

            switch (progressNum)
            {
                case 0:
                    AnimalOut(num);
                    break;
                case 1:
                    ScaleSeed();
                    break;
                case 2:
                    PlantOut();
                    break;
            }
        }
        
        private void ScaleSeed()
        {
            // The seed is lifted by tempDis and shown at full size, then falls to local y 0 over
            // 0.3 s.
            _seed.localPosition += new Vector3(0, tempDis, 0);
            _seed.localScale = Vector3.one;
            Audio.Sound.Play("z_0x4e8c.seg/audio/sound/sfxcgxzer00510.ogg");
            _seed.DOLocalMoveY(0, 0.3f).SetEase(Ease.Linear).OnComplete(() =>
            {
                _seed.DOScale(1, 0.3f).SetLink(_seed.gameObject);
            }).SetLink(_seed.gameObject);
        }

        public void Instance(int lastInsNum, int animalIndex, int plantIndex, Action<int> insNumCallBack, Action playFeedback)
        {
            // Picks a seed index that differs from lastInsNum whenever animals has more than one
            // entry: with 3 animals and lastInsNum 1, a draw of 1 becomes 2. seeds needs at least
            // as many entries as animals.
            int insNum = UnityEngine.Random.Range(0, animals.Length);
            if (insNum == lastInsNum)
            {
                insNum = (insNum + 1) % animals.Length;
            }

            // The animal prefab is chosen by animalIndex, not by the random index.
            var animal = UnityEngine.Object.Instantiate(animals[animalIndex], _thisTrans);
            animal.DOScale(1, 0.3f).SetEase(Ease.InOutBack).SetLink(animal.gameObject);
            _animCtrl = AddWidget<AnimalController_008>(animal);
            _animCtrl.PreInit(_flyout);
            _animCtrl.Init(animalIndex, ()=>
            {
                _moveOver?.Invoke();
            }, playFeedback);
            
            var plant = UnityEngine.Object.Instantiate(plants[plantIndex], _thisTrans);
            _plantCtrl = AddWidget<PlantController_008>(plant);

            // Plant indices 0 and 1 give y 0 and a true flag; index 2 and above give y 3.5 and
            // false.
            var yPos = (plantIndex > 1) ? 3.5f : 0;
            var isHenn = plantIndex < 2;
            
            _plantCtrl.Init(isHenn, yPos, playFeedback);

            _seed = UnityEngine.Object.Instantiate(seeds[insNum], _thisTrans);

            // Reports the chosen seed index, which a later call can pass back as lastInsNum.
            insNumCallBack?.Invoke(insNum);
        }
    }
}
