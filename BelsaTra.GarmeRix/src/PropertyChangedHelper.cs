/*
 * Static helpers that run an action when an INotifyPropertyChanged source raises PropertyChanged
 * for one of the given names. They differ in how long the subscription lasts: tied to an element's
 * Loaded and Unloaded events, permanent, or removed after the first match.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;

namespace BelsaTra.GarmeRix
{
    public class PropertyChangedHelper
    {
        public static void IfPropertyChanged(FrameworkElement owner, INotifyPropertyChanged source, Action toDo, params string[] propertyNames)
        {
            PropertyChangedEventHandler handler = (s, e) =>
            {
                if (propertyNames.Contains(e.PropertyName))
                {
                    toDo();
                }
            };
            // Subscribes on each Loaded and unsubscribes on Unloaded, so the source holds no
            // handler while the element is unloaded. Reusing one handler instance lets the removal
            // match the subscription.
            owner.Loaded += (s, e) => source.PropertyChanged += handler;
            owner.Unloaded += (s, e) => source.PropertyChanged -= handler;
        }

        public static void IfPropertyChanged(INotifyPropertyChanged source, Action toDo, params string[] propertyNames)
        {
            source.PropertyChanged += (s, e) =>
            {
                if (propertyNames.Contains(e.PropertyName)) toDo();
            };
        }

        public static void IfPropertyChangedOnce(INotifyPropertyChanged source, string propertyName, Action toDo)
        {
            // Declared before it is assigned so the lambda can refer to itself when unsubscribing.
            PropertyChangedEventHandler handler = null;
            handler = (s, e) =>
            {
                if (propertyName == e.PropertyName)
                {
                    source.PropertyChanged -= handler;
                    toDo();
                }
            };
            source.PropertyChanged += handler;
        }
    }
}
