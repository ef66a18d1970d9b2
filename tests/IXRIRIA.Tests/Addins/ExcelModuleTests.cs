extern alias designer;
using designer::IXRIRIA.MATRIX6.DesignerModule.Common;
using Xunit;

namespace IXRIRIA.Tests.Addins
{
    /// <summary>
    /// 011: the rule of a refresh's function parameters that runs without WPF (the add-in module and the book
    /// model hold WPF windows, so its jobs do not run under Mono).
    /// </summary>
    public class ExcelModuleTests
    {
        [Fact]
        public void FunctionParametersAreReplacedByTheirValues()
        {
            string sql = SQLParsor.CalculateFunctions(
                "SELECT * FROM T WHERE D = ':VS_FUNC(string.Concat(\"20\", (1 + 2).ToString(\"00\")))' AND N > :VN_FUNC(Math.Max(4, (2 * 3)))");

            Assert.Equal("SELECT * FROM T WHERE D = '2003' AND N > 6", sql);
            Assert.Equal("A :VS_FUNC(no such thing) B", SQLParsor.CalculateFunctions("A :VS_FUNC(no such thing) B"));
        }
    }
}
