/*
 * Names the servers a NetworkManager can be pointed at, including an offline choice.
 */
namespace SolvoZo.Network
{
    public partial class NetworkManager
    {
        public enum ServerHost
        {
            Localhost,
            Aws,
            Production,
            OfflineMode
        }
    }
}
