/*
 * Internal contract to read a string and to save or clean, each returning a bool.
 */
namespace Common.Licensing.Objects.Repositories
{
    internal interface ILicenseRepository
    {
        string Read();

        bool Save(string location);

        bool Clean();
    }
}
