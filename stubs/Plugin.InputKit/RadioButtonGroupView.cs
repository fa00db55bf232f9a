// Stands in for Plugin.InputKit's RadioButtonGroupView: a StackLayout of RadioButtons where one is
// checked; SelectedIndex/SelectedItem (the checked button's Value) follow it both ways.
using System;
using System.Linq;
using Xamarin.Forms;

namespace Plugin.InputKit.Shared.Controls
{
    public class RadioButtonGroupView : StackLayout
    {
        public static readonly BindableProperty SelectedIndexProperty = BindableProperty.Create(nameof(SelectedIndex), typeof(int), typeof(RadioButtonGroupView), -1, BindingMode.TwoWay,
            propertyChanged: (b, o, n) => ((RadioButtonGroupView)b).Apply(((RadioButtonGroupView)b).Buttons.ElementAtOrDefault((int)n)));
        public static readonly BindableProperty SelectedItemProperty = BindableProperty.Create(nameof(SelectedItem), typeof(object), typeof(RadioButtonGroupView), null, BindingMode.TwoWay,
            propertyChanged: (b, o, n) => ((RadioButtonGroupView)b).Apply(((RadioButtonGroupView)b).Buttons.FirstOrDefault(r => n != null && n.Equals(r.Value))));
        /// <summary>
        /// IsRequired is only stored in this stub and nothing reads it, unlike InputKit, where it
        /// feeds the group's validation.
        /// </summary>
        public static readonly BindableProperty IsRequiredProperty = BindableProperty.Create(nameof(IsRequired), typeof(bool), typeof(RadioButtonGroupView), false);

        public int SelectedIndex { get => (int)GetValue(SelectedIndexProperty); set => SetValue(SelectedIndexProperty, value); }
        public object SelectedItem { get => GetValue(SelectedItemProperty); set => SetValue(SelectedItemProperty, value); }
        public bool IsRequired { get => (bool)GetValue(IsRequiredProperty); set => SetValue(IsRequiredProperty, value); }

        // Raised when a button becomes the checked one (not when the checked one is unchecked).
        public event EventHandler SelectedItemChanged;

        RadioButton selected;
        bool updating;

        System.Collections.Generic.IEnumerable<RadioButton> Buttons => Children.OfType<RadioButton>();

        protected override void OnChildAdded(Element child)
        {
            base.OnChildAdded(child);
            if (child is RadioButton rb)
            {
                if (rb.IsChecked)
                    OnCheckedChanged(rb);
                else if (selected == null && (Buttons.ToList().IndexOf(rb) == SelectedIndex || (SelectedItem != null && SelectedItem.Equals(rb.Value))))
                    rb.IsChecked = true;
            }
        }

        protected override void OnChildRemoved(Element child, int oldLogicalIndex)
        {
            base.OnChildRemoved(child, oldLogicalIndex);
            if (child == selected)
                selected = null;
        }

        // Checks rb (null: none) when SelectedIndex or SelectedItem is set from outside.
        void Apply(RadioButton rb)
        {
            if (updating)
                return;
            if (rb != null)
                rb.IsChecked = true;
            else if (selected != null)
                selected.IsChecked = false;
        }

        internal void OnCheckedChanged(RadioButton rb)
        {
            if (rb.IsChecked)
            {
                foreach (var other in Buttons.Where(r => r != rb && r.IsChecked).ToList())
                    other.IsChecked = false;
                bool changed = selected != rb;
                selected = rb;
                Update(Buttons.ToList().IndexOf(rb), rb.Value);
                if (changed)
                    SelectedItemChanged?.Invoke(this, EventArgs.Empty);
            }
            else if (rb == selected)
            {
                selected = null;
                Update(-1, null);
            }
        }

        void Update(int index, object item)
        {
            updating = true;
            SelectedIndex = index;
            SelectedItem = item;
            updating = false;
        }
    }
}

namespace Plugin.InputKit
{
    // The code imports this namespace and the two below but uses nothing from them.
    internal static class NamespaceMarker { }
}

namespace Plugin.InputKit.Shared.Configuration
{
    internal static class NamespaceMarker { }
}

namespace Plugin.InputKit.Shared.Views
{
    internal static class NamespaceMarker { }
}
