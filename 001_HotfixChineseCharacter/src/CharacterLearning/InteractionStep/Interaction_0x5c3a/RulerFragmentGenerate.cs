/*
 * Spawns fragment pieces from three pools at free waypoints under PointParent. Spawns repeat on a
 * timer whose interval shortens as the snake grows. It shares unUsePointList and curRulerFragments
 * with every RulerFragmentBody: pieces take and return waypoints and remove themselves when eaten.
 * GenerateOneRulerFragment relies on rulerGameManager, mats, _characterEff and _character, which
 * InitGameManager, InitMats, the async prefab load started in Initialize, and
 * InitCharacter(string) set. StartGenerate places the first pieces, and repeated
 * JudgeInvokeGenerate calls keep the timer in step with the snake's length.
 */
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x5c3a;
using ILRuntime.Redstone;
using UnityEngine;
using static XPI.Res;
using Log = XPI.Log;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5c3a
{
    public class RulerFragmentGenerate:BaseWidgetWithSObject
    {
        /// <summary>
        /// Read every frame by each piece. When true, JudgeInvokeGenerate cancels the timer.
        /// </summary>
        public bool IsGameOver
        {
            get
            {
                return _isGameOver;
            }
            set
            {
                _isGameOver = value;
            }
        }

        /// <summary>
        /// False until the first timer start, which fires at once. Later restarts wait the interval
        /// minus 0.2 seconds first.
        /// </summary>
        public bool IsGuideOver
        {
            get
            {
                return _isGuideOver;
            }
            set
            {
                _isGuideOver = value;
            }
        }

        public RulerGameManager rulerGameManager; 
        public Transform PointParent { get; private set;}
        public Transform FragmentParent { get; private set; }
        public Material[] mats; 
        [Header("初始片段数量 ")]
        public int firstNum = 1;  
        [Header("片段在场景最多总数量 ")]
        public int totalNum = 3;  
        /// <summary>
        /// pointList holds every waypoint; unUsePointList holds those not being used as a spawn
        /// point or a piece's target.
        /// </summary>
        public List<Transform> pointList = new List<Transform>();
        public List<Transform> unUsePointList = new List<Transform>();
        [Header("长度分割点 （数组长度为2,最大值不可超过最长长度）")]
        public int[] changeGenerateTimeNum=new int[2]{6,14};
        [Header("长度分割点 对应 生成片段时间（数组长度为3）")]
        public float[] generateTime=new float[3]{2.5f,1f,0.6f};
        /// <summary>
        /// The interval of the running timer. It starts at 0, so the first JudgeInvokeGenerate
        /// always starts a timer.
        /// </summary>
        public float curGenerateTime;
        /// <summary>
        /// Live pieces, counted against totalNum. _allRulerFragments only grows, one entry per
        /// spawn, in spawn order.
        /// </summary>
        public List<RulerFragmentBody> curRulerFragments=new List<RulerFragmentBody>();
        [Header("片段对象池")]
        public ItemPoolWidget[] rulerFragmentPool;

        private bool _isGuideOver;
        private bool _isGameOver;  
        private  GameObject _characterEff;
        private List<ITimeHandler> _rePeating;
        private string _character;
        /// <summary>
        /// The spawn counter appended to each piece's name; it matches that piece's index in
        /// _allRulerFragments.
        /// </summary>
        private int _index;
        private List<RulerFragmentBody> _allRulerFragments = new List<RulerFragmentBody>();
        protected RulerFragmentGenerate(Transform transform) : base(transform) { }

        protected override void InitFinder()
        {
            base.InitFinder();
            PointParent = BaseView.FindObject("PointParent",transform).transform;
            FragmentParent = BaseView.FindObject("SnakeParent/片段父物体", transform).transform;
        }

        protected override void Initialize()
        {
            base.Initialize();
            // Starts a load without waiting for it, so _characterEff stays null until the load
            // finishes.
            InitCharacter();
            pointList.Clear();
            unUsePointList.Clear();
            // Both lists are refilled with every child of PointParent, in child order.
            for (int i = 0; i < PointParent.childCount; i++)
            {
                pointList.Add(PointParent.GetChild(i));
                unUsePointList.Add(PointParent.GetChild(i)); 
            }
        }

        private async void InitCharacter()
        {
            string characterEff = ChineseCharacterUtility.GetOut_SegResPath("_segment#interaction/prefab/charactereffect.prefab");
            var chineseCharacterPrefab = await AppCore.Res.LoadAsync<GameObject>(characterEff,Token);
            // Stops if the widget was disposed during the load.
            if (IsDisposed)
            {
                return;
            }
            _characterEff = chineseCharacterPrefab.Result;
        }

        public void InitCharacter(string character)
        {
            _character = character;
        }
        
        public void InitGameManager(RulerGameManager gameManager)
        {
            rulerGameManager = gameManager;
            // The three pools come from the first three children of "池子" and are indexed by
            // RulerFragmentType value.
            rulerFragmentPool = new ItemPoolWidget[3];
            Transform fragmentParent = transform.Find("池子");
            for (int i = 0; i < 3; i++)
            {
                rulerFragmentPool[i] = this.AddWidget<ItemPoolWidget>(fragmentParent.GetChild(i));
            }
        }

        public async UniTask InitMats()
        {
            mats = new Material[4];
            string[] materials = Hotfix.ChineseCharacter.R.CharacterLearning.CharacterLearning.InteractionStep.Interaction_0x5c3a.z_0x5c3a_seg.materials.all;
            // Loads the first four material paths in order; GetRenderMat depends on this order.
            for (int i = 0; i < 4; i++)
            {
                var loadMat = await AppCore.Res.LoadAsync<Material>(materials[i],Token);
                if (IsDisposed)
                {
                    return;
                }
                mats[i] = loadMat.Result;
            }
        }
        public void StartGenerate()
        {
            for (int i = 0; i < firstNum; i++)
            {
                GenerateOneRulerFragment();
            }
        }

        /// <summary>
        /// Restarts the timer only when the interval changes. Example: the first call starts at 2.5
        /// seconds with no delay. When the snake reaches length 6, the timer restarts every 1
        /// second, first firing after 0.8 seconds.
        /// </summary>
        public void JudgeInvokeGenerate()
        {
            if (IsGameOver)
            {
                CancelGenerate();
                return;
            }
            if (curGenerateTime!= GetGenerateTime())
            {
                CancelGenerate();
                curGenerateTime = GetGenerateTime();
                if (!IsGuideOver)
                {
                    IsGuideOver = true;
                    _rePeating=ChineseCharacterUtility.InvokeRepeating(RefSObject,GenerateOneRulerFragment, 0, curGenerateTime);
                }
                else
                {
                    _rePeating=ChineseCharacterUtility.InvokeRepeating(RefSObject,GenerateOneRulerFragment, curGenerateTime-0.2f, curGenerateTime);
                }
            }
        }

        public void CancelGenerate()
        {
            ChineseCharacterUtility.CancelInvokeRepeating(_rePeating);
        }

        public void GenerateOneRulerFragment()
        {
            // Skips the spawn when the cap is reached or the manager reports game over.
            if (curRulerFragments.Count >= totalNum||rulerGameManager.isGameOver)
            {
                return;
            }
            List<Transform> snakeShowBody = GetSnakeShowBody();
            // Can be null when every free point is within 0.8 of a visible segment.
            Transform generateTF = GetGeneratePosTF(snakeShowBody);
            if (generateTF == null)
            {
                Log.Info("没有符合条件的未使用的点");
                return;
            }
            // Taken out before the piece holds it as TargetTF, so no other spawn or piece picks
            // it.
            unUsePointList.Remove(generateTF);
            RulerFragmentType rulerFragment = GetRulerPoolType();
            // The pool is indexed by the type's integer value.
            RulerFragmentBody body = rulerFragmentPool[(int)rulerFragment].GetItemByType<RulerFragmentBody>();
            body.SetCharacter(_characterEff,_character);
            body.transform.name = "片段"+_index;
            _index++;
            curRulerFragments.Add(body);
            _allRulerFragments.Add(body);
            Material mat = GetRenderMat(rulerGameManager.colorType);
            body.SetRenderTexture(mat,rulerGameManager.colorType);
            body.InitGenerate(this,generateTF);
            if (rulerFragment==RulerFragmentType.One)
            {
                body.ShowGenerateBody(true);
            }
            else
            {
                body.ShowGenerateBody(false);
            }
        }

        /// <summary>
        /// Returns the piece by spawn order; an index outside the list makes the indexer throw.
        /// </summary>
        public RulerFragmentBody SetBodyReaction(int index)
        {
            return _allRulerFragments[index];
        }

        /// <summary>
        /// With the default arrays: length 3 gives 2.5, length 10 gives 1, and length 20 gives 0.6.
        /// </summary>
        public float GetGenerateTime()
        {
            float curGenerateTime = generateTime[0];
            if (rulerGameManager.snakeHead.length >= changeGenerateTimeNum[0]&& rulerGameManager.snakeHead.length < changeGenerateTimeNum[1])
            {
                curGenerateTime = generateTime[1];
            }  
            else if (rulerGameManager.snakeHead.length >= changeGenerateTimeNum[1])
            {
                curGenerateTime = generateTime[2];
            }
            return curGenerateTime;
        }

        /// <summary>
        /// PurPle maps to 0, Pink to 1, Blue to 2, and any other colour to 3.
        /// </summary>
        public Material GetRenderMat(RulerColorType colorType)
        {
            switch (colorType)
            {
                case RulerColorType.PurPle:
                    return mats[0];
                case RulerColorType.Pink:
                    return mats[1];
                case RulerColorType.Blue:
                    return mats[2];
                default:
                    return mats[3];
            }
        }
        
        public RulerFragmentType GetRulerPoolType()
        {
            // Returns One on every call, so each spawn uses the One pool and calls
            // ShowGenerateBody(true).
            return RulerFragmentType.One;
        }

        /// <summary>
        /// A segment counts as visible when its first child has local scale Vector3.one. A new list
        /// is built on each call.
        /// </summary>
        public List<Transform> GetSnakeShowBody()
        {
            List<Transform> snakeShowBody = new List<Transform>();
            snakeShowBody.Clear();
            for (int i = 0; i < rulerGameManager.SnakeTF.childCount; i++)
            {
                if (rulerGameManager.SnakeTF.GetChild(i).GetChild(0).localScale == Vector3.one)
                {
                    snakeShowBody.Add(rulerGameManager.SnakeTF.GetChild(i));
                }
            }
            return snakeShowBody;
        }

        /// <summary>
        /// Only the first call skips the distance check and returns the free point at index 10.
        /// </summary>
        private bool _isUseGuidePos = true;
        private Transform GetGeneratePosTF(List<Transform> snakeShowBody)
        {
            if (_isUseGuidePos)
            {
                _isUseGuidePos = false;
                return unUsePointList[10];
            }

            bool flag=false;
            Transform newTF = null;
            // Returns the first free point at least 0.8 units from every visible segment, or null
            // if none qualifies.
            for (int i = 0; i < unUsePointList.Count; i++)
            {
                flag = true;
                newTF = unUsePointList[i];
                for (int j = 0; j < snakeShowBody.Count; j++)
                {
                    if (Vector3.Distance(unUsePointList[i].position,snakeShowBody[j].position)<0.8f)
                    {
                        flag = false;
                        newTF = null;
                        break;
                    }
                }

                if (flag)
                {
                    break;
                }
            }
            return newTF;
        }
        public void FindOutside(Transform outParent)
        {
        }
    }
}
