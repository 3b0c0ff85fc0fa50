/*
 * One read-only Alive flag that every listener has to implement.
 */
namespace SolvoZo.Main.Interfaces
{
    public interface IListener
    {
        bool Alive { get; }
    }
}
