/*
 * Builds a horizontally scrolling ticker of recent match results and moves it across the screen
 * every frame. Initialize takes the match list from the backend proxy and fills the container with
 * a start element, one result entry per match (capped at MaxLatestResults) with separators between
 * them, and an end element. With no matches it adds ten copies of a fallback element instead.
 * Update first waits until the layout group's preferred width stops changing, then scrolls left at
 * TickerSpeed units per second and jumps back to the start position once the whole strip has
 * passed.
 */
using System;
using Priletro.Games.GameTwo.Modules.Welcome.Ui;
using Priletro.Games.GameTwo.Shared;
using Priletro.Games.GameTwo.Shared.Base;
using Priletro.Games.GameTwo.Shared.Data;
using Priletro.Games.GameTwo.Shared.Proxies;
using UnityEngine;
using UnityEngine.UI;

namespace Assets
{
    public class EuroResultTickerUi : BaseUi
    {
        public float TickerSpeed;

        public int MaxLatestResults;

        private EuroMatchesDataModel _matchResultsData;

        public RectTransform Header;

        public RectTransform TickerTextContainer;

        public RectTransform StartElement;

        public MatchResultUi MatchResultUi;

        public RectTransform EndElement;

        public RectTransform Separator;

        public RectTransform FallbackElement;

        private HorizontalLayoutGroup _horizontalLayoutGroup;

        private MatchResultUi[] _matchResultUis;

        private RectTransform _rectTransform;

        /// <summary>
        /// Anchored x at initialization; the scroll restarts from here after each full pass.
        /// </summary>
        private float _startPosition;

        /// <summary>
        /// Set once two consecutive frames report nearly the same preferred width; after that,
        /// Update stops polling the layout.
        /// </summary>
        private bool _prefWidthSet;

        private float _prefWidth;

        public EuroMatchesDataModel MatchResultsData
        {
            get { return _matchResultsData; }
            set { _matchResultsData = value; }
        }

        public override void Initialize(MainContext context)
        {
            if (IsInitialized)
                return;
            base.Initialize(context);
            _horizontalLayoutGroup = TickerTextContainer.GetComponent<HorizontalLayoutGroup>();
            _rectTransform = GetComponent<RectTransform>();
            // Read before any scrolling, so it is the resting position the ticker returns to.
            _startPosition = _rectTransform.anchoredPosition.x;

            var count = 0;
            MatchResultsData = Context.GetProxy<BackendProxy>().EuroMatches;
            if (MatchResultsData != null)
            {
                // Clamps to the configured maximum, e.g. 12 matches with MaxLatestResults 5 gives
                // 5 entries; a null model leaves the count at 0 and takes the fallback path.
                count = Mathf.Min(MatchResultsData.Matches.Count, MaxLatestResults);
            }
            if (count > 0)
            {
                CreateTickerText(count);
            }
            else
            {
                CreateFallBackTickerText();
            }
        }

        private void CreateTickerText(int resultsCount)
        {
            // Elements are parented in order, so their sibling order is the left-to-right order
            // the layout group draws.
            AddToTickerText(StartElement);
            _matchResultUis = new MatchResultUi[resultsCount];
            for (var i = 0; i < _matchResultUis.Length; i++)
            {
                _matchResultUis[i] = Instantiate(MatchResultUi);
                _matchResultUis[i].gameObject.SetActive(true);
                _matchResultUis[i].transform.SetParent(TickerTextContainer, false);
                // Separators go only between entries, so 3 results give start, R, sep, R, sep, R,
                // end.
                if (i != _matchResultUis.Length - 1)
                {
                    AddToTickerText(Separator);
                }
            }

            AddToTickerText(EndElement);
            UpdateUi();
            // Asks the layout group for its horizontal size right away so Update can read a
            // preferred width for the scroll range.
            _horizontalLayoutGroup.CalculateLayoutInputHorizontal();
        }

        private void CreateFallBackTickerText()
        {
            _horizontalLayoutGroup.spacing = 30;
            for (var i = 0; i < 10; i++)
            {
                AddToTickerText(FallbackElement);
            }
            _horizontalLayoutGroup.CalculateLayoutInputHorizontal();
        }

        private void AddToTickerText(RectTransform prefab)
        {
            // A missing prefab is skipped, which makes the start, end, separator and fallback
            // elements optional.
            if (prefab == null) return;
            var element = Instantiate(prefab);
            element.SetParent(TickerTextContainer, false);
            element.gameObject.SetActive(true);
        }

        public void UpdateUi()
        {
            // Entry i shows Matches[i], so the ticker lists the first entries of the match list in
            // list order.
            for (var i = 0; i < _matchResultUis.Length; i++)
            {
                var matchResult = _matchResultUis[i];
                matchResult.gameObject.SetActive(true);
                var data = MatchResultsData.Matches[i];
                matchResult.UpdateUi(data);
            }
        }

        void Update()
        {
            if (!_prefWidthSet)
            {
                // The width can change over several frames as child layouts settle; it is sampled
                // until two reads differ by less than 0.1.
                var newPreferredWidth = _horizontalLayoutGroup.preferredWidth;

                if (Math.Abs(newPreferredWidth - _prefWidth) < 0.1f)
                {
                    _prefWidthSet = true;
                }

                _prefWidth = newPreferredWidth;

            }

            var anchoredPosition = _rectTransform.anchoredPosition;
            anchoredPosition.x -= TickerSpeed * Time.deltaTime;

            // Wraps after the strip plus header has scrolled out, e.g. start 0, width 800, header
            // 200 resets once x passes -1000.
            if (Mathf.Abs(anchoredPosition.x) > _prefWidth + _startPosition + Header.rect.width)
            {
                anchoredPosition.x = _startPosition;
            }

            _rectTransform.anchoredPosition = anchoredPosition;
        }
    }
}
