using System.Linq;
using Plugin;
using Resto.Front.Api;

namespace Front
{
    /// <summary>
    /// Does the host's part: loads the plug-in, reports order changes to it and unloads it.
    /// Arguments: terminal name (empty for none), restaurant name, then order numbers.
    /// </summary>
    internal static class Program
    {
        private static void Main(string[] args)
        {
            var terminal = args[0] == "" ? null : new Terminal { Name = args[0] };
            var host = new FrontHost(terminal, null, new Restaurant { Name = args[1] });
            var plugin = new EntryPoint();
            foreach (string number in args.Skip(2))
            {
                host.ChangeOrder(int.Parse(number), EntityEventType.Updated);
            }

            plugin.Dispose();
        }
    }
}
