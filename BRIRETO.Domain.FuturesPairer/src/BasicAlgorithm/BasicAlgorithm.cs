/*
 * Adapts one pairing strategy to the Algorithm contract. Preprocess builds a TradingActivity
 * through TradingActivity.LoadBasic, and Pair and SetLogger go to a private StandardAlgorithm
 * instance, so both the pairing and the logger it uses live in that inner object.
 */
using System.Collections.Generic;
using BRIRETO.Domain.FuturesPairer.CommonInterfaces;
using BRIRETO.Domain.FuturesPairer.DataClasses;
using BRIRETO.Domain.FuturesPairer.StandardAlgorithm;

namespace BRIRETO.Domain.FuturesPairer.BasicAlgorithm
{
    public class BasicAlgorithm : Algorithm<TradingActivity>
    {
        private readonly StandardAlgorithm.StandardAlgorithm _standard = new StandardAlgorithm.StandardAlgorithm();

        public TradingActivity Preprocess(DataLoad dataLoad)
        {
            return TradingActivity.LoadBasic(dataLoad);
        }

        public DataPatch Pair(TradingActivity loadedDataUnit,
                                      TransactionBatch transactionBatch)
        {
            return _standard.Pair(loadedDataUnit, transactionBatch);
        }

        public void SetLogger(ILogger logger)
        {
            _standard.SetLogger(logger);
        }
    }

    internal class BasicComparer : IComparer<Transaction>
    {
        /// <summary>
        /// Orders transactions by ascending Id alone, so any two transactions with the same Id
        /// compare as equal.
        /// </summary>
        public int Compare(Transaction x, Transaction y)
        {
            return x.Id.CompareTo(y.Id);
        }
    }
}
