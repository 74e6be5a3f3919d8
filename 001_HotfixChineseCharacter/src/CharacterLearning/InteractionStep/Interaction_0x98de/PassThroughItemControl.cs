/*
 * Scales an item by its world X position as it crosses a fixed band, checked in each FixedUpdate
 * while IsUpdate is true. With the constants below, it grows from scale 0 at x = 3.91 to full size
 * at x = 3.13, stays full until x = -3.3, then shrinks to 0 at x = -3.95. On reaching -3.95, it is
 * put back at x = 3.91 and _isShowing switches back. _isShowing separates the entering phase from
 * the leaving phase; this class moves the item along X only for that jump back.
 */
using UnityEngine;
using Hotfix.ChineseCharacter;

namespace Hotfix.ChineseCharacter.CharacterLearning.InteractionStep.Interaction_0x98de
{
    public class PassThroughItemControl : BaseWidgetWithSObject
    {
        private Vector2 _startEndX;
        private Vector2 _startShowAndHideX;
        private bool _isShowing;
        private Vector2 _showAndHideDis;
        private bool _isInveked;
        private float _rate;
        private bool _isRight;
        public bool IsUpdate { get; set; }

        protected override void Initialize()
        {
            base.Initialize();
            this._startEndX = new Vector2(3.91f, -3.95f);
            this._startShowAndHideX = new Vector2(3.13f, -3.3f);
            // 3.91 >= -3.95, so _isRight is true with these values and the item is treated as
            // travelling toward lower X.
            this._isRight = this._startEndX.x >= this._startEndX.y;
            // Widths of the two scaling zones: 3.91 - 3.13 = 0.78 to grow in and -3.3 - (-3.95) =
            // 0.65 to shrink out.
            this._showAndHideDis = new Vector2(this._startEndX.x - this._startShowAndHideX.x, this._startShowAndHideX.y - this._startEndX.y);
            // Registered here and removed in OnDispose with the same method.
            gameObject.HandleFixedUpdateEvent(FixedUpdate);
        }
        
        protected override void OnDispose()
        {
            base.OnDispose();
            gameObject.UnHandleFixedUpdateEvent(FixedUpdate);
        }

        private void FixedUpdate()
        {
            // While IsUpdate is false, the scale and phase stay where they were.
            if (!IsUpdate)
                return;
            if (this._isShowing)
            {
                if (this._isRight)
                {
                    if (this.transform.position.x < this._startShowAndHideX.y)
                    {
                        if (!this._isInveked)
                        {
                            this._isInveked = true;
                        }
                        // Leaving phase: at x = -3.625, the rate is (-3.3 + 3.625) / 0.65 = 0.5,
                        // which gives scale 0.5.
                        this._rate = (this._startShowAndHideX.y - this.transform.position.x) / this._showAndHideDis.y;
                        if (this.transform.position.x <= this._startEndX.y)
                        {
                            this._rate = 1f;
                            this._isShowing = false;
                            // At the far end the rate is forced to 1, so DoScale sets scale 0 as
                            // the item reappears at the start X with Y and Z unchanged.
                            this.transform.position = new Vector3(this._startEndX.x, this.transform.position.y, this.transform.position.z);
                            this._isInveked = false;
                        }
                    }
                }
                else
                {
                    if (this.transform.position.x > this._startShowAndHideX.y)
                    {
                        if (!this._isInveked)
                        {
                            this._isInveked = true;
                        }
                        this._rate = (this._startShowAndHideX.y - this.transform.position.x) / this._showAndHideDis.y;
                        if (this.transform.position.x >= this._startEndX.y)
                        {
                            this._rate = 1f;
                            this._isShowing = false;
                            this.transform.position = new Vector3(this._startEndX.x, this.transform.position.y, this.transform.position.z);
                            this._isInveked = false;
                        }
                    }
                }
                DoScale(this._rate);
            }
            else
            {
                if (this._isRight)
                {
                    if (this.transform.position.x > this._startShowAndHideX.x)
                    {
                        // Entering phase: at x = 3.52, the rate is (3.52 - 3.13) / 0.78 = 0.5,
                        // giving scale 0.5; at 3.91 it is 1, giving scale 0.
                        this._rate = (this.transform.position.x - this._startShowAndHideX.x) / this._showAndHideDis.x;
                    }
                    else
                    {
                        if (!this._isShowing && this.transform.position.x <= this._startShowAndHideX.x)
                        {
                            this._rate = 0f;
                            // Inside the band the item shows at full scale, and the leaving checks
                            // take over from the next step.
                            this._isShowing = true; 
                        }
                    }
                }
                else
                {
                    if (this.transform.position.x < this._startShowAndHideX.x)
                    {
                        this._rate = (this.transform.position.x - this._startShowAndHideX.x) / this._showAndHideDis.x;
                    }
                    else
                    {
                        if (!this._isShowing && this.transform.position.x >= this._startShowAndHideX.x)
                        {
                            this._rate = 0f;
                            this._isShowing = true;
                        }
                    }
                }
                DoScale(this._rate);
            }
        }

        private void DoScale(float rate)
        {
            // Scale is 1 - rate, clamped at 0 so a rate above 1 (an item beyond the start X) gives
            // scale 0 rather than a negative; the same factor is applied to all three axes.
            var num = 1f - rate;
            if (num < 0f)
            {
                num = 0f;
            }
            this.transform.localScale = Vector3.one * num;
        }

        protected PassThroughItemControl(Transform transform) : base(transform)
        {
        }
        
        protected override void InitFinder()
        {
            base.InitFinder();
            this.FindOutside(this.transform.parent);
        }
        
        public void FindOutside(Transform outParent)
        {
        }
        
    }
}
