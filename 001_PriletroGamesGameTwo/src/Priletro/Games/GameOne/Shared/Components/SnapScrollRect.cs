/*
 * Makes a ScrollRect snap to whichever child sits nearest a Center marker. While nothing is
 * explicitly selected, Update measures each child's world-x distance to Center every frame and
 * keeps the nearest index. Whenever no drag is in progress, it eases the content toward that
 * child's position. The SelectedChildIndex setter and the _selected flag let code choose a child:
 * the flag stops the nearest-child search until the content arrives. Index changes are reported
 * once each through SelectedChildIndexChanged.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

using Priletro.Games.GameTwo.Shared.Base;

namespace Priletro.Games.GameOne.Shared.Components
{
    public class SnapScrollRect : BaseComponent, IBeginDragHandler, IEndDragHandler
    {
        public event Action<int> SelectedChildIndexChanged;

        public int SelectedChildIndex {
            get {return _smallestChildDistanceIndex;} 
            set {
                // Clamps to the range 0 to Childs.Length - 1. With 5 children, 7 becomes 4 and -2
                // becomes 0.
                var index = Mathf.Max(Mathf.Min(value, Childs.Length - 1), 0);
                _smallestChildDistanceIndex = index;
                if (index != _prevSelectedChildIndex)
                {
                    // Setting _selected keeps Update from recomputing the nearest child, which
                    // would otherwise pull back to the old one while the content is still close to
                    // it.
                    _selected = true;
                    // Child targets are index times minus the spacing, measured from content x =
                    // 0.
                    LerpToChild((float)_smallestChildDistanceIndex * -_distanceBetweenChilds);    
                }
            }
        }

        public ScrollRect ScrollRect;
        public RectTransform Center;
        public RectTransform[] Childs;

        private RectTransform _content;
        private float[] _childDistancesToCenter;
        private int _distanceBetweenChilds;
        private int _smallestChildDistanceIndex;
        private bool _dragging;
        private int _prevSelectedChildIndex;
        private bool _selected;
        private bool lerping = false;
        private float _epsilon = 1f;

        void Start()
        {
            _content = ScrollRect.content;
            _childDistancesToCenter = new float[_content.childCount];
            // Spacing comes from the first two children and is truncated to an int, so at least
            // two Childs are needed.
            _distanceBetweenChilds = (int)Mathf.Abs(Childs[1].anchoredPosition.x - Childs[0].anchoredPosition.x);
        }

        void Update()
        {
            float prevLowestDistance = float.MaxValue;
            if (!_selected)
            {
                for (int i = 0; i < _childDistancesToCenter.Length; i++)
                {
                    _childDistancesToCenter[i] = Mathf.Abs(Center.position.x - Childs[i].position.x);
                    // Because the comparison is <=, a tie between two children resolves to the
                    // later index.
                    if (_childDistancesToCenter[i] <= prevLowestDistance)
                    {
                        prevLowestDistance = _childDistancesToCenter[i];
                        _smallestChildDistanceIndex = i;
                    }
                }
            }

            if (!_dragging)
            {
                // lerp to nearest child from snap to center
                LerpToChild((float)_smallestChildDistanceIndex * -_distanceBetweenChilds);
                if (_smallestChildDistanceIndex != _prevSelectedChildIndex)
                {
                    OnSelectedChildIndexChanged();
                }
            }
        }

        private void LerpToChild(float pos)
        {
            // Uses a fixed lerp factor of 10 times deltaTime, about 0.167 per frame at 60 fps. The
            // epsilon check then clears _selected, which hands control back to the nearest-child
            // search.
            var endPos = Mathf.Lerp(_content.anchoredPosition.x, pos, Time.deltaTime * 10f);          
            if (Mathf.Abs(pos - endPos) <= _epsilon)
            {
                _selected = false;
            }
            _content.anchoredPosition = new Vector2(endPos, _content.anchoredPosition.y);
        }

        public void OnBeginDrag(PointerEventData eventData)
        {
            // Starting or ending a drag cancels any pending programmatic selection, so the user's
            // drag decides the child again.
            _dragging = true;
            _selected = false;
        }

        public void OnEndDrag(PointerEventData eventData)
        {
            _dragging = false;
            _selected = false;
        }


        private void OnSelectedChildIndexChanged() {
            if (SelectedChildIndexChanged != null)
                SelectedChildIndexChanged(SelectedChildIndex);
            // Records the reported index, so Update raises the event only once for each change.
            _prevSelectedChildIndex = _smallestChildDistanceIndex;
        }

    }
}
