/*
 * Kinds of data operation an entry can declare; only HoldingRegister exists.
 */
namespace UniDataIntegrationHub.Shared.DataIO
{
    public enum DataOperationType
    {
        HoldingRegister
    }
}
