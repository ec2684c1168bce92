/*
 * Lists the events an alert can report on files, folders, cabinets, projects and accounts, each
 * given a distinct power of two so several can be packed into one integer value.
 */
namespace JaldeRio.WebApi.sdk.Entities
{
    public enum AlertActionType
    {
        /// <summary>
        /// None is zero, so a value with no bits set means no action; ANDing with a member tests
        /// for it, e.g. ChangeFile | FileShared = 1 | 4 = 5 holds both events.
        /// </summary>
        None = 0,

        ChangeFile = 1,
        DeleteFile = 2,
        FileShared = 4,
        FileSharingRevoked = 8,
        Add_ChangeCommentsToFile = 16,

        AddFileToFolder = 32,
        DeleteFileFromFolder = 64,
        Add_ChangeCommentsToFolder = 128,
        Add_ChangeCommentsToContainingFolderFiles = 256,
        AddFolder = 512,
        DeleteFolder = 1024,
        ChangeFolder = 2048,

        FolderShared = 4096,
        FolderSharingRevoked = 8192,

        AddFileToCabinet = 16384,
        DeleteFileFromCabinet = 32768,
        AddFolderToCabinet = 65536,
        DeleteFolderFromCabinet = 131072,
        Add_ChangeCommentsToContainingCabinetFiles = 524288,
        Add_ChangeCommentsToContainingCabinetFolders = 1048576,
        ChangeCabinet = 2097152,
        DeleteCabinet = 4194304,
        CabinetShared = 8388608,
        CabinetSharingRevoked = 16777216,

        ProjectChange = 33554432,
        AccountChange = 67108864,
    }
}
