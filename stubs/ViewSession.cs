// Stand-in for Awesome.Iiko.ViewSession, the library that hosts a plugin's views on the terminal; no
// registry serves it, and nothing in this project shows a view, so both calls do nothing.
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
