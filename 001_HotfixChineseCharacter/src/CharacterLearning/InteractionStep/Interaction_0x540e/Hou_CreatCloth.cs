/*
 * Runs the cloth-tapping part of interaction 0x540e. OnInit creates three rope widgets on the
 * anchors that InitFinder found. Creat asks each rope to spawn, then hooks OnDown on whatever
 * creatClothes holds. SetStart opens input and registers those items as TV remote buttons. A tap
 * that gets through both flags either drops the item, when no picked Hou_Monkey sits under its
 * parent, or counts a catch with the game controller. DestroyClothes, DestoryDownEvent and
 * OnDispose undo the items, the handlers and the remote bindings.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using Babybus.Evo.Gestures;
using static Hotfix.Audio;
using Babybus.Evo.RemoteControl;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x540e
{
    public class Hou_CreatCloth : BaseWidgetWithSObject
    {
        /// <summary>
        /// Rope anchors looked up by name under this widget; OnInit reads their transforms, so they
        /// must be found before it runs.
        /// </summary>
        public GameObject OneNode { get; private set; }
        public GameObject TwoNode { get; private set; }
        public GameObject ThreeNode { get; private set; }
        /// <summary>
        /// Filled by FindOutside with the direct children of a named container, in child order;
        /// each call starts a new list.
        /// </summary>
        public List<GameObject> Clothes { get; private set; }
        public Hou_RopeOne one;
        public Hou_RopeTwo two;
        public Hou_RopeThree three;
        /// <summary>
        /// Items whose taps are handled here; the TV binding and teardown methods walk this same
        /// list, so entries must stay in step with the remote registrations.
        /// </summary>
        public List<GameObject> creatClothes;
        /// <summary>
        /// OnDown acts only when this and isStarted are both true; Creat resets both to false, and
        /// SetStart raises only isStarted.
        /// </summary>
        public bool isClick;
        public bool isStarted;
        /// <summary>
        /// Reused and refilled by GetPoints, so every caller receives the same list instance.
        /// </summary>
        public List<Transform> points = new List<Transform>();
        protected Hou_CreatCloth(Transform transform) : base(transform)
        {
        }
        Hou_GameController _gameController;
        Hou_MomkeyController _momkeyController;

        protected override void InitFinder()
        {
            base.InitFinder();
            OneNode = BaseView.FindObject("绳子点位1", transform);
            TwoNode = BaseView.FindObject("绳子点位2", transform);
            ThreeNode = BaseView.FindObject("绳子点位3", transform);
        }

        public void OnInit(Hou_GameController gameController, Hou_MomkeyController momkeyController)
        {
            this._gameController = gameController;
            // Only the first rope receives the game controller; the other two get just this
            // widget.
            one = AddWidget<Hou_RopeOne>(OneNode.transform);
            one.OnInit(gameController, this);
            two = AddWidget<Hou_RopeTwo>(TwoNode.transform);
            two.OnInit(this);
            three = AddWidget<Hou_RopeThree>(ThreeNode.transform);
            three.OnInit(this);
            this._momkeyController = momkeyController;
            creatClothes = new List<GameObject>();
        }

        public void FindOutside(Transform outParent)
        {
            Clothes = new List<GameObject>();

            Transform parent = BaseView.FindObject("衣服合集", outParent).transform;
            int childCount = parent.childCount;
            for (int i = 0; i < childCount; i++)
            {
                Clothes.Add(parent.GetChild(i).gameObject);
            }
        }


        public void Creat(int count)
        {
            // All three ropes create before handlers are attached, so items they add to
            // creatClothes receive OnDown; input stays closed until SetStart.
            one.Creat(count);
            two.Creat(count);
            three.Creat(count);
            for (int i = 0; i < creatClothes.Count; i++)
            {
                creatClothes[i].OnDown(OnDown);
            }
            isStarted = false;
            isClick = false;
        }

        public void SetStart()
        {
            isStarted = true;
            BindTVButton();
        }

        /// <summary>
        /// Unity's Destroy is deferred to the end of the frame, so the reference is still usable
        /// for the unbind call on the next line.
        /// </summary>
        public void DestroyClothes()
        {
            for (int i = 0; i < creatClothes.Count; i++)
            {
                GameObject.Destroy(creatClothes[i]);
                UnbindTVButton(creatClothes[i]);
            }
            creatClothes.Clear();
        }

        /// <summary>
        /// Handles a tap on an item, ignored until both flags are set; any accepted tap hides the
        /// guide and resets its timer.
        /// </summary>
        private void OnDown(DownEvent downEvent)
        {
            if (isStarted == false)
                return;
            if (isClick == false)
                return;
            AppCore.Facade.SendNotification("guidecmds_hide_guide");
            _gameController.guide.ResetTime();
            GameObject gob = downEvent.gameObject;
            // Killing running tweens and zeroing rotation lets the pulse start cleanly: scale to
            // 1.2 over 0.2 s, then back to 1 over 0.1 s.
            gob.transform.DOKill();
            gob.transform.localEulerAngles = Vector3.zero;
            gob.transform.DOScale(1.2f, 0.2f).OnComplete(() =>
            {
                gob.transform.DOScale(1f, 0.1f).SetLink(gob);
            }).SetLink(gob);
            // The matching Hou_Monkey is found through the tapped item's parent transform.
            Hou_Monkey hou_Monkey = _momkeyController.GetMonkeyByParentTransfrom(gob.transform.parent);
            if (hou_Monkey == null || !hou_Monkey.isPick)
            {
                Sound.Play("z_0x540e.seg/audio/sound/sfxcgxzhou06602.ogg", false);
                // Miss: the handler is switched off and the remote button removed, so the item
                // cannot be tapped again; it moves to layer 12, slides to y = -1 over 2 s, then
                // hides, and the guide restarts if fristMonkeys still has entries.
                downEvent.enabled = false;
                UnbindTVButton(gob);
                ChineseCharacterUtility.ChangeLayer(gob.transform, 12);
                gob.transform.DOMoveY(-1f, 2f).SetLink(gob).OnComplete(() =>
                {
                    gob.SetActive(false);
                });
                Voice.Play("z_0x540e.seg/audio/voice/vxzhou003.ogg", false);
                if (_gameController.guide.fristMonkeys.Count > 0)
                {
                    _gameController.guide.Init();
                }
                return;
            }
            else
            {
                // Hit: a running guide is stopped, its list cleared and canGuide set, before the
                // word and the success sound play.
                if (_gameController.guide.isGuide)
                {
                    _gameController.guide.fristMonkeys.Clear();
                    _gameController.guide.isGuide = false;
                    _gameController.guide.canGuide = true;
                }
                _gameController.ShowWord(gob.transform);
                AppCore.Facade.SendNotification("interactionstepcmds_play_interaction_character");
                Sound.Play("z_0x540e.seg/audio/sound/sfxcgxzhou06603.ogg", false);
                ChineseCharacterUtility.ChangeLayer(hou_Monkey.transform, 12);
                hou_Monkey.Find();
                hou_Monkey.transform.DOLocalMoveY(hou_Monkey.transform.localPosition.y + 0.5f, 0.2f).SetLink(hou_Monkey.gameObject);
                hou_Monkey.isPick = false;
                // Removes the monkey from the guide's list by reference, if it is there.
                if (_gameController.guide.fristMonkeys.Find(x => ReferenceEquals(x, hou_Monkey)) != null)
                    _gameController.guide.fristMonkeys.Remove(_gameController.guide.fristMonkeys.Find(x => ReferenceEquals(x, hou_Monkey)));
                _gameController.destoryCount++;
                // The item's collider stays off until the monkey has fallen, 0.5 s delay plus a
                // 0.5 s drop, which blocks repeat taps on it in the meantime.
                gob.GetComponentInChildren<BoxCollider>().enabled = false;
                _gameController.Succeed();
                ChineseCharacterUtility.Invoke(RefSObject, () =>
                {
                    hou_Monkey.Fall();
                    hou_Monkey.transform.DOMoveY(-2f, 0.5f).SetLink(hou_Monkey.gameObject).OnComplete(() =>
                    {
                        hou_Monkey.gameObject.SetActive(false);
                        _gameController.catchMonkeys.Add(hou_Monkey);
                        // Only after the monkey is hidden and added to catchMonkeys is the item
                        // tappable again.
                        gob.GetComponentInChildren<BoxCollider>().enabled = true;
                    });
                }, 0.5f);
            }
        }

        /// <summary>
        /// Removes every remote button and the DownEvent components but keeps the items themselves.
        /// </summary>
        public void DestoryDownEvent()
        {
            UnbindTVButton();

            if (creatClothes.Count > 0)
            {
                for (int i = 0; i < creatClothes.Count; i++)
                {
                    GameObject.Destroy(creatClothes[i].GetComponent<DownEvent>());
                }
            }
        }

        public List<Transform> GetPoints()
        {
            // Order is always rope one, two, three.
            points.Clear();
            points.Add(one.GetHidePoint());
            points.Add(two.GetHidePoint());
            points.Add(three.GetHidePoint());
            return points;
        }

        /// <summary>
        /// 绑定电视按钮
        /// </summary>
        void BindTVButton()
        {
            if (ChineseCharacterUtility.IsTV())
            {
                // buttonObjs is sized to the list so index i matches creatClothes[i]; each item
                // also gets a config entry with a screen offset of (0, -70).
                GameObject[] buttonObjs = new GameObject[creatClothes.Count];
                RemoteControlItemConfig config = gameObject.AddComponent<RemoteControlItemConfig>();
                for (int i = 0; i < creatClothes.Count; i++)
                {
                    GameObject downEventObj = creatClothes[i];

                    // A null entry returns before any notification is sent, so nothing is
                    // registered with the remote.
                    if (downEventObj == null)
                    {
                        return;
                    }
                    buttonObjs[i] = downEventObj;
                    RemoteControlItemConfigInfo info = new RemoteControlItemConfigInfo()
                    {
                        item = buttonObjs[i],
                        screenOffset = new Vector2(0, -70)
                    };
                    config.configs.Add(info);
                }
                AppCore.Facade.SendNotification("tvremotecontrollercmds_add_buttons", TVRemoteProxy.DefaultManifestName, buttonObjs);
                AppCore.Facade.SendNotification("tvremotecontrollercmds_add_item_config", TVRemoteProxy.DefaultManifestName, config);
                // Focuses the first item by default, so this path needs at least one item in
                // creatClothes.
                AppCore.Facade.SendNotification("tvremotecontrollercmds_set_default_item", TVRemoteProxy.DefaultManifestName, creatClothes[0]);
                RemoteControlManager.IsShowCursor = true;
            }
        }

        /// <summary>
        /// 解绑电视按钮
        /// </summary>
        void UnbindTVButton(GameObject buttonObj)
        {
            if (ChineseCharacterUtility.IsTV())
            {
                AppCore.Facade.SendNotification("tvremotecontrollercmds_remove_button", TVRemoteProxy.DefaultManifestName, buttonObj);
            }
        }

        /// <summary>
        /// Removes every item from the remote and hides the cursor that BindTVButton turned on.
        /// </summary>
        void UnbindTVButton()
        {
            if (ChineseCharacterUtility.IsTV())
            {
                for (int i = 0; i < creatClothes.Count; i++)
                {
                    AppCore.Facade.SendNotification("tvremotecontrollercmds_remove_button", TVRemoteProxy.DefaultManifestName, creatClothes[i]);
                }
                RemoteControlManager.IsShowCursor = false;
            }
        }

        protected override void OnDispose()
        {
            // Remote buttons are removed before base disposal runs.
            UnbindTVButton();
            base.OnDispose();
        }
    }

}
