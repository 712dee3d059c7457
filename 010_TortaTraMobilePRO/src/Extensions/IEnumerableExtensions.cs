/*
 * Filters and sorts lists of documents, accounts, delivery companies, products, projects and
 * contractors by a search string, selected filter models and an optional SortingOption. The
 * FilterBy methods return deferred LINQ queries, so the filters and search text are read when the
 * result is enumerated. The sorting branches call ToList and produce a materialized snapshot. A
 * null or unmatched SortingOption returns the input unchanged. Name matching and name sorting both
 * lower-case names, and sorting also ignores leading spaces. Private helpers decide a document's
 * type from its DocumentType code and treat a null flag as false.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TortaTra.Mobile.PRO.Application.Models.Enums;
using TortaTra.Mobile.PRO.Business.Models;
using TortaTra.Mobile.PRO.Entities;
using Xamarin.Forms;

namespace TortaTra.Mobile.PRO.Extensions
{
    public static class IEnumerableExtensions
    {
        /// <summary>
        /// Sorts documents by name or by revision date. Name keys have leading spaces trimmed and
        /// are lower-cased, so " beta" and "Beta" both sort as "beta", ahead of "Gamma". A null
        /// Name gives a null key, which the default string comparer places first in ascending
        /// order. Options meant for other entity types fall to default and return the list in its
        /// original order.
        /// </summary>
        public static IEnumerable<Document> SortUsing(this IEnumerable<Document> enumerableList, SortingOption? sortingOption)
        {
            if (sortingOption == null) return enumerableList;

            IEnumerable<Document> newSortedListings = null;

            if (sortingOption.HasValue)
            {
                switch (sortingOption)
                {
                    case SortingOption.DocumentNameAscending:
                        // ToList materializes the sorted sequence, so later changes to the source
                        // are not reflected in the result.
                        newSortedListings = enumerableList.OrderBy(d => d.Name?.TrimStart(' ')?.ToLower()).ToList();
                        break;
                    case SortingOption.DocumentNameDescending:
                        newSortedListings = enumerableList.OrderByDescending(d => d.Name?.TrimStart(' ')?.ToLower()).ToList();
                        break;
                    case SortingOption.RevisionDateAscending:
                        // OrderBy is stable, so documents with equal revision dates keep their
                        // input order.
                        newSortedListings = enumerableList.OrderBy(d => d.RevisionDate).ToList();
                        break;
                    case SortingOption.RevisionDateDescending:
                        newSortedListings = enumerableList.OrderByDescending(d => d.RevisionDate).ToList();
                        break;
                    default:
                        newSortedListings = enumerableList;
                        break;
                }
            }

            return newSortedListings;
        }

        /// <summary>
        /// Gives a case-insensitive substring match on Name by lower-casing both sides, so the
        /// search "CEM" keeps "White cement". Null, empty or whitespace-only search text returns
        /// the input unchanged. Documents with a null Name never match, and the result is a lazy
        /// query.
        /// </summary>
        public static IEnumerable<Document> FilterBySearchText(this IEnumerable<Document> documents, string searchText)
        {
            if (string.IsNullOrWhiteSpace(searchText)) return documents;

            string loweredSearchText = searchText.ToLower();

            return documents.Where(d => d.Name?.ToLower().Contains(loweredSearchText) ?? false);
        }

        /// <summary>
        /// Only the document-name options sort accounts, using the same trimmed, lower-cased key as
        /// documents; every other option keeps the input order.
        /// </summary>
        public static IEnumerable<Account> SortUsing(this IEnumerable<Account> enumerableList, SortingOption? sortingOption)
        {
            if (sortingOption == null) return enumerableList;

            IEnumerable<Account> newSortedListings = null;

            if (sortingOption.HasValue)
            {
                switch (sortingOption)
                {
                    case SortingOption.DocumentNameAscending:
                        newSortedListings = enumerableList.OrderBy(d => d.Name?.TrimStart(' ')?.ToLower()).ToList();
                        break;
                    case SortingOption.DocumentNameDescending:
                        newSortedListings = enumerableList.OrderByDescending(d => d.Name?.TrimStart(' ')?.ToLower()).ToList();
                        break;
                    default:
                        newSortedListings = enumerableList;
                        break;
                }
            }
            else
            {
                newSortedListings = enumerableList;
            }

            return newSortedListings;
        }

        /// <summary>
        /// Uses the same matching as the document search, applied to the account Name.
        /// </summary>
        public static IEnumerable<Account> FilterBySearchText(this IEnumerable<Account> accounts,
    string searchText)
        {
            if (string.IsNullOrWhiteSpace(searchText)) return accounts;

            string loweredSearchText = searchText.ToLower();

            return accounts.Where(d => d.Name?.ToLower().Contains(loweredSearchText) ?? false);
        }

        /// <summary>
        /// The company-name options sort by CompanyName with the trimmed, lower-cased key, while
        /// the Divertions options order by DeliveryDate.
        /// </summary>
        public static IEnumerable<ProductDeliveryCompany> SortUsing(this IEnumerable<ProductDeliveryCompany> enumerableList, SortingOption? sortingOption)
        {
            if (sortingOption == null) return enumerableList;

            IEnumerable<ProductDeliveryCompany> newSortedListings = null;

            if (sortingOption.HasValue)
            {
                switch (sortingOption)
                {
                    case SortingOption.ProductDeliveryCompanyAscending:
                        newSortedListings = enumerableList.OrderBy(d => d.CompanyName?.TrimStart(' ')?.ToLower()).ToList();
                        break;
                    case SortingOption.ProductDeliveryCompanyDescending:
                        newSortedListings = enumerableList.OrderByDescending(d => d.CompanyName?.TrimStart(' ')?.ToLower()).ToList();
                        break;
                    case SortingOption.DivertionsAscending:
                        newSortedListings = enumerableList.OrderBy(d => d.DeliveryDate).ToList();
                        break;
                    case SortingOption.DivertionsDescending:
                        newSortedListings = enumerableList.OrderByDescending(d => d.DeliveryDate).ToList();
                        break;
                    default:
                        newSortedListings = enumerableList;
                        break;
                }
            }
            else
            {
                newSortedListings = enumerableList;
            }

            return newSortedListings;
        }

        /// <summary>
        /// Matches the lowered search text inside CompanyName; entries without a CompanyName are
        /// dropped whenever a search is active.
        /// </summary>
        public static IEnumerable<ProductDeliveryCompany> FilterBySearchText(this IEnumerable<ProductDeliveryCompany> deliveryCompanies,
            string searchText)
        {
            if (string.IsNullOrWhiteSpace(searchText)) return deliveryCompanies;

            string loweredSearchText = searchText.ToLower();

            return deliveryCompanies.Where(d => d.CompanyName?.ToLower().Contains(loweredSearchText) ?? false);
        }

        /// <summary>
        /// Each selected filter adds another Where, so the conditions combine with AND. For
        /// example, with DeviationsOnProduct and GreenFilter selected, a product is kept only if
        /// both its DOP and Green bits are true. A null filter list returns the input as is, and
        /// selecting nothing keeps every product.
        /// </summary>
        public static IEnumerable<MessagedObservableProduct> FilterByDeviations(this IEnumerable<MessagedObservableProduct> messagedObservableProducts,
            IEnumerable<Application.Models.UserInterface.ProductDeviationFilterModel> deviationFilters)
        {
            if (deviationFilters == null) return messagedObservableProducts;

            IEnumerable<MessagedObservableProduct> filteredProducts = messagedObservableProducts;

            // Only IsSelected filters narrow the sequence, and a filter value without a case here
            // adds no condition.
            foreach (var filter in deviationFilters.Where(pf => pf.IsSelected))
            {
                switch (filter.DeviationFilter)
                {
                    case DeviationFilter.DeviationsOnProduct:
                        // A null bit counts as false, so products whose flag is unknown are
                        // filtered out.
                        filteredProducts = filteredProducts.Where(p => GetBoolValueFromNullable(p.Bits.DOP));
                        break;
                    case DeviationFilter.GreenFilter:
                        filteredProducts = filteredProducts.Where(p => GetBoolValueFromNullable(p.Bits.Green));
                        break;
                    case DeviationFilter.AssemblyInFormations:
                        filteredProducts = filteredProducts.Where(p => GetBoolValueFromNullable(p.Bits.AssemblyInstructions));
                        break;
                    case DeviationFilter.SecurityDataSheet:
                        filteredProducts = filteredProducts.Where(p => GetBoolValueFromNullable(p.HasSds));
                        break;
                }
            }

            return filteredProducts;
        }

        /// <summary>
        /// Searches on the product Name, following the same rules as the other search methods.
        /// </summary>
        public static IEnumerable<MessagedObservableProduct> FilterBySearchText(this IEnumerable<MessagedObservableProduct> messagedObservableProducts,
            string searchText)
        {
            if (string.IsNullOrWhiteSpace(searchText)) return messagedObservableProducts;

            string loweredSearchText = searchText.ToLower();

            return messagedObservableProducts.Where(x => x.Name?.ToLower().Contains(loweredSearchText) ?? false);
        }

        /// <summary>
        /// Only the product-name options reorder products; other options return the input as given.
        /// </summary>
        public static IEnumerable<MessagedObservableProduct> SortUsing(this IEnumerable<MessagedObservableProduct> enumerableList, SortingOption? sortingOption)
        {
            if (sortingOption == null) return enumerableList;

            IEnumerable<MessagedObservableProduct> newSortedListings = null;

            if (sortingOption.HasValue)
            {
                switch (sortingOption)
                {
                    case SortingOption.ProductNameAscending:
                        newSortedListings = enumerableList.OrderBy(d => d.Name?.TrimStart(' ')?.ToLower()).ToList();
                        break;
                    case SortingOption.ProductNameDescending:
                        newSortedListings = enumerableList.OrderByDescending(d => d.Name?.TrimStart(' ')?.ToLower()).ToList();
                        break;
                    default:
                        newSortedListings = enumerableList;
                        break;
                }
            }
            else
            {
                newSortedListings = enumerableList;
            }

            return newSortedListings;
        }

        public static IEnumerable<ProjectMainInfo> FilterBySearchText(this IEnumerable<ProjectMainInfo> enumerableList, string searchText)
        {
            if (string.IsNullOrWhiteSpace(searchText)) return enumerableList;

            string loweredSearchText = searchText.ToLower();

            return enumerableList.Where(x => x.Name?.ToLower().Contains(loweredSearchText) ?? false);
        }

        /// <summary>
        /// The project-name options sort by the trimmed, lower-cased Name.
        /// </summary>
        public static IEnumerable<ProjectMainInfo> SortUsing(this IEnumerable<ProjectMainInfo> enumerableList, SortingOption? sortingOption)
        {
            if (sortingOption == null) return enumerableList;

            IEnumerable<ProjectMainInfo> newSortedListings = null;

            if (sortingOption.HasValue)
            {
                switch (sortingOption)
                {
                    case SortingOption.ProjectNameAscending:
                        newSortedListings = enumerableList.OrderBy(d => d.Name?.TrimStart(' ')?.ToLower()).ToList();
                        break;
                    case SortingOption.ProjectNameDescending:
                        newSortedListings = enumerableList.OrderByDescending(d => d.Name?.TrimStart(' ')?.ToLower()).ToList();
                        break;
                    default:
                        newSortedListings = enumerableList;
                        break;
                }
            }
            else
            {
                newSortedListings = enumerableList;
            }

            return newSortedListings;
        }

        public static IEnumerable<ContractorMainInfo> FilterBySearchText(this IEnumerable<ContractorMainInfo> enumerableList, string searchText)
        {
            if (string.IsNullOrWhiteSpace(searchText)) return enumerableList;

            string loweredSearchText = searchText.ToLower();

            return enumerableList.Where(x => x.Name?.ToLower().Contains(loweredSearchText) ?? false);
        }

        /// <summary>
        /// Contractors are sorted through the project-name options, using the contractor Name as
        /// key.
        /// </summary>
        public static IEnumerable<ContractorMainInfo> SortUsing(this IEnumerable<ContractorMainInfo> enumerableList, SortingOption? sortingOption)
        {
            if (sortingOption == null) return enumerableList;

            IEnumerable<ContractorMainInfo> newSortedListings = null;

            if (sortingOption.HasValue)
            {
                switch (sortingOption)
                {
                    case SortingOption.ProjectNameAscending:
                        newSortedListings = enumerableList.OrderBy(d => d.Name?.TrimStart(' ')?.ToLower()).ToList();
                        break;
                    case SortingOption.ProjectNameDescending:
                        newSortedListings = enumerableList.OrderByDescending(d => d.Name?.TrimStart(' ')?.ToLower()).ToList();
                        break;
                    default:
                        newSortedListings = enumerableList;
                        break;
                }
            }
            else
            {
                newSortedListings = enumerableList;
            }

            return newSortedListings;
        }

        /// <summary>
        /// Keeps documents that match any selected type, so the selected types combine with OR,
        /// unlike FilterByDeviations. With SDS and Other selected, a document coded "H" passes, one
        /// coded "BX" is dropped, and one with any other code passes. Selecting all three types or
        /// none keeps every non-null document. A null filter list returns the input, including null
        /// entries.
        /// </summary>
        public static IEnumerable<Document> FilterByType(this IEnumerable<Document> documents,
            IEnumerable<Application.Models.UserInterface.DocumentTypeFilterModel> documentTypeFilters)
        {
            if (documentTypeFilters == null) return documents;

            Func<Document, bool> documentTypeExpression = (d) =>
            {
                // The selected types are looked up again for every document as the query is
                // enumerated, so IsSelected changes made before enumeration are picked up.
                bool sds = documentTypeFilters.Any(dtf => dtf.DocumentType == Application.Models.Enums.DocumentType.SDS && dtf.IsSelected);
                bool dop = documentTypeFilters.Any(dtf => dtf.DocumentType == Application.Models.Enums.DocumentType.DoP && dtf.IsSelected);
                bool other = documentTypeFilters.Any(dtf => dtf.DocumentType == Application.Models.Enums.DocumentType.Other && dtf.IsSelected);

                if (sds && dop && other || !sds && !dop && !other) return true;

                bool hasDocumentType = false;

                if (sds) hasDocumentType = hasDocumentType || DocumentIsSDS(d);
                if (dop) hasDocumentType = hasDocumentType || DocumentIsDoP(d);
                // Other means neither SDS nor DoP, so each document falls into exactly one of the
                // three categories.
                if (other) hasDocumentType = hasDocumentType || (!DocumentIsSDS(d) && !DocumentIsDoP(d));

                return hasDocumentType;
            };

            // Null documents are removed before the predicate runs, because the type helpers read
            // d.DocumentType.
            documents = documents.Where(d => d != null && documentTypeExpression(d));

            return documents;
        }

        /// <summary>
        /// Returns the value when present and false for null, which is equivalent to item == true.
        /// </summary>
        private static bool GetBoolValueFromNullable(bool? item)
        {
            if (item != null && item != false)
                return true;
            else
                return false;
        }

        /// <summary>
        /// A document counts as SDS only when its DocumentType is exactly "H"; string == compares
        /// ordinally and is case-sensitive.
        /// </summary>
        private static bool DocumentIsSDS(Document d) => d.DocumentType == "H";

        /// <summary>
        /// The DoP code differs from the SDS code, so a document is never both.
        /// </summary>
        private static bool DocumentIsDoP(Document d) => d.DocumentType == "BX";
    }
}
