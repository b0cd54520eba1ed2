// Stand-in for IKVM's ikvm.runtime.Startup. There is no Java runtime here, so registering an
// assembly on the boot class path has nothing to do.
using System.Reflection;

namespace ikvm.runtime
{
    public static class Startup
    {
        public static void addBootClassPathAssembly(Assembly assembly)
        {
        }
    }
}
