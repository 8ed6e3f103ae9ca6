/*
 * Outcome categories: four error kinds, with Success last.
 */
namespace Fiskal.Enums
{
    internal enum ResultType
    {
        InputError,
        ServerError,
        TransferError,
        CertificateError,
        Success
    }
}
