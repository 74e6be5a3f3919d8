/*
 * Runs a fishing-net catch for each right answer. Load fetches a net prefab, and AddItemWidget
 * gives each option a copy of it as a UI net, paired with a 3D net from the scene. FindGameObject
 * fills _toolObjs from the children of "道具". On a right answer, the GetTool coroutine places the
 * 3D net where the UI net appears on screen and drops it onto the first tool. It swaps that tool
 * for its copy inside the net, then carries the net away. The tool list is consumed from the
 * front, and the base right-answer handling runs only after the last tween finishes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using App.Main;
using Cysharp.Threading.Tasks;
using DG.Tweening;
using UnityEngine;
using static XPI.Res;
using ILRuntime.Redstone;
using static Hotfix.Audio;

namespace Hotfix.ChineseCharacter.History
{
    public class HsLiBing0102Block : HsGameBaseBlock
    {
        /// <summary>
        /// Stays null if the load fails, and then AddItemWidget skips the net setup entirely.
        /// </summary>
        private GameObject _itemPre;
        private readonly Vector3 _waterEffectPos = new Vector3(0, 0.19f, 0);

        private float _distance;
        private Vector3 _pos;
        public const string NAME = "HsLiBing0102Block";

        private Camera _targetCamera;
        private Transform _waterEffectTran;
        private Transform _toolParent;
        /// <summary>
        /// This is a world-space displacement used with SetRelative, so a net at (1,0,3) ends at
        /// (11,0.5,3).
        /// </summary>
        private Vector3 _moveOffset = new Vector3(10, 0.5f, 0);

        /// <summary>
        /// GetTool always works on index 0 and removes it when done, so successive right answers
        /// take the tools in the order FindGameObject found them.
        /// </summary>
        private List<Tool> _toolObjs = new List<Tool>();

        protected override void InitData()
        {
            base.InitData();
            _proxy.isLoadStayItemEffect = false;
        }

        protected override async UniTask Load()
        {
            IRes<GameObject> itemPre = await AppCore.Res.LoadAsync<GameObject>($"hscharacterlibing.seg/prefab/item/捕鱼网.prefab", Token);

            // Bails out if the block was torn down during the await, before touching fields or
            // loading the base.
            if (Destroyed) return;

            if (itemPre != null && itemPre.Result != null)
            {
                _itemPre = itemPre.Result;
            }

            await base.Load().SuppressCancellationThrow();
        }

        protected override void AddItemWidget(int index, Transform tran)
        {
            Items[index] = AddWidget<HsLiBing0102ItemWidget>(tran);
            if (_itemPre != null)
            {
                // The copy becomes the UI net, and the child of "选项捕鱼网" at the same index becomes
                // the 3D net, so that object needs at least as many children as there are options.
                GameObject netPre = GameObject.Instantiate(_itemPre, tran);
                ((HsLiBing0102ItemWidget)Items[index]).SetItem(FindObjectInGame("选项捕鱼网").transform.GetChild(index), netPre.transform);
            }
        }

        protected override void InitGameData()
        {
            base.InitGameData();
            // Gives each tool's parent a sway that rotates only around Z (10) and moves by -0.1;
            // if _toolObjs is empty, nothing is added.
            for (int i = 0; i < _toolObjs.Count; i++)
            {
                FlowEffectControllerWidget flowEffectController = AddWidget<FlowEffectControllerWidget>(_toolObjs[i].obj.transform.parent);
                flowEffectController.NewSequence(true, true);
                flowEffectController.rotationAmountX = 0f;
                flowEffectController.rotationAmountY = 0f;
                flowEffectController.rotationAmountZ = 10f;
                flowEffectController.moveAmount = -0.1f;
            }
        }

        protected override void OnAnswerRight(HsGameItemBaseWidget itemBase)
        {
            HsLiBing0102ItemWidget item = (HsLiBing0102ItemWidget)itemBase;
            item.SpecialHide();

            AddCoroutine(GetTool(item));
        }

        private IEnumerator GetTool(HsLiBing0102ItemWidget item)
        {
            // Measures the net's depth along the target camera's forward axis minus the near clip
            // distance, because ScreenPointToRay starts at the near plane; for example, 12 units
            // ahead with near 0.3 gives 11.7.
            _distance = Vector3.Dot(item.Net3dTran.position - _targetCamera.transform.position, _targetCamera.transform.forward) - _targetCamera.nearClipPlane;
            // Casting the target camera's ray through the UI net's screen point, at that depth,
            // puts the 3D net where the UI net was drawn before their visibility swaps.
            _pos = AppCore.UI.UICamera.WorldToScreenPoint(item.NetUITran.position);
            item.Net3dTran.position = _targetCamera.ScreenPointToRay(_pos).GetPoint(_distance);
            item.Net3dTran.gameObject.SetActive(true);
            item.NetUITran.gameObject.SetActive(false);
            // Reparenting under the current tool's parent makes the local tweens below run in that
            // tool's space.
            item.Net3dTran.SetParent(_toolObjs[0].netPos.parent);
            _waterEffectTran.SetParent(_toolObjs[0].netPos.parent);
            _waterEffectTran.localPosition = _waterEffectPos;
            Vector3 pos = _toolObjs[0].netPos.localPosition;
            Vector3 euler = new Vector3(_toolObjs[0].netPos.localEulerAngles.x, _toolObjs[0].netPos.localEulerAngles.y, 30);
            // The net first hovers at local height 2 over the slot, then drops to the real slot
            // position in the second phase.
            pos.y = 2;
            item.Net3dTran.DOLocalMove(pos, 1f).SetLink(item.Net3dTran.gameObject);
            item.Net3dTran.DOLocalRotate(_toolObjs[0].netPos.localEulerAngles, 1f).SetLink(item.Net3dTran.gameObject);
            item.Net3dTran.DOScale(_toolObjs[0].netPos.localScale, 1f).SetLink(item.Net3dTran.gameObject);
            // After the 1 s approach, the 0.5 s drop tilts the net to Z 30 on landing. The 0.7 s
            // wait swaps the tool in just after touchdown.
            yield return Coro.Wait(1f);
            item.Net3dTran.DOLocalMove(_toolObjs[0].netPos.localPosition, 0.5f).SetLink(item.Net3dTran.gameObject).OnComplete(() =>
            {
                Sound.PlayAsync("hscharacterlibing.seg/audio/sound/lb0102001.ogg", Token, false);
                item.Net3dTran.DOLocalRotate(euler, 0.5f).SetLink(item.Net3dTran.gameObject);
            });
            yield return Coro.Wait(0.7f);
            _toolObjs[0].obj.SetActive(false);
            SetNetObj(item, true);
            EffectManager.PlayHolders(_waterEffectTran.name, _waterEffectTran.gameObject);
            yield return Coro.Wait(1f);
            item.Net3dTran.DOMove(_moveOffset, 1f).SetRelative().SetLink(item.Net3dTran.gameObject).OnComplete(() =>
            {
                EffectManager.HideHolders(_waterEffectTran.name, _waterEffectTran.gameObject);
                item.Net3dTran.gameObject.SetActive(false);
                SetNetObj(item, false);
                _toolObjs.RemoveAt(0);
                base.OnAnswerRight(item);
            });
        }

        private void SetNetObj(HsLiBing0102ItemWidget item, bool isActive)
        {
            // A tool whose name matched no keyword in FindGameObject has a null name and toggles
            // nothing here.
            switch (_toolObjs[0].name)
            {
                case "卷轴":
                    item.Scroll.SetActive(isActive);
                    break;
                case "罗盘":
                    item.ComPass.SetActive(isActive);
                    break;
                case "铲子":
                    item.Scoop.SetActive(isActive);
                    break;
                case "锄头":
                    item.Hoe.SetActive(isActive);
                    break;
            }
        }

        protected override void FindGameObject()
        {
            base.FindGameObject();
            _targetCamera = FindObjectInGame<Camera>("Camera");
            _waterEffectTran = FindObjectInGame<Transform>("水花特效");
            _toolParent = FindObjectInGame<Transform>("道具");
            // Each child becomes one Tool: its "捕鱼网" child is the net slot, and its first child is
            // the visible tool, whose name is mapped to a label that SetNetObj switches on.
            for (int i = 0; i < _toolParent.childCount; i++)
            {
                Tool tool = new Tool();
                tool.netPos = _toolParent.GetChild(i).Find("捕鱼网");
                tool.obj = _toolParent.GetChild(i).GetChild(0).gameObject;
                if (tool.obj.name.Contains("风水堪舆"))
                {
                    tool.name = "罗盘";
                }
                else if (tool.obj.name.Contains("锄头"))
                {
                    tool.name = "锄头";
                }
                else if (tool.obj.name.Contains("铲子"))
                {
                    tool.name = "铲子";
                }
                else if (tool.obj.name.Contains("卷轴"))
                {
                    tool.name = "卷轴";
                }
                _toolObjs.Add(tool);
            }
        }

        public struct Tool
        {
            public string name;
            public GameObject obj;
            public Transform netPos;
        }
    }
}
