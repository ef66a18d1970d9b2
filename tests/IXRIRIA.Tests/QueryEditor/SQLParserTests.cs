using System.Collections.ObjectModel;
using System.Linq;
using IXRIRIA.MATRIX.QueryEditor.Helper.Parser;
using Xunit;

namespace IXRIRIA.Tests.QueryEditor
{
    /// <summary>The dataset manager's (006) query variables, their binding and comment removal.</summary>
    public class SQLParserTests
    {
        [Fact]
        public void VariablesAreFoundOnceOutsideQuotesAndCastsWithTheTypeTheirPrefixGives()
        {
            ObservableCollection<Variable> variables = SQLParser.GetNameDefineVariables(
                "SELECT * FROM T WHERE A = :VS_NAME AND B = :vn_age AND C = ':VS_QUOTED' AND D::int = 1 AND E = :VS_NAME");

            Assert.Equal(new[] { ":VS_NAME", ":vn_age" }, variables.Select(v => v.Name));
            Assert.Equal(VariableType.String, variables[0].Type);
            Assert.Equal(VariableType.Numeric, variables[1].Type);
        }

        [Fact]
        public void BindingQuotesStringsBindsLongerNamesFirstAndKeepsLikeWildcards()
        {
            var variables = new ObservableCollection<Variable>
            {
                new Variable(":VS_A", VariableType.String, "x'y"),
                new Variable(":VS_AB", VariableType.String, "ab"),
                new Variable(":VN_N", VariableType.Numeric, "5"),
            };

            string sql = SQLParser.GetNameDefineVariablesBindSQL("WHERE A = :VS_A AND B = :VS_AB AND C LIKE %:VS_A% AND D = :VN_N", variables);

            Assert.Equal("WHERE A = 'x''y' AND B = 'ab' AND C LIKE '%x''y%' AND D = 5", sql);
        }

        [Fact]
        public void AValueHoldingItsOwnVariableNameIsBoundOnce()
        {
            var variables = new ObservableCollection<Variable> { new Variable(":VS_A", VariableType.String, "x:VS_A") };

            var bind = System.Threading.Tasks.Task.Run(() => SQLParser.GetNameDefineVariablesBindSQL("WHERE A = :VS_A", variables));

            Assert.True(bind.Wait(5000), "binding does not end");
            Assert.Equal("WHERE A = 'x:VS_A'", bind.Result);
        }

        [Fact]
        public void AnEmptyVariableMarkedWithAtDropsItsLine()
        {
            var variables = new ObservableCollection<Variable> { new Variable(":VS_A", VariableType.String) };

            string sql = SQLParser.GetNameDefineVariablesBindSQL("SELECT * FROM T\nWHERE 1=1\nAND A = @:VS_A\nORDER BY 1", variables);

            Assert.Equal("SELECT * FROM T\nWHERE 1=1\nORDER BY 1", sql);
        }

        [Fact]
        public void CommentsAreRemovedButNotInsideStringsOrOptimizerHints()
        {
            Assert.Equal("SELECT a \nFROM t  WHERE b = '--y' /*+ idx */",
                SQLParser.RemoveQueryComment("SELECT a -- note\nFROM t /* x */ WHERE b = '--y' /*+ idx */"));
        }
    }
}
