/*
 * Singleton holder; the protected constructor stops other classes from creating instances with
 * new.
 */
namespace SolvoZo.Helper
{
    public class CoroutineRunner : Singleton<CoroutineRunner>
    {
        protected CoroutineRunner()
        {
        }
    } 
}
