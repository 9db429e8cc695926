/*
 * An attached property that makes toggle buttons sharing a group name act like radio buttons:
 * checking one unchecks the others in the group. Membership lives in one static dictionary shared
 * by every window. The property-changed callback updates that dictionary and adds or removes the
 * Checked handler. The handler then reads the group from the checked button and clears the rest.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls.Primitives;

namespace SnipeReader.View.Behaviors
{
    public static class ToggleButtonBehaviors
    {
        /// <summary>
        /// Keyed by group name. Each list is created on first use and is not removed when it
        /// becomes empty.
        /// </summary>
        static Dictionary<string, List<ToggleButton>> groups
            = new Dictionary<string, List<ToggleButton>>();

        public static readonly DependencyProperty ExclusiveToggleGroupProperty;

        static ToggleButtonBehaviors()
        {
            // The default of null means a button is in no group until the property is set.
            var metaData = new FrameworkPropertyMetadata(null,
                new PropertyChangedCallback(OnExclusiveToggleGroupChanged)
            );

            ExclusiveToggleGroupProperty = 
                DependencyProperty.RegisterAttached("ExclusiveToggleGroup", typeof(string), 
                    typeof(ToggleButtonBehaviors), metaData);
        }

        public static void SetExclusiveToggleGroup(ToggleButton button, string group)
        {
            button.SetValue(ExclusiveToggleGroupProperty, group);
        }

        public static string GetExclusiveToggleGroup(ToggleButton button)
        {
            return button.GetValue(ExclusiveToggleGroupProperty) as string;
        }

        private static void OnExclusiveToggleGroupChanged(DependencyObject sender, DependencyPropertyChangedEventArgs args)
        {
            var button = sender as ToggleButton;
            if (button != null)
            {
                var oldGroup = args.OldValue as string;
                var newGroup = args.NewValue as string;

                // A null group name and an empty one both mean no group.
                if (!string.IsNullOrEmpty(oldGroup) && groups.ContainsKey(oldGroup))
                {
                    groups[oldGroup].Remove(button);
                }

                if (!string.IsNullOrEmpty(newGroup))
                {
                    if (!groups.ContainsKey(newGroup))
                    {
                        groups[newGroup] = new List<ToggleButton>();
                    }
                    groups[newGroup].Add(button);
                }

                // The handler is removed when a button leaves all groups and added only when it
                // joins a group from none, so a button never holds it twice.
                if (string.IsNullOrEmpty(newGroup))
                {
                    button.Checked -= OnChecked;
                }
                // A button moved from one group to another keeps its one handler.
                else if (string.IsNullOrEmpty(oldGroup))
                {
                    button.Checked += OnChecked;
                }
            }
        }

        static void OnChecked(object sender, RoutedEventArgs args)
        {
            // Source is the button whose Checked event was raised. For example, with A, B and C in
            // one group, checking B unchecks A and C. Unchecking raises Unchecked rather than
            // Checked, so this handler does not run again for them.
            var sourceButton = args.Source as ToggleButton;
            if (sourceButton != null)
            {
                var oldGroup = sourceButton.GetValue(ExclusiveToggleGroupProperty) as string;

                if (groups.ContainsKey(oldGroup))
                {
                    foreach (var button in groups[oldGroup])
                    {
                        if (!button.Equals(sourceButton))
                        {
                            button.IsChecked = false;
                        }
                    }
                }
            }
        }
    }
}
