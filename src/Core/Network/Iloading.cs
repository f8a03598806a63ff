/*
 * Callbacks a loading indicator gets at the start, on a retryable error and at the finish of an
 * API request.
 */
namespace Core.Network
{
    public interface Iloading
    {
        void OnAPIRequestStart();
        void OnAPIRequestRetryError();
        void OnAPIRequestFinish();
    }
}
