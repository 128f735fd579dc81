namespace Assets.Scripts.Helpers.AnalyseHelpers
{
    public enum MediaFileType
    {
        IsoBluray,
        StructureBluray
    }
}
