using Xunit;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Runtime.Loader;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Runs a test body in a fresh load of the program's assemblies, so each test starts the program
/// as a new process would: the game's, the engine's and the stand-ins' static state begins anew.
/// </summary>
public static class Isolated
{
    private static readonly string Folder = Path.GetDirectoryName(typeof(Isolated).Assembly.Location);

    public static void Run(Type type, string method, params object[] args)
    {
        var context = new ProgramContext();
        Type isolatedType = context.LoadFromAssemblyPath(type.Assembly.Location).GetType(type.FullName);
        MethodInfo body = isolatedType.GetMethod(method, BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
        try
        {
            body.Invoke(null, args.Length == 0 ? null : args);
        }
        catch (TargetInvocationException e)
        {
            ExceptionDispatchInfo.Capture(e.InnerException).Throw();
        }
    }

    private sealed class ProgramContext : AssemblyLoadContext
    {
        protected override Assembly Load(AssemblyName name)
        {
            if (name.Name.StartsWith("xunit") || name.Name.StartsWith("Microsoft.") || name.Name.StartsWith("System."))
            {
                return null;
            }
            string path = Path.Combine(Folder, name.Name + ".dll");
            return File.Exists(path) ? LoadFromAssemblyPath(path) : null;
        }
    }
}
