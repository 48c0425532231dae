/*
 * Setting OverlayHelper.CommandMenu on an element builds one wrapper for that element and files it
 * in a list kept on the menu itself, so one menu can serve many elements. Changing or clearing the
 * value disposes the element's previous wrapper and takes it out of its menu's list before any new
 * wrapper is made. The other attached properties only hold placement values, with defaults, for
 * the overlay (OverlayHelper) and the tablet-mode touch button (MoreButtonHelper). The per-item
 * selector classes are kept separate from the helpers, and the touch-button selector adds a
 * visibility answer to the placement answers.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace BelsaTra.GarmeRix.CommandMenuFramework
{
    /// <summary>
    /// Places the overlay or the touch button per item; an answer of null leaves the helper's
    /// attached value in force.
    /// </summary>
    public class PropertiesSelector
    {
        /// <summary>
        /// Every base answer is null, so a subclass overrides only the members it wants to vary per
        /// item, and it gets both the data item and the element it is shown over.
        /// </summary>
        public virtual HorizontalAlignment? GetHorizontalAlignment(object item, FrameworkElement element) => null;
        public virtual VerticalAlignment? GetVerticalAlignment(object item, FrameworkElement element) => null;
        public virtual Thickness? GetMargin(object item, FrameworkElement element) => null;
    }

    public class MoreButtonPropertiesSelector : PropertiesSelector
    {
        /// <summary>
        /// Three-valued like the placement answers: null gives no per-item answer, while true or
        /// false answers for that item.
        /// </summary>
        public virtual bool? IsVisible(object item, FrameworkElement element) => null;
    }

    /// <summary>
    /// The wrappers that show one CommandMenu, and the one that showed it last.
    /// </summary>
    internal class CommandMenuWrappers : List<CommandMenuWrapper>
    {
        /// <summary>
        /// CommandMenu's click handler reads this to hide the menu temporarily, and does nothing
        /// while it is still null.
        /// </summary>
        public CommandMenuWrapper LastVisibleWrapper { get; set; }
    }

    /// <summary>
    /// Attaches a CommandMenu to an element or an ItemsControl, and places its overlay.
    /// </summary>
    public static class OverlayHelper
    {
        /// <summary>
        /// The metadata is plain and not inherited, so only the element the value is set on gets a
        /// wrapper. The callback runs on every real change, including a clear to null, but not when
        /// the same menu is set again.
        /// </summary>
        public static readonly DependencyProperty CommandMenuProperty = DependencyProperty.RegisterAttached(
            "CommandMenu", typeof(CommandMenu), typeof(OverlayHelper), new PropertyMetadata(null, OnCommandMenuChanged));
        public static CommandMenu GetCommandMenu(DependencyObject obj) => (CommandMenu)obj.GetValue(CommandMenuProperty);
        public static void SetCommandMenu(DependencyObject obj, CommandMenu value) => obj.SetValue(CommandMenuProperty, value);

        /// <summary>
        /// Links an element to its own wrapper so a later change of CommandMenu can find it and
        /// dispose it. It is private, so only OnCommandMenuChanged writes it.
        /// </summary>
        private static readonly DependencyProperty WrapperProperty = DependencyProperty.RegisterAttached(
            "Wrapper", typeof(CommandMenuWrapper), typeof(OverlayHelper), new PropertyMetadata(null));

        /// <summary>
        /// This is set on the CommandMenu, not on the target, which gives one list per menu shared
        /// by every element that uses that menu.
        /// </summary>
        private static readonly DependencyProperty CommandMenuWrappersProperty = DependencyProperty.RegisterAttached(
            "CommandMenuWrappers", typeof(CommandMenuWrappers), typeof(OverlayHelper), new PropertyMetadata(null));

        /// <summary>
        /// Each element gets its own wrapper; the items of an ItemsControl get the menu one by one.
        /// </summary>
        private static void OnCommandMenuChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // The old wrapper leaves the list of the menu it was built for. For example, switching
            // an element from menu A to menu B removes and disposes the wrapper in A's list, and
            // then the block below adds a new one to B's list.
            if (d.GetValue(WrapperProperty) is CommandMenuWrapper oldWrapper)
            {
                GetCommandMenuWrappers(oldWrapper.CommandMenu).Remove(oldWrapper);
                oldWrapper.Dispose();
                d.ClearValue(WrapperProperty);
            }
            // A null new value, or a target that is not a FrameworkElement, leaves the element
            // with no wrapper. The ItemsControl test must come first because an ItemsControl is
            // also a FrameworkElement.
            if (e.NewValue is CommandMenu commandMenu && d is FrameworkElement element)
            {
                CommandMenuWrapper wrapper = element is ItemsControl itemsControl
                    ? new CommandMenuItemsControlWrapper(itemsControl, commandMenu)
                    : new CommandMenuWrapper(element, commandMenu);
                GetCommandMenuWrappers(commandMenu).Add(wrapper);
                d.SetValue(WrapperProperty, wrapper);
            }
        }

        /// <summary>
        /// This never returns null: the list is created and stored the first time a menu is asked
        /// for it, so later calls for the same menu get the same list back.
        /// </summary>
        internal static CommandMenuWrappers GetCommandMenuWrappers(CommandMenu commandMenu)
        {
            if (!(commandMenu.GetValue(CommandMenuWrappersProperty) is CommandMenuWrappers wrappers))
            {
                wrappers = new CommandMenuWrappers();
                commandMenu.SetValue(CommandMenuWrappersProperty, wrappers);
            }
            return wrappers;
        }

        /// <summary>
        /// True on the element the overlay currently covers.
        /// </summary>
        public static readonly DependencyProperty IsOverlayOverProperty = DependencyProperty.RegisterAttached(
            "IsOverlayOver", typeof(bool), typeof(OverlayHelper), new PropertyMetadata(false));
        /// <summary>
        /// Defaults to false, so an element the overlay has never covered reads false.
        /// </summary>
        public static bool GetIsOverlayOver(DependencyObject obj) => (bool)obj.GetValue(IsOverlayOverProperty);
        public static void SetIsOverlayOver(DependencyObject obj, bool value) => obj.SetValue(IsOverlayOverProperty, value);

        /// <summary>
        /// With these defaults the overlay is placed right, top, with a zero margin.
        /// </summary>
        public static readonly DependencyProperty HorizontalAlignmentProperty = DependencyProperty.RegisterAttached(
            "HorizontalAlignment", typeof(HorizontalAlignment), typeof(OverlayHelper), new PropertyMetadata(HorizontalAlignment.Right));
        public static HorizontalAlignment GetHorizontalAlignment(DependencyObject obj) => (HorizontalAlignment)obj.GetValue(HorizontalAlignmentProperty);
        public static void SetHorizontalAlignment(DependencyObject obj, HorizontalAlignment value) => obj.SetValue(HorizontalAlignmentProperty, value);

        public static readonly DependencyProperty VerticalAlignmentProperty = DependencyProperty.RegisterAttached(
            "VerticalAlignment", typeof(VerticalAlignment), typeof(OverlayHelper), new PropertyMetadata(VerticalAlignment.Top));
        public static VerticalAlignment GetVerticalAlignment(DependencyObject obj) => (VerticalAlignment)obj.GetValue(VerticalAlignmentProperty);
        public static void SetVerticalAlignment(DependencyObject obj, VerticalAlignment value) => obj.SetValue(VerticalAlignmentProperty, value);

        /// <summary>
        /// new Thickness() is zero on all four sides. A default metadata value like this one is a
        /// single instance shared by every element.
        /// </summary>
        public static readonly DependencyProperty MarginProperty = DependencyProperty.RegisterAttached(
            "Margin", typeof(Thickness), typeof(OverlayHelper), new PropertyMetadata(new Thickness()));
        public static Thickness GetMargin(DependencyObject obj) => (Thickness)obj.GetValue(MarginProperty);
        public static void SetMargin(DependencyObject obj, Thickness value) => obj.SetValue(MarginProperty, value);

        /// <summary>
        /// The type is the base PropertiesSelector, so a MoreButtonPropertiesSelector can be set
        /// here as well.
        /// </summary>
        public static readonly DependencyProperty PropertiesSelectorProperty = DependencyProperty.RegisterAttached(
            "PropertiesSelector", typeof(PropertiesSelector), typeof(OverlayHelper), new PropertyMetadata(null));
        public static PropertiesSelector GetPropertiesSelector(DependencyObject obj) => (PropertiesSelector)obj.GetValue(PropertiesSelectorProperty);
        public static void SetPropertiesSelector(DependencyObject obj, PropertiesSelector value) => obj.SetValue(PropertiesSelectorProperty, value);
    }

    /// <summary>
    /// Places the touch buttons that tablet mode shows instead of the overlay.
    /// </summary>
    public static class MoreButtonHelper
    {
        /// <summary>
        /// These names match OverlayHelper's, but the owner type differs, so both registrations
        /// coexist and the touch button is placed separately from the overlay.
        /// </summary>
        public static readonly DependencyProperty IsMoreButtonVisibleProperty = DependencyProperty.RegisterAttached(
            "IsMoreButtonVisible", typeof(bool), typeof(MoreButtonHelper), new PropertyMetadata(true));
        public static bool GetIsMoreButtonVisible(DependencyObject obj) => (bool)obj.GetValue(IsMoreButtonVisibleProperty);
        public static void SetIsMoreButtonVisible(DependencyObject obj, bool value) => obj.SetValue(IsMoreButtonVisibleProperty, value);

        public static readonly DependencyProperty HorizontalAlignmentProperty = DependencyProperty.RegisterAttached(
            "HorizontalAlignment", typeof(HorizontalAlignment), typeof(MoreButtonHelper), new PropertyMetadata(HorizontalAlignment.Right));
        public static HorizontalAlignment GetHorizontalAlignment(DependencyObject obj) => (HorizontalAlignment)obj.GetValue(HorizontalAlignmentProperty);
        public static void SetHorizontalAlignment(DependencyObject obj, HorizontalAlignment value) => obj.SetValue(HorizontalAlignmentProperty, value);

        /// <summary>
        /// The touch button defaults to Center, where the overlay defaults to Top, so by default it
        /// sits at the middle of the right edge.
        /// </summary>
        public static readonly DependencyProperty VerticalAlignmentProperty = DependencyProperty.RegisterAttached(
            "VerticalAlignment", typeof(VerticalAlignment), typeof(MoreButtonHelper), new PropertyMetadata(VerticalAlignment.Center));
        public static VerticalAlignment GetVerticalAlignment(DependencyObject obj) => (VerticalAlignment)obj.GetValue(VerticalAlignmentProperty);
        public static void SetVerticalAlignment(DependencyObject obj, VerticalAlignment value) => obj.SetValue(VerticalAlignmentProperty, value);

        public static readonly DependencyProperty MarginProperty = DependencyProperty.RegisterAttached(
            "Margin", typeof(Thickness), typeof(MoreButtonHelper), new PropertyMetadata(new Thickness()));
        public static Thickness GetMargin(DependencyObject obj) => (Thickness)obj.GetValue(MarginProperty);
        public static void SetMargin(DependencyObject obj, Thickness value) => obj.SetValue(MarginProperty, value);

        /// <summary>
        /// The value type is MoreButtonPropertiesSelector, so WPF rejects a plain
        /// PropertiesSelector set here.
        /// </summary>
        public static readonly DependencyProperty PropertiesSelectorProperty = DependencyProperty.RegisterAttached(
            "PropertiesSelector", typeof(MoreButtonPropertiesSelector), typeof(MoreButtonHelper), new PropertyMetadata(null));
        public static MoreButtonPropertiesSelector GetPropertiesSelector(DependencyObject obj) => (MoreButtonPropertiesSelector)obj.GetValue(PropertiesSelectorProperty);
        public static void SetPropertiesSelector(DependencyObject obj, MoreButtonPropertiesSelector value) => obj.SetValue(PropertiesSelectorProperty, value);
    }
}
