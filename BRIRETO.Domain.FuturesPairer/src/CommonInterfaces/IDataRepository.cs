/*
 * Storage access: load data per PositionKey, apply a DataPatch, and read the last sweep business
 * date and a per-contract currency rate.
 */
using System;
using BRIRETO.Domain.FuturesPairer.DataClasses;

namespace BRIRETO.Domain.FuturesPairer.CommonInterfaces
{
    public interface IDataRepository
    {
        DataLoad Load(PositionKey positionKey);
        void Apply(DataPatch dataPatch);
        DateTime GetLastSweepBusinessDate();
        decimal GetCurrencyRate(int contractID);
    }
}
