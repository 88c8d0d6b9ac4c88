using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using LiDarHelper.LiDarObject.Base;
using LiDarHelper.Public.Function;

namespace LiDarHelper.Public
{
    /// <summary>
    /// Finds the scanner plug-ins: the non-abstract <see cref="LiDarBase"/> subclasses with a
    /// parameterless constructor in the DLLs beside the program (LiDarHelper's own bases excluded).
    /// </summary>
    public class OleLiDarFactory
    {
        /// <summary>One instance of each plug-in class; a plug-in that fails to load is left out.</summary>
        public List<LiDarBase> PluginsList { get; } = new List<LiDarBase>();

        public OleLiDarFactory()
        {
            foreach (var file in Directory.GetFiles(AppDomain.CurrentDomain.BaseDirectory, "*.dll"))
            {
                Type[] types;
                try
                {
                    types = Assembly.LoadFrom(file).GetTypes();
                }
                catch (Exception)
                {
                    // Not a .NET assembly, or one whose types do not load.
                    continue;
                }
                foreach (var type in types)
                {
                    if (type.IsAbstract || !type.IsSubclassOf(typeof(LiDarBase)) || type.Assembly == typeof(LiDarBase).Assembly ||
                        type.GetConstructor(Type.EmptyTypes) == null) continue;
                    try
                    {
                        PluginsList.Add((LiDarBase)Activator.CreateInstance(type));
                    }
                    catch (Exception ex)
                    {
                        ex.ToError("OleLiDarFactory:");
                    }
                }
            }
        }

        /// <summary>A new device object of the plug-in with modelId, or null.</summary>
        public LiDarBase Create(int modelId)
        {
            var plugin = PluginsList.Find(p => p.ModelId == modelId);
            return plugin == null ? null : (LiDarBase)Activator.CreateInstance(plugin.GetType());
        }
    }
}
