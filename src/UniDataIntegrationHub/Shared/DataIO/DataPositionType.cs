/*
 * The positions a module can stand for, as set in ModuleDataEntry.
 */
namespace UniDataIntegrationHub.Shared.DataIO
{
    public enum DataPositionType
    {
        InjectPortPosition,
        Bottle,
        HeatedFurnace
    }
}
