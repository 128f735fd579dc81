// Stand-in for the server API library: library folders and browsed folder entries.
using System;

namespace Valvatro.Api.Common
{
    /// <summary>
    /// A library folder stored in the server settings.
    /// </summary>
    public class Folder
    {
        public string Path { get; set; }
        public FolderType Type { get; set; }
        public string Host { get; set; }
        public string UserName { get; set; }
        public string UserCryptedPassword { get; set; }
        public string VolumeLabel { get; set; }
        /// <summary>Removable device id; Guid.Empty for a fixed or network folder.</summary>
        public Guid StorageId { get; set; }
    }

    /// <summary>
    /// One entry of a folder browse (device, share, partition, folder).
    /// </summary>
    public class FolderInfo
    {
        public string Name { get; set; }
        public string Path { get; set; }
        public string DisplayName { get; set; }
        public string Workgroup { get; set; }
        public FolderInfoType FolderInfoType { get; set; }
        public BrowseStorageMethod BrowseStorageMethod { get; set; }
        public DeviceTypeEnum DeviceTypeEnum { get; set; }

        public static FolderInfo Create(string name, string path, FolderInfoType folderInfoType, BrowseStorageMethod browseStorageMethod = BrowseStorageMethod.CLOUD)
        {
            return new FolderInfo { Name = name, Path = path, FolderInfoType = folderInfoType, BrowseStorageMethod = browseStorageMethod };
        }

        public override string ToString()
        {
            return string.IsNullOrEmpty(DisplayName) ? Name : DisplayName;
        }
    }
}
