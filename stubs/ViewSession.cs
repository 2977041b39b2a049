// Stand-in for Awesome.Iiko.ViewSession, which no registry serves. The real one drives the
// plugin's WPF views, which don't run here, so both members do nothing.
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
