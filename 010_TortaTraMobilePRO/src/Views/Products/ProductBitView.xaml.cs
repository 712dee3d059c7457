/*
 * Shows one labelled yes/no product attribute and hides itself based on its nullable Value and a
 * VisibilityCondition. Both bindable properties send their change callbacks to
 * UpdateVisibilityBasedOnValue, which also runs once at construction, so IsVisible is recomputed
 * whenever either input changes. The view's own content binds to the view itself, so the markup
 * reads Label, Value and UseCustomIcon directly.
 */
namespace TortaTra.Mobile.PRO.Views.Products
{
    using System.Collections.Generic;
    using AutoMapper;
    using Core;
    using FFImageLoading;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;
    using Extensions;
    using Application.Models.Enums;
    using Converters;

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ProductBitView : ContentView
    {
        /// <summary>
        /// Null by default, and a null value keeps the view hidden whatever VisibilityCondition
        /// says.
        /// </summary>
        public static readonly BindableProperty ValueProperty = BindableProperty.Create(
             "Value",
             typeof(bool?),
             typeof(ProductBitView),
             default(bool?),
             BindingMode.OneWay,
             propertyChanged: ValuePropertyChanged);

        public static readonly BindableProperty LabelProperty = BindableProperty.Create(
             "Label",
             typeof(string),
             typeof(ProductBitView),
             string.Empty,
             BindingMode.TwoWay);

        public static readonly BindableProperty UseCustomIconProperty = BindableProperty.Create(
             "UseCustomIcon",
             typeof(bool),
             typeof(ProductBitView),
             false,
             BindingMode.TwoWay);

        /// <summary>
        /// Defaults to Always, and changing it re-evaluates visibility just as a change to Value
        /// does.
        /// </summary>
        public static readonly BindableProperty VisibilityConditionProperty = BindableProperty.Create(
             "VisibilityCondition",
             typeof(VisibilityCondition),
             typeof(ProductBitView),
             VisibilityCondition.Always,
             BindingMode.TwoWay,
             propertyChanged: VisibilityConditionPropertyChanged);

        public ProductBitView()
        {
            this.InitializeComponent();
            // This must follow InitializeComponent, because Content exists only after the XAML is
            // loaded. Binding it to this lets the markup bind to this view's properties rather
            // than to the inherited context.
            this.Content.BindingContext = this;
            // Value is still null here, so the view starts hidden until a value is bound.
            this.UpdateVisibilityBasedOnValue();
        }

        public bool? Value
        {
            get => this.GetValue<bool?>(ValueProperty);
            set => this.SetValue(ValueProperty, value);
        }

        public string Label
        {
            get => this.GetValue<string>(LabelProperty);
            set => this.SetValue(LabelProperty, value);
        }

        public bool UseCustomIcon
        {
            get => this.GetValue<bool>(UseCustomIconProperty);
            set => this.SetValue(UseCustomIconProperty, value);
        }

        public VisibilityCondition VisibilityCondition
        {
            get => this.GetValue<VisibilityCondition>(VisibilityConditionProperty);
            set => this.SetValue(VisibilityConditionProperty, value);
        }

        /// <summary>
        /// BindableProperty needs a static callback, and the cast skips the update when the sender
        /// is not a ProductBitView.
        /// </summary>
        private static void ValuePropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            (bindable as ProductBitView)?.UpdateVisibilityBasedOnValue();
        }

        private static void VisibilityConditionPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            (bindable as ProductBitView)?.UpdateVisibilityBasedOnValue();
        }

        private void UpdateVisibilityBasedOnValue()
        {
            // The visibility condition for this template is based on whether the boolean property value
            // is true. If the 'Value' property is null then this bit should always be hidden.
            if (!Value.HasValue)
            {
                this.IsVisible = false;
                this.OnPropertyChanged(nameof(IsVisible));
                return;
            }

            // The nullable value is reduced to a plain bool (true stays true, false stays false),
            // and the condition's extension method decides whether that makes the view visible.
            var actualIsVisible = this.VisibilityCondition.ToVisibleBasedOnProperty(
                this.Value.GetValueOrDefault() == true);
            // Raise the notification only when visibility actually changes.
            if (this.IsVisible != actualIsVisible)
            {
                this.IsVisible = actualIsVisible;
                this.OnPropertyChanged(nameof(IsVisible));
            }
        }
    }
}
