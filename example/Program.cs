// The host's part, as a POS front program would play it: it reads the plugin's licence module and
// asks for that licence before it would create Plugin.EntryPoint. No licence server can be had
// here, so its stand-in below always refuses and the plugin is not started.
using System;
using System.Reflection;
using Plugin;
using Resto.Front.Api.Attributes;

var moduleId = typeof(EntryPoint).GetCustomAttribute<PluginLicenseModuleIdAttribute>().ModuleId;
Console.WriteLine($"Plugin.EntryPoint needs licence module {moduleId}.");
if (!LicenceServer.Grants(moduleId))
    Console.WriteLine($"Licence for module {moduleId} refused: the plugin is not started.");

// Stand-in for the host's licence server: it always refuses.
static class LicenceServer
{
    public static bool Grants(int moduleId) => false;
}
