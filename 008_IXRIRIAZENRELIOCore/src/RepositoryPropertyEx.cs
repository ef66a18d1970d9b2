/*
 * Subclass of RepositoryProperty that adds only an empty parameterless constructor.
 */
namespace IXRIRIA.ZENRELIO.Core
{
    public class RepositoryPropertyEx : RepositoryProperty
    {
        #region [Constructor]
        public RepositoryPropertyEx()
        {

        }
        #endregion
    }
}
