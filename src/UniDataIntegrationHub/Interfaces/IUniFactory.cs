/*
 * Creates an object of type T from its registered name.
 */
namespace UniDataIntegrationHub.Interfaces
{
    public interface IUniFactory<T>
    {
        T GetsObject(string name);
    }
}
