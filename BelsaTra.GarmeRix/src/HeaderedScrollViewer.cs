/*
 * Shrinks a template header as its ScrollViewer scrolls, and puts a filler first in a ListBox's
 * items so the list starts below the header. Attached properties on the ListBox carry the real
 * items, the height range and a show-header flag. Changing the items or the flag rebuilds
 * ItemsSource through OnUpdateItemsSource. OnScrollChanged sets the height of the template part
 * "PART_TheHeader" from the scroll offset.
 */
using System.Collections;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using Utils;

namespace BelsaTra.GarmeRix
{
    /// <summary>
    /// Filler item placed first in the ListBox; it is a DependencyObject so its height can be set
    /// by a binding.
    /// </summary>
    public class ScrollViewerHeaderPlaceHolder : DependencyObject
    {
        /// <summary>
        /// Reads the height that OnUpdateItemsSource binds on this object.
        /// </summary>
        public double Height => (double)GetValue(FrameworkElement.HeightProperty);

        public bool IsNavigable { get; } = false; // Required for WPF binding to compile/work.
    }

    public class HeaderedScrollViewer : ScrollViewer
    {
        /// <summary>
        /// The metadata has no callback, so setting Header does not trigger a rebuild.
        /// </summary>
        public static readonly DependencyProperty HeaderProperty = DependencyProperty.RegisterAttached(
            "Header",
            typeof(object),
            typeof(HeaderedScrollViewer),
            new FrameworkPropertyMetadata(default(PropertyChangedCallback)));

        public static object GetHeader(DependencyObject obj) => obj.GetValue(HeaderProperty);

        public static void SetHeader(DependencyObject obj, object value) => obj.SetValue(HeaderProperty, value);

        /// <summary>
        /// The getter returns object, but the converter below casts the bound value to double.
        /// </summary>
        public static readonly DependencyProperty MaxHeaderHeightProperty = DependencyProperty.RegisterAttached(
            "MaxHeaderHeight",
            typeof(double),
            typeof(HeaderedScrollViewer),
            new FrameworkPropertyMetadata(0.0));

        public static object GetMaxHeaderHeight(DependencyObject obj) => obj.GetValue(MaxHeaderHeightProperty);

        public static void SetMaxHeaderHeight(DependencyObject obj, object value) => obj.SetValue(MaxHeaderHeightProperty, value);

        public static readonly DependencyProperty MinHeaderHeightProperty = DependencyProperty.RegisterAttached(
            "MinHeaderHeight",
            typeof(double),
            typeof(HeaderedScrollViewer),
            new FrameworkPropertyMetadata(0.0));

        public static object GetMinHeaderHeight(DependencyObject obj) => obj.GetValue(MinHeaderHeightProperty);

        public static void SetMinHeaderHeight(DependencyObject obj, object value) => obj.SetValue(MinHeaderHeightProperty, value);

        /// <summary>
        /// Holds the caller's real items; ListBox.ItemsSource is overwritten and must not be bound
        /// directly.
        /// </summary>
        public static readonly DependencyProperty OrigItemsSourceProperty = DependencyProperty.RegisterAttached(
            "OrigItemsSource",
            typeof(IEnumerable),
            typeof(HeaderedScrollViewer),
            new PropertyMetadata((d, e) => OnUpdateItemsSource(d)));

        public static IEnumerable GetOrigItemsSource(DependencyObject obj) => (IEnumerable)obj.GetValue(OrigItemsSourceProperty);

        public static void SetOrigItemsSource(DependencyObject obj, IEnumerable value) => obj.SetValue(OrigItemsSourceProperty, value);

        /// <summary>
        /// Defaults to true, so a filler is added unless this is set to false.
        /// </summary>
        public static readonly DependencyProperty IsHeaderVisibleProperty = DependencyProperty.RegisterAttached(
            "IsHeaderVisible",
            typeof(bool),
            typeof(HeaderedScrollViewer),
            new PropertyMetadata(true, (d, e) => OnUpdateItemsSource(d)));

        public static bool GetIsHeaderVisible(DependencyObject obj) => (bool)obj.GetValue(IsHeaderVisibleProperty);

        public static void SetIsHeaderVisible(DependencyObject obj, bool value) => obj.SetValue(IsHeaderVisibleProperty, value);

        /// <summary>
        /// Both callbacks land here; targets that are not a ListBox are ignored, and every call
        /// builds a new filler.
        /// </summary>
        private static void OnUpdateItemsSource(DependencyObject d)
        {
            if (d is ListBox listBox)
            {
                IEnumerable origItemsSource = GetOrigItemsSource(d);
                if (GetIsHeaderVisible(d))
                {
                    // Filler height is Max minus Min: with Max 200 and Min 60 it reserves 140, the
                    // part of the header that can collapse.
                    var heightMb = new MultiBinding()
                    {
                        Converter = new BasicMultiConverter((values) => (double)values[0] - (double)values[1])
                    };

                    heightMb.Bindings.Add(new Binding() { Path = new PropertyPath(MaxHeaderHeightProperty), Source = listBox });
                    heightMb.Bindings.Add(new Binding() { Path = new PropertyPath(MinHeaderHeightProperty), Source = listBox });

                    var placeHolder = new ScrollViewerHeaderPlaceHolder();
                    BindingOperations.SetBinding(placeHolder, HeightProperty, heightMb);

                    // CompositeCollection puts the filler ahead of the original items without
                    // changing the source collection.
                    listBox.ItemsSource = new CompositeCollection { placeHolder, new CollectionContainer { Collection = origItemsSource } };
                }
                else
                {
                    listBox.ItemsSource = origItemsSource;
                }
            }
        }

        protected override void OnScrollChanged(ScrollChangedEventArgs e)
        {
            base.OnScrollChanged(e);
            // If the template has no such part, nothing is resized and the event keeps bubbling.
            if (Template.FindName("PART_TheHeader", this) is FrameworkElement header)
            {
                // The height limits come from the header element's own MinHeight and MaxHeight,
                // not from the attached properties.
                double minHeight = header.MinHeight;
                double maxHeight = header.MaxHeight; // THis is the initial height of the header

                // AS we scroll up, adjust the height this way:
                double height = maxHeight - e.VerticalOffset;
                // With Max 200 and Min 60, an offset of 50 gives a height of 150; an offset of 170
                // gives -30 + 200 = 30, which is below 60, so the height stays at 60.
                if (height >= minHeight)
                {
                    header.Height = height;
                }
                else // **This is the part that locks it in place**
                {
                    header.Height = minHeight;
                }
                // Marking the event handled stops it from bubbling further, but only when the
                // header was found.
                e.Handled = true;
            }
        }
    }
}
