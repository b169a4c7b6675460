/*
 * Immutable iceberg setting holding how much volume to show.
 */
using System;


namespace BRIRETO.Api.Orders.ExtendedData
{
    /// <summary>
    /// Specifies iceberg order data.
    /// </summary>
    public sealed class IcebergData
    {
        public IcebergData(int showVolume)
        {
            // Zero or negative values throw ArgumentOutOfRangeException, so 1 is the smallest
            // accepted show volume.
            if (showVolume <= 0)
            {
                throw new ArgumentOutOfRangeException(nameof(showVolume));
            }

            ShowVolume = showVolume;
        }

        public int ShowVolume { get; }

        public override string ToString()
        {
            return $"Iceberg, Show vol: {ShowVolume}";
        }
    }
}
