/*
 * Contract with a single parameterless Delete method that returns nothing.
 */
namespace BRIRETO.Clients.Charts.Custom
{
    interface IDeleteTimeSeriesBinFilesWithoutCiRef
    {
        void Delete();
    }
}
