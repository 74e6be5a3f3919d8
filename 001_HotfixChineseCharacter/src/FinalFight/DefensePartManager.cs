/*
 * Builds and drives the enemy's defensive shields in the final fight. It takes one of two paths,
 * chosen by _dataProxy.isBenBen: four wood shields that drop into slots, or a ring of water
 * shields that spin around a pivot. On the water path, SetWaterDefenseParent must be called before
 * Init, because PreDefenseSkill places one water shield under each transform in that array.
 * MoveDefense starts a new volley only when no shield of the active kind is still showing. On the
 * wood path it labels and drops shields and then moves this widget behind one; on the water path
 * it renders each character into a texture and spins the ring.
 */
using System.Collections;
using System.Collections.Generic;
using ILRuntime.Redstone;
using UnityEngine;
using DG.Tweening;
using static XPI.Res;
using App.Main;
using static ILRuntime.Redstone.ILRSCoroutine;
using static Hotfix.Audio;
using Cysharp.Threading.Tasks;

namespace Hotfix.ChineseCharacter.FinalFight
{
    public class DefensePartManager : BaseWidget
    {
        #region field
        private FinalFightDataProxy _dataProxy;
        /// <summary>
        /// Water-path shields, index-aligned with _waterDefense; PreDefenseSkill fills only the
        /// pair of lists for the active path, so these stay null on the wood path.
        /// </summary>
        private List<Defense_WaterWidget> _waterWidgets;
        /// <summary>
        /// Wood-path shields, always four, index-aligned with _woodDefense and with
        /// _dataProxy.character.
        /// </summary>
        private List<DefenseWidget> _defenseWidgets;

        private CoroutineID _moveDefenseCor;
        private CoroutineID _moveWaterDefenseCor;

        private FinalFightEnemySkillProxy _enemySkillProxy;
        private List<Transform> _woodDefense;
        private List<Transform> _waterDefense;

        private Transform _waterDefenseParent;
        /// <summary>
        /// Endless spin tween on _waterDefenseParent; it is killed before each volley so two spins
        /// never stack.
        /// </summary>
        private Tween _waterDefenseRotate;

        /// <summary>
        /// Rig built once from the writetext prefab: child 0 holds the camera, and child 1's first
        /// child holds the TextMeshPro whose text is rendered into each shield texture.
        /// </summary>
        private GameObject _writeTex;

        private Transform[] _waterDefenseTrans;

        /// <summary>
        /// One render texture per character, in list order; filled only by the first
        /// InitModelCharacter call.
        /// </summary>
        private List<RenderTexture> _rtList;

        /// <summary>
        /// Skin material whose _Direction vector is tilted during a hide move and restored after
        /// 0.1 s.
        /// </summary>
        private Material _skinMat;

        #region tmp

        /// <summary>
        /// Index of the wood shield the enemy hides behind, 0 to 3; read by Check and NextPos.
        /// </summary>
        private int _bearHideNum;
        #endregion
        #endregion

        protected DefensePartManager(Transform trans) : base(trans)
        {
        }

        #region life
        public void Init()
        {
            // Both proxies must be fetched before PreDefenseSkill, which reads isBenBen and the
            // skill defense counts from them.
            _dataProxy = AppCore.Facade.GetProxy<FinalFightDataProxy>(nameof(FinalFightDataProxy));
            _enemySkillProxy = AppCore.Facade.GetProxy<FinalFightEnemySkillProxy>(nameof(FinalFightEnemySkillProxy));
            PreDefenseSkill();
        }

        /// <summary>
        /// Hides the shield roots of the active path only; the widgets stay alive so a later
        /// MoveDefense can reuse them. On level 3 of the water path it also sets clampX to 4.
        /// </summary>
        public void DestroyAll()
        {
            if(_dataProxy.isBenBen)
            {
                for(int i=0;i<_woodDefense.Count;i++)
                    _woodDefense[i].gameObject.SetActive(false);
            }
            else
            {
                for(int i=0;i<_waterDefense.Count;i++)
                    _waterDefense[i].gameObject.SetActive(false);
                if(_dataProxy.CurrentLevelData.levelNum==3)
                    _dataProxy.clampX=4;
            }
        }
        #endregion

        #region btn
        /// <summary>
        /// PreDefenseSkill indexes this array once per turtleSkillTwo.defenseNum, so it needs at
        /// least that many entries before Init runs.
        /// </summary>
        public void SetWaterDefenseParent(Transform[] waterDefenseParent)
        {
            _waterDefenseTrans=waterDefenseParent;
        }

        /// <summary>
        /// Pivot that DefenseAround resets, animates with its Animator and then spins.
        /// </summary>
        public void SetWaterDefenseRotateParent(Transform waterDefenseRotate)
        {
            _waterDefenseParent=waterDefenseRotate;
        }

        public void SetSkinMat(Material material)
        {
            _skinMat= material;
        }

        /// <summary>
        /// A volley starts only when every shield of the active path has its model hidden; if any
        /// is still shown, the call does nothing.
        /// </summary>
        public void MoveDefense()
        {
            if(_dataProxy.isBenBen)
            {
                var b=true;
                for(int i=0;i<_defenseWidgets.Count;i++)
                {
                    if(_defenseWidgets[i].CheckActive())
                    {
                        b=false;
                        break;
                    }
                }
                if(b)
                {
                    for(int i=0;i<_defenseWidgets.Count;i++)
                    {
                        // Shield i gets character[i], so the character list needs at least four
                        // entries.
                        _defenseWidgets[i].SetCharacter(_dataProxy.character[i]);
                    }
                    DownDefense();
                }
            }
            else
            {
                var b=true;
                for(int i=0;i<_waterWidgets.Count;i++)
                {
                    if(_waterWidgets[i].CheckActive())
                    {
                        b=false;
                        break;
                    }
                }
                if(b)
                {
                    InitModelCharacter(_dataProxy.character);
                    ChineseCharacterUtility.StartCor(DefenseAround());
                }
            }
        }

        /// <summary>
        /// True while the shield chosen by the last hide move still shows its model.
        /// </summary>
        public bool Check()
        {
            return _defenseWidgets[_bearHideNum].CheckActive();
        }

        /// <summary>
        /// Order matters here. Colliders are disabled and the spin is stopped first. Next the pose
        /// and every shield are reset while the Animator is off. The Animator then plays for 1.2 s
        /// with the sound and shield effect. Colliders come back on only after that, so shields
        /// cannot be hit while they rise.
        /// </summary>
        private IEnumerator DefenseAround()
        {
            for(int i=0;i<_waterWidgets.Count;i++)
            {
                _waterWidgets[i].EnableBox(false);
            }
            _waterDefenseRotate?.Kill();
            _waterDefenseParent.transform.localEulerAngles=Vector3.zero;
            _waterDefenseParent.GetComponent<Animator>().enabled=false;
            _waterDefenseParent.GetComponent<Animator>().Play("");

            for(int i=0;i<_waterDefense.Count;i++)
            {
                _waterWidgets[i].Reset();
            }

            _waterDefenseParent.GetComponent<Animator>().enabled=true;

            Sound.Play("finalfight.seg/audio/sound/sfxcgboss01038.ogg",false);
            EffectManager.HideHolders("TurtleSkillsShieldgeneratingEffects",_dataProxy.Enemy.gameObject);
            EffectManager.ShowHolders("TurtleSkillsShieldgeneratingEffects",_dataProxy.Enemy.gameObject);

            yield return Coro.Wait(1.2f);
            _waterDefenseParent.GetComponent<Animator>().enabled=false;
            for(int i=0;i<_waterWidgets.Count;i++)
            {
                _waterWidgets[i].EnableBox(true);
            }
            // Adds 360 degrees around local Y every 3 s with linear easing and loops without end;
            // SetLink ties the tween to the pivot object's lifetime.
            _waterDefenseRotate=_waterDefenseParent.transform.DORotate(new Vector3(0,360f,0),3f,RotateMode.LocalAxisAdd).SetLoops(-1).SetEase(Ease.Linear).SetLink(_waterDefenseParent.gameObject);
        }

        /// <summary>
        /// Textures are built only on the first call; later calls just show the rig again, so the
        /// shield textures keep the characters from that first call. For example, the characters
        /// [a, b, c] give three textures, and texture i goes into _MainTex2 of shield i's first
        /// material.
        /// </summary>
        private void InitModelCharacter(List<string> character)
        {
            if(null!=_writeTex)
            {
                _writeTex.SetActive(true);
            }
            else
            {
                _rtList=new List<RenderTexture>();
                var result= AppCore.Res.Load<GameObject>("finalfight.seg/prefab/writetext.prefab", ReleasePolicy.Auto);
                _writeTex=GameObject.Instantiate(result.Result);
                var cam=_writeTex.transform.GetChild(0).GetComponent<Camera>();
                for(int i=0;i<character.Count;i++)
                {
                    InstanceRenderTexture(cam,character[i]);
                }
                for(int i=0;i<_rtList.Count;i++)
                {
                    // The loop runs over _rtList, so there must be at least as many water shields
                    // as characters.
                    _waterWidgets[i].transform.GetChild(0).GetComponent<MeshRenderer>().materials[0].SetTexture("_MainTex2", _rtList[i]);
                }
            }
        }

        /// <summary>
        /// Each call gets a new 256x256 ARGB32 temporary texture and sets the shared text. Render
        /// draws it immediately, so each texture captures its own character before the next call
        /// changes the text.
        /// </summary>
        private void InstanceRenderTexture(Camera cam,string cha)
        {
            var renderTextrue=RenderTexture.GetTemporary(256,256,0,RenderTextureFormat.ARGB32);
            cam.targetTexture=renderTextrue;
            _writeTex.transform.GetChild(1).GetChild(0).GetComponent<TMPro.TextMeshPro>().text=cha;
            cam.Render();
            _rtList.Add(renderTextrue);
        }

        /// <summary>
        /// Picks the start shield from the enemy's x in 2.5-unit bands: below -2.5 gives 0, below 0
        /// gives 1, below 2.5 gives 2, else 3. For example, x = 1.0 gives start 2, and with
        /// defenseNum 3 shields 2, 3 and 0 drop.
        /// </summary>
        private async void DownDefense()
        {
            var posX=_dataProxy.Enemy.position.x;
            int bearHideNum;
            if(posX<-2.5f)
                bearHideNum=0;
            else if(posX<0f)
                bearHideNum=1;
            else if(posX<2.5f)
                bearHideNum=2;
            else
                bearHideNum=3;

            for(int i=0;i<_woodDefense.Count;i++)
            {
                _defenseWidgets[i].Reset();
                // Each shield goes back to its slot and is then lifted 5 units, so Down's tween to
                // local y -5.8 falls from above.
                _woodDefense[i].localPosition=new Vector3(0,5f,0);
            }

            var totalSkillNum=_dataProxy.bearSkillTwo.defenseNum;
            var num=bearHideNum;
            for(int i=0;i<totalSkillNum;i++)
            {
                _defenseWidgets[num].Down();
                // Wraps at 4, the fixed number of wood slots; a defenseNum above 4 calls Down
                // again on shields already dropped.
                num=(num+1)%4;
            }

            Sound.Play("finalfight.seg/audio/sound/sfxcgboss01052.ogg",false);

            // Waits for the half-second drop to land. Cancellation is swallowed, and the check
            // below stops here if the widget was disposed or the proxy or camera is gone.
            await UniTask.Delay(System.TimeSpan.FromSeconds(0.5f),false,PlayerLoopTiming.Update,Token).SuppressCancellationThrow();
            if(_dataProxy==null||_dataProxy.MainCam==null||IsDisposed)
                return;
            _dataProxy.MainCam.DOShakePosition(0.3f,0.5f,10).SetLink(_dataProxy.MainCam.gameObject);
            // The enemy hides behind the start shield, which always drops when defenseNum is at
            // least 1.
            _moveNextPosCor=ChineseCharacterUtility.StartCor(MoveNextPosCoroutine(bearHideNum));
        }

        private CoroutineID _moveNextPosCor;

        /// <summary>
        /// With num -1 the target is the first standing, non-moving shield from CheckDefensePos;
        /// callers must ensure such a shield exists, as NextPos does.
        /// </summary>
        private IEnumerator MoveNextPosCoroutine(int num)
        {
            var randomNum=UnityEngine.Random.Range(0,2);
            _bearHideNum= num==-1?CheckDefensePos().Item2:num;
            _skinMat.SetVector("_Direction",new Vector4(-0.5f,0f,0f,1f));
            yield return Coro.Wait(0.1f);
            // Moves this widget to the shield's world x, at y 0 and z 3.
            transform.position=new Vector3(_woodDefense[_bearHideNum].position.x,0f,3f);
            transform.position+=new Vector3(randomNum==0?0.2f:-0.2f,0f,0f);
            transform.position+=new Vector3(randomNum==0?-0.2f:0.2f,0f,0f);
            _skinMat.SetVector("_Direction",new Vector4(0,0f,0f,1f));
        }

        #endregion

        #region helper

        /// <summary>
        /// Wood path: exactly four copies of the skill's defense object, one under each parent from
        /// GetDefenseParent and numbered 0 to 3 to match the word clip index. Water path:
        /// turtleSkillTwo.defenseNum copies. Every model starts hidden, which lets the first
        /// MoveDefense call start a volley.
        /// </summary>
        private void PreDefenseSkill()
        {
            if(_dataProxy.isBenBen)
            {
                _defenseWidgets=new List<DefenseWidget>();
                _woodDefense=new List<Transform>();
                var modelGo=_enemySkillProxy.InstanceDefenseGo();
                var defenseParent=_dataProxy.GetDefenseParent();
                for(int i=0;i<4;i++)
                {
                    var go=GameObject.Instantiate(modelGo,defenseParent[i]);
                    var defenseWidget=AddWidget<DefenseWidget>(go.transform);
                    defenseWidget.Init(i);
                    defenseWidget.SetModelActive(false);
                    _defenseWidgets.Add(defenseWidget);
                    _woodDefense.Add(go.transform);
                }
            }
            else
            {
                _waterWidgets=new List<Defense_WaterWidget>();
                _waterDefense=new List<Transform>();
                var modelGo=_enemySkillProxy.InstanceDefenseGo();
                var defenseNum=_dataProxy.turtleSkillTwo.defenseNum;
                for(int i=0;i<defenseNum;i++)
                {
                    var go=GameObject.Instantiate(modelGo,_waterDefenseTrans[i]);
                    var defenseWidget=AddWidget<Defense_WaterWidget>(go.transform);
                    defenseWidget.Init(i);
                    defenseWidget.SetModelActive(false);
                    _waterWidgets.Add(defenseWidget);
                    _waterDefense.Add(go.transform);
                }
            }
        }

        /// <summary>
        /// True when no water shield is both standing and not in flight; pushed shields count as
        /// gone.
        /// </summary>
        private bool CheckWaterDefenseActive()
        {
            var b=true;
            for(int i=0;i<_waterWidgets.Count;i++)
            {
                if(!_waterWidgets[i].isMoving&&_waterWidgets[i].CheckActive())
                {
                    b=false;
                    break;
                }
            }
            
            return b;
        }

        /// <summary>
        /// If no wood shield is standing still, the enemy is told to keep moving and nothing else
        /// happens. Otherwise, if the current hiding shield is down, the running hide move is
        /// replaced by a move to the first standing shield, and idle is played.
        /// </summary>
        public void NextPos()
        {
            if(!CheckDefensePos().Item1)
            {
                AppCore.Facade.SendNotification("enemypartcmds_enemy_continue_move");
                return;
            }
            else if(!_defenseWidgets[_bearHideNum].CheckActive())
            {
                ChineseCharacterUtility.RemoveCor(_moveNextPosCor);
                _moveNextPosCor=ChineseCharacterUtility.StartCor(MoveNextPosCoroutine(-1));
            }
            AppCore.Facade.SendNotification("enemypartcmds_play_idle");
       }

        /// <summary>
        /// Works like CheckDefensePos, but a water shield also counts only when its forward axis
        /// points almost straight along -Z (z below -0.99).
        /// </summary>
        private (bool,int) CheckWaterDefensePos()
        {
            var num=-1;
            for(int i=0;i<_waterWidgets.Count;i++)
            {
                if(!_waterWidgets[i].isMoving&&_waterWidgets[i].CheckActive()&&_waterWidgets[i].transform.forward.z<-0.99f)
                {
                    num=i;
                    break;
                }
            }
            if(num!=-1)
                return (true,num);
            return (false,-1);
        }

        /// <summary>
        /// Returns (true, i) for the lowest-index wood shield that is standing and not moving;
        /// otherwise (false, -1).
        /// </summary>
        public (bool,int) CheckDefensePos()
        {
            var num=-1;
            for(int i=0;i<_defenseWidgets.Count;i++)
            {
                if(!_defenseWidgets[i].isMoving&&_defenseWidgets[i].CheckActive())
                {
                    num=i;
                    break;
                }
            }
            if(num!=-1)
                return (true,num);
            return (false,-1);
        }
        #endregion

        #region controller
        public void CancelMoveWoodDefense()
        {
            ChineseCharacterUtility.RemoveCor(_moveDefenseCor);
        }

        public void CancelMoveWaterDefense()
        {
            ChineseCharacterUtility.RemoveCor(_moveWaterDefenseCor);
        }

        #endregion
    }
}
