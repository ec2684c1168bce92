namespace Dalnotix.Synchronization.Resources {
    using System;


    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class StringTable {

        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        internal StringTable() {
        }

        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Dalnotix.Synchronization.Resources.StringTable", typeof(StringTable).Assembly);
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
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to All projects must be synced before the sync folder can be moved. Please wait until syncing completes and try again..
        /// </summary>
        internal static string AllContainersNotSynced {
            get {
                return ResourceManager.GetString("AllContainersNotSynced", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Autodesk Data Management Client.
        /// </summary>
        internal static string ApplicationNameSyncDirectory {
            get {
                return ResourceManager.GetString("ApplicationNameSyncDirectory", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The sync direction could not be changed while projects are syncing. Please try again later..
        /// </summary>
        internal static string ChangeDownloadSettingsError {
            get {
                return ResourceManager.GetString("ChangeDownloadSettingsError", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The changes will not take effect for the following projects, as their initialization is in progress:.
        /// </summary>
        internal static string ChangesWontTakeEffect {
            get {
                return ResourceManager.GetString("ChangesWontTakeEffect", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Are you sure you want to log out?.
        /// </summary>
        internal static string ConfirmLogout {
            get {
                return ResourceManager.GetString("ConfirmLogout", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to {0} project(s) could not be synced because another project with the same name is selected or synced already: {1}.
        /// </summary>
        internal static string DuplicateContainers {
            get {
                return ResourceManager.GetString("DuplicateContainers", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to {0} project(s) could not be synced because another project with the same name is selected or synced already: {1}.
        /// </summary>
        internal static string DuplicateContainersLongName {
            get {
                return ResourceManager.GetString("DuplicateContainersLongName", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Please make sure that no file in the sync folder is open in another program..
        /// </summary>
        internal static string EnsureFilesNotUsed {
            get {
                return ResourceManager.GetString("EnsureFilesNotUsed", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The folder {0} is already used for syncing. Please select another folder..
        /// </summary>
        internal static string ExistingAndSelectedPathSame {
            get {
                return ResourceManager.GetString("ExistingAndSelectedPathSame", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The initialization of some projects is in progress and will start again on the next start..
        /// </summary>
        internal static string ExitWarning {
            get {
                return ResourceManager.GetString("ExitWarning", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The sync folder could not be set to {0}. Please restart the application..
        /// </summary>
        internal static string FailedToSetSyncRootFolder {
            get {
                return ResourceManager.GetString("FailedToSetSyncRootFolder", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Some files could not be removed from the sync folder because they are in use..
        /// </summary>
        internal static string FileDeletionFailed {
            get {
                return ResourceManager.GetString("FileDeletionFailed", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Initializing....
        /// </summary>
        internal static string InitializationInProgress {
            get {
                return ResourceManager.GetString("InitializationInProgress", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Initialization in progress. Please wait..
        /// </summary>
        internal static string InitializationInProgressTooltip {
            get {
                return ResourceManager.GetString("InitializationInProgressTooltip", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Internet connection is not available. Please check your connection..
        /// </summary>
        internal static string InternetUnavailable {
            get {
                return ResourceManager.GetString("InternetUnavailable", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The folder {0} can not be used as the sync folder. Please select another folder..
        /// </summary>
        internal static string InvalidPath {
            get {
                return ResourceManager.GetString("InvalidPath", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Logging in. Please wait....
        /// </summary>
        internal static string LoginInProgress {
            get {
                return ResourceManager.GetString("LoginInProgress", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Logging out. Please wait....
        /// </summary>
        internal static string LogoutInProgress {
            get {
                return ResourceManager.GetString("LogoutInProgress", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The folder name of {0} is empty. Please select another folder..
        /// </summary>
        internal static string NullFolderName {
            get {
                return ResourceManager.GetString("NullFolderName", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to No folder is selected. Please select a folder..
        /// </summary>
        internal static string NullPath {
            get {
                return ResourceManager.GetString("NullPath", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The folder {0} exists already. Its content will be merged with the projects being synced. Do you want to continue?.
        /// </summary>
        internal static string OverwriteWarningForSyncRootSet {
            get {
                return ResourceManager.GetString("OverwriteWarningForSyncRootSet", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The folder {0} exists already and holds {1} file(s). Its content will be merged with the projects being synced. Do you want to continue?.
        /// </summary>
        internal static string OverwriteWarningForSyncRootSetWithFileCount {
            get {
                return ResourceManager.GetString("OverwriteWarningForSyncRootSetWithFileCount", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The folder {0} is the current sync folder. Please select another folder..
        /// </summary>
        internal static string PathSame {
            get {
                return ResourceManager.GetString("PathSame", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The sync folder could not be found. Please select the sync folder again..
        /// </summary>
        internal static string PathUnidentified {
            get {
                return ResourceManager.GetString("PathUnidentified", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Please select the sync folder....
        /// </summary>
        internal static string PleaseSelectRoot {
            get {
                return ResourceManager.GetString("PleaseSelectRoot", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Moving the sync folder. Please wait....
        /// </summary>
        internal static string ProgressMsgSetSyncRoot {
            get {
                return ResourceManager.GetString("ProgressMsgSetSyncRoot", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The following projects can not be synced because their names contain characters not allowed in a folder name: {0}.
        /// </summary>
        internal static string ProjectNameWithSpChar {
            get {
                return ResourceManager.GetString("ProjectNameWithSpChar", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The sync of the project {0} can not be paused or resumed now. Please try again later..
        /// </summary>
        internal static string ProjectStateCant {
            get {
                return ResourceManager.GetString("ProjectStateCant", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The sync folder is not available. Please check that its drive is connected..
        /// </summary>
        internal static string RootPathNotAvailableError {
            get {
                return ResourceManager.GetString("RootPathNotAvailableError", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The sync folder is not available, so it can not be moved now. Please check that its drive is connected..
        /// </summary>
        internal static string RootPathNotAvailableOnChangeError {
            get {
                return ResourceManager.GetString("RootPathNotAvailableOnChangeError", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The folder {0} has the name of the default sync folder. Please select another folder..
        /// </summary>
        internal static string SameFolderNameAsDefault {
            get {
                return ResourceManager.GetString("SameFolderNameAsDefault", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The folder {0} has the name of the current sync folder. Please select another folder..
        /// </summary>
        internal static string SameFolderNameAsOld {
            get {
                return ResourceManager.GetString("SameFolderNameAsOld", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The folder {0} is in the folder of the current sync folder. Please select another folder..
        /// </summary>
        internal static string SameParentFolderAsOld {
            get {
                return ResourceManager.GetString("SameParentFolderAsOld", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Please select the sync folder first..
        /// </summary>
        internal static string SelectLocalPath {
            get {
                return ResourceManager.GetString("SelectLocalPath", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Select the folder in which to keep the synced projects..
        /// </summary>
        internal static string SelectRootFolder {
            get {
                return ResourceManager.GetString("SelectRootFolder", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The sync folder is now {0}..
        /// </summary>
        internal static string SetAsRootFolder {
            get {
                return ResourceManager.GetString("SetAsRootFolder", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Setting the sync folder to {0}. Please wait....
        /// </summary>
        internal static string SettingRootFolder {
            get {
                return ResourceManager.GetString("SettingRootFolder", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Syncing....
        /// </summary>
        internal static string SyncInProgress {
            get {
                return ResourceManager.GetString("SyncInProgress", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Paused.
        /// </summary>
        internal static string SyncIsPaused {
            get {
                return ResourceManager.GetString("SyncIsPaused", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Applying the changes. Please wait....
        /// </summary>
        internal static string SyncProgressWait {
            get {
                return ResourceManager.GetString("SyncProgressWait", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Removing the unselected projects and folders. Please wait....
        /// </summary>
        internal static string UnsyncInProgress {
            get {
                return ResourceManager.GetString("UnsyncInProgress", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to The unselected projects and folders will be removed from the sync folder. Do you want to continue?.
        /// </summary>
        internal static string UnsyncWarning {
            get {
                return ResourceManager.GetString("UnsyncWarning", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Please enter the file extensions for the selected upload preference..
        /// </summary>
        internal static string UploadPreferenceInvalid {
            get {
                return ResourceManager.GetString("UploadPreferenceInvalid", resourceCulture);
            }
        }
    }
}
