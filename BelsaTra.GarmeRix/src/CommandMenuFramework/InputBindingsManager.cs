using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;

namespace BelsaTra.GarmeRix.CommandMenuFramework
{
    /// <summary>
    /// Puts the key bindings of the shown CommandMenu on the window of its target, and takes them
    /// off again when the menu hides; one menu is shown at a time.
    /// </summary>
    internal static class InputBindingsManager
    {
        private static Window window;
        private static readonly List<InputBinding> activeBindings = new List<InputBinding>();

        public static void UpdateInputBindings(CommandMenu commandMenu)
        {
            ClearInputBindings();
            window = commandMenu.Target == null ? null : Window.GetWindow(commandMenu.Target);
            if (window == null) return;
            foreach (InputBinding binding in commandMenu.InputBindings)
            {
                window.InputBindings.Add(binding);
                activeBindings.Add(binding);
            }
        }

        public static void ClearInputBindings()
        {
            foreach (InputBinding binding in activeBindings)
            {
                window.InputBindings.Remove(binding);
            }
            activeBindings.Clear();
            window = null;
        }
    }
}
