/*
 * Base for a training-section row widget. InitFinder caches the root RectTransform and the grid
 * under the "Contents" child, and Initialize reads the section's training type from the GameObject
 * name. Subclasses then call SetContentWidth from their Init to size the root horizontally to
 * their item count.
 */
using UnityEngine;
using UnityEngine.UI;
using static XPI.Res;

namespace Hotfix.ChineseCharacter.TrainModule
{
    public class TrPartBaseWidget : BaseWidget
    {
        public SpriteRoomTrainingType trainingType;
        public RectTransform rectTran;
        public Transform contentTran;
        public float moveRangeMin;
        public float moveRangeMax;
        public float width;

        /// <summary>
        /// Extra width added to every row on top of the grid, outside the cells.
        /// </summary>
        protected readonly float _titleWidth = 100;
        
        protected GridLayoutGroup _contentLayout;
        
        protected  TrPartBaseWidget(Transform transform) : base(transform)
        {
            
        }

        protected override void InitFinder()
        {
            rectTran = transform.GetComponent<RectTransform>();
            contentTran = BaseView.FindObject("Contents", transform).transform;
            _contentLayout = contentTran.GetComponent<GridLayoutGroup>();
        }

        protected override void Initialize()
        {
            // The GameObject name is parsed as a SpriteRoomTrainingType member name, so renaming
            // the object changes which training type the section loads.
            trainingType = ChineseCharacterUtility.GetEnumByString<SpriteRoomTrainingType>(transform.name);
        }

        public virtual void Init()
        {
        }
        
        // 计算并设置Content宽度
        protected float SetContentWidth(int count)
        {
            float width = 0;
            width = _contentLayout.padding.left +  _contentLayout.padding.right;
            // Cells are counted two per column. For example, 5 items give 3 columns, so width =
            // padding left + right + 3 cells + 2 spacings + _titleWidth.
            count = Mathf.CeilToInt(count * 1f/2);
            width += _contentLayout.cellSize.x * count + _contentLayout.spacing.x * (count-1);
            width += _titleWidth;
            rectTran.sizeDelta = new Vector2(width, rectTran.sizeDelta.y);
            return width;
        }
    }
}
