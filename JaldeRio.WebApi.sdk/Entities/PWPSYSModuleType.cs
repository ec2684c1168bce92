/*
 * Module or screen identifier numbered 1 to 25 with 15 unused, so Documents is 16 and every member
 * from it on is one higher than its position in the list; converting a list index straight to this
 * enum would land one member too early.
 */
namespace JaldeRio.WebApi.sdk.Entities
{
    public enum PWPSYSModuleType
    {
        Projects = 1,
        SendFiles = 2,
        Contact = 3,
        UserManagement = 4,
        ShareFolders = 5,
        Activities = 6,
        MyOrders = 7,
        Inbox = 8,
        Tracking = 9,
        PrintOrder = 10,
        FavoritesList = 11,
        ProjectActivities = 12,
        MyProjects = 13,
        ShareProjectList = 14,
        Documents = 16,
        Feedback = 17,
        SharedFoldersByMe = 18,
        SharedFoldersByOthers = 19,
        PublishUnPublishFile = 20,
        SharedProject = 21,
        Folders = 22,
        PendingPublishItems = 23,
        PendingConversionItems = 24,
        Search = 25
    }
}
