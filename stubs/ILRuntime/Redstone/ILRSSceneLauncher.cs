// Stand-in for ILRuntime.Redstone's scene launcher: the key to scene-class map and the platform's entry to open a scene.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Threading.Tasks;

namespace ILRuntime.Redstone
{
    /// <summary>
    /// The hot-fix domain registers its scene classes by key; the platform's scene switch asks Has,
    /// then Launch (after loading the engine scene) and UnloadCurrent. Launch and UnloadCurrent reach
    /// the domain's ILRuntime.Redstone.SWorld by reflection on the registered class's assembly, as
    /// the platform reaches a domain by name.
    /// </summary>
    public static class ILRSSceneLauncher
    {
        const string WorldTypeName = "ILRuntime.Redstone.SWorld";

        static readonly Dictionary<string, Type> _scenes = new Dictionary<string, Type>();
        static Assembly _domainAssembly;

        public static void AddLaunchInfo(object domain, string key, Type type)
        {
            _scenes[key] = type;
            _domainAssembly = type.Assembly;
        }

        public static bool Has(string key) => key != null && _scenes.ContainsKey(key);

        /// <summary>
        /// The engine scene's name: the bundle key is the lowercased asset path, and the asset file
        /// carries the name of the scene class registered under the key ("WelcomeScene" for
        /// "welcome/welcome.unity" is the scene "Welcome"); a '#' of the file stays in its place
        /// ("UnitTestingDrivingDesertScene" for "unittestingdriving#desert" is "UnitTestingDriving#Desert").
        /// </summary>
        public static string SceneName(string key)
        {
            var file = System.IO.Path.GetFileNameWithoutExtension(key);
            var name = Has(key) ? _scenes[key].Name : "";
            name = name.EndsWith("Scene") ? name.Substring(0, name.Length - 5) : name;
            if (!string.Equals(name, file.Replace("#", ""), StringComparison.OrdinalIgnoreCase))
            {
                return file;
            }
            var chars = file.ToCharArray();
            for (int i = 0, j = 0; i < chars.Length; i++)
            {
                if (chars[i] != '#')
                {
                    chars[i] = name[j++];
                }
            }
            return new string(chars);
        }

        /// <summary>Unloads the running scene, then creates and assembles the scene class registered under key.</summary>
        public static Task Launch(string key)
        {
            if (!Has(key))
            {
                return Task.FromException(new KeyNotFoundException("no scene registered for " + key));
            }
            var type = _scenes[key];
            return CallWorld(type.Assembly, "Launch", type);
        }

        /// <summary>Unloads the running scene of the domain that registered scenes last; done at once when there is none.</summary>
        public static Task UnloadCurrent()
        {
            return _domainAssembly == null ? Task.CompletedTask : CallWorld(_domainAssembly, "UnloadCurrent");
        }

        static Task CallWorld(Assembly assembly, string method, params object[] args)
        {
            var world = assembly.GetType(WorldTypeName);
            var call = world?.GetMethod(method, BindingFlags.Public | BindingFlags.Static);
            if (call == null)
            {
                return Task.FromException(new MissingMethodException(WorldTypeName, method));
            }
            try
            {
                call.Invoke(null, args);
                return Task.CompletedTask;
            }
            catch (TargetInvocationException e)
            {
                return Task.FromException(e.InnerException ?? e);
            }
        }
    }
}
