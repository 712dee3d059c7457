/*
 * Xamarin.Forms list cell that shows one delivery company entry for a product and opens the
 * project feedback page when its feedback command runs. Three bindable properties receive the
 * delivery company, the product and a flag from the list's bindings. The constructor resolves the
 * navigation service, wires the command to the navigation handler and binds the inner grid to the
 * cell itself. When the command runs, the handler copies the current property values into a
 * ProjectFeedbackParameter and navigates.
 */
namespace TortaTra.Mobile.PRO.Cells
{
    using System.Threading.Tasks;
    using System.Windows.Input;

    using TortaTra.Mobile.PRO.Business.Models;
    using TortaTra.Mobile.PRO.Cells.Base;
    using TortaTra.Mobile.PRO.Commands;
    using TortaTra.Mobile.PRO.DependencyResolution;
    using TortaTra.Mobile.PRO.Entities;
    using TortaTra.Mobile.PRO.Extensions;
    using TortaTra.Mobile.PRO.Services;
    using TortaTra.Mobile.PRO.ViewModels.Projects;

    using global::PRO.NavigationParameters;

    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;

    /// <summary>
    /// DeliveryCompanyCell.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DeliveryCompanyCell : ExtendedViewCell
    {
        #region Member

        /// <summary>
        /// Resolved once in the constructor and reused by every run of the feedback command for
        /// this cell.
        /// </summary>
        private readonly INavigationService _navigationService;

        /// <summary>
        /// OneWay with a null default, so the value flows only from the list's binding source into
        /// the cell and stays null until that binding supplies one.
        /// </summary>
        public static readonly BindableProperty ProductDeliveryCompanyProperty = BindableProperty.Create(
            "ProductDeliveryCompany",
            typeof(ProductDeliveryCompany),
            typeof(DeliveryCompanyCell),
            null,
            BindingMode.OneWay);

        #endregion Member

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="DeliveryCompanyCell"/> class.
        /// </summary>
        public DeliveryCompanyCell()
        {
            // Must run before MainGrid is used below, because the XAML loader creates MainGrid;
            // without it the grid reference would still be null.
            this.InitializeComponent();

            this._navigationService = DependencyResolver.Resolve<INavigationService>();

            this.FeedbackCommand = new AsyncCommand(this.NavigateToProjectFeedbackAsync);

            // Points the grid's bindings at the cell's own properties, such as FeedbackCommand,
            // while the cell's BindingContext stays the list item that feeds the bindable
            // properties.
            this.MainGrid.BindingContext = this;
        }

        public static readonly BindableProperty ProductProperty = BindableProperty.Create(
            "Product",
            typeof(MessagedObservableProduct),
            typeof(DeliveryCompanyCell),
            null,
            BindingMode.OneWay);

        /// <summary>
        /// Defaults to false when no binding sets it.
        /// </summary>
        public static readonly BindableProperty ProjectContainsProductProperty = BindableProperty.Create(
            "ProjectContainsProduct",
            typeof(bool),
            typeof(DeliveryCompanyCell),
            false,
            BindingMode.OneWay);
        /// <summary>
        /// Gets or sets the product delivery company.
        /// </summary>
        /// <value>
        /// The product delivery company.
        /// </value>
        public ProductDeliveryCompany ProductDeliveryCompany
        {
            get => this.GetValue<ProductDeliveryCompany>(ProductDeliveryCompanyProperty);
            set => this.SetValue(ProductDeliveryCompanyProperty, value);
        }

        /// <summary>
        /// Gets the feedback command.
        /// </summary>
        /// <value>
        /// The feedback command.
        /// </value>
        public ICommand FeedbackCommand { get; set; }

        public MessagedObservableProduct Product
        {
            get => this.GetValue<MessagedObservableProduct>(ProductProperty);
            set => this.SetValue(ProductProperty, value);
        }

        public bool ProjectContainsProduct
        {
            get => this.GetValue<bool>(ProjectContainsProductProperty);
            set => this.SetValue(ProjectContainsProductProperty, value);
        }

        #endregion Constructor

        /// <summary>
        /// Navigates to project feedback asynchronous.
        /// </summary>
        private async Task NavigateToProjectFeedbackAsync()
        {
            // Values are read when the command runs, not when the cell is built, so recycled cells
            // pass their current item; ProductDeliveryCompany must be set or reading ProjectName
            // throws a NullReferenceException.
            ProjectFeedbackParameter param = new ProjectFeedbackParameter()
            {
                Project = new ProjectMainInfo()
                {
                    Name = this.ProductDeliveryCompany.ProjectName,
                    Id = this.ProductDeliveryCompany.ProjectId,
                    ProjectIds = this.ProductDeliveryCompany.ProjectIds,
                },
                Product = this.Product,
                ProjectContainsProduct = this.ProjectContainsProduct
            };

            // Awaited, so the command's task finishes only after the navigation call completes.
            await this._navigationService.NavigateToAsync<ProjectFeedbackViewModel, ProjectFeedbackParameter>(param, false);
        }
    }
}
