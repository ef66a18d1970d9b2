using IXRIRIA.ZENRELIO.Core.Data;

namespace IXRIRIA.ZENRELIO.Core
{
    /// <summary>
    /// Subclasses RepositoryProperty, adding only a parameterless constructor.
    /// </summary>
    public class RepositoryPropertyEx : RepositoryProperty
    {
        public RepositoryPropertyEx()
        {
        }
    }
}
