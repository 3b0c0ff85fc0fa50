namespace SolvoZo.Network
{
    public enum Hosts
    {
        Localhost,
        Aws,
        Production
    }
}
