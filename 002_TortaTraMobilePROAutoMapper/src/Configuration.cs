/*
 * Registers the AutoMapper maps that turn data and response types into business models, and
 * business models into application models and back, on the static Mapper, then validates the whole
 * configuration. Configure has to run before any Mapper.Map call that relies on these maps. Two
 * private helpers feed member resolvers: SplitString breaks pipe-delimited text for the document
 * map, and CreateLocationModelForProjectData builds location models for three project-related
 * maps. The SelectableData maps call back into the static Mapper while they construct, so they
 * depend on other maps registered in this same initialization.
 */
using AutoMapper;
using TortaTra.Mobile.PRO.Application.Models.UserInterface;
using TortaTra.Mobile.PRO.Data.Models.Entities;
using TortaTra.Mobile.PRO.Data.Models.Interfaces;
using TortaTra.Mobile.PRO.Data.Models.Response;
using Microsoft.Identity.Client;
using System;
using System.Collections.Generic;
using System.Linq;

namespace TortaTra.Mobile.PRO.AutoMapper
{
    /// <summary>
    /// Contains the <see cref="AutoMapper"/> configuration for this project.
    /// </summary>
    public static class Configuration
    {
        /// <summary>
        /// It configures all the Automapper maps for all the models used in the project.
        /// </summary>
        /// <param name="additionalMappingAction">An optional action, where additional mapping configuration can be added.</param>
        public static void Configure(Action<IMapperConfigurationExpression> additionalMappingAction = null)
        {
            Mapper.Initialize(cfg =>
            {
                #region Business


                #region Business.Models map

                // IsFavorite is not filled from ProductData; ignoring it leaves the default value
                // after mapping and keeps it out of the validity check at the end of Configure.
                cfg.CreateMap<ProductData, Business.Models.Product>()
                    .ForMember(dest => dest.IsFavorite, opt => opt.Ignore());
                // A map from ProjectData to itself lets Mapper.Map<ProjectData> produce a separate
                // ProjectData instance with its members mapped from the source.
                cfg.CreateMap<ProjectData, ProjectData>();

                cfg.CreateMap<ProductBitsData, Business.Models.ProductBits>();
                cfg.CreateMap<GetTempProductIdResult, Business.Models.TempProductId>();
                cfg.CreateMap<ProductExistsData, Business.Models.ProductExistsResult>();
                cfg.CreateMap<FavoriteCompaniesResult, Business.Models.CompaniesSearchResult>();

                cfg.CreateMap<DocumentData, Business.Models.Document>();
                cfg.CreateMap<Coordinates, Business.Models.Coordinates>();

                cfg.CreateMap<AccountData, Business.Models.Account>()
                    .ForMember(a => a.IsFavorite, opt => opt.Ignore());

                cfg.CreateMap<Business.Models.Project, ProjectCreationData>();

                cfg.CreateMap<SimpleProjectData, Business.Models.SimpleProject>();

                // Location is null when the project has no coordinates (see the helper).
                // AllowActions is forced to true for every mapped project, and IsNewlyCreated and
                // SubProjects keep their defaults.
                cfg.CreateMap<ProjectData, Business.Models.ProjectMainInfo>()
                    .ForMember(
                        dest => dest.Location,
                        res => res.MapFrom((src, dest) => CreateLocationModelForProjectData(src)))
                    .ForMember(dest => dest.IsNewlyCreated, opt => opt.Ignore())
                    .ForMember(dest => dest.SubProjects, opt => opt.Ignore())
                    .ForMember(dest => dest.AllowActions, opt => opt.MapFrom(src => true))
                    .ForMember(dest => dest.SubprojectsCount, res => res.MapFrom(src => src.SubprojectsCount));

                cfg.CreateMap<ProjectData, Business.Models.ContractorMainInfo>()
                    .ForMember(
                        dest => dest.Location,
                        res => res.MapFrom((src, dest) => CreateLocationModelForProjectData(src)))
                    .ForMember(dest => dest.SubContractors, opt => opt.Ignore());

                // Data and Name are each read as pipe-delimited pairs. For example, Data
                // "docs/plan|pdf" gives Path "docs/plan" and FileExtension "pdf". Text without a
                // pipe, such as "plan", puts "plan" into both members. Null or empty text yields
                // an empty list, so both members become null.
                cfg.CreateMap<ProjectData, Business.Models.Document>()
                    .ForMember(dest => dest.KortId, res => res.MapFrom(src => src.Id))
                    .ForMember(dest => dest.Path,
                        res => res.MapFrom((src, dest) => SplitString(src?.Data).FirstOrDefault()))
                    .ForMember(dest => dest.FileExtension,
                        res => res.MapFrom((src, dest) => SplitString(src?.Data).LastOrDefault()))
                    .ForMember(dest => dest.Name,
                        res => res.MapFrom((src, dest) => SplitString(src?.Name).FirstOrDefault()))
                    .ForMember(dest => dest.Type,
                        res => res.MapFrom((src, dest) => SplitString(src?.Name).LastOrDefault()))
                    .ForMember(dest => dest.RevisionDate, opt => opt.Ignore())
                    .ForMember(dest => dest.DocumentType, opt => opt.Ignore());

                // ProjectLocationData can use the same helper as ProjectData because the helper
                // accepts any IProjectLocationData.
                cfg.CreateMap<ProjectLocationData, Business.Models.ProjectLocationInfo>()
                    .ForMember(
                        dest => dest.Location,
                        res => res.MapFrom((src, dest) => CreateLocationModelForProjectData(src)));

                // The Uri constructor throws on a null, relative or malformed URL string, so
                // mapping such a PictureData fails instead of yielding a null Uri.
                cfg.CreateMap<PictureData, Business.Models.Picture>()
                    .ForMember(dest => dest.ImageUrl, res => res.MapFrom((src, dest) => new Uri(src.ImageUrl)))
                    .ForMember(dest => dest.ThumbnailUrl, res => res.MapFrom((src, dest) => new Uri(src.ThumbnailUrl)));

                // This is the reverse direction for pictures. IsForCurrentWorkplace has no
                // counterpart in the business model and stays at its default.
                cfg.CreateMap<Business.Models.Picture, PictureData>()
                    .ForMember(dest => dest.IsForCurrentWorkplace, opt => opt.Ignore());

                #endregion

                #region Business.Models and Application.Models mapping

                // AllowActions is set to true for every product turned into an ObservableProduct.
                cfg.CreateMap<Business.Models.Product, Application.Models.Entities.ObservableProduct>()
                   .ForMember(dest => dest.AllowActions, opt => opt.MapFrom(src => true));

                cfg.CreateMap<Application.Models.Entities.ObservableProduct, Business.Models.Product>();

                // The wrapper is built through its constructor, using the result of mapping the
                // source through the static Mapper. Data is ignored so AutoMapper does not
                // overwrite the value the constructor set, and Status keeps whatever the
                // constructor gives it.
                cfg.CreateMap<Business.Models.Product, SelectableData<Business.Models.Product>>()
                    .ForMember(dest => dest.Status, opt => opt.Ignore())
                    .ForMember(dest => dest.Data, opt => opt.Ignore())
                    .ConstructUsing((Business.Models.Product src) => new SelectableData<Business.Models.Product>(Mapper.Map<Business.Models.Product>(src)));
                // Same pattern, except the wrapped value is an ObservableProduct produced by the
                // Product to ObservableProduct map above, so its AllowActions is true.
                cfg.CreateMap<Business.Models.Product, SelectableData<Application.Models.Entities.ObservableProduct>>()
                    .ForMember(dest => dest.Status, opt => opt.Ignore())
                    .ForMember(dest => dest.Data, opt => opt.Ignore())
                    .ConstructUsing((Business.Models.Product src) => new SelectableData<Application.Models.Entities.ObservableProduct>(Mapper.Map<Application.Models.Entities.ObservableProduct>(src)));

                #endregion

                cfg.CreateMap<LoginResultData, Business.Models.LoginResult>();

                // An open generic map, so SearchResultData<T> converts to SearchResult<T> for any
                // T whose own map is registered here.
                cfg.CreateMap(typeof(SearchResultData<>), typeof(Business.Models.SearchResult<>));

                cfg.CreateMap<ContactData, Business.Models.Contact>();

                #region Deviation 

                cfg.CreateMap<NonComplianceDetailsData, Business.Models.NonComplianceDetails>();

                cfg.CreateMap<NonComplianceItemData, Business.Models.NonComplianceItem>();

                // Value joins code and description. For example, Code "A1" and Description "Crack"
                // give "A1 - Crack". A null code gives " - Crack", because string concatenation
                // treats null as empty.
                cfg.CreateMap<NonComplianceItemData, Business.Models.DeviationDescription>()
                    .ForMember(dest => dest.Header, res => res.MapFrom(src => src.Filter))
                    .ForMember(dest => dest.Value, res => res.MapFrom((src, dest) => src.Code + " - " + src.Description));

                cfg.CreateMap<AddressData, Business.Models.AddressModel>();

                // The Responsible-prefixed source properties are mapped to the shorter destination
                // names, which name matching alone would not pair.
                cfg.CreateMap<ResponsibleData, Business.Models.Responsible>()
                    .ForMember(dest => dest.Name, res => res.MapFrom(src => src.ResponsibleName))
                    .ForMember(dest => dest.Email, res => res.MapFrom(src => src.ResponsibleEmail))
                    .ForMember(dest => dest.Mobile, res => res.MapFrom(src => src.ResponsibleMobile));

                cfg.CreateMap<ProductDeliveryCompanyData, Business.Models.ProductDeliveryCompany>();

                #endregion Deviation

                cfg.CreateMap<ProjectInfoData, Business.Models.ProjectInfo>();
                cfg.CreateMap<ProjectProductData, Business.Models.ProjectProduct>()
                    .ForMember(dest => dest.IsFavorite, opt => opt.Ignore());

                cfg.CreateMap<InvitedCompanyInfoData, Business.Models.InvitedCompanyInfo>();

                // Wraps a project product the same way as products, through the constructor and
                // the static Mapper.
                cfg.CreateMap<Business.Models.ProjectProduct, SelectableData<Business.Models.ProjectProduct>>()
                    .ForMember(dest => dest.Status, opt => opt.Ignore())
                    .ForMember(dest => dest.Data, opt => opt.Ignore())
                    .ConstructUsing(src => new SelectableData<Business.Models.ProjectProduct>(Mapper.Map<Business.Models.ProjectProduct>(src)));

                cfg.CreateMap<ConsentData, Business.Models.Consent>();
                cfg.CreateMap<ConsentSimpleData, Business.Models.ConsentSimple>();
                // ReverseMap also registers the VersionConsent to VersionConsentData direction.
                cfg.CreateMap<VersionConsentData, Business.Models.VersionConsent>().ReverseMap();
                cfg.CreateMap<SupplierData, Business.Models.Supplier>();
                // A supplier becomes a contractor whose Id is the supplier's ProjectId. Location,
                // SubContractors and IsNotAccessibleByUser keep their defaults.
                cfg.CreateMap<SupplierData, Business.Models.ContractorMainInfo>()
                    .ForMember(x => x.Id,
                        res => res.MapFrom(src => src.ProjectId))
                    .ForMember(dest => dest.SubContractors, opt => opt.Ignore())
                    .ForMember(dest => dest.Location, opt => opt.Ignore())
                    .ForMember(dest => dest.IsNotAccessibleByUser, opt => opt.Ignore());

                #region User profile

                // The user maps run both ways between UserData and UserAccount, and
                // UserAccountData can feed either of them.
                cfg.CreateMap<UserData, Business.Models.UserAccount>();
                cfg.CreateMap<Business.Models.UserAccount, UserData>();
                cfg.CreateMap<UserAccountData, UserData>();
                cfg.CreateMap<UserAccountData, Business.Models.UserAccount>();

                #endregion


                #endregion


                #region Removal

                #region AccountId

                // Account ids are built through the three-argument AccountId constructor from
                // identifier, object id and tenant id. The same-type map therefore yields a new
                // AccountId carrying the source's three values.
                cfg.CreateMap<AccountId, AccountId>().ConstructUsing((AccountId src) => new AccountId(src.Identifier, src.ObjectId, src.TenantId));
                cfg.CreateMap<HomeAccountIdData, AccountId>().ConstructUsing((HomeAccountIdData src) => new AccountId(src.Identifier, src.ObjectId, src.TenantId));

                #endregion

                #endregion

                // Caller-supplied maps join the same configuration after the built-in ones, so the
                // validity check below covers them too.
                additionalMappingAction?.Invoke(cfg);
            });

            // Throws if any destination member of any registered map has no source and is not
            // ignored. This is why the maps above ignore their unfilled members.
            Mapper.AssertConfigurationIsValid();
        }

        /// <summary>
        /// Null or empty input gives an empty list, which makes First/LastOrDefault return null.
        /// Otherwise it splits on '|': "a|b|c" gives three items, and "a|" gives "a" and "".
        /// </summary>
        private static IEnumerable<string> SplitString(string textToSplit)
        {
            if (string.IsNullOrEmpty(textToSplit))
            {
                return new List<string>();
            }

            return textToSplit.Split('|').ToList();
        }

        /// <summary>
        /// Returns null when there is no data or no coordinates. Otherwise it copies latitude and
        /// longitude and uses FullAddress as the address.
        /// </summary>
        private static Business.Models.LocationModel CreateLocationModelForProjectData(IProjectLocationData projectData)
        {
            return projectData == null || projectData.Coordinates == null
                ? null
                : new Business.Models.LocationModel
                {
                    Latitude = projectData.Coordinates.Latitude,
                    Longitude = projectData.Coordinates.Longitude,
                    Address = projectData.FullAddress
                };
        }
    }
}
