/*
 * Lets the user drag a splitter to trade height between two stacked elements, which
 * setSplittedElements must supply before any handler here runs. A press snapshots the pointer and
 * both heights and captures the mouse. Each move turns the pointer offset into a clamped delta
 * applied to both Heights, and release ends the drag. Resize and zoom calls keep the minimum
 * heights enforced and scaled.
 */
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using System.Windows.Markup;

namespace BelsaTra.GarmeRix
{
	/// <summary>
	/// Interaction logic for RSGridSplitter.xaml
	/// </summary>
	[ContentProperty("GridContent")]
	public partial class RSGridSplitter : System.Windows.Controls.UserControl
	{

		FrameworkElement elementAbove; //element above GridSplitter
		FrameworkElement elementBelow; //element below GridSplitter

		public double MinHeightForElementAbove = 0;

		public double MinHeightForElementBelow = 0;

		public bool AdjustHeigthForElementAbove = true;

		public bool AdjustHeigthForElementBelow = true;

		bool isSplitterDraggingInProgress = false;

		double initialSplitterYPos = 0;

		double elBelowHeightBeforeSplitterResize = 0;
		double elAboveHeightBeforeSplitterResize = 0;
		double splitterResizingAdjustment = 0;
		
		public RSGridSplitter()
		{
			InitializeComponent();

		}

		/// <summary>
		///  Specify Elements which are separated by this splitter
		/// </summary>
		/// <param name="elementAbove"></param>
		/// <param name="elementBelow"></param>
		public void setSplittedElements(FrameworkElement elementAbove, FrameworkElement elementBelow)
		{
			this.elementAbove = elementAbove;
			this.elementBelow = elementBelow;
		}

		private void splitter_MouseDown(object sender, MouseButtonEventArgs e)
		{
			initialSplitterYPos = e.GetPosition(this).Y;
			splitterResizingAdjustment = 0;

			elBelowHeightBeforeSplitterResize = elementBelow.ActualHeight;
			elAboveHeightBeforeSplitterResize = elementAbove.ActualHeight;

			isSplitterDraggingInProgress = splitterGrid.CaptureMouse();
		}

		private void splitter_MouseMove(object sender, MouseEventArgs e)
		{
			if (isSplitterDraggingInProgress)
			{
				// A positive delta means the pointer went up. The pointer is read relative to this
				// control, which moves with the boundary, so the last applied delta is added back.
				// Pressed at 5 and dragged up 10, the reading -5 gives 10; after the control
				// shifts up 10, the reading 5 gives -5 + 10 + 5 = 10 again.
				double deltaY = -e.GetPosition(this).Y + splitterResizingAdjustment + initialSplitterYPos;

				// The below clamp runs second, so it wins when both minimums can't hold. Example:
				// above 100, min 50, delta 70 would leave 30, so delta becomes 50 and the element
				// above ends at 50.
				if (elAboveHeightBeforeSplitterResize - deltaY < MinHeightForElementAbove)
					deltaY = elAboveHeightBeforeSplitterResize - MinHeightForElementAbove;

				if (elBelowHeightBeforeSplitterResize + deltaY < MinHeightForElementBelow)
					deltaY = MinHeightForElementBelow - elBelowHeightBeforeSplitterResize;


				if (AdjustHeigthForElementAbove)
				{
					elementAbove.Height = elAboveHeightBeforeSplitterResize - deltaY;
				}

				if (AdjustHeigthForElementBelow)
				{
					elementBelow.Height = elBelowHeightBeforeSplitterResize + deltaY;
				}

				splitterResizingAdjustment = deltaY;

			}
		}

		private void splitter_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
		{
			splitterGrid.ReleaseMouseCapture();
			isSplitterDraggingInProgress = false;

		}

		/// <summary>
		/// Adjust  Splitter  position  after  window  resize
		/// </summary>
		public void AjustSplitterPositionAfterWindowResize()
		{
			// A visible element below that is under its minimum is restored first, and the element
			// above is then not checked in this call.
			if (elementBelow.Visibility == Visibility.Visible)
			{
				if (elementBelow.ActualHeight < MinHeightForElementBelow)
				{
					elementBelow.Height = MinHeightForElementBelow;
					return;
				}
			}


			if (elementAbove.ActualHeight >= MinHeightForElementAbove)
				return;

			// Example: above min 100, actual 80, shortfall 20; an element below at 150 with min 50
			// becomes 130, while one at 60 stops at 50.
			double elementAboveHeightDelta = MinHeightForElementAbove - elementAbove.ActualHeight;

			// Take the shortfall of the element above from the element below, but never below its
			// minimum.
			if (MinHeightForElementBelow < (elementBelow.ActualHeight - elementAboveHeightDelta))
			{
				elementBelow.Height = elementBelow.ActualHeight - elementAboveHeightDelta;
			}
			else
			{
				elementBelow.Height = MinHeightForElementBelow;
			}

		}


		public void onZoomChanged(double zoomFactorIncreaseMultiplier)
		{
			// Both minimums are scaled and compound across calls: min 40 with factor 1.25 becomes
			// 50.
			MinHeightForElementAbove *= zoomFactorIncreaseMultiplier;

			MinHeightForElementBelow *= zoomFactorIncreaseMultiplier;
		}

		//https://www.codeproject.com/Articles/166847/Contentcontrol-with-Custom-Content-Grid-as-Root-E
		public UIElement GridContent
		{
			// ContentProperty names this property, so XAML content replaces every child of
			// splitterGrid, and the getter reports only the first child.
			get { if (splitterGrid.Children.Count == 0)
					return null;
				else
					return splitterGrid.Children[0];
			}
			set 
			{
				for (int i = this.splitterGrid.Children.Count - 1; i >= 0; i--)
					this.splitterGrid.Children.RemoveAt(i);

				this.splitterGrid.Children.Add(value);
			}
		}

	}
}
