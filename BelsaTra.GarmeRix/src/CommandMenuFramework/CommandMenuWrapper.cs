/*
 * Attaches a command menu to a control. Mouse moves and clicks on the parent resolve a hit
 * container, and CommandMenu.PassItem and PassItemContainer decide whether it qualifies. A
 * qualifying container becomes AdornedElement, and Show schedules OnShow on ShowHideTimer, which
 * places the menu in an OverlayAdorner on that element. Hide schedules OnHide, which removes the
 * overlay and restores the touch button. In tablet mode, MoreButtonAdorners are added for
 * qualifying containers; otherwise they are removed. Handlers are registered in the constructor,
 * including one on a static TabletUtils event, and Dispose detaches them all.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Threading;

namespace BelsaTra.GarmeRix.CommandMenuFramework
{
    // Raises a command menu and an overlay near the control.


    internal class CommandMenuWrapper : IDisposable
    {
        /// <summary>
        /// The control whose mouse, visibility and DataContext events drive the wrapper. Subclasses
        /// reinterpret it, for example as an ItemsControl.
        /// </summary>
        protected FrameworkElement parent;
        private CommandMenu commandMenu;
        private FrameworkElement adornedElement;
        /// <summary>
        /// Set whenever AdornedElement changes so the next Show rebuilds the overlay even though
        /// the menu is visible. It is cleared only at the end of a successful OnShow.
        /// </summary>
        private bool needRefresh;
        /// <summary>
        /// While true, Show only cancels the pending timer. It is set by HideTemporarily and
        /// cleared only when AdornedElement changes.
        /// </summary>
        private bool isTemporarilyHidden = false;

        /// <summary>
        /// Show, Hide and Cancel all act on this one timer.
        /// </summary>
        public TimerWrapper ShowHideTimer { get; } = new TimerWrapper(10);
        public TimerWrapper UpdateRelatedItemsTimer { get; } = new TimerWrapper(10);

        public CommandMenuWrapper(FrameworkElement parent, CommandMenu commandMenu)
        {
            this.parent = parent;
            this.commandMenu = commandMenu;
            Register();

            // Deferred to Loaded priority so the first touch-button pass runs after layout, when
            // containers and the adorner layer can be found.
            parent.Dispatcher.BeginInvoke(new Action(UpdateAllMoreButtons), DispatcherPriority.Loaded);
        }

        public static bool IsTabletMode => Utils.TabletUtils.IsWin10OrHigher && Utils.TabletUtils.IsWin10TabletMode;

        public CommandMenu CommandMenu
        {
            get { return commandMenu; }
        }

        public FrameworkElement AdornedElement
        {
            get { return adornedElement; }
            set
            {
                // Acts only on a real change. The old element loses this menu's overlay, its touch
                // button visibility is recomputed, and its overlay flag is cleared before the new
                // element is taken.
                if (!(adornedElement == value))
                {
                    if (adornedElement != null)
                    {
                        RemoveAdorners<OverlayAdorner>(adornedElement);
                        ShowMoreButton();
                        OverlayHelper.SetIsOverlayOver(adornedElement, false);
                    }
                    adornedElement = value;
                    if (adornedElement != null)
                        OverlayHelper.SetIsOverlayOver(adornedElement, true);
                    needRefresh = true;
                    isTemporarilyHidden = false;
                }
            }
        }

        public void Show()
        {
            // Example: the mouse moves within the same item, so AdornedElement is unchanged,
            // needRefresh is false and the menu is visible. Show then cancels a pending Hide
            // instead of rebuilding, which keeps the menu open.
            if ((commandMenu.IsVisible && !needRefresh) || isTemporarilyHidden)
                Cancel();
            else
                ShowHideTimer.Schedule(OnShow, commandMenu.GetShowHideDelay(AdornedElement));
        }

        private void OnShow()
        {
            var adornedElement = AdornedElement;
            if (adornedElement == null) return;

            commandMenu.InhibitRefreshView = true;

            // Drops any earlier overlay of this menu on the element so only one is attached.
            RemoveAdorners<OverlayAdorner>(adornedElement);
            AdornerLayer layer = AdornerLayer.GetAdornerLayer(adornedElement);

            // Without an adorner layer nothing is shown. needRefresh stays true, so a later Show
            // retries.
            if (layer == null) return;

            OverlayHelper.GetCommandMenuWrappers(commandMenu).LastVisibleWrapper = this;

            var propertiesSelector = OverlayHelper.GetPropertiesSelector(parent);
            // modify alignments in overlays and touch buttons
            var item = GetItemFromContainer(adornedElement);
            // A properties selector on the parent gives per-item values. Without one, the parent's
            // attached defaults are used.
            commandMenu.HorizontalAlignment = propertiesSelector?.GetHorizontalAlignment(item, adornedElement) ?? OverlayHelper.GetHorizontalAlignment(parent);
            commandMenu.VerticalAlignment = propertiesSelector?.GetVerticalAlignment(item, adornedElement) ?? OverlayHelper.GetVerticalAlignment(parent);
            commandMenu.Margin = propertiesSelector?.GetMargin(item, adornedElement) ?? OverlayHelper.GetMargin(parent);

            var adorner = new OverlayAdorner(adornedElement, commandMenu);
            try
            {
                // If adding fails, the error is logged and showing is abandoned. needRefresh stays
                // true.
                layer.Add(adorner);
            }
            catch (Exception e)
            {
                Utils.Logger.Instance().WriteLog(Utils.LogLevels.LogINFO, "CommandMenuWrapper.OnShow error: " + e.Message);
                return;
            }
            // The adorner is attached even when the overlay is not to be seen; only its opacity is
            // set to 0.
            adorner.Opacity = commandMenu.IsOverlayVisible ? 1 : 0;

            commandMenu.RegisteredTarget = parent;
            commandMenu.Target = adornedElement;

            UpdateRelatedItems();
            InputBindingsManager.UpdateInputBindings(commandMenu);

            // Entering the overlay calls Show, which cancels the hide scheduled when the pointer
            // left the item. Leaving the overlay schedules a hide again.
            adorner.MouseEnter += (s, e) => Show();
            adorner.MouseLeave += (s, e) => Hide();

            // From here on, repeated Show calls for the same element only cancel pending hides.
            needRefresh = false;

            // temporary hide touch buttons
            var touchButtons = layer.GetAdorners(adornedElement)?.OfType<MoreButtonAdorner>().ToList() ?? new List<MoreButtonAdorner>();
            foreach (var button in touchButtons)
                button.Visibility = Visibility.Collapsed;
        }

        public void Hide()
        {
            ShowHideTimer.Schedule(OnHide);
        }

        /// <summary>
        /// Hides at once without the timer, and blocks Show until a different element is adorned.
        /// </summary>
        internal void HideTemporarily()
        {
            isTemporarilyHidden = true;
            OnHide();
        }

        private void OnHide()
        {
            // While a submenu is open, nothing is torn down.
            if (commandMenu.IsSubmenuOpen) return;

            if (commandMenu.IsVisible) {
                // Subclasses may keep the menu pointed at another element. With the base
                // overrides, the target becomes null and the related items become an empty list,
                // but only when the target actually differs.
                FrameworkElement newTarget = GetTargetOnHide();
                if (newTarget != commandMenu.Target) {
                    commandMenu.Target = newTarget;
                    commandMenu.RelatedItems = GetRelatedItemsOnHide();                    
                }
                OnHidingOverride();
            }

            // If AdornedElement was already set to null, its setter has removed the overlay, so
            // there is nothing left to undo here.
            if (adornedElement == null)
                return;

            RemoveAdorners<OverlayAdorner>(adornedElement);
            ShowMoreButton();
            InputBindingsManager.ClearInputBindings();
            OverlayHelper.SetIsOverlayOver(adornedElement, false); 
        }

        protected virtual void OnHidingOverride()
        {

        }

        protected virtual List<object> GetRelatedItemsOnHide() => new List<object>();

        protected virtual FrameworkElement GetTargetOnHide() => null;

        /// <summary>
        /// Tablet mode changes switch between adding and removing touch buttons, deferred like the
        /// constructor's initial pass.
        /// </summary>
        private void TabletModeChanged(object sender, EventArgs e) {
            parent.Dispatcher.BeginInvoke(new Action(UpdateAllMoreButtons), DispatcherPriority.Loaded);
        }

        #region Mouse handling

        public void Cancel() => ShowHideTimer.Cancel();

        /// <summary>
        /// Detaches every handler that Register attached, including the static TabletModeChanged
        /// handler, which otherwise keeps referring to this wrapper.
        /// </summary>
        public void Dispose() => Unregister();

        // Registers the wrapper to allow user interaction.
        protected virtual void Register()
        {
            // Called from the base constructor, so an override runs before a derived constructor's
            // body.
            parent.MouseMove += Parent_MouseMove;
            parent.MouseLeave += Parent_MouseLeave;
            parent.MouseLeftButtonUp += Parent_MouseLeftButtonUp;
            parent.MouseRightButtonUp += Parent_MouseRightButtonUp;
            parent.IsVisibleChanged += Parent_IsVisibleChanged;
            parent.DataContextChanged += Parent_DataContextChanged;
            Utils.TabletUtils.TabletModeChanged += TabletModeChanged;
        }

        // Unregisters the wrapper.
        protected virtual void Unregister()
        {
            parent.MouseMove -= Parent_MouseMove;
            parent.MouseLeave -= Parent_MouseLeave;
            parent.MouseLeftButtonUp -= Parent_MouseLeftButtonUp;
            parent.MouseRightButtonUp -= Parent_MouseRightButtonUp;
            parent.IsVisibleChanged -= Parent_IsVisibleChanged;
            parent.DataContextChanged -= Parent_DataContextChanged;
            Utils.TabletUtils.TabletModeChanged -= TabletModeChanged;
        }

        private void Parent_MouseMove(object sender, MouseEventArgs e) => OnMouseMove(e);

        private void Parent_MouseLeave(object sender, MouseEventArgs e)
        {
            // When the pointer leaves the parent for an adorner such as the overlay or a touch
            // button, the menu is kept. Otherwise the target is cleared and a hide is scheduled.
            if (Utils.GUIUtils.FindAncestor<AdornerBase>(Mouse.DirectlyOver as FrameworkElement) != null) return;

            AdornedElement = null;
            Hide();
        }

        private void Parent_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // A left click shows the menu only when the hit item passes the menu's item filter.
            if (commandMenu.PassItem(GetHitItem(e)))
                OnMouseLeftButtonUp(e);
        }

        private void Parent_MouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {
            // A right click inside a TextBox is ignored.
            if (Utils.GUIUtils.FindAncestor<TextBox>(e.OriginalSource as DependencyObject) != null)
                return;
            FrameworkElement hitContainer = GetHitContainer(e);
            object hitItem = GetHitItem(e);
            // A right click opens the flyout only when the menu's items are visible and both the
            // container and its item pass the filters.
            if ((commandMenu.IsItemVisible && commandMenu.PassItemContainer(hitContainer) && commandMenu.PassItem(hitItem)))
                commandMenu.ShowFlyout();
        }

        private void Parent_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Visibility or data changes can change which items pass the filters, so touch buttons
            // are recomputed.
            UpdateAllMoreButtons();
        }

        private void Parent_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            UpdateAllMoreButtons();
        }

        protected void OnMouseMove(MouseEventArgs e)
        {
            // Touch event.
            if (e.StylusDevice != null) return;
            var o = parent.InputHitTest(e.GetPosition(parent)) as DependencyObject;
            // Moving over the menu itself or over a touch button must not retarget the menu.
            if (Utils.GUIUtils.FindAncestor<CommandMenu>(o) != null || Utils.GUIUtils.FindAncestor<MoreButton>(o) != null) return;
            ShowCommandMenu(GetHitContainer(e));
        }

        protected void OnMouseLeftButtonUp(MouseEventArgs e) => ShowCommandMenu(GetHitContainer(e));

        /// <summary>
        /// In the base wrapper, the whole parent is the only container.
        /// </summary>
        protected virtual FrameworkElement GetHitContainer(MouseEventArgs e) => parent;

        private object GetHitItem(MouseEventArgs e) => GetItemFromContainer(GetHitContainer(e));

        protected virtual object GetItemFromContainer(FrameworkElement container) => container?.DataContext;

        internal void UpdateRelatedItems() => commandMenu.RelatedItems = GetRelatedItems();

        /// <summary>
        /// The base wrapper passes a one-element list holding the parent's DataContext, even when
        /// that is null.
        /// </summary>
        protected virtual List<object> GetRelatedItems() => new List<object>() { parent.DataContext };

        protected void ShowCommandMenu(FrameworkElement hitContainer)
        {
            if (hitContainer != null)
            {
                var hitItem = GetItemFromContainer(hitContainer);
                if (commandMenu.IsItemVisible && commandMenu.PassItemContainer(hitContainer) && commandMenu.PassItem(hitItem))
                {
                    // While a submenu is open, hovering another qualifying container leaves the
                    // menu where it is.
                    if (commandMenu.IsSubmenuOpen) return;
                    AdornedElement = hitContainer;
                    Show();
                }
                else
                {
                    // When no container qualifies, a hide is scheduled. The target is kept while a
                    // submenu is open so the submenu's owner stays adorned.
                    Hide();
                    if (!commandMenu.IsSubmenuOpen)
                        AdornedElement = null;
                }
            }
            else
            {
                Hide();
                if (!commandMenu.IsSubmenuOpen)
                    AdornedElement = null;
            }
        }
        #endregion

        #region MoreButton handling

        private void UpdateAllMoreButtons() {
            if (IsTabletMode)
                AddAllMoreButtons();
            else 
                RemoveAllMoreButtons();
        }

        /// <summary> Adds touch buttons for all the containers, which have the commandmenu target item. </summary>
        protected virtual void AddAllMoreButtons() => UpdateMoreButton(AdornerLayer.GetAdornerLayer(parent), parent);

        /// <summary> Removes touch button for all the containers. </summary>
        protected virtual void RemoveAllMoreButtons() => RemoveAdorners<MoreButtonAdorner>(parent);

        /// <summary>
        /// Reuses an existing button on the container when there is one. A container whose item
        /// fails the filter has its button collapsed, not removed. A new button takes its alignment
        /// and margin from the parent's MoreButton properties selector, or else from the parent's
        /// defaults.
        /// </summary>
        protected void UpdateMoreButton(AdornerLayer layer, FrameworkElement container)
        {
            if (layer == null) return;
            // get existing button
            var button = layer.GetAdorners(container)?.OfType<MoreButtonAdorner>().FirstOrDefault();
            var item = GetItemFromContainer(container);
            if (!commandMenu.PassItem(item))
            {
                if (button != null)
                    button.Visibility = Visibility.Collapsed;
                return;
            }
            // create a new button
            if (button == null)
            {
                var moreButton = new MoreButton(this);
                var pSelector = MoreButtonHelper.GetPropertiesSelector(parent);
                moreButton.HorizontalAlignment = pSelector?.GetHorizontalAlignment(item, container) ?? MoreButtonHelper.GetHorizontalAlignment(parent);
                moreButton.VerticalAlignment = pSelector?.GetVerticalAlignment(item, container) ?? MoreButtonHelper.GetVerticalAlignment(parent);
                moreButton.Margin = pSelector?.GetMargin(item, container) ?? MoreButtonHelper.GetMargin(parent);

                button = new MoreButtonAdorner(container, moreButton);
                layer.Add(button);
            }
            // modify visibility dynamically depending on commandmenu state
            button.Visibility = IsTouchButtonVisible(container) ? Visibility.Visible : Visibility.Collapsed;
        }

        /// <summary>
        /// A button is shown only if the menu allows touch buttons and the parent's selector or
        /// default allows it for this item. The item and container must also pass the filters, and
        /// the container must not be the one currently under the visible overlay.
        /// </summary>
        private bool IsTouchButtonVisible(FrameworkElement container) {
            if (!commandMenu.IsTouchButtonVisible)
                return false;

            var data = GetItemFromContainer(container);
            bool globalValue = MoreButtonHelper.GetPropertiesSelector(parent)?.IsVisible(data, container) ?? MoreButtonHelper.GetIsMoreButtonVisible(parent);
            if (!(globalValue && commandMenu.PassItem(data)) || !commandMenu.PassItemContainer(container))
                return false;

            // Finds the overlay currently hosting the menu by walking up from the menu, and hides
            // the button of the container it adorns.
            if (commandMenu.IsVisible && Utils.GUIUtils.FindAncestor<OverlayAdorner>(commandMenu)?.AdornedElement == container) // hide current
                return false;

            return true;
        }
            
        private void ShowMoreButton()
        {
            // Outside tablet mode there are no touch buttons to restore.
            if (IsTabletMode) {
                // modify visibility dynamically depending on commandmenu state
                var button = AdornerLayer.GetAdornerLayer(adornedElement)?.GetAdorners(adornedElement)?.OfType<MoreButtonAdorner>().FirstOrDefault();
                if (button != null)
                    button.Visibility = IsTouchButtonVisible(adornedElement) ? Visibility.Visible : Visibility.Collapsed;
            }
        }
                    
        /// <summary>
        /// Removes only adorners of type T whose CommandMenu is this wrapper's menu. Adorners of
        /// other menus on the same element are left in place.
        /// </summary>
        protected void RemoveAdorners<T>(FrameworkElement adornedElement) where T : AdornerBase
        {
            var layer = AdornerLayer.GetAdornerLayer(adornedElement);
            if (layer != null)
            {
                var adorners = layer.GetAdorners(adornedElement);
                if (adorners == null) return;
                var adornerToRemove = adorners.OfType<T>().Where(a => a.CommandMenu == commandMenu);
                foreach (var a in adornerToRemove)
                {
                    layer.Remove(a);
                }
            }
        }
        #endregion

    }
}
