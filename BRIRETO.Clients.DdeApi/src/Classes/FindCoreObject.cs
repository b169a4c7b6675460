/*
 * Delegate that looks up an object by id and declaration.
 */
namespace BRIRETO.Clients.DdeApi.Classes
{
    public delegate object FindCoreObject(string id, string declaration);
}
