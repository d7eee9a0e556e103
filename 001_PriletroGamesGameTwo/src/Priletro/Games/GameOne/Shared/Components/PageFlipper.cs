/*
 * Turns a ScrollRect into a pager that shows one child page at a time. A swipe or a click picks a
 * neighbouring page through FlipPage, which updates the current index and sets a flag. Update then
 * eases the content toward that page over several frames. Page positions are taken from the
 * content's start position and the spacing between the first two children, so the pages are
 * assumed to be evenly spaced along x. Moving past the last page leaves the index unchanged and
 * raises LastPage instead.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

using Priletro.Games.GameTwo.Shared.Base;

namespace Priletro.Games.GameOne.Shared.Components
{
    public class PageFlipper : BaseComponent, IBeginDragHandler, IEndDragHandler, IPointerClickHandler
    {
        public event Action<int> SelectedChildIndexChanged;
        public event Action LastPage;

        /// <summary>
        /// NoFlip ignores clicks, FlipNext always advances, and FlipNextOrPrevious picks a
        /// direction from the tapped half of the screen.
        /// </summary>
        public enum FlipOnClickMode
        {
            NoFlip,
            FlipNext,
            FlipNextOrPrevious
        }


        /// <summary>
        /// Flip mode on click: no flip, always flip to the next page, or flip to the next
        /// or previous page depending on the tapped half of the screen
        /// </summary>
        public FlipOnClickMode FlipModeOnClick; 

        /// <summary>
        /// Enable/Disable flip on swipe
        /// </summary> 
        public bool FlipOnSwipe = true; 

        public ScrollRect ScrollRect;
        public RectTransform[] Childs;
        /// <summary>
        /// Multiplied by Time.deltaTime to form the lerp factor; larger values settle on the page
        /// faster.
        /// </summary>
        public float FlipAnimationTime = 5f;

        // references
        private int _currentChild;
        private bool _dragging;
        private RectTransform _content;
        private float[] _childDistancesToCenter;
        private int _distanceBetweenChilds;
        private int _prevSelectedChildIndex;
        private bool _lerping;
        /// <summary>
        /// A page counts as reached once the content is within this many units of its target x.
        /// </summary>
        private float _epsilon = 1;
        private Vector2 _startPosition;

        void Start()
        {
            _content = ScrollRect.content;
            // Needs at least two Childs. The spacing is truncated to an int: children at x = 0 and
            // x = 800.5 give 800.
            _distanceBetweenChilds = (int)Mathf.Abs(Childs[1].anchoredPosition.x - Childs[0].anchoredPosition.x);
            // All page targets are measured from this content position, recorded once at start.
            _startPosition = _content.anchoredPosition;
        }

        void Update()
        {
            if (_lerping)
            {
                LerpToChild();
            }
        }

        private void LerpToChild()
        {
            // The target is start.x minus index times spacing. With start.x = 0, page 2 and
            // spacing 800, the target is -1600.
            var endPos = _startPosition.x + _currentChild * -_distanceBetweenChilds;
            // Covers a fixed fraction of the remaining gap each frame. At 60 fps with
            // FlipAnimationTime 5, the fraction is about 0.083, so the motion slows as it nears
            // the target.
            var pos = Mathf.Lerp(_content.anchoredPosition.x, endPos, Time.deltaTime * FlipAnimationTime);          
            // Lerping stops once within _epsilon, and the content keeps that last lerped x rather
            // than snapping exactly to the target.
            if (Mathf.Abs(endPos - pos) <= _epsilon)
            {
                _lerping = false;
            }
            _content.anchoredPosition = new Vector2(pos, _content.anchoredPosition.y);
        }

        public void OnBeginDrag(PointerEventData eventData)
        {
            if (!FlipOnSwipe) return;
            _dragging = true;
        }

        public void OnEndDrag(PointerEventData eventData)
        {
            if (!FlipOnSwipe) return;
            _dragging = false;
            // Uses the sign of the last drag delta. A leftward swipe (negative x) flips forward, a
            // rightward one flips back. Mathf.Sign returns 1 for zero, so a zero delta flips back.
            int flipDirection = (int)Mathf.Sign(eventData.delta.x);
            FlipPage(flipDirection * -1);
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            if (_dragging) return;
            if (FlipModeOnClick == FlipOnClickMode.NoFlip) return;
            if (FlipModeOnClick == FlipOnClickMode.FlipNext)
            {
                FlipPage(1);
            }
            else if (FlipModeOnClick == FlipOnClickMode.FlipNextOrPrevious)
            {
                FlipPage(IsInRightScreenHalf(eventData) ? 1 : -1);
            }
        }

        bool IsInRightScreenHalf(PointerEventData pointer)
        {
            // A pointer exactly on the midline counts as the right half: with a 1080-wide screen,
            // x = 540 returns true.
            if (pointer.position.x >= Screen.width / 2f) return true;
            else return false;
        }

        private void OnSelectedChildIndexChanged() {
            var handler = SelectedChildIndexChanged;
            if (handler != null) handler(_currentChild);
        }

        private void OnLastPage() 
        {
            var handler = LastPage;
            if (handler != null) handler();
        }

        /// <summary>
        /// Stepping past the end keeps the current index and raises LastPage without starting a
        /// lerp. Stepping below zero clamps to 0, so on the first page a backward flip changes
        /// nothing and raises no event.
        /// </summary>
        public void FlipPage(int direction)
        {
            var prevSelectedChildIndex = _currentChild;
            _currentChild = (_currentChild+direction);
            if (_currentChild >= Childs.Length)
            {
               _currentChild = prevSelectedChildIndex;
               OnLastPage();
               return;
            }
            _currentChild = Mathf.Clamp(_currentChild, 0, Childs.Length - 1);
            // The lerp flag and the change event are set only when the clamped index actually
            // differs from the previous one.
            if (_currentChild != prevSelectedChildIndex)
            {
                _lerping = true;
                OnSelectedChildIndexChanged();
            }
        }

        /// <summary>
        /// Jumps straight to the first page with no animation, and raises the change event even
        /// when the index was already 0.
        /// </summary>
        public void Reset()
        {
            _currentChild = 0;
            var endPos = _startPosition.x + _currentChild * -_distanceBetweenChilds;       
            _content.anchoredPosition = new Vector2(endPos, _content.anchoredPosition.y);
            OnSelectedChildIndexChanged();
        }
    }
}
