/*
 * A Xamarin.Forms content view that shows or hides itself based on a nullable boolean Value and
 * fills MainGrid with label rows for deviation descriptions. Setting Value or VisibilityCondition
 * recomputes IsVisible, notifies VisibilityChangedCommand when visibility flips, and swaps the
 * positive and negative description labels so only those matching Value remain. Descriptions,
 * PositiveDescription and NegativeDescription all add labels through AddDescription. It appends an
 * auto-height row per label or, given a ClassId that matches an existing label, only rewrites that
 * label's text. RemoveGridChild drops a tagged label together with the grid's last row definition.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;

using TortaTra.Mobile.PRO.Application.Models.Enums;
using TortaTra.Mobile.PRO.Business.Models;
using TortaTra.Mobile.PRO.Extensions;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TortaTra.Mobile.PRO.Views.Products
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ProductDeviationView : ContentView
    {
        /// <summary>
        /// Used as the column span of header labels, so a header stretches across both columns
        /// while value labels sit only in column index 1.
        /// </summary>
        private const int _numberOfMainGridColumns = 2;
        private const int _descriptionValueColumnIndexOfMainGrid = 1;

        /// <summary>
        /// These ClassId tags mark the labels of the positive and negative descriptions so they can
        /// be found later to update their text or remove them; labels added from Descriptions carry
        /// no tag and are never looked up again.
        /// </summary>
        private const string _positiveDescriptionHeaderClassId = "positive_description_header_class_id";
        private const string _positiveDescriptionValueClassId = "positive_description_value_class_id";
        private const string _negativeDescriptionHeaderClassId = "negative_description_header_class_id";
        private const string _negativeDescriptionValueClassId = "negative_description_value_class_id";

        /// <summary>
        /// AddDescription appends a RowDefinition before reading this, so it always names the row
        /// just added; with three rows defined, adding one gives Count 4 and index 3.
        /// </summary>
        private int _lastRowIndexOfMainGrid => this.MainGrid.RowDefinitions.Count - 1;

        /// <summary>
        /// Null hides the view outright; true or false picks which description is shown and is
        /// passed through VisibilityCondition to decide visibility.
        /// </summary>
        public bool? Value
        {
            get => this.GetValue<bool?>(ProductDeviationView.ValueProperty);
            set => SetValue(ProductDeviationView.ValueProperty, value);
        }

        /// <summary>
        /// Header has no change handler in this class.
        /// </summary>
        public string Header
        {
            get => this.GetValue<string>(ProductDeviationView.HeaderProperty);
            set => SetValue(ProductDeviationView.HeaderProperty, value);
        }

        /// <summary>
        /// Defaults to VisibilityCondition.Always; a change reruns the same refresh as a change of
        /// Value.
        /// </summary>
        public VisibilityCondition VisibilityCondition
        {
            get => this.GetValue<VisibilityCondition>(ProductDeviationView.VisibilityConditionProperty);
            set => SetValue(ProductDeviationView.VisibilityConditionProperty, value);
        }

        /// <summary>
        /// Each item becomes untagged label rows, and a null item makes AddDescription throw;
        /// assigning another collection appends its rows after the ones already in the grid.
        /// </summary>
        public IEnumerable<DeviationDescription> Descriptions
        {
            get => this.GetValue<IEnumerable<DeviationDescription>>(ProductDeviationView.DescriptionsProperty);
            set => SetValue(ProductDeviationView.DescriptionsProperty, value);
        }

        /// <summary>
        /// IsLoading and UseCustomIcon have no change handlers in this class.
        /// </summary>
        public bool IsLoading
        {
            get => this.GetValue<bool>(ProductDeviationView.IsLoadingProperty);
            set => SetValue(ProductDeviationView.IsLoadingProperty, value);
        }

        public bool UseCustomIcon
        {
            get => this.GetValue<bool>(ProductDeviationView.UseCustomIconProperty);
            set => SetValue(ProductDeviationView.UseCustomIconProperty, value);
        }

        /// <summary>
        /// Shown only while Value is true; the negative description is shown only while Value is
        /// false.
        /// </summary>
        public DeviationDescription PositiveDescription
        {
            get => this.GetValue<DeviationDescription>(ProductDeviationView.PositiveDescriptionProperty);
            set => SetValue(ProductDeviationView.PositiveDescriptionProperty, value);
        }

        public DeviationDescription NegativeDescription
        {
            get => this.GetValue<DeviationDescription>(ProductDeviationView.NegativeDescriptionProperty);
            set => SetValue(ProductDeviationView.NegativeDescriptionProperty, value);
        }

        /// <summary>
        /// Invoked with the new IsVisible value as its parameter.
        /// </summary>
        public ICommand VisibilityChangedCommand
        {
            get => this.GetValue<ICommand>(ProductDeviationView.VisibilityChangedCommandProperty);
            set => this.SetValue(ProductDeviationView.VisibilityChangedCommandProperty, value);
        }

        public ProductDeviationView()
        {
            InitializeComponent();

            // Pointing the inner content's binding context at this view lets bindings inside it
            // resolve against this view's own bindable properties, while the view itself keeps the
            // context inherited from its parent.
            this.Content.BindingContext = this;
        }

        private static void ValuePropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            (bindable as ProductDeviationView)?.UpdateVisibilityBasedOnValue();
        }
        private static void VisibilityConditionPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            (bindable as ProductDeviationView)?.UpdateVisibilityBasedOnValue();
        }
        private static void DescriptionsPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            (bindable as ProductDeviationView)?.UpdateDescriptions();
        }

        /// <summary>
        /// Covers a description that arrives after Value is already true; if Value is false or null
        /// nothing is added here, and UpdateVisibilityBasedOnValue adds it once Value turns true.
        /// </summary>
        private static void PositiveDescriptionPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var view = bindable as ProductDeviationView;

            if (view == null)
                return;

            if (view?.Value == true && view.PositiveDescription != null)
                view.AddDescription(view.PositiveDescription,
                    _positiveDescriptionHeaderClassId,
                    _positiveDescriptionValueClassId);
        }
        private static void NegativeDescriptionPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var view = bindable as ProductDeviationView;

            if (view == null)
                return;

            if (view?.Value == false && view.NegativeDescription != null)
                view.AddDescription(view.NegativeDescription,
                    _negativeDescriptionHeaderClassId,
                    _negativeDescriptionValueClassId);
        }

        /// <summary>
        /// A null or empty collection adds nothing; each item is added without ClassIds, so it
        /// always gets fresh rows.
        /// </summary>
        private void UpdateDescriptions()
        {
            if (this.Descriptions == null || !this.Descriptions.Any())
                return;

            foreach (var description in Descriptions)
                this.AddDescription(description);
        }

        /// <summary>
        /// A non-blank Header becomes a bold label spanning both columns and a non-blank Value
        /// becomes a label in column 1, each in its own new row; blank parts are skipped, so a
        /// description with both blank adds nothing. Example: Header "A" and Value "B" on a grid of
        /// 2 rows add rows 2 and 3, with the header in row 2 and the value in row 3.
        /// </summary>
        private void AddDescription(DeviationDescription description, string headerLabelClassId = null, string valueLabelClassId = null)
        {
            if (description == null)
                throw new ArgumentNullException(nameof(description));

            if (!string.IsNullOrWhiteSpace(description.Header))
            {
                Label headerLabel = null;

                // The lookup runs only when a ClassId is given and only over Label children, so an
                // existing tagged label is reused instead of adding a second row.
                if (!string.IsNullOrWhiteSpace(headerLabelClassId))
                    headerLabel = this.MainGrid.Children.OfType<Label>().FirstOrDefault(c => c.ClassId == headerLabelClassId);

                if (headerLabel != null)
                {
                    headerLabel.Text = description.Header;
                }
                else
                {
                    // The row must exist before the label is placed, because
                    // _lastRowIndexOfMainGrid is read from the row count.
                    this.MainGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

                    headerLabel = new Label
                    {
                        Text = description.Header,
                        FontAttributes = FontAttributes.Bold
                    };

                    if (!string.IsNullOrWhiteSpace(headerLabelClassId))
                        headerLabel.ClassId = headerLabelClassId;

                    Grid.SetRow(headerLabel, this._lastRowIndexOfMainGrid);
                    Grid.SetColumnSpan(headerLabel, _numberOfMainGridColumns);

                    this.MainGrid.Children.Add(headerLabel);
                }
            }

            if (!string.IsNullOrWhiteSpace(description.Value))
            {
                Label descriptionLabel = null;

                // Same reuse-or-append rule as for the header, with the value label's own ClassId.
                if (!string.IsNullOrWhiteSpace(valueLabelClassId))
                    descriptionLabel = this.MainGrid.Children.OfType<Label>().FirstOrDefault(c => c.ClassId == valueLabelClassId);

                if (descriptionLabel != null)
                {
                    descriptionLabel.Text = description.Value;
                }
                else
                {
                    this.MainGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

                    descriptionLabel = new Label
                    {
                        Text = description.Value
                    };

                    if (!string.IsNullOrWhiteSpace(valueLabelClassId))
                        descriptionLabel.ClassId = valueLabelClassId;

                    Grid.SetRow(descriptionLabel, this._lastRowIndexOfMainGrid);
                    Grid.SetColumn(descriptionLabel, _descriptionValueColumnIndexOfMainGrid);

                    this.MainGrid.Children.Add(descriptionLabel);
                }
            }
        }

        /// <summary>
        /// Recomputes visibility from Value and VisibilityCondition, then keeps only the
        /// description labels that match Value.
        /// </summary>
        private void UpdateVisibilityBasedOnValue()
        {
            // A null Value hides the view and returns early, without calling the command or
            // touching the description labels.
            if (!this.Value.HasValue)
            {
                this.IsVisible = false;
                this.OnPropertyChanged(nameof(this.IsVisible));
                return;
            }

            // Passes the current boolean to the condition to get the visibility it requires.
            var toBeSetToVisible = this.VisibilityCondition.ToVisibleBasedOnProperty(this.Value == true);

            // The command runs only when visibility actually changes, so repeating the same Value
            // does not notify again.
            if (this.IsVisible != toBeSetToVisible)
            {
                this.IsVisible = toBeSetToVisible;
                if (this.VisibilityChangedCommand != null && this.VisibilityChangedCommand.CanExecute(this.IsVisible))
                    this.VisibilityChangedCommand.Execute(this.IsVisible);
            }

            if (this.Value == true)
            {
                // The opposite description's labels are removed first, so the positive and
                // negative labels are never both present after this step.
                this.RemoveGridChild(_negativeDescriptionHeaderClassId);
                this.RemoveGridChild(_negativeDescriptionValueClassId);

                if (this.PositiveDescription != null)
                    this.AddDescription(this.PositiveDescription,
                        _positiveDescriptionHeaderClassId,
                        _positiveDescriptionValueClassId);
            }
            else
            {
                this.RemoveGridChild(_positiveDescriptionHeaderClassId);
                this.RemoveGridChild(_positiveDescriptionValueClassId);

                if (this.NegativeDescription != null)
                    this.AddDescription(this.NegativeDescription,
                        _negativeDescriptionHeaderClassId,
                        _negativeDescriptionValueClassId);
            }
        }

        /// <summary>
        /// Finds the first child of any type with this ClassId. It removes that child and then the
        /// grid's last RowDefinition, not necessarily the row the child occupied; since each tagged
        /// label added one row, the row count drops by one per removed label. If nothing matches,
        /// the grid is left unchanged.
        /// </summary>
        private void RemoveGridChild(string classId)
        {
            var existingChild = this.MainGrid.Children.FirstOrDefault(c => c.ClassId == classId);

            if (existingChild != null)
            {
                this.MainGrid.Children.Remove(existingChild);
                var lastRowDefinition = this.MainGrid.RowDefinitions.LastOrDefault();
                if (lastRowDefinition != null)
                    this.MainGrid.RowDefinitions.Remove(lastRowDefinition);
            }
        }

        /// <summary>
        /// Assigning a command runs it at once with the current IsVisible, so the consumer learns
        /// the state present at the time of assignment.
        /// </summary>
        private static void VisibilityChangedCommandPropertyChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var view = bindable as ProductDeviationView;

            if (view != null && view.VisibilityChangedCommand != null && view.VisibilityChangedCommand.CanExecute(view.IsVisible))
                view.VisibilityChangedCommand.Execute(view.IsVisible);
        }

        /// <summary>
        /// The default is null and the change handler does not run for it, so the view keeps its
        /// default visibility until Value is first set.
        /// </summary>
        public static readonly BindableProperty ValueProperty = BindableProperty.Create(
            nameof(Value),
            typeof(bool?),
            typeof(ProductDeviationView),
            null,
            BindingMode.OneWay,
            null,
            propertyChanged: ValuePropertyChanged);

        public static readonly BindableProperty HeaderProperty = BindableProperty.Create(
            nameof(Header),
            typeof(string),
            typeof(ProductDeviationView),
            string.Empty,
            BindingMode.OneWay);

        public static readonly BindableProperty VisibilityConditionProperty = BindableProperty.Create(nameof(VisibilityCondition), typeof(VisibilityCondition), typeof(ProductDeviationView), VisibilityCondition.Always, BindingMode.OneWay, propertyChanged: VisibilityConditionPropertyChanged);

        public static readonly BindableProperty DescriptionsProperty = BindableProperty.Create(nameof(Descriptions), typeof(IEnumerable<DeviationDescription>), typeof(ProductDeviationView), null, BindingMode.OneWay, propertyChanged: DescriptionsPropertyChanged);

        public static readonly BindableProperty IsLoadingProperty = BindableProperty.Create(
            nameof(IsLoading),
            typeof(bool),
            typeof(ProductDeviationView),
            false,
            BindingMode.OneWay);

        public static readonly BindableProperty UseCustomIconProperty = BindableProperty.Create(
            nameof(UseCustomIcon),
            typeof(bool),
            typeof(ProductDeviationView),
            default(bool),
            BindingMode.OneWay);

        /// <summary>
        /// The positional arguments are a null default, one-way binding, no validation callback,
        /// and then the change handler.
        /// </summary>
        public static readonly BindableProperty PositiveDescriptionProperty = BindableProperty.Create(
            nameof(PositiveDescription),
            typeof(DeviationDescription),
            typeof(ProductDeviationView),
            null, BindingMode.OneWay, null, PositiveDescriptionPropertyChanged);

        public static readonly BindableProperty NegativeDescriptionProperty = BindableProperty.Create(
            nameof(NegativeDescription),
            typeof(DeviationDescription),
            typeof(ProductDeviationView),
            null, BindingMode.OneWay, null, NegativeDescriptionPropertyChanged);

        public static readonly BindableProperty VisibilityChangedCommandProperty = BindableProperty.Create(
            nameof(VisibilityChangedCommand),
            typeof(ICommand),
            typeof(ProductDeviationView),
            null,
            BindingMode.OneWay,
            propertyChanged: VisibilityChangedCommandPropertyChanged);
    }
}
