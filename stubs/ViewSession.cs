// Stands in for the maker's Awesome.Iiko.ViewSession library; this plugin opens no view, so there is nothing to set up.
namespace Awesome.Iiko.ViewSession
{
    public static class ViewSession
    {
        public static void Initialize()
        {
        }

        public static void Shutdown()
        {
        }
    }
}
