/*
 * Three network states: normal, no internet, and internet without the service.
 */
namespace BackendLibrary.Backend.EngineFolder
{
    public enum NetworkState
    {
        NormalConnection,
        NoInternetConnection,
        HasInternetButServiceUnvaliable
    }
}
