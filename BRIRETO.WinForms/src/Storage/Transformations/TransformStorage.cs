/*
 * Upgrades stored settings XML by running, in date order, every transformation whose cutoff is
 * later than the stored version, each step receiving the previous step's output. A missing version
 * counts as DateTime.MinValue, so every step runs. Errors raised by a step are handed to a handler
 * that writes them to the log at Info severity.
 */
using System;
using System.Linq;
using BRIRETO.Domain.Common.Logging;
using LanguageExt;

namespace BRIRETO.WinForms.Storage.Transformations
{
    static class TransformStorage
    {
        public static Option<string> Transform(Option<DateTime> version, string data)
        {
            return Try.Bind<string>(
                () => TransformUnsafe(version.IfNone(DateTime.MinValue), data),
                e => Log.WriteLine(Severity.Info, $"XmlStorage failed transform. Error:{e}"));
        }

        private static string TransformUnsafe(DateTime version, string data)
        {
            // Steps must stay in ascending date order because Fold applies them in array order;
            // the filter is strict, so a stored version equal to the second cutoff runs only the
            // third step.
            return new[]
                {
                    new StorageTransform(new DateTime(2018, 05, 05), StorageTransformation_ContractsSymbol.Transform),
                    new StorageTransform(new DateTime(2018, 09, 14), StorageTransformation_20180914.Transform),
                    new StorageTransform(new DateTime(2019, 04, 11), StorageTransformation_35to40.Transform),
                }
                .Where(task => task.Version > version)
                .Fold(data, (d, task) => task.Transform(d));
        }
    }
}
