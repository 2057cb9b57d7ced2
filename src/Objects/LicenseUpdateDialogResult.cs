/*
 * Three outcomes numbered 0 to 2; the default value is Unchanged.
 */
namespace Common.Licensing.Objects
{
    public enum LicenseUpdateDialogResult
    {
        Unchanged,
        Changed,
        Exit
    }
}
