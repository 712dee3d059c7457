/*
 * Defines a card control whose XAML child content goes into the ContentView bindable property,
 * because the ContentProperty attribute names that property instead of the base Content. Setting
 * that property runs a callback that puts the view into contentLayoutWrapper. The header label and
 * box view wrapper bind to the card's own header and colour properties.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using XamEffects;

using TortaTra.Mobile.PRO.Core;
using TortaTra.Mobile.PRO.Extensions;

using TortaTra.Mobile.PRO.Resources;

namespace TortaTra.Mobile.PRO.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	[ContentProperty(nameof(ContentView))]
	public partial class CardView : ContentView
	{
		public static readonly BindableProperty HeaderProperty = BindableProperty.Create( nameof( Header ), typeof( string ), typeof( CardView ), null );

		public string Header
		{
			get { return this.GetValue<string>( HeaderProperty ); }
			set { SetValue( HeaderProperty, value ); }
		}


		/// <summary>
		/// Each change runs ContentViewPropertyChanged, but the null default raises no callback.
		/// </summary>
		public static readonly BindableProperty ContentViewProperty = BindableProperty.Create( nameof( ContentView ), typeof( View ), typeof( CardView ), null, propertyChanged: ContentViewPropertyChanged );

		public View ContentView
		{
			get { return this.GetValue<View>( ContentViewProperty ); }
			set { SetValue( ContentViewProperty, value ); }
		}


		public static readonly BindableProperty BackgroundColorProperty = BindableProperty.Create( nameof( BackgroundColor ), typeof( Color ), typeof( CardView ), Color.White );

		public Color BackgroundColor
		{
			get { return this.GetValue<Color>( BackgroundColorProperty ); }
			set { SetValue( BackgroundColorProperty, value ); }
		}

		public static readonly BindableProperty BorderColorProperty = BindableProperty.Create( nameof(BorderColor), typeof(Color), typeof(CardView), Constants.UserInterface.MainBorderColor);

		public Color BorderColor
		{
			get { return this.GetValue<Color>( BorderColorProperty ); }
			set { SetValue( BorderColorProperty, value ); }
		}

		public CardView()
		{
			InitializeComponent();
			// Only these two elements take the card as their context, so supplied content keeps
			// the inherited context.
			boxViewWrapper.BindingContext = this;
			headerLabel.BindingContext = this;
		}

		private static void ContentViewPropertyChanged( BindableObject bindable, object oldValue, object newValue )
			=> ( bindable as CardView )?.UpdateContentView();

		private void UpdateContentView()
		{
			// Clearing first keeps one view at most, so reassigning ContentView replaces the old
			// view instead of stacking it.
			contentLayoutWrapper.Children.Clear();
			contentLayoutWrapper.Children.Add( ContentView );
		}
	}
}
