// Stands in for Xamarin.Forms.PancakeView's PancakeView: a ContentView with a border, a drop
// shadow and a corner radius; the border and shadow share the view's BindingContext.
namespace Xamarin.Forms.PancakeView
{
    /// <summary>
    /// Nothing here draws the border, the shadow or the rounded corners, which PancakeView's
    /// renderers do; the values are only held.
    /// </summary>
    public class PancakeView : ContentView
    {
        public static readonly BindableProperty BorderProperty = BindableProperty.Create(nameof(Border), typeof(Border), typeof(PancakeView),
            propertyChanged: (b, o, n) => ((PancakeView)b).Adopt((BindableObject)n));
        public static readonly BindableProperty ShadowProperty = BindableProperty.Create(nameof(Shadow), typeof(DropShadow), typeof(PancakeView),
            propertyChanged: (b, o, n) => ((PancakeView)b).Adopt((BindableObject)n));
        public static readonly BindableProperty CornerRadiusProperty = BindableProperty.Create(nameof(CornerRadius), typeof(CornerRadius), typeof(PancakeView), default(CornerRadius));

        public Border Border { get => (Border)GetValue(BorderProperty); set => SetValue(BorderProperty, value); }
        public DropShadow Shadow { get => (DropShadow)GetValue(ShadowProperty); set => SetValue(ShadowProperty, value); }
        public CornerRadius CornerRadius { get => (CornerRadius)GetValue(CornerRadiusProperty); set => SetValue(CornerRadiusProperty, value); }

        void Adopt(BindableObject part)
        {
            if (part != null)
                SetInheritedBindingContext(part, BindingContext);
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            Adopt(Border);
            Adopt(Shadow);
        }
    }

    public class Border : BindableObject
    {
        public static readonly BindableProperty ThicknessProperty = BindableProperty.Create(nameof(Thickness), typeof(int), typeof(Border), 0);
        public static readonly BindableProperty ColorProperty = BindableProperty.Create(nameof(Color), typeof(Color), typeof(Border), Color.Default);
        public static readonly BindableProperty DashPatternProperty = BindableProperty.Create(nameof(DashPattern), typeof(DashPattern), typeof(Border));

        public int Thickness { get => (int)GetValue(ThicknessProperty); set => SetValue(ThicknessProperty, value); }
        public Color Color { get => (Color)GetValue(ColorProperty); set => SetValue(ColorProperty, value); }
        public DashPattern DashPattern { get => (DashPattern)GetValue(DashPatternProperty); set => SetValue(DashPatternProperty, value); }
    }

    public class DropShadow : BindableObject
    {
        public static readonly BindableProperty BlurRadiusProperty = BindableProperty.Create(nameof(BlurRadius), typeof(float), typeof(DropShadow), 0f);
        public static readonly BindableProperty ColorProperty = BindableProperty.Create(nameof(Color), typeof(Color), typeof(DropShadow), Color.Default);
        public static readonly BindableProperty OffsetProperty = BindableProperty.Create(nameof(Offset), typeof(Point), typeof(DropShadow), default(Point));
        public static readonly BindableProperty OpacityProperty = BindableProperty.Create(nameof(Opacity), typeof(float), typeof(DropShadow), 1f);

        public float BlurRadius { get => (float)GetValue(BlurRadiusProperty); set => SetValue(BlurRadiusProperty, value); }
        public Color Color { get => (Color)GetValue(ColorProperty); set => SetValue(ColorProperty, value); }
        public Point Offset { get => (Point)GetValue(OffsetProperty); set => SetValue(OffsetProperty, value); }
        public float Opacity { get => (float)GetValue(OpacityProperty); set => SetValue(OpacityProperty, value); }
    }
}

namespace Xamarin.Forms.PancakeView.Extensions
{
    // The code imports this namespace but uses nothing from it.
    internal static class NamespaceMarker { }
}
