/*
 * Runs a pair-matching game: two clones of each star template are placed on shuffled anchor
 * points, and the player taps two stars, which match when their object names are equal. Initialize
 * gathers the templates, anchors, link effects and role, and LoadCharacter prepares one colored
 * character effect per color and writes the character onto every template. OnDown is the single
 * input path, used both by star clicks and by the TV remote through DownScreen. A match flies link
 * and trail effects into the role, destroys both stars and shows the matching word. Repeated
 * mismatches start an endless wobble on a remaining pair as a hint. The shared _isClick flag gates
 * input during every animation.
 */
using System;
using System.Collections.Generic;
using App.Main;
using static Hotfix.Audio;
using DG.Tweening;
using Hotfix.ChineseCharacter;
using Hotfix.ChineseCharacter.CharacterLearning.InteractionStep;
using Babybus.Evo.Gestures;
using TMPro;
using UnityEngine;
using Random = UnityEngine.Random;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x5c11
{
    public class Shao_GameController : BaseWidgetWithSObject
    {
        /// <summary>
        /// Static handle to the most recent instance, set in Initialize.
        /// </summary>
        public static Shao_GameController Ins;
        /// <summary>
        /// Template stars read from the scene; CreatStar clones each of them twice.
        /// </summary>
        public List<GameObject> stars;
        /// <summary>
        /// Anchor transforms named "1" to "8"; CreatStar shuffles them in place before use.
        /// </summary>
        public List<Transform> points;
        private AudioHintManagerWidget _audioHintManager;
        /// <summary>
        /// Clones still on the board. Matched pairs are removed before they are destroyed, so
        /// random hint picks only see unmatched stars.
        /// </summary>
        public List<GameObject> creatStars;

        public List<GameObject> words;

        /// <summary>
        /// Input gate for OnDown. It is cleared on every accepted tap and set again by a timer or
        /// an animation callback.
        /// </summary>
        private bool _isClick;
        public Shao_Role role;
        public Action overFunction;
        /// <summary>
        /// Not assigned in this class; it must be set from outside before InitHint, ShowGuide or
        /// any tap.
        /// </summary>
        public Shao_Guide shaoGudie;
        /// <summary>
        /// Progress value stored by CheckCount. Zero is treated as the first round, which has guide
        /// and voice handling.
        /// </summary>
        public int gameCount;
        public int targetCount;
        public Transform CameraPos { get; private set; }
        public Transform StarParent { get; private set; }
        public Transform TailEffect { get; private set; }
        public GameObject FirstChose { get; private set; }
        /// <summary>
        /// First four children of the spawn-point container. Each is used once as the link effect
        /// for the star whose name contains its name, and is destroyed after use.
        /// </summary>
        public List<Transform> linkEffects;

        /// <summary>
        /// Keeps a second remote press from starting while the two timed taps of DownScreen are
        /// still pending.
        /// </summary>
        private bool _isCanTvDown = true;

        /// <summary>
        /// Lets the click effect restart only when a different star is tapped than the previous
        /// one.
        /// </summary>
        private GameObject _lastClickObj = null;

        public Material material;
        /// <summary>
        /// Count of mismatches in a row, reset to zero by a match. At two or more, the wobble hint
        /// starts.
        /// </summary>
        public int worngCount;
        private GameObject _sencondChose;
        /// <summary>
        /// Hint pair that is wobbled after repeated mistakes.
        /// </summary>
        private Transform _randomStar;
        private Transform _randomStar2;

        private Vector3 _wordVector3;
        /// <summary>
        /// Looping yoyo tweens of the wobble hint. The second one also holds the single-star hint
        /// from OnDown.
        /// </summary>
        private Tween _worngTween1;
        private Tween _worngTween2;

        protected Shao_GameController(Transform transform) : base(transform)
        {
        }

        protected override void Initialize()
        {
            base.Initialize();
            Ins = this;
            stars = new List<GameObject>();
            // Every child of this container becomes a template, so the pair count follows the
            // scene.
            var starBase = BaseView.FindObject("星星集合", transform).transform; //场景上一级的父物体
            for (int i = 0; i < starBase.childCount; i++)
            {
                stars.Add(starBase.GetChild(i).gameObject); //场景收集的星星
            }

            linkEffects = new List<Transform>();
            starBase = BaseView.FindObject("生成点集合", transform).transform; //场景上一级的父物体
            // Takes exactly four children, one per color, so the container must hold at least
            // four.
            for (int i = 0; i < 4; i++)
            {
                linkEffects.Add(starBase.GetChild(i));
            }

            _audioHintManager = AddWidget<AudioHintManagerWidget>(this.transform);
            role = AddWidget<Shao_Role>(BaseView.FindObject("汉字新字教学@蛋_少_NOani_0", transform).transform);
            role.audioHintManager = _audioHintManager;
            points = new List<Transform>();
            for (int i = 1; i <= 8; i++)
            {
                points.Add(BaseView.FindObject(i.ToString(), transform).transform);
            }

            creatStars = new List<GameObject>();


            // Blocks on .Result. The matched stars are switched to this material in
            // PlayTailingEffect.
            material = AppCore.Res.Load<Material>("z_0x5c11.seg/material/新汉字-新字教学-第19课场景-连接星星.mat").Result;
            if (ChineseCharacterUtility.IsTV())
            {
                AppCore.UI.Show(UIs.FrmScreenDownCheck);
                AppCore.Facade.SendNotification("screendowncmds_register_down_screen_event");
                AppCore.Facade.SendNotification("screendowncmds_register_down_screen_event_tv_enter");
            }
        }

        public void InitHint()
        {
            shaoGudie.audioHintManager = role.audioHintManager;
        }

        /// <summary>
        /// Loads the prefab four times, in order, and stops if the widget is disposed while an
        /// await is pending. The star texts are set only after all four effects exist.
        /// </summary>
        public async void LoadCharacter(string character)
        {
            words = new List<GameObject>();
            ColorType[] colorTypes = new ColorType[] { ColorType.蓝色, ColorType.绿色, ColorType.橙色, ColorType.红色 };
            string[] colors = new string[] { "蓝", "绿", "橙", "红" };
            for (int i = 0; i < 4; i++)
            {
                var prefab = await AppCore.Res
                    .LoadAsync<GameObject>("_segment#interaction/prefab/charactereffect.prefab", Token);
                if (IsDisposed)
                {
                    return;
                }

                var o = GameObject.Instantiate(prefab.Result, transform);
                // Layer 13 is set on the instance so the effect draws on the same layer as its
                // siblings.
                o.transform.ChangeLayer(13);
                var widget = AddWidget<CharacterEffectWidget>(o.transform);
                widget.GetCharacterEffect(character, CharacterEffectType.少位移字);
                widget.SetFaceColor(colorTypes[i]);
                widget.SetOutLineColor(ColorType.白色);
                o.SetActive(false);
                // The color string becomes the object name. PlayWord later finds the effect whose
                // name is contained in a matched star's name.
                o.name = colors[i];
                words.Add(o);
            }

            for (int i = 0; i < stars.Count; i++)
            {
                stars[i].GetComponentInChildren<TextMeshPro>().text = character;
            }
        }

        public void Init()
        {
            // Half the anchor count, one per pair: 8 points give a target of 4.
            targetCount = points.Count / 2;
            role.transform.localScale = Vector3.zero;
            role.gameObject.SetActive(true);
            role.transform.DOScale(1, 0.3f).SetLink(role.gameObject);
        }

        /// <summary>
        /// Stores the count for the round logic in OnDown and Shake, and reports whether it has
        /// reached targetCount. For example, 3 of 4 returns false and 4 of 4 returns true.
        /// </summary>
        public bool CheckCount(int count)
        {
            gameCount = count;
            if (gameCount < targetCount)
            {
                return false;
            }

            return true;
        }


        /// <summary>
        /// The two passes over the templates fill consecutive shuffled anchors. This needs at least
        /// twice as many points as templates: 4 templates use all 8 points.
        /// </summary>
        public void CreatStar()
        {
            RandomList(points);
            var pos = 0;
            for (int i = 0; i < 2; i++)
            {
                for (int j = 0; j < stars.Count; j++)
                {
                    // Both clones of a template get the same Unity clone name. Matching,
                    // link-effect lookup and word lookup all rely on that name.
                    var star = GameObject.Instantiate(stars[j]);
                    creatStars.Add(star);
                    var starTf = star.transform;
                    starTf.SetParent(points[pos]);
                    starTf.localPosition = Vector3.zero;
                    star.OnClick(() => { OnDown(star); });
                    pos++;
                }
            }
        }

        /// <summary>
        /// Input opens only after the guide appears, 0.51 s later.
        /// </summary>
        public void ShowGuide()
        {
            ChineseCharacterUtility.Invoke(RefSObject, () =>
            {
                shaoGudie.ShowGuide();
                _isClick = true;
            }, 0.51f);
        }

        /// <summary>
        /// Handles one tap. The first tap selects a star, and the second tap either matches the
        /// pair or counts as a mistake. Tapping the already selected star keeps it selected.
        /// </summary>
        void OnDown(GameObject obj)
        {
            if (!_isClick || obj == null)
            {
                return;
            }

            _isClick = false;
            AppCore.Facade.SendNotification("characterlearningcmds_play_character_pronunciation");
            Sound.Play("z_0x5c11.seg/audio/sound/sfxcgxzshao09002.ogg");
            // No star is selected yet, so this tap becomes the first choice.
            if (FirstChose == null)
            {
                FirstChose = obj;
                shaoGudie.FirstTf = FirstChose.transform;
                if (FirstChose == _randomStar)
                {
                    _randomStar?.DOKill();
                    FirstChose.transform.localEulerAngles = new Vector3(0, 180, 0);
                    if (shaoGudie.isGuide == true)
                    {
                        _isClick = false;
                    }
                }
                else if (worngCount >= 2 && _randomStar != null)
                {
                    _randomStar?.DOKill();
                    _randomStar.localEulerAngles = new Vector3(0, 180, 0);
                    _randomStar2?.DOKill();
                    _randomStar2.localEulerAngles = new Vector3(0, 180, 0);
                    // Find returns the first clone with that name. If that is the tapped star, the
                    // loop walks the FindAll results. With clones [A, B] and A tapped: Find gives
                    // A, index 0 gives A, then index 1 gives B. With B tapped, the loop is
                    // skipped.
                    _randomStar2 = creatStars.Find(x => x.name == FirstChose.name).transform;
                    var num = 0;
                    while (_randomStar2 == FirstChose.transform)
                    {
                        _randomStar2 = creatStars.FindAll(x => x.name == FirstChose.name)[num].transform;
                        num++;
                    }

                    ShakeLoop(_randomStar2);
                }
            }
            else
            {
                _sencondChose = obj;
                // A second tap elsewhere stops the single-star hint wobble and squares its star.
                if (_worngTween2 != null && FirstChose != _sencondChose)
                {
                    _worngTween2.Kill(false);
                    if (_randomStar2 != null)
                    {
                        _randomStar2.localEulerAngles = new Vector3(0, 180, 0);
                    }
                }
            }

            if (_lastClickObj != obj)
            {
                ((Component)((Component)obj.transform).GetComponentInChildren<EffectHolder>(true)).gameObject.SetActive(true);
                ((Component)obj.transform).GetComponentInChildren<EffectHolder>().Stop();
                ((Component)obj.transform).GetComponentInChildren<EffectHolder>().Play();
                _lastClickObj = obj;
            }
            // Marks the selected star. Shake later scales it back to 2.
            obj.transform.localScale = Vector3.one * 2.2f;
            obj.transform.localEulerAngles = new Vector3(0, 180, 0);
            // The same star was tapped twice, so the selection is kept and input reopens at once.
            if (FirstChose == _sencondChose)
            {
                _sencondChose = null;
                _isClick = true;
                return;
            }

            AppCore.Facade.SendNotification("guidecmds_hide_guide");
            if (shaoGudie.isGuide == true)
            {
                shaoGudie.ShowSecond();
            }

            // Only one star is selected. Input reopens after 0.1 s, which DownScreen's 0.11 s gap
            // relies on.
            if (FirstChose == null || _sencondChose == null)
            {
                ChineseCharacterUtility.Invoke(RefSObject, () => { _isClick = true; }, 0.1f);
                return;
            }

            if (FirstChose.name == _sencondChose.name)
            {
                // Removal happens now, before the delayed destroy, so hint picks cannot choose a
                // star that is being matched.
                creatStars.Remove(FirstChose);
                creatStars.Remove(_sencondChose);
                shaoGudie.isShowGuide = false;
                PlayTailingEffect(FirstChose.transform, _sencondChose.transform, () =>
                {
                    GameObject.Destroy(FirstChose);
                    GameObject.Destroy(_sencondChose);
                    _isClick = true;
                });
                if (gameCount == 0)
                {
                    _audioHintManager.StopHint();
                    Voice.Play("z_0x5c11.seg/audio/voice/vxzshao004.ogg");
                    shaoGudie.StartLoop();
                }

                PlayWord(FirstChose.transform);
                worngCount = 0;
            }
            else
            {
                // Both selections are copied to locals before clearing, so the next tap starts a
                // new pair while the shake still has its targets.
                _isClick = false;
                worngCount++;
                var first = FirstChose;
                var second = _sencondChose;
                FirstChose = null;
                _sencondChose = null;

                Shake(first.transform, 5);
                Shake(second.transform, 5);
                ChineseCharacterUtility.Invoke(RefSObject, () =>
                {
                    Voice.Play("z_0x5c11.seg/audio/voice/vxzshao005.ogg");
                    if (gameCount == 0 && shaoGudie.isShowGuide == true)
                    {
                        _isClick = true;
                        shaoGudie.ShowGuide();
                    }
                }, Voice.Play("z_0x5c11.seg/audio/voice/vxzshao006.ogg").Length);

                // The hint is never started in the first round, because gameCount must be above
                // zero.
                if (worngCount >= 2 && gameCount > 0)
                {
                    _randomStar = creatStars.GetRandom().transform;
                    _randomStar2 = creatStars.Find(x => x.name == _randomStar.name).transform;
                    var num = 0;
                    // Same lookup as above. Find may return the random star itself, and the
                    // FindAll index then moves past it to its partner.
                    while (_randomStar == _randomStar2)
                    {
                        _randomStar2 = creatStars.FindAll(x => x.name == _randomStar.name)[num].transform;
                        num++;
                    }

                    ShakeLoop(_randomStar, _randomStar2);
                }
            }
        }

        /// <summary>
        /// Tilts around z by +num, -num, +num, -num, then back to 0, taking 0.35 s in total. At
        /// 0.26 s the star returns to scale 2, its second child is hidden, and input reopens only
        /// after the first round.
        /// </summary>
        public void Shake(Transform tf, int num)
        {
            tf.DOLocalRotate(new Vector3(0, 180, num), 0.05f).SetLink(tf.gameObject).OnComplete(() =>
            {
                tf.DOLocalRotate(new Vector3(0, 180, -num), 0.1f).SetLink(tf.gameObject).OnComplete(() =>
                {
                    tf.DOLocalRotate(new Vector3(0, 180, num), 0.05f).SetLink(tf.gameObject).OnComplete(() =>
                    {
                        tf.DOLocalRotate(new Vector3(0, 180, -num), 0.1f).SetLink(tf.gameObject).OnComplete(() =>
                        {
                            tf.DOLocalRotate(new Vector3(0, 180, 0), 0.05f).SetLink(tf.gameObject).OnComplete(() =>
                            {
                            });
                        });
                    });
                });
            });

            ChineseCharacterUtility.Invoke(RefSObject, () =>
            {
                if (gameCount > 0)
                {
                    _isClick = true;
                }

                tf.localScale = Vector3.one * 2f;
                if (tf.childCount >= 2)
                {
                    tf.GetChild(1).gameObject.SetActive(false);
                }
            }, 0.26f);
        }

        /// <summary>
        /// Moves randomly picked entries into a second list and then appends them back, so the same
        /// list ends up in random order. The transforms must be distinct for the loop to end.
        /// </summary>
        private void RandomList(List<Transform> tfs)
        {
            List<Transform> tfs2 = new List<Transform>();
            int startCount = tfs.Count; // 记录最大移动次数

            while (tfs2.Count < startCount)
            {
                int num = Random.Range(0, tfs.Count); // 随机数

                if (!tfs2.Contains(tfs[num])) // 防止存储相同数据
                {
                    tfs2.Add(tfs[num]);
                    tfs.Remove(tfs[num]);
                }
            }

            for (int i = 0; i < tfs2.Count; i++)
            {
                tfs.Add(tfs2[i]);
            }
        }

        /// <summary>
        /// Places the word effect for the pair near the second star, using that star's anchor name.
        /// </summary>
        private void PlayWord(Transform tf)
        {
            _wordVector3 = _sencondChose.transform.position;
            var parentName = _sencondChose.transform.parent.name;
            // Stars on anchors 1, 3, 7 and 8 have the word placed at a fixed height of 1.8.
            if (parentName == "1" || parentName == "3" ||
                parentName == "7" || parentName == "8")
            {
                _wordVector3.y = 1.8f;
            }

            var wordObj = words.FindItem(x => tf.name.Contains(x.name));
            wordObj.transform.position = new Vector3(_wordVector3.x - 0.2f, _wordVector3.y, _wordVector3.z);
            // The object is turned off and on again so its enable logic restarts even if it was
            // already showing.
            wordObj.SetActive(false);
            wordObj.SetActive(true);
            AppCore.Facade.SendNotification("characterlearningcmds_play_character_pronunciation");
        }

        /// <summary>
        /// Timeline: the link effect appears at the first star, moves to the second after 0.1 s
        /// over 0.2 s, and 0.3 s later both trails start and the callback runs, about 0.6 s in
        /// total. If no link effect name fits the star name, it only logs an error.
        /// </summary>
        public void PlayTailingEffect(Transform tf1, Transform tf2, Action action)
        {
            tf1.GetComponentInChildren<MeshRenderer>().material = material;
            tf2.GetComponentInChildren<MeshRenderer>().material = material;
            Transform tranform = null;
            for (int i = 0; i < linkEffects.Count; i++)
            {
                // The loop does not break, so the last matching entry is used.
                if (linkEffects[i] != null && tf1.name.Contains(linkEffects[i].name))
                {
                    tranform = linkEffects[i];
                }
            }

            if (null == tranform)
            {
                XPI.Log.Error("找不到对应特效, 出错");
                return;
            }

            var obj = tranform.gameObject;
            obj.SetActive(false);
            tranform.position = tf1.position;
            obj.GetComponent<EffectHolder>().Play();
            obj.SetActive(true);
            Sound.Play("z_0x5c11.seg/audio/sound/sfxcgxzshao09003.ogg");
            ChineseCharacterUtility.Invoke(RefSObject, () =>
            {
                obj.transform.DOMove(tf2.position, 0.2f).SetLink(obj).OnComplete(() =>
                {
                    ChineseCharacterUtility.Invoke(RefSObject, () =>
                    {
                        GameObject.Destroy(obj);
                        Sound.Play("z_0x5c11.seg/audio/sound/sfxcgxzshao09004.ogg");
                        TailFunction(tf2);
                        TailFunction2(tf1);
                        action?.Invoke();
                    }, 0.3f);
                });
            }, 0.1f);
        }

        /// <summary>
        /// Clones the trail under the star container, flies it to the role in 0.2 s, then triggers
        /// the role effect.
        /// </summary>
        void TailFunction(Transform tf)
        {
            GameObject obj = GameObject.Instantiate(TailEffect.gameObject, StarParent);
            obj.transform.position = tf.position;
            obj.SetActive(true);
            obj.GetComponent<EffectHolder>().Play();
            ChineseCharacterUtility.Invoke(RefSObject, () =>
            {
                obj.transform.DOMove(role.transform.position, 0.2f).SetLink(obj).OnComplete(() =>
                {
                    GameObject.Destroy(obj);
                    role.PlayEffect();
                });
            }, 0.01f);
        }

        /// <summary>
        /// Same flight as TailFunction but without the role effect, so the role reacts once per
        /// pair.
        /// </summary>
        void TailFunction2(Transform tf)
        {
            GameObject obj = GameObject.Instantiate(TailEffect.gameObject, StarParent);
            obj.transform.position = tf.position;
            obj.SetActive(true);
            obj.GetComponent<EffectHolder>().Play();
            ChineseCharacterUtility.Invoke(RefSObject, () =>
            {
                obj.transform.DOMove(role.transform.position, 0.2f).SetLink(obj).OnComplete(() =>
                {
                    GameObject.Destroy(obj);
                });
            }, 0.01f);
        }

        /// <summary>
        /// Tilts to +5, then swings between +5 and -5 every 0.1 s with no end, until DOKill or Kill
        /// stops it. A single star stores its tween in _worngTween2, which is the one the
        /// second-tap branch kills.
        /// </summary>
        private void ShakeLoop(Transform tf1, Transform tf2 = null)
        {
            if (tf2 != null)
            {
                tf1.DOLocalRotate(new Vector3(0, 180, 5), 0.05f).SetLink(tf1.gameObject).OnComplete(() =>
                {
                    _worngTween1 = tf1.DOLocalRotate(new Vector3(0, 180, -5), 0.1f).SetLink(tf1.gameObject)
                        .SetLoops(-1, LoopType.Yoyo);
                });
                tf2.DOLocalRotate(new Vector3(0, 180, 5), 0.05f).SetLink(tf2.gameObject).OnComplete(() =>
                {
                    _worngTween2 = tf2.DOLocalRotate(new Vector3(0, 180, -5), 0.1f).SetLink(tf2.gameObject)
                        .SetLoops(-1, LoopType.Yoyo);
                });
            }
            else
            {
                tf1.DOLocalRotate(new Vector3(0, 180, 5), 0.05f).SetLink(tf1.gameObject).OnComplete(() =>
                {
                    _worngTween2 = tf1.DOLocalRotate(new Vector3(0, 180, -5), 0.1f).SetLink(tf1.gameObject)
                        .SetLoops(-1, LoopType.Yoyo);
                });
            }
        }

        /// <summary>
        /// Remote press: taps both stars supplied by the guide, 0.11 s apart, so the second tap
        /// passes the 0.1 s reopen in OnDown. It unlocks after another 0.11 s.
        /// </summary>
        public void DownScreen()
        {
            if (!_isCanTvDown)
            {
                return;
            }

            _isCanTvDown = false;
            var tfs = shaoGudie.GetStarTf();
            // The sequence is linked to the second star, so it ends if that star is destroyed.
            if (tfs != null)
            {
                OnDown(tfs[0].gameObject);
                DOTween.Sequence()
                    .AppendInterval(0.11f)
                    .AppendCallback(() => { OnDown(tfs[1].gameObject); })
                    .AppendInterval(0.11f)
                    .AppendCallback(() => { _isCanTvDown = true; })
                    .SetLink(tfs[1].gameObject);
                return;
            }

            // No stars were supplied, so the press ends and is unlocked at once.
            _isCanTvDown = true;
        }

        protected override void InitFinder()
        {
            base.InitFinder();
            // The same container as the link effects. Trail clones are parented here.
            StarParent = BaseView.FindObject("生成点集合", transform).transform;
            TailEffect = BaseView.FindObject("生成点集合/星星拖尾", transform).transform;
        }

        public void FindOutside(Transform outParent)
        {
            // Looks up the camera anchor under a parent supplied by the caller, not under this
            // widget.
            CameraPos = BaseView.FindObject("CameraPos", outParent).transform;
        }

        protected override void OnDispose()
        {
            base.OnDispose();
        }
    }
}
