/*
 * Enumerates two structure kinds, Simple and BDMV; Simple is the default value.
 */
namespace Assets.Scripts.Helpers.AnalyseHelpers
{
    public enum StructureType
    {
        Simple,
        BDMV
    }
}
