/*
 * Runs a test scene that steps through every SpriteData table row and shows one sprite widget at a
 * time, built from the view's prefab, with the currently chosen effect applied. UI notices move
 * forward or back through the list, change the effect, or play animation sequences on the live
 * widget. A cheat group registered at widget init preloads, unloads and shows two effect nodes
 * under the sprite parent, and can cut those effects down to chosen children. ShowNextSprite
 * depends on OnInitData having loaded _allSprites and set _currentIndex to -1 first; _isCreateing,
 * _currentIndex, _spriteWidget and _effectType are shared across these paths.
 */
using System;
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using Hotfix.ChineseCharacter.Homeland;
using Hotfix.ChineseCharacter.Main;
using Hotfix.ChineseCharacter.Table;
using ILRuntime.Redstone;
using PureMVC.Interfaces;
using UnityEngine;
using Random = UnityEngine.Random;
using Vector3 = UnityEngine.Vector3;
using XPI;
using static XPI.Cheat;

namespace Hotfix.ChineseCharacter
{
	/// <summary>
	/// 场景功能mediator
	/// </summary>
	public class ZTestSceneMediator : SceneMediator
	{
		public const string NAME = "ZTestSceneMediator";
		/// <summary>
		/// Set from the constructor's viewComponent with an "as" cast, so it is null when the
		/// component is not a ZTestSceneView.
		/// </summary>
		private readonly ZTestSceneView _view;
		private readonly SScene _sscene;
        private ResourceUtilityProxy _resourceUtilityProxy;
        private IReadOnlyList<SpriteData> _allSprites;
        /// <summary>
        /// Index into _allSprites of the sprite on screen; -1 before the first sprite is created.
        /// </summary>
        private int _currentIndex;
        /// <summary>
        /// Set while a sprite is being created, so that repeated navigation notices are ignored
        /// until the awaited creation ends.
        /// </summary>
        private bool _isCreateing = false;
        private ZTestSpriteWidget _spriteWidget;
        private string _currentSpriteId;
        /// <summary>
        /// Kept between sprite switches, so every new sprite gets the last effect that was chosen.
        /// </summary>
        private ZTestProxy.EffectType _effectType;
        ICheatGroup _group;
        /// <summary>
        /// Dot-separated child indices to keep when the speed effect loads; "-1" (or null) keeps
        /// all children.
        /// </summary>
        private string _showSpeedIndex = "-1";
        private string _showTrailIndex = "-1";

        public ZTestSceneMediator(object viewComponent, SScene scene)
            : base(NAME, viewComponent)
        {
            _view = viewComponent as ZTestSceneView;
            _sscene = scene;
        }
		
		/// <summary>
		/// Binds the two UI roots that the view found, so the view's InitFinder must have run
		/// before this.
		/// </summary>
		public override void ManualBindUI()
		{
            UIManager.BindUI(_view.UI_Wnd_ZTest.transform, typeof(UI_Wnd_ZTestView), UIs.WndZTest);
            UIManager.BindUI(_view.UI_Frm_ScreenMask.transform, typeof(UI_Frm_ScreenMaskView), UIs.FrmScreenMask);
		}


		public override List<IProxy> RegisterProxies()
		{
			var ps = new List<IProxy>();
			ps.Add(new ZTestProxy());
            ps.Add(new HomelandProxy());
            return ps;
		}

		public override Dictionary<string, Type> RegisterCommandTypes()
		{
			return null;
		}

		public override List<string> ListenNotices()
        {
            List<string> notices = new List<string>();
            notices.Add("appcmd_back");
            notices.Add("ztestcmds_init_next_sprite");
            notices.Add("ztestcmds_init_last_sprite");
            notices.Add("ztestcmds_change_effect");
            notices.Add("ztestcmds_animacer_test");
            notices.Add("ztestcmds_animacer_happy");
            return notices;
		}

		public override void HandleNotices(string name, object[] args)
		{
			switch (name)
            {
                case "appcmd_back":
                    SendNotification("appcmd_open_map");
                    break;
                case "ztestcmds_init_next_sprite":
                    ShowNextSprite();
                    break;
                case "ztestcmds_init_last_sprite":
                    ShowLastSprite();
                    break;
                case "ztestcmds_change_effect":
                    // args[0] must hold a ZTestProxy.EffectType; it is stored before being applied
                    // to the current widget.
                    _effectType = (ZTestProxy.EffectType)args[0];
                    GenerateEffect();
                    break;
                case "ztestcmds_animacer_test":
                    // PlaySitEat starts at once, while the arguments are evaluated, and its return
                    // value becomes the timeout after which the widget switches to PlaySit.
                    SGlobal.CurrentScene.Time.AddTimeout(SGlobal.CurrentScene, () =>
                    {
                        _spriteWidget.PlaySit();
                    }, _spriteWidget.PlaySitEat(), true);
                    break;
                case "ztestcmds_animacer_happy":
                    // PlayHappy2 starts first, and its return value is passed as the timeout
                    // argument before idle resumes with a 0.25 fade.
                    SGlobal.CurrentScene.Time.AddTimeout(SGlobal.CurrentScene, () =>
                    {
                        _spriteWidget.PlayIdle(0.25f);
                    }, _spriteWidget.PlayHappy2(true), true);
                    break;
            }
		}

		public override void OnInitData()
		{
            // Sets the starting state: the sprite list from the table and index -1, so the first
            // ShowNextSprite shows row 0.
            _resourceUtilityProxy = AppCore.Facade.GetProxy<ResourceUtilityProxy>("ResourceUtilityProxy");
            _allSprites = Hotfix.Table.Finder.All<SpriteData>();
            _currentIndex = -1;
        }

		public override void OnInitWidget()
		{
            // Creates the first sprite, index -1 to 0, and applies the default _effectType.
            ShowNextSprite();
            InitCheat();

            AppCore.UI.Show(UIs.FrmBack);
        }
        void InitCheat()
        {
            List<Entry> entrys = new List<Entry>()
            {
                Entry.Button("加载泳圈加速特效", () =>
                {
                    // Loading preloads the whole effect node first and then trims it according to
                    // _showSpeedIndex.
                    GameObject effect = _view.SpriteBronParent.transform.Find("特效节点/泳圈加速特效").gameObject;
                    App.Main.EffectManager.PreloadHolders(effect.name, effect);

                    // For the speed effect the candidate children sit one level deeper: under the
                    // first child of this transform.
                    Transform effetciTans = _view.SpriteBronParent.transform.Find("特效节点/泳圈加速特效").GetChild(0);

                    if (_showSpeedIndex == null || _showSpeedIndex.Equals("-1"))
                    {
                        Log.Info("特定显示对象为空 直接默认显示特效");
                        return;
                    }
                    else 
                    {
                        // Each part is compared as a string with i.ToString(), so "1" matches
                        // child 1 but "01" or " 1" match nothing. Example: "0.2" with four
                        // children keeps 0 and 2 and destroys 1 and 3.
                        string[] strs = _showSpeedIndex.Split('.');
                        Log.Info("当前特效：" + effect.name + " 显示对象index：" + _showSpeedIndex);

                        bool isJumpItem = false;
                        List<GameObject> objs = new List<GameObject>();

                        for (int i = 0; i < effetciTans.GetChild(0).childCount; i++)
                        {
                            isJumpItem = false;
                            foreach (var item in strs)
                            {
                                if (i.ToString().Equals(item))
                                {
                                    isJumpItem = true;
                                    break;
                                }
                            }

                            if (!isJumpItem)
                            {
                                objs.Add(effetciTans.GetChild(0).GetChild(i).gameObject);
                            }
                        }

                        // Removes the first entry on each pass, so after aIndex passes every
                        // collected child has been destroyed.
                        int aIndex = objs.Count;
                        for (int i = 0; i < aIndex; i++)
                        {
                            GameObject obj = objs[0];
                            objs.RemoveAt(0);
                            GameObject.Destroy(obj);
                        }
                    }
                }),
                Entry.Button("卸载泳圈加速特效", () =>
                {
                    GameObject effect = _view.SpriteBronParent.transform.Find("特效节点/泳圈加速特效").gameObject;
                    // Releases the effect from the EffectManager and hides the node; load must run
                    // again before the effect is shown.
                    App.Main.EffectManager.DestoryHolders(effect.name, effect);
                    effect.SetActive(false);
                }),
                Entry.Button("显示泳圈加速特效", () =>
                {
                    GameObject effect = _view.SpriteBronParent.transform.Find("特效节点/泳圈加速特效").gameObject;
                    Animator aAnimator = _view.SpriteBronParent.transform.Find("特效节点/泳圈加速特效").GetChild(0).GetComponent<Animator>();

                    effect.SetActive(true);
                    App.Main.EffectManager.ShowHolders(effect.name, effect);
                    // The "出现" bool is set on the Animator of the node's first child.
                    aAnimator.SetBool("出现", true);
                }),
                Entry.StringField("显示第几个(-1默认显示全部，0起算，用.分割)", _showSpeedIndex, word =>
                {
                    _showSpeedIndex = word;
                    Log.Info("修改特效 显示对象index为:" + _showSpeedIndex);
                }, false),
                Entry.Button("加载泳圈拖尾特效", () =>
                {
                    GameObject effect = _view.SpriteBronParent.transform.Find("特效节点/泳圈拖尾特效").gameObject;
                    App.Main.EffectManager.PreloadHolders(effect.name, effect);
                    Transform effetciTans = _view.SpriteBronParent.transform.Find("特效节点/泳圈拖尾特效").GetChild(0);

                    if (_showTrailIndex == null || _showTrailIndex.Equals("-1"))
                    {
                        Log.Info("特定显示对象为空 直接默认显示特效");
                        return;
                    }
                    else
                    {
                        string[] strs = _showTrailIndex.Split('.');
                        Log.Info("当前特效：" + effect.name + " 显示对象index：" + _showTrailIndex);

                        bool isJumpItem = false;
                        List<GameObject> objs = new List<GameObject>();
                        // Unlike the speed effect, the trail's candidates are the direct children
                        // of the node's first child.
                        for (int i = 0; i < effetciTans.childCount; i++)
                        {
                            isJumpItem = false;
                            foreach (var item in strs)
                            {
                                if (i.ToString().Equals(item))
                                {
                                    isJumpItem = true;
                                    break;
                                }
                            }

                            if (!isJumpItem)
                            {
                                objs.Add(effetciTans.GetChild(i).gameObject);
                            }
                        }

                        int aIndex = objs.Count;
                        for (int i = 0; i < aIndex; i++)
                        {
                            GameObject obj = objs[0];
                            objs.RemoveAt(0);
                            GameObject.Destroy(obj);
                        }
                    }
                }),
                Entry.Button("卸载泳圈拖尾特效", () =>
                {
                    GameObject effect = _view.SpriteBronParent.transform.Find("特效节点/泳圈拖尾特效").gameObject;
                    App.Main.EffectManager.DestoryHolders(effect.name, effect);
                    effect.SetActive(false);
                }),
                Entry.Button("显示泳圈拖尾特效", () =>
                {
                    GameObject effect = _view.SpriteBronParent.transform.Find("特效节点/泳圈拖尾特效").gameObject;
                    Animator aAnimator = _view.SpriteBronParent.transform.Find("特效节点/泳圈拖尾特效").GetChild(0).GetComponent<Animator>();

                    effect.SetActive(true);
                    App.Main.EffectManager.ShowHolders(effect.name, effect);
                    aAnimator.SetBool("出现", true);
                }),
                Entry.StringField("显示第几个(-1默认显示全部，0起算，用.分割)", _showTrailIndex, word =>
                {
                    _showTrailIndex = word;
                    Log.Info("修改特效 显示对象index为:" + _showTrailIndex);
                }, false)
            };

            // The group handle is kept so that OnRemoved can take these entries away when the
            // scene mediator is removed.
            _group = Cheat.GetGroup("boss进攻", true);
            _group.AddCheats(entrys);
        }

        protected override void OnRemoved()
        {
            base.OnRemoved();
            Cheat.RemoveGroup(_group);
        }

        async void ShowLastSprite()
        {
            if(_isCreateing)
                return;
            _isCreateing = true;
            // Index 0 or less means there is no earlier sprite; the flag is cleared so that later
            // navigation still works.
            if (_currentIndex <= 0)
            {
                Log.Error("没有精灵了");
                _isCreateing = false;
                return;
            }
            _currentIndex--;
            _currentSpriteId = _allSprites[_currentIndex].ID;
            // SuppressCancellationThrow lets a cancelled creation finish without throwing, so the
            // effect call and the flag reset below still run.
            await CreateSprite().SuppressCancellationThrow();
            GenerateEffect();
            _isCreateing = false;
        }
        async void ShowNextSprite()
        {
            if (_isCreateing)
                return;
            _isCreateing = true;
            // The index is advanced before the bounds check and moved back on overflow. Example:
            // with 5 sprites at index 4 it becomes 5, fails the check and returns to 4.
            _currentIndex++;
            if (_currentIndex >= _allSprites.Count)
            {
                _currentIndex--;
                Log.Error("没有精灵了， 检查完成");
                _isCreateing = false;
                return;
            }
            _currentSpriteId = _allSprites[_currentIndex].ID;
            await CreateSprite().SuppressCancellationThrow();
            GenerateEffect();
            _isCreateing = false;
        }
        /// <summary>
        /// Disposes the previous widget, then clones SpritePrefab under SpriteBronParent and
        /// attaches a new ZTestSpriteWidget to the clone.
        /// </summary>
        async UniTask CreateSprite()
        {
            if (_spriteWidget != null)
            {
                _spriteWidget.Dispose(true);
            }
            var effect = GameObject.Instantiate(_view.SpritePrefab, _view.SpriteBronParent.transform);
            _spriteWidget = AddWidget<ZTestSpriteWidget>(effect.transform);
            // Loads the sprite for _currentSpriteId; the object is renamed only after loading
            // ends, so the hierarchy shows which sprite it holds.
            await _spriteWidget.InitSprite(_currentSpriteId).SuppressCancellationThrow();
            _spriteWidget.transform.name = _currentSpriteId;
        }
        
        void GenerateEffect()
        {
            // Relies on _spriteWidget existing, which is true once the first CreateSprite has run.
            _spriteWidget.PlayEffect(_effectType);
        }
        
        Transform GetTransform(Transform target, string childName)
        {
            Transform targetChild = target.Find(childName);
            if(targetChild != null) return targetChild;

            Transform result = null;
            int childCount = target.childCount;
            for (int i = 0; i < childCount; i++)
            {
                targetChild = target.GetChild(i);
                result = GetTransform(targetChild, childName);
                if(result != null) return result;
            }
            return null;
        }
    }
}
