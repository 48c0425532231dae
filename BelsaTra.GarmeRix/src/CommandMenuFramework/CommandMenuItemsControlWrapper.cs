/*
 * Lets one command menu serve each item of an ItemsControl separately, instead of treating the
 * whole control as one target. Mouse hit tests are resolved to the item container under the
 * pointer, and the ItemContainerGenerator maps that container back to its data item. The base
 * wrapper calls these overrides when it finds hit targets, reads items for filtering, and adds or
 * removes touch buttons. Touch buttons are added or removed per generated container rather than
 * once on the control.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;

namespace BelsaTra.GarmeRix.CommandMenuFramework
{
    internal class CommandMenuItemsControlWrapper : CommandMenuWrapper
    {
        /// <summary>
        /// FindAncestor treats an element as an item container only if it is assignable to this
        /// type. The protected setter lets a subclass choose another container type.
        /// </summary>
        public Type ContainerType { get; protected set; } = typeof(ContentPresenter);

        // Inner ItemsControl containing actual data. 
        public ItemsControl ItemsControl { get { return parent as ItemsControl; } }

        public CommandMenuItemsControlWrapper(ItemsControl itemsControl, CommandMenu commandMenu) :
            base(itemsControl, commandMenu)
        { }

        protected override FrameworkElement GetHitContainer(MouseEventArgs e)
        {
            var itemsControl = ItemsControl;
            var target = itemsControl.InputHitTest(e.GetPosition(itemsControl)) as DependencyObject;
            // Walks up from the hit element to the nearest ancestor of ContainerType that the
            // generator maps to an item. Other ContentPresenters inside item templates are skipped
            // because ItemFromContainer returns DependencyProperty.UnsetValue for them.
            return Utils.GUIUtils.FindAncestor(target,
                i => ContainerType.IsAssignableFrom(i.GetType()) && IsNotNullContainer(itemsControl.ItemContainerGenerator.ItemFromContainer(i))) as FrameworkElement;
        }

        protected override object GetItemFromContainer(FrameworkElement container) => container != null ? ItemsControl.ItemContainerGenerator.ItemFromContainer(container) : null;

        /// <summary> Adds touch buttons for all the containers, which have the commandmenu target item. </summary>
        protected override void AddAllMoreButtons()
        {
            bool layerSearched = false;
            AdornerLayer layer = null;
            var generator = ItemsControl.ItemContainerGenerator;
            for (int i = 0; i < generator.Items.Count; i++)
            {
                // Items whose containers are not generated (for example, virtualized) give null
                // here and get no button.
                var container = generator.ContainerFromIndex(i) as FrameworkElement;
                if (!IsNotNullContainer(container))
                    continue;

                // The adorner layer is looked up once, from the first realized container, and
                // reused for the rest. If that container has no layer, no buttons are added at
                // all.
                if (!layerSearched)
                {
                    layerSearched = true;
                    layer = AdornerLayer.GetAdornerLayer(container);
                    if (layer == null)
                        return;
                }
                UpdateMoreButton(layer, container);
            }
        }

        protected override void RemoveAllMoreButtons()
        {
            var generator = ItemsControl.ItemContainerGenerator;
            for (int i = 0; i < generator.Items.Count; i++)
            {
                var container = generator.ContainerFromIndex(i) as FrameworkElement;
                if (container == null || container == DependencyProperty.UnsetValue) continue;

                // Only MoreButtonAdorners of this wrapper's command menu are removed; see
                // RemoveAdorners.
                RemoveAdorners<MoreButtonAdorner>(container);
            }
        }

        private static bool IsNotNullContainer(object item) => item != null && item != DependencyProperty.UnsetValue;
    }
}
