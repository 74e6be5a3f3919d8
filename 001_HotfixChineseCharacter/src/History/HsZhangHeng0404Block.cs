/*
 * Runs an assembly round in which each correct character sends a magic effect to the next loose
 * part. That part then flies, turns and scales into its slot on the assembled model with a trail
 * following it. Loose parts and slots are paired by child order and picked by _currentRoundCount,
 * so both parents must hold matching pieces in the same order. The round counter rises 0.2 s after
 * a part lands; after the last part the camera moves to its end point before the base answer
 * handling runs.
 */
using UnityEngine;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using ArabicSupport;
using System.Collections.Generic;
using App.Main;
using static Hotfix.Audio;

namespace Hotfix.ChineseCharacter.History
{
    // CN:张衡关卡4
    // EN:ZhangHeng Level 4
    // JP:張衡レベル4
    // OT:장형레벨 4.
    // TH:ระดับ zanghang 4.
    // AR:مستوى زانغهانغ 4.
    // PT:nível 4 de zanghang.
    // FR:zanghang niveau 4.
    // ES:Nivel 4 de zanghang.

    // Note:
    /// <summary>
    /// 1、CN:拼飞机        EN:Assemble Flybot  JP:飛行機         OT:비행기 조립                TYPE:1 I:0 B:飞机25秒
    /// 2、CN:拼小乌龟       EN:Assemble turtle  JP:カメ           OT:자라 조립                 TYPE:1 I:0 B:乌龟25秒
    /// 3、CN:拼电视机       EN:Assemble TV      JP:テレビ         OT:텔레비전 자립              TYPE:1 I:0 B:电视25秒
    /// 4、CN:拼地动仪       EN:Assemble Earthquake instrument  JP:地震計OT:지진계 조립        TYPE:1 I:0 B:地动14秒
    /// </summary>
    public class HsZhangHeng0404Block : HsGameBaseBlock
    {
        /// <summary>
        /// Loose parts in the child order of _materialParent; entry i is placed in round i.
        /// </summary>
        private List<Transform> _materialList = new List<Transform>();
        /// <summary>
        /// Slots in child order; entry i gives the position, rotation and scale that part i ends
        /// at.
        /// </summary>
        private List<Transform> _materialTargetList = new List<Transform>();

        private Transform _itemEffectTran;

        public const string NAME = "HsZhangHeng0404Block";

        private Camera _sceneCamera;
        private Transform _cameraEndPoint;
        private Transform _materialParent;
        private Transform _materialTargetParent;
        private GameObject _dragEffect;

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _sceneCamera = FindObjectInGame<Camera>("Camera");
            _cameraEndPoint = FindObjectInGame<Transform>("CamereEndPoint");
            _materialParent = FindObjectInGame<Transform>("新汉字-张衡关卡-地动仪零散 (2)");
            _materialTargetParent = FindObjectInGame<Transform>("新汉字-张衡关卡-地动仪组装完成");
            _dragEffect = FindObjectInGame("物件拖尾");
        }

        protected override void InitData()
        {
            base.InitData();
            _itemEffectPath = "historystory.seg/effect/汉字魔法特效/汉字魔法特效.prefab";
            _itemEffectNum = 1;
        }

        protected override void InitGameData()
        {
            base.InitGameData();
            for (int i = 0; i < _materialParent.childCount; i++)
            {
                _materialList.Add(_materialParent.GetChild(i));
            }

            for (int i = 0; i < _materialTargetParent.childCount; i++)
            {
                _materialTargetList.Add(_materialTargetParent.GetChild(i));
            }

            // The single effect slot requested in InitData is reused for every answer.
            _itemEffectTran = _itemEffectTrans[0];
        }

        protected override void PlayRightSound()
        {
            base.PlayRightSound();
            PlayItemEffectRightSound();
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget item)
        {
            // Both lists are indexed by the counter before it is raised, so each needs at least
            // RoundCount entries or the indexing throws.
            var mat = _materialList[_currentRoundCount];
            var matTarget = _materialTargetList[_currentRoundCount];

            PlayItemColorEffectFlySound();
            _itemEffectTran.position = item.transform.position;
            _itemEffectTran.gameObject.SetActive(false);
            _itemEffectTran.gameObject.SetActive(true);
            // The effect flies to the screen-mapped position of the part's first child, the same
            // child the trail later follows.
            _itemEffectTran.DOMove(OnSetPos(mat.GetChild(0).position, _sceneCamera), 0.8f).SetLink(_itemEffectTran.gameObject).OnComplete(() =>
            {
                // Setting Transform.parent keeps the world pose, so the part tweens from where it
                // was into the slot's frame.
                mat.parent = matTarget.parent;
                _dragEffect.SetActive(false);
                // Toggling the trail off and on restarts it before it is placed on the part.
                _dragEffect.SetActive(true);
                _dragEffect.transform.position = mat.position;
                mat.DORotateQuaternion(matTarget.rotation, 1.2f).SetLink(mat.gameObject);
                mat.DOScale(matTarget.localScale, 1.2f).SetLink(mat.gameObject);

                // Parts for rounds 0 to 3 go to layer 2 while they move and are put on layer 8 one
                // second later; later parts keep their layer.
                if (_currentRoundCount <= 3)
                {
                    mat.gameObject.SetLayer(2, true);
                }
                AddTimeOut(() =>
                {
                    if (_currentRoundCount <= 3)
                    {
                        mat.gameObject.SetLayer(8, true);
                    }
                    
                    // Pulses the part to 1.1 and back once over two 0.12 s loops.
                    mat.DOScale(1.1f, 0.12f).SetLoops(2, LoopType.Yoyo).SetLink(mat.gameObject);
                }, 1f);

                Sound.PlayAsync("historystory.seg/audio/sound/hdty0000017.ogg", Token);
                var tran = mat.GetChild(0);
                // The counter is still unraised here, so this target is matTarget; the trail is
                // pinned to the first child on every frame of the 1.2 s move.
                mat.DOMove(_materialTargetList[_currentRoundCount].position, 1.2f).SetLink(mat.gameObject).OnUpdate(() =>
                {
                    _dragEffect.transform.position = tran.position;
                }).OnComplete(() =>
                {
                    AddTimeOut(() =>
                    {
                        // For example, with RoundCount 4 the fourth part raises this to 4, which
                        // triggers the 1 s camera move before the base call.
                        _currentRoundCount++;
                        if (_currentRoundCount >= RoundCount)
                        {
                            _sceneCamera.transform.DOMove(_cameraEndPoint.position, 1f).SetLink(_sceneCamera.gameObject).OnComplete(() =>
                            {
                                base.OnAnswerRight(item);
                            });
                            return;
                        }

                        base.OnAnswerRight(item);
                    }, 0.2f);
                });
            });
        }
    }
}
