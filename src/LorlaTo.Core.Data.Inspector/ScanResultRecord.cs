/*
 * Wraps one non-null ScanResult with its UTC time; AddRecord reads its Registry entries to create
 * access point descriptions for BSSIDs not seen before.
 */
namespace LorlaTo.Core.Data.Inspector
{
    using System;
    using BaseFramework.Core.Exceptions;
    using Scan;

    public class ScanResultRecord : Record
    {
        private readonly ScanResult m_Result;

        public ScanResult Result => this.m_Result;

        public ScanResultRecord(
            DateTime time,
            ScanResult result)
        : base(time)
        {
            if (result == null)
            {
                throw new ParameterException(nameof(result), result);
            }

            this.m_Result = result;
        }

        /// <summary>
        /// Only the count of entries in the result's Registry is printed.
        /// </summary>
        public override string ToString() => $"{nameof(ScanResultRecord)}: {this.Time} :: {this.m_Result.Registry.Count} access point(s)";
    }
}
