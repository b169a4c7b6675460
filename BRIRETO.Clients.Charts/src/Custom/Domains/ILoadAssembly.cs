/*
 * Loads an assembly from a file path and returns it.
 */
using System.Reflection;

namespace BRIRETO.Clients.Charts.Custom.Domains;

interface ILoadAssembly
{
	Assembly Load(string sFile);
}
