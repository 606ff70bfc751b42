namespace BRIREVAN.Scrollers
{
    using BRIREVAN.Commands;
    using BRIREVAN.Events;
    using BRIREVAN.Events.UI;
    using BRIREVAN.UI;
    using System.Collections;
    using UnityEngine;
    using UnityEngine.UI;
    using EnhancedUI.EnhancedScroller;

    /// <summary>
    /// View controller base class.
    /// </summary>
    public abstract class ViewControllerBase : UIContainer, IEnhancedScrollerDelegate
    {
        #region Fields

        public EnhancedScroller scroller;
        public EnhancedScrollerCellView cellViewPrefab;
        public GameObject selectableContainerDefault;
        public ViewControllerNoData viewControllerNoData;
        public float cellSize;
        /// <summary>
        /// Change this only through State, so that every change raises a ViewControllerStateEvent.
        /// </summary>
        private ViewControllerState state;

        #endregion

        #region Public

        /// <summary>
        /// Gets or sets the state.
        /// </summary>
        /// <value>The state.</value>
        public ViewControllerState State
        {
            get { return GetState(); }
            set { SetState(value); }
        }

        /// <summary>
        /// Gets or sets the url to launch from nodata screen.
        /// </summary>
        /// <value>The No data URL.</value>
        public string NoDataURL { get; set; }

        #endregion

        #region Abstract

        public abstract int GetNumberOfCells(EnhancedScroller scroller);
        public abstract EnhancedScrollerCellView GetCellView(EnhancedScroller scroller, int dataIndex, int cellIndex);

        #endregion

        #region Protected

        protected virtual void Initialize()
        {
            // Tell the scroller that this view controller is its delegate
            scroller.Delegate = this;
            // this scroller has a callback for changes in visibility of cell views
            scroller.cellViewVisibilityChanged = CellViewVisibilityChanged;
            // Loading is set before the first Refresh. Setting a state equal to the current one
            // raises nothing.
            State = ViewControllerState.Loading;
        }

        /// <summary>
        /// Initializes and refreshes the scroller.
        /// NOTE: do not call this from Awake()
        /// </summary>
        protected virtual void Start()
        {
            // Initialize must come before Refresh, so the scroller already has this object as its
            // delegate when it asks for cells.
            Initialize();
            Refresh();
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            // Re-enabling refreshes only once the state is Ready. The first refresh comes from
            // Start.
            if (State == ViewControllerState.Ready)
            {
                Refresh();
            }
        }

        #endregion

        #region IEventHandler

        public override void SubscribeEvents()
        {
            base.SubscribeEvents();
            Events.AddListener<SelectEvent>(OnSelect);
            Events.AddListener<ViewControllerStateEvent>(OnViewControllerState);
            Events.AddListener<InputActionEvent>(OnInputAction);
        }

        public override void UnsubscribeEvents()
        {
            base.UnsubscribeEvents();
            Events.RemoveListener<SelectEvent>(OnSelect);
            Events.RemoveListener<ViewControllerStateEvent>(OnViewControllerState);
            Events.RemoveListener<InputActionEvent>(OnInputAction);
        }

        /// <summary>
        /// Action3 to Action5 are routed to overridable hooks that do nothing by default.
        /// </summary>
        private void OnInputAction(InputActionEvent e)
        {
            switch (e.InputAction)
            {
                case InputAction.Action3:
                    OnAction3();
                    break;
                case InputAction.Action4:
                    OnAction4();
                    break;
                case InputAction.Action5:
                    OnAction5();
                    break;
                default:
                    break;
            }
        }

        #endregion

        #region Virtual

        /// <summary>
        /// When implemented by the scroller, handles Action3 (e.g. left trigger or nothing)
        /// </summary>
        protected virtual void OnAction3()
        {
        }

        /// <summary>
        /// When implemented by the scroller, handles Action4 (e.g. right trigger or nothing)
        /// </summary>
        protected virtual void OnAction4()
        {
        }

        /// <summary>
        /// When implemented by the scroller, handles Action5 (e.g. home button or nothing)
        /// </summary>
        protected virtual void OnAction5()
        {
        }

        /// <summary>
        /// Implemented by scroller that has to clear its content.
        /// </summary>
        protected virtual void Clear()
        {
        }

        #endregion

        #region Button Event Handlers

        /// <summary>
        /// Handles the click event. Default implementation launches NoDataURL.
        /// </summary>
        public void OnButtonInfo()
        {
            // The info button is shown only when the state is Ready, there are no cells and
            // NoDataURL is non-empty.
            if (!string.IsNullOrEmpty(NoDataURL))
            {
                Application.OpenURL(NoDataURL);
            }
            else
            {
                Log.Error(string.Format("ViewControllerBase.OnButtonInfo() NoDataURL is null"));
            }
        }

        #endregion

        #region Implementation

        /// <summary>
        /// When implemented refreshes the viewcontroller and scroller.
        /// </summary>
        protected virtual void Refresh()
        {
            // The default refresh only reconfigures input with InputMode.None. The mode returned
            // by the base class decides where focus goes.
            ConfigureInputMode(InputMode.None);
        }

        /// <summary>
        /// Sets initial focus from store on a cell.
        /// </summary>
        /// <returns>The first cell view.</returns>
        protected IEnumerator FocusCellView(int focusIndex = 0)
        {
            // Wait one frame so the scroller has laid out its visible range before StartDataIndex
            // and EndDataIndex are read.
            yield return null;
            if (scroller.NumberOfCells > 0)
            {
                // A focus index outside the visible range falls back to the first visible index.
                // For example, with 3 to 7 visible, a focus index of 1 or 10 both become 3.
                if (focusIndex < scroller.StartDataIndex)
                {
                    focusIndex = scroller.StartDataIndex;
                }
                else if (focusIndex > scroller.EndDataIndex)
                {
                    focusIndex = scroller.StartDataIndex;
                }

                Events.Raise(new CellViewFocusCommandEvent() { Handled = false, DataIndex = focusIndex });
            }
            else
            {
                // With no cells there is nothing to focus, so focus falls back to the container's
                // input mode handling.
                ConfigureInputMode(InputMode.None);
            }
        }

        /// <summary>
        /// Determines how to set focus depending on state.
        /// </summary>
        /// <param name="e">The <see cref="ViewControllerStateEvent"/> instance containing the event data.</param>
        protected virtual void OnViewControllerState(ViewControllerStateEvent e)
        {
            // Other view controllers' changes are theirs to show.
            if (e.ViewController != this)
            {
                return;
            }
            switch (e.State)
            {
                case ViewControllerState.None:
                    break;
                case ViewControllerState.Loading:
                    break;
                case ViewControllerState.Ready:
                    // Ready hides the spinner. The no-data text and info button are turned on only
                    // when there are no cells. Otherwise they keep whatever state Fetching left
                    // them in.
                    viewControllerNoData.spinner.SetActive(false);
                    if (scroller.NumberOfCells <= 0)
                    {
                        viewControllerNoData.textNoData.gameObject.SetActive(true);
                        viewControllerNoData.buttonInfo.gameObject.SetActive(!string.IsNullOrEmpty(NoDataURL));
                    }
                    break;
                case ViewControllerState.Fetching:
                    // Fetching shows the spinner and hides both empty-state widgets.
                    viewControllerNoData.spinner.SetActive(true);
                    viewControllerNoData.textNoData.gameObject.SetActive(false);
                    viewControllerNoData.buttonInfo.gameObject.SetActive(false);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Called when a cell contains a selectable UI object that becomes selected.
        /// </summary>
        /// <param name="e">Select event.</param>
        protected virtual void OnSelect(SelectEvent e)
        {
            // A selection made during a drag snaps the scroller first. A selection made while a
            // tween is running is ignored.
            if (scroller.IsScrolling)
            {
                // snap if we are scrolling
                scroller.Snap();
            }
            if (scroller.IsTweening)
            {
                // skip if we are tweening
                Log.Warning(string.Format("ViewControllerBase.OnSelect({0}) scroller.IsScrolling {1}, scroller.IsTweening {2} skipping",
                    e, scroller.IsScrolling, scroller.IsTweening));
                return;
            }
            
            if (e.Sender != null)
            {
                CellViewBase cell = e.Sender.gameObject.GetComponentInParent<CellViewBase>();
                float tweenTime = 0.05f;

                if (cell != null)
                {
                    // Selecting the last visible cell tweens one row forward, and selecting the
                    // first visible cell tweens one row back. For example, with 4 to 8 visible,
                    // selecting 8 jumps to data index 5.
                    if (cell.cellIndex == scroller.EndDataIndex)
                    {
                        if (scroller.NumberOfCells - 1 >= scroller.EndDataIndex)
                        {
                            int tweenIndex = scroller.StartDataIndex + 1;
                            // The tween target must stay below the last data index.
                            if (tweenIndex < scroller.NumberOfCells - 1)
                            {
                                scroller.JumpToDataIndex(tweenIndex, 0, 0, false, EnhancedScroller.TweenType.easeInCubic, tweenTime);
                                // The redraw coroutine waits for this tween to finish before
                                // forcing an update.
                                StartCoroutine(ForceScrollerRedraw());
                            }
                        }
                    }
                    else if (cell.cellIndex == scroller.StartDataIndex)
                    {
                        if (scroller.StartDataIndex > 0)
                        {
                            int tweenIndex = scroller.StartDataIndex - 1;
                            if (tweenIndex < scroller.NumberOfCells - 1)
                            {
                                scroller.JumpToDataIndex(tweenIndex, 0, 0, false, EnhancedScroller.TweenType.easeInCubic, tweenTime);
                                StartCoroutine(ForceScrollerRedraw());
                            }
                        }
                    }
                }
            }
        }

        protected override InputMode ConfigureInputMode(InputMode mode = InputMode.None)
        {
            // The base class decides the effective mode. The adjusted mode is what gets returned.
            mode = base.ConfigureInputMode(mode);
            switch (mode)
            {
                case InputMode.Mouse:
                    break;
                case InputMode.Keyboard:
                case InputMode.Controller:
                    GameObject selectable = null;
                    // Keyboard and controller input need a selected object.
                    // selectableContainerDefault, when set, takes priority over the whole
                    // container.
                    if (selectableContainerDefault != null)
                    {
                        selectable = UIContainer.FindFirstEnabledSelectable(selectableContainerDefault);
                    }
                    else
                    {
                        selectable = UIContainer.FindFirstEnabledSelectable(gameObject);
                    }

                    if (selectable != null)
                    {
                        UIContainer.SetSelected(selectable);
                    }
                    break;
                default:
                    // An unexpected mode is logged only while Game is non-null.
                    if (Game != null)
                    {
                        Log.Error(string.Format("ViewControllerBase.ConfigureInputMode({0}) unexpected InputMode", mode));
                    }
                    break;
            }
            return mode;
        }

        #endregion

        #region IEnhancedScrollerDelegate

        /// <summary>
        /// Implementation of EnhancedScrollerDelegate
        /// </summary>
        /// <returns>The cell view size.</returns>
        /// <param name="scroller">Scroller.</param>
        /// <param name="dataIndex">Data index.</param>
        public virtual float GetCellViewSize(EnhancedScroller scroller, int dataIndex)
        {
            // Every cell gets the same cellSize unless a subclass overrides this.
            return cellSize;
        }

        #endregion

        #region Implementation

        /// <summary>
        /// Selects a given index.
        /// </summary>
        /// <param name="index">Index.</param>
        protected void SelectIndex(int index)
        {
            if (scroller.NumberOfCells > 0)
            {
                // Scroller offset 0.1 with tween time 0 makes the jump immediate. Redraw and focus
                // follow in coroutines, and focus runs one frame later.
                scroller.JumpToDataIndex(index, 0.1f, 0f, false, EnhancedScroller.TweenType.easeInCubic, 0f);
                StartCoroutine(ForceScrollerRedraw());
                StartCoroutine(FocusCellView(index));
            }
        }

        /// <summary>
        /// NOTE: ScrollRect.normalizedPosition returns the wrong number on first Force once
        /// scroller is already visible and being scrolled; so rather than wait, we just
        /// move our normalized position 1 pixel to cause it to hit its cellcheck.
        /// This can be solved by creating more cellview instances than will ever
        /// be visible within a single scroller page, but this is a simpler solution.
        /// </summary>
        /// <returns>The scroller redraw.</returns>
        protected IEnumerator ForceScrollerRedraw()
        {
            // The value-changed handler is forced only after all tweening and scrolling have
            // stopped.
            while (scroller.IsTweening || scroller.IsScrolling)
            {
                yield return null;
            }

            // This applies only with 1 to 4 cells. With 0 cells, or 5 or more, nothing is forced.
            if (scroller.NumberOfCells > 0 && scroller.NumberOfCells < 5)
            {
                scroller._ScrollRect_OnValueChanged(Vector2.zero);
            }
        }

        /// <summary>
        /// Cleans up cell view. Called when a cellview becomes inactive.
        /// </summary>
        /// <param name="cellView">Cell view.</param>
        protected virtual void CellViewVisibilityChanged(EnhancedScrollerCellView cellView)
        {
            CellViewBase generalCellView = cellView as CellViewBase;

            // Inactive cell views are reset, so a recycled cell starts from its reset state.
            if (!cellView.active)
            {
                // Reset the cell if inactive ...
                generalCellView.Reset();
            }
        }

        #endregion

        #region Private

        #region State

        /// <summary>
        /// Gets the state.
        /// </summary>
        /// <returns>The state.</returns>
        private ViewControllerState GetState()
        {
            return state;
        }

        /// <summary>
        /// Sets the state.
        /// </summary>
        /// <param name="value">Value.</param>
        private void SetState(ViewControllerState value)
        {
            // Setting the same state again raises no event.
            if (state != value)
            {
                state = value;

                Events.Raise(new ViewControllerStateEvent() { ViewController = this, State = state });
            }
        }

        #endregion

        #endregion
    }
}
