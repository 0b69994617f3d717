// Stand-in for the view library's session, which is not served: its real work is the plug-in's
// windows on the POS screen, in WPF, which doesn't run here. Both calls do nothing.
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
