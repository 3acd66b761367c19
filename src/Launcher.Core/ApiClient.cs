/*
 * Client of the launcher's server API that UpdateManager holds. No line of this project calls a
 * member of it, so it has none.
 */
namespace Launcher.Core
{
    public class ApiClient
    {
    }
}
