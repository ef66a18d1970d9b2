using System.Collections.ObjectModel;
using IXRIRIA.WPF.QueryEditor.Enumerations;
using IXRIRIA.WPF.QueryEditor.Models;
using IXRIRIA.WPF.QueryEditor.Others;
using Xunit;

namespace IXRIRIA.Tests.QueryEditor
{
    /// <summary>The WPF query editor's (024) variable binding before a run.</summary>
    public class VariableBindingTests
    {
        [Fact]
        public void OnlyVariablesOutsideQuotesAndCommentsAreBound()
        {
            var variables = new ObservableCollection<Variable>
            {
                new Variable(":CUST", VariableType.String, "O'Hara"),
                new Variable(":MIN", VariableType.Numeric, 5),
            };

            string sql = SQLParser.GetParameterBindedSQL(
                "SELECT * FROM T WHERE C = :CUST AND N > :MIN AND X = :CUSTX AND NOTE <> 'ask :CUST' /* :MIN */ AND D::int = 1 -- :MIN", variables);

            Assert.Equal("SELECT * FROM T WHERE C = 'O''Hara' AND N > 5 AND X = :CUSTX AND NOTE <> 'ask :CUST' /* :MIN */ AND D::int = 1 -- :MIN", sql);
        }
    }
}
