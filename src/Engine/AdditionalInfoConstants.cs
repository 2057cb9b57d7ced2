/*
 * Strings that DecodeNotice uses to find and split the key=value block inside a notice, plus keys
 * that LicenseController reads from that block.
 */
namespace Common.Licensing.Engine
{
    public static class AdditionalInfoConstants
    {
        public const string BlockSeparator = "ALVELIAADDITIONALVALIDATIONINFO:";

        public const string PairSeparator = "\r\n";

        public const string KeyValueSeparator = "=";

        public const string ProjectKey = "ProjectName";
        public const string AnyProjectKey = "AnyProject";
        public const string EvaluationKey = "IsEvaluation";
    }
}
