namespace Assets.Scripts.Helpers.AnalyseHelpers
{
    public enum MediaFileType
    {
        IsoBluray,
        StructureBluray,
        /// <summary>
        /// A plain file or folder.
        /// </summary>
        Other
    }
}
