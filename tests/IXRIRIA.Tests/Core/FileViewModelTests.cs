using System.Linq;
using IXRIRIA.ZENRELIO.Core.Shell;
using Xunit;

namespace IXRIRIA.Tests.Core
{
    public class FileViewModelTests
    {
        [Fact]
        public void NameSpacesListsTheHistoryTheComputerAndTheRepository()
        {
            var model = new FileViewModel();
            Assert.Equal(new[] { enFolderNamespace.nsHistory, enFolderNamespace.nsLocalMyComputer, enFolderNamespace.nsRepository },
                model.NameSpaces.Select(item => item.Namespace).ToArray());
        }
    }
}
