// Stand-in for the CLRSharp script interpreter: no interpreter runs here, so there is never an active context.
namespace CLRSharp
{
    public class ThreadContext
    {
        public static ThreadContext activeContext { get { return null; } }
        public string Dump() { return ""; }
    }
}
