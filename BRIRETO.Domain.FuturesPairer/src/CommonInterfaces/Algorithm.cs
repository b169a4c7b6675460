/*
 * Pairing contract: Preprocess turns a DataLoad into the algorithm's own data unit, and Pair
 * matches a TransactionBatch against it into a DataPatch.
 */
using BRIRETO.Domain.FuturesPairer.DataClasses;

namespace BRIRETO.Domain.FuturesPairer.CommonInterfaces
{
    public interface Algorithm<AlgorithmDataUnitT>
    {
        AlgorithmDataUnitT Preprocess(DataLoad dataLoad);

        DataPatch Pair(AlgorithmDataUnitT loadedDataUnit,
                       TransactionBatch transactionBatch);

        void SetLogger(ILogger logger);
    }
}
