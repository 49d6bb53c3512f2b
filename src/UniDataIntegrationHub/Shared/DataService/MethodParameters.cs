/*
 * A method name with arguments, invoked on a master by reflection.
 */
namespace UniDataIntegrationHub.Shared.DataService
{
    public class MethodParameters
    {
        public string MethodName { get; set; }

        public object[] Parameters { get; set; }
    }
}
