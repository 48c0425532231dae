using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace BelsaTra.GarmeRix.CommandMenuFramework
{
    /// <summary>
    /// A menu of commands shown over the hovered element of the controls it is attached to with
    /// OverlayHelper.CommandMenu. Its items act on the target's data; its ContextMenu is the flyout
    /// that right-click opens; its InputBindings are active while it is shown.
    /// </summary>
    public class CommandMenu : Menu
    {
        /// <summary>
        /// How long the pointer must rest on an element before the menu appears.
        /// </summary>
        public const int ShowDelay = 300;

        public static readonly DependencyProperty ItemFilterProperty =
            DependencyProperty.Register("ItemFilter", typeof(IItemFilter), typeof(CommandMenu), new PropertyMetadata(null));
        public IItemFilter ItemFilter
        {
            get { return (IItemFilter)GetValue(ItemFilterProperty); }
            set { SetValue(ItemFilterProperty, value); }
        }

        /// <summary>
        /// False offers the menu over no item at all.
        /// </summary>
        public static readonly DependencyProperty IsItemVisibleProperty =
            DependencyProperty.Register("IsItemVisible", typeof(bool), typeof(CommandMenu), new PropertyMetadata(true));
        public bool IsItemVisible
        {
            get { return (bool)GetValue(IsItemVisibleProperty); }
            set { SetValue(IsItemVisibleProperty, value); }
        }

        /// <summary>
        /// False keeps the overlay transparent while it still takes the pointer and key bindings.
        /// </summary>
        public static readonly DependencyProperty IsOverlayVisibleProperty =
            DependencyProperty.Register("IsOverlayVisible", typeof(bool), typeof(CommandMenu), new PropertyMetadata(true));
        public bool IsOverlayVisible
        {
            get { return (bool)GetValue(IsOverlayVisibleProperty); }
            set { SetValue(IsOverlayVisibleProperty, value); }
        }

        public static readonly DependencyProperty IsTouchButtonVisibleProperty =
            DependencyProperty.Register("IsTouchButtonVisible", typeof(bool), typeof(CommandMenu), new PropertyMetadata(true));
        public bool IsTouchButtonVisible
        {
            get { return (bool)GetValue(IsTouchButtonVisibleProperty); }
            set { SetValue(IsTouchButtonVisibleProperty, value); }
        }

        private FrameworkElement target;
        private List<object> relatedItems = new List<object>();
        private bool inhibitRefreshView;

        public CommandMenu()
        {
            // A command that ran hides the menu until the pointer moves to another element.
            AddHandler(MenuItem.ClickEvent, new RoutedEventHandler((s, e) => OverlayHelper.GetCommandMenuWrappers(this).LastVisibleWrapper?.HideTemporarily()));
        }

        /// <summary>
        /// The control the menu was attached to and is shown for.
        /// </summary>
        public FrameworkElement RegisteredTarget { get; set; }

        /// <summary>
        /// The element the menu is shown over; its data is the menu's data.
        /// </summary>
        public FrameworkElement Target
        {
            get { return target; }
            set
            {
                target = value;
                RefreshView();
            }
        }

        /// <summary>
        /// The items the commands act on; the filter decides on them whether the menu shows.
        /// </summary>
        public List<object> RelatedItems
        {
            get { return relatedItems; }
            set
            {
                relatedItems = value ?? new List<object>();
                RefreshView();
            }
        }

        /// <summary>
        /// While set, changes of target and items do not refresh the view; it is cleared, and the
        /// view refreshed once, after the menu has moved into its new place.
        /// </summary>
        public bool InhibitRefreshView
        {
            get { return inhibitRefreshView; }
            set
            {
                inhibitRefreshView = value;
                if (value)
                {
                    Dispatcher.BeginInvoke(new Action(() =>
                    {
                        inhibitRefreshView = false;
                        RefreshView();
                    }), DispatcherPriority.Loaded);
                }
            }
        }

        /// <summary>
        /// True while a command's submenu or the flyout is open.
        /// </summary>
        public bool IsSubmenuOpen => Items.OfType<MenuItem>().Any(i => i.IsSubmenuOpen) || (ContextMenu?.IsOpen ?? false);

        /// <summary>
        /// A menu that is already shown follows the pointer to another element at once.
        /// </summary>
        public int GetShowHideDelay(FrameworkElement element) => IsVisible && Target != element ? 0 : ShowDelay;

        public bool PassItem(object item) => ItemFilter?.PassItem(item) ?? true;

        public bool PassItemContainer(FrameworkElement container) => container != null && container.IsVisible;

        public void ShowFlyout()
        {
            if (ContextMenu == null) return;
            ContextMenu.PlacementTarget = Target ?? RegisteredTarget;
            ContextMenu.DataContext = DataContext;
            ContextMenu.IsOpen = true;
        }

        private void RefreshView()
        {
            if (inhibitRefreshView) return;
            DataContext = Target?.DataContext;
            Visibility = ItemFilter == null || ItemFilter.PassRelatedItems(RelatedItems) ? Visibility.Visible : Visibility.Collapsed;
        }
    }
}
