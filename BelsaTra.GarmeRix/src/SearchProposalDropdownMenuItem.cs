/*
 * Menu item for a search proposal dropdown that exposes favorite, validity and styling state as
 * dependency properties for its template. It replaces MenuItem's own hover and click handling with
 * handlers on named template parts. OnApplyTemplate wires ClickableArea to raise the click on
 * press, and wires the Arrow border and the Popup to open or close the submenu after a short
 * delay. Releasing the left button closes the enclosing ContextMenu_StaysOpen, if there is one.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using BelsaTra.Utils;
using GarmeRix;
using System.Threading.Tasks;

namespace BelsaTra.GarmeRix
{
	public class SearchProposalDropdownMenuItem : MenuItem
	{
		#region Properties

		public static readonly DependencyProperty IsFavoriteItemProperty =
			DependencyProperty.Register("IsFavoriteItem", typeof(bool), typeof(SearchProposalDropdownMenuItem), new PropertyMetadata(false));
		public bool IsFavoriteItem
		{
			get { return (bool)GetValue(IsFavoriteItemProperty); }
			set { SetValue(IsFavoriteItemProperty, value); }
		}

		public static readonly DependencyProperty IsFavoriteItemSelectedProperty =
			DependencyProperty.Register("IsFavoriteItemSelected", typeof(bool), typeof(SearchProposalDropdownMenuItem), new PropertyMetadata(false));
		public bool IsFavoriteItemSelected
		{
			get { return (bool)GetValue(IsFavoriteItemSelectedProperty); }
			set { SetValue(IsFavoriteItemSelectedProperty, value); }
		}

		/// <summary>
		/// Defaults to -1, unlike the favorite flags above, which default to false.
		/// </summary>
		public static readonly DependencyProperty FavoriteIconColorIndexProperty =
			DependencyProperty.Register("FavoriteIconColorIndex", typeof(int), typeof(SearchProposalDropdownMenuItem), new PropertyMetadata(-1));
		public int FavoriteIconColorIndex
		{
			get { return (int)GetValue(FavoriteIconColorIndexProperty); }
			set { SetValue(FavoriteIconColorIndexProperty, value); }
		}

		/// <summary>
		/// A plain CLR property, unlike its neighbours, so it raises no change notification and
		/// cannot be a binding target.
		/// </summary>
		public bool IsGenreItem { get; set; }

		public static readonly DependencyProperty IsValidProperty =
			DependencyProperty.Register("IsValid", typeof(bool), typeof(SearchProposalDropdownMenuItem), new PropertyMetadata(true));
		public bool IsValid
		{
			get { return (bool)GetValue(IsValidProperty); }
			set { SetValue(IsValidProperty, value); }
		}

		public static readonly DependencyProperty HasValidChildrenProperty =
			DependencyProperty.Register("HasValidChildren", typeof(bool), typeof(SearchProposalDropdownMenuItem), new PropertyMetadata(true));
		public bool HasValidChildren
		{
			get { return (bool)GetValue(HasValidChildrenProperty); }
			set { SetValue(HasValidChildrenProperty, value); }
		}

		/// <summary>
		/// Brush to use for the "arrow" that indicates
		/// an item has sub-menu items
		/// </summary>
		public static readonly DependencyProperty ArrowBrushProperty =
			DependencyProperty.Register("ArrowBrush", typeof(BrushAdorner), typeof(SearchProposalDropdownMenuItem));
		/// <summary>
		/// Brush to use for the "arrow" that indicates
		/// an item has sub-menu items
		/// </summary>
		public BrushAdorner ArrowBrush
		{
			get { return (BrushAdorner)GetValue(ArrowBrushProperty); }
			set { SetValue(ArrowBrushProperty, value); }
		}

		public static readonly DependencyProperty SubMenuBorderStyleProperty =
			DependencyProperty.Register("SubMenuBorderStyle", typeof(Style), typeof(SearchProposalDropdownMenuItem));
		public Style SubMenuBorderStyle
		{
			get { return (Style)GetValue(SubMenuBorderStyleProperty); }
			set { SetValue(SubMenuBorderStyleProperty, value); }
		}
		#endregion

		public override void OnApplyTemplate()
		{
			base.OnApplyTemplate();

			// Shared by every OpenSubmenu call from this template, it holds the latest requested
			// state. Each call waits 200 ms to open or 400 ms to close and then applies whatever
			// is latest. Leaving the arrow for the popup therefore schedules a close that finds
			// true when it fires and keeps the submenu open.
			bool isSubmenuOpen = false;

			if (this.Template.FindName("ClickableArea", this) is Grid clickableArea)
			{
				clickableArea.PreviewMouseLeftButtonDown += (o, e) => OnClick();
				clickableArea.MouseEnter += (o, e) => OpenSubmenu(false);
			}

			if (this.Template.FindName("Arrow", this) is Border arrow && this.Template.FindName("Popup", this) is Popup popup)
			{
				// Opens the submenu at once, with no delay, and marks the press handled so it
				// doesn't reach the item's own button handling.
				arrow.PreviewMouseLeftButtonDown += (o, e) => {
					IsSubmenuOpen = true;
					e.Handled = true;
				};
				popup.MouseEnter += (s, e) => OpenSubmenu(true);
				arrow.MouseEnter += (s, e) => OpenSubmenu(true);

				popup.MouseLeave += (s, e) => OpenSubmenu(false);
				arrow.MouseLeave += (s, e) => OpenSubmenu(false);
			}

			async void OpenSubmenu(bool show)
			{
				isSubmenuOpen = show;
				await Task.Delay(show ? 200 : 400);
				IsSubmenuOpen = isSubmenuOpen;
			}
		}

		/// <summary>
		/// For submenu headers the base hover behaviour is skipped and only the highlight is set;
		/// opening is left to the timed handlers.
		/// </summary>
		protected override void OnMouseEnter(MouseEventArgs e)
		{
			if (Role == MenuItemRole.SubmenuHeader)
				IsHighlighted = true;
			else
				base.OnMouseEnter(e);
		}

		protected override void OnMouseLeave(MouseEventArgs e)
		{
			// Leaving a header drops the highlight and closes the submenu immediately, without the
			// timed delay.
			if (Role == MenuItemRole.SubmenuHeader)
				IsHighlighted = IsSubmenuOpen = false;
			else
				base.OnMouseLeave(e);
		}

		/// <summary>
		/// Left empty so MenuItem's own press handling doesn't run; clicks come from the
		/// ClickableArea preview handler instead.
		/// </summary>
		protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
		{
			
		}

		protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
		{
			base.OnMouseLeftButtonUp(e);
			// After the base release handling, the nearest ContextMenu_StaysOpen ancestor, if one
			// is found, is told to close.
			if(GUIUtils.FindVisualAncestorByType<ContextMenu_StaysOpen>(this) is ContextMenu_StaysOpen contextMenu)
			{
				contextMenu.CloseContextMenu();
			}
		}
	}
}
