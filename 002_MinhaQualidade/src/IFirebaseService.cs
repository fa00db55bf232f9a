/*
 * Declares the contract for a service that returns a token string.
 */
namespace MinhaQualidade
{
    public interface IFirebaseService
    {
        string GetToken();
    }
}
