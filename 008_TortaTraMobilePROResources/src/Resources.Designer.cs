namespace TortaTra.Mobile.PRO.Resources {
    
    
    // Strongly typed access to the strings of Resources.resx, in the shape that
    // StronglyTypedResourceBuilder gives. To add a string, add it to Resources.resx
    // (and its translation to Resources.nb-NO.resx) and a property here.
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal Resources() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("TortaTra.Mobile.PRO.Resources.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Overrides the current thread's CurrentUICulture property for all
        ///   resource lookups using this strongly typed resource class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to About.
        /// </summary>
        public static string About {
            get {
                return ResourceManager.GetString("About", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to About Tortatra.
        /// </summary>
        public static string AboutTortatra {
            get {
                return ResourceManager.GetString("AboutTortatra", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Account.
        /// </summary>
        public static string Account {
            get {
                return ResourceManager.GetString("Account", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Account details.
        /// </summary>
        public static string AccountDetails {
            get {
                return ResourceManager.GetString("AccountDetails", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Add.
        /// </summary>
        public static string Add {
            get {
                return ResourceManager.GetString("Add", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Add a new product.
        /// </summary>
        public static string AddANewProduct {
            get {
                return ResourceManager.GetString("AddANewProduct", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Add from gallery.
        /// </summary>
        public static string AddFromGallery {
            get {
                return ResourceManager.GetString("AddFromGallery", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Add image.
        /// </summary>
        public static string AddImage {
            get {
                return ResourceManager.GetString("AddImage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Add new picture.
        /// </summary>
        public static string AddNewPicture {
            get {
                return ResourceManager.GetString("AddNewPicture", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Add picture.
        /// </summary>
        public static string AddPicture {
            get {
                return ResourceManager.GetString("AddPicture", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Add product.
        /// </summary>
        public static string AddProduct {
            get {
                return ResourceManager.GetString("AddProduct", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Add products.
        /// </summary>
        public static string AddProducts {
            get {
                return ResourceManager.GetString("AddProducts", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Address.
        /// </summary>
        public static string Address {
            get {
                return ResourceManager.GetString("Address", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Add to project.
        /// </summary>
        public static string AddToProject {
            get {
                return ResourceManager.GetString("AddToProject", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to All rights reserved.
        /// </summary>
        public static string AllRightsReserved {
            get {
                return ResourceManager.GetString("AllRightsReserved", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Assembly instructions.
        /// </summary>
        public static string AssemblyInstructionDescription {
            get {
                return ResourceManager.GetString("AssemblyInstructionDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Assembly instructions.
        /// </summary>
        public static string AssemblyInstructions {
            get {
                return ResourceManager.GetString("AssemblyInstructions", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to From A to Z.
        /// </summary>
        public static string AtoZSort {
            get {
                return ResourceManager.GetString("AtoZSort", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Back.
        /// </summary>
        public static string Back {
            get {
                return ResourceManager.GetString("Back", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Call.
        /// </summary>
        public static string Call {
            get {
                return ResourceManager.GetString("Call", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cancel.
        /// </summary>
        public static string Cancel {
            get {
                return ResourceManager.GetString("Cancel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Change.
        /// </summary>
        public static string Change {
            get {
                return ResourceManager.GetString("Change", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Check.
        /// </summary>
        public static string Check {
            get {
                return ResourceManager.GetString("Check", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Check product.
        /// </summary>
        public static string CheckProduct {
            get {
                return ResourceManager.GetString("CheckProduct", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The checked product was added to the project.
        /// </summary>
        public static string CheckProductAddedToProject {
            get {
                return ResourceManager.GetString("CheckProductAddedToProject", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Chemicals.
        /// </summary>
        public static string ChemicalFilter {
            get {
                return ResourceManager.GetString("ChemicalFilter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to City.
        /// </summary>
        public static string City {
            get {
                return ResourceManager.GetString("City", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Clear all.
        /// </summary>
        public static string ClearAll {
            get {
                return ResourceManager.GetString("ClearAll", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No companies found.
        /// </summary>
        public static string CompaniesNotFound {
            get {
                return ResourceManager.GetString("CompaniesNotFound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Company name.
        /// </summary>
        public static string CompanyName {
            get {
                return ResourceManager.GetString("CompanyName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Confirmation.
        /// </summary>
        public static string Confirmation {
            get {
                return ResourceManager.GetString("Confirmation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Do you want to delete the picture?.
        /// </summary>
        public static string ConfirmImageDeletion {
            get {
                return ResourceManager.GetString("ConfirmImageDeletion", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Do you really want to remove the product from the project?.
        /// </summary>
        public static string ConfirmProductRemovalFromProject {
            get {
                return ResourceManager.GetString("ConfirmProductRemovalFromProject", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Contact email.
        /// </summary>
        public static string ContactEmail {
            get {
                return ResourceManager.GetString("ContactEmail", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Contact name.
        /// </summary>
        public static string ContactName {
            get {
                return ResourceManager.GetString("ContactName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Contact person.
        /// </summary>
        public static string ContactPerson {
            get {
                return ResourceManager.GetString("ContactPerson", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Contact number.
        /// </summary>
        public static string ContactPhoneNumber {
            get {
                return ResourceManager.GetString("ContactPhoneNumber", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Create.
        /// </summary>
        public static string Create {
            get {
                return ResourceManager.GetString("Create", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Current project.
        /// </summary>
        public static string CurrentProject {
            get {
                return ResourceManager.GetString("CurrentProject", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Newest.
        /// </summary>
        public static string DateNewest {
            get {
                return ResourceManager.GetString("DateNewest", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Oldest.
        /// </summary>
        public static string DateOldest {
            get {
                return ResourceManager.GetString("DateOldest", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Dealer.
        /// </summary>
        public static string Dealer {
            get {
                return ResourceManager.GetString("Dealer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Delete.
        /// </summary>
        public static string Delete {
            get {
                return ResourceManager.GetString("Delete", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Delivery date.
        /// </summary>
        public static string DeliveryDateLabel {
            get {
                return ResourceManager.GetString("DeliveryDateLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Delivery subprojects.
        /// </summary>
        public static string DeliverySubprojects {
            get {
                return ResourceManager.GetString("DeliverySubprojects", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Description.
        /// </summary>
        public static string Description {
            get {
                return ResourceManager.GetString("Description", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Documents.
        /// </summary>
        public static string Documents {
            get {
                return ResourceManager.GetString("Documents", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to DoP.
        /// </summary>
        public static string DoP {
            get {
                return ResourceManager.GetString("DoP", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to A project with this ID already exists.
        /// </summary>
        public static string DuplicatedProjectIdError {
            get {
                return ResourceManager.GetString("DuplicatedProjectIdError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Eco label.
        /// </summary>
        public static string EcoLabel {
            get {
                return ResourceManager.GetString("EcoLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Eco label.
        /// </summary>
        public static string EcoLabelDescription {
            get {
                return ResourceManager.GetString("EcoLabelDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Email.
        /// </summary>
        public static string Email {
            get {
                return ResourceManager.GetString("Email", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The email address is invalid.
        /// </summary>
        public static string EmailAddressIsInvalid {
            get {
                return ResourceManager.GetString("EmailAddressIsInvalid", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The email was sent successfully.
        /// </summary>
        public static string EmailSentSuccessfully {
            get {
                return ResourceManager.GetString("EmailSentSuccessfully", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to An error occurred while deleting your picture, please try again.
        /// </summary>
        public static string ErrorOccuredWhileDeletingPicturePleaseTryAgain {
            get {
                return ResourceManager.GetString("ErrorOccuredWhileDeletingPicturePleaseTryAgain", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to An error occurred while removing the product, please try again.
        /// </summary>
        public static string ErrorOccuredWhileRemovingProductPleaseTryAgain {
            get {
                return ResourceManager.GetString("ErrorOccuredWhileRemovingProductPleaseTryAgain", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to An error occurred while sending the product request, please try again.
        /// </summary>
        public static string ErrorOccuredWhileSendingProductRequestPleaseTryAgain {
            get {
                return ResourceManager.GetString("ErrorOccuredWhileSendingProductRequestPleaseTryAgain", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to An error occurred while updating your picture, please try again.
        /// </summary>
        public static string ErrorOccuredWhileUpdatingPicturePleaseTryAgain {
            get {
                return ResourceManager.GetString("ErrorOccuredWhileUpdatingPicturePleaseTryAgain", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to An error occurred😕.
        /// </summary>
        public static string ErrorOccurred {
            get {
                return ResourceManager.GetString("ErrorOccurred", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Expired.
        /// </summary>
        public static string ExpiredProduct {
            get {
                return ResourceManager.GetString("ExpiredProduct", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Favourite companies.
        /// </summary>
        public static string FavoriteCompanies {
            get {
                return ResourceManager.GetString("FavoriteCompanies", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Favourites.
        /// </summary>
        public static string Favorites {
            get {
                return ResourceManager.GetString("Favorites", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Feedback.
        /// </summary>
        public static string Feedback {
            get {
                return ResourceManager.GetString("Feedback", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Client.
        /// </summary>
        public static string FeedbackEmailBodyClient {
            get {
                return ResourceManager.GetString("FeedbackEmailBodyClient", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Please add the product to the project or let me know where it is used..
        /// </summary>
        public static string FeedbackEmailBodyFooter {
            get {
                return ResourceManager.GetString("FeedbackEmailBodyFooter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to GTIN.
        /// </summary>
        public static string FeedbackEmailBodyGTIN {
            get {
                return ResourceManager.GetString("FeedbackEmailBodyGTIN", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to NOBB number.
        /// </summary>
        public static string FeedbackEmailBodyNobbnr {
            get {
                return ResourceManager.GetString("FeedbackEmailBodyNobbnr", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Project ID.
        /// </summary>
        public static string FeedbackEmailBodyProjectId {
            get {
                return ResourceManager.GetString("FeedbackEmailBodyProjectId", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Project name.
        /// </summary>
        public static string FeedbackEmailBodyProjectName {
            get {
                return ResourceManager.GetString("FeedbackEmailBodyProjectName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Supplier.
        /// </summary>
        public static string FeedbackEmailBodySupplier {
            get {
                return ResourceManager.GetString("FeedbackEmailBodySupplier", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Feedback.
        /// </summary>
        public static string FeedbackEmailBodyText {
            get {
                return ResourceManager.GetString("FeedbackEmailBodyText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Feedback on the product.
        /// </summary>
        public static string FeedbackEmailBodyTitleForFoundProduct {
            get {
                return ResourceManager.GetString("FeedbackEmailBodyTitleForFoundProduct", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The product was not found in the project {project_name_placeholder}.
        /// </summary>
        public static string FeedbackEmailBodyTitleForNotFoundProduct {
            get {
                return ResourceManager.GetString("FeedbackEmailBodyTitleForNotFoundProduct", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Feedback on {product_name_placeholder}.
        /// </summary>
        public static string FeedbackEmailSubjectBody {
            get {
                return ResourceManager.GetString("FeedbackEmailSubjectBody", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Filters.
        /// </summary>
        public static string Filters {
            get {
                return ResourceManager.GetString("Filters", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Find product.
        /// </summary>
        public static string FindProduct {
            get {
                return ResourceManager.GetString("FindProduct", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to This version of the app is no longer supported. Please update the app to continue..
        /// </summary>
        public static string ForceUpdatePageText {
            get {
                return ResourceManager.GetString("ForceUpdatePageText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Update required.
        /// </summary>
        public static string ForceUpdatePageTitle {
            get {
                return ResourceManager.GetString("ForceUpdatePageTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Found in project.
        /// </summary>
        public static string FoundInProject {
            get {
                return ResourceManager.GetString("FoundInProject", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to From.
        /// </summary>
        public static string From {
            get {
                return ResourceManager.GetString("From", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to From invited.
        /// </summary>
        public static string FromInvited {
            get {
                return ResourceManager.GetString("FromInvited", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to GDPR.
        /// </summary>
        public static string GDPR {
            get {
                return ResourceManager.GetString("GDPR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to GDPR user consents.
        /// </summary>
        public static string GDPRUserConsents {
            get {
                return ResourceManager.GetString("GDPRUserConsents", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to General.
        /// </summary>
        public static string General {
            get {
                return ResourceManager.GetString("General", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to DoP declaration exists.
        /// </summary>
        public static string GreenDopDescription {
            get {
                return ResourceManager.GetString("GreenDopDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to GTIN number.
        /// </summary>
        public static string GTINNumber {
            get {
                return ResourceManager.GetString("GTINNumber", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Help.
        /// </summary>
        public static string Help {
            get {
                return ResourceManager.GetString("Help", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Home.
        /// </summary>
        public static string Home {
            get {
                return ResourceManager.GetString("Home", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to I agree.
        /// </summary>
        public static string IAgree {
            get {
                return ResourceManager.GetString("IAgree", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The picture has been added.
        /// </summary>
        public static string ImageAddedSuccessfully {
            get {
                return ResourceManager.GetString("ImageAddedSuccessfully", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Picture title.
        /// </summary>
        public static string ImageTitle {
            get {
                return ResourceManager.GetString("ImageTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Incorrect from and to dates.
        /// </summary>
        public static string IncorrectFromToDates {
            get {
                return ResourceManager.GetString("IncorrectFromToDates", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Incorrect input.
        /// </summary>
        public static string IncorrectInput {
            get {
                return ResourceManager.GetString("IncorrectInput", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Info.
        /// </summary>
        public static string Info {
            get {
                return ResourceManager.GetString("Info", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Invalid barcode format.
        /// </summary>
        public static string InvalidBarcodeFormatPage {
            get {
                return ResourceManager.GetString("InvalidBarcodeFormatPage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Please try to scan a new one.
        /// </summary>
        public static string InvalidBarcodeFormatPageMessage {
            get {
                return ResourceManager.GetString("InvalidBarcodeFormatPageMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Invalid postal code.
        /// </summary>
        public static string InvalidPostalCodeFormat {
            get {
                return ResourceManager.GetString("InvalidPostalCodeFormat", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Invite.
        /// </summary>
        public static string Invite {
            get {
                return ResourceManager.GetString("Invite", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Invited company overview.
        /// </summary>
        public static string InvitedCompanyOverview {
            get {
                return ResourceManager.GetString("InvitedCompanyOverview", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Label.
        /// </summary>
        public static string LabelImage {
            get {
                return ResourceManager.GetString("LabelImage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Language.
        /// </summary>
        public static string Language {
            get {
                return ResourceManager.GetString("Language", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to List.
        /// </summary>
        public static string List {
            get {
                return ResourceManager.GetString("List", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Location.
        /// </summary>
        public static string Location {
            get {
                return ResourceManager.GetString("Location", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Log in.
        /// </summary>
        public static string Login {
            get {
                return ResourceManager.GetString("Login", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Log out.
        /// </summary>
        public static string Logout {
            get {
                return ResourceManager.GetString("Logout", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Main page.
        /// </summary>
        public static string MainPage {
            get {
                return ResourceManager.GetString("MainPage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Manufacturer.
        /// </summary>
        public static string Manufacturer {
            get {
                return ResourceManager.GetString("Manufacturer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Manufacturer's product number.
        /// </summary>
        public static string ManufacturerProductNumber {
            get {
                return ResourceManager.GetString("ManufacturerProductNumber", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Map.
        /// </summary>
        public static string Map {
            get {
                return ResourceManager.GetString("Map", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Message.
        /// </summary>
        public static string Message {
            get {
                return ResourceManager.GetString("Message", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to More.
        /// </summary>
        public static string More {
            get {
                return ResourceManager.GetString("More", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Name.
        /// </summary>
        public static string Name {
            get {
                return ResourceManager.GetString("Name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Name A to Z.
        /// </summary>
        public static string NameAtoZ {
            get {
                return ResourceManager.GetString("NameAtoZ", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Name Z to A.
        /// </summary>
        public static string NameZtoA {
            get {
                return ResourceManager.GetString("NameZtoA", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No safety data sheet exists.
        /// </summary>
        public static string NegativeSdsDescription {
            get {
                return ResourceManager.GetString("NegativeSdsDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to New check.
        /// </summary>
        public static string NewCheck {
            get {
                return ResourceManager.GetString("NewCheck", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No access.
        /// </summary>
        public static string NoAccess {
            get {
                return ResourceManager.GetString("NoAccess", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to NOBB no..
        /// </summary>
        public static string Nobbnr {
            get {
                return ResourceManager.GetString("Nobbnr", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No dealers available.
        /// </summary>
        public static string NoDealersAvailable {
            get {
                return ResourceManager.GetString("NoDealersAvailable", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to There are no delivery companies available.
        /// </summary>
        public static string NoDeliveryCompaniesAvailable {
            get {
                return ResourceManager.GetString("NoDeliveryCompaniesAvailable", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No documents available.
        /// </summary>
        public static string NoDocumentsAvailable {
            get {
                return ResourceManager.GetString("NoDocumentsAvailable", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to There are no locations available in the list.
        /// </summary>
        public static string NoLocationsAvailable {
            get {
                return ResourceManager.GetString("NoLocationsAvailable", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No manufacturer data available.
        /// </summary>
        public static string NoManufacturerDataAvailable {
            get {
                return ResourceManager.GetString("NoManufacturerDataAvailable", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No pictures available.
        /// </summary>
        public static string NoPicturesAvailable {
            get {
                return ResourceManager.GetString("NoPicturesAvailable", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No products available.
        /// </summary>
        public static string NoProductsAvailable {
            get {
                return ResourceManager.GetString("NoProductsAvailable", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No products found for your search.
        /// </summary>
        public static string NoProductsFoundForYourSearch {
            get {
                return ResourceManager.GetString("NoProductsFoundForYourSearch", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No projects available.
        /// </summary>
        public static string NoProjectsAvailable {
            get {
                return ResourceManager.GetString("NoProjectsAvailable", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No projects found for your search.
        /// </summary>
        public static string NoProjectsFoundForYourSearch {
            get {
                return ResourceManager.GetString("NoProjectsFoundForYourSearch", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to There are no subcontractors available.
        /// </summary>
        public static string NoSubContractorsAvailable {
            get {
                return ResourceManager.GetString("NoSubContractorsAvailable", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No subprojects available.
        /// </summary>
        public static string NoSubProjectsAvailable {
            get {
                return ResourceManager.GetString("NoSubProjectsAvailable", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Not found in project.
        /// </summary>
        public static string NotFoundInProject {
            get {
                return ResourceManager.GetString("NotFoundInProject", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Not now.
        /// </summary>
        public static string NotNowButton {
            get {
                return ResourceManager.GetString("NotNowButton", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to OK.
        /// </summary>
        public static string OK {
            get {
                return ResourceManager.GetString("OK", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Other.
        /// </summary>
        public static string Other {
            get {
                return ResourceManager.GetString("Other", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Mobile.
        /// </summary>
        public static string PhoneNumber {
            get {
                return ResourceManager.GetString("PhoneNumber", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Picture.
        /// </summary>
        public static string Picture {
            get {
                return ResourceManager.GetString("Picture", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Picture overview.
        /// </summary>
        public static string PictureOverview {
            get {
                return ResourceManager.GetString("PictureOverview", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The picture has been removed.
        /// </summary>
        public static string PictureRemovedSuccessfully {
            get {
                return ResourceManager.GetString("PictureRemovedSuccessfully", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Pictures.
        /// </summary>
        public static string Pictures {
            get {
                return ResourceManager.GetString("Pictures", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The picture has been updated.
        /// </summary>
        public static string PictureUpdatedSuccessfully {
            get {
                return ResourceManager.GetString("PictureUpdatedSuccessfully", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Safety data sheet exists..
        /// </summary>
        public static string PositiveSdsDescription {
            get {
                return ResourceManager.GetString("PositiveSdsDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Postal code.
        /// </summary>
        public static string Postal {
            get {
                return ResourceManager.GetString("Postal", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Privacy.
        /// </summary>
        public static string Privacy {
            get {
                return ResourceManager.GetString("Privacy", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Privacy Policy.
        /// </summary>
        public static string PrivacyPolicy {
            get {
                return ResourceManager.GetString("PrivacyPolicy", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to &lt;html&gt;&lt;body&gt;&lt;h2&gt;Privacy Policy&lt;/h2&gt;&lt;p&gt;Your privacy is important to us. We process your personally identifiable information only to provide the services of this app, and you have the right to view, correct and delete it.&lt;/p&gt;&lt;/body&gt;&lt;/html&gt;.
        /// </summary>
        public static string PrivacyPolicyText {
            get {
                return ResourceManager.GetString("PrivacyPolicyText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Product image.
        /// </summary>
        public static string ProductImage {
            get {
                return ResourceManager.GetString("ProductImage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Product name.
        /// </summary>
        public static string ProductName {
            get {
                return ResourceManager.GetString("ProductName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Product not found in the project.
        /// </summary>
        public static string ProductNotFound {
            get {
                return ResourceManager.GetString("ProductNotFound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Product overview.
        /// </summary>
        public static string ProductOverview {
            get {
                return ResourceManager.GetString("ProductOverview", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The product has been removed.
        /// </summary>
        public static string ProductRemovedSuccessfully {
            get {
                return ResourceManager.GetString("ProductRemovedSuccessfully", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Product request form.
        /// </summary>
        public static string ProductRequestFormTitle {
            get {
                return ResourceManager.GetString("ProductRequestFormTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Products.
        /// </summary>
        public static string Products {
            get {
                return ResourceManager.GetString("Products", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The products were added to the project.
        /// </summary>
        public static string ProductsAddedSuccessfully {
            get {
                return ResourceManager.GetString("ProductsAddedSuccessfully", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Selected products.
        /// </summary>
        public static string ProductsSelected {
            get {
                return ResourceManager.GetString("ProductsSelected", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Product status.
        /// </summary>
        public static string ProductStatus {
            get {
                return ResourceManager.GetString("ProductStatus", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Project.
        /// </summary>
        public static string Project {
            get {
                return ResourceManager.GetString("Project", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Create project.
        /// </summary>
        public static string ProjectCreate {
            get {
                return ResourceManager.GetString("ProjectCreate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The project has been created.
        /// </summary>
        public static string ProjectCreatedSuccessfully {
            get {
                return ResourceManager.GetString("ProjectCreatedSuccessfully", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Project ID.
        /// </summary>
        public static string ProjectID {
            get {
                return ResourceManager.GetString("ProjectID", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Project name.
        /// </summary>
        public static string ProjectName {
            get {
                return ResourceManager.GetString("ProjectName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Project overview.
        /// </summary>
        public static string ProjectOverview {
            get {
                return ResourceManager.GetString("ProjectOverview", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Projects.
        /// </summary>
        public static string Projects {
            get {
                return ResourceManager.GetString("Projects", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to A project with this ID already exists.
        /// </summary>
        public static string ProjectWithThisIdAlreadyExist {
            get {
                return ResourceManager.GetString("ProjectWithThisIdAlreadyExist", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to A new version of the app is available. Do you want to update now?.
        /// </summary>
        public static string RecommendUpdatePageText {
            get {
                return ResourceManager.GetString("RecommendUpdatePageText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Update available.
        /// </summary>
        public static string RecommendUpdatePageTitle {
            get {
                return ResourceManager.GetString("RecommendUpdatePageTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No DoP declaration exists.
        /// </summary>
        public static string RedDopDescription {
            get {
                return ResourceManager.GetString("RedDopDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to (*) are required fields.
        /// </summary>
        public static string RequiredWithStar {
            get {
                return ResourceManager.GetString("RequiredWithStar", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Responsible email.
        /// </summary>
        public static string ResponsibleEmail {
            get {
                return ResourceManager.GetString("ResponsibleEmail", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Responsible mobile.
        /// </summary>
        public static string ResponsibleMobile {
            get {
                return ResourceManager.GetString("ResponsibleMobile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Responsible name.
        /// </summary>
        public static string ResponsibleName {
            get {
                return ResourceManager.GetString("ResponsibleName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Saving.
        /// </summary>
        public static string Saving {
            get {
                return ResourceManager.GetString("Saving", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Saving picture.
        /// </summary>
        public static string SavingPicture {
            get {
                return ResourceManager.GetString("SavingPicture", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Creating project.
        /// </summary>
        public static string SavingProject {
            get {
                return ResourceManager.GetString("SavingProject", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Scan.
        /// </summary>
        public static string Scan {
            get {
                return ResourceManager.GetString("Scan", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Point the camera at the barcode.
        /// </summary>
        public static string ScanCameraTopTitle {
            get {
                return ResourceManager.GetString("ScanCameraTopTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Scan GTIN code.
        /// </summary>
        public static string ScanGTINCode {
            get {
                return ResourceManager.GetString("ScanGTINCode", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Scan a GTIN code to search for a product.
        /// </summary>
        public static string ScanGTINCodeToSearchProduct {
            get {
                return ResourceManager.GetString("ScanGTINCodeToSearchProduct", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Scanned product not found.
        /// </summary>
        public static string ScannedProductNotFound {
            get {
                return ResourceManager.GetString("ScannedProductNotFound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Safety data sheet.
        /// </summary>
        public static string SDS {
            get {
                return ResourceManager.GetString("SDS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Search.
        /// </summary>
        public static string Search {
            get {
                return ResourceManager.GetString("Search", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Search by name.
        /// </summary>
        public static string SearchByName {
            get {
                return ResourceManager.GetString("SearchByName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Search by product name.
        /// </summary>
        public static string SearchByProductName {
            get {
                return ResourceManager.GetString("SearchByProductName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Search for project.
        /// </summary>
        public static string SearchForProject {
            get {
                return ResourceManager.GetString("SearchForProject", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Searching for products ....
        /// </summary>
        public static string SearchingForProduct {
            get {
                return ResourceManager.GetString("SearchingForProduct", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Searching for products.....
        /// </summary>
        public static string SearchingProducts {
            get {
                return ResourceManager.GetString("SearchingProducts", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Search products.
        /// </summary>
        public static string SearchProducts {
            get {
                return ResourceManager.GetString("SearchProducts", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select.
        /// </summary>
        public static string Select {
            get {
                return ResourceManager.GetString("Select", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select products.
        /// </summary>
        public static string SelectProducts {
            get {
                return ResourceManager.GetString("SelectProducts", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select project.
        /// </summary>
        public static string SelectProject {
            get {
                return ResourceManager.GetString("SelectProject", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Send.
        /// </summary>
        public static string Send {
            get {
                return ResourceManager.GetString("Send", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Send feedback.
        /// </summary>
        public static string SendFeedback {
            get {
                return ResourceManager.GetString("SendFeedback", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Send feedback to the project.
        /// </summary>
        public static string SendFeedbackToProject {
            get {
                return ResourceManager.GetString("SendFeedbackToProject", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Sending the email.
        /// </summary>
        public static string SendingEmail {
            get {
                return ResourceManager.GetString("SendingEmail", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Sending product request.
        /// </summary>
        public static string SendingProductRequest {
            get {
                return ResourceManager.GetString("SendingProductRequest", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Send email.
        /// </summary>
        public static string SendMail {
            get {
                return ResourceManager.GetString("SendMail", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Send product request.
        /// </summary>
        public static string SendProductRequest {
            get {
                return ResourceManager.GetString("SendProductRequest", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Send request.
        /// </summary>
        public static string SendRequest {
            get {
                return ResourceManager.GetString("SendRequest", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Settings.
        /// </summary>
        public static string Settings {
            get {
                return ResourceManager.GetString("Settings", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Products, documents and projects.
        /// </summary>
        public static string SloganLine1 {
            get {
                return ResourceManager.GetString("SloganLine1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to in one place.
        /// </summary>
        public static string SloganLine2 {
            get {
                return ResourceManager.GetString("SloganLine2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Something went wrong while adding the picture, please try again.
        /// </summary>
        public static string SomethingHappenedWhileAddingImage {
            get {
                return ResourceManager.GetString("SomethingHappenedWhileAddingImage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Sort by.
        /// </summary>
        public static string SortBy {
            get {
                return ResourceManager.GetString("SortBy", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Sort by name.
        /// </summary>
        public static string SortByName {
            get {
                return ResourceManager.GetString("SortByName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Subcontractors.
        /// </summary>
        public static string SubContractors {
            get {
                return ResourceManager.GetString("SubContractors", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Subject.
        /// </summary>
        public static string Subject {
            get {
                return ResourceManager.GetString("Subject", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Create subproject.
        /// </summary>
        public static string SubProjectCreate {
            get {
                return ResourceManager.GetString("SubProjectCreate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Subprojects.
        /// </summary>
        public static string SubProjects {
            get {
                return ResourceManager.GetString("SubProjects", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Success.
        /// </summary>
        public static string Success {
            get {
                return ResourceManager.GetString("Success", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Picture added successfully.
        /// </summary>
        public static string SuccessfullyAddedPicture {
            get {
                return ResourceManager.GetString("SuccessfullyAddedPicture", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Successfully added to favourites.
        /// </summary>
        public static string SuccessfullyAddedToFavorite {
            get {
                return ResourceManager.GetString("SuccessfullyAddedToFavorite", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Successfully removed from favourites.
        /// </summary>
        public static string SuccessfullyRemovedFromFavorite {
            get {
                return ResourceManager.GetString("SuccessfullyRemovedFromFavorite", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The product request has been sent to the user(s) who have this project in the local project database.
        /// </summary>
        public static string SuccessfullySentProductRequest {
            get {
                return ResourceManager.GetString("SuccessfullySentProductRequest", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Take a picture.
        /// </summary>
        public static string TakeAPicture {
            get {
                return ResourceManager.GetString("TakeAPicture", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to This document is not available.
        /// </summary>
        public static string ThisDocumentIsNotAvailable {
            get {
                return ResourceManager.GetString("ThisDocumentIsNotAvailable", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to This picture is not available.
        /// </summary>
        public static string ThisImageIsNotAvailable {
            get {
                return ResourceManager.GetString("ThisImageIsNotAvailable", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to This product is already selected.
        /// </summary>
        public static string ThisProductIsAlreadySelected {
            get {
                return ResourceManager.GetString("ThisProductIsAlreadySelected", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to This user does not have a subscription for this application.
        /// </summary>
        public static string ThisUserDoesNotHaveSubscriptionForThisApplication {
            get {
                return ResourceManager.GetString("ThisUserDoesNotHaveSubscriptionForThisApplication", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to This user is missing in our database.
        /// </summary>
        public static string ThisUserIsMissingInOurDatabase {
            get {
                return ResourceManager.GetString("ThisUserIsMissingInOurDatabase", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to To.
        /// </summary>
        public static string To {
            get {
                return ResourceManager.GetString("To", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to tortatra.
        /// </summary>
        public static string TortatraLower {
            get {
                return ResourceManager.GetString("TortatraLower", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Update.
        /// </summary>
        public static string UpdateButton {
            get {
                return ResourceManager.GetString("UpdateButton", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Updating.
        /// </summary>
        public static string Updating {
            get {
                return ResourceManager.GetString("Updating", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to View.
        /// </summary>
        public static string View {
            get {
                return ResourceManager.GetString("View", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to View project.
        /// </summary>
        public static string ViewProject {
            get {
                return ResourceManager.GetString("ViewProject", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Website.
        /// </summary>
        public static string Website {
            get {
                return ResourceManager.GetString("Website", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Withdraw.
        /// </summary>
        public static string Withdraw {
            get {
                return ResourceManager.GetString("Withdraw", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to See our privacy policy for how to withdraw your consent to the processing of personally identifiable information..
        /// </summary>
        public static string WithdrawConsentInfo {
            get {
                return ResourceManager.GetString("WithdrawConsentInfo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Withdraw your consent.
        /// </summary>
        public static string WithdrawYourConsent {
            get {
                return ResourceManager.GetString("WithdrawYourConsent", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to You cannot manage products for this company.
        /// </summary>
        public static string YouCannotManageProductsForThisCompany {
            get {
                return ResourceManager.GetString("YouCannotManageProductsForThisCompany", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to You cannot manage those companies.
        /// </summary>
        public static string YouCannotManageThoseCompanies {
            get {
                return ResourceManager.GetString("YouCannotManageThoseCompanies", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to You cannot manage those pictures.
        /// </summary>
        public static string YouCannotMannageThosePictures {
            get {
                return ResourceManager.GetString("YouCannotMannageThosePictures", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to You have lost your connection, please reconnect..
        /// </summary>
        public static string YouHaveLostYourConnectionPleaseReconnect {
            get {
                return ResourceManager.GetString("YouHaveLostYourConnectionPleaseReconnect", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to You have no access to view this project.
        /// </summary>
        public static string YouHaveNoAccessToViewThisProject {
            get {
                return ResourceManager.GetString("YouHaveNoAccessToViewThisProject", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to You have no connection, please reconnect and try again.
        /// </summary>
        public static string YouHaveNoConnectionPleaseReconnectAndTryAgain {
            get {
                return ResourceManager.GetString("YouHaveNoConnectionPleaseReconnectAndTryAgain", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to You must enter a valid email.
        /// </summary>
        public static string YouMustEnterValidEmail {
            get {
                return ResourceManager.GetString("YouMustEnterValidEmail", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Your email.
        /// </summary>
        public static string YourEmail {
            get {
                return ResourceManager.GetString("YourEmail", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to You scanned a company without an official GTIN number.
        /// </summary>
        public static string YouScannedACompanyWithoutAnOfficialGTINNumber {
            get {
                return ResourceManager.GetString("YouScannedACompanyWithoutAnOfficialGTINNumber", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to You scanned a product that does not apply to the signed-in user's country.
        /// </summary>
        public static string YouScannedAProductNotApplicableToCurrentLoggedInUsersCountry {
            get {
                return ResourceManager.GetString("YouScannedAProductNotApplicableToCurrentLoggedInUsersCountry", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to From Z to A.
        /// </summary>
        public static string ZtoASort {
            get {
                return ResourceManager.GetString("ZtoASort", resourceCulture);
            }
        }
    }
}
