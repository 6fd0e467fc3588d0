/*
 * Keeps the host terminal and restaurant taken from iikoFront's operation service. Both stay null
 * until Initialize runs, so it must be called before Plugin.Run reads them.
 */
using Resto.Front.Api;

namespace SailPlayPlugin
{
    public static class PluginContext
    {
        public static ITerminal Terminal { get; private set; }

        public static IRestaurant Restaurant { get; private set; }

        public static void Initialize()
        {
            Terminal = Resto.Front.Api.PluginContext.Operations.GetHostTerminal();
            Restaurant = Resto.Front.Api.PluginContext.Operations.GetHostRestaurant();
        }
    }
}
