/*
 * Table operations: add or remove advised values, report emptiness, expose name.
 */
using BRIRETO.Clients.DdeApi.Classes;

namespace BRIRETO.Clients.DdeApi.Views.Tables
{
    interface IExtTable
    {
        void Add(AdvisedValue value);

        void Remove(AdvisedValue value);

        bool IsEmpty { get; }

        string Name { get; }
    }
}
