using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;

namespace BelsaTra.GarmeRix.CommandMenuFramework
{
    /// <summary>
    /// Hosts one element of a CommandMenu over the adorned element, placed by the hosted element's
    /// own alignment and margin.
    /// </summary>
    internal abstract class AdornerBase : Adorner
    {
        private FrameworkElement child;

        protected AdornerBase(FrameworkElement adornedElement, FrameworkElement child, CommandMenu commandMenu) : base(adornedElement)
        {
            CommandMenu = commandMenu;
            // A visual has one parent, so an element still hosted by an earlier adorner leaves it.
            if (VisualTreeHelper.GetParent(child) is AdornerBase previous)
            {
                previous.RemoveVisualChild(child);
                previous.child = null;
            }
            this.child = child;
            AddVisualChild(child);
        }

        public CommandMenu CommandMenu { get; }

        protected override int VisualChildrenCount => child == null ? 0 : 1;

        protected override Visual GetVisualChild(int index) => child;

        protected override Size MeasureOverride(Size constraint)
        {
            child?.Measure(AdornedElement.RenderSize);
            return AdornedElement.RenderSize;
        }

        protected override Size ArrangeOverride(Size finalSize)
        {
            child?.Arrange(new Rect(finalSize));
            return finalSize;
        }
    }

    internal class OverlayAdorner : AdornerBase
    {
        public OverlayAdorner(FrameworkElement adornedElement, CommandMenu commandMenu) : base(adornedElement, commandMenu, commandMenu)
        {
        }
    }

    internal class MoreButtonAdorner : AdornerBase
    {
        public MoreButtonAdorner(FrameworkElement adornedElement, MoreButton moreButton) : base(adornedElement, moreButton, moreButton.Wrapper.CommandMenu)
        {
        }
    }

    /// <summary>
    /// The touch button of an element in tablet mode: it opens the command menu over its element.
    /// </summary>
    internal class MoreButton : Button
    {
        public MoreButton(CommandMenuWrapper wrapper)
        {
            Wrapper = wrapper;
            Content = "...";
        }

        public CommandMenuWrapper Wrapper { get; }

        protected override void OnClick()
        {
            base.OnClick();
            Wrapper.AdornedElement = Utils.GUIUtils.FindAncestor<MoreButtonAdorner>(this)?.AdornedElement as FrameworkElement;
            Wrapper.Show();
        }
    }
}
