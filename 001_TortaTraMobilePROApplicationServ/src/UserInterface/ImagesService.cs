/*
 * Turns AppIcon enum values into the file names of bundled image assets and wraps them in
 * Xamarin.Forms ImageSource objects. GetImageSourceAsync first resolves the name through
 * GetImageName, then builds the source from that name inside a task, so both members share one
 * mapping. An icon added to the enum gets its own image only once a case for it is added to the
 * switch.
 */
using TortaTra.Mobile.PRO.Application.Interfaces.UserInterface;
using TortaTra.Mobile.PRO.Application.Models.UserInterface;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace TortaTra.Mobile.PRO.Application.Services.UserInterface
{
    /// <summary>
    /// Holds no state; every result depends only on the AppIcon argument.
    /// </summary>
    public class ImagesService : IImagesService
    {
        #region IImagesService implementation

        public async Task<ImageSource> GetImageSourceAsync(AppIcon appIcon)
        {
            // The name is resolved on the calling thread before the task starts; any value not
            // listed in the switch still gets a name from the default case.
            string imageFileName = GetImageName(appIcon);

            // Task.Factory.StartNew runs the FromFile call as a separate task, and awaiting it
            // hands the resulting source back to the caller.
            return await Task.Factory.StartNew(() =>
            {
                ImageSource image = ImageSource.FromFile(imageFileName);
                return image;
            });
        }

        /// <summary>
        /// The switch is the only place where enum values are tied to asset file names, so renaming
        /// an asset means changing its string here.
        /// </summary>
        public string GetImageName(AppIcon appIcon)
        {
            switch (appIcon)
            {
                // Many names combine icon, colour and pixel size, as in search_black_24dp.png, so
                // a white or differently sized variant is a separate enum value with its own case.
                case AppIcon.Settings:
                    return "settings.png";

                // AccountCircle returns the same file as the default case, so this icon and any
                // unlisted value look the same.
                case AppIcon.AccountCircle:
                    return "account_circle_black.png";

                case AppIcon.Cast:
                    return "cast_black_24dp.png";

                case AppIcon.CheckBoxChecked:
                    return "check_box_checked.png";

                case AppIcon.CheckBoxUnchecked:
                    return "check_box_unchecked.png";

                // The app's own icon and its logo are two separate assets.
                case AppIcon.TortaTraIcon:
                    return "tortatra_icon.png";

                case AppIcon.TortaTraLogo:
                    return "tortatra_logo.png";

                // The three FindInPage values differ only in colour and size, and each selects its
                // own file.
                case AppIcon.FindInPageBlack24dp:
                    return "find_in_page_black_24dp.png";

                case AppIcon.FindInPageBlack36dp:
                    return "find_in_page_black_36dp.png";

                case AppIcon.FindInPageWhite24dp:
                    return "find_in_page_white_24dp.png";

                case AppIcon.Search:
                    return "search_black_24dp.png";

                case AppIcon.LocationOn:
                    return "location_on_black_24dp.png";

                case AppIcon.MoreVert:
                    return "more_vert_black_18dp.png";

                case AppIcon.RemoveRedEye:
                    return "remove_red_eye_black_24dp";

                // IcArrow and KeyboardArrowRight are distinct assets; the Baseline arrow values
                // further down map to yet other files.
                case AppIcon.IcArrow:
                    return "ic_arrow.png";

                case AppIcon.KeyboardArrowRight:
                    return "keyboard_arrow_right_white_24dp";

                case AppIcon.Edit:
                    return "edit_black_24dp.png";

                case AppIcon.Close:
                    return "close_white_24dp.png";

                // FavoriteSelected and FavoriteDeselected map to two separate files, one for each
                // state.
                case AppIcon.FavoriteSelected:
                    return "ic_favorite_selected.png";

                case AppIcon.FavoriteDeselected:
                    return "ic_favorite_deselected.png";

                case AppIcon.FilterList:
                    return "filter_list_black_24dp.png";

                case AppIcon.AddWhite:
                    return "add_white_24dp.png";

                case AppIcon.CloseBlack:
                    return "close_black_24dp.png";

                case AppIcon.EditWhite:
                    return "edit_white_24dp.png";

                case AppIcon.Event:
                    return "event_black_24dp.png";

                // PhotoCamera maps to a camera_alt file, while PhotoCameraWhite and
                // BaselinePhotoCameraBlack24 map to other camera files, so the enum name does not
                // always predict the file name.
                case AppIcon.PhotoCamera:
                    return "camera_alt_white_24dp.png";

                case AppIcon.ShareWhite:
                    return "share_white_24dp.png";

                case AppIcon.DeleteWhite:
                    return "delete_white_24dp.png";

                case AppIcon.FolderWhite:
                    return "folder_white_24dp.png";

                case AppIcon.PhotoCameraWhite:
                    return "photo_camera_white_24dp.png";

                case AppIcon.PlaylistAdd:
                    return "playlist_add_black_24dp";

                case AppIcon.PlaylistAddCheck:
                    return "playlist_add_check_black_24dp";

                case AppIcon.FlashOnWhite:
                    return "flash_on_white_24dp.png";

                case AppIcon.FlashOffWhite:
                    return "flash_off_white_24dp.png";

                case AppIcon.SearchWhite:
                    return "search_white_24dp.png";

                case AppIcon.CardTravel:
                    return "card_travel_black_24dp.png";

                // The Baseline values use a _24 or _18 size suffix without dp, unlike the names
                // above, so the suffix has to be copied exactly when adding a case.
                case AppIcon.BaselineLayers:
                    return "baseline_layers_black_24.png";

                case AppIcon.BaselineCheck:
                    return "baseline_check_white_24.png";

                case AppIcon.BaselineCheckBlack:
                    return "baseline_check_black_24.png";

                case AppIcon.BaselineNotInterestedBlack:
                    return "baseline_not_interested_black_24.png";

                // IcStateSds, IcStateDop and IcStateDeviation below each map to their own ic_state
                // file.
                case AppIcon.IcStateSds:
                    return "ic_state_sds.png";

                case AppIcon.IcStateDop:
                    return "ic_state_dop.png";

                case AppIcon.BaselineCastWhite:
                    return "baseline_cast_white_24.png";

                case AppIcon.BaselineMoreVertWhite:
                    return "baseline_more_vert_white_24.png";

                // Two call icons exist: BaselineCallBlack18 selects the 18-size file and
                // BaselineCallBlack the 24-size one.
                case AppIcon.BaselineCallBlack18:
                    return "baseline_call_black_18.png";

                case AppIcon.BaselineCallBlack:
                    return "baseline_call_black_24.png";

                case AppIcon.BaselineEmailBlack:
                    return "baseline_email_black_24.png";

                case AppIcon.BaselineMailOutlineBlack18:
                    return "baseline_mail_outline_black_18.png";

                case AppIcon.BaselineMailOutlineBlack24:
                    return "baseline_mail_outline_black_24.png";

                case AppIcon.BaselinePinDropBlack18:
                    return "baseline_pin_drop_black_18.png";

                case AppIcon.BaselinePhotoCameraBlack24:
                    return "baseline_photo_camera_black_24.png";

                case AppIcon.BaselineKeyboardArrowRightBlack24:
                    return "baseline_keyboard_arrow_right_black_24.png";

                case AppIcon.BaselineKeyboardArrowLeftWhite24:
                    return "baseline_keyboard_arrow_left_white_24.png";

                case AppIcon.BaselineLanguageBlack24:
                    return "baseline_language_black_24.png";

                case AppIcon.BaselineRemoveRedEyeWhite24:
                    return "baseline_remove_red_eye_white_24.png";

                case AppIcon.BaselineWarningBlack24:
                    return "baseline_warning_black_24.png";

                case AppIcon.IcStateDeviation:
                    return "ic_state_deviation.png";

                // From here on, the file names carry no colour or size; the Blue values select a
                // separate file with a _blue suffix next to the plain one.
                case AppIcon.AccountProfile:
                    return "account_profile.png";

                case AppIcon.AccountProfileBlue:
                    return "account_profile_blue.png";

                case AppIcon.FavoriteStar:
                    return "favorite_star.png";

                case AppIcon.Language:
                    return "language.png";

                case AppIcon.Info:
                    return "info.png";

                case AppIcon.HelpOutline:
                    return "help_outline.png";

                case AppIcon.Lock:
                    return "lock.png";

                case AppIcon.Send:
                    return "send.png";

                case AppIcon.CheckBlue:
                    return "check_blue.png";

                case AppIcon.Camera:
                    return "camera.png";

                case AppIcon.Category:
                    return "category.png";

                case AppIcon.CheckFolder:
                    return "check_folder.png";

                case AppIcon.CheckFolderBlue:
                    return "check_folder_blue.png";

                case AppIcon.FolderShared:
                    return "folder_shared.png";

                case AppIcon.FolderSharedBlue:
                    return "folder_shared_blue.png";

                case AppIcon.QRCode:
                    return "qr_code.png";

                // IcHomeAdd maps to ic_add.png, without the ic_home prefix that the neighbouring
                // IcHome values use.
                case AppIcon.IcHomeAdd:
                    return "ic_add.png";

                case AppIcon.IcHomeAddProduct:
                    return "ic_home_add_product.png";

                case AppIcon.IcHomeCheck:
                    return "ic_home_check.png";

                case AppIcon.IcHomePicture:
                    return "ic_home_picture.png";

                case AppIcon.IcHomeProject:
                    return "ic_home_project.png";

                // IcHomeHierarchy maps to ic_hierarchy.png, again dropping the home part of the
                // enum name.
                case AppIcon.IcHomeHierarchy:
                    return "ic_hierarchy.png";

                // IcHomeMap and IcHomeMore also break the pattern, mapping to ic_map_location.png
                // and ic_more_home.png.
                case AppIcon.IcHomeMap:
                    return "ic_map_location.png";

                case AppIcon.IcHomeMore:
                    return "ic_more_home.png";

                // The IcNav values all share the ic_nav_ prefix in their file names.
                case AppIcon.IcNavCheck:
                    return "ic_nav_check.png";

                case AppIcon.IcNavFavorites:
                    return "ic_nav_favorites.png";

                case AppIcon.IcNavMail:
                    return "ic_nav_mail.png";

                case AppIcon.IcNavMap:
                    return "ic_nav_map.png";

                case AppIcon.IcNavSearch:
                    return "ic_nav_search.png";

                case AppIcon.IcPhone:
                    return "ic_phone.png";

                case AppIcon.IcScan:
                    return "ic_scan.png";

                case AppIcon.IcShare:
                    return "ic_share.png";

                case AppIcon.IcFilter:
                    return "ic_filter.png";

                case AppIcon.IcCheck:
                    return "ic_check.png";

                case AppIcon.IcAlert:
                    return "ic_alert.png";

                // Any AppIcon value without its own case, including a number cast to AppIcon that
                // names no member, falls back to account_circle_black.png instead of throwing, so
                // a missing case shows the account icon rather than failing.
                default:
                    return "account_circle_black.png";
            }
        }

        #endregion IImagesService implementation
    }
}
